/*
 * Sorts plugin controllers by the Name of each one's BaseInstance, with both generic and
 * non-generic Compare so typed and untyped collections order them the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Dranefen.PluginServices;

namespace PluginOrdering
{
	internal sealed class PluginControllerComparer : IComparer<Dranefen.PluginServices.BasePluginController>,IComparer
	{
		#region IComparer<BasePluginController> Members

		public int Compare(BasePluginController x, BasePluginController y)
		{
			// String.CompareTo is culture-sensitive, so "apple" sorts before "Banana" despite the
			// capital letter.
			return x.BaseInstance.Name.CompareTo(y.BaseInstance.Name);
		}

		#endregion

		#region IComparer Members

		public int Compare(object x, object y)
		{
			BasePluginController first = x as BasePluginController;
			BasePluginController second = y as BasePluginController;
			return first.BaseInstance.Name.CompareTo(second.BaseInstance.Name);
		}

		#endregion
	}
}
