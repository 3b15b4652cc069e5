using System;
using System.Drawing;
using System.Xml;
using System.IO;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A descriptor of rule, that can be implemented by some plugin.
	/// Contains all plugin information, needed to create an instance of <see cref="Rule"/> by ClockKit DLL.<br/>
	/// <u>NOTE!</u> Serializable, just like <see cref="Rule"/>.
	/// </summary>
	[Serializable]
	public sealed class AvailableRule : RuleMeta
	{
		private Bitmap image = null; // Image binded to this rule.
		private string description = null; // Description of rule, to drop-down hint.
		private string simplePreviewString = null; // Preview string of rule. Uses simple properties (standard) to view rule.
		private string advancedPreviewString = null; // Preview string of rule. Uses advanced (more specific) variables to view rule.
		private AvailableRuleProperties availableProperties = null; // A collection of available rule properties, from which rule properties should be taken.

		/// <summary>
		/// Constructs class <see cref="AvailableRule"/>.
		/// </summary>
		/// <param name="sourcePluginGUID"><see cref="Guid"/> of plugin, that implements this rule.</param>
		/// <param name="type">Type of rule - is it <i>condition</i> or <i>action</i>.</param>
		/// <param name="category">Visible in VSTAutomator rule category.</param>
		/// <param name="subCategory">Visible in VSTAutomator rule sub category.</param>
		/// <param name="method">Visible in VSTAutomator rule method name.</param>
		/// <param name="properties">A collection of available rule properties, from which rule properties should be taken.</param>
		/// <param name="description">Description of rule, to drop-down hint.</param>
		/// <param name="advancedPreviewString">Preview string of rule. Uses advanced (more specific) variables to view rule.</param>
		/// <param name="simplePreviewString">Preview string of rule.  Uses simple properties (standard) to view rule.</param>
		/// <param name="image">Image binded to this rule.</param>
		public AvailableRule(Guid sourcePluginGUID, RuleType type, string category, string subCategory, string method, 
			AvailableRuleProperties properties, string description, string advancedPreviewString, 
			string simplePreviewString, Bitmap image) 
			: base(sourcePluginGUID, type, category, subCategory, method)
		{
			this.image = image;
			this.description = description;
			this.simplePreviewString = simplePreviewString;
			this.advancedPreviewString = advancedPreviewString;
			this.availableProperties = properties;
		}
		/// <summary>
		/// Gets the image binded to this rule.
		/// </summary>
		public Bitmap Image
		{
			get { return image; }
		}
		/// <summary>
		/// Gets or sets the description of rule, to drop-down hint.
		/// </summary>
		public string Description
		{
			get { return description; }
			set { description = value; }
		}
		/// <summary>
		/// Gets or sets the preview string of rule.  Uses simple properties (standard) to view rule.
		/// ClockKit tries to parse this property replacing variable parameters with their values.
		/// </summary>
		public string SimplePreviewString
		{
			get { return simplePreviewString; }
			set { simplePreviewString = value; }
		}
		/// <summary>
		/// Gets or sets the preview string of rule. Uses advanced (more specific) variables to view rule.
		/// ClockKit tries to parse this property replacing variable parameters with their values.
		/// </summary>
		public string AdvancedSimplePreviewString
		{
			get { return advancedPreviewString; }
			set { advancedPreviewString = value; }
		}
		/// <summary>
		/// Gets or sets the <see cref="AvailableRuleProperties"/>, - a collection of available rule properties, from which rule properties should be taken.
		/// </summary>
		public AvailableRuleProperties AvailableProperties
		{
			get { return availableProperties; }
			set { availableProperties = value; }
		}
        /// <summary>
        /// Gets the unique string ID of rule, built from its type, category, sub category and method.
        /// </summary>
        /// <returns>A unique string ID of rule.</returns>
        public string GetRuleName()
        {
            return string.Format(TextDecoder.DecodeBase64Text("ewAwAH0ALgB7ADEAfQAuAHsAMgB9ADoAIgB7ADMAfQAiAA=="), Type, Category, SubCategory, Method);
        }
		/// <summary>
		/// Parses the <see cref="SimplePreviewString"/> of this rule, replacing all parameters with their values if such variables are handled by this plugin. 
		/// </summary>
        /// <param name="properties">Rule properties to be used in parse operation.</param>
		/// <returns>Preview string with all parameters replaced to values. This string is not for using in execution, only for visible cast.</returns>
		public string ParsePreviewString(RuleProperties properties)
		{
			if (properties == null)
				return this.simplePreviewString;
			// If we don't want to check advanced properties, then use simple.
			string previewString = properties.SkipAdvancedProperties ? this.simplePreviewString : this.advancedPreviewString;
			return ParsePreviewString(previewString, this.availableProperties, properties);
		}
		/// <summary>
		/// Parses the specific <see cref="SimplePreviewString"/> of this rule, replacing all parameters with their values if such variables are handled by this plugin. 
		/// </summary>
		/// <param name="previewString">Input string, which needs to be parsed.</param>
		/// <param name="availableProperties">Available properties that were used to create this specific preview string.</param>
        /// <param name="properties">Rule properties to be used in parse operation.</param>
		/// <returns>Preview string with all parameters replaced to values. This string is not for using in execution, only for visible cast.</returns>
		public static string ParsePreviewString(string previewString, AvailableRuleProperties availableProperties, RuleProperties properties)
		{
            if (string.IsNullOrEmpty(previewString))
                return TextDecoder.DecodeBase64Text("TgBvACAAUAByAGUAdgBpAGUAdwA=");
            string result = null;
            string[] items = previewString.Split(TextDecoder.DecodeBase64Text("JAB7ADAAfQA=").ToCharArray());
            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    if (i % 2 == 0)
                        result += items[i];
                    else
                    {
                        string[] varSplitted = items[i].Split(TextDecoder.DecodeBase64Text("PQA/ADoAQAA=").ToCharArray());
                        switch (varSplitted.Length)
                        {
                            case 2:
                                try
                                {
                                    // Get actual value of variable
                                    string value = properties[varSplitted[0]].Value;
                                    EditPlatforms editPlatform = availableProperties[varSplitted[0]].EditPlatform;
                                    // Parse the variable
                                    string parsedVariable = ParsePreviewStringArgument(value, editPlatform);
                                    // Convert its case
                                    string caseMode = varSplitted[1].ToLower();
                                    if (caseMode == TextDecoder.DecodeBase64Text("dQBwAHAAZQByAGMAYQBzAGUA"))
                                        result += parsedVariable.ToUpper();
                                    else if (caseMode == TextDecoder.DecodeBase64Text("JAB2AGEAbAB1AGUAJAA="))
                                        result += parsedVariable.ToLower();
                                    else if (caseMode == TextDecoder.DecodeBase64Text("cwBoAG8AcgB0AGYAaQBsAGUAbgBhAG0AZQA="))
                                        result += System.IO.Path.GetFileName(parsedVariable);
                                }
                                catch { }
                                break;
                            case 4:
                                try
                                {
                                    string subParsed;
                                    if (properties[varSplitted[0]].Value == varSplitted[1])
                                    {
                                        if (varSplitted[2] == TextDecoder.DecodeBase64Text("JAB2AGEAbAB1AGUAJAA="))
                                            subParsed = ParsePreviewStringArgument(properties[varSplitted[0]].Value, availableProperties[varSplitted[0]].EditPlatform);
                                        else
                                            subParsed = varSplitted[2];
                                    }
                                    else if (varSplitted[3] == TextDecoder.DecodeBase64Text("JAB2AGEAbAB1AGUAJAA="))
                                    {
                                        subParsed = ParsePreviewStringArgument(properties[varSplitted[0]].Value, availableProperties[varSplitted[0]].EditPlatform);
                                    }
                                    else
                                    {
                                        subParsed = varSplitted[3];
                                    }
                                    result += subParsed;
                                }
                                catch
                                {
                                }
                                break;
                            default:
                                try
                                {
                                    string value = properties[items[i]].Value;
                                    EditPlatforms editPlatform = availableProperties[items[i]].EditPlatform;
                                    result += ParsePreviewStringArgument(value, editPlatform);
                                }
                                catch { }
                                break;
                        }
                    }
                }
            }
            return result;
		}
		/// <summary>
        /// Converts rule preview argument to be shown properly. E.g. converts a text box value with variables to its short preview.
		/// </summary>
        /// <param name="value">Value to convert.</param>
		/// <param name="editPlatform">Edit platform on which the evaluated argument was used.</param>
        /// <returns>The converted value of a property.</returns>
        private static string ParsePreviewStringArgument(string value, EditPlatforms editPlatform)
		{
			switch (editPlatform)
			{
				case EditPlatforms.TextBoxWithVariables:
					if (string.IsNullOrEmpty(value))
						return null;
					XmlDocument doc = new XmlDocument();
					doc.XmlResolver = null;
					string result = null;
					doc.LoadXml(value);
                    XmlNode content = doc.SelectSingleNode(TextDecoder.DecodeBase64Text("YwBvAG4AdABlAG4AdAA="));
					if (content != null)
					{
						foreach (XmlNode node in content.ChildNodes)
						{
							string name = node.Name;
							if (name == TextDecoder.DecodeBase64Text("VGUAeAB0AA=="))
								result += node.InnerXml;
							else if (name == TextDecoder.DecodeBase64Text("VgBhAHIAaQBhAGIAbABlAA=="))
								result += Variable.GetShortPreview(node.OuterXml);
						}
					}
					return result;
				default:
					return value;
			}
		}
		/// <summary>
		/// Parses <see cref="AvailableRule"/> to a <see cref="String"/>.
		/// </summary>
		/// <returns>A <see cref="String"/> that represents the current <see cref="AvailableRule"/>.</returns>
		public override string ToString()
		{
			return string.Format(
                TextDecoder.DecodeBase64Text("WwB7ADAAfQBdACAAewAxAH0ALwB7ADIAfQAvAHsAMwB9ADoAIAAnAHsANAB9ACcA"),
				SourcePluginGUID.ToString(),
				Type,
				Category,
				SubCategory,
				Method);
		}
	}
}
