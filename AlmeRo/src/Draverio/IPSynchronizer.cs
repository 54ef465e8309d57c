/*
 * Runs a state machine that asks a device over the communication system for its dynamic IP,
 * applies the result to the network parameters and then reports download success or failure to the
 * download runner. Start moves the state from Free to Delay and does its work on a background
 * task, which ends by queuing a communication test. OnComEvent, subscribed in the constructor,
 * then moves the state from CommTest to CatchIP and, for network links, on to CommTestAfter. Every
 * ending goes through IvSuccess or IvFail, which call Close, so the link is aborted and the state
 * returns to Free before the runner is told. The state field is written both by that background
 * task and by the event handler.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Catchs;
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Properties;
using Draverio.Comm;
using Draverio.Comm.Commands;
using Draverio.Comm.Commands.Downloads;
using Draverio.Comm.Downloads;
using Draverio.Dialogs.Progresses;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Draverio
{
    /// <summary>
    /// IP同步器。
    /// </summary>
    public class IPSynchronizer : IIPSynchronizer
    {


        /// <summary>
        /// Start returns at once and OnComEvent ignores every event unless this reads as required,
        /// so a finished or closed run cannot be restarted midway or advanced by late events.
        /// </summary>
        public bool IsFree { get { return this.E == Enum_IPSynchronizer.Free; } }

        #region 成员和访问器

        /// <summary>
        /// 状态。
        /// </summary>
        private Enum_IPSynchronizer e;
        public Enum_IPSynchronizer E { get { return this.e; } }

        /// <summary>
        /// 通讯系统。
        /// </summary>
        private ICommSystem com;
        public ICommSystem Com { get { return this.com; } }

        /// <summary>
        /// 动态IP包。
        /// </summary>
        private DynamicIPDeterminePackage dip;
        public IPlcCatchDynamicIP DynamicIP { get { return this.dip; } }

        /// <summary>
        /// 下载进度。
        /// </summary>
        private DownloadProgress progress;
        public IDownloadProgress Progress { get { return this.progress; } }
        #endregion

        #region 构造函数
        /// <summary>
        /// 创建IP同步器。
        /// </summary>
        /// <param name="_com"></param>
        /// <param name="_schedialog"></param>
        public IPSynchronizer(ICommSystem _com, ProgressScheduleDialog _schedialog)
        {
            this.com = _com;
            this.schedialog = _schedialog;
            // The progress object must exist before Reset runs at the end of the constructor,
            // because Reset writes its properties.
            this.progress = new DownloadProgress();
            this.com.Event += OnComEvent;
            this.com.Aborted += OnComAborted;
            this.Reset();
        }
        #endregion







        /// <summary>
        /// 进度对话框。
        /// </summary>
        private Draverio.Dialogs.Progresses.ProgressScheduleDialog schedialog;
        public ProgressScheduleDialog ScheduleDialog { get { return this.schedialog; } }

        /// <summary>
        /// Counts Startup or Pending replies to the dynamic IP request. With a max of 2 and the
        /// post-increment check, the counter goes 0 to 1 and then 1 to 2 on two re-sends, and the
        /// third such reply fails because 2 &gt;= 2.
        /// </summary>
        private int catch_retry;
        private int catch_retry_max = 2;

        #region 动作


        /// <summary>
        /// 重置状态。
        /// </summary>
        public void Reset()
        {
            // Reset also clears the caught package. IvSuccess calls Close, which calls Reset, so
            // DynamicIP is already null when the success handlers run.
            this.e = Enum_IPSynchronizer.Free;
            this.dip = null;
            this.catch_retry = 0;
            this.progress.IsActive = false;
            this.progress.IsScrolling = false;
            this.progress.Message = string.Empty;
        }

        public void Start()
        {
            // Only a free synchronizer can start. A second call during a run does nothing.
            if (this.IsFree == false) return;
            this.e = Enum_IPSynchronizer.Delay;
            this.schedialog.AppendWait(Resources.Message_PrepareToSynchronizeIP, -1);
            this.progress.IsScrolling = true;
            this.progress.Message = Resources.Message_PrepareToSynchronizeIP;
            // The delay and the connection attempts run on a pool thread, so the Thread.Sleep
            // calls do not block the caller.
            Task task = Task.Factory.StartNew(() =>
            {
                // The wait is 3000 ms for a network link, 3000 ms when the Program flag is not in
                // the download selection, and 2000 ms otherwise.
                if (this.com.Way.E == Enum_CommWay.Net)
                {
                    System.Threading.Thread.Sleep(3000);
                }
                else if ((App.MC.DownRunner.EnumSelect & Enum_DownloadSelect.Program) == 0)
                {
                    System.Threading.Thread.Sleep(3000);
                }
                else
                {
                    System.Threading.Thread.Sleep(2000);
                }
                // The state is set before the test action is queued, so the test result reaches
                // OnComEvent while it is in CommTest.
                this.e = Enum_IPSynchronizer.CommTest;
                CommAction action = new CommAction(new CommTestPackage());
                if (this.com.Way.E == Enum_CommWay.Net)
                {
                    // Only network links get extra retries, two of them 3000 ms apart.
                    action.Retry = 2;
                    action.Interval = 3000;
                }
                com.StartForReason("开始动态IP获取。");
                this.com.Add(action);
                // At most two more start attempts are made, each after 3000 ms, which is about 6
                // seconds in all. The loop leaves early if the link connects or if the run is
                // closed meanwhile.
                for (int i = 0; this.IsFree == false && this.com.IsConnected == false && i < 2; i++)
                {
                    System.Threading.Thread.Sleep(3000);
                    if (this.IsFree == true) return;
                    com.StartForReason("连接失败，尝试重新连接。");
                }
                // If the link is still down once the attempts are spent, it is aborted and the run
                // fails with the default message.
                if (this.IsFree == false && this.com.IsConnected == false)
                {
                    com.AbortForReason("重新连接失败。");
                    this.IvFail();
                }
            });
        }


        /// <summary>
        /// 结束于是一次动态IP抓拍任务。
        /// </summary>
        public void Close()
        {
            // The link is aborted before the state is reset, so events it raises while stopping
            // find the synchronizer still busy only until Reset runs.
            this.com.AbortForReason("动态IP检测流程结束。");
            this.Reset();
        }

        /// <summary>
        /// 抓拍动态IP成功将执行该过程。
        /// </summary>
        protected void IvSuccess()
        {
            // Closing first returns the state to Free before the runner's success handling starts.
            this.Close();
            App.MC.DownRunner.ResetAtom_DownloadSuccess();
            // UI handling runs only when not in background work; the MitarixDraw handler runs
            // independently whenever start info is present.
            if (App.MC.Backwork == false)
            {
                // The UI handler runs only when not in background work. The MitarixDraw handler
                // below is checked separately, so both can run.
                App.MC.DownRunner.HandleDownloadSuccessForUI();
            }
            if (App.MitarixDrawStartInfo != null)
            {
                App.MC.DownRunner.HandleMitarixDrawDownloadSuccess();
            }
        }
        /// <summary>
        /// 抓拍动态IP失败将执行该过程。
        /// </summary>
        internal void IvFail()
        {
            // Builds a ReTryTimeOut event with null parts and -1, so failures that have no real
            // communication event can take the same path as those that do.
            this.IvFail(new CommActionEventArgs(Enum_CommActionEvent.ReTryTimeOut, null, null, -1));
        }
        /// <summary>
        /// 抓拍动态IP失败将执行该过程。
        /// </summary>
        /// <param name="message">如果消息不为空，将显示提供的消息内容。</param>
        internal void IvFail(string message)
        {
            this.IvFail(new CommActionEventArgs(Enum_CommActionEvent.ReTryTimeOut, null, null, -1), message);
        }
        /// <summary>
        /// 抓拍动态IP失败将执行该过程。
        /// </summary>
        /// <param name="e">EventArgs 事件参数。如果提供了该参数，一些处理过程可能进行修正。
        /// <para>将Handle处理过程设为Handled将无法处理该事件。</para></param>
        internal void IvFail(CommActionEventArgs e)
        {
            this.IvFail(e, this.GetFailedMessage());
        }
        /// <summary>
        /// 抓拍动态IP失败将执行该过程。
        /// </summary>
        /// <param name="e">EventArgs 事件参数。如果提供了该参数，一些处理过程可能进行修正。
        /// <para>将Handle处理过程设为Handled将无法处理该事件。</para></param>
        /// <param name="message">如果消息不为空，将显示提供的消息内容。</param>
        internal void IvFail(CommActionEventArgs e, string message)
        {
            // A supplied event is marked Cancel before anything else, so the communication system
            // does not go on handling it.
            if (e != null) e.Handle = Enum_CommEventHandle.Cancel;
            this.Close();
            App.MC.DownRunner.ResetAtom_DownloadFailed();
            if (App.MC.Backwork == false)
            {
                App.MC.DownRunner.HandleDownloadFailedForUI(e, message);
            }
            if (App.MitarixDrawStartInfo != null)
            {
                App.MC.DownRunner.HandleMitarixDrawDownloadFailed(message);
            }
        }
        /// <summary>
        /// 获取动态IP失败时的消息。
        /// </summary>
        /// <returns></returns>
        public string GetFailedMessage()
        {
            return Resources.Message_DynamicIPCatchingFailed;
        }

        #endregion

        #region 事件和事件处理过程
        /// <summary>
        /// 当通讯系统发生事件时。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnComEvent(object sender, CommActionEventArgs e)
        {
            // Events that arrive after Close or before Start are dropped.
            if (this.IsFree == true) return;
            //通讯测试完毕。
            switch (this.E)
            {
                case Enum_IPSynchronizer.CommTest:
                    // A successful test leads straight to the dynamic IP request. The state
                    // changes before the request is queued so its reply is routed to CatchIP.
                    if (e.E == Enum_CommActionEvent.ActionSuc)
                    {
                        CommAction ca = new CommAction(new DynamicIPDeterminePackage());
                        this.e = Enum_IPSynchronizer.CatchIP;
                        this.com.Add(ca);
                    }
                    else if (e.E == Enum_CommActionEvent.ReTryTimeOut)
                    {
                        this.IvFail(e);
                    }
                    break;
                case Enum_IPSynchronizer.CatchIP:
                    // In this state only replies carrying a DynamicIPDeterminePackage are acted
                    // on.
                    if (e.Action.Package is DynamicIPDeterminePackage)
                    {
                        DynamicIPDeterminePackage dp = (DynamicIPDeterminePackage)e.Action.Package;
                        bool did_fail = false;
                        if (e.E == Enum_CommActionEvent.ActionSuc)
                        {
                            App.Log.WriteLine("DynamicIPDeterminePackage");
                            App.Log.WriteLine("Status = {0}", dp.Status);
                            if (dp.Status == Enum_IP_CatchingStatus.Startup
                                || dp.Status == Enum_IP_CatchingStatus.Pending)
                            {
                                if (this.catch_retry++ >= catch_retry_max)
                                {
                                    App.Log.WriteLine("catch_retry = {0}", catch_retry);
                                    App.Log.WriteLine("catch_retry_max = {0}", catch_retry_max);
                                    did_fail = true;
                                }
                                else
                                {
                                    App.Log.WriteLine("Retry...");
                                    dp = new DynamicIPDeterminePackage();
                                    CommAction ca = new CommAction(dp);
                                    // Waits 3000 ms on the thread that raised the event before
                                    // sending a fresh request package.
                                    System.Threading.Thread.Sleep(3000);
                                    this.com.Add(ca);
                                }
                            }
                            else if (dp.Status == Enum_IP_CatchingStatus.Ok
                                || dp.Status == Enum_IP_CatchingStatus.Timeout)
                            {
                                // A Timeout status is reported as an error but is still treated as
                                // a usable result, just like Ok.
                                if (dp.Status == Enum_IP_CatchingStatus.Timeout)
                                {
                                    this.schedialog.Append(Enum_ProgressStatus.Error, Resources.Message_TcpTimeoutCauseStaticIP);
                                    this.progress.Message = Resources.Message_TcpTimeoutCauseStaticIP;
                                }
                                this.dip = dp;
                                this.e = Enum_IPSynchronizer.Finish;
                                // The current parameters are saved before the caught IP overwrites
                                // them, so LoadRestore can bring them back if the reconnect or the
                                // follow-up test fails.
                                this.com.NetParams.SaveRestore();
                                this.com.NetParams.SynchorousFromDynamicInfo(this.dip);
                                if (com.Way.E == Enum_CommWay.Net)
                                {
                                    // The state becomes CommTestAfter before reconnecting, so the
                                    // coming test result is judged as the post-change test.
                                    this.e = Enum_IPSynchronizer.CommTestAfter;
                                    com.AbortForReason("获取动态IP成功，重连以测试。");
                                    // The order is abort, a 200 ms pause, apply the settings and
                                    // start again, so the new parameters take effect on a fresh
                                    // connection.
                                    System.Threading.Thread.Sleep(200);
                                    com.UIApplyIgnoreAlive();
                                    com.StartForReason("获取动态IP成功，重连以测试。");
                                    // Up to five more start attempts follow, each after 1000 ms,
                                    // so the reconnect waits about 5 seconds at most.
                                    for (int i = 0; this.com.IsConnected == false && i < 5; i++)
                                    {
                                        System.Threading.Thread.Sleep(1000);
                                        com.StartForReason("连接失败，尝试重新连接。");
                                    }
                                    if (this.com.IsConnected == false)
                                    {
                                        com.AbortForReason("重新连接失败。");
                                        this.com.NetParams.LoadRestore();
                                        this.IvFail();
                                        return;
                                    }
                                    // The result of this test package is handled in the
                                    // CommTestAfter case.
                                    CommAction ca = new CommAction(new CommTestPackage());//开始发送测试包。
                                    this.com.Add(ca);
                                }
                                else
                                {
                                    // For links that are not network links, the parameters are
                                    // applied and the run succeeds without a reconnect test.
                                    this.IvSuccess();
                                }
                            }
                            else if (dp.Status == Enum_IP_CatchingStatus.Offline)
                            {
                                // An Offline status is shown as an error, yet the run still ends
                                // through IvSuccess, and the parameters are left unchanged.
                                this.schedialog.Append(Enum_ProgressStatus.Error, Resources.Message_TcpOfflineCauseStaticIP);
                                this.progress.Message = Resources.Message_TcpOfflineCauseStaticIP;
                                this.IvSuccess();
                            }
                        }
                        else if (e.E == Enum_CommActionEvent.ReTryTimeOut)
                        {
                            // A request that ran out of retries fails in the same way as exhausted
                            // Pending retries.
                            did_fail = true;
                        }
                        if (did_fail == true)//失败。
                        {
                            this.IvFail(e);
                        }
                    }
                    break;
                case Enum_IPSynchronizer.CommTestAfter:
                    if (e.E == Enum_CommActionEvent.ActionSuc)
                    {
                        this.IvSuccess();
                    }
                    else if (e.E == Enum_CommActionEvent.ReTryTimeOut)
                    {
                        // The saved parameters are restored before failing, which undoes the
                        // synchronization done in the CatchIP step.
                        this.com.NetParams.LoadRestore();
                        this.IvFail(e);
                    }
                    break;
            }
        }

        /// <summary>
        /// 当通讯系统调用Abort过程时（应该等于结束但是没有发出结束请求）。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnComAborted(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
