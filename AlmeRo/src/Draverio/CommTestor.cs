/*
 * Checks whether an ICommSystem link answers, and reports the result as a bool and a
 * CommTestPackage. Test(next) closes any session that is still alive, then restarts the link. If
 * the USB is on the HMI side, it queues a switch-to-PLC action. If IsConnected2MC is false, it
 * then queues a CommTestPackage and blocks on an AutoResetEvent for up to 5 seconds. OnCommEvent,
 * subscribed in the constructor, runs only while isactive is true; it fills issuccess and plcinfo
 * and signals the event to release that wait. When IsConnected2MC is true, success is reported at
 * once with a new, unanswered CommTestPackage.
 */
using System.Threading;
using Draverio.AIO;
using Draverio.Comm;
using Draverio.Comm.Commands;
using Draverio.Comm.Commands.Tools;
using Draverio.Common.Comm;

namespace Draverio
{
    /// <summary>
    /// 通信测试器
    /// </summary>
    public class CommTestor : ICommTestor
    {
        /// <summary>
        /// 通信对象
        /// </summary>
        private ICommSystem com;

        /// <summary>
        /// 处理错误信息
        /// </summary>
        private string lasterror;

        /// <summary>
        /// 通信测试结果，可能为空
        /// </summary>
        private CommTestPackage plcinfo;

        /// <summary>
        /// 状态是否活跃
        /// </summary>
        private bool isactive;

        /// <summary>
        /// 执行的结果是否成功
        /// </summary>
        private bool issuccess;

        /// <summary>
        /// 用于通信等待的事件
        /// </summary>
        private AutoResetEvent ev;

        /// <summary>
        /// 构造通信测试器
        /// </summary>
        public CommTestor(ICommSystem _com)
        {
            this.com = _com;
            // The event starts unsignaled, so the WaitOne in Test blocks until OnCommEvent calls
            // Set or 5000 ms pass.
            this.ev = new AutoResetEvent(false);
            this.isactive = false;
            this.issuccess = false;
            this.plcinfo = null;

            //挂载事件
            this.com.Event += this.OnCommEvent;
        }

        /// <summary>通信对象</summary>
        public ICommSystem Com
        {
            get { return this.com; }
        }

        /// <summary>
        /// 错误的原因字符串
        /// </summary>
        public string LastError
        {
            get { return this.lasterror; }
            set { this.lasterror = value; }
        }

        /// <summary>
        /// 测试获取的PLC信息，可能为NULL
        /// </summary>
        public CommTestPackage PlcInfo
        {
            get { return this.plcinfo; }
            set { this.plcinfo = value; }
        }

        /// <summary>检测是否通信正常。正常返回真。</summary>
        public bool Test()
        {
            // Test(next) calls the callback synchronously on every path, so the link is aborted
            // before issuccess is read and returned.
            this.Test(issuccess =>
            {
                com.AbortForReason("通信测试结束。");
            });
            return this.issuccess;
        }

        /// <summary>检测是否通信正常。正常返回Action的参数为真。</summary>
        public void Test(System.Action<bool> next)
        {
            // Setting isactive opens the window in which OnCommEvent reacts. Clearing the results
            // keeps a previous run's outcome from being reported.
            this.isactive = true;
            this.issuccess = false;
            this.plcinfo = null;
            if (com.IsAlive)
            {
                //说明之前的测试没有结束。
                //单片机USB断开后，DLL的通信线程都不知道有没有关干净，
                //虽然连接不上了，但是可能通信线程没有结束。
                //设置断开连接，等待5秒钟。
                com.AbortForReason("通信测试前，关闭上次通信。");
                // Polls 50 times at 100 ms, up to 5 seconds, for IsAlive to drop. It leaves early
                // once it does and carries on regardless after the last try.
                for (int i = 0; i < 50; i++)
                {
                    Thread.Sleep(100);

                    //如果连接断开了。结束
                    if (com.IsAlive == false)
                    {
                        break;
                    }
                }
            }
            com.Clear();
            com.UIApply();
            com.StartForReason("通信测试开始。");
            if (com.IsConnected == false)
            {
                this.plcinfo = null;
                if (next != null)
                {
                    next(false);
                }
                // Clears any leftover signal so a later run's WaitOne is not released by a stale
                // Set.
                ev.Reset();
                return;
            }

            //分三种情况
            //1.一体机USB连接，但是连到了HMI部分。那挂一个“切换一体机模式”包
            if (this.com.Core.IsConnected2HMI)
            {
                //先切换，结果处理在执行器的边里
                CommAction a = new CommAction(new SwitchUsb2PlcPackage());
                // Nothing waits here; the outcome of the switch is checked in OnCommEvent, which
                // restarts the link on the PLC side.
                com.Add(a);
            }
            //2.分体机USB连接，同时连接U口插在PC上，那挂一个通信测试包
            if (com.IsConnected2MC == false)
            {
                CommAction a = new CommAction(new CommTestPackage());
                // After 5 retries without an answer, the action raises ReTryTimeOut, which
                // OnCommEvent treats as failure.
                a.Retry = 5;
                com.Add(a);
                // The WaitOne result is ignored. On timeout, issuccess keeps the false set at the
                // start unless the handler changed it. Clearing isactive afterwards makes later
                // events for this run be dropped.
                ev.WaitOne(5000);//等待结果
                this.isactive = false;
                //执行next
                if (next != null)
                {
                    next(this.issuccess);
                }
                return;
            }
            //3.单片机USB连接，同时连接U口插在PC上，那直接返回CommTestPackage
            {
                // No packet is exchanged in this case, so PlcInfo holds a freshly constructed
                // package rather than a reply.
                this.plcinfo = new CommTestPackage();
                this.issuccess = true;
                if (next != null)
                {
                    next(this.issuccess);
                }

            }
        }

        /// <summary>
        /// 监听到了运动控制制动的通信联系事件
        /// </summary>
        private void OnCommEvent(object sender, CommActionEventArgs e)
        {
            // Outside an active test, events are ignored and any pending signal is cleared.
            if (isactive == false)
            {
                ev.Reset();
                return;
            }
            //1.如果切到PLC模式，方向同意，且结束，则 执行通信测试包
            if (com.Way?.E == Enum_CommWay.Usb && e.E == Enum_CommActionEvent.ActionSuc)
            {
                // Only switch actions that finished successfully over USB are handled here. A
                // confirmed switch restarts the link and returns without Set, so the wait ends on
                // the queued CommTestPackage's event. Each failure clears the results and calls
                // Set to release the waiter early.
                if (e.Action?.Package is SwitchUsb2PlcPackage
                    || e.Action?.Package is SwitchUsb2HmiPackage)
                {
                    //如果是切PLC模式，判断是否确实切了。
                    if (e.Action.Package is SwitchUsb2PlcPackage)
                    {
                        if (UsbSwitcher.CheckConnect2Plc(com, 10) == false)
                        {
                            this.isactive = false;
                            this.issuccess = false;
                            this.plcinfo = null;
                            this.ev.Set();
                            return;
                        }
                        com.StartForReason("USB连接切到一体机PLC部分。");
                        if (com.IsConnected == false)
                        {
                            this.isactive = false;
                            this.issuccess = false;
                            this.plcinfo = null;
                            com.AbortForReason("USB连接切到一体机PLC部分，但是连接失败。");
                            this.ev.Set();
                        }
                        return;
                    }
                    //如果是切HMI模式，判断是否确实切了。
                    if (e.Action.Package is SwitchUsb2HmiPackage)
                    {
                        // Handled the same way as the PLC switch, but it checks for and reconnects
                        // to the HMI side.
                        if (UsbSwitcher.CheckConnect2Hmi(com, 10) == false)
                        {
                            this.isactive = false;
                            this.issuccess = false;
                            this.plcinfo = null;

                            this.ev.Set();
                            return;
                        }
                        com.StartForReason("USB连接切到一体机HMI部分。");
                        if (com.IsConnected == false)
                        {
                            this.isactive = false;
                            this.issuccess = false;
                            this.plcinfo = null;

                            com.AbortForReason("USB连接切到一体机HMI部分，但是连接失败。");
                            this.ev.Set();
                        }
                        return;
                    }
                }
            }
            //2.如果是通信测试包
            if (e.Action.Package is CommTestPackage)
            {
                CommTestPackage cr = (CommTestPackage)e.Action.Package;
                // Only ActionSuc and ReTryTimeOut are acted on. Any other event for the test
                // package leaves the waiter blocked until its 5-second timeout.
                switch (e.E)
                {
                    //2.1 成了
                    case Enum_CommActionEvent.ActionSuc:
                        this.isactive = false;
                        this.issuccess = true;
                        // The answered package becomes what PlcInfo exposes to callers.
                        this.plcinfo = cr;
                        this.ev.Set();
                        break;
                    //2.2 失败了
                    case Enum_CommActionEvent.ReTryTimeOut:
                        this.isactive = false;
                        this.issuccess = false;
                        this.plcinfo = null;
                        // Failure releases the waiter right away instead of letting it sit out the
                        // full timeout.
                        this.ev.Set();
                        break;
                }
            }
        }
    }
}
