using System;
using System.Windows.Forms;

namespace Dranefen.General
{
    /// <summary>
    /// Runs a command once the user has left things alone for a while: each Touch starts the wait
    /// again, and the command runs once when the wait ends without another Touch. Runs on the
    /// thread that created it, which must pump messages.
    /// </summary>
    public class OnIdleCommand
    {
        private Timer timer;
        private MethodInvoker command;

        /// <param name="command">What to run when idle.</param>
        /// <param name="idleInterval">How long, in milliseconds, nothing must touch the command.</param>
        public OnIdleCommand(MethodInvoker command, int idleInterval)
        {
            this.command = command;
            timer = new Timer();
            timer.Interval = idleInterval;
            timer.Tick += OnTimerTick;
        }

        /// <summary>
        /// Counts as activity: the command runs after the idle interval from now.
        /// </summary>
        public void Touch()
        {
            timer.Stop();
            timer.Start();
        }

        /// <summary>
        /// Cancels a pending run; a later Touch starts the wait again.
        /// </summary>
        public void Stop()
        {
            timer.Stop();
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            timer.Stop();
            command();
        }
    }
}
