using System;
using Dranefen.PluginsInterface.Automation;

namespace Dranefen.Example
{
	static partial class Program
	{
		/// <summary>
		/// Builds an automation rule with two properties (a file and an on/off mode), fills them with the
		/// given values and prints the rule's name, its ToString and its parsed advanced and simple previews.
		/// </summary>
		static int AutomationRule(string[] values)
		{
			AvailableRuleProperties available = new AvailableRuleProperties();
			available.Add(new AvailableRuleProperty("File", "Source", "File to copy.", "", false, EditPlatforms.TextBox));
			available.Add(new AvailableRuleProperty("Overwrite", "Target", "Replace an existing file.", "no", true, EditPlatforms.TextBox));
			AvailableRule rule = new AvailableRule(Guid.Empty, RuleType.Action, "Files", "Copy", "CopyFile", available,
				"Copies a file.", "Copy {File:shortfilename} ({Overwrite=yes?replacing:keeping} existing files)", "Copy {File}", null);
			RuleProperties properties = new RuleProperties();
			properties.Add(new RuleProperty("File", values.Length > 0 ? values[0] : "C:/Photos/Beach.jpg"));
			properties.Add(new RuleProperty("Overwrite", values.Length > 1 ? values[1] : "yes"));
			Console.WriteLine("name:     " + rule.GetRuleName());
			Console.WriteLine("string:   " + rule);
			Console.WriteLine("advanced: " + rule.ParsePreviewString(properties));
			properties.SkipAdvancedProperties = true;
			Console.WriteLine("simple:   " + rule.ParsePreviewString(properties));
			return 0;
		}
	}
}
