/*
 * Watches registered process IDs and tells the owning AppInteractionManager when one has exited. A
 * System.Threading.Timer fires at once and then every 5000 ms on a thread-pool thread. Each tick
 * checks the IDs under the lock that AddProcessId also takes, removes dead ones, and reports them
 * after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics;

namespace Draverio.Common
{
    /// <summary>
    /// 程序接口：APP进程间交互的监控者。
    /// </summary>
    public class AppInteractionPolice : IDisposable
    {
        AppInteractionManager parent;
        Timer timer;
        List<Int32> proc_ids;

        /// <summary>
        /// 创建一个新的实例。
        /// </summary>
        /// <param name="_parent">监控的管理者。</param>
        public AppInteractionPolice(AppInteractionManager _parent)
        {
            parent = _parent; proc_ids = new List<Int32>();
            timer = new Timer(Timer_Callback, null, 0, 5000);
        }

        /// <summary>
        /// 回收资源。
        /// </summary>
        public void Dispose()
        {
            if (timer != null) { timer.Dispose(); timer = null; }
            parent = null;
        }

        /// <summary>
        /// 增加一个进程ID。
        /// </summary>
        /// <param name="proc_id">进程ID。</param>
        internal void AddProcessId(Int32 proc_id)
        {
            // Duplicates are ignored, so each process ID appears in the list only once.
            lock (this) { if (!proc_ids.Contains(proc_id)) { proc_ids.Add(proc_id); } }
        }

        /// <summary>
        /// 监控定时器回调。
        /// </summary>
        private void Timer_Callback(object state)
        {
            List<Int32> cleanpid = new List<Int32>();
            lock (this)
            {
                for (Int32 i = 0; i < proc_ids.Count(); ++i)
                {
                    Int32 pid = proc_ids[i];
                    Boolean alive;
                    // Process.GetProcessById throws ArgumentException when no process with that ID
                    // is running, and that case counts as exited.
                    try { alive = Process.GetProcessById(pid) != null; } catch (ArgumentException) { alive = false; }
                    if (!alive)
                    {
                        cleanpid.Add(pid);
                        // i-- keeps the loop on the element that slides into the removed slot.
                        proc_ids.RemoveAt(i--);
                    }
                }
            }
            // NoticeClose runs outside the lock, so a slow handler does not hold up AddProcessId.
            if (cleanpid.Count() > 0)
            {
                foreach (Int32 pid in cleanpid)
                {
                    // The process ID is cast to an application ID here. The call is skipped once
                    // Dispose has set the parent to null.
                    AppInteractionManager p = parent;
                    if (p != null) { p.NoticeClose((UInt32)pid, null); }
                }
            }
        }
    }
}
