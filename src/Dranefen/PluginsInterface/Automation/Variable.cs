using System.Xml;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A variable placed among text, kept as an XML element whose attributes name it
	/// (Category, SubCategory and Name, as in <see cref="VariableBase"/>).
	/// </summary>
	public static class Variable
	{
		/// <summary>
		/// Gets the short text that stands for a variable in a preview: its name in square brackets.
		/// </summary>
		/// <param name="variableXml">XML of the variable element.</param>
		/// <returns>Short preview of the variable.</returns>
		public static string GetShortPreview(string variableXml)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(variableXml);
			return "[" + doc.DocumentElement.GetAttribute("Name") + "]";
		}
	}
}
