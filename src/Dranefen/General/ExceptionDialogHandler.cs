using System;
using System.Windows.Forms;

namespace Dranefen.General
{
	/// <summary>
	/// Shows an exception to the user over the owner form and reports whether the user chose to abort.
	/// </summary>
	public delegate void ExceptionDialogHandler(Exception e, Form owner, ref bool requestedAbort);
}
