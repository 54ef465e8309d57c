/*
 * Holds the state of one progress entry and produces a time-based progress value for it. Each
 * ProgressItem setter stores its value and then raises PropertyChanged with that property's name,
 * so a listening view can redraw. ProgressItemWaitTimer runs on the parent dialog's dispatcher and
 * turns the time elapsed since its construction into a percentage, which it reports to that
 * dialog.
 */
using System;
using System.Windows.Threading;
using System.Linq;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Windows;

namespace Draverio.Dialogs.Progresses
{
    //진행 항목
    public class ProgressItem
    {
        private ProgressScheduleDialog parent;
        private Enum_ProgressStatus status;
        private string text;
        private double percentage;
        private ProgressItemWaitTimer waittimer;

        //생성자
        public ProgressItem(ProgressScheduleDialog _parent)
        {
            parent = _parent;
        }

        //상위 UI
        public ProgressScheduleDialog Parent { get { return parent; } }

        //상태
        public Enum_ProgressStatus Status {
            get { return status; }
            set { status = value; IvProp("Status"); }
        }

        //텍스트
        public string Text {
            get { return text; }
            set { text = value; IvProp("Text"); }
        }

        //진행률
        public double Percentage {
            get { return percentage; }
            set { percentage = value; IvProp("Percentage"); }
        }

        //대기 타이머
        public ProgressItemWaitTimer WaitTimer {
            get { return waittimer; }
            set { waittimer = value; IvProp("WaitTimer"); }
        }

        //속성 바뀜
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null-conditional call means nothing happens while no handler is attached.
        /// </summary>
        protected void IvProp(string propname) { PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propname)); }
    }

    //대기 타이머
    public class ProgressItemWaitTimer : DispatcherTimer
    {
        private DateTime starttime;
        private ProgressItem item;
        private int maxtime;

        //생성자
        public ProgressItemWaitTimer(ProgressItem _item, int _maxtime)
            : base(DispatcherPriority.Background, _item.Parent.Dispatcher)
        {
            item = _item;
            maxtime = _maxtime;
            // The start time is taken when the timer is built, not when it is started, so any
            // delay before Start counts as elapsed time.
            starttime = DateTime.Now;
            // Ticks every 10 ms at Background priority on the parent dialog's dispatcher, so the
            // handler runs on that UI thread.
            Interval = TimeSpan.FromMilliseconds(10);
            Tick += OnTicked;
        }

        //틱되었을 때
        void OnTicked(object sender, EventArgs e)
        {
            // maxtime is in milliseconds; for example, with maxtime 5000 and 2500 ms elapsed this
            // gives 2500 * 100 / 5000 = 50.
            var ipercentage = (DateTime.Now - starttime).TotalMilliseconds * 100 / maxtime;
            // After 6000 ms of a 5000 ms wait the raw value is 120, which is capped to 99, so this
            // timer by itself never reports 100.
            ipercentage = Math.Min(ipercentage, 99);
            // The value goes to the parent dialog, not to this item's Percentage property.
            item.Parent.UpdatePercentage(ipercentage);
        }
    }
}
