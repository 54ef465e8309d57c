/*
 * Shows a progress dialog while unzip tasks run, polling CompileSystem for the executing task
 * every 20 ms. The constructor builds the dialog and the timer, and Wait posts a waiting message,
 * starts the timer and enters the dialog through App.MW. Each tick reports a new task by its zip
 * file name and updates the percentage. Once no task remains, the tick closes the dialog. Dispose
 * stops the timer and detaches its handler.
 */
namespace AlmeRo.Files
{
    using System;
    using System.Linq;
    using Draverio.Common;
    using Draverio.Core.Compile;
    using Draverio.Dialogs.Progresses;
    using Draverio.Dialogs;
    using Draverio.Common.Properties;
    using System.IO;
    using System.Windows.Threading;

    /// <summary>
    /// Monitor the executing unzip task percentage.
    /// </summary>
    public class UnzipTaskViewer : IDisposable
    {
        private ProgressScheduleDialog schedialog = null;
        private DispatcherTimer timer = null;
        private UnzipTask curtask = null;
        private bool done = false;

        /// <summary>
        /// Initializa.
        /// </summary>
        public UnzipTaskViewer()
        {
            schedialog = new ProgressScheduleDialog();
            schedialog.Schedule= Enum_Schedule.FirstStartup;
            // The timer is bound to the dialog's dispatcher at Background priority, so ticks run
            // on the dialog's thread.
            timer = new DispatcherTimer(DispatcherPriority.Background, schedialog.Dispatcher);
            timer.Interval = TimeSpan.FromMilliseconds(20);
            timer.Tick += Timer_Tick;
            this.done = false;
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= Timer_Tick;
                timer = null;
            }
            schedialog = null;
        }

        /// <summary>
        /// To wait.
        /// </summary>
        public void Wait()
        {
            schedialog.Append(Enum_ProgressStatus.Fail, Resources.Message_PleaseWaitToolsSetupDone);
            timer.Start();
            App.MW.DialogEnter(schedialog);
        }

        /// <summary>
        /// Update the progress of the executing task.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // The timer is not stopped when the work ends, so later ticks until Dispose return
            // here without closing the dialog again.
            if (done) return;

            var tsk = CompileSystem.GetExecutingUnzipTask();
            if (tsk == null)
            {
                this.done = true;
                App.MW.DialogClose();
                return;
            }

            // This is a reference comparison: each distinct task object adds one message line, and
            // repeat ticks for the same task only move the percentage.
            if (tsk != curtask)
            {
                schedialog.Append(Enum_ProgressStatus.Message, string.Format(Resources.Format_Unzip_0File, Path.GetFileName(tsk.ZipFile)));
                curtask = tsk;
            }
            // Percentage is scaled by 100, so a value of 0.25 is shown as 25.
            schedialog.UpdatePercentage(tsk.Percentage * 100);
        }
    }
}
