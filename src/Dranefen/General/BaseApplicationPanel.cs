using System;
using System.Windows.Forms;

namespace Dranefen.General
{
	/// <summary>
	/// A panel that fills the host window: it reaches the window's basket and status line through
	/// Host, and hands requests to edit an image on to the host.
	/// </summary>
	public class BaseApplicationPanel : UserControl
	{
		private HostWindow host;

		/// <summary>
		/// Raised when the panel asks for an image to be edited.
		/// </summary>
		public event EventHandler<BitmapEventArgs> EditRequest;

		/// <summary>
		/// The window the panel fills.
		/// </summary>
		public HostWindow Host
		{
			get { return host; }
			set { host = value; }
		}

		/// <summary>
		/// Raises the panel's edit request for the image.
		/// </summary>
		public void OnEditRequest(object sender, BitmapEventArgs e)
		{
			if (EditRequest != null)
				EditRequest(sender, e);
		}
	}
}
