using System;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A node of the rules tree.
	/// </summary>
	[Serializable]
	public sealed class RuleNode
	{
	}
}
