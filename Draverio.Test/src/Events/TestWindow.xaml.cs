/*
 * Benchmarks four ways of guarding shared data from a WPF control: a Mutex, the Futex type, a
 * SpinLock and the C# lock statement. Each of the four button handlers starts ten worker threads.
 * Every thread runs 10000 rounds over one shared ten-element list. Each round holds the guard
 * twice and adds up the time between giving it up and getting it back, then the thread reports its
 * total in milliseconds. Results go into msgs under a spin lock, and each worker has the UI thread
 * copy that list into LB_Message through Dispatcher.Invoke.
 */
using Draverio.Common.Dialogs;
using Draverio.Common.Threads;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;

namespace Draverio.Test.Events
{
    /// <summary>
    /// TestWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TestWindow : System.Windows.Controls.UserControl, IDialog
    {
        public object Title { get { return "C# Event 测试"; } }

        public event RoutedEventHandler Yes;

        public event RoutedEventHandler No;

        /// <summary>
        /// Result lines shared by the UI thread and every worker thread of every run; after
        /// construction it is read or changed only inside MessageClear, MessageAdd and
        /// MessageUpdate, which all hold spinlock.
        /// </summary>
        private List<string> msgs;

        /// <summary>
        /// SpinLock is a mutable struct, so Enter and Exit act on this field in place; a copy of it
        /// in another variable would be a separate lock.
        /// </summary>
        private SpinLock spinlock;   //专门用来保护msgs对象

        public TestWindow()
        {
            msgs = new List<string>();
            spinlock = new SpinLock();

            InitializeComponent();
        }

        /// <summary>
        /// Runs at the start of each test; threads from an earlier click are not stopped, so they
        /// may still append their results after the clear.
        /// </summary>
        private void MessageClear()
        {
            // locktake must be false before Enter, which sets it true once the lock is held, so
            // Exit runs only when the lock was really taken.
            bool locktake = false;
            spinlock.Enter(ref locktake);
            msgs.Clear();
            if (locktake)
                spinlock.Exit();
        }

        private void MessageAdd(string msg)
        {
            bool locktake = false;
            spinlock.Enter(ref locktake);
            msgs.Add(msg);
            if (locktake)
                spinlock.Exit();
        }

        /// <summary>
        /// Gives the list box a ToList copy made under the lock, so the control never enumerates
        /// the list that workers keep appending to; since it touches LB_Message, workers call it
        /// through Dispatcher.Invoke.
        /// </summary>
        private void MessageUpdate()
        {
            bool locktake = false;
            spinlock.Enter(ref locktake);
            LB_Message.ItemsSource = msgs.ToList();
            if (locktake)
                spinlock.Exit();
        }

        /// <summary>
        /// The Mutex and array are local to this click, and every thread closure captures the same
        /// ones, so all ten threads contend for one lock and one list; the handler returns as soon
        /// as the threads are started.
        /// </summary>
        private void BN_Mutex_Click(object sender, RoutedEventArgs e)
        {
            ManualResetEvent manual = new ManualResetEvent(false);
            Mutex mutex = new Mutex();
            List<Thread> threads = new List<Thread>();
            List<TimeSpan> times = new List<TimeSpan>();

            // Filled with 0..9 and only permuted by the swap loops, so its count stays 10 and
            // every index used below stays valid.
            List<int> array = new List<int>();

            MessageClear();
            MessageAdd("正在运行Mutex测试...");
            MessageUpdate();

            for (int i = 0; i < 10; ++i)
                array.Add(i);

            for (int i = 0; i < 10; ++i)
            {
                Thread thread = new Thread(new ThreadStart(() =>
                    {
                        TimeSpan time = TimeSpan.Zero;

                        // Each round takes the lock twice: time0 is read just before the first
                        // release and time1 just after reacquiring, so time1 - time0 is the wait
                        // while other threads could hold it; 10000 rounds at 0.05 ms each would
                        // report 500 ms.
                        for(int n = 0; n < 10000; ++n)
                        {
                            mutex.WaitOne();
                            // 200 neighbour swaps around a ring: j=8 swaps indexes 8 and 9, j=9
                            // swaps 9 and 0, and the pattern repeats every 10 steps, giving the
                            // lock holder a fixed amount of work.
                            for(int j = 0; j < 200; ++j)
                            {
                                int i0 = j % 10, i1 = (j + 1) % 10;
                                int temp = array[i0];
                                array[i0] = array[i1];
                                array[i1] = temp;
                            }
                            DateTime time0 = DateTime.Now;
                            // A Mutex must be released by the thread that acquired it, which holds
                            // here because WaitOne and ReleaseMutex run on the same worker.
                            mutex.ReleaseMutex();

                            mutex.WaitOne();
                            DateTime time1 = DateTime.Now;
                            for (int j = 0; j < 200; ++j)
                            {
                                int i0 = j % 10, i1 = (j + 1) % 10;
                                int temp = array[i0];
                                array[i0] = array[i1];
                                array[i1] = temp;
                            }
                            mutex.ReleaseMutex();
                            time += time1 - time0;
                        }
                        // Each thread adds its own line, so a finished run shows the header plus
                        // ten totals in completion order; Dispatcher.Invoke blocks this worker
                        // until the UI thread has refreshed the list.
                        MessageAdd(string.Format("{0} ms", time.TotalMilliseconds));
                        Dispatcher.Invoke(new Action(() =>
                            {
                                MessageUpdate();
                            }));
                    }));
                threads.Add(thread);
                thread.Start();
            }
        }

        /// <summary>
        /// Same structure as the Mutex test, but each guarded section is a delegate passed to
        /// futex.Invoke, and the DateTime the delegate returns comes back as Invoke's result.
        /// </summary>
        private void BN_Futex_Click(object sender, RoutedEventArgs e)
        {
            ManualResetEvent manual = new ManualResetEvent(false);
            Futex futex = new Futex();
            List<Thread> threads = new List<Thread>();
            List<TimeSpan> times = new List<TimeSpan>();

            List<int> array = new List<int>();

            MessageClear();
            MessageAdd("正在运行Futex测试...");
            MessageUpdate();

            for (int i = 0; i < 10; ++i)
                array.Add(i);

            for (int i = 0; i < 10; ++i)
            {
                Thread thread = new Thread(new ThreadStart(() =>
                    {
                        TimeSpan time = TimeSpan.Zero;

                        for(int n = 0; n < 10000; ++n)
                        {
                            DateTime time0 = futex.Invoke<DateTime>(() =>
                                {
                                    for (int j = 0; j < 200; ++j)
                                    {
                                        int i0 = j % 10, i1 = (j + 1) % 10;
                                        int temp = array[i0];
                                        array[i0] = array[i1];
                                        array[i1] = temp;
                                    }
                                    return DateTime.Now;
                                });

                            DateTime time1 = futex.Invoke<DateTime>(() =>
                                {
                                    DateTime time01 = DateTime.Now;
                                    for (int j = 0; j < 200; ++j)
                                    {
                                        int i0 = j % 10, i1 = (j + 1) % 10;
                                        int temp = array[i0];
                                        array[i0] = array[i1];
                                        array[i1] = temp;
                                    }
                                    return time01;
                                });

                            time += time1 - time0;
                        }
                        MessageAdd(string.Format("{0} ms", time.TotalMilliseconds));
                        Dispatcher.Invoke(new Action(() =>
                        {
                            MessageUpdate();
                        }));
                    }));
                threads.Add(thread);
                thread.Start();
            }
        }

        /// <summary>
        /// The local spinlock hides the field; because the lambda captures it, the struct lives in
        /// the shared closure object, so all ten threads spin on one instance rather than on
        /// copies.
        /// </summary>
        private void BN_Spinlock_Click(object sender, RoutedEventArgs e)
        {
            ManualResetEvent manual = new ManualResetEvent(false);
            SpinLock spinlock = new SpinLock();
            List<Thread> threads = new List<Thread>();
            List<TimeSpan> times = new List<TimeSpan>();

            List<int> array = new List<int>();

            MessageClear();
            MessageAdd("正在运行Spinlock测试...");
            MessageUpdate();

            for (int i = 0; i < 10; ++i)
                array.Add(i);

            for (int i = 0; i < 10; ++i)
            {
                Thread thread = new Thread(new ThreadStart(() =>
                {
                    TimeSpan time = TimeSpan.Zero;

                    for (int n = 0; n < 10000; ++n)
                    {
                        bool locktaken = false;
                        spinlock.Enter(ref locktaken);
                        for (int j = 0; j < 200; ++j)
                        {
                            int i0 = j % 10, i1 = (j + 1) % 10;
                            int temp = array[i0];
                            array[i0] = array[i1];
                            array[i1] = temp;
                        }
                        DateTime time0 = DateTime.Now;
                        if (locktaken)
                            spinlock.Exit();

                        // Reset because Enter needs locktaken to be false on entry.
                        locktaken = false;
                        spinlock.Enter(ref locktaken);

                        DateTime time1 = DateTime.Now;
                        for (int j = 0; j < 200; ++j)
                        {
                            int i0 = j % 10, i1 = (j + 1) % 10;
                            int temp = array[i0];
                            array[i0] = array[i1];
                            array[i1] = temp;
                        }
                        if (locktaken)
                            spinlock.Exit();
                        time += time1 - time0;
                    }
                    MessageAdd(string.Format("{0} ms", time.TotalMilliseconds));
                    Dispatcher.Invoke(new Action(() =>
                    {
                        MessageUpdate();
                    }));
                }));
                threads.Add(thread);
                thread.Start();
            }
        }

        /// <summary>
        /// The lock statement enters and leaves the Monitor of lockobject; time0 and time1 are read
        /// inside the locks at the same points as in the other tests.
        /// </summary>
        private void BN_Lock_Click(object sender, RoutedEventArgs e)
        {
            ManualResetEvent manual = new ManualResetEvent(false);
            List<Thread> threads = new List<Thread>();
            List<TimeSpan> times = new List<TimeSpan>();

            List<int> array = new List<int>();

            object lockobject = new object();

            MessageClear();
            MessageAdd("正在运行Lock测试...");
            MessageUpdate();

            for (int i = 0; i < 10; ++i)
                array.Add(i);

            for (int i = 0; i < 10; ++i)
            {
                Thread thread = new Thread(new ThreadStart(() =>
                {
                    TimeSpan time = TimeSpan.Zero;

                    for (int n = 0; n < 10000; ++n)
                    {
                        DateTime time0, time1;

                        lock (lockobject)
                        {
                            for (int j = 0; j < 200; ++j)
                            {
                                int i0 = j % 10, i1 = (j + 1) % 10;
                                int temp = array[i0];
                                array[i0] = array[i1];
                                array[i1] = temp;
                            }
                            time0 = DateTime.Now;
                        }
                        
                        lock(lockobject)
                        {
                            time1 = DateTime.Now;
                            for (int j = 0; j < 200; ++j)
                            {
                                int i0 = j % 10, i1 = (j + 1) % 10;
                                int temp = array[i0];
                                array[i0] = array[i1];
                                array[i1] = temp;
                            }
                        }
                        time += time1 - time0;
                    }
                    MessageAdd(string.Format("{0} ms", time.TotalMilliseconds));
                    Dispatcher.Invoke(new Action(() =>
                    {
                        MessageUpdate();
                    }));
                }));
                threads.Add(thread);
                thread.Start();
            }
        }
    }
}
