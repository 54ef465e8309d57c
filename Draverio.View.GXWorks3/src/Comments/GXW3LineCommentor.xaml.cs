/*
 * Holds the dialog content for writing a comment on one ladder net and optionally sending it to an
 * AI chat. Net and Comment hold the target net and the edited text. Changing AITodo moves the text
 * between the net's Comment and ModifyComment, depending on whether the task is ModifyILProgram.
 * The AI button builds a task for the chosen action and queues a convert sync of the net's ladder
 * when it has one. Only after that does it run an agent or a plain chat question on the UI thread.
 * Yes and No report the user's choice to the host.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.LLM.Gens;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Syncs;
using Draverio.LLM.Gens;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.GXWorks3.Comments
{
    public partial class GXW3LineCommentor : UserControl, IDialog
    {
        /// <summary>
        /// Set once the icons are drawn. It stays false while the chat box is unavailable, so the
        /// next time the control is shown it tries again.
        /// </summary>
        private bool _handled_InitializeDeepThinkingIcons = false;

        public GXW3LineCommentor()
        {
            InitializeComponent();
            InitializeAITodoList();
        }

        #region Net

        public static readonly DependencyProperty NetProperty = DependencyProperty.Register(
            nameof(Net), typeof(ILadNet), typeof(GXW3LineCommentor), new PropertyMetadata(null, OnPropertyChanged_Net));
        public ILadNet Net
        {
            get
            {
                return (ILadNet)GetValue(NetProperty);
            }
            set
            {
                SetValue(NetProperty, value);
            }
        }
        private static void OnPropertyChanged_Net(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3LineCommentor s) s.OnNetChanged(e);
        }
        protected virtual void OnNetChanged(DependencyPropertyChangedEventArgs e) { }

        #endregion

        #region Comment

        public static readonly DependencyProperty CommentProperty = DependencyProperty.Register(
            nameof(Comment), typeof(string), typeof(GXW3LineCommentor), new PropertyMetadata(null, OnPropertyChanged_Comment));
        public string Comment
        {
            get
            {
                return (string)GetValue(CommentProperty);
            }
            set
            {
                SetValue(CommentProperty, value);
            }
        }
        private static void OnPropertyChanged_Comment(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3LineCommentor s) s.OnCommentChanged(e);
        }
        protected virtual void OnCommentChanged(DependencyPropertyChangedEventArgs e) { }

        #endregion

        #region AITodoList

        /// <summary>
        /// The default is one empty array shared by all instances; InitializeAITodoList replaces it
        /// in the constructor.
        /// </summary>
        public static readonly DependencyProperty AITodoListProperty = DependencyProperty.Register(
            nameof(AITodoList), typeof(IList<LLM_WhatCanIDo>), typeof(GXW3LineCommentor), new PropertyMetadata(new LLM_WhatCanIDo[0], OnPropertyChanged_AITodoList));
        public IList<LLM_WhatCanIDo> AITodoList
        {
            get
            {
                return (IList<LLM_WhatCanIDo>)GetValue(AITodoListProperty);
            }
            set
            {
                SetValue(AITodoListProperty, value);
            }
        }private static void OnPropertyChanged_AITodoList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3LineCommentor s) s.OnAITodoListChanged(e);
        }
        protected virtual void OnAITodoListChanged(DependencyPropertyChangedEventArgs e) { }

        #endregion

        #region AITodo

        public static readonly DependencyProperty AITodoProperty = DependencyProperty.Register(
            nameof(AITodo), typeof(LLM_WhatCanIDo), typeof(GXW3LineCommentor), new PropertyMetadata(null, OnPropertyChanged_AITodo));
        public LLM_WhatCanIDo AITodo
        {
            get
            {
                return (LLM_WhatCanIDo)GetValue(AITodoProperty);
            }
            set
            {
                SetValue(AITodoProperty, value);
            }
        }
        private static void OnPropertyChanged_AITodo(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3LineCommentor s) s.OnAITodoChanged(e);
        }
        /// <summary>
        /// Saves the box text under the old task's field, then loads the new task's field. For
        /// example, going from ModifyILProgram to GenerateILProgram writes the text to
        /// net.ModifyComment and then shows net.Comment.
        /// </summary>
        protected virtual void OnAITodoChanged(DependencyPropertyChangedEventArgs e)
        {
            var net = this.Net;
            // Without a net, nothing is saved or loaded, and the Comment text is left unchanged.
            if (net == null) return;

            if (e.OldValue is LLM_WhatCanIDo old_todo)
            {
                if (old_todo.E == Common.LLM.Gens.Enum_LLM_WhatCanIDo.ModifyILProgram) net.ModifyComment = this.Comment;
                else net.Comment = this.Comment;
            }
            if (e.NewValue is LLM_WhatCanIDo new_todo)
            {
                if (new_todo.E == Common.LLM.Gens.Enum_LLM_WhatCanIDo.ModifyILProgram) this.Comment = net.ModifyComment;
                else this.Comment = net.Comment;
            }
        }

        #endregion

        #region IsDeepThinking

        public static readonly DependencyProperty IsDeepThinkingProperty = DependencyProperty.Register(
            nameof(IsDeepThinking), typeof(bool), typeof(GXW3LineCommentor), new PropertyMetadata(false, OnPropertyChanged_IsDeepThinking));
        public bool IsDeepThinking
        {
            get
            {
                return (bool)GetValue(IsDeepThinkingProperty);
            }
            set
            {
                SetValue(IsDeepThinkingProperty, value);
            }
        }
        private static void OnPropertyChanged_IsDeepThinking(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3LineCommentor s) s.OnIsDeepThinkingChanged(e);
        }
        protected virtual void OnIsDeepThinkingChanged(DependencyPropertyChangedEventArgs e) { }

        #endregion

        #region IsAgent

        public static readonly DependencyProperty IsAgentProperty = DependencyProperty.Register(
            nameof(IsAgent), typeof(bool), typeof(GXW3LineCommentor), new PropertyMetadata(false, OnPropertyChanged_IsAgent));
        public bool IsAgent
        {
            get
            {
                return (bool)GetValue(IsAgentProperty);
            }
            set
            {
                SetValue(IsAgentProperty, value);
            }
        }
        private static void OnPropertyChanged_IsAgent(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3LineCommentor s) s.OnIsAgentChanged(e);
        }
        protected virtual void OnIsAgentChanged(DependencyPropertyChangedEventArgs e) { }

        #endregion

        protected void InitializeAITodoList()
        {
            // Keeps only three actions, GenerateILProgram, ModifyILProgram and
            // GenerateValueComments, in enum declaration order.
            var enums = ((Common.LLM.Gens.Enum_LLM_WhatCanIDo[])Enum.GetValues(typeof(Common.LLM.Gens.Enum_LLM_WhatCanIDo))).Cast<Common.LLM.Gens.Enum_LLM_WhatCanIDo>()
                .Where(_e => _e == Common.LLM.Gens.Enum_LLM_WhatCanIDo.GenerateILProgram || _e == Common.LLM.Gens.Enum_LLM_WhatCanIDo.ModifyILProgram || _e == Common.LLM.Gens.Enum_LLM_WhatCanIDo.GenerateValueComments);
            this.AITodoList = enums.Select(_e => new LLM_WhatCanIDo(_e)).ToList();
            // Selects the first entry. This fires OnAITodoChanged, which returns early if Net is
            // not set yet.
            this.AITodo = this.AITodoList[0];
        }

        /// <summary>
        /// Draws both icons from the main window's chat box. If that box cannot be reached, the
        /// flag stays false and the call is repeated the next time the control is shown.
        /// </summary>
        protected void InitializeDeepThinkingIcon()
        {
            var f = App.MW?.MainTab?.ChatsBox;
            if (f == null) return;
            //else

            this._handled_InitializeDeepThinkingIcons = true;
            UI_DeepThinking_Icon.Data = f.DrawIcon_DeepThinking();
            UI_Agent_Icon.Data = f.DrawIcon_Agent();
            return;
        }

        public void ShowAIGenerationWidgets()
        {
            // Expands the AI section so its controls are visible.
            this.EP_AI.IsExpanded = true;
        }

        public object Title
        {
            get
            {
                return App.LS["Dialog.GXWorks3.LineCommentor"];
            }
        }

        /// <summary>
        /// Yes is raised by BN_Yes and also after an AI request is started; No is raised only by
        /// BN_No.
        /// </summary>
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            var yes = this.Yes;
            if (yes != null) yes(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            var no = this.No;
            if (no != null) no(this, e);
        }

        /// <summary>
        /// Builds an AI request for the current net. It returns early when there is no chat core,
        /// no task or no net.
        /// </summary>
        private void UI_AI_Click(object sender, RoutedEventArgs e)
        {
            var c = App.MC.GetAIChats() as LLM_ChatsCore;
            if (c == null) return;
            //else

            var todo = this.AITodo;
            if (todo == null) return;
            //else

            var net = this.Net;
            if (net == null) return;
            //else

            switch (todo.E)
            {
                case Common.LLM.Gens.Enum_LLM_WhatCanIDo.GenerateILProgram: { if (net != null) { todo = new LLM_GenerateILProgram(net); } } break;
                case Common.LLM.Gens.Enum_LLM_WhatCanIDo.ModifyILProgram: { if (net != null) { todo = new LLM_ModifyILProgram(net); } } break;
                case Common.LLM.Gens.Enum_LLM_WhatCanIDo.GenerateValueComments: { if (net != null) { todo = new LLM_GenerateValueComments(net); } } break;
            }
            // Runs once the ladder's convert sync has finished, or at once when the net has no
            // parent ladder. It gathers earlier QA history for the net and task, then moves to the
            // UI thread to send the request.
            Action after_stl_updated = () =>
            {
                var qa_histories = default(List<ILLM_ChatsQA>);
                if (net != null)
                {
                    var his = c.CreateAssistantQA(net, todo);
                    // qa_histories stays null when CreateAssistantQA returns null.
                    if (his != null)
                    {
                        qa_histories = new List<ILLM_ChatsQA>();
                        qa_histories.AddRange(his);
                    }
                }
                App.MW.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    // この操作はディスパッチャーを使用してWindowスレッドで行う
                    var comment = default(string);
                    // Value-comment generation sends a fixed resource prompt instead of the typed
                    // comment.
                    if (todo is LLM_GenerateValueComments)
                    {
                        comment = Common.Properties.Resources.LLM_GenerateValueComments_2;
                    }
                    else comment = this.Comment;
                    // Agent mode runs only for program generation; any other task shows a notice
                    // and sends nothing.
                    if (this.IsAgent)
                    {
                        if (todo is LLM_GenerateILProgram)
                        {
                            // エージェントも生成する場合
                            var ag = App.MC.GetAIAgent();
                            App.MC.RunAgent(c, ag, comment, todo);
                        }
                        else
                        {
                            App.MW.ShowUnder(Common.Properties.Resources.LLM_AgentOnlySupportedGenerateProgram);
                        }
                    }
                    else
                    {
                        App.MC.QA(c, comment, todo, this.IsDeepThinking, qa_histories);
                    }
                    // The chat tab is shown in every branch, including the unsupported-agent
                    // notice.
                    App.MW.MainTab.Item_Show(c);
                }));
            };
            // Queues a convert task on the net's ladder; the callback runs as that task's end
            // action, so history is gathered after the conversion.
            if (net?.Parent != null)
            {
                var task = new Core.Programs.Syncs.ProgramSyncTask(Enum_IProgramSyncTask.Convert)
                {
                    Lad = net.Parent,
                    Progress = null,
                    EndAction = new AfterSTLUpdated(after_stl_updated)
                };
                App.MC.Pss.Add(task);
            }
            else
            {
                after_stl_updated();
            }
            // Raises Yes without waiting, because the UI-thread part of the request is queued
            // through BeginInvoke and runs later.
            Yes?.Invoke(this, e);
        }

        private void BN_Agent_Config_Click(object sender, RoutedEventArgs e)
        {
            var ag = App.MC.GetAIAgent();
            // Does nothing when no agent is available.
            if (ag == null) return;
            else ag.Config();
        }

        /// <summary>
        /// Wraps a plain Action as the sync task's end callback and ignores the task argument.
        /// </summary>
        private class AfterSTLUpdated : IProgramSyncAction
        {
            private Action next;
            public AfterSTLUpdated(Action _next) { this.next = _next; }
            void IProgramSyncAction.Invoke(IProgramSyncTask task)
            {
                var n = this.next;
                if (n != null) n();
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Each time the control becomes visible, it draws the icons if not done yet, puts the
            // caret after any existing comment text, and focuses the text box.
            if (e.Property == UserControl.IsVisibleProperty)
            {
                if (this.IsVisible)
                {
                    if (!this._handled_InitializeDeepThinkingIcons) InitializeDeepThinkingIcon();
                    if (!string.IsNullOrEmpty(this.Comment)) TX_Comment.CaretIndex = Comment.Length;

                    System.Windows.Input.Keyboard.Focus(this.TX_Comment);
                }
            }
        }
    }
}
