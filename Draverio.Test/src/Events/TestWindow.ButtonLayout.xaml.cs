/*
 * Benchmarks four ways of guarding a shared list from a WPF dialog: a Mutex, the Futex type, a
 * SpinLock and the C# lock statement. Each button handler fills a ten-element list and starts ten
 * threads. Each thread runs 10,000 rounds of two locked sections of 200 swaps, timing the gap
 * between leaving the first section and entering the second. Each thread adds its total in
 * milliseconds to msgs and marshals MessageUpdate onto the UI thread through Dispatcher.Invoke, so
 * the ListBox grows as threads report. The msgs list and its SpinLock are shared by the UI thread
 * and all workers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;


using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Draverio.Common.Dialogs;
using Draverio.Common.Threads;

namespace Draverio.Test.Events
{
    /// <summary>
    /// TestWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TestWindow : UserControl, IDialog
    {
        /// <summary>
        /// Messages collected from the UI and worker threads, read or changed only while spinlock
        /// is held.
        /// </summary>
        List<string> msgs;
        /// <summary>
        /// SpinLock is a struct, so it is kept in this field and entered in place; a copy would be
        /// an independent lock.
        /// </summary>
        SpinLock spinlock;
        public TestWindow()
        {
            msgs = new List<string>();
            spinlock = new SpinLock();
            InitializeComponent();
        }
        private void MessageClear()
        {
            var locked = false;
            // Enter sets locked to true once the lock is acquired, and Exit runs only in that
            // case.
            spinlock.Enter(ref locked);
            msgs.Clear();
            if (locked) spinlock.Exit();
        }
        private void MessageAdd(string msg)
        {
            var locked = false;
            spinlock.Enter(ref locked);
            msgs.Add(msg);
            if (locked) spinlock.Exit();
        }
        private void MessageUpdate()
        {
            var locked = false;
            spinlock.Enter(ref locked);
            // ToList hands the ListBox a snapshot, so later MessageAdd calls from workers do not
            // change the collection it is bound to. Setting ItemsSource touches the control, which
            // is why worker threads reach this method through Dispatcher.Invoke.
            LB_Message.ItemsSource = msgs.ToList();
            if (locked) spinlock.Exit();
        }
        private void BN_Mutex_Click(object sender, RoutedEventArgs e)
        {
            var manual = new ManualResetEvent(false);
            // Unnamed mutex, visible only in this process. Each WaitOne and its ReleaseMutex run
            // on the same thread, since a Mutex must be released by its owner.
            var mutex = new Mutex();
            var threads = new List<Thread>();
            var times = new List<TimeSpan>();
            var array = new List<int>();
            MessageClear();
            MessageAdd("正在运行Mutex测试...");
            MessageUpdate();
            // Fills array with 0..9. The swap loops index it with i % 10, so it must keep at least
            // ten elements.
            for (int i = 0; i < 10; i++)
            {
                array.Add(i);
            }
            for (int j = 0; j < 10; j++)
            {
                // All ten threads capture the same mutex and array. The handler returns right
                // after starting them, leaving the UI free while they run.
                var thread = new Thread(() =>
                {
                    var time = TimeSpan.Zero;
                    for (int x = 0; x < 10000; x++)
                    {
                        mutex.WaitOne();
                        for (int i = 0; i < 200; i++)
                        {
                            // Adjacent swap with wraparound: i = 9 gives n1 = 9 and n2 = 0. The
                            // 200 iterations walk the ten slots twenty times.
                            var n1 = i % 10;
                            var n2 = (i + 1) % 10;
                            var t = array[n1];
                            array[n1] = array[n2];
                            array[n2] = t;
                        }
                        // b is stamped while the mutex is still held and a just after reacquiring
                        // it. So a - b covers the release, any wait while other threads hold the
                        // mutex, and the reacquire.
                        var b = DateTime.Now;
                        mutex.ReleaseMutex();
                        mutex.WaitOne();
                        var a = DateTime.Now;
                        for (int i = 0; i < 200; i++)
                        {
                            var n1 = i % 10;
                            var n2 = (i + 1) % 10;
                            var t = array[n1];
                            array[n1] = array[n2];
                            array[n2] = t;
                        }
                        mutex.ReleaseMutex();
                        // Summed over 10,000 rounds; for example, an average gap of 0.05 ms is
                        // reported as 500 ms.
                        time += (a - b);
                    }
                    // Added under the msgs lock from this worker thread, then shown by marshaling
                    // MessageUpdate to the UI thread.
                    MessageAdd($"{time.TotalMilliseconds} ms");
                    Dispatcher.Invoke(new Action(() => MessageUpdate()));
                });
                threads.Add(thread);
                thread.Start();
            }
        }
        private void BN_Futex_Click(object sender, RoutedEventArgs e)
        {
            var manual = new ManualResetEvent(false);
            var futex = new Futex();
            var threads = new List<Thread>();
            var times = new List<TimeSpan>();
            var array = new List<int>();
            MessageClear();
            MessageAdd("正在运行Futex测试...");
            MessageUpdate();
            for (int i = 0; i < 10; i++)
            {
                array.Add(i);
            }
            for (int j = 0; j < 10; j++)
            {
                var thread = new Thread(() =>
                {
                    var time = TimeSpan.Zero;
                    for (int x = 0; x < 10000; x++)
                    {
                        // Both critical sections are passed as delegates to futex.Invoke, and the
                        // DateTime it returns is used. r is stamped at the end of the first
                        // section and a at the start of the second, matching b and a in the Mutex
                        // test.
                        var r = futex.Invoke(() =>
                        {
                            for (int i = 0; i < 200; i++)
                            {
                                var n1 = i % 10;
                                var n2 = (i + 1) % 10;
                                var t = array[n1];
                                array[n1] = array[n2];
                                array[n2] = t;
                            }
                            return DateTime.Now;
                        });
                        var a = futex.Invoke(() =>
                        {
                            var _a = DateTime.Now;
                            for (int i = 0; i < 200; i++)
                            {
                                var n1 = i % 10;
                                var n2 = (i + 1) % 10;
                                var t = array[n1];
                                array[n1] = array[n2];
                                array[n2] = t;
                            }
                            return _a;
                        });
                        time += (a - r);
                    }
                    MessageAdd($"{time.TotalMilliseconds} ms");
                    Dispatcher.Invoke(new Action(() => MessageUpdate()));
                });
                threads.Add(thread);
                thread.Start();
            }
        }
        private void BN_Spinlock_Click(object sender, RoutedEventArgs e)
        {
            var manual = new ManualResetEvent(false);
            // Local SpinLock for this run, separate from the field that guards msgs. The lambdas
            // capture this one variable, so all ten threads contend on the same lock.
            var spinlock = new SpinLock();
            var threads = new List<Thread>();
            var times = new List<TimeSpan>();
            var array = new List<int>();
            MessageClear();
            MessageAdd("正在运行Spinlock测试...");
            MessageUpdate();
            for (int i = 0; i < 10; i++)
            {
                array.Add(i);
            }
            for (int j = 0; j < 10; j++)
            {
                var thread = new Thread(() =>
                {
                    var time = TimeSpan.Zero;
                    for (int x = 0; x < 10000; x++)
                    {
                        var locked = false;
                        spinlock.Enter(ref locked);
                        for (int i = 0; i < 200; i++)
                        {
                            var n1 = i % 10;
                            var n2 = (i + 1) % 10;
                            var t = array[n1];
                            array[n1] = array[n2];
                            array[n2] = t;
                        }
                        var b = DateTime.Now;
                        if (locked) spinlock.Exit();

                        // Enter requires locked to be false on entry, so it is reset before the
                        // second acquire.
                        locked = false;
                        spinlock.Enter(ref locked);
                        var a = DateTime.Now;
                        for (int i = 0; i < 200; i++)
                        {
                            var n1 = i % 10;
                            var n2 = (i + 1) % 10;
                            var t = array[n1];
                            array[n1] = array[n2];
                            array[n2] = t;
                        }
                        if (locked) spinlock.Exit();
                        time += (a - b);
                    }
                    MessageAdd($"{time.TotalMilliseconds} ms");
                    Dispatcher.Invoke(new Action(() => MessageUpdate()));
                });
                threads.Add(thread);
                thread.Start();
            }
        }
        private void BN_Lock_Click(object sender, RoutedEventArgs e)
        {
            var manual = new ManualResetEvent(false);
            var threads = new List<Thread>();
            var times = new List<TimeSpan>();
            var array = new List<int>();
            var lockobject = new object();
            MessageClear();
            MessageAdd("正在运行Lock测试...");
            MessageUpdate();
            for (int i = 0; i < 10; i++)
            {
                array.Add(i);
            }
            for (int j = 0; j < 10; j++)
            {
                var thread = new Thread(() =>
                {
                    var time = TimeSpan.Zero;
                    for (int x = 0; x < 10000; x++)
                    {
                        // Here a marks the end of the first section and b the start of the second,
                        // so b - a is the same gap the other tests measure.
                        DateTime a, b;
                        lock (lockobject)
                        {
                            for (int i = 0; i < 200; i++)
                            {
                                var n1 = i % 10;
                                var n2 = (i + 1) % 10;
                                var t = array[n1];
                                array[n1] = array[n2];
                                array[n2] = t;
                            }
                            a = DateTime.Now;
                        }
                        lock (lockobject)
                        {
                            b = DateTime.Now;
                            for (int i = 0; i < 200; i++)
                            {
                                var n1 = i % 10;
                                var n2 = (i + 1) % 10;
                                var t = array[n1];
                                array[n1] = array[n2];
                                array[n2] = t;
                            }
                        }
                        time += (b - a);
                    }
                    MessageAdd($"{time.TotalMilliseconds} ms");
                    Dispatcher.Invoke(new Action(() => MessageUpdate()));
                });
                threads.Add(thread);
                thread.Start();
            }
        }
        #region IDialog
        /// <summary>
        /// IDialog members: the dialog's title, plus Yes and No events declared for the interface.
        /// </summary>
        public object Title { get { return "C# Event 测试"; } }
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        #endregion
    }
}
