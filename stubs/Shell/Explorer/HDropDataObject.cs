// Stand-in for Explorer's data object: holds the selection as a CF_HDROP global memory handle.
namespace Dranefen.ShellHost
{
	using Dranefen.ShellExtensions;

	/// <summary>
	/// The data object Explorer hands a context-menu extension: the selected paths as an HDROP.
	/// </summary>
	public class HDropDataObject : IDataObject
	{
		uint _hdrop;

		/// <summary>
		/// Holds the HDROP made for the paths.
		/// </summary>
		public HDropDataObject(string[] paths)
		{
			_hdrop = Explorer.MakeHDrop(paths);
		}

		/// <summary>
		/// Renders the selection: only CF_HDROP in global memory.
		/// </summary>
		public void GetData(ref FORMATETC format, ref STGMEDIUM medium)
		{
			if (format.cfFormat != CLIPFORMAT.CF_HDROP || format.tymed != TYMED.TYMED_HGLOBAL)
				throw new System.Runtime.InteropServices.COMException("DV_E_FORMATETC", unchecked((int)0x80040064));
			medium.tymed = (uint)TYMED.TYMED_HGLOBAL;
			medium.hGlobal = _hdrop;
		}
	}
}
