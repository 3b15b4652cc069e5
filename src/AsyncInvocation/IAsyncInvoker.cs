using System.Windows.Forms;

namespace AsyncInvocation
{
	/// <summary>
	/// Simple interface !!! Should not be referenced from outside of 'AsyncInvocation' namespace.
	/// Allows to implement AsyncInvoke.
	/// </summary>
	internal interface IAsyncInvoker
	{
		/// <summary>
		/// Implementers report here whether work must be marshalled to the window set via
		/// SetInvokeWindow.
		/// </summary>
		bool AsyncInvokeRequired { get; }
		void SetInvokeWindow(IWin32Window window);
	}
}
