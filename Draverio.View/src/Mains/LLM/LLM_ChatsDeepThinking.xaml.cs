/*
 * A deep-thinking pane that renders a model's reasoning stream as markdown. Assigning AnswerStream
 * creates an LLM_MarkDown helper and an MMDTranslator that fills the md_root tree asynchronously.
 * A 100 ms DispatcherTimer repaints that tree into UI_MD through an MMDPrinter. Headline events
 * from the helper are forwarded as GiveStream, except the deep-thinking opening markers. After the
 * translator finishes, three counted ticks lead to teardown: printer and translator are disposed,
 * the plain text is stored in Core.DeepThinking, AnswerStream is cleared and StreamEnd is raised.
 */
using static Draverio.Common.App;
using Draverio.Common.Files.Pys;
using Draverio.LLM.Gens;
using Draverio.LLM.MarkDown;
using Draverio.MarkDown;
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.Mains.LLM
{
    /// <summary>
    /// LLM_ChatsDeepThinking.xaml 的交互逻辑
    /// </summary>
    public partial class LLM_ChatsDeepThinking : UserControl
    {
        /// <summary>
        /// Created in TryStartMD2FlowDocument, polled by each tick through AsyncDone, and disposed
        /// and nulled at the end of a run.
        /// </summary>
        private MMDTranslator md_translator = null;
        /// <summary>
        /// The root of the tree the translator fills while the timer renders it. It is nulled after
        /// completion.
        /// </summary>
        private MMDParagraph md_root = null;
        public LLM_ChatsDeepThinking()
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

        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(LLM_ChatsQA), typeof(LLM_ChatsDeepThinking), new PropertyMetadata(null, OnPropertyChanged_Core));

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_ChatsDeepThinking el) el.OnCoreChanged(e);
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        // 回答本身。这是一个技术属性，实现交由在 XAML 定义的控件完成。
        public PySTDOUTStream AnswerStream
        {
            get { return (PySTDOUTStream)GetValue(AnswerStreamProperty); }
            internal set { SetValue(AnswerStreamProperty, value); }
        }

        public static readonly DependencyProperty AnswerStreamProperty =
            DependencyProperty.Register("AnswerStream", typeof(PySTDOUTStream), typeof(LLM_ChatsDeepThinking), new PropertyMetadata(null, OnPropertyChanged_AnswerStream));

        private static void OnPropertyChanged_AnswerStream(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_ChatsDeepThinking el) el.OnAnswerStreamChanged(e);
        }

        protected virtual void OnAnswerStreamChanged(DependencyPropertyChangedEventArgs e)
        {
            TryStartMD2FlowDocument();
        }

        protected void TryStartMD2FlowDocument()
        {
            var stream = AnswerStream;
            // With no stream, no translator, printer or timer is created.
            if (stream is null)
            {
                return;
            }

            md_llm = new LLM_MarkDown();
            // Subscribed before translation starts, so no headline raised during translation is
            // missed.
            md_llm.HeadlineCatched += MD_LLM_HeadlineCatched;
            md_translator = new MMDTranslator(stream, null);
            // The helper and the reader are attached before TranslateAsync, so they are in place
            // when translation begins.
            md_translator.ThirdParty = md_llm;
            md_translator.ReaderBoo = UI_MD.GetHighPerformanceReader();
            // Returns the root right away. The timer keeps rendering it until the translator's
            // AsyncDone turns true.
            md_root = md_translator.TranslateAsync();
            md_printer = new MMDPrinter(UI_MD);
            md_printer.IsAIChats = true; // 深度思考设置为true。
            md_timer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
            md_timer.Interval = TimeSpan.FromMilliseconds(100);
            md_timer.Tick += MD_Timer_Tick;
            md_timer.Start();
        }


        // In Case Blocking.
        public event EventHandler ScrollToEnd;
        public event EventHandler StreamEnd;
        public event LLM_MD_HeadlineEventHandler GiveStream;
        private System.Windows.Threading.DispatcherTimer md_timer;
        internal LLM_MarkDown md_llm;

        private MMDPrinter md_printer;
        private int md_async_done;
        /// <summary>
        /// Every tick repaints md_root, then checks for completion, then updates the waiting
        /// indicator and asks for scrolling.
        /// </summary>
        private void MD_Timer_Tick(object sender, EventArgs e)
        {
            // 更新节点。
            UI_MD.UpdateAIChats(md_root, md_printer);

            // 其实不讲究。直接判断异步是否结束就行了。
            if (md_translator.AsyncDone && md_async_done == 0)
            {
                // 如果异步结束了，那么是完整的回答，现在立刻给出一个应有的后缀。
                LLM_MD_IL.SetEnd(md_root);
            }

            // 如果异步经已结束了，那么此时赶紧把计数器加1。
            if (md_translator.AsyncDone)
            {
                // Example: the tick that first sees AsyncDone has already called SetEnd and makes
                // the counter 1. Ticks two and three follow, and the third tears everything down.
                if ((++md_async_done) >= 3)
                {
                    UI_Waiting.Visibility = Visibility.Collapsed;

                    // 计时器取消。与此一起结束的还有异步任务。
                    md_timer.Tick -= MD_Timer_Tick;
                    md_timer.Stop();
                    md_timer = null;

                    // 渲染器应当销毁。
                    md_printer.Dispose();
                    // Nulled after Dispose so nothing uses the disposed printer.
                    md_printer = null;


                    // 如果测算结束了，那么应当同时销毁翻译器。
                    // 翻译器本身需要销毁。
                    md_translator.Dispose();
                    md_translator = null;

                    // 必须将解析结果应用掉。
                    if (Core != null)
                    {
                        // Must run before md_root is nulled, since the plain text is taken from
                        // the tree. It is skipped when Core is null.
                        Core.DeepThinking = md_root.ToPlainText();
                    }
                    md_root = null;

                    // UI_MD 应当进行流结束的处理。
                    UI_MD.DeepThinkingComplete();

                    // 应当通知宿主程序，本消息任务已经处理完了。
                    AnswerStream = null;
                    // Passes the timer tick's EventArgs. Clearing AnswerStream first re-enters the
                    // change callback, which returns at the null check.
                    StreamEnd?.Invoke(this, e);
                    return;
                }
            }

            // Shows the waiting indicator until the tree has at least one item. Completed runs
            // return before reaching this.
            if (md_root.Items.Count > 0)
            {
                UI_Waiting.Visibility = Visibility.Collapsed;
            }
            else
            {
                // 则显示请稍等等的控件。
                UI_Waiting.Visibility = Visibility.Visible;
            }

            // 请求
            ScrollToEnd?.Invoke(this, e);
        }

        /// <summary>
        /// Handles headlines caught by the helper. Only the deep-thinking opening markers are
        /// swallowed; any other headline text is forwarded.
        /// </summary>
        private void MD_LLM_HeadlineCatched(object sender, LLM_MD_HeadlineEventArgs e)
        {
            // 总是忽略深度思考标识行。
            switch (e.Text)
            {
                case "==== 以下为深度思考的内容（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====":
                case "<think>":
                    // 是深度思考的头标识行，不发射信号。
                    break;
                default:
                    // Set before raising the event, so a handler that clears it during the call
                    // leaves it cleared.
                    md_llm.Waiting = true;
                    GiveStream?.Invoke(this, e);
                    break;
            }
        }

        /// <summary>
        /// Hands the current md_root to the button's own Core. After a run completes, md_root is
        /// null and Do receives null.
        /// </summary>
        private void LLM_TodoButton_Yes(object sender, RoutedEventArgs e)
        {
            if (!(sender is LLM_TodoButton ltb)) return;
            var core = ltb.Core;
            if (core is null) return;

            core.Do(md_root);
        }

        /// <summary>
        /// Saves Core.DeepThinking, which is only filled when a run completes, as UTF-8 markdown.
        /// Write errors are shown through MW.ShowUnder.
        /// </summary>
        private void UI_MD_ReasoningProcessSaved(object sender, RoutedEventArgs e)
        {
            var core = Core;
            if (core is null) return;
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.Filter = "MarkDown file(*.md)|*.md";
            // ShowDialog returns a nullable bool, so cancel and null both skip the write.
            if (dialog.ShowDialog() == true)
            {
                try
                {
                    System.IO.File.WriteAllText(dialog.FileName, core.DeepThinking, Encoding.UTF8);
                }
                catch (Exception ex)
                {
                    MW.ShowUnder(ex.Message);
                }
            }
        }
    }
}
