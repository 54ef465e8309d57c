/*
 * Shows a progress window that polls a shared GenerateUsbFileProgress object every 20 ms while the
 * window is visible. Each tick copies its message and progress into the controls. The window
 * closes itself once the object's Done flag is set. The timer is created when the window becomes
 * visible and torn down when it stops being visible.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace Draverio.Dialogs.Projects.Downloads {
    public partial class GenerateUsbFileWaitingDialog: Window {
        private GenerateUsbFileProgress progress;
        private DispatcherTimer timer;
        /// <summary>
        /// Counts timer ticks so the window is activated once, after 20 ticks (about 400 ms at the
        /// 20 ms interval); later decrements go negative and do not match zero again.
        /// </summary>
        private int activite_countdown = 20;
        public GenerateUsbFileWaitingDialog(GenerateUsbFileProgress _progress) {
            progress = _progress;
            timer = null;
            InitializeComponent();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            if(e.Property == IsVisibleProperty) {
                if(IsVisible) {
                    // The null check keeps repeated visibility changes from stacking several
                    // timers on the same handler.
                    if(timer == null) { 
                        timer = new DispatcherTimer(DispatcherPriority.Normal);
                        timer.Interval = TimeSpan.FromMilliseconds(20);
                        timer.Tick += OnTimerTick;
                        timer.Start();
                    }
                } else {
                    if(timer != null) {
                        timer.Stop();
                        // Detaching the handler and dropping the reference lets a later show
                        // create a fresh timer.
                        timer.Tick -= OnTimerTick;
                        timer = null;
                    }
                }
            }
        }

        private void OnTimerTick(Object sender, EventArgs e) {
            if(--activite_countdown == 0) this.Activate(); 

            TL_Message.Text = progress.Message;
            UI_Progress.Value = progress.Progress;
            if(progress.Done) this.Close();
        }
    }

    /// <summary>
    /// Plain fields that the waiting dialog reads on every tick. Whoever holds the same instance
    /// updates them and sets Done to close the window.
    /// </summary>
    public class GenerateUsbFileProgress {
        public string Message;
        public double Progress;
        public bool Done;
    }
}
