using System.Threading;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	/// <summary>
	/// Posts to a control's thread through its message queue. Background workers started under it
	/// report to that thread: Mono's WindowsFormsSynchronizationContext posts to the thread that made
	/// the first one, which need not be the thread of the window that starts the worker.
	/// </summary>
	public sealed class ControlSynchronizationContext : SynchronizationContext
	{
		private readonly Control control;

		public ControlSynchronizationContext(Control control)
		{
			this.control = control;
		}

		public override void Post(SendOrPostCallback d, object state)
		{
			control.BeginInvoke(d, state);
		}

		/// <summary>
		/// Starts the worker so that it reports to the control's thread.
		/// </summary>
		public static void RunWorkerAsync(Control control, System.ComponentModel.BackgroundWorker worker)
		{
			SynchronizationContext previous = Current;
			SetSynchronizationContext(new ControlSynchronizationContext(control));
			worker.RunWorkerAsync();
			SetSynchronizationContext(previous);
		}
	}
}
