/*
 * Runs a background worker that carries out queued communication actions one at a time over the
 * current way's core. Callers enqueue actions with Add into a lazily created 0x10000-slot ring
 * guarded by a spin lock. Normal actions go to the tail; any other kind is pushed in front of the
 * head, and a Syn add blocks until the worker signals evsyn. Each action runs through a write
 * phase and then a read phase, with send, receive and whole-action retries, and raises events
 * whose returned handle can cancel, pause, clear the queue or force a retry. Start opens the core
 * and starts the thread only when it connects. UIApply copies user settings into the cores, but
 * the Way and Core setters ignore changes while the thread is alive.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Nets;
using Draverio.Common.Comm.Ports;
using Draverio.Common.Threads;
using Draverio.Comm.Core;
using Draverio.Comm.Hardwares;
using Draverio.Comm.Nets;
using Draverio.Comm.Ports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;

namespace Draverio.Comm
{
    using static Draverio.Common.App;

    /// <summary>
    /// Serves as the worker thread and as an indexed view of the pending queue through Count and
    /// the indexer, where index 0 is the current head at q0.
    /// </summary>
    public class CommSystem : MThread, ICommSystem, IQList<ICommAction>
    {
        #region Fields

        /// <summary>
        /// 对象拥有的通信线路列表
        /// </summary>
        private List<ICommWay> ways;

        /// <summary>
        /// 对象当前通信线路
        /// </summary>
        private ICommWay way;

        /// <summary>
        /// 对象拥有的通信核
        /// </summary>
        private ICommCore core;

        /// <summary>
        /// 对象最新发生的错误
        /// </summary>
        private ICommError lasterror;

        /// <summary>
        /// 对象拥有的串口参数对象
        /// </summary>
        private PortParams portparams;

        /// <summary>
        /// Iap 专用串口参数
        /// </summary>
        private PortParams iapportparams;

        /// <summary>
        /// 对象拥有的下载参数对象
        /// </summary>
        private PortDownloadParams portdownparams;

        /// <summary>
        /// 对象拥有的网络参数对象
        /// </summary>
        private NetParams netparams;

        /// <summary>
        /// 对象拥有的网络补充参数对象
        /// </summary>
        private NetAdvancedParams netadvancedparams;

        /// <summary>
        /// 上位机交互
        /// </summary>
        private CommUserInterface uicore;

        /// <summary>
        /// 收发缓存
        /// </summary>
        private byte[] buffer;

        /// <summary>
        /// 操作队列（环形）
        /// </summary>
        private ICommAction[] quene;

        /// <summary>
        /// 队列首位置
        /// </summary>
        private int q0;

        /// <summary>
        /// 队列尾位置
        /// </summary>
        private int q1;

        /// <summary>
        /// 队列锁
        /// </summary>
        private SpinLock spinlock;

        /// <summary>
        /// 线程等待信号
        /// </summary>
        private AutoResetEvent ev;

        /// <summary>
        /// 同步操作完成信号
        /// </summary>
        private AutoResetEvent evsyn;

        /// <summary>
        /// 当前等待完成的同步操作
        /// </summary>
        private ICommAction actionsyn;

        /// <summary>
        /// 计时器
        /// </summary>
        private System.Diagnostics.Stopwatch stopwatch;

        /// <summary>
        /// 计时器上次记录的毫秒数
        /// </summary>
        private long stopwatch_lastms;

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public CommSystem() : base("通信线程", true, false, ThreadPriority.Normal)
        {
            // Order matters: Way is set to the first entry below, so Serial is the default way.
            ways = new List<ICommWay>();
            // q0 == q1 means the queue is empty; the ring array is created only on the first Add,
            // so Count, IsActionEmpty and the indexer all allow quene to be null.
            q0 = q1 = 0;
            spinlock = new SpinLock();
            // ev is the worker's interruptible sleep for every interval, retry and Wait pause;
            // Resume and Abort set it to end such a wait early, and as an AutoResetEvent each Set
            // releases one wait.
            ev = new AutoResetEvent(false);
            // evsyn is set once for each Syn action that finishes, either by IvEvent on ActionEnd
            // or by Handle, which releases the caller blocked in Add.
            evsyn = new AutoResetEvent(false);
            actionsyn = null;
            portparams = new PortParams();
            iapportparams = new PortParams();
            portdownparams = new PortDownloadParams();
            netparams = new NetParams();
            netadvancedparams = new NetAdvancedParams();
            uicore = new CommUserInterface();
            stopwatch = new System.Diagnostics.Stopwatch();
            // The stopwatch is not running yet; Before starts it, and stopwatch_lastms is the
            // baseline that IvEvent subtracts to fill TimeSpan.
            stopwatch_lastms = stopwatch.ElapsedMilliseconds;
            ways.Add(new CommWay(Enum_CommWay.Serial));
            ways.Add(new CommWay(Enum_CommWay.SerialToCan));
            ways.Add(new CommWay(Enum_CommWay.SerialToIAP));
            ways.Add(new CommWay(Enum_CommWay.TcpIp));
            ways.Add(new CommWay(Enum_CommWay.USBToIAP));
            // The simulation's link: MainCore gives it the simulation as its core.
            ways.Add(new CommWay(Enum_CommWay.Simulate));
            // Goes through the setter so Core follows the way's core; the thread is not alive yet,
            // so the IsAlive guard lets the change through.
            Way = ways.FirstOrDefault();
        }

        #region ICommSystem

        /// <summary>
        /// 对象拥有的通信线路列表，实现 <see cref=" IList{T}"/> 接口，
        /// 可以直接注册新通信线路
        /// </summary>
        public IList<ICommWay> Ways
        {
            // Returns the live list, so ways added or removed by callers are the ones UIApply
            // later searches by E.
            get { return ways; }
        }

        /// <summary>
        /// 对象当前通信线路
        /// </summary>
        public ICommWay Way
        {
            get { return this.way; }
            // Changes made while the thread is alive are dropped without notice by _SetWay.
            set { this._SetWay(value); }
        }

        /// <summary>
        /// 对象拥有的通信核
        /// </summary>
        public ICommCore Core
        {
            get { return this.core; }
            // Only this class and subclasses can replace the core; normally it changes only as a
            // side effect of setting Way.
            protected set { this._SetCore(value); }
        }

        /// <summary>
        /// 对象最新发生的错误
        /// </summary>
        public ICommError LastError
        {
            get { return lasterror; }
        }

        /// <summary>
        /// 串口参数对象
        /// </summary>
        public PortParams PortParams
        {
            get { return portparams; }
        }
        IPortParams ICommSystem.PortParams
        {
            get { return this.PortParams; }
        }

        /// <summary>
        /// Iap 专用串口参数
        /// </summary>
        public PortParams IapPortParams
        {
            get { return iapportparams; }
        }
        IPortParams ICommSystem.IapPortParams
        {
            get { return this.IapPortParams; }
        }

        /// <summary>
        /// 串口下载参数对象
        /// </summary>
        public PortDownloadParams PortDownloadParams
        {
            get { return portdownparams; }
        }
        IPortDownloadParams ICommSystem.PortDownloadParams
        {
            get { return PortDownloadParams; }
        }

        /// <summary>
        /// 网络参数对象
        /// </summary>
        public NetParams NetParams
        {
            get { return netparams; }
        }
        INetParams ICommSystem.NetParams
        {
            get { return netparams; }
        }

        /// <summary>
        /// 网络补充参数对象
        /// </summary>
        public NetAdvancedParams NetAdvancedParams
        {
            get { return netadvancedparams; }
        }
        INetAdvancedParams ICommSystem.NetAdvancedParams
        {
            get { return netadvancedparams; }
        }

        /// <summary>
        /// 上位机交互
        /// </summary>
        public CommUserInterface UICore
        {
            get { return uicore; }
        }
        /// <summary>
        /// 上位机交互
        /// </summary>
        ICommUserInterface ICommSystem.UICore
        {
            get { return this.UICore; }
        }

        /// <summary>
        /// 接口 <see cref="ICommCore.IsConnected"/>的反射
        /// </summary>
        /// <return><see cref="ICommCore.IsConnected"/></return>
        public bool IsConnected
        {
            get
            {
                // Reports false when no core is set, for example when the chosen way has none.
                return core?.IsConnected ?? false;
            }
        }

        /// <summary>
        /// 接口 <see cref="ICommCore.IsConnected2MC"/>的反射
        /// </summary>
        /// <return><see cref="ICommCore.IsConnected2MC"/></return>
        public bool IsConnected2MC
        {
            get
            {
                return core?.IsConnected2MC ?? false;
            }
        }

        /// <summary>
        /// 接口 <see cref="ICommCore.IsConnected2HMI"/>的反射
        /// </summary>
        /// <return><see cref="ICommCore.IsConnected2HMI"/></return>
        public bool IsConnected2HMI
        {
            get
            {
                return (core?.IsConnected2HMI ?? false);
            }
        }

        /// <summary>
        /// 通信操作队列是否为空
        /// </summary>
        /// <returns>是否为空</returns>
        public bool IsActionEmpty
        {
            get
            {
                bool flag = false;
                int n = 0;
                spinlock.Enter(ref flag);
                // The difference is read under the lock and wrapped afterwards; for example q0 =
                // 65530 and q1 = 4 give -65526, plus 65536 = 10 pending, so not empty.
                n = q1 - q0;
                if(flag)
                    spinlock.Exit();
                while(n < 0 && quene != null)
                {
                    n += quene.Length;
                }
                return n == 0;
            }
        }

        /// <summary>
        /// 波特率串列表
        /// </summary>
        public IList<IBaudRate> BaudRateList
        {
            get
            {
                // Builds a new list on every call, so changing the returned list does not affect
                // BaudRate.List; the same holds for the lists below.
                return BaudRate.List.Cast<IBaudRate>().ToList();
            }
        }

        /// <summary>
        /// 数据位串列表
        /// </summary>
        public IList<IDataBits> DataBitsList
        {
            get
            {
                return DataBits.List.Cast<IDataBits>().ToList();
            }
        }

        /// <summary>
        /// 停止位串列表
        /// </summary>
        public IList<IStopBits> StopBitsList
        {
            get
            {
                return StopBits.List.Cast<IStopBits>().ToList();
            }
        }

        /// <summary>
        /// 缓存位串列表
        /// </summary>
        public IList<IBufferBits> BufferBitsList
        {
            get
            {
                return BufferBits.List.Cast<IBufferBits>().ToList();
            }
        }

        /// <summary>
        /// 校验位串列表
        /// </summary>
        public IList<IParity> ParityList
        {
            get
            {
                return Parity.List.Cast<IParity>().ToList();
            }
        }

        /// <summary>
        /// 操作序列的个数
        /// </summary>
        public int Count
        {
            get
            {
                bool flag = false;
                int n = 0;
                spinlock.Enter(ref flag);
                // Same wrap as IsActionEmpty: q0 = 65534 and q1 = 2 give -65532 + 65536 = 4
                // pending actions.
                n = q1 - q0;
                if(flag)
                    spinlock.Exit();
                while(n < 0 && quene != null)
                {
                    n += quene.Length;
                }
                return n;
            }
        }

        /// <summary>
        /// 序列的访问器
        /// </summary>
        /// <param name="id">序列号</param>
        /// <returns>通信操作对象</returns>
        public ICommAction this[int id]
        {
            get
            {
                bool flag = false;
                spinlock.Enter(ref flag);
                // The index is taken relative to the head and then wrapped; for example q0 = 65534
                // and id = 3 give 65537, minus 65536 = slot 1.
                id += q0;
                if(flag)
                    spinlock.Exit();
                while(quene != null && id >= quene.Length)
                {
                    id -= quene.Length;
                }
                // Yields null when no action was ever added or the wrapped index falls outside the
                // array, for example when id + q0 is negative.
                if(quene == null || id < 0 || id >= quene.Length)
                    return null;
                return quene[id];
            }
        }

        /// <summary>
        /// 设置通信线路
        /// </summary>
        /// <param name="value">通信线路</param>
        protected void _SetWay(ICommWay value)
        {
            // The way cannot be swapped while the thread runs, because the running loop uses the
            // core opened by Start; setting a way also replaces Core with that way's core, which
            // may be null.
            if (IsAlive) return;
            way = value;
            this.Core = value?.Core;
        }

        /// <summary>
        /// 设置通信核
        /// </summary>
        /// <param name="value">通信核</param>
        protected void _SetCore(ICommCore value)
        {
            // Same guard as _SetWay, so a running core is never replaced underneath Handle.
            if (IsAlive) return;
            core = value;
        }

        #endregion

        #region CommSystem

        /// <summary>
        /// 用于启动通信线程；后台发信和收信不会自动启动，需要显式调用此函数。
        /// </summary>
        public void Resume()
        {
            // Only sets ev: this ends a listener's Wait pause or cuts short an interval or retry
            // wait in the worker, and if nothing is waiting the next WaitOne returns at once; it
            // does not start the thread itself.
            ev.Set();
        }

        /// <summary>
        /// 清空操作队列
        /// </summary>
        public void Clear()
        {
            bool flag = false;
            spinlock.Enter(ref flag);
            // Dropping both indices to 0 discards every pending action; the next Normal add goes
            // to slot 0.
            q0 = q1 = 0;
            if (flag)
                spinlock.Exit();
        }

        /// <summary>
        /// 添加一项操作
        /// </summary>
        /// <param name="action">操作对象</param>
        public void Add(Common.Comm.ICommAction action)
        {
            bool flag = false;
            spinlock.Enter(ref flag);
            // The ring is created once, under the lock, and kept for the object's lifetime; action
            // must not be null, because its E is read next.
            if(quene == null)
            {
                quene = new Common.Comm.ICommAction[0x10000];
            }
            if (action.E == Enum_ICommAction.Normal)
            {
                // Normal actions append at the tail; with q1 = 65535 the action is stored in slot
                // 65535 and q1 wraps from 65536 to 0.
                quene[q1++] = action;
                while (q1 >= quene.Length)
                {
                    q1 -= quene.Length;
                }
            }
            else
            {
                // Any other kind, Syn included, is placed just before the head so it runs next; q0
                // = 0 wraps to 65535, and several such adds in a row run last-pushed first.
                q0--;
                while (q0 < 0)
                {
                    q0 += quene.Length;
                }
                quene[q0] = action;
                if(action.E == Enum_ICommAction.Syn)
                {
                    // Only one Syn action is tracked; the worker and IvEvent compare against it to
                    // decide when to set evsyn.
                    actionsyn = action;
                }
            }
            // The lock is released before the wait below, so the worker can dequeue and finish the
            // Syn action.
            if (flag)
                spinlock.Exit();
            // 等待操作完成
            if(action.E == Enum_ICommAction.Syn)
            {
                // A Syn add blocks the caller until the action ends (IvEvent on ActionEnd, or
                // Handle when it ends otherwise) and evsyn is set; it must not be called from the
                // worker thread itself, which would wait for its own signal.
                evsyn.WaitOne();
            }
        }

        /// <summary>
        /// 后台处理
        /// </summary>
        protected override void Handle()
        {
            // Each pass takes at most one action from the head and runs it to completion with its
            // retries; the loop continues while the thread is both alive and active.
            do
            {
                ICommAction action = null;
                bool flag = false;
                spinlock.Enter(ref flag);
                if(quene != null && q0 != q1)
                {
                    action = quene[q0];
                    // The slot is cleared so the ring keeps no reference to a taken action, and q0
                    // advances with wrap-around.
                    quene[q0++] = null;
                    while(q0 >= quene.Length)
                    {
                        q0 -= quene.Length;
                    }
                }
                // The lock is released before the action runs, so other threads can keep calling
                // Add while it is in progress.
                if (flag)
                    spinlock.Exit();
                if(action == null)
                {
                    // An empty queue is told by Paused, on which the runner queues its next
                    // monitor reads.
                    IvPaused();
                    return;
                }
                int time;
                // Up to Retry attempts, with time as the 0-based attempt number; with Retry = 3,
                // attempts 0, 1 and 2 run and time ends at 3 if all fail, while Retry of 0 or less
                // runs nothing and reports ReTryTimeOut at once.
                for (time = 0; time < action.Retry; time++)
                {
                    if (Handle(action, time))
                    {
                        break;
                    }
                    // A stopping thread forces time up to Retry, so the unfinished action is still
                    // reported as ReTryTimeOut.
                    if (!ThAlive)
                    {
                        time = action.Retry;
                        break;
                    }
                    // Waits on ev rather than sleeping, so Resume or Abort can end the pause
                    // between attempts.
                    if(action.RetryInterval > 0)
                        ev.WaitOne(action.RetryInterval);
                }
                if (time >= action.Retry)
                {
                    // Reports the last core or parse error, with -1 in place of an attempt number.
                    IvEvent(action, Enum_CommActionEvent.ReTryTimeOut, lasterror, -1);
                }
                // A Syn action that ends without ActionEnd (retries spent, cancelled by a listener
                // or cut short by Abort) releases its caller here.
                if (action == actionsyn)
                {
                    flag = false;
                    spinlock.Enter(ref flag);
                    actionsyn = null;
                    if (flag)
                        spinlock.Exit();
                    evsyn.Set();
                }
            } while(ThAlive && ThActive);
        }

        /// <summary>
        /// 操作核心
        /// </summary>
        /// <param name="action">操作对象</param>
        /// <param name="time">尝试次数计算</param>
        /// <returns>操作是否成功</returns>
        protected bool Handle(ICommAction action, int time)
        {
            if(action == null)
            {
                return false;
            }
            // One 1 MiB buffer is created on first use and shared by every action for both writing
            // and reading; IvEvent returns Cancel until it exists.
            if (buffer == null)
            {
                buffer = new byte[0x100000];
            }
            #region Define
            ICommError error = null;
            int n;
            int nn;
            int buffersize;
            int lastofc;
            int _u = 0;
            #endregion
            // The package can reach this system only during the action; the finally block clears
            // Com again on every exit path, including early returns and exceptions.
            if (action.Package != null)
                action.Package.Com = this;
            #region Pack
            try
            {
                #region Write
                if (action.Package?.IsNeedToWrite ?? false)
                {
                    // A Cancel or NextRetry from SendBefore ends the action with true, so the
                    // outer retry loop treats it as done and does not retry it.
                    if (IsHandleCancel(IvEvent(action, 
                        Enum_CommActionEvent.SendBefore, 
                        error, time)))
                    {
                        return true;
                    }
                    // The package serializes its frame into the shared buffer and reports its
                    // length in n.
                    action.Package.Write(buffer, out n);
                    if(action.BeforeInterval > 0)
                        ev.WaitOne(action.BeforeInterval);
                    // Up to SendRetry rounds; each round resets the offset and sends the whole
                    // frame again from byte 0.
                    for (_u = 0; _u < action.SendRetry; _u++)
                    {
                        buffersize = 0;
                        do
                        {
                            if (!ThAlive)
                            {
                                return false;
                            }
                            // Writes may be partial: the offset advances by nn until all n bytes
                            // are out or the core writes nothing; for example n = 100 sent as 60
                            // and then 40 takes two calls.
                            lasterror = error = core.Write(buffer, buffersize, n - buffersize, out nn);
                            if ((buffersize += nn) >= n || nn <= 0)
                            {
                                break;
                            }
                            if (!ThAlive)
                            {
                                return false;
                            }
                            // The detail event fires only between chunks, because a write that
                            // completes the frame breaks out first.
                            if (action.DetailEvent)
                                IvDetailSendEvent(action, n, nn);
                            if(action.SendInterval > 0)
                                ev.WaitOne(action.SendInterval);
                        } while (nn > 0 && buffersize < n);
                        // SendAfter carries the number of bytes actually written instead of an
                        // attempt number.
                        if (IsHandleCancel(IvEvent(action, Enum_CommActionEvent.SendAfter, error, buffersize)))
                        {
                            return true;
                        }
                        if (buffersize >= n)
                            break;
                        if (!ThAlive)
                        {
                            return false;
                        }
                        if(action.SendInterval > 0)
                            ev.WaitOne(action.SendInterval);
                    }
                    // Every round ended short, so SendRetryFail is raised; a cancel counts the
                    // action as done, otherwise false sends it back to the outer retry loop.
                    if (_u >= action.SendRetry)
                    {
                        if (IsHandleCancel(IvEvent(action, Enum_CommActionEvent.SendRetryFail, error, time)))
                        {
                            return true;
                        }
                        return false;
                    }
                    // 显示单次通信过程
                    if (IsHandleCancel(IvEvent(action, Enum_CommActionEvent.OneAction, null, time)))
                    {
                        return true;
                    }
                    // Optional pause between finishing the write and starting to read the reply.
                    if (action.Interval > 0)
                        ev.WaitOne(action.Interval);
                }
                #endregion
                #region Read
                if (action.Package?.IsNeedToRead ?? false)
                {
                    error = null;
                    // Listeners can cancel before reading, which again counts as done for the
                    // outer retry loop.
                    if (IsHandleCancel(IvEvent(action, Enum_CommActionEvent.RecvBefore, error, time)))
                    {
                        return true;
                    }
                    // Up to RecvRetry rounds, each reading into the buffer from offset 0 and
                    // dropping what an earlier round received.
                    for (_u = 0; _u < action.RecvRetry; _u++)
                    {
                        buffersize = 0;
                        lastofc = 0;
                        do
                        {
                            if (!ThAlive)
                            {
                                return false;
                            }
                            // New bytes are appended after those already received, then the
                            // package parses everything from offset 0 on each pass.
                            lasterror = error = core.Read(buffer, buffersize, buffer.Length - buffersize, out nn);
                            buffersize += nn;
                            lasterror = error = action.Package.Read(buffer, 0, buffersize);
                            // On NotFindVer the worker pauses 100 ms before going on, without
                            // checking ev's signal.
                            if (error?.E == Enum_CommError.NotFindVer)
                            {
                                ev.WaitOne(100);
                            }
                            if (nn <= 0)
                            {
                                // An empty read always ends this round's loop, either here or at
                                // the while test; it is turned into Timeout only when the
                                // tolerated count is below 1, which for a UsbCore is always, and
                                // otherwise the parse result stands.
                                if((++lastofc) > (core is UsbCore ? 0 : action.TimeoutEndurance))
                                {
                                    error = lasterror = new CommError(Enum_CommError.Timeout);
                                    break;
                                }
                            }
                            // Any result other than NotFinish, including null or success, stops
                            // reading; NotFinish continues only while the last read returned data.
                            if (error == null ||
                                error?.E != Enum_CommError.NotFinish)
                                break;
                            lastofc = 0;
                            if (!ThAlive)
                            {
                                return false;
                            }
                            if (action.DetailEvent)
                                IvDetailReceiveEvent(action, buffersize, nn);
                            if(action.RecvInterval > 0)
                                ev.WaitOne(action.RecvInterval);
                        } while (nn > 0);
                        // RecvAfter carries the total bytes received in this round.
                        if (IsHandleCancel(IvEvent(action, Enum_CommActionEvent.RecvAfter, error, buffersize)))
                        {
                            return true;
                        }
                        if (error == null || error.E == Enum_CommError.Success)
                        {
                            break;
                        }
                        if (!ThAlive)
                        {
                            return false;
                        }
                        // A RecvFail round does not count against RecvRetry, so it repeats until
                        // another result arrives or the thread stops at the ThAlive check.
                        if (error?.E == Enum_CommError.RecvFail)
                        {
                            _u--;
                        }
                        if(action.RecvInterval > 0)
                            ev.WaitOne(action.RecvInterval);
                    }
                }
                #endregion
                // 通信过程失败
                if ((action.Package?.IsNeedToRead ?? false) && _u >= action.RecvRetry)
                {
                    // _u reaches RecvRetry only when every receive round failed; RetryFail then
                    // either cancels, counting as done, or returns false for another outer
                    // attempt.
                    if(IsHandleCancel(IvEvent(action, Enum_CommActionEvent.RetryFail, 
                        null, time)))
                    {
                        return true;
                    }
                    return false;
                }
                // 此过程表示一组通信过程成功完成；
                if (IsHandleCancel(IvEvent(action, Enum_CommActionEvent.ActionSuc, null, time)))
                {
                    return true;
                }
            }
            catch(Exception e)
            {
                throw e;
            }
            finally
            {
                // Runs on every exit from the try, so Com never stays set after Handle returns.
                if (action.Package != null)
                    action.Package.Com = null;
            }
            #endregion
            // Optional pause after a completed action and before ActionEnd is raised.
            if (action.NextInterval > 0)
                ev.WaitOne(action.NextInterval);
            // ForceNextRetry from ActionEnd makes a completed attempt count as failed, so the
            // outer loop runs it again if retries remain; a Syn caller has already been released
            // by IvEvent at this point.
            if (IsForceRetry(IvEvent(action, Enum_CommActionEvent.ActionEnd, 
                null, time)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 启动通信线程
        /// </summary>
        public override void Start()
        {
            // The open result is kept as the last error; with no core or a failed open,
            // IsConnected is false and the thread is not started.
            lasterror = core?.Open();
            if (!IsConnected)
            {
                return;
            }
            base.Start();
        }

        /// <summary>
        /// 终止通信线程
        /// </summary>
        public override void Abort()
        {
            try
            {
                // A PortCore is not closed here; only After's Close reaches it.
                if (!(core is PortCore))
                    core?.Close();
            }
            catch (Exception e)
            {
                Log.WriteDate("在关闭通信核({0})时发生错误:{1}", core?.GetType()?.Name, e.Message);
                Log.WriteLine(e.StackTrace);
            }
            try
            {
                // Wakes the worker from any interval, retry or Wait pause so it can reach its
                // ThAlive checks and leave.
                ev.Set();
            }
            catch (Exception e)
            {
                Log.WriteDate("在设置信号量时发生错误:{0}", e.Message);
                Log.WriteLine(e.StackTrace);
            }
            base.Abort();
        }

        /// <summary>
        /// 按原因启动通信线程
        /// </summary>
        /// <param name="reason">原因</param>
        public void StartForReason(string reason)
        {
            if (core is PortCore)
            {
                // Only the log prefix depends on the core type; Start may still decline to run the
                // thread if the open fails.
                Log?.WriteDate("({0})通信线程开始，原因：{1}", ((PortCore)core).PortName, reason);
            }
            else if (core is UsbCore)
            {
                Log?.WriteDate("(USB:{0})通信线程开始，原因：{1}", ((UsbCore)core).SymbolicPath, reason);
            }
            else if (core is NetCore)
            {
                Log?.WriteDate("(NET:{0}:{1})通信线程开始，原因：{2}", ((NetCore)core).IP, ((NetCore)core).Port, reason);
            }
            else
            {
                Log?.WriteDate("通信线程开始，原因：{0}", reason);
            }
            Start();
        }

        /// <summary>
        /// 按原因终止通信线程
        /// </summary>
        /// <param name="reason">原因</param>
        public void AbortForReason(string reason)
        {
            // Logs in the same way as StartForReason, then stops through Abort.
            if (core is PortCore)
            {
                Log?.WriteDate("({0})通信线程结束，原因：{1}", ((PortCore)core).PortName, reason);
            }
            else if (core is UsbCore)
            {
                Log?.WriteDate("(USB:{0})通信线程结束，原因：{1}", ((UsbCore)core).SymbolicPath, reason);
            }
            else if (core is NetCore)
            {
                Log?.WriteDate("(NET:{0}:{1})通信线程结束，原因：{2}", ((NetCore)core).IP, ((NetCore)core).Port, reason);
            }
            else
            {
                Log?.WriteDate("通信线程结束，原因：{0}", reason);
            }
            Abort();
        }

        /// <summary>
        /// 线程开始前操作
        /// </summary>
        protected override void Before()
        {
            base.Before();
            // The baseline is reset before the stopwatch starts, so the first TimeSpan counts from
            // thread start.
            stopwatch_lastms = stopwatch.ElapsedMilliseconds;
            stopwatch.Start();
            // The flush result replaces whatever error Start's open left in lasterror.
            lasterror = core?.Flush();
        }

        /// <summary>
        /// 线程结束后操作
        /// </summary>
        protected override void After()
        {
            base.After();
            stopwatch.Stop();
            // Closes whichever core is current, including a PortCore that Abort leaves open.
            lasterror = core?.Close();
        }

        /// <summary>
        /// CRC校验拼接
        /// </summary>
        /// <param name="data">原串数据</param>
        /// <param name="start">数据校验首地址</param>
        /// <param name="count">数量</param>
        /// <param name="dst">目的串</param>
        /// <param name="dststart">拼接首地址</param>
        public void WriteCRC(byte[] data, int start, int count, byte[] dst, int dststart)
        {
            // Appends the CRC16 of data[start..start+count) into dst at dststart.
            CRC16.WriteCRC(data, start, count, dst, dststart);
        }

        /// <summary>
        /// 应用与用户设置的反射
        /// </summary>
        public void UIApply()
        {
            // Does nothing while the thread runs; UIApplyIgnoreAlive skips this check, but the Way
            // setter still ignores changes then, so only the current core's settings can change.
            if (IsAlive)
                return;
            UIApplyIgnoreAlive();
        }

        /// <summary>
        /// 应用与用户设置的反射
        /// </summary>
        public void UIApplyIgnoreAlive()
        {
            // Leaves everything as it is when the current USBToIAP way's core type name ends with
            // "USBFileDecryptor".
            if(way?.E ==  Enum_CommWay.USBToIAP && way.Core != null && way.Core.GetType().Name.EndsWith("USBFileDecryptor"))
            {
                return;
            }
            // The user's way choice decides which registered way becomes current and which
            // settings are copied to its core.
            switch (uicore.Way)
            {
                case Enum_CommWay.Serial:
                    {
                        Way = Ways.FirstOrDefault(_way => _way.E == Enum_CommWay.Serial);
                        // The type check also covers a missing way, because Core is then null.
                        if (Core is PortCore)
                        {
                            PortCore core = (PortCore)Core;
                            core.PortName = portparams.PortName;
                            core.BaudRate = portparams.BaudRate.Value;
                            core.StopBits = portparams.StopBits.Value;
                            core.DataBits = portparams.DataBits.Value;
                            core.Parity = portparams.Parity.Value;
                            core.Timeout = portparams.Timeout;
                        }
                        break;
                    }
                case Enum_CommWay.SerialToCan:
                case Enum_CommWay.SerialToIAP:
                    {
                        // A null result from the converter search is treated as an empty list.
                        var ls = SerialHardwareDescriptor.GetUsbSerialConverters()?.ToList() ?? (new List<SerialHardwareDescriptor>());
                        SerialHardwareDescriptor hw = null;
                        // A setting equal to "USB" leaves hw null and selects SerialToCan; a
                        // non-empty name picks the matching converter, falling back to the first
                        // one found, and no converter at all also selects SerialToCan.
                        if (MC.GS.ConfirmedUSBSerial != "USB")
                        {
                            if (!String.IsNullOrEmpty(MC.GS.ConfirmedUSBSerial))
                                hw = ls.FirstOrDefault(_hw => _hw.Name == MC.GS.ConfirmedUSBSerial);
                            if (hw == null)
                                hw = ls.FirstOrDefault();
                        }
                        if (hw != null)
                            Way = Ways.FirstOrDefault(_way => _way.E == Enum_CommWay.SerialToIAP);
                        else Way = Ways.FirstOrDefault(_way => _way.E == Enum_CommWay.SerialToCan);
                        // Only the IAP path gets fixed line settings: the converter's name, 460800
                        // baud, 8 data bits, one stop bit, no parity and a timeout of 2000;
                        // SerialToCan keeps its core's current settings.
                        if (Core is PortCore && hw != null)
                        {
                            PortCore core = (PortCore)Core;
                            core.PortName = hw.Name;
                            core.BaudRate = 460800;
                            core.StopBits = System.IO.Ports.StopBits.One;
                            core.DataBits = 8;
                            core.Parity = System.IO.Ports.Parity.None;
                            core.Timeout = 2000;
                        }
                        break;
                    }
                // USB has no settings of its own: the way is chosen, its core finds the device.
                case Enum_CommWay.Usb:
                    {
                        // Way becomes null, along with Core, if no registered way has E equal to
                        // Usb.
                        Way = Ways.FirstOrDefault(_way => _way.E == Enum_CommWay.Usb);
                        break;
                    }
                case Enum_CommWay.TcpIp:
                    {
                        Way = Ways.FirstOrDefault(_way => _way.E == Enum_CommWay.TcpIp);
                        if (Core is NetCore)
                        {
                            NetCore core = (NetCore)Core;
                            // The packed address is split with the most significant byte first;
                            // for example 0x01020304 gives the bytes 1, 2, 3, 4 in that order.
                            byte v0 = (byte)(netparams.IPAddress >> 24), v1 = (byte)(netparams.IPAddress >> 16),
                                v2 = (byte)(netparams.IPAddress >> 8), v3 = (byte)(netparams.IPAddress >> 0);
                            core.IP = new IPAddress(new Byte[] { v0, v1, v2, v3 });
                            core.Port = netparams.Port;
                            core.Timeout = netparams.Timeout;
                        }
                        break;
                    }
                case Enum_CommWay.All:
                    {
                        // Configures the Serial, SerialToIAP and TcpIp cores together without
                        // changing the current Way.
                        var A = Ways.FirstOrDefault(_way => _way.E == Enum_CommWay.Serial);
                        var B = Ways.FirstOrDefault(_way => _way.E == Enum_CommWay.SerialToIAP);
                        var NET = Ways.FirstOrDefault(_way => _way.E == Enum_CommWay.TcpIp);
                        if (A?.Core is PortCore)
                        {
                            PortCore core = (PortCore)A.Core;
                            core.PortName = portparams.PortName;
                            core.BaudRate = portparams.BaudRate.Value;
                            core.StopBits = portparams.StopBits.Value;
                            core.DataBits = portparams.DataBits.Value;
                            core.Parity = portparams.Parity.Value;
                            core.Timeout = portparams.Timeout;
                        }
                        if (B?.Core is PortCore)
                        {
                            // The IAP core gets the same fixed line settings as above but keeps
                            // its current port name.
                            PortCore core = (PortCore)B.Core;
                            core.BaudRate = 460800;
                            core.StopBits = System.IO.Ports.StopBits.One;
                            core.DataBits = 8;
                            core.Parity = System.IO.Ports.Parity.None;
                            core.Timeout = 2000;
                        }
                        if(NET?.Core is NetCore)
                        {
                            NetCore core = (NetCore)NET.Core;
                            byte v0 = (byte)(netparams.IPAddress >> 24), v1 = (byte)(netparams.IPAddress >> 16),
                                v2 = (byte)(netparams.IPAddress >> 8), v3 = (byte)(netparams.IPAddress >> 0);
                            core.IP = new IPAddress(new Byte[] { v0, v1, v2, v3 });
                            core.Port = netparams.Port;
                            core.Timeout = netparams.Timeout;
                        }
                        break;
                    }
                // Any other choice changes neither the way nor any core.
                default:
                    break;
            }
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// 事件集合（封装）
        /// </summary>
        public event CommActionEventHandler Event;

        /// <summary>
        /// 发送细节事件集合（封装）
        /// </summary>
        public event CommActionDetailSendEventHandler DetailSend;

        /// <summary>
        /// 收到细节事件集合（封装）
        /// </summary>
        public event CommActionDetailReceiveEventHandler DetailReceived;

        /// <summary>
        /// 响应事件
        /// </summary>
        /// <param name="_action">操作对象</param>
        /// <param name="_event">事件类型</param>
        /// <param name="_error">错误对象，可以为空，在不同的类型中表示不同的意义</param>
        /// <param name="_time">统计时间或字节数</param>
        /// <returns>处理方法</returns>
        public Enum_CommEventHandle IvEvent(ICommAction _action,
            Enum_CommActionEvent _event,
            ICommError _error, int _time)
        {
            // Passes nbuffer = 0, so args.Data is an empty array and TimeSpan is not set; every
            // event raised in this class goes through this overload.
            return IvEvent(_action, _event, _error, _time, 0);
        }

        /// <summary>
        /// 响应事件
        /// </summary>
        /// <param name="_action">操作对象</param>
        /// <param name="_event">事件类型</param>
        /// <param name="_error">错误对象，可以为空，在不同的类型中表示不同的意义</param>
        /// <param name="_time">统计时间或字节数</param>
        /// <param name="nbuffer">有效数据个数</param>
        /// <returns>处理方法</returns>
        public Enum_CommEventHandle IvEvent(ICommAction _action,
            Enum_CommActionEvent _event,
            ICommError _error, int _time, int nbuffer)
        {
            // Until the first Handle call creates the buffer, no event is raised and Cancel is
            // returned, which IsHandleCancel treats as a cancel.
            if (this.buffer == null)
            {
                return Enum_CommEventHandle.Cancel;
            }
            CommActionEventArgs args =
                new CommActionEventArgs(_event,
                _action,
                _error,
                _time);
            // Listeners get a copy of the first nbuffer bytes rather than the shared buffer, which
            // the next read overwrites; nbuffer must lie within the buffer's length.
            byte[] buffer = new byte[nbuffer];
            System.Array.Copy(this.buffer, buffer, nbuffer);
            args.Data = buffer;
            if (nbuffer > 0)
            {
                // Milliseconds since the previous event that carried data, or since thread start
                // for the first one.
                args.TimeSpan = (int)(stopwatch.ElapsedMilliseconds - stopwatch_lastms);
                stopwatch_lastms = stopwatch.ElapsedMilliseconds;
            }
            // Listeners run on the calling thread, which is the worker when called from Handle,
            // and choose the outcome by setting args.Handle.
            Event?.Invoke(this, args);
            Enum_CommEventHandle handle = args.Handle;
            if (handle == Enum_CommEventHandle.Wait)
            {
                // A Wait handle blocks the worker on ev until Resume or Abort sets it.
                ev.WaitOne();
            }
            if (handle == Enum_CommEventHandle.Cancel)
            {
                // Cancel empties the whole queue, not just the current action; the current action
                // still ends because IsHandleCancel reports true.
                Clear();
            }
            // This is where a blocked Syn Add is released on ActionEnd; a Syn action that exits
            // earlier is released by Handle.
            if (_action == actionsyn && _event == Enum_CommActionEvent.ActionEnd)
            {
                bool flag = false;
                spinlock.Enter(ref flag);
                actionsyn = null;
                if (flag)
                    spinlock.Exit();
                evsyn.Set();
            }
            return handle;
        }

        /// <summary>
        /// 响应发送细节事件
        /// </summary>
        /// <param name="_action">操作对象</param>
        /// <param name="_nwrite">发送总长度</param>
        /// <param name="_awrite">单次发送长度</param>
        public void IvDetailSendEvent(ICommAction _action, int _nwrite, int _awrite)
        {
            // Raised only between write chunks, with the frame length and the size of the chunk
            // just written.
            DetailSend?.Invoke(this, new CommActionDetailSendEventArgs(_action, _nwrite, _awrite));
        }

        /// <summary>
        /// 响应接收细节事件
        /// </summary>
        /// <param name="_action">操作对象</param>
        /// <param name="_nwrite">接收总长度</param>
        /// <param name="_awrite">单次接收长度</param>
        public void IvDetailReceiveEvent(ICommAction _action, int _nwrite, int _awrite)
        {
            // Raised only while a reply is still incomplete, with the total received so far and
            // the size of the latest read.
            DetailReceived?.Invoke(this, new CommActionDetailReceiveEventArgs(_action, _nwrite, _awrite));
        }

        /// <summary>
        /// 事件处理返回值是否为取消本次操作
        /// </summary>
        /// <param name="handle">处理返回值</param>
        /// <returns>是否取消</returns>
        public bool IsHandleCancel(Enum_CommEventHandle handle)
        {
            // Cancel and NextRetry both end the action early, and Handle returns true for them, so
            // the outer loop treats the action as done and does not retry it.
            return handle == Enum_CommEventHandle.Cancel || handle == Enum_CommEventHandle.NextRetry;
        }

        /// <summary>
        /// 事件处理返回值是否为强制再试
        /// </summary>
        /// <param name="handle">处理返回值</param>
        /// <returns>是否是强制再试</returns>
        public bool IsForceRetry(Enum_CommEventHandle handle)
        {
            // Checked only on ActionEnd, where it turns a completed attempt into a failed one.
            return handle == Enum_CommEventHandle.ForceNextRetry;
        }

        #endregion
    }
}
