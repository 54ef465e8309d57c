/*
 * Hosts a dialog for editing a function's document comment and asking an AI to generate it. Its
 * state lives in dependency properties: the bound function, the available AI commands with the
 * selected one, and deep-thinking and agent toggles. Setting the function creates its document if
 * it lacks one. The AI command list and the toggle icons are loaded lazily when the control first
 * becomes visible, and each load is retried on later showings until it succeeds once. Buttons
 * raise Yes, No or AIGen for the host to act on.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.LLM.Gens;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.FuncBlocks
{
    /// <summary>
    /// AIGen:
    /// 函数注释编辑对话框。
    /// 可请求AI生成函数注释。
    /// </summary>
    public partial class FuncBlockAIGenDialog : UserControl, IDialog
    {
        /// <summary>
        /// Changing Func runs OnFuncChanged, which makes sure the function has a document for the
        /// editor to bind to.
        /// </summary>
        public static DependencyProperty FuncProperty = DependencyProperty.Register(nameof(Func),
            typeof(IFunc), typeof(FuncBlockAIGenDialog),
            new PropertyMetadata(null, OnPropertyChanged_Func));

        /// <summary>
        /// The default empty array is a single instance shared by every dialog until AITodoList is
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty AITodoListProperty = DependencyProperty.Register(nameof(AITodoList),
            typeof(IList<ILLM_WhatCanIDo>), typeof(FuncBlockAIGenDialog),
            new PropertyMetadata(new ILLM_WhatCanIDo[] { }, OnPropertyChanged_AITodoList));

        public static readonly DependencyProperty AITodoProperty = DependencyProperty.Register(nameof(AITodo),
            typeof(ILLM_WhatCanIDo), typeof(FuncBlockAIGenDialog),
            new PropertyMetadata(null, OnPropertyChanged_AITodo));

        public static readonly DependencyProperty IsDeepThinkingProperty = DependencyProperty.Register(nameof(IsDeepThinking),
            typeof(bool), typeof(FuncBlockAIGenDialog),
            new PropertyMetadata(false, OnPropertyChanged_IsDeepThinking));

        public static readonly DependencyProperty IsAgentProperty = DependencyProperty.Register(nameof(IsAgent),
            typeof(bool), typeof(FuncBlockAIGenDialog),
            new PropertyMetadata(false, OnPropertyChanged_IsAgent));

        /// <summary>
        /// Set only once the AI chat core was found, so a failed attempt is retried the next time
        /// the control becomes visible.
        /// </summary>
        private bool _handled_InitializeAITodoList;
        /// <summary>
        /// Set only once the main window's chat box was found, with the same retry on later
        /// showings.
        /// </summary>
        private bool _handled_InitializeDeepThinkingIcons;

        public FuncBlockAIGenDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 当前绑定的函数项。
        /// </summary>
        public IFunc Func
        {
            get { return (IFunc)GetValue(FuncProperty); }
            set { SetValue(FuncProperty, value); }
        }
        private static void OnPropertyChanged_Func(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FuncBlockAIGenDialog s)
                s.OnFuncChanged(e);
        }
        protected virtual void OnFuncChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Func == null)
                return;

            // A null Func leaves everything unchanged; otherwise a missing document is created so
            // the editor always has one to show.
            if (Func.Document == null)
                Func.CreateDoxygenDocument();
        }

        /// <summary>
        /// 当前可用的所有AI命令类型。
        /// </summary>
        public IList<ILLM_WhatCanIDo> AITodoList
        {
            get { return (IList<ILLM_WhatCanIDo>)GetValue(AITodoListProperty); }
            set { SetValue(AITodoListProperty, value); }
        }
        private static void OnPropertyChanged_AITodoList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FuncBlockAIGenDialog s)
                s.OnAITodoListChanged(e);
        }
        /// <summary>
        /// This hook and the other empty On...Changed hooks below are virtual extension points; the
        /// base class does nothing on these changes.
        /// </summary>
        protected virtual void OnAITodoListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 当前使用的AI命令类型。
        /// </summary>
        public ILLM_WhatCanIDo AITodo
        {
            get { return (ILLM_WhatCanIDo)GetValue(AITodoProperty); }
            set { SetValue(AITodoProperty, value); }
        }
        private static void OnPropertyChanged_AITodo(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FuncBlockAIGenDialog s)
                s.OnAITodoChanged(e);
        }
        protected virtual void OnAITodoChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 深度思考开关。
        /// </summary>
        public bool IsDeepThinking
        {
            get { return (bool)GetValue(IsDeepThinkingProperty); }
            set { SetValue(IsDeepThinkingProperty, value); }
        }
        private static void OnPropertyChanged_IsDeepThinking(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FuncBlockAIGenDialog s)
                s.OnIsDeepThinkingChanged(e);
        }
        protected virtual void OnIsDeepThinkingChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// AI智能体开关。
        /// </summary>
        public bool IsAgent
        {
            get { return (bool)GetValue(IsAgentProperty); }
            set { SetValue(IsAgentProperty, value); }
        }
        private static void OnPropertyChanged_IsAgent(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FuncBlockAIGenDialog s)
                s.OnIsAgentChanged(e);
        }
        protected virtual void OnIsAgentChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public object Title => Common.Properties.Resources.DoxygenDocumentEditor;

        /// <summary>
        /// Returns without setting the flag when the main controller has no chat core, so
        /// initialization waits for a later showing.
        /// </summary>
        protected void InitializeAITodoList()
        {
            ILLM_ChatsCore box = App.MC.GetAIChats();
            if (box == null)
                return;

            _handled_InitializeAITodoList = true;

            // ToList copies the commands, so the property holds a list that later changes in the
            // core's sequence do not affect.
            AITodoList = box.GetAITodos_OnCProgram().ToList();

            // The list must hold at least one command: on an empty list this index throws
            // ArgumentOutOfRangeException after the flag is already set, so no retry follows.
            AITodo = AITodoList[0];
        }

        /// <summary>
        /// If the main window, its main tab or its chat box is null, the method returns without
        /// setting the flag, so a later showing retries.
        /// </summary>
        protected void InitializeDeepThinkingIcon()
        {
            ILLM_ChatsBox chats = App.MW?.MainTab?.ChatsBox;
            if (chats == null)
                return;

            _handled_InitializeDeepThinkingIcons = true;

            UI_DeepThinking_Icon.Data = chats.DrawIcon_DeepThinking();
            UI_Agent_Icon.Data = chats.DrawIcon_Agent();
        }

        /// <summary>
        /// 当命令中请求AI生成函数注释时触发。
        /// </summary>
        public event RoutedEventHandler? AIGen;
        /// <summary>
        /// 当按下确定按钮或命令完成生成后触发。
        /// </summary>
        public event RoutedEventHandler? Yes;
        /// <summary>
        /// 当按下否定按钮时触发。
        /// </summary>
        public event RoutedEventHandler? No;

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        /// <summary>
        /// Yes subscribers run before AIGen subscribers, so the host handles the confirmation first
        /// and then the generation request.
        /// </summary>
        private void UI_AI_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
            AIGen?.Invoke(this, e);
        }
        /// <summary>
        /// Opens the AI agent's configuration when the main controller supplies an agent; otherwise
        /// nothing happens.
        /// </summary>
        private void BN_Agent_Config_Click(object sender, RoutedEventArgs e)
        {
            App.MC.GetAIAgent()?.Config();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Initialization waits for IsVisible to turn true because the chat core or the main
            // window may still be null earlier; each step runs again on every showing until it has
            // succeeded once.
            if (e.Property == IsVisibleProperty && IsVisible)
            {
                if (!_handled_InitializeAITodoList)
                    InitializeAITodoList();
                if (!_handled_InitializeDeepThinkingIcons)
                    InitializeDeepThinkingIcon();
            }
        }
    }
}
