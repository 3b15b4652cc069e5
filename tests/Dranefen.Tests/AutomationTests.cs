/*
 * Checks the automation plugin interface with no plugin loaded: merging and looking up available
 * rules and variables, filling rule preview strings from property values, and the results carried
 * by MethodExecutionException. Rule builds the same copy rule under one fixed plugin id, changing
 * only its method name and preview strings. Values supplies matching property values for the
 * preview tests to render.
 */
using System;
using System.Linq;
using Dranefen.PluginsInterface.Automation;
using Xunit;

namespace Dranefen.Tests
{
	public class AutomationTests
	{
		/// <summary>
		/// One fixed id is shared by every rule so that lookups by plugin match; Guid.Empty serves
		/// as the other plugin.
		/// </summary>
		static readonly Guid Plugin = new Guid("6f1c2a34-0d5e-4b7a-9c21-3e8f0a1b2c3d");

		static AvailableRule Rule(string method, string advanced = null, string simple = null)
		{
			AvailableRuleProperties available = new AvailableRuleProperties();
			available.Add(new AvailableRuleProperty("File", "g", "d", "", false, EditPlatforms.TextBox));
			// Mode defaults to off, but Values sets it to on, which the conditional previews test
			// both ways.
			available.Add(new AvailableRuleProperty("Mode", "g", "d", "off", true, EditPlatforms.TextBox));
			available.Add(new AvailableRuleProperty("Title", "g", "d", "", false, EditPlatforms.TextBoxWithVariables));
			return new AvailableRule(Plugin, RuleType.Action, "Files", "Copy", method, available, "d", advanced, simple, null);
		}

		static RuleProperties Values()
		{
			RuleProperties properties = new RuleProperties();
			properties.Add(new RuleProperty("File", "C:/Photos/Beach.JPG"));
			properties.Add(new RuleProperty("Mode", "on"));
			// Title holds variable markup rather than text. The preview renders the variable as
			// its name in brackets, [Date].
			properties.Add(new RuleProperty("Title", "<content><Variable Category=\"Exif\" Name=\"Date\"/></content>"));
			return properties;
		}

		[Fact]
		public void PluginDescribesRulesAndVariables()
		{
			AvailableRule copy = Rule("Copy"), move = Rule("Move"), delete = Rule("Delete");
			AvailableRules x = new AvailableRules { copy, move };
			AvailableRules y = new AvailableRules { move, delete };
			// The sum keeps the left list's order, then appends only the rules not already in it,
			// so move, held by both lists, appears once.
			AvailableRules merged = x + y;
			Assert.Equal(new[] { copy, move, delete }, merged.Cast<AvailableRule>());
			Assert.Same(delete, merged[Plugin, RuleType.Action, "Files", "Copy", "Delete"]);
			merged.Swap(copy, delete);
			Assert.Equal(new[] { delete, move, copy }, merged.Cast<AvailableRule>());
			Assert.Equal("Mode", copy.AvailableProperties["Mode"].Name);
			// A missing property name throws, whereas a rule lookup that misses gives null.
			Assert.Throws<ArgumentOutOfRangeException>(() => copy.AvailableProperties["Size"]);

			AvailableVariables a = new AvailableVariables { ["Exif.Date"] = new AvailableVariable("d", Plugin, "Exif", "Date", "Taken") };
			AvailableVariables b = new AvailableVariables { ["Exif.Date"] = new AvailableVariable("d", Plugin, "Exif", "Date", "Other"), ["File.Name"] = new AvailableVariable("d", Plugin, "File", "Name", "Name") };
			// On a shared key the left operand wins: Exif.Date keeps the name Taken, and only
			// File.Name is taken from b.
			AvailableVariables variables = a + b;
			Assert.Equal(2, variables.Count);
			Assert.Equal("Taken", variables["Exif.Date"].Name);
		}

		[Fact]
		public void MergingEmptyListsGivesNull()
		{
			// An empty list plus null gives null rather than an empty list, so a caller must check
			// the sum.
			Assert.Null(new AvailableRules() + null);
		}

		[Theory]
		[InlineData(false, RuleType.Action, "Files", "Copy", "Copy")]
		[InlineData(true, RuleType.Condition, "Files", "Copy", "Copy")]
		[InlineData(true, RuleType.Action, "Other", "Copy", "Copy")]
		[InlineData(true, RuleType.Action, "Files", "Move", "Copy")]
		[InlineData(true, RuleType.Action, "Files", "Copy", "Move")]
		public void LookupMissesWhenOneKeyDiffers(bool samePlugin, RuleType type, string category, string subCategory, string method)
		{
			AvailableRules rules = new AvailableRules { Rule("Copy") };
			// Each row changes exactly one of the five keys; in the first row the changed key is
			// the plugin, which becomes Guid.Empty. Any single mismatch gives null.
			Assert.Null(rules[samePlugin ? Plugin : Guid.Empty, type, category, subCategory, method]);
		}

		[Theory]
		[InlineData("Copy {File}", "Copy C:/Photos/Beach.JPG")]
		[InlineData("Copy {File:uppercase}", "Copy C:/PHOTOS/BEACH.JPG")]
		[InlineData("Copy {File:shortfilename}", "Copy Beach.JPG")]
		[InlineData("{Mode=on?fast:slow} copy", "fast copy")]
		[InlineData("{Mode=off?fast:slow} copy", "slow copy")]
		[InlineData("Titled {Title}", "Titled [Date]")]
		[InlineData("Copy {Size} now", "Copy  now")]
		public void PreviewFillsParameters(string preview, string expected)
		{
			// A placeholder is a property name with an optional modifier after a colon, or a test
			// of the form name=value?then:else. A name no property has, such as Size, becomes
			// empty and leaves both spaces around it.
			Assert.Equal(expected, Rule("Copy", preview).ParsePreviewString(Values()));
		}

		[Fact]
		public void SimplePreviewWhenAdvancedSkippedOrNoValues()
		{
			AvailableRule rule = Rule("Copy", "{Mode=on?fast:slow} {File}", "Copy {File:shortfilename}");
			RuleProperties properties = Values();
			// With advanced properties skipped, the simple preview is filled instead. With no
			// values at all, the simple preview is returned unfilled.
			properties.SkipAdvancedProperties = true;
			Assert.Equal("Copy Beach.JPG", rule.ParsePreviewString(properties));
			Assert.Equal("Copy {File:shortfilename}", rule.ParsePreviewString(null));
		}

		[Fact]
		public void EmptyPreviewStringGivesPlaceholder()
		{
			// An empty advanced preview and a null one both give the same non-empty placeholder
			// text.
			string empty = Rule("Copy", "").ParsePreviewString(Values());
			Assert.False(string.IsNullOrEmpty(empty));
			Assert.Equal(empty, Rule("Copy", null).ParsePreviewString(Values()));
		}

		[Fact]
		public void MethodStopsRunWithResultAndEventType()
		{
			MethodExecutionException stop = Assert.Throws<MethodExecutionException>(
				(Action)(() => throw new MethodExecutionException("no disk", ExecutionResult.Success, EventTypes.Warning)));
			Assert.Equal(("no disk", ExecutionResult.Success, EventTypes.Warning), (stop.Message, stop.Result, stop.EventType));
			MethodExecutionException failed = new MethodExecutionException("gone");
			Assert.Equal((ExecutionResult.Failure, EventTypes.Error), (failed.Result, failed.EventType));
		}
	}
}
