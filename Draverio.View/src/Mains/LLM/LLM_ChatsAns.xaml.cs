using Draverio.Common;
using Draverio.Common.Files.Pys;
using Draverio.Common.LLM.Agents;
using Draverio.Common.LLM.Gens;
using Draverio.Common.Programs.Ladders;
using Draverio.LLM;
using Draverio.LLM.Agents;
using Draverio.LLM.Gens;
using Draverio.LLM.MarkDown;
using Draverio.MarkDown;
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View;
using Draverio.MarkDown.View.Booster;
using Draverio.View.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Draverio.View.Mains.LLM
{
    // LLM_ChatsAns.xaml 的交互逻辑
    public partial class LLM_ChatsAns : UserControl
    {
        public LLM_ChatsAns()
        {
            InitializeComponent();
        }

        // ==================== 依赖属性 ====================

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(LLM_ChatsQA), typeof(LLM_ChatsAns), new PropertyMetadata(null, OnPropertyChanged_Core));
        public LLM_ChatsQA Core
        {
            get { return (LLM_ChatsQA)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_ChatsAns _this)
                _this.OnCoreChanged(e);
        }
        /// <summary>
        /// Empty hook: assigning Core does not start rendering; only a non-null AnswerStream or
        /// BuildAgentMarkDownTools does that.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// A non-null value starts the markdown pipeline. The tick handlers set it back to null at
        /// the end, which fires the change callback again; TryStartMD2FlowDocument then returns at
        /// once because the stream is null.
        /// </summary>
        public static readonly DependencyProperty AnswerStreamProperty = DependencyProperty.Register("AnswerStream", typeof(PySTDOUTStream), typeof(LLM_ChatsAns), new PropertyMetadata(null, OnPropertyChanged_AnswerStream));
        public PySTDOUTStream AnswerStream
        {
            get { return (PySTDOUTStream)GetValue(AnswerStreamProperty); }
            internal set { SetValue(AnswerStreamProperty, value); }
        }
        private static void OnPropertyChanged_AnswerStream(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_ChatsAns _this)
                _this.OnAnswerStreamChanged(e);
        }
        protected virtual void OnAnswerStreamChanged(DependencyPropertyChangedEventArgs e)
        {
            TryStartMD2FlowDocument();
        }

        public static readonly DependencyProperty IsUnionedDeepThinkingProperty = DependencyProperty.Register("IsUnionedDeepThinking", typeof(bool), typeof(LLM_ChatsAns), new PropertyMetadata(false, OnPropertyChanged_IsUnionedDeepThinking));
        public bool IsUnionedDeepThinking
        {
            get { return (bool)GetValue(IsUnionedDeepThinkingProperty); }
            internal set { SetValue(IsUnionedDeepThinkingProperty, value); }
        }
        private static void OnPropertyChanged_IsUnionedDeepThinking(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_ChatsAns _this)
                _this.OnIsUnionedDeepThinkingChanged(e);
        }
        /// <summary>
        /// True disables the real-time executors, false enables them. Only executors already
        /// created by TryStartMD2FlowDocument are touched, so each null check covers a case where
        /// that executor was not created.
        /// </summary>
        protected virtual void OnIsUnionedDeepThinkingChanged(DependencyPropertyChangedEventArgs e)
        {
            var enabled = !IsUnionedDeepThinking;
            if (realtime_coder != null)
                realtime_coder.IsEnabled = enabled;
            if (realtime_coder_c != null)
                realtime_coder_c.IsEnabled = enabled;
            if (realtime_fixer != null)
                realtime_fixer.IsEnabled = enabled;
            if (realtime_cmtor != null)
                realtime_cmtor.IsEnabled = enabled;
        }

        // ==================== 私有/工具函数 ====================

        protected void TryStartMD2FlowDocument()
        {
            // A null stream means the property was cleared at the end of an answer, so no new
            // pipeline is built.
            var stream = AnswerStream;
            if (stream == null)
                return;

            md_llm = new LLM_MarkDown();
            // Headlines found while parsing are filtered in MD_LLM_HeadlineCatched and may be
            // passed on through GiveStream.
            md_llm.HeadlineCatched += MD_LLM_HeadlineCatched;

            md_translator = new MMDTranslator(stream, null);
            md_translator.ThirdParty = md_llm;

            // The translator writes into UI_MD's reader; HasClarifyToSubmit later inspects the
            // same reader for input controls.
            md_translator.ReaderBoo = UI_MD.GetHighPerformanceReader();

            // Returns the root paragraph at once; the tick handler polls AsyncDone to learn when
            // it is complete and repaints whatever it holds meanwhile.
            md_root = md_translator.TranslateAsync();

            md_printer = new MMDPrinter(UI_MD);
            md_printer.IsAIChats = true;

            var aichats = App.MC.GetAIChats();

            // 首先：检查是否为本地程序实时生成
            if (aichats?.IsRealTimeGenerated == true)
            {
                // 首先：检测是否可以指定为生成梯形程序，如果可以的话
                var coder = LLM_GenILProgram_Exec.DetermineNetwork(Core);
                // The IL coder and the value commentor are attached together, and only when
                // DetermineNetwork finds a target for Core. A non-null realtime_coder later stops
                // AppendToolsByAITodo from offering the same IL work again.
                if (coder != null)
                {
                    var todo = new LLM_AnswerTodo(Core, Enum_AnswerTodo.GenILProgram);
                    realtime_coder = new LLM_GenILProgram_RealTime_Exec(todo, md_root);
                    md_llm.RealTimeCoder = realtime_coder;

                    todo = new LLM_AnswerTodo(Core, Enum_AnswerTodo.GenValueComments);
                    realtime_cmtor = new LLM_GenValueComments_RealTime_Exec(todo, md_root);
                    md_llm.RealTimeCommentor = realtime_cmtor;
                }
                var fsc = LLM_GenCProgram_Exec.DetermineFunction(Core);
                if (fsc != null)
                {
                    var todo = new LLM_AnswerTodo(Core, Enum_AnswerTodo.GenCProgram);
                    realtime_coder_c = new LLM_GenCProgram_RealTime_Exec(todo, md_root);
                    md_llm.RealTimeCoderC = realtime_coder_c;
                }
                // Fallback for C code: function blocks are tried only when no single function was
                // found. The MultiGens list tells the one executor to handle several blocks.
                if (aichats?.IsRealTimeGenerated == true
                    && realtime_coder_c == null)
                {
                    var fscs = LLM_GenCProgram_Exec.DetermineFunctionBlocks(Core);
                    if (fscs != null)
                    {
                        var todo = new LLM_AnswerTodo(Core, Enum_AnswerTodo.GenCProgram);
                        realtime_coder_c = new LLM_GenCProgram_RealTime_Exec(todo, md_root);
                        realtime_coder_c.MultiGens = fscs;
                        md_llm.RealTimeCoderC = realtime_coder_c;
                    }
                }

                // 接下来：检查是否上个对话是程序修正或修改，并获取错误行，如果是的话，启动修正
                if (aichats?.IsRealTimeGenerated == true)
                {
                    // Only when the question being answered was an error-fix request; its error
                    // units are copied so the fixer knows which lines to repair.
                    if (Core?.Todo is LLM_FixErrorInProgram fixcoder)
                    {
                        var todo = new LLM_AnswerTodo(Core, Enum_AnswerTodo.FixILError);
                        realtime_fixer = new LLM_FixILError_RealTime_Exec(todo, md_root);
                        realtime_fixer.ErrorUnits.AddRange(fixcoder.ErrorUnits);
                        md_llm.RealTimeFixer = realtime_fixer;
                    }
                }
            }

            // Normal priority on the UI dispatcher, so each tick runs on the UI thread and may
            // touch UI_MD directly; 20 ms gives about 50 repaints per second while text streams
            // in.
            md_timer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
            md_timer.Interval = TimeSpan.FromMilliseconds(20);
            md_timer.Tick += MD_Timer_Tick;
            md_timer.Start();
        }

        internal void AppendToolsByAITodo()
        {
            var _core = Core;
            if (_core == null)
                return;
            if (_core.Todo == null)
                return;
            // For agent answers only IL generation is offered, and only if the enclosing widget
            // points to an agent JSON file that exists on disk.
            if (_core.Agent != null)
            {
                var qaw = WPFExtends.FindAncestor<LLM_ChatsQAWidgets>(this);
                if (qaw != null
                    && qaw.Agent_PLC_JsonFile != null
                    && File.Exists(qaw.Agent_PLC_JsonFile))
                {
                    _core.AnswerTodos.Add(new LLM_AnswerTodo(_core, Enum_AnswerTodo.GenILProgram));
                }
            }
            else
            {
                switch (_core.Todo.E)
                {
                    case Enum_LLM_WhatCanIDo.GenerateILProgram:
                    case Enum_LLM_WhatCanIDo.ModifyILProgram:
                        // When realtime_coder was created, the IL was handled during streaming and
                        // no IL buttons are added. Otherwise an error-fix button comes first if
                        // md_root contains an error instruction, followed by generate-IL and
                        // generate-comments.
                        if (realtime_coder == null)
                        {
                            if (LLM_FixILError_Exec.GetErrorInstructions(md_root).FirstOrDefault() != null)
                                _core.AnswerTodos.Add(new LLM_AnswerTodo(_core, Enum_AnswerTodo.FixILError));
                            _core.AnswerTodos.Add(new LLM_AnswerTodo(_core, Enum_AnswerTodo.GenILProgram));
                            _core.AnswerTodos.Add(new LLM_AnswerTodo(_core, Enum_AnswerTodo.GenValueComments));
                            break;
                        }
                        break;
                    case Enum_LLM_WhatCanIDo.GenerateValueComments:
                        _core.AnswerTodos.Add(new LLM_AnswerTodo(_core, Enum_AnswerTodo.GenValueComments));
                        break;
                    case Enum_LLM_WhatCanIDo.GenerateCProgram:
                        // A C-program answer may also carry IL or a variable table, and a button
                        // is added for each one present in md_root.
                        if (LLM_MD_IL.Exists(md_root))
                            _core.AnswerTodos.Add(new LLM_AnswerTodo(_core, Enum_AnswerTodo.GenILProgram));
                        if (LLM_GenValueComments_Exec.TableExists(md_root))
                            _core.AnswerTodos.Add(new LLM_AnswerTodo(_core, Enum_AnswerTodo.GenValueComments));
                        break;
                }
            }
            // Clearing and re-adding keeps the markdown view and waiting indicator first and drops
            // buttons from any earlier call.
            SP_Main.Children.Clear();
            SP_Main.Children.Add(UI_MD);
            SP_Main.Children.Add(UI_Waiting);
            foreach (var i in _core.AnswerTodos)
            {
                var ctrl = new LLM_TodoButton();
                ctrl.Core = i;
                ctrl.Yes += LLM_TodoButton_Yes;
                SP_Main.Children.Add(ctrl);
            }
        }

        /// <summary>
        /// Agent counterpart of TryStartMD2FlowDocument. md_translator is not set here, so only
        /// MD_Timer_Tick_Agent may run on this path, and it polls md_agent.TranslateDone instead.
        /// </summary>
        internal void BuildAgentMarkDownTools(LLM_Agent agent)
        {
            md_llm = new LLM_MarkDown();
            md_agent = new LLM_MarkDown_Agent(agent, md_llm, UI_MD.GetHighPerformanceReader());
            md_root = md_agent.Start();

            md_printer = new MMDPrinter(UI_MD);
            md_printer.IsAIChats = true;

            md_timer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
            md_timer.Interval = TimeSpan.FromMilliseconds(20);
            md_timer.Tick += MD_Timer_Tick_Agent;
            md_timer.Start();
        }
        internal void ConvertAgentPanel(LLM_AgentPanel panel)
        {
            // Each of these is nulled or disposed when the agent tick finishes, so conversion only
            // happens while the agent answer is still live.
            if (md_root == null)
                return;
            if (md_agent == null)
                return;
            if (md_printer == null)
                return;

            md_agent.Convert(panel);

            // Repaints right away so the converted panel shows without waiting for the next timer
            // tick.
            UI_MD.UpdateAIChats(md_root,md_printer);
        }

        // 判断是否存在无法提交的 AI 询问控件 
        // 用于检查是否还可以 AI 回复 
        // 用于 Agent 专用
        internal bool HasClarifyToSubmit()
        {
            // With no reader nothing can be pending, so the agent is not considered blocked.
            MDVFlowDocumentReader reader = UI_MD.GetHighPerformanceReader();
            if (reader == null) 
                return false;
            return reader.GetControlAboves().Any(_ctrl =>
            {
                if(_ctrl is LLM_MD_Prompt_Control
                || _ctrl is LLM_MD_RadioList_Control)
                {
                    if (_ctrl.IsEnabled == true)
                        return true;
                }
                return false;
            });
        }

        // ==================== 事件 ====================

        public event EventHandler ScrollToEnd;
        /// <summary>
        /// StreamEnd fires once after teardown. ScrollToEnd fires on every tick that does not
        /// finish the answer.
        /// </summary>
        public event EventHandler StreamEnd;
        public event LLM_MD_HeadlineEventHandler GiveStream;

        public event RoutedEventHandler Answer_Copied;
        public event RoutedEventHandler Answer_Saved;
        public event RoutedEventHandler Answer_Refreshed;
        public event RoutedEventHandler Answer_Removed;

        // ==================== 成员：翻译器 ====================

        private MMDTranslator md_translator;
        private MMDParagraph md_root;
        internal LLM_MarkDown md_llm;
        internal LLM_MarkDown_Agent md_agent;
        private MMDPrinter md_printer;
        private LLM_GenILProgram_RealTime_Exec realtime_coder;
        private LLM_GenValueComments_RealTime_Exec realtime_cmtor;
        private LLM_FixILError_RealTime_Exec realtime_fixer;
        private LLM_GenCProgram_RealTime_Exec realtime_coder_c;
        private DispatcherTimer md_timer;
        /// <summary>
        /// Counts ticks after parsing is reported done, so teardown waits for a few more repaints.
        /// </summary>
        private int md_async_done;

        // ==================== 事件：渲染 ====================

        private void MD_Timer_Tick(object sender, EventArgs e)
        {
            UI_MD.UpdateAIChats(md_root, md_printer);

            // Tested before the increment, so SetEnd runs exactly once, on the first tick that
            // sees AsyncDone.
            if (md_translator.AsyncDone && md_async_done == 0)
                LLM_MD_IL.SetEnd(md_root);

            // Example: on the first tick with AsyncDone the counter goes 0→1, then 1→2 on the
            // next, and on the third it reaches 3 and teardown runs. That gives two extra repaints
            // before UpdateAIChatsEnd.
            if (md_translator.AsyncDone && ++md_async_done >= 3)
            {
                UI_Waiting.Visibility = Visibility.Collapsed;
                UI_MD.UpdateAIChatsEnd(md_root, md_printer);

                md_timer.Tick -= MD_Timer_Tick;
                md_timer.Stop();
                md_timer = null;

                md_printer.Dispose();
                md_printer = null;

                md_translator.Dispose();
                md_translator = null;

                // The plain text must be saved before AppendToolsByAITodo, and both use md_root,
                // which is kept while the printer and translator are released.
                if (Core != null)
                    Core.Answer = md_root.ToPlainText();

                AppendToolsByAITodo();

                // Clearing the stream also fires OnAnswerStreamChanged, which returns early
                // because the stream is now null.
                AnswerStream = null;

                StreamEnd?.Invoke(this, e);
                return;
            }
            else if (md_root.Items.Count > 0)
            {
                UI_Waiting.Visibility = Visibility.Collapsed;
            }
            else
            {
                UI_Waiting.Visibility = Visibility.Visible;
            }

            ScrollToEnd?.Invoke(this, e);
        }

        private void MD_Timer_Tick_Agent(object sender, EventArgs e)
        {
            UI_MD.UpdateAIChats(md_root, md_printer);

            // Same three-tick delay as MD_Timer_Tick, but without any SetEnd step.
            if (md_agent.TranslateDone && ++md_async_done >= 3)
            {
                UI_Waiting.Visibility = Visibility.Collapsed;
                UI_MD.UpdateAIChatsEnd(md_root, md_printer);

                md_timer.Tick -= MD_Timer_Tick_Agent;
                md_timer.Stop();
                md_timer = null;

                md_printer.Dispose();
                md_printer = null;

                md_agent.Dispose();
                md_agent = null;

                if (Core != null)
                    Core.Answer = md_root.ToPlainText();

                AppendToolsByAITodo();

                AnswerStream = null;

                StreamEnd?.Invoke(this, e);
                return;
            }
            else
            {
                // An enabled prompt or radio list means the agent waits for the user, so the
                // indicator is hidden even if the agent reports busy.
                if (HasClarifyToSubmit())
                {
                    UI_Waiting.Visibility = Visibility.Collapsed;
                }
                else if (md_agent?.Busy == true)
                {
                    UI_Waiting.Visibility = Visibility.Visible;
                }
                else
                {
                    UI_Waiting.Visibility = Visibility.Collapsed;
                }
            }

            ScrollToEnd?.Invoke(this, e);
        }

        private void MD_LLM_HeadlineCatched(object sender, LLM_MD_HeadlineEventArgs e)
        {
            // The fixed final-answer marker line is not forwarded; any other headline puts md_llm
            // into waiting and is raised through GiveStream.
            if (e.Text != "==== 以下为最终给出的答案（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====")
            {
                md_llm.Waiting = true;
                GiveStream?.Invoke(this, e);
            }
        }
        private void LLM_TodoButton_Yes(object sender, RoutedEventArgs e)
        {
            LLM_TodoButton ctrl = sender as LLM_TodoButton;
            if (ctrl == null)
                return;
            LLM_AnswerTodo todo = ctrl.Core;
            if (todo == null)
                return;
            var qaw = WPFExtends.FindAncestor<LLM_ChatsQAWidgets>(this);
            if (qaw == null)
                return;
            if (ctrl.Message == Draverio.Common.Properties.Resources.SelectProgramPlaceToPutIL)
            {
                // With no active ladder view at all nothing happens; the search below only runs
                // when the active view exists but has no Lad.
                var ladv = App.LV?.ActivedItem as LadView;
                if (ladv == null)
                    return;
                ILad lad = ladv.Lad;
                if(lad == null)
                {
                    var aic = WPFExtends.FindAncestor<LLM_ChatsBox>(this)?.Core;
                    if (aic != null)
                    {
                        // Scans the chat history from newest to oldest and takes the parent of the
                        // first generate or modify IL request whose network has one.
                        for (int idx = aic.Count - 1; idx >= 0; idx--)
                        {
                            if (aic[idx] is LLM_ChatsQA chatsqa)
                            {
                                if (chatsqa.Todo is LLM_GenerateILProgram gen)
                                {
                                    lad = gen.Network?.Parent;
                                    if (lad == null)
                                        continue;
                                    else break;
                                }
                                if (chatsqa.Todo is LLM_ModifyILProgram mod)
                                {
                                    lad = mod.Network?.Parent;
                                    if (lad != null)
                                        break;
                                }
                            }
                        }
                    }
                }
                // Last resort: the project's main program.
                if (lad == null)
                    lad = App.MC.Pro.Main;
                App.MW.MainTab.Item_Show(lad);
                // Read again because Item_Show changes which view is active.
                ladv = App.LV?.ActivedItem as LadView;
                if (ladv == null)
                    return;
                // 为了让 PLCagent todo 有一个模式区别，在此
                if (!string.IsNullOrEmpty(qaw.Agent_PLC_JsonFile) )
                {
                    ladv.SelectNetworkTodo(todo, qaw.Agent_PLC_JsonFile);
                }
                else
                {
                    ladv.SelectNetworkTodo(todo, md_root);
                }
            }
            else
            {
                // 代理 PLC todo
                if (!string.IsNullOrEmpty(qaw.Agent_PLC_JsonFile))
                {
                    todo.Do(qaw.Agent_PLC_JsonFile);
                }
                else
                {
                    todo.Do(md_root);
                }
            }
        }

        /// <summary>
        /// These four handlers re-raise UI_MD's routed events with this control as the sender, so
        /// listeners can tell which answer was saved, copied, refreshed or removed.
        /// </summary>
        private void UI_MD_AIChats_Saved(object sender, RoutedEventArgs e)
        {
            Answer_Saved?.Invoke(this, e);
        }

        private void UI_MD_AIChats_Copied(object sender, RoutedEventArgs e)
        {
            Answer_Copied?.Invoke(this, e);
        }

        private void UI_MD_AIChats_Refreshed(object sender, RoutedEventArgs e)
        {
            Answer_Refreshed?.Invoke(this, e);
        }

        private void UI_MD_AIChats_Removed(object sender, RoutedEventArgs e)
        {
            Answer_Removed?.Invoke(this, e);
        }
    }
}
