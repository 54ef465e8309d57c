/*
 * A debug pane that shows the raw lines of an answer stream as plain paragraphs. Assigning a
 * non-null AnswerStream starts a background task that reads the stream line by line. Lines that
 * act as section markers raise GiveStream, and the task then blocks until the host clears Waiting.
 * All other lines go into a locked queue. A 100 ms DispatcherTimer drains that queue on the UI
 * thread. Once the task reports done, the timer runs three more counted ticks, then stops, clears
 * AnswerStream and raises StreamEnd.
 */
using ICSharpCode.AvalonEdit.Document;
using Draverio.Common.Files.Pys;
using Draverio.LLM.Gens;
using Draverio.LLM.MarkDown;
using Draverio.MarkDown;
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Draverio.Common.IO;

namespace Draverio.View.Mains.LLM
{
    /// <summary>
    /// LLM_ChatsDbg.xaml 的交互逻辑
    /// </summary>
    public partial class LLM_ChatsDbg : UserControl
    {
        public LLM_ChatsDbg()
        {
            // 界面部分。
            InitializeComponent();
        }

        // 核心属性。
        public LLM_ChatsQA Core
        {
            get { return (LLM_ChatsQA)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        /// <summary>
        /// Registers Core with a null default; its change callback reaches OnCoreChanged, which
        /// does nothing here.
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(LLM_ChatsQA), typeof(LLM_ChatsDbg), new PropertyMetadata(null, OnPropertyChanged_Core));

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_ChatsDbg el) el.OnCoreChanged(e);
        }

        /// <summary>
        /// Empty virtual hook, so Core changes have no effect in this control unless a subclass
        /// overrides it.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        // 回答本身。这是一个技术属性，实现交由在 XAML 定义的控件完成。
        public PySTDOUTStream AnswerStream
        {
            get { return (PySTDOUTStream)GetValue(AnswerStreamProperty); }
            internal set { SetValue(AnswerStreamProperty, value); }
        }

        /// <summary>
        /// Every change of AnswerStream runs TryStartMD2FlowDocument. Resetting it to null at the
        /// end of a run re-enters the callback, which then returns at the null check.
        /// </summary>
        public static readonly DependencyProperty AnswerStreamProperty =
            DependencyProperty.Register("AnswerStream", typeof(PySTDOUTStream), typeof(LLM_ChatsDbg), new PropertyMetadata(null, OnPropertyChanged_AnswerStream));

        private static void OnPropertyChanged_AnswerStream(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_ChatsDbg el) el.OnAnswerStreamChanged(e);
        }

        protected virtual void OnAnswerStreamChanged(DependencyPropertyChangedEventArgs e)
        {
            TryStartMD2FlowDocument();
        }

        /// <summary>
        /// The background reader is the only producer and MD_Timer_Tick on the UI thread is the
        /// only consumer. Every access is made inside lock(textqueue).
        /// </summary>
        private readonly Queue<string> textqueue = new Queue<string>();

        // 服务时的结果。
        private bool waiting = false;
        /// <summary>
        /// Written by the background task in its finally block and read by the timer through
        /// AsyncDone.
        /// </summary>
        private bool asyncdone = false;
        /// <summary>
        /// Stays null until the read loop ends and ReadAllLines succeeds. A failure there leaves it
        /// null.
        /// </summary>
        private string rawtext = null;
        /// <summary>
        /// The reader sets this to true before raising GiveStream and then sleeps until someone
        /// sets it false. Whoever handles GiveStream must release it, or the reader never
        /// continues.
        /// </summary>
        public bool Waiting { get => waiting; set => waiting = value; }

        // 以下是对外接口。用于模块互操作的。
        public bool AsyncDone => asyncdone;
        public string RawText => rawtext;

        // 以下通过此控件切分模型返回的数据。
        protected void TryStartMD2FlowDocument()
        {
            // 转换使用异步方式进行的。
            var stream = AnswerStream;
            // With no stream, nothing is started: no task and no timer.
            if (stream is null) return;
            asyncdone = false;
            // Resets the completion tick counter so a new run again gets three ticks after its
            // task finishes.
            md_async_done = 0;

            Task.Factory.StartNew(
                (() =>
                {
                    try
                    {
                        var reader = stream.CreateReader();
                        //存储结果
                        while (!reader.EndOfStream)
                        {
                            string line = reader.ReadLine();

                            if (line != null)
                            {
                                // Trimming lets the marker comparisons match despite surrounding
                                // whitespace. As a side effect, queued text is also stored
                                // trimmed.
                                line = line.Trim();

                                // 总是忽略统计数据标识行。
                                if (line == "==== 以下为本次生成的统计数据（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====")
                                {
                                    // The statistics marker is dropped. It is neither queued nor
                                    // raised as an event.
                                    continue;
                                }

                                switch (line)
                                {
                                    case "==== 以下为深度思考的内容（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====":
                                    case "==== 以下为最终给出的答案（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====":
                                    case "<think>":
                                    case "</think>":
                                        // Waiting is set before the event fires. If a handler
                                        // clears it during the call, the flag stays cleared and
                                        // the loop below does not hang.
                                        Waiting = true;
                                        // Raised on the background task's thread, not the UI
                                        // thread, so handlers that touch UI elements have to
                                        // marshal themselves.
                                        GiveStream?.Invoke(this, new LLM_MD_HeadlineEventArgs(line));
                                        // Polls every 100 ms. No further lines are read or queued
                                        // until Waiting turns false.
                                        while (Waiting)
                                        {
                                            // 忙循等待。
                                            Thread.Sleep(100);
                                        }
                                        break;
                                    default:
                                        lock (textqueue) { textqueue.Enqueue(line); }
                                        break;
                                }
                            }
                        }

                        try
                        {
                            // Runs only after the reader reaches EndOfStream. Its errors are
                            // swallowed separately so that rawtext simply stays null.
                            rawtext = stream.ReadAllLines();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    catch (Exception)
                    {
                        // 将错误直接忽略既可。
                    }
                    finally
                    {
                        // The finally block guarantees that the timer sees completion even when
                        // reading throws, so the pane always ends.
                        asyncdone = true;
                    }
                }
                ));

            // Created on the calling thread's dispatcher, so Tick runs on the UI thread every 100
            // ms.
            md_timer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
            md_timer.Interval = TimeSpan.FromMilliseconds(100);
            md_timer.Tick += MD_Timer_Tick;
            md_timer.Start();
        }

        // In case blocking.
        public event EventHandler ScrollToEnd;
        public event EventHandler StreamEnd;
        public event LLM_MD_HeadlineEventHandler GiveStream;
        private System.Windows.Threading.DispatcherTimer md_timer;
        private int md_async_done;
        /// <summary>
        /// Each tick empties the whole queue. Lines are dequeued even when debug output is
        /// disabled; they are just not shown.
        /// </summary>
        private void MD_Timer_Tick(object sender, EventArgs e)
        {
            // 更新节点。
            string line;
            do
            {
                lock (textqueue)
                    if (textqueue.Count > 0) line = textqueue.Dequeue();
                    else line = null;

                if (line is null) break;
                else if (LLM_ChatsQAWidgets.IsEnabledDebuggingOutput)
                {
                    Paragraph para = new Paragraph(new Run(line));
                    UI_Sect.Blocks.Add(para);
                }
            }
            while (line != null);

            // 如果异步经已结束了，那么此时赶紧把计数器加1。
            if (AsyncDone)
            {
                // Example: the first tick that sees AsyncDone makes the counter 1, the next makes
                // it 2, and the third makes it 3, which stops the run.
                if ((++md_async_done) >= 3)
                {
                    // 计时器取消。与此一起结束的还有异步任务。
                    md_timer.Tick -= MD_Timer_Tick;
                    md_timer.Stop();
                    // Cleared after unhooking and stopping, so the next run creates a fresh timer.
                    md_timer = null;

                    // 应当通知宿主程序，本消息任务已经处理完了。
                    AnswerStream = null;
                    // Passes the timer tick's EventArgs as its event data.
                    StreamEnd?.Invoke(this, e);
                    return;
                }
            }

            // 请求
            ScrollToEnd?.Invoke(this, e);
        }
    }
}
