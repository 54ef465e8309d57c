/*
 * Drives a periodic monitor refresh from a DispatcherTimer that is created stopped and ticks every
 * 20 ms. Each tick calls MonitorBackView on the value system only when the download and upload
 * runners are both free, a project and a value system exist, and the project is in Monitor status.
 * Start and Stop toggle the timer, and TimeSpan reads or writes its interval in milliseconds.
 */
using System;
using System.Windows.Threading;
using Draverio.Common;
using Draverio.Common.Comm;

namespace Draverio
{
    /// <summary>
    /// 通信视图
    /// </summary>
    public class CommViewer : ICommViewer
    {
        /// <summary>刷新UI的定时器</summary>
        private DispatcherTimer timer;

        /// <summary>构造一个运动控制通信观察者</summary>
        public CommViewer()
        {
            // DispatcherTimer raises Tick on the dispatcher of the creating thread, so the refresh
            // runs on that thread.
            this.timer = new DispatcherTimer(DispatcherPriority.Normal);
            //定时器 50Hz，不要定高了，定高了UI会残影，有些机器会动不了。
            this.timer.Interval = System.TimeSpan.FromMilliseconds(20);
            this.timer.Tick += OnTimerTick;
        }

        /// <summary>通信监视器的刷新周期,时间单位ms</summary>
        public int TimeSpan
        {
            get { return (int)this.timer.Interval.TotalMilliseconds; }
            set { this.timer.Interval = System.TimeSpan.FromMilliseconds(value); }
        }

        /// <summary>启动监视器</summary>
        public void Start()
        {
            this.timer.Start();
        }

        /// <summary>停止监视器</summary>
        public void Stop()
        {
            this.timer.Stop();
        }

        /// <summary>定时器触发刷新事件</summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            //上下载器空闲
            if (App.MC.DownRunner.IsFree == false)
            {
                return;
            }
            // A tick during a download or upload is skipped entirely, and refreshing resumes on
            // the first tick after both are free.
            if (App.MC.UpRunner.IsFree == false)
            {
                return;
            }
            IProject pro = App.MC.Pro;
            Draverio.Common.Programs.Values.IValSystem vs = App.VS;

            if (pro == null || vs == null)
            {
                return;
            }

            //只在状态为运行的时候获取数值数据
            if (pro.Status != Draverio.Common.Programs.Ladders.Enum_LadStatus.Monitor)
            {
                return;
            }
            //最后统一调用不扫描更新
            vs.MonitorBackView();
        }
    }
}
