/*
 * Runs queued IProgramSyncTask objects one at a time on a dedicated MThread worker. Add enqueues
 * under a spin lock and then signals an auto-reset event. Each Handle call dequeues at most one
 * task under the same lock and executes it after the lock is released. When the queue is empty,
 * Handle instead blocks on the event for up to 500 ms. Abort and Awake also signal the event, so a
 * waiting Handle returns promptly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading;

using Draverio.Common.Mains;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Syncs;
using Draverio.Common.Threads;
using Draverio.Core.Programs.Syncs;

namespace Draverio.Core.Programs.Syncs
{
    /// <summary>
    /// 程序同步系统
    /// </summary>
    public class ProgramSyncSystem : MThread, IProgramSyncSystem
    {
        /// <summary>
        /// 自旋锁
        /// </summary>
        SpinLock spinlock;

        /// <summary>
        /// 工作队列
        /// </summary>
        Queue<IProgramSyncTask> workqueue;

        /// <summary>
        /// 添加事件
        /// </summary>
        AutoResetEvent addevent;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ProgramSyncSystem() :
            base("程序同步线程", false, false, ThreadPriority.Normal)
        {
            // The queue is shared by Add, Clear and Count and by the worker in Handle, so every
            // access to it goes through spinlock.
            workqueue = new Queue<IProgramSyncTask>();
            // SpinLock is a struct, so the field must stay non-readonly and be used in place;
            // Enter and Exit on a copy would not guard the queue.
            spinlock = new SpinLock();

            // The event starts unsignalled, and one Set releases one WaitOne. Several Adds before
            // a wait collapse into one signal, which loses nothing because Handle only waits once
            // the queue is empty.
            addevent = new AutoResetEvent(false);

            // 设置时间间隔
            this.TimeSpan = 0;
        }

        /// <summary>
        /// 任务数量
        /// </summary>
        public int Count
        {
            get
            {
                bool lt = false;
                spinlock.Enter(ref lt);
                int val = workqueue.Count();
                if (lt) { spinlock.Exit(); }
                return val;
            }
        }

        /// <summary>
        /// 线程方法
        /// </summary>
        protected override void Handle()
        {
            // 获取任务
            bool lt = false;
            spinlock.Enter(ref lt);
            IProgramSyncTask tk = workqueue.Count() > 0 ? workqueue.Dequeue() : null;
            // The lock is released before Execute, so a long-running task never leaves Add or
            // Count spinning.
            if (lt) { spinlock.Exit(); }

            // 检查参数
            if (tk != null)
            {
                // 执行
                tk.Execute();
            }
            else
            {
                // 等待添加任务
                addevent.WaitOne(500);
            }
        }

        /// <summary>
        /// 清空 清空任务队列
        /// </summary>
        public void Clear()
        {
            bool lt = false;
            spinlock.Enter(ref lt);
            workqueue.Clear();
            if (lt) { spinlock.Exit(); }
        }

        /// <summary>
        /// 添加任务
        /// </summary>
        public void Add(IProgramSyncTask task)
        {
            // 将任务添加到队列
            bool lt = false;
            spinlock.Enter(ref lt);
            workqueue.Enqueue(task);
            if (lt) { spinlock.Exit(); }

            // 设置添加信号量
            addevent.Set();
        }

        /// <summary>
        /// 检查是否当前线程
        /// 实现IProgramSyncSystem接口的方法
        /// </summary>
        /// <returns>如果是当前线程 返回true 否则 返回false</returns>
        bool IProgramSyncSystem.IsCurrentThread()
        {
            return base.IsCurrentThread();
        }

        /// <summary>
        /// 创建程序同步任务
        /// </summary>
        /// <param name="_e">程序同步任务枚举</param>
        /// <returns>程序同步任务</returns>
        public IProgramSyncTask CreateTask(Enum_IProgramSyncTask _e)
        {
            // This only builds the task; nothing runs until the task is passed to Add.
            return new ProgramSyncTask(_e);
        }

        /// <summary>
        /// 终止当前线程
        /// </summary>
        public override void Abort()
        {
            base.Abort();
            // Setting the event after base.Abort wakes a Handle blocked in WaitOne at once instead
            // of after up to 500 ms.
            addevent.Set();
        }
        /// <summary>
        /// 唤醒当前线程
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            addevent.Set();
        }
    }
}
