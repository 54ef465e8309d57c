/*
 * Displays one question-and-answer exchange of an LLM chat by following an LLM_ChatsQA core and
 * copying its question, answer stream, error stream and agent into its own dependency properties,
 * which hand them to the child views. A background task reads the answer stream up to its first
 * non-blank line, and that line decides whether UI_Deep, UI_Ans or UI_Dbg receives the stream.
 * After that, a child that meets a new headline raises GiveStream to pass the stream on, and a
 * child that finishes raises StreamEnd, which runs AnswerStreamEndAll. Error lines are appended to
 * UI_Err as they are read. An agent is shown through a 100 ms DispatcherTimer that polls it for
 * panels and keeps the PLC JSON path from an all_completed tool call. Work coming from background
 * tasks or core events reaches the controls through Dispatcher.Invoke.
 */
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.Files.Pys;
using Draverio.Common.LLM.Agents;
using Draverio.Common.LLM.Gens;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Properties;
using Draverio.LLM.Agents;
using Draverio.LLM.Gens;
using Draverio.LLM.MarkDown;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Draverio.View.Mains.LLM
{
    /// <summary>
    /// 处理一条对话中“问题，答案，思维链，调试输出”部分的逻辑部件
    /// </summary>
    public partial class LLM_ChatsQAWidgets : UserControl, IDisposable
    {
        /// <summary>
        /// 是否启用调试输出
        /// </summary>
        public static bool IsEnabledDebuggingOutput = false;
        /// <summary>
        /// 匹配输出中PLC Json文件路径的正则表达式
        /// </summary>
        public static readonly Regex Regex_PC_Result_tmp_path = new Regex("PLC JSON path: (.+\\.json)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// 定时操作Agent Panel的Tool事件的定时器
        /// </summary>
        private DispatcherTimer agent_ui_timer = null;
        /// <summary>
        /// Agent正在工作的当前的Tool
        /// </summary>
        private LLM_AgentPanel agent_cur_panel = null;
        /// <summary>
        /// Agent工作是否开始
        /// </summary>
        private bool agent_work_started = false;
        /// <summary>
        /// 保存找到的最终结果的Agent Panel
        /// </summary>
        private LLM_AgentPanel agent_result_panel = null;
        /// <summary>
        /// 保存找到的最终结果的PLC Json文件
        /// </summary>
        private string agent_plc_jsonfile = null;
        /// <summary>
        /// 释放对资源的托管，将Agent Timer Tick指针解绑。
        /// </summary>
        public void Dispose()
        {
            // Only the agent timer is released here; the core's PropertyChanged and Exited
            // handlers stay attached until Core changes, and a second call does nothing because
            // the field is then null.
            if(agent_ui_timer != null)
            {
                agent_ui_timer.Tick -= Agent_UI_Timer_Tick;
                agent_ui_timer.Stop();
                agent_ui_timer = null;
            }
        }

        public LLM_ChatsQAWidgets()
        {
            InitializeComponent();
        }

        #region Core
        /// <summary>
        /// 设置和获取LLM产生的结果。
        /// </summary>
        public LLM_ChatsQA Core
        {
            get { return (LLM_ChatsQA)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        /// <summary>
        /// Core的依赖属性
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(nameof(Core), typeof(LLM_ChatsQA), typeof(LLM_ChatsQAWidgets), new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>
        /// 属性值更改时调用的方法
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LLM_ChatsQAWidgets ui) ui.OnCoreChanged(e); }
        /// <summary>
        /// 属性值更改时调用的方法
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // 把事件处理程序作用于核心任务源
            if (e.OldValue is LLM_ChatsQA old_core)
            {
                // Handlers come off the old core before they go on the new one, so a replaced core
                // no longer pushes stream updates into this control.
                old_core.PropertyChanged -= Core_PropertyChanged;
                old_core.Exited -= Core_Exited;
            }
            if (e.NewValue is LLM_ChatsQA new_core)
            {
                new_core.PropertyChanged += Core_PropertyChanged;
                new_core.Exited += Core_Exited;
            }

            // 从核心任务源中获取数据，尝试填充UI
            LLM_ChatsQA new_ = Core;
            // From here the view is refilled from the current Core; a null core clears the
            // question text and the child views' cores.
            UI_Ask.Text = new_?.Question ?? string.Empty;
            if (new_ == null) UI_Deep.Core = null;
            else UI_Deep.Core = new_;
            // TryStartLoadAnswerStream later reads this visibility to decide which panel shows the
            // waiting prompt.
            UI_Deep.Visibility = (new_?.IsDeepThinking == true) ? Visibility.Visible : Visibility.Collapsed;
            UI_Ans.Core = new_;
            // These four calls pick up whatever the core already holds, so a core assigned after
            // its streams exist, or after its process has exited, still fills the view; later
            // changes arrive through Core_PropertyChanged and Core_Exited.
            TryGetAnswerStream();
            TryGetErrorStream();
            TryGetAgent();
            TryGetPythonExitedStatus();
        }

        /// <summary>
        /// 内部进程已经结束
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Core_Exited(object sender, EventArgs e) => Dispatcher.Invoke(() => TryGetPythonExitedStatus());

        /// <summary>
        /// 核心中数据更变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Core_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Each case goes through Dispatcher.Invoke because the TryGet methods set dependency
            // properties. Other property names are ignored, and a core's Agent is read only in
            // OnCoreChanged.
            switch (e.PropertyName)
            {
                case "AnswerStream": Dispatcher.Invoke(() => TryGetAnswerStream()); break;
                case "ErrorStream": Dispatcher.Invoke(() => TryGetErrorStream()); break;
            }
        }
        #endregion

        #region Stream & Agent
        /// <summary>
        /// 设置和获取LLM产生的结果文本。
        /// </summary>
        public string RawText
        {
            get { return (string)GetValue(RawTextProperty); }
            protected set { SetValue(RawTextProperty, value); }
        }

        /// <summary>
        /// RawText的依赖属性
        /// </summary>
        public static readonly DependencyProperty RawTextProperty =
            DependencyProperty.Register(nameof(RawText), typeof(string), typeof(LLM_ChatsQAWidgets), new PropertyMetadata(null));

        #region AnswerStream
        /// <summary>
        /// 设置和获取LLM产生的结果Stream。
        /// </summary>
        public PySTDOUTStream AnswerStream
        {
            get { return (PySTDOUTStream)GetValue(AnswerStreamProperty); }
            protected set { SetValue(AnswerStreamProperty, value); }
        }

        /// <summary>
        /// AnswerStream的依赖属性
        /// </summary>
        public static readonly DependencyProperty AnswerStreamProperty =
            DependencyProperty.Register(nameof(AnswerStream), typeof(PySTDOUTStream), typeof(LLM_ChatsQAWidgets), new PropertyMetadata(null, OnPropertyChanged_AnswerStream));

        /// <summary>
        /// 属性值更改时调用的方法
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_AnswerStream(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LLM_ChatsQAWidgets ui) ui.OnAnswerStreamChanged(e); }
        /// <summary>
        /// 属性值更改时调用的方法
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnAnswerStreamChanged(DependencyPropertyChangedEventArgs e)
        {
            // A non-null stream raises StreamBegin and starts the first-line scan. Setting it back
            // to null, as AnswerStreamEndAll does, raises StreamEnd. Assigning the same instance
            // again does not reach this method, because a dependency property reports only a
            // change of value.
            if (AnswerStream != null)
            {
                StreamBegin?.Invoke(this, new EventArgs());
                TryStartLoadAnswerStream();
            }
            else
            {
                StreamEnd?.Invoke(this, new EventArgs());
            }
        }
        #endregion

        #region ErrorStream
        /// <summary>
        /// 设置和获取LLM产生的错误Stream。
        /// </summary>
        public PySTDERRStream ErrorStream
        {
            get { return (PySTDERRStream)GetValue(ErrorStreamProperty); }
            protected set { SetValue(ErrorStreamProperty, value); }
        }

        /// <summary>
        /// ErrorStream的依赖属性
        /// </summary>
        public static readonly DependencyProperty ErrorStreamProperty =
            DependencyProperty.Register(nameof(ErrorStream), typeof(PySTDERRStream), typeof(LLM_ChatsQAWidgets), new PropertyMetadata(null, OnPropertyChanged_ErrorStream));

        /// <summary>
        /// 属性值更改时调用的方法
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_ErrorStream(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LLM_ChatsQAWidgets ui) ui.OnErrorStreamChanged(e); }
        /// <summary>
        /// 属性值更改时调用的方法
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnErrorStreamChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only a non-null error stream starts a reader; clearing the property has no effect.
            if (ErrorStream != null)
            {
                TryStartLoadErrorStream();
            }
        }
        #endregion

        #region Agent
        /// <summary>
        /// 设置和获取LLM产生的Agent。
        /// </summary>
        public LLM_Agent Agent
        {
            get { return (LLM_Agent)GetValue(AgentProperty); }
            protected set { SetValue(AgentProperty, value); }
        }

        /// <summary>
        /// Agent的依赖属性
        /// </summary>
        public static readonly DependencyProperty AgentProperty =
            DependencyProperty.Register(nameof(Agent), typeof(LLM_Agent), typeof(LLM_ChatsQAWidgets), new PropertyMetadata(null, OnPropertyChanged_Agent));

        /// <summary>
        /// 属性值更改时调用的方法
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_Agent(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LLM_ChatsQAWidgets ui) ui.OnAgentChanged(e); }
        /// <summary>
        /// 属性值更改时调用的方法
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnAgentChanged(DependencyPropertyChangedEventArgs e)
        {
            // A non-null agent raises AgentBegin and starts the poll timer; Agent_End sets Agent
            // to null, which raises AgentEnd.
            if (Agent != null)
            {
                AgentBegin?.Invoke(this, new EventArgs());
                TryStartLoadAgent();
            }
            else
            {
                AgentEnd?.Invoke(this, new EventArgs());
            }
        }
        #endregion

        /// <summary>
        /// 保存找到的最终结果的PLC Json文件
        /// </summary>
        public string Agent_PLC_JsonFile { get => agent_plc_jsonfile; }

        /// <summary>
        /// 当有新的AnswerStream时，将其捕获以便处理。
        /// </summary>
        protected void TryGetAnswerStream()
        {
            // When the core or its stream is null, the current AnswerStream is kept as it is and
            // is not cleared.
            LLM_ChatsQA core = Core;
            if (core == null) return;
            if (core.AnswerStream == null) return;
            AnswerStream = core.AnswerStream;
        }

        /// <summary>
        /// 当有新的ErrorStream时，将其捕获以便处理。
        /// </summary>
        protected void TryGetErrorStream()
        {
            // As in TryGetAnswerStream, a null core or stream leaves the current ErrorStream
            // unchanged.
            LLM_ChatsQA core = Core;
            if (core == null) return;
            if (core.ErrorStream == null) return;
            ErrorStream = core.ErrorStream;
        }

        /// <summary>
        /// 当窗口还未建立时，尝试获取Core的退出状态
        /// </summary>
        protected void TryGetPythonExitedStatus()
        {
            // Both waiting prompts are hidden once the core's process has exited, even if no
            // output was ever routed.
            LLM_ChatsQA core = Core;
            if (core == null) return;
            if (!core.IsExited()) return;
            UI_Deep.UI_Waiting.Visibility = Visibility.Collapsed;
            UI_Ans.UI_Waiting.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 当输出Stream出现时，处理其内容。
        /// </summary>
        protected void TryStartLoadAnswerStream()
        {
            if (Core == null) return;
            PySTDOUTStream stream = AnswerStream;
            if (stream == null) return;

            // 让UI进行显示：等待Python回复的提示
            if (UI_Deep.Visibility == Visibility.Visible)
            {
                // The prompt goes to the deep-thinking panel when it is visible, which
                // OnCoreChanged sets from IsDeepThinking; otherwise it goes to the answer panel.
                UI_Deep.UI_Waiting.TL_Message.Text = Draverio.Common.Properties.Resources.LLM_WaitingForServerDeepThinking;
                UI_Deep.UI_Waiting.Visibility = Visibility.Visible;
            }
            else
            {
                UI_Ans.UI_Waiting.TL_Message.Text = Draverio.Common.Properties.Resources.LLM_WaitingForServer;
                UI_Ans.UI_Waiting.Visibility = Visibility.Visible;
            }

            // 尝试新建一个任务，开始处理输出Stream
            Task.Factory.StartNew(() =>
            {
                // This reader is used only to find the first meaningful line and is disposed once
                // routing is done; the child view that receives the stream displays it itself.
                using (PySTDOUTReader reader = stream.CreateReader() as PySTDOUTReader)
                {
                    // If the stream ends holding only blank lines, the loop exits without routing,
                    // and no child view receives the stream.
                    string first_line;

                    // 跳过空行，找到第一行有内容的文本
                    while (!reader.EndOfStream)
                    {
                        // Blank lines are skipped; a null from ReadLine stays null through ?. and
                        // is skipped as well.
                        first_line = reader.ReadLine()?.Trim();
                        if (string.IsNullOrEmpty(first_line)) continue;

                        // Example: a first non-blank line of "<think>" goes to
                        // AnswerStreamGiveTo(string), which sends the stream to the deep view or
                        // the answer view. Any unlisted text, such as an ordinary answer sentence,
                        // rewinds the stream and hands all of it to the answer view.
                        switch (first_line)
                        {
                            // 第一行为特征文本时，按特征文本转移输出
                            case "==== 以下为深度思考的内容（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====":
                            case "==== 以下为最终给出的答案（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====":
                            case "==== 以下为本次生成的统计数据（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====":
                            case "<think>":
                            case "</think>":
                                // Invoke blocks this task until the routing has run on the UI
                                // thread, then the task ends.
                                this.Dispatcher.Invoke(() => AnswerStreamGiveTo(first_line));
                                return;

                            default:
                                // 如果第一行与特征文本不匹配，则回到文件开始的地方，
                                // 并且将输出全部交给回答内容
                                stream.Seek(0, System.IO.SeekOrigin.Begin);
                                // Seeking the stream back to 0 lets the answer view read from the
                                // start, including the line this loop already consumed.
                                this.Dispatcher.Invoke(() => AnswerStreamGiveTo(StreamGiveTo.Answer));
                                return;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// 当异常流出现时，处理其内容。
        /// </summary>
        protected void TryStartLoadErrorStream()
        {
            if (Core == null) return;
            PySTDERRStream stream = ErrorStream;
            if (stream == null) return;

            // 尝试新建一个任务，开始处理异常流
            Task.Factory.StartNew(() =>
            {
                // Each non-empty stderr line gets its own Dispatcher.Invoke; the first one makes
                // UI_Err visible, and empty lines are dropped.
                using (PySTDERRReader reader = stream.CreateReader() as PySTDERRReader)
                {
                    while (!reader.EndOfStream)
                    {
                        string line = reader.ReadLine();
                        if (!string.IsNullOrEmpty(line))
                        {
                            // line is declared inside the loop, so each queued lambda appends its
                            // own line and not the last one read.
                            UI_Err.Dispatcher.Invoke(() =>
                            {
                                UI_Err.Visibility = Visibility.Visible;
                                UI_Err.Append(line);
                            });
                        }
                    }
                }
            });
        }

        /// <summary>
        /// 写入转移方式表
        /// </summary>
        internal enum StreamGiveTo { Answer, AnswerUnionedDeepThinking, DeepThinking, Debug }

        /// <summary>
        /// 将答案流输出到某个地方
        /// </summary>
        /// <param name="give"></param>
        internal void AnswerStreamGiveTo(StreamGiveTo give)
        {
            // Routing sets the chosen child's AnswerStream and clears its waiting flag; the same
            // stream object can later go to another child when that child raises GiveStream with a
            // new headline.
            PySTDOUTStream stream = AnswerStream;
            if (stream == null) return;

            switch (give)
            {
                case StreamGiveTo.DeepThinking:
                    {
                        UI_Deep.AnswerStream = stream;
                        UI_Deep.md_llm.Waiting = false;
                        return;
                    }
                case StreamGiveTo.Answer:
                    {
                        UI_Ans.AnswerStream = stream;
                        UI_Ans.IsUnionedDeepThinking = false;
                        UI_Ans.md_llm.Waiting = false;
                        return;
                    }
                case StreamGiveTo.AnswerUnionedDeepThinking:
                    {
                        UI_Ans.AnswerStream = stream;
                        UI_Ans.IsUnionedDeepThinking = true;
                        UI_Ans.md_llm.Waiting = false;
                        return;
                    }
                case StreamGiveTo.Debug:
                    {
                        UI_Dbg.AnswerStream = stream;
                        UI_Dbg.Waiting = false;
                        // The statistics stream is always attached to UI_Dbg, but the panel
                        // becomes visible only when the static IsEnabledDebuggingOutput is true.
                        if(IsEnabledDebuggingOutput) UI_Dbg.Visibility = Visibility.Visible;
                        return;
                    }
            }
        }

        /// <summary>
        /// 将答案流输出到某个地方
        /// </summary>
        /// <param name="headline"></param>
        internal void AnswerStreamGiveTo(string headline)
        {
            LLM_ChatsQA core = Core;
            if (core == null) return;

            // Mapping: the deep-thinking marker goes to DeepThinking; "<think>" goes to
            // DeepThinking or AnswerUnionedDeepThinking; the final-answer marker and "</think>" go
            // to Answer; the statistics marker goes to Debug; any other headline is ignored.
            switch (headline)
            {
                // 深度思考
                case "==== 以下为深度思考的内容（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====":
                    {
                        AnswerStreamGiveTo(StreamGiveTo.DeepThinking);
                        return;
                    }

                // 思维链标签
                case "<think>":
                    {
                        // Example: a model that emits "<think>" for a question asked without deep
                        // thinking has its reasoning shown in the answer view, with
                        // IsUnionedDeepThinking set to true.
                        if (core != null && core.IsDeepThinking)
                        {
                            // 用户的请求使用思维链，交给深度思考
                            AnswerStreamGiveTo(StreamGiveTo.DeepThinking);
                            return;
                        }

                        // 用户的请求不使用思维链，思维链内容并入回答
                        AnswerStreamGiveTo(StreamGiveTo.AnswerUnionedDeepThinking);
                        return;
                    }

                // 最终回答
                case "==== 以下为最终给出的答案（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====":
                case "</think>":
                    {
                        AnswerStreamGiveTo(StreamGiveTo.Answer);
                        return;
                    }

                // 统计数据（交给调试输出“Debugging”）
                case "==== 以下为本次生成的统计数据（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====":
                    {
                        AnswerStreamGiveTo(StreamGiveTo.Debug);
                        return;
                    }

                default: return;
            }
        }

        /// <summary>
        /// 输出流全部结束。
        /// </summary>
        internal void AnswerStreamEndAll()
        {
            // This runs each time a child reports StreamEnd. The waiting flags are cleared every
            // time, but the finishing steps below run only when all three children's AnswerStream
            // values are null.
            if (UI_Deep.md_llm != null) UI_Deep.md_llm.Waiting = false;
            if (UI_Ans.md_llm != null) UI_Ans.md_llm.Waiting = false;
            if (UI_Dbg != null) UI_Dbg.Waiting = false;
            if (UI_Deep.AnswerStream == null && UI_Ans.AnswerStream == null && UI_Dbg.AnswerStream == null)
            {
                // 全部输出结束，停止Chats的自动运行状态
                App.LV.ActivedItem?.AutoStopAI();
                App.FV.ActivedItem?.AutoStopAI();
                // RawText takes the full output before AnswerStream is cleared; the copy and save
                // handlers read RawText and report a warning while it is still empty.
                if (AnswerStream != null) RawText = AnswerStream.ReadAllLines();
                UI_Deep.UI_Waiting.Visibility = Visibility.Collapsed;
                UI_Ans.UI_Waiting.Visibility = Visibility.Collapsed;
                // Clearing AnswerStream runs OnAnswerStreamChanged, which raises StreamEnd.
                AnswerStream = null;
                UI_Ans.UI_MD.IsAIChatsToolEnabled = true;
                var pro = App.MC.Pro;
                if (pro != null)
                {
                    // When the controller's current Pro carries an LLM_ErrorFixProgress, that
                    // progress is ended along with the answer.
                    if (pro.Progress is Mains.ErrorLists.LLM_ErrorFixProgress error_fix)
                    {
                        error_fix.End();
                    }
                }
            }
        }

        /// <summary>
        /// 当有新的Agent被赋值时，尝试处理其内容。
        /// </summary>
        protected void TryGetAgent()
        {
            LLM_ChatsQA core = Core;
            if (core == null) return;
            // A null agent on the core leaves the current Agent unchanged.
            if (core.Agent == null) return;
            Agent = core.Agent;
        }

        /// <summary>
        /// 当Agent可用时，尝试处理其内容。
        /// </summary>
        protected void TryStartLoadAgent()
        {
            LLM_Agent agent = Agent;
            if (agent == null) return;

            // 让UI进行显示：Agent的工具输出
            UI_Deep.Visibility = Visibility.Collapsed;
            UI_Ans.Visibility = Visibility.Visible;
            UI_Ans.BuildAgentMarkDownTools(agent);
            UI_Dbg.Visibility = Visibility.Collapsed;

            // The timer ticks every 100 ms on the UI thread, so UIThreadLoad and the panel
            // conversion run on the dispatcher. Dispose is where it is stopped.
            agent_ui_timer = new DispatcherTimer(DispatcherPriority.Normal);
            agent_ui_timer.Interval = TimeSpan.FromMilliseconds(100);
            agent_ui_timer.Tick += Agent_UI_Timer_Tick;
            agent_ui_timer.Start();
        }
        #endregion

        #region Events
        /// <summary>
        /// 建议发送者滚动到页面的最底部。
        /// </summary>
        public event EventHandler ScrollToEnd;

        /// <summary>
        /// 建议发送者开始输出流
        /// </summary>
        public event EventHandler StreamBegin;

        /// <summary>
        /// 建议发送者停止输出流
        /// </summary>
        public event EventHandler StreamEnd;

        /// <summary>
        /// 建议发送者开始输出代理
        /// </summary>
        public event EventHandler AgentBegin;

        /// <summary>
        /// 建议发送者停止输出代理
        /// </summary>
        public event EventHandler AgentEnd;
        #endregion

        #region Control Events
        /// <summary>
        /// Every child's ScrollToEnd is raised again with this control as sender, so a container
        /// listens in one place.
        /// </summary>
        private void UI_Deep_ScrollToEnd(object sender, EventArgs e)
        {
            ScrollToEnd?.Invoke(this, e);
        }

        /// <summary>
        /// Any child that finishes its stream runs the shared check in AnswerStreamEndAll.
        /// </summary>
        private void UI_Deep_StreamEnd(object sender, EventArgs e)
        {
            AnswerStreamEndAll();
        }

        /// <summary>
        /// A child that meets a new headline in the middle of its stream hands it here, and routing
        /// passes the stream to the matching view.
        /// </summary>
        private void UI_Deep_GiveStream(object sender, LLM_MD_HeadlineEventArgs e)
        {
            this.Dispatcher.Invoke(() => AnswerStreamGiveTo(e.Text));
        }

        private void UI_Ans_ScrollToEnd(object sender, EventArgs e)
        {
            ScrollToEnd?.Invoke(this, e);
        }

        private void UI_Ans_StreamEnd(object sender, EventArgs e)
        {
            AnswerStreamEndAll();
        }

        private void UI_Ans_GiveStream(object sender, LLM_MD_HeadlineEventArgs e)
        {
            this.Dispatcher.Invoke(() => AnswerStreamGiveTo(e.Text));
        }

        private void UI_Dbg_ScrollToEnd(object sender, EventArgs e)
        {
            ScrollToEnd?.Invoke(this, e);
        }

        private void UI_Dbg_StreamEnd(object sender, EventArgs e)
        {
            AnswerStreamEndAll();
        }

        private void UI_Dbg_GiveStream(object sender, LLM_MD_HeadlineEventArgs e)
        {
            this.Dispatcher.Invoke(() => AnswerStreamGiveTo(e.Text));
        }

        private void UI_Err_ScrollToEnd(object sender, EventArgs e)
        {
            ScrollToEnd?.Invoke(this, e);
        }

        #region UI Events
        /// <summary>
        /// 复制内容以便在其他程序中呈现
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UI_Ans_Answer_Copied(object sender, RoutedEventArgs e)
        {
            // An empty RawText throws a localized message, which the catch shows as a warning;
            // clipboard failures are shown the same way.
            try
            {
                string text = RawText;
                if (string.IsNullOrEmpty(text))
                    throw new Exception(Draverio.Common.Properties.Resources.LLM_CannotCopyAnswer);

                System.Windows.Clipboard.SetText(text);
            }
            catch (Exception ex)
            {
                App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 保存内容以便在其他程序中呈现
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UI_Ans_Answer_Saved(object sender, RoutedEventArgs e)
        {
            try
            {
                string text = RawText;
                if (string.IsNullOrEmpty(text))
                    throw new Exception(Draverio.Common.Properties.Resources.LLM_CannotSaveAnswer);

                // 储存保存文件对话框
                SaveFileDialog fileDialog = new SaveFileDialog();
                // Only a .md filter is offered, and the text is written as UTF-8. Cancelling the
                // dialog saves nothing and shows no message.
                fileDialog.Filter = "MarkDown file(*.md)|*.md";
                bool? dialogResult = fileDialog.ShowDialog();
                if (dialogResult == true)
                {
                    // 保存文件
                    System.IO.File.WriteAllText(fileDialog.FileName, text, System.Text.Encoding.UTF8);

                    // 显示消息
                    App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_ProjectSaveDone);
                }
            }
            catch (Exception ex)
            {
                App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 刷新一个回答，因为累计的回答可能愈来愈长，可以刷新另起一个回答
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UI_Ans_Answer_Refreshed(object sender, RoutedEventArgs e)
        {
            // 刷新当前回答的另起一个会话
            var chats = App.MC.GetAIChats() as LLM_ChatsCore;
            if (chats == null) return;
            LLM_ChatsQA core = Core;
            if (core == null) return;
            App.MC.QA(chats, core.Question, core.Todo, core.IsDeepThinking, core.Histories);
        }

        /// <summary>
        /// 删除当前冗余的回答
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UI_Ans_Answer_Removed(object sender, RoutedEventArgs e)
        {
            // The exchange is removed from the chat's QAs only after the user answers Yes.
            LLM_ChatsCore core = App.MC.GetAIChats() as LLM_ChatsCore;
            LLM_ChatsQA qa = Core;
            if (core == null || qa == null) return;

            var showYesNoBox = App.MW.ShowYesNo(Draverio.Common.Properties.Resources.LLM_ShallWeDeleteAnswer);
            if (showYesNoBox != Enum_MessageBoxResult.Yes) return;

            core.QAs.Remove(qa);
        }
        #endregion

        /// <summary>
        /// Agent的UI定时器的时钟
        /// 将在每次时间tick十分之一秒的时候调用此方法
        /// </summary>
        private void Agent_UI_Timer_Tick(object sender, EventArgs e)
        {
            // A null Agent, as after Agent_End, makes each tick return without doing anything.
            LLM_Agent agent = Agent;
            if (agent != null)
            {
                // 工作尚未开始
                if (!this.agent_work_started)
                {
                    // 检查是否可以正式开始工作
                    if (agent.CanUIThreadLoad())
                    {
                        // The tick that sets this flag loads no panel, so loading starts on the
                        // next tick, 100 ms later.
                        this.agent_work_started = true;
                    }
                }

                // 工作已经开始
                else
                {
                    LLM_AgentPanel old = this.agent_cur_panel;
                    // UIThreadLoad is given the previous panel and returns the current one, which
                    // may be the same object.
                    LLM_AgentPanel cur = agent.UIThreadLoad(old);

                    // 对运行结果进行判断
                    //  1. 如果历史的panel为Printing，将其转换为结果
                    //  2. 如果当前的panel和历史的panel不同，那么说明转换了工具，转换当前的panel
                    //  3. 如果当前的panel是Ended，那么说明整个Agent Execute已经完成
                    if (old?.Type == Enum_AgentPanelType.RawText)
                    {
                        // A RawText panel is converted again on each tick in which it is the
                        // previous panel.
                        UI_Ans.ConvertAgentPanel(old);
                    }
                    // The comparison is by reference, so a new panel object is converted once, on
                    // the tick it first appears.
                    if (cur != null && cur != old)
                    {
                        UI_Ans.ConvertAgentPanel(cur);
                    }
                    if (cur?.Type == Enum_AgentPanelType.EndOfAll)
                    {
                        // Agent_End reads agent_result_panel and then clears Agent, which raises
                        // AgentEnd.
                        this.Agent_End();
                    }

                    // 更新当前的panel
                    this.agent_cur_panel = cur;

                    // 考虑找到plc_json_path参数将其作为最终的结果
                    if (this.agent_result_panel == null && this.agent_cur_panel != null)
                    {
                        // Only the first all_completed panel that has a plc_json_path argument is
                        // kept, because the null check above skips all later ones.
                        if (this.agent_cur_panel.Tool?.Name?.E == Enum_AgentTool.all_completed && this.agent_cur_panel.ToolArguments.ContainsKey("plc_json_path"))
                        {
                            this.agent_result_panel = this.agent_cur_panel;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Agent一旦结束
        /// </summary>
        private void Agent_End()
        {
            // 保存result panel中的PLC Json文件路径
            if (this.agent_result_panel != null)
            {
                // A null argument value leaves the path null; Agent_PLC_JsonFile exposes whatever
                // is stored here.
                this.agent_plc_jsonfile = this.agent_result_panel.ToolArguments["plc_json_path"]?.ToString();
            }

            Agent = null;
        }
        #endregion
    }
}
