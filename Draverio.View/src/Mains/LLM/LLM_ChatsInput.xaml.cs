/*
 * A WPF chat input control that loads its XAML, offers a single answer-text task and draws a
 * vector icon for the deep-thinking toggle. Four dependency properties hold the input state:
 * Question, AITodoList, AITodo and IsDeepThinking. Each property's static change callback forwards
 * to an empty protected virtual hook that subclasses can override. Clicking the ask button takes
 * up to the last five entries of the current chat session and hands them to App.MC.QA, together
 * with the question, the selected task and the deep-thinking flag. Expanding, collapsing or
 * resizing the control sets the header grid's size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using Draverio.Common;
using Draverio.Common.LLM.Gens;
using Draverio.LLM.Gens;
using Draverio.MarkDown.Core;

namespace Draverio.View.Mains.LLM
{
    /// <summary>
    /// 大语言模型聊天输入窗体
    /// </summary>
    public partial class LLM_ChatsInput : UserControl
    {
        #region P 初始化

        /// <summary>
        /// 初始化
        /// </summary>
        public LLM_ChatsInput()
        {
            // InitializeComponent must run first, because InitializeDeepThinkingIcon writes to
            // UI_DeepThinking_Icon, a XAML-named element that is only assigned when the XAML is
            // loaded.
            InitializeComponent();

            // Sets local values for AITodoList and AITodo, replacing the registered defaults (an
            // empty array and null).
            InitializeAITodoList();
            InitializeDeepThinkingIcon();
        }

        /// <summary>
        /// 初始化 Todo 清单
        /// </summary>
        protected void InitializeAITodoList()
        {
            // Only AnswerText passes the filter, so the list holds exactly one entry.
            AITodoList = Enum.GetValues(typeof(Enum_LLM_WhatCanIDo)).
                Cast<Enum_LLM_WhatCanIDo>().
                Where(_e => _e == Enum_LLM_WhatCanIDo.AnswerText).
                Select(_e => new LLM_WhatCanIDo(_e)).
                ToList();
            // The first and only entry becomes the selected task; an empty list here would make
            // the indexer throw.
            AITodo = AITodoList[0];
        }

        /// <summary>
        /// Assigns the geometry from DrawIcon_DeepThinking to the named icon path; it relies on
        /// InitializeComponent having already run.
        /// </summary>
        protected void InitializeDeepThinkingIcon()
        {
            UI_DeepThinking_Icon.Data = DrawIcon_DeepThinking();
        }

        /// <summary>
        /// 绘制思考图标
        /// </summary>
        /// <returns></returns>
        public static Geometry DrawIcon_DeepThinking()
        {
            // Builds five closed, unfilled figures on a 20-by-20 grid: two crossed ellipses and
            // three small circles. Each figure is made from two large arcs that share the same
            // pair of endpoints.
            StreamGeometry _id = new StreamGeometry();
            // Closing the context at the end of the using block commits the figures to _id, so the
            // geometry is returned only after the block ends.
            using (StreamGeometryContext _c = _id.Open())
            {
                // isFilled is false and isClosed is true, so the figure shows only as a stroked
                // outline. The two arcs, from (2,2) to (18,18) and back, trace an ellipse tilted
                // 45 degrees along the main diagonal.
                _c.BeginFigure(new Point(2, 2), false, true);
                _c.ArcTo(new Point(18, 18), new Size(8, 4), 45, true, SweepDirection.Counterclockwise, true, true);
                _c.ArcTo(new Point(2, 2), new Size(8, 4), 45, true, SweepDirection.Counterclockwise, true, true);

                // This figure mirrors the first across x = 10, using -45 degrees, so it runs from
                // the top-right corner to the bottom-left corner and crosses the first ellipse.
                _c.BeginFigure(new Point(18, 2), false, true);
                _c.ArcTo(new Point(2, 18), new Size(8, 4), -45, true, SweepDirection.Counterclockwise, true, true);
                _c.ArcTo(new Point(18, 2), new Size(8, 4), -45, true, SweepDirection.Counterclockwise, true, true);

                // These are small circles of radius 1.5, each split into two half arcs between
                // points 3 units apart vertically. For example, y = 5.5 and y = 8.5 give a circle
                // centred at (10,7); the next two circles are centred at (7,13) and (13,13).
                _c.BeginFigure(new Point(10, 5.5), false, true);
                _c.ArcTo(new Point(10, 8.5), new Size(1.5, 1.5), 0, true, SweepDirection.Counterclockwise, true, true);
                _c.ArcTo(new Point(10, 5.5), new Size(1.5, 1.5), 0, true, SweepDirection.Counterclockwise, true, true);

                _c.BeginFigure(new Point(7, 11.5), false, true);
                _c.ArcTo(new Point(7, 14.5), new Size(1.5, 1.5), 0, true, SweepDirection.Counterclockwise, true, true);
                _c.ArcTo(new Point(7, 11.5), new Size(1.5, 1.5), 0, true, SweepDirection.Counterclockwise, true, true);

                _c.BeginFigure(new Point(13, 11.5), false, true);
                _c.ArcTo(new Point(13, 14.5), new Size(1.5, 1.5), 0, true, SweepDirection.Counterclockwise, true, true);
                _c.ArcTo(new Point(13, 11.5), new Size(1.5, 1.5), 0, true, SweepDirection.Counterclockwise, true, true);
            }
            return _id;
        }

        /// <summary>
        /// 生成 Agent 图标
        /// </summary>
        /// <returns></returns>
        public static Geometry DrawIcon_Agent()
        {
            // The first figure is a filled, closed frame about 2 units thick from (2,2) to
            // (18,18), with three rounded corners. Its top-right is cut away: the outline steps in
            // at (12,4) and comes back out at (16,8), leaving room for the arrow.
            StreamGeometry _id = new StreamGeometry();
            using (StreamGeometryContext _c = _id.Open())
            {
                _c.BeginFigure(new Point(4, 2), true, true);
                _c.LineTo(new Point(10, 2), true, true);
                _c.LineTo(new Point(12, 4), true, true);
                _c.LineTo(new Point(4, 4), true, true);
                _c.LineTo(new Point(4, 16), true, true);
                _c.LineTo(new Point(16, 16), true, true);
                _c.LineTo(new Point(16, 8), true, true);
                _c.LineTo(new Point(18, 10), true, true);
                _c.LineTo(new Point(18, 16), true, true);
                _c.ArcTo(new Point(16, 18), new Size(4, 4), 0, false, SweepDirection.Clockwise, true, true);
                _c.LineTo(new Point(4, 18), true, true);
                _c.ArcTo(new Point(2, 16), new Size(4, 4), 0, false, SweepDirection.Clockwise, true, true);
                _c.LineTo(new Point(2, 4), true, true);
                _c.ArcTo(new Point(4, 2), new Size(4, 4), 0, false, SweepDirection.Clockwise, true, true);

                // The second figure is open and unfilled. It is a check stroke from (8,12) down to
                // (10,14) and up to (17,7), followed by an arrowhead outline through (20,10),
                // (20,0), (10,0) and (13,3) that points to the top-right corner.
                _c.BeginFigure(new Point(8, 12), true, false);
                _c.LineTo(new Point(10, 14), true, false);
                _c.LineTo(new Point(17, 7), true, false);
                _c.LineTo(new Point(20, 10), true, false);
                _c.LineTo(new Point(20, 0), true, false);
                _c.LineTo(new Point(10, 0), true, false);
                _c.LineTo(new Point(13, 3), true, false);
            }
            return _id;
        }

        #endregion

        #region P 视图绑定
        #region [string] - 询问内容 - Question

        /// <summary>
        /// 依赖属性 - 询问内容 - Question
        /// </summary>
        public static readonly DependencyProperty QuestionProperty =
            DependencyProperty.Register(
                nameof(Question),
                typeof(string),
                typeof(LLM_ChatsInput),
                new PropertyMetadata(string.Empty, OnPropertyChanged_Question));

        /// <summary>
        /// 询问内容 - Question
        /// </summary>
        public string Question
        {
            // The registered default is string.Empty, but the property type accepts null, so
            // callers may still read null if someone assigned it.
            get => (string)GetValue(QuestionProperty);
            set => SetValue(QuestionProperty, value);
        }

        /// <summary>
        /// 属性值回调 - 询问内容 - Question
        /// </summary>
        /// <param name="d">依赖对象</param>
        /// <param name="e">参数</param>
        private static void OnPropertyChanged_Question(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The pattern check ignores any other owner type. Forwarding to the instance hook is
            // what lets subclasses react to a change without registering their own callback.
            if (d is LLM_ChatsInput _d)
                _d.OnQuestionChanged(e);
        }

        /// <summary>
        /// 属性值修改后 - 询问内容 - Question
        /// </summary>
        /// <param name="e">参数</param>
        protected virtual void OnQuestionChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion
        #region [IList[LLM_WhatCanIDo]] - 你可以做的事情列表 - AITodoList

        /// <summary>
        /// 依赖属性 - 你可以做的事情列表 - AITodoList
        /// </summary>
        public static readonly DependencyProperty AITodoListProperty =
            DependencyProperty.Register(
                nameof(AITodoList),
                typeof(IList<LLM_WhatCanIDo>),
                typeof(LLM_ChatsInput),
                new PropertyMetadata(new LLM_WhatCanIDo[0], OnPropertyChanged_AITodoList));

        /// <summary>
        /// 你可以做的事情列表 - AITodoList
        /// </summary>
        public IList<LLM_WhatCanIDo> AITodoList
        {
            // The registered default is a zero-length array shared by every instance that has no
            // local value; the constructor gives each control its own list.
            get => (IList<LLM_WhatCanIDo>)GetValue(AITodoListProperty);
            set => SetValue(AITodoListProperty, value);
        }

        /// <summary>
        /// 属性值回调 - 你可以做的事情列表 - AITodoList
        /// </summary>
        /// <param name="d">依赖对象</param>
        /// <param name="e">参数</param>
        private static void OnPropertyChanged_AITodoList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_ChatsInput _d)
                _d.OnAITodoListChanged(e);
        }

        /// <summary>
        /// 属性值修改后 - 你可以做的事情列表 - AITodoList
        /// </summary>
        /// <param name="e">参数</param>
        protected virtual void OnAITodoListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion
        #region -[LLM_WhatCanIDo] - Todo - AITodo

        /// <summary>
        /// 依赖属性 - Todo - AITodo
        /// </summary>
        public static readonly DependencyProperty AITodoProperty =
            DependencyProperty.Register(
                nameof(AITodo),
                typeof(LLM_WhatCanIDo),
                typeof(LLM_ChatsInput),
                new PropertyMetadata(null, OnPropertyChanged_AITodo));

        /// <summary>
        /// Todo - AITodo
        /// </summary>
        public LLM_WhatCanIDo AITodo
        {
            // Reads null until InitializeAITodoList assigns the first list entry.
            get => (LLM_WhatCanIDo)GetValue(AITodoProperty);
            set => SetValue(AITodoProperty, value);
        }

        /// <summary>
        /// 属性值回调 - Todo - AITodo
        /// </summary>
        /// <param name="d">依赖对象</param>
        /// <param name="e">参数</param>
        private static void OnPropertyChanged_AITodo(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_ChatsInput _d)
                _d.OnAITodoChanged(e);
        }

        /// <summary>
        /// 属性值修改后 - Todo - AITodo
        /// </summary>
        /// <param name="e">参数</param>
        protected virtual void OnAITodoChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion
        #region -[bool] - 深度思考 - IsDeepThinking

        /// <summary>
        /// 依赖属性 - 深度思考 - IsDeepThinking
        /// </summary>
        public static readonly DependencyProperty IsDeepThinkingProperty =
            DependencyProperty.Register(
                nameof(IsDeepThinking),
                typeof(bool),
                typeof(LLM_ChatsInput),
                new PropertyMetadata(false, OnPropertyChanged_IsDeepThinking));

        /// <summary>
        /// 深度思考 - IsDeepThinking
        /// </summary>
        public bool IsDeepThinking
        {
            // The unboxing cast is valid because the property is registered as bool with a default
            // of false.
            get => (bool)GetValue(IsDeepThinkingProperty);
            set => SetValue(IsDeepThinkingProperty, value);
        }

        /// <summary>
        /// 属性值回调 - 深度思考 - IsDeepThinking
        /// </summary>
        /// <param name="d">依赖对象</param>
        /// <param name="e">参数</param>
        private static void OnPropertyChanged_IsDeepThinking(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_ChatsInput _d)
                _d.OnIsDeepThinkingChanged(e);
        }

        /// <summary>
        /// 属性值修改后 - 深度思考 - IsDeepThinking
        /// </summary>
        /// <param name="e">参数</param>
        protected virtual void OnIsDeepThinkingChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion
        #endregion

        #region P 窗体动作

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // The base call keeps the standard size-change handling before the header width is
            // adjusted.
            base.OnRenderSizeChanged(sizeInfo);

            // Keeps the header 40 units narrower than the control, clamped at 1 so a narrow
            // control never produces a negative Width. For example, a width of 30 would give -10,
            // so the header gets 1 instead.
            GD_Header.Width = Math.Max(1, sizeInfo.NewSize.Width - 40);
        }

        private void BN_QA_Click(object sender, RoutedEventArgs e)
        {
            // The as-cast yields null when GetAIChats returns nothing or a different type; the
            // click then does nothing.
            LLM_ChatsCore _llm = App.MC.GetAIChats() as LLM_ChatsCore;
            if (_llm == null) return;
            List<Common.LLM.Gens.ILLM_ChatsQA> _hisChat = new List<Common.LLM.Gens.ILLM_ChatsQA>();
            // Starts five entries back from the end. With Count 8, i runs from 3 to 7; with Count
            // 3, it runs from 0 to 2; with Count 0, the history stays empty.
            for (int i = Math.Max(0, _llm.Count - 5); i < _llm.Count; i++)
            {
                _hisChat.Add(_llm[i]);
            }
            // The history list is built before QA is called, so anything QA adds to the session is
            // not in the history passed with this question.
            App.MC.QA(_llm, Question, AITodo, IsDeepThinking, _hisChat);
        }

        private void EP_Main_Expanded(object sender, RoutedEventArgs e)
        {
            // The expanded header height is fixed at 200, whatever the content.
            GD_Header.Height = 200;
        }

        private void EP_Main_Collapsed(object sender, RoutedEventArgs e)
        {
            // Collapsing returns the header to a fixed 32-unit strip.
            GD_Header.Height = 32;
        }

        #endregion
    }
}
