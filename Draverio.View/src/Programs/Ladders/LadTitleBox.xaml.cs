/*
 * Provides a WPF control that floats on an editor canvas over a ladder or ladder network and holds
 * the text that is sent to the chat model. The text box is tied to the data context. When the data
 * context or the chosen task changes, the current text is written back to the old object's Comment
 * or ModifyComment, and the matching field is loaded from the new object. Position follows Target,
 * clamped inside the parent, and width follows the data context's ActualWidth through its
 * PropertyChanged event. Clicking the AI button builds a task object for the network, may first
 * queue a conversion sync task for the whole ladder, and then runs either the agent or a
 * question-answer call on the main window's dispatcher.
 */
using Draverio.View.Mains.LLM;
using System;
using Draverio.Common.Programs.Ladders;
using Draverio.LLM.Gens;
using Draverio.MarkDown;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Draverio.Common.LLM.Gens;
using Draverio.Common;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.Syncs;
using Draverio.Common.LLM.Agents;
using Draverio.Core.Programs.Syncs;
using Draverio.Common.Programs;
using Draverio.Common.Properties;

namespace Draverio.View.Programs.Ladders
{
    /// <summary>
    /// LadTitleBox.xaml 的交互逻辑
    /// </summary>
    public partial class LadTitleBox : UserControl
    {
        
        /// <summary>
        /// InitializeComponent must run first, because InitializeDeepThinkingIcon writes to the
        /// named icon elements it creates. InitializeAITodoList also selects the first task, which
        /// fires OnAITodoChanged while DataContext is still null, so no text is saved or loaded at
        /// that point.
        /// </summary>
        public LadTitleBox()
        {
            this.InitializeComponent();
            this.InitializeAITodoList();
            this.InitializeDeepThinkingIcon();
        }

        #region View

        /// <summary>
        /// 在编辑器中的坐标
        /// </summary>
        public Point Target
        {
            get
            {
                return (Point)GetValue(TargetProperty);
            }
            set
            {
                SetValue(TargetProperty, value);
            }
        }
        /// <summary>
        /// Static callback required by the registration; it forwards to the virtual instance
        /// handler so a subclass can override the reaction. The other properties follow the same
        /// pattern.
        /// </summary>
        private static void OnPropertyChanged_Target(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadTitleBox v)
                v.OnTargetChanged(e);
        }
        protected virtual void OnTargetChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UpdateLocation();
        }
        /// <summary>
        /// Defaults to (0,0). Every change re-runs UpdateLocation, so the control's Canvas position
        /// is clamped again each time the target moves.
        /// </summary>
        public static readonly DependencyProperty TargetProperty = DependencyProperty.Register(
            nameof(Target), typeof(Point), typeof(LadTitleBox), new PropertyMetadata(new Point(0.0, 0.0), OnPropertyChanged_Target));

        #endregion

        #region AI

        /// <summary>
        /// 可能性列表
        /// </summary>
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
        }
        private static void OnPropertyChanged_AITodoList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadTitleBox v)
                v.OnAITodoListChanged(e);
        }
        protected virtual void OnAITodoListChanged(DependencyPropertyChangedEventArgs e)
        {
            ;
        }
        /// <summary>
        /// The default is an empty array held in the metadata. The constructor replaces it with a
        /// new list before AITodoList[0] is read.
        /// </summary>
        public static readonly DependencyProperty AITodoListProperty = DependencyProperty.Register(
            nameof(AITodoList), typeof(IList<LLM_WhatCanIDo>), typeof(LadTitleBox), new PropertyMetadata(new LLM_WhatCanIDo[] {}, OnPropertyChanged_AITodoList));
        
        /// <summary>
        /// 可能性
        /// </summary>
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
            if (d is LadTitleBox v)
                v.OnAITodoChanged(e);
        }
        /// <summary>
        /// Switching the task first saves the box text into the field of the old task, then loads
        /// the field of the new task. Reversing the order would lose the unsaved edit.
        /// ModifyILProgram keeps its own text (ModifyComment); every other task shares Comment. If the data context
        /// is neither a ladder nor a network, nothing is saved and the box keeps its text.
        /// </summary>
        protected virtual void OnAITodoChanged(DependencyPropertyChangedEventArgs e)
        {
            // Both casts are tried independently. If the data context implements both interfaces,
            // both objects are written, and the text box ends with the network's text because that
            // assignment runs last.
            ILad _lad_old = this.DataContext as ILad;
            ILadNet _net_old = this.DataContext as ILadNet;
            // oldvalue
            if (e.OldValue is LLM_WhatCanIDo _w_old)
            {
                // OldValue is null on the first assignment, because the registered default is
                // null, so nothing is saved then.
                if (_w_old.E == Enum_LLM_WhatCanIDo.ModifyILProgram)
                {
                    if (_lad_old is not null)
                        _lad_old.ModifyComment = this.UI_TextBox.Text;
                    if (_net_old is not null)
                        _net_old.ModifyComment = this.UI_TextBox.Text;
                }
                else
                {
                    if (_lad_old is not null)
                        _lad_old.Comment = this.UI_TextBox.Text;
                    if (_net_old is not null)
                        _net_old.Comment = this.UI_TextBox.Text;
                }
            }
            // newvalue
            if (e.NewValue is LLM_WhatCanIDo _w_new)
            {
                if (_w_new.E == Enum_LLM_WhatCanIDo.ModifyILProgram)
                {
                    if (_lad_old is not null)
                        this.UI_TextBox.Text = _lad_old.ModifyComment;
                    if (_net_old is not null)
                        this.UI_TextBox.Text = _net_old.ModifyComment;
                }
                else
                {
                    if (_lad_old is not null)
                        this.UI_TextBox.Text = _lad_old.Comment;
                    if (_net_old is not null)
                        this.UI_TextBox.Text = _net_old.Comment;
                }
            }
        }
        /// <summary>
        /// The default is null, so the first selection made in InitializeAITodoList only loads and
        /// never saves.
        /// </summary>
        public static readonly DependencyProperty AITodoProperty = DependencyProperty.Register(
            nameof(AITodo), typeof(LLM_WhatCanIDo), typeof(LadTitleBox), new PropertyMetadata(null, OnPropertyChanged_AITodo));

        /// <summary>
        /// 深度思考
        /// </summary>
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
            if (d is LadTitleBox v)
                v.OnIsDeepThinkingChanged(e);
        }
        protected virtual void OnIsDeepThinkingChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        /// <summary>
        /// The change hook does nothing; the value is only read when the AI button is clicked, to
        /// pick deep thinking for the question-answer call.
        /// </summary>
        public static readonly DependencyProperty IsDeepThinkingProperty = DependencyProperty.Register(
            nameof(IsDeepThinking), typeof(bool), typeof(LadTitleBox), new PropertyMetadata(false, OnPropertyChanged_IsDeepThinking));

        /// <summary>
        /// 智能体模式
        /// </summary>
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
            if (d is LadTitleBox v)
                v.OnIsAgentChanged(e);
        }
        protected virtual void OnIsAgentChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        /// <summary>
        /// Read only in UI_AI_Click, where true routes the request to the agent instead of the
        /// question-answer call.
        /// </summary>
        public static readonly DependencyProperty IsAgentProperty = DependencyProperty.Register(
            nameof(IsAgent), typeof(bool), typeof(LadTitleBox), new PropertyMetadata(false, OnPropertyChanged_IsAgent));

        #endregion

        #region Initiailze

        protected void InitializeAITodoList()
        {
            // Keeps three enum values, in the order Enum.GetValues returns them (by underlying
            // value), and wraps each in a new LLM_WhatCanIDo. Because the three values are named
            // in the filter, the list is never empty.
            this.AITodoList = Enum.GetValues(typeof(Enum_LLM_WhatCanIDo))
                .Cast<Enum_LLM_WhatCanIDo>()
                .Where(_e => _e switch
                {
                    Enum_LLM_WhatCanIDo.GenerateILProgram => true,
                    Enum_LLM_WhatCanIDo.ModifyILProgram => true,
                    Enum_LLM_WhatCanIDo.GenerateValueComments => true,
                    _ => false,
                })
                .Select(_e => new LLM_WhatCanIDo(_e))
                .ToList();
            // Selecting the first entry fires OnAITodoChanged with a null old value.
            this.AITodo = AITodoList[0];
        }
        protected void InitializeDeepThinkingIcon()
        {
            this.UI_DeepThinking_Icon.Data = LLM_ChatsInput.DrawIcon_DeepThinking();
            this.UI_Agent_Icon.Data = LLM_ChatsInput.DrawIcon_Agent();
        }

        #endregion

        #region Update

        /// <summary>
        /// 更新坐标
        /// </summary>
        protected void UpdateLocation()
        {
            // Example: parent width 800, control width 300, Target.X 600 gives Min(600, 500) =
            // 500, and Target.X −20 gives 0. Max is applied before Min, so a control wider than
            // its parent ends at a negative offset.
            double _x = this.Target.X;
            double _y = this.Target.Y;
            // Without a FrameworkElement parent, Target is used unclamped.
            if (this.Parent is FrameworkElement _parent)
            {
                _x = Math.Max(_x, 0);
                _x = Math.Min(_x, _parent.ActualWidth - this.ActualWidth);
                _y = Math.Max(_y, 0);
                _y = Math.Min(_y, _parent.ActualHeight - this.ActualHeight);
            }
            // These attached properties only position the control when its parent is a Canvas.
            Canvas.SetLeft(this, _x);
            Canvas.SetTop(this, _y);
        }
        /// <summary>
        /// 更新尺寸
        /// </summary>
        protected void UpdateSize()
        {
            // An ILad data context wins; the ILadNet branch runs only when the context is not an
            // ILad. Any other context leaves Width unchanged.
            if (this.DataContext is ILad _lad)
            {
                this.Width = _lad.ActualWidth;
            }
            else if (this.DataContext is ILadNet _net)
            {
                this.Width = _net.ActualWidth;
            }
            if (this.Parent is FrameworkElement _parent)
            {
                // Example: parent height 600 and Target.Y 100 give MaxHeight 600 − 100 − 32 = 468.
                // Near the bottom edge, the result is floored at 16.
                this.MaxHeight = Math.Max(16, _parent.ActualHeight - this.Target.Y - 32);
            }
        }

        #endregion

        #region Event

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Before the data context switches, the current text is saved into the old object,
            // using the field chosen by the current AITodo, and the old object's handler is
            // removed. The new object is then subscribed and its text is loaded.
            if (e.Property == DataContextProperty)
            {
                if (e.OldValue is ILad _lad_old)
                {
                    if (this.AITodo?.E == Enum_LLM_WhatCanIDo.ModifyILProgram)
                    {
                        _lad_old.ModifyComment = this.UI_TextBox.Text;
                    }
                    else
                    {
                        _lad_old.Comment = this.UI_TextBox.Text;
                    }
                    // Removing the handler stops a detached ladder from calling UpdateSize on this
                    // control when its width changes.
                    _lad_old.PropertyChanged -= this.OnLadPropertyChanged;
                }
                if (e.OldValue is ILadNet _net_old)
                {
                    if (this.AITodo?.E == Enum_LLM_WhatCanIDo.ModifyILProgram)
                    {
                        _net_old.ModifyComment = this.UI_TextBox.Text;
                    }
                    else
                    {
                        _net_old.Comment = this.UI_TextBox.Text;
                    }
                    _net_old.PropertyChanged -= this.OnNetPropertyChanged;
                }
                if (e.NewValue is ILad _lad_new)
                {
                    _lad_new.PropertyChanged += this.OnLadPropertyChanged;
                    if (this.AITodo?.E == Enum_LLM_WhatCanIDo.ModifyILProgram)
                    {
                        this.UI_TextBox.Text = _lad_new.ModifyComment;
                    }
                    else
                    {
                        this.UI_TextBox.Text = _lad_new.Comment;
                    }
                }
                if (e.NewValue is ILadNet _net_new)
                {
                    _net_new.PropertyChanged += this.OnNetPropertyChanged;
                    if (this.AITodo?.E == Enum_LLM_WhatCanIDo.ModifyILProgram)
                    {
                        this.UI_TextBox.Text = _net_new.ModifyComment;
                    }
                    else
                    {
                        this.UI_TextBox.Text = _net_new.Comment;
                    }
                }
                // Width is refreshed at once, because no ActualWidth notification comes from the
                // new object until its width changes.
                this.UpdateSize();
            }
            if (e.Property == IsVisibleProperty)
            {
                // This acts only on a false-to-true transition. Focus goes to the text box with
                // everything selected, so typing replaces the previous request.
                if (!(bool)e.OldValue && (bool)e.NewValue)
                {
                    Keyboard.Focus(this.UI_TextBox);
                    this.UI_TextBox.SelectAll();
                }
            }
        }
        /// <summary>
        /// The clamp bounds in UpdateLocation depend on the control's own size, so the position is
        /// recomputed whenever the size changes.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            this.UpdateLocation();
        }
        private void OnLadPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only ActualWidth changes matter. Dispatcher.Invoke runs UpdateSize on the control's
            // thread and blocks the caller until it finishes, so the event can be raised from
            // another thread.
            if (e.PropertyName.Equals(nameof(ILad.ActualWidth)))
            {
                this.Dispatcher.Invoke(() =>
                {
                    this.UpdateSize();
                });
            }
        }
        private void OnNetPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(ILadNet.ActualWidth)))
            {
                this.Dispatcher.Invoke(() =>
                {
                    this.UpdateSize();
                });
            }
        }
        /// <summary>
        /// Returns silently when there is no chat core or no selected task. A ladder data context
        /// is reduced to its first network.
        /// </summary>
        private void UI_AI_Click(object sender, RoutedEventArgs e)
        {
            // chats
            LLM_ChatsCore _core = App.MC.GetAIChats() as LLM_ChatsCore;
            if (_core is null)
                return;
            // checkit
            LLM_WhatCanIDo _w = this.AITodo;
            if (_w is null)
                return;
            // ladnet
            ILadNet _net = null;
            if (this.DataContext is ILadNet _net_data)
            {
                _net = _net_data;
            }
            else if (this.DataContext is ILad _lad_data)
            {
                // Index 0 selects the ladder's first network; the request then works on that
                // network.
                _net = _lad_data[0];
            }
            // window
            if (_core.IsRealTimeGenerated && _net is not null && !_net.IsEmpty())
            {
                if (App.MW.ShowYesNo(Draverio.Common.Properties.Resources.LLM_ItWillModifyTheWholeProgram) != Enum_MessageBoxResult.Yes)
                    return;
            }
            // 准备工作
            // ladnet
            if (_net is not null)
            {
                // Replaces the generic selection with a task object bound to the network, of the
                // same kind. Any other enum value keeps the selected object unchanged.
                switch (_w.E)
                {
                    case Enum_LLM_WhatCanIDo.GenerateILProgram:
                        {
                            LLM_GenerateILProgram _w_new = new LLM_GenerateILProgram(_net);
                            _w = _w_new;
                            break;
                        }
                    case Enum_LLM_WhatCanIDo.ModifyILProgram:
                        {
                            LLM_ModifyILProgram _w_new = new LLM_ModifyILProgram(_net);
                            _w = _w_new;
                            break;
                        }
                    case Enum_LLM_WhatCanIDo.GenerateValueComments:
                        {
                            LLM_GenerateValueComments _w_new = new LLM_GenerateValueComments(_net);
                            _w = _w_new;
                            break;
                        }
                }
            }
            // Gathers earlier question-answer pairs for the network into a new list, which stays
            // null when there is no network or CreateAssistantQA returns null. The dispatch to the
            // main window's dispatcher lets this action run from a sync task's end action.
            Action _task_after = () =>
            {
                // 准备工作
                List<ILLM_ChatsQA> _qas = null;
                if (_net is not null)
                {
                    List<ILLM_ChatsQA> _qas0 = _core.CreateAssistantQA(_net, _w);
                    if (_qas0 is not null)
                    {
                        _qas = new List<ILLM_ChatsQA>();
                        _qas.AddRange(_qas0);
                    }
                }
                // generate
                App.MW.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    // 准备工作
                    string _text = null;
                    // GenerateValueComments
                    if (_w is LLM_GenerateValueComments)
                    {
                        // Value-comment generation sends a fixed resource prompt instead of the
                        // text typed in the box.
                        _text = Draverio.Common.Properties.Resources.LLM_GenerateValueComments_2;
                    }
                    else
                    {
                        _text = this.UI_TextBox.Text;
                    }
                    // gens
                    if (this.IsAgent)
                    {
                        // Agent mode accepts only program generation; any other task shows a
                        // notice instead. The chat tab is still shown afterwards.
                        if (_w is LLM_GenerateILProgram)
                        {
                            ILLM_Agent _agent = App.MC.GetAIAgent();
                            App.MC.RunAgent(_core, _agent, _text, _w);
                        }
                        else
                        {
                            App.MW.ShowUnder(Draverio.Common.Properties.Resources.LLM_AgentOnlySupportedGenerateProgram);
                        }
                    }
                    else
                    {
                        App.MC.QA(_core, _text, _w, this.IsDeepThinking, _qas);
                    }
                    App.MW.MainTab.Item_Show(_core);
                }));
            };
            // When the network belongs to a ladder, a Convert sync task for that ladder is queued,
            // and the request runs from its EndAction after conversion. A network without a
            // parent, or no network at all, runs the request immediately on the current thread.
            if (_net?.Parent is not null)
            {
                // after task of new st
                AfterSTLUpdated _new = new AfterSTLUpdated(_task_after);
                // syncstl
                ProgramSyncTask _task = new ProgramSyncTask(Enum_IProgramSyncTask.Convert);
                _task.Lad = _net.Parent;
                _task.Progress = null;
                _task.EndAction = _new;
                App.MC.Pss.Add(_task);
            }
            else
            {
                _task_after.Invoke();
            }
        }
        /// <summary>
        /// Adapts a plain Action to the sync task's end-action interface. The task argument is
        /// ignored.
        /// </summary>
        private class AfterSTLUpdated : IProgramSyncAction
        {
            public AfterSTLUpdated(Action _next) { next = _next; }

            void IProgramSyncAction.Invoke(IProgramSyncTask task)
            {
                this.next?.Invoke();
            }
            private Action next;

        }
        /// <summary>
        /// Opens the agent's own configuration when an agent is available; otherwise it does
        /// nothing.
        /// </summary>
        private void BN_Agent_Config_Click(object sender, RoutedEventArgs e)
        {
            ILLM_Agent _agent = App.MC.GetAIAgent();
            _agent?.Config();
        }
        #endregion
    }
}
