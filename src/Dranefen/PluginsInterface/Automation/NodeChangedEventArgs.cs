using System;

namespace Dranefen.PluginsInterface.Automation
{
    /// <summary>
    /// Provides data for <see cref="NodeChangedEventHandler"/> event.
    /// </summary>
    public sealed class NodeChangedEventArgs : EventArgs
	{
		private RuleNode oldNode = null;
		private RuleNode newNode = null;

		/// <summary>
		/// Constructs the new <see cref="NodeChangedEventArgs"/> class.
		/// </summary>
		/// <param name="oldNode">Old <see cref="RuleNode"/> that has been changed.</param>
		/// <param name="newNode">New <see cref="RuleNode"/>.</param>
		public NodeChangedEventArgs(RuleNode oldNode, RuleNode newNode)
		{
			this.oldNode = oldNode;
			this.newNode = newNode;
		}
		/// <summary>
		/// Gets the old <see cref="RuleNode"/> that has been changed. 
		/// If old node and new node are both equal, then no changes were given, or the node has been expanded / collapsed.
		/// </summary>
		public RuleNode OldNode
		{
			get { return oldNode; }
		}

		/// <summary>
		/// Gets the new <see cref="RuleNode"/>.
		/// </summary>
		public RuleNode NewNode
		{
			get { return newNode; }
		}
	}
}
