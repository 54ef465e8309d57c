/*
 * Shows a CFC diagram on a scrollable canvas and turns mouse, keyboard and command input into
 * edits on it. Only objects in the visible grid cells get a view: ArrangeRectAndRoute runs when
 * Cfc changes and every 200 ms while the control is visible, and hands those objects to a reusable
 * pool of rect and route views. Three modes, each a bool dependency property, drive the pointer:
 * adding a new element shown by newrectview, moving an existing one through that same preview
 * view, and drawing a link with linkview. Mouse down starts a mode, mouse move follows it, and
 * mouse up or click commits it to Cfc.Parent. A floating text box edits text and block names; a 10
 * ms timer repositions it and ramps its tick counters, and a click outside it commits the edit.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.CodeSys.CFCs;
using Draverio.Common.UI;
using Draverio.Core.CodeSys.CFCs;
using Draverio.View.CodeSys.CFCs.Links;
using Draverio.View.CodeSys.CFCs.Texts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

namespace Draverio.View.CodeSys.CFCs
{
    public partial class PouCfcView : UserControl, IMonitorViewport
    {
        //==============================================================
        #region 基本

        public PouCfcView()
        {
            // UpdateView walks both pools, so the lists have to exist before any Cfc change can
            // reach OnCfcChanged.
            rectviews = new List<PouCfcRectView>();
            routeviews = new List<PouCfcRouteView>();
            InitializeComponent();
            InitializeCommands();
            // The overlay views set up next are added to CV_Main, which exists only after
            // InitializeComponent has run.
            InitializeContextMenus();
            InitializeMouseRelate();
        }

        #endregion

        //==============================================================
        #region 依赖属性

        public static readonly DependencyProperty CfcProperty = DependencyProperty.Register(
            "Cfc", typeof(IPouCfc), typeof(PouCfcView),
            new PropertyMetadata(null, OnPropertyChanged_Cfc));
        public IPouCfc Cfc
        {
            get
            {
                return (IPouCfc)GetValue(CfcProperty);
            }
            set
            {
                SetValue(CfcProperty, value);
            }
        }
        private static void OnPropertyChanged_Cfc(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouCfcView)
            {
                ((PouCfcView)d).OnCfcChanged(e);
            }
        }
        /// <summary>
        /// Any new diagram, including null, drops every pooled view binding before the canvas is
        /// resized and refilled from the visible cells.
        /// </summary>
        protected virtual void OnCfcChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateView();
        }

        public static readonly DependencyProperty IsAddRectProperty = DependencyProperty.Register(
            "IsAddRect", typeof(bool), typeof(PouCfcView),
            new PropertyMetadata(false, OnPropertyChanged_IsAddRect));
        public bool IsAddRect
        {
            get
            {
                return (bool)GetValue(IsAddRectProperty);
            }
            set
            {
                SetValue(IsAddRectProperty, value);
            }
        }
        private static void OnPropertyChanged_IsAddRect(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouCfcView)
            {
                ((PouCfcView)d).OnIsAddRectChanged(e);
            }
        }
        protected virtual void OnIsAddRectChanged(DependencyPropertyChangedEventArgs e)
        {
            // Leaving add mode removes the preview element by unbinding newrectview, so nothing of
            // it remains drawn. No branch is needed for turning the mode on, because MouseStart
            // binds the preview before it sets the flag.
            if (!IsAddRect) newrectview.Core = null;
        }

        public static readonly DependencyProperty IsMoveRectProperty = DependencyProperty.Register(
            "IsMoveRect", typeof(bool), typeof(PouCfcView),
            new PropertyMetadata(false, OnPropertyChanged_IsMoveRect));
        public bool IsMoveRect
        {
            get
            {
                return (bool)GetValue(IsMoveRectProperty);
            }
            set
            {
                SetValue(IsMoveRectProperty, value);
            }
        }
        private static void OnPropertyChanged_IsMoveRect(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouCfcView)
            {
                ((PouCfcView)d).OnIsMoveRectChanged(e);
            }
        }
        protected virtual void OnIsMoveRectChanged(DependencyPropertyChangedEventArgs e)
        {
            // Mouse capture keeps MouseMove and MouseUp coming to CV_Main while the pointer is
            // outside it during a drag. Releasing it when the mode ends also unbinds the preview.
            // For that reason, MoveDecide and MoveCancel restore the coordinates before they clear
            // the flag.
            if (!IsMoveRect)
            {
                CV_Main.ReleaseMouseCapture();
                newrectview.Core = null;
            }
            else
            {
                CV_Main.CaptureMouse();
            }
        }

        public static readonly DependencyProperty IsLinkingProperty = DependencyProperty.Register(
            "IsLinking", typeof(bool), typeof(PouCfcView),
            new PropertyMetadata(false, OnPropertyChanged_IsLinking));
        public bool IsLinking
        {
            get
            {
                return (bool)GetValue(IsLinkingProperty);
            }
            set
            {
                SetValue(IsLinkingProperty, value);
            }
        }
        private static void OnPropertyChanged_IsLinking(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouCfcView)
            {
                ((PouCfcView)d).OnIsLinkingChanged(e);
            }
        }
        protected virtual void OnIsLinkingChanged(DependencyPropertyChangedEventArgs e)
        {
            // linkview's visibility follows the mode, and the pointer is captured the same way as
            // for moving, so a link can be dragged past the canvas edge.
            linkview.IsActived = IsLinking;
            if (!IsLinking)
            {
                CV_Main.ReleaseMouseCapture();
            }
            else
            {
                CV_Main.CaptureMouse();
            }
        }

        public static readonly DependencyProperty IsTextBoxOpenedProperty = DependencyProperty.Register(
            "IsTextBoxOpened", typeof(bool), typeof(PouCfcView),
            new PropertyMetadata(false, OnPropertyChanged_IsTextBoxOpened));
        public bool IsTextBoxOpened
        {
            get
            {
                return (bool)GetValue(IsTextBoxOpenedProperty);
            }
            set
            {
                SetValue(IsTextBoxOpenedProperty, value);
            }
        }
        private static void OnPropertyChanged_IsTextBoxOpened(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouCfcView)
            {
                ((PouCfcView)d).OnIsTextBoxOpenedChanged(e);
            }
        }
        protected virtual void OnIsTextBoxOpenedChanged(DependencyPropertyChangedEventArgs e)
        {
            // Closing the editor unbinds it and gives keyboard focus back to this control, so the
            // command bindings registered here receive keys again.
            if (!IsTextBoxOpened)
            {
                UI_TextBox.Core = null;
                Keyboard.Focus(this);
            }
            if (IsTextBoxOpened)
            {
                // Focus goes to the inner text field only when the box is visible. While the
                // control is hidden, the box is set to Hidden by CV_Main_HideAll.
                if (UI_TextBox.IsVisible) Keyboard.Focus(UI_TextBox.TB_Text);
            }
        }

        public static readonly DependencyProperty MouseHitProperty = DependencyProperty.Register(
            "MouseHit", typeof(IPouCfcJudgeZone), typeof(PouCfcView),
            new PropertyMetadata(null, OnPropertyChanged_MouseHit));
        public IPouCfcJudgeZone MouseHit
        {
            get
            {
                return (IPouCfcJudgeZone)GetValue(MouseHitProperty);
            }
            set
            {
                SetValue(MouseHitProperty, value);
            }
        }
        private static void OnPropertyChanged_MouseHit(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouCfcView)
            {
                ((PouCfcView)d).OnMouseHitChanged(e);
            }
        }
        protected virtual void OnMouseHitChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        //==============================================================
        #region 字段

        private PouCfcCtxMenu ctxmenu;                                          //右键菜单
        /// <summary>
        /// Timers are created when the control becomes visible and disposed when it is hidden, so
        /// they are null while the control is not shown.
        /// </summary>
        private DispatcherTimer ticktimer;                                      //计时器timick
        private DispatcherTimer timer;                                          //计时器tick
        private List<PouCfcRectView> rectviews;                                 //当前显示的图元集合(块类)
        private List<PouCfcRouteView> routeviews;                               //当前显示的图元集合(路线类)
        /// <summary>
        /// Shared preview view: in add mode it holds a new unattached element, and in move mode it
        /// holds the existing object being dragged.
        /// </summary>
        private PouCfcRectView newrectview;                                     //新图元对象
        private PouCfcRouteView newrouteview;                                   //新路线对象
        private PouCfcLinkView linkview;                                        //连接视图
        /// <summary>
        /// Visible window in grid cells, rewritten on each ArrangeRectAndRoute pass.
        /// </summary>
        private int inttop;                                                     //可视区域
        private int intleft;
        private int intwidth;
        private int intheight;
        /// <summary>
        /// Object position at the start of a move, put back on cancel and before the move is handed
        /// to Cfc.Parent.
        /// </summary>
        private int oldx;                                                       //计数(X,Y位置)
        private int oldy;
        /// <summary>
        /// Grab offset in cells between the pointer and the object's origin, so a dragged object
        /// keeps its place under the cursor.
        /// </summary>
        private int relatex;                                                    //鼠标的元素相对位置(X,Y)
        private int relatey;
        #endregion

        //==============================================================
        #region 行为

        protected void InitializeCommands()
        {
            // Every binding uses the same pair of handlers. Those handlers map the routed command
            // to an IMCommand and leave the decision and the execution to Cfc.Parent.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.SelectAll, CommandBinding_Executed, CommandBinding_CanExecute));
            // The same handlers also cover the commands that MC.GetCommand looks up for these enum
            // values.
            CommandBindings.Add(new CommandBinding(MC.GetCommand(Enum_MUICommand.X0), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(MC.GetCommand(Enum_MUICommand.X1), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(MC.GetCommand(Enum_MUICommand.X2), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(MC.GetCommand(Enum_MUICommand.X6), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(MC.GetCommand(Enum_MUICommand.X7), CommandBinding_Executed, CommandBinding_CanExecute));
        }
        protected void InitializeContextMenus()
        {
            ctxmenu = new PouCfcCtxMenu();
            // Setting the control's ContextMenu makes the menu open on a right click anywhere in
            // the view. CV_Main_MouseDown leaves the current selection alone when the right click
            // lands on an already selected zone.
            this.ContextMenu = ctxmenu;
        }
        protected void InitializeMouseRelate()
        {
            newrectview = new PouCfcRectView();
            newrouteview = new PouCfcRouteView();
            linkview = new PouCfcLinkView();
            // Only the add/move preview is marked virtual. The route preview and the link view are
            // overlays as well.
            newrectview.IsVirtual = true;
            // Z-index 1 keeps the three overlay views above the pooled views, which stay at the
            // default of 0.
            Panel.SetZIndex(newrectview, 1);
            Panel.SetZIndex(newrouteview, 1);
            Panel.SetZIndex(linkview, 1);
            CV_Main.Children.Add(newrectview);
            CV_Main.Children.Add(newrouteview);
            CV_Main.Children.Add(linkview);
        }
        #endregion

        //==============================================================
        #region 函数,文件窗口

        /// <summary>
        /// 投向.
        /// </summary>
        private void CV_Main_CastOut()
        {
            // The text box is detached from CV_Main before it is passed to MW.Add, because a WPF
            // element can have only one parent. The same index 4 is later given to MW.GetPos to
            // place the box.
            if (UI_TextBox.Parent == CV_Main)
            {
                CV_Main.Children.Remove(UI_TextBox);
                MW.Add(4, UI_TextBox);
            }
        }
        /// <summary>
        /// 隐藏.
        /// </summary>
        private void CV_Main_HideAll()
        {
            // Unlike the gradual ramp in OnTickTimer, hiding resets both tick counters to zero at
            // once, because the 10 ms timer is disposed just before this runs.
            IsTextBoxOpened = false;
            UI_TextBox.Tick = 0;
            UI_TextBox.TickList = 0;
            UI_TextBox.Visibility = Visibility.Hidden;
        }

        #endregion

        //==============================================================
        #region 函数,重绘

        /// <summary>
        /// 更新视图.
        /// </summary>
        public void UpdateView()
        {
            //图形部分.
            foreach (PouCfcRectView _view in rectviews)
            {
                // Every pooled view is unbound first, so none keeps an object from a previous
                // diagram. ArrangeRectAndRoute then rebinds only what is visible.
                _view.Core = null;
            }
            foreach (PouCfcRouteView _view in routeviews)
            {
                _view.Core = null;
            }
            MeasureSize();
            ArrangeRectAndRoute();
        }
        /// <summary>
        /// 确定图元大小.
        /// </summary>
        public void MeasureSize()
        {
            if (Cfc == null) return;
            // The canvas is rounded up to a whole number of 128-cell blocks. A width of 200 gives
            // (199/128+1)*128 = 256 cells, a width of 128 gives exactly 128, and a width of 0
            // gives 128, because -1/128 truncates to 0.
            CV_Main.Width = ((Cfc.Width - 1) / 128 + 1) * 128 * PouCfcViewObject.UnitWidth;
            CV_Main.Height = ((Cfc.Height - 1) / 128 + 1) * 128 * PouCfcViewObject.UnitHeight;
        }
        /// <summary>
        /// 分配图元.
        /// </summary>
        protected void ArrangeRectAndRoute()
        {
            IPouCfc _cfc = Cfc;
            if (_cfc == null) return;
            // A fresh tick value marks the objects already collected in this pass. An object
            // covering several cells is then added only once, since its Tick0 already equals _time
            // after the first cell.
            int _time = MC.CreateTick();
            //
            List<IPouCfcObject> _objs = new List<IPouCfcObject>();
            // Scroll offsets and viewport size are turned into whole cells, and one extra row and
            // column cover partly visible cells. For example, with UnitWidth 20, an offset of 250
            // and a viewport width of 400, columns 12 to 32 are scanned.
            intleft = (int)(SV_Main.HorizontalOffset / PouCfcViewObject.UnitWidth);
            inttop = (int)(SV_Main.VerticalOffset / PouCfcViewObject.UnitHeight);
            intwidth = (int)(SV_Main.ViewportWidth / PouCfcViewObject.UnitWidth) + 1;
            intheight = (int)(SV_Main.ViewportHeight / PouCfcViewObject.UnitHeight) + 1;
            for (int _x = intleft; _x < intleft + intwidth; _x++)
            {
                for (int _y = inttop; _y < inttop + intheight; _y++)
                {
                    IPouCfcObject _o = _cfc.GetO(_x, _y);
                    IPouCfcObject _h = _cfc.GetH(_x, _y);
                    IPouCfcObject _v = _cfc.GetV(_x, _y);
                    // The object held by newrectview is skipped, so an element being moved is not
                    // drawn a second time by a pooled view at its old place. The same check is not
                    // applied to the horizontal and vertical entries.
                    if (_o != null && _o.Tick0 != _time && _o != newrectview.Core)
                    {
                        _o.Tick0 = _time;
                        _objs.Add(_o);
                    }
                    if (_h != null && _h.Tick0 != _time)
                    {
                        _h.Tick0 = _time;
                        _objs.Add(_h);
                    }
                    if (_v != null && _v.Tick0 != _time)
                    {
                        _v.Tick0 = _time;
                        _objs.Add(_v);
                    }
                }
            }
            // Every type except Route is drawn by a rect view, and routes go to route views.
            List<IPouCfcObject> _rects = _objs.Where(_obj => _obj.E != Enum_PouCfcObject.Route).ToList();
            List<IPouCfcObject> _routes = _objs.Where(_obj => _obj.E == Enum_PouCfcObject.Route).ToList();
            //
            while (_rects.Count() > rectviews.Count())
            {
                PouCfcRectView _view = new PouCfcRectView();
                rectviews.Add(_view);
                CV_Main.Children.Add(_view);
            }
            while (_routes.Count() > routeviews.Count())
            {
                PouCfcRouteView _view = new PouCfcRouteView();
                routeviews.Add(_view);
                CV_Main.Children.Add(_view);
            }
            for (int _i = 0; _i < _rects.Count(); _i++)
            {
                rectviews[_i].Core = _rects[_i];
            }
            for (int _i = 0; _i < _routes.Count(); _i++)
            {
                routeviews[_i].Core = _routes[_i];
            }
            // Pooled views beyond what this pass needs are unbound rather than removed, so they
            // stay on the canvas unbound until a later pass reuses them.
            for (int _i = _rects.Count(); _i < rectviews.Count(); _i++)
            {
                rectviews[_i].Core = null;
            }
            for (int _i = _routes.Count(); _i < routeviews.Count(); _i++)
            {
                routeviews[_i].Core = null;
            }
        }

        #endregion

        //==============================================================
        #region 函数,添加画框

        /// <summary>
        /// 开始添加画框.
        /// </summary>
        public void MouseStart(ICommand cmd)
        {
            // The preview is built but not inserted. It only becomes part of the diagram when
            // MouseDecide passes it to Cfc.Parent.Insert.
            if (Cfc == null) return;
            if (IsAddRect) return;
            //==================
            Enum_MUICommand? _cmd = MCommand.Get(cmd)?.E;
            // A command with no MCommand entry, or one of a type not listed below, leaves the view
            // unchanged.
            if (_cmd == null) return;
            PouCfcRect _rect;
            PouCfcInput _input;
            PouCfcOutput _output;
            PouCfcJump _jump;
            PouCfcReturn _return;
            PouCfcCombiner _combiner;
            PouCfcSelector _selector;
            switch (_cmd.Value)
            {
                case Enum_MUICommand.CodeSysV3_CfcBlock:
                    // The constructors need the concrete PouCfc, so the cast throws if Cfc is some
                    // other IPouCfc implementation.
                    _rect = new PouCfcRect((PouCfc)Cfc);
                    // A new block starts with one output and three inputs, and InvalidateView is
                    // called after filling the pins.
                    _rect.FillOutput(1);
                    _rect.FillInput(3);
                    _rect.InvalidateView();
                    newrectview.Core = _rect;
                    IsAddRect = true;
                    return;
                case Enum_MUICommand.CodeSysV3_CfcInput:
                    _input = new PouCfcInput((PouCfc)Cfc);
                    _input.InvalidateView();
                    newrectview.Core = _input;
                    IsAddRect = true;
                    return;
                case Enum_MUICommand.CodeSysV3_CfcOutput:
                    _output = new PouCfcOutput((PouCfc)Cfc);
                    _output.InvalidateView();
                    newrectview.Core = _output;
                    IsAddRect = true;
                    return;
                case Enum_MUICommand.CodeSysV3_CfcJump:
                    _jump = new PouCfcJump((PouCfc)Cfc);
                    _jump.InvalidateView();
                    newrectview.Core = _jump;
                    IsAddRect = true;
                    return;
                case Enum_MUICommand.CodeSysV3_CfcReturn:
                    _return = new PouCfcReturn((PouCfc)Cfc);
                    _return.InvalidateView();
                    newrectview.Core = _return;
                    IsAddRect = true;
                    return;
                case Enum_MUICommand.CodeSysV3_CfcSelector:
                    _selector = new PouCfcSelector((PouCfc)Cfc);
                    _selector.InvalidateView();
                    newrectview.Core = _selector;
                    IsAddRect = true;
                    // Leaving the switch here ends the method just like the returns in the other
                    // cases.
                    break;
                case Enum_MUICommand.CodeSysV3_CfcCombiner:
                    _combiner = new PouCfcCombiner((PouCfc)Cfc);
                    _combiner.InvalidateView();
                    newrectview.Core = _combiner;
                    IsAddRect = true;
                    return;
            }
        }
        /// <summary>
        /// 确定添加画框.
        /// </summary>
        public void MouseDecide()
        {
            if (!IsAddRect) return;
            if (newrectview.Core == null) return;
            //==================
            Cfc.Parent.Insert(newrectview.Core);
            MW.CfcCommand = null;
            IsAddRect = false;
        }
        /// <summary>
        /// 取消添加画框.
        /// </summary>
        public void MouseCancel()
        {
            // Clearing the flag also unbinds the preview through OnIsAddRectChanged.
            IsAddRect = false;
        }
        /// <summary>
        /// 跟随鼠标添加画框.
        /// </summary>
        protected void MouseFollow(MouseEventArgs e)
        {
            if (!IsAddRect) return;
            if (newrectview.Core == null) return;
            //==================
            Point _p0 = e.GetPosition(CV_Main);
            // Pixel positions are truncated to cell indices. A pointer at 45 px with UnitWidth 20
            // lands in cell 2, and the element's origin snaps to that cell.
            int _x = (int)(_p0.X / PouCfcViewObject.UnitWidth);
            int _y = (int)(_p0.Y / PouCfcViewObject.UnitHeight);
            // Coordinates are set directly on the preview element, with no lower clamp. MoveFollow
            // clamps at 0.
            newrectview.Core.X = _x;
            newrectview.Core.Y = _y;
        }

        #endregion

        //==============================================================
        #region 函数,移动画框

        /// <summary>
        /// 开始移动画框.
        /// </summary>
        protected void MoveStart(IPouCfcObject obj, MouseEventArgs e)
        {
            if (Cfc == null) return;
            if (IsAddRect) return;
            if (IsMoveRect) return;
            if (IsLinking) return;
            // Arguments start a link instead of a move, and routes and route targets cannot be
            // dragged this way.
            if (obj is IPouCfcArgument) return;
            if (obj is IPouCfcRoute) return;
            if (obj is IPouCfcRouteTarget) return;
            //==================
            Point _p0 = e.GetPosition(CV_Main);
            int _x = (int)(_p0.X / PouCfcViewObject.UnitWidth);
            int _y = (int)(_p0.Y / PouCfcViewObject.UnitHeight);
            // An object at (5,3) grabbed in cell (7,4) gives an offset of (2,1).
            relatex = _x - obj.X;
            relatey = _y - obj.Y;
            oldx = obj.X;
            oldy = obj.Y;
            // The existing object is put into the preview view, so ArrangeRectAndRoute stops
            // giving it a pooled view while it is being dragged.
            newrectview.Core = obj;
            IsMoveRect = true;
        }
        /// <summary>
        /// 确定移动画框.
        /// </summary>
        public void MoveDecide()
        {
            if (!IsMoveRect) return;
            if (newrectview.Core == null) return;
            //==================
            int _x = newrectview.Core.X;
            int _y = newrectview.Core.Y;
            newrectview.Core.X = oldx;
            newrectview.Core.Y = oldy;
            Cfc.Parent.Move(newrectview.Core, _x, _y);
            // Clearing the flag after the restore matters, because OnIsMoveRectChanged unbinds the
            // preview and releases capture.
            IsMoveRect = false;
        }
        /// <summary>
        /// 取消移动画框.
        /// </summary>
        public void MoveCancel()
        {
            if (!IsMoveRect) return;
            if (newrectview.Core == null) return;
            //==================
            newrectview.Core.X = oldx;
            newrectview.Core.Y = oldy;
            IsMoveRect = false;
        }
        /// <summary>
        /// 跟随鼠标移动画框.
        /// </summary>
        protected void MoveFollow(MouseEventArgs e)
        {
            if (!IsMoveRect) return;
            if (newrectview.Core == null) return;
            //==================
            Point _p0 = e.GetPosition(CV_Main);
            int _x = (int)(_p0.X / PouCfcViewObject.UnitWidth);
            int _y = (int)(_p0.Y / PouCfcViewObject.UnitHeight);
            // With the grab offset (2,1), a pointer in cell (10,6) puts the object at (8,5). A
            // pointer in cell (1,0) gives -1 and -1, which clamp to (0,0).
            newrectview.Core.X = Math.Max(0, _x - relatex);
            newrectview.Core.Y = Math.Max(0, _y - relatey);
        }

        #endregion

        //==============================================================
        #region 函数,绘制连接

        /// <summary>
        /// 开始绘制连接.
        /// </summary>
        protected void LinkStart(IPouCfcArgument arg)
        {
            if (Cfc == null) return;
            if (IsAddRect) return;
            if (IsMoveRect) return;
            if (IsLinking) return;
            //==================
            linkview.Core = arg;
            // An argument's coordinates are relative to its owning element. Adding the parent's
            // position gives absolute cells, and both ends start there, so the line has zero
            // length until the pointer moves.
            linkview.X1 = linkview.X0 = arg.Parent.X + arg.X;
            linkview.Y1 = linkview.Y0 = arg.Parent.Y + arg.Y;
            IsLinking = true;
        }
        /// <summary>
        /// 跟随鼠标绘制连接.
        /// </summary>
        protected void LinkFollow(MouseEventArgs e)
        {
            if (!IsLinking) return;
            //==================
            Point _p0 = e.GetPosition(CV_Main);
            int _x = (int)(_p0.X / PouCfcViewObject.UnitWidth);
            int _y = (int)(_p0.Y / PouCfcViewObject.UnitHeight);
            // Only the free end follows the pointer, truncated to a cell index with no clamping.
            linkview.X1 = _x;
            linkview.Y1 = _y;
        }
        /// <summary>
        /// 确定绘制连接.
        /// </summary>
        public void LinkDecide()
        {
            if (!IsLinking) return;
            if (linkview.Core == null) return;
            //==================
            Cfc.Parent.Link(linkview.Core, linkview.X1, linkview.Y1);
            IsLinking = false;
        }
        /// <summary>
        /// 取消绘制连接.
        /// </summary>
        public void LinkCancel()
        {
            // No guard is needed, because setting the flag to false also hides linkview and
            // releases capture.
            IsLinking = false;
        }

        #endregion

        //==============================================================
        #region 函数,输入框行为

        /// <summary>
        /// 输入框追踪位置.
        /// </summary>
        private void UI_TextBox_FollowLocation()
        {
            if (!IsTextBoxOpened) return;
            // Each step stops without moving the box if the editor is closed, unbound, or the
            // object has no PouCfcViewObject view.
            IPouCfcObject _obj = UI_TextBox.Core; if (_obj == null) return;
            PouCfcViewObject _view = _obj?.View as PouCfcViewObject; if (_view == null) return;
            IPouCfcJudgeZone _judge = null;
            // The inner rectangle is the judge zone that matches the edit mode: the text zone for
            // text and the block-name zone for block names. Without that zone the box is not
            // placed.
            if (UI_TextBox.Mode == Enum_PouCfcTextBox.EditText)
            {
                _judge = _view.JudgeZones.FirstOrDefault(_j => _j.E == Enum_PouCfcJudgeZone.Text);
            }
            if (UI_TextBox.Mode == Enum_PouCfcTextBox.EditBlockName)
            {
                _judge = _view.JudgeZones.FirstOrDefault(_j => _j.E == Enum_PouCfcJudgeZone.BlockName);
            }
            if (_judge == null) return;
            Rect _rect = default(Rect);
            Rect _rectin = _judge.Rect;
            Point _p0 = MW.GetPos(4, SV_Main);
            // The outer rectangle is the object's cell box in pixels. It is shifted by the scroll
            // offset and by the position MW reports for SV_Main, so it lines up with the box's
            // host. For example, X=10 with UnitWidth 20, a scroll of 150 and a host offset of 30
            // gives 200-150+30 = 80.
            _rect.Width = _obj.Width * PouCfcViewObject.UnitWidth;
            // The height is scaled by UnitHeight, like the Y position below.
            _rect.Height = _obj.Height * PouCfcViewObject.UnitHeight;
            _rect.X += _obj.X * PouCfcViewObject.UnitWidth;
            _rect.Y += _obj.Y * PouCfcViewObject.UnitHeight;
            _rect.X -= SV_Main.HorizontalOffset;
            _rect.Y -= SV_Main.VerticalOffset;
            _rect.X += _p0.X;
            _rect.Y += _p0.Y;
            UI_TextBox.RectOut = _rect;
            // RectIn is the judge zone's own rectangle, passed on without any of these offsets.
            UI_TextBox.RectIn = _rectin;
        }
        /// <summary>
        /// 开始编辑对象.
        /// </summary>
        public void StartEdit(IPouCfcObject obj)
        {
            UI_TextBox.Mode = Enum_PouCfcTextBox.EditText;
            UI_TextBox.Core = obj;
            // The box is placed before the flag is set, because UI_TextBox_FollowLocation does
            // nothing while the editor is closed. The 10 ms timer keeps it placed after that.
            UI_TextBox_FollowLocation();
            IsTextBoxOpened = true;
        }
        /// <summary>
        /// 开始编辑对象.
        /// </summary>
        public void StartEditBlockName(IPouCfcObject obj)
        {
            UI_TextBox.Mode = Enum_PouCfcTextBox.EditBlockName;
            UI_TextBox.Core = obj;
            UI_TextBox_FollowLocation();
            IsTextBoxOpened = true;
        }
        /// <summary> 
        /// 从光标开始编辑对象.
        /// </summary>
        public void StartEditFromCaret()
        {
            if (Cfc == null) return;
            if (Cfc.Caret == null) return;
            // Only the first caret entry is edited. An empty or missing caret does nothing.
            if (Cfc.Caret.Count == 0) return;
            //==================
            IPouCfcObject _obj = Cfc.Caret[0];
            if (_obj == null) return;
            // Return elements are never opened for text editing from the caret.
            if (_obj is IPouCfcReturn) return;
            StartEdit(_obj);
        }
        /// <summary>
        /// 从鼠标开始编辑对象.
        /// </summary>
        public void StartEditFromMouse()
        {
            if (MouseHit == null) return;
            // Only the text and block-name zones open an editor. Any other hit zone is ignored
            // here.
            if (MouseHit.E == Enum_PouCfcJudgeZone.BlockName) StartEditBlockName(MouseHit.Obj);
            if (MouseHit.E == Enum_PouCfcJudgeZone.Text) StartEdit(MouseHit.Obj);
        }
        /// <summary>
        /// 从光标输入文字.
        /// </summary>
        public void AppendInputFromCaret(string text)
        {
            // A typed character opens the editor on the first caret entry when none is open. If
            // that still fails, for example with no caret or a return element, the text is
            // dropped.
            if (!IsTextBoxOpened) StartEditFromCaret();
            if (!IsTextBoxOpened) return;
            UI_TextBox.AppendPreviewInput(text);
        }

        #endregion

        //==============================================================
        #region 实现IMonitorViewport

        /// <summary>可见.</summary>
        IEnumerable<IMonitorViewportElement> IMonitorViewport.Visibles
        {
            get { return null; }
        }
        /// <summary>通知改变.</summary>
        void IMonitorViewport.NoticeChange(IMonitorViewportElement vs)
        {
        }

        #endregion

        //==============================================================
        #region 事件.窗口

        /// <summary>
        /// 可见性改变时.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == UIElement.IsVisibleProperty)
            {
                // Timers run only while the control is visible. The first showing also moves the
                // text box out of CV_Main.
                if ((bool)e.OldValue == false && (bool)e.NewValue == true)
                {
                    //初始化定时器.
                    timer = MW.CreateDispatcherTimer(DispatcherPriority.Normal);
                    timer.Interval = TimeSpan.FromMilliseconds(200);
                    timer.Tick += OnTimer;
                    ticktimer = MW.CreateDispatcherTimer(DispatcherPriority.Normal);
                    ticktimer.Interval = TimeSpan.FromMilliseconds(10);
                    ticktimer.Tick += OnTickTimer;
                    timer.Start();
                    ticktimer.Start();
                    CV_Main_CastOut();
                }
                // On hiding, the handlers are detached before the timers are disposed and nulled.
                // Any open editor is closed and its counters are zeroed.
                if ((bool)e.OldValue == true && (bool)e.NewValue == false)
                {
                    //释放定时器.
                    timer.Tick -= OnTimer;
                    ticktimer.Tick -= OnTickTimer;
                    MW.DisposeDispatcherTimer(timer);
                    MW.DisposeDispatcherTimer(ticktimer);
                    timer = null;
                    ticktimer = null;
                    CV_Main_HideAll();
                }
            }
        }

        #endregion

        //==============================================================
        #region 事件.定时器

        /// <summary>
        /// 计时.
        /// </summary>
        private void OnTimer(object sender, EventArgs e)
        {
            if (Cfc == null) return;
            //==================
            ArrangeRectAndRoute();
            if (newrectview != null)
            {
                // The preview's tick counts 0 up to TickMax-1 and then wraps. With TickMax 4 the
                // sequence is 0,1,2,3,0.
                if (newrectview.Tick + 1 >= newrectview.TickMax)
                {
                    newrectview.Tick = 0;
                }
                else
                {
                    newrectview.Tick++;
                }
            }
        }
        /// <summary>
        /// 计时.
        /// </summary>
        private void OnTickTimer(object sender, EventArgs e)
        {
            if (Cfc == null) return;
            //==================
            if (IsTextBoxOpened)
            {
                // While the editor is open, both counters rise by one every 10 ms until they reach
                // TickMax. When it is closed, they fall back toward 0. Neither ever leaves the
                // range 0 to TickMax.
                UI_TextBox.Tick = Math.Min(UI_TextBox.Tick + 1, UI_TextBox.TickMax);
                UI_TextBox.TickList = Math.Min(UI_TextBox.TickList + 1, UI_TextBox.TickMax);
            }
            else
            {
                UI_TextBox.Tick = Math.Max(UI_TextBox.Tick - 1, 0);
                UI_TextBox.TickList = Math.Max(UI_TextBox.TickList - 1, 0);
            }
            // The box is repositioned on every tick, so it keeps up with scrolling and with its
            // object moving.
            UI_TextBox_FollowLocation();
        }

        #endregion

        //==============================================================
        #region 事件.行为

        /// <summary>
        /// 右菜单命令 执行.
        /// </summary>
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            IMCommand _command = MCommand.Get(e.Command);
            // With no Cfc or no parent, the command is silently ignored.
            Cfc?.Parent?.Execute(_command);
        }
        /// <summary>
        /// 右菜单命令 判断.
        /// </summary>
        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            IMCommand _command = MCommand.Get(e.Command);
            // The comparison with true turns a null result, from a missing Cfc or parent, into
            // false.
            e.CanExecute = Cfc?.Parent?.CanExecute(_command) == true;
        }
        /// <summary>
        /// 鼠标进入视图.
        /// </summary>
        private void CV_Main_MouseEnter(object sender, MouseEventArgs e)
        {
            // A pending tool command in MW starts an add preview as soon as the pointer enters,
            // and places it under the cursor at once instead of waiting for the first move.
            if (MW.CfcCommand != null)
            {
                MouseStart(MW.CfcCommand);
                MouseFollow(e);
            }
        }
        /// <summary>
        /// 鼠标离开视图.
        /// </summary>
        private void CV_Main_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the canvas always drops an add preview. Moves and links are not affected,
            // since mouse capture keeps them receiving events.
            MouseCancel();
        }
        /// <summary>
        /// 鼠标移动.
        /// </summary>
        private void CV_Main_MouseMove(object sender, MouseEventArgs e)
        {
            // All three follow steps run on each move. Each one returns at once unless its own
            // mode is active.
            MouseFollow(e);
            MoveFollow(e);
            LinkFollow(e);
        }
        /// <summary>
        /// 鼠标按下.
        /// </summary>
        private void CV_Main_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (IsTextBoxOpened)
            {
                // While editing, a click outside the text box commits the edit and takes focus
                // back. A click inside it is left to the box. In both cases the click goes no
                // further, so it neither selects nor starts a drag.
                if (e.OriginalSource is FrameworkElement)
                {
                    FrameworkElement _element = (FrameworkElement)e.OriginalSource;
                    if (WPFExtends.FindAncestor<PouCfcTextBox>(_element) == null)
                    {
                        IvTextYes();
                        Keyboard.Focus(this);
                    }
                }
                return;
            }
            Keyboard.Focus(this);
            // In add mode a click only places the preview element.
            if (IsAddRect)
            {
                MouseDecide();
                return;
            }
            if (MouseHit != null)
            {
                IPouCfcCaret _caret = Cfc.Caret;
                // A right click on a zone that is already selected keeps the selection as it is
                // for the context menu.
                if (e.ChangedButton == MouseButton.Right && _caret.Contains(MouseHit))
                {
                    return;
                }
                if (e.ChangedButton == MouseButton.Left)
                {
                    // A left click on a text or block-name zone opens the editor instead of
                    // selecting.
                    if (MouseHit.E == Enum_PouCfcJudgeZone.Text || MouseHit.E == Enum_PouCfcJudgeZone.BlockName)
                    {
                        StartEditFromMouse();
                        return;
                    }
                }
                // With Shift held, the caret's Shift call is used in place of Click, and no drag
                // starts.
                if (Keyboard.PrimaryDevice.Modifiers == ModifierKeys.Shift)
                {
                    _caret.Shift(MouseHit);
                    return;
                }
                _caret.Click(MouseHit);
                if (e.ChangedButton == MouseButton.Left)
                {
                    // After selecting, a left press on an argument starts a link, and on anything
                    // else it tries to start a move. MoveStart refuses the kinds of object it
                    // cannot drag.
                    if (MouseHit.Obj is IPouCfcArgument)
                    {
                        LinkStart((IPouCfcArgument)MouseHit.Obj);
                    }
                    else
                    {
                        MoveStart(MouseHit.Obj, e);
                    }
                }
            }
        }
        /// <summary>
        /// 鼠标释放.
        /// </summary>
        private void CV_Main_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // At most one of these can be active, since MoveStart and LinkStart each refuse while
            // the other mode is on. So the order of the two calls does not matter.
            MoveDecide();
            LinkDecide();
        }
        /// <summary>
        /// 执行编辑对象.
        /// </summary>
        private void IvTextYes()
        {
            if (UI_TextBox.Core == null) return;
            // Text edits go through Change. For inputs and outputs the entered text is also passed
            // to MC.CodeSysVariableAcquire with type BOOL.
            if (UI_TextBox.Mode == Enum_PouCfcTextBox.EditText)
            {
                Cfc.Parent.Change(UI_TextBox.Core, UI_TextBox.Text);
                if (UI_TextBox.Core is IPouCfcInput || UI_TextBox.Core is IPouCfcOutput)
                {
                    MC.CodeSysVariableAcquire(Cfc.Parent, UI_TextBox.Text, "BOOL");
                }
            }
            if (UI_TextBox.Mode == Enum_PouCfcTextBox.EditBlockName)
            {
                // Block-name edits always pass the text to MC.CodeSysVariableAcquire with type
                // BOOL.
                Cfc.Parent.ChangeBlockName(UI_TextBox.Core, UI_TextBox.Text);
                MC.CodeSysVariableAcquire(Cfc.Parent, UI_TextBox.Text, "BOOL");
            }
            // Closing also unbinds the box and returns focus through OnIsTextBoxOpenedChanged.
            IsTextBoxOpened = false;
        }
        /// <summary>
        /// 编辑对象确认事件.
        /// </summary>
        private void UI_TextBox_Yes(object sender, RoutedEventArgs e)
        {
            IvTextYes();
        }
        /// <summary>
        /// 编辑对象取消事件.
        /// </summary>
        private void UI_TextBox_No(object sender, RoutedEventArgs e)
        {
            // Cancelling closes the box without passing the text to Cfc.Parent.
            IsTextBoxOpened = false;
        }

        #endregion
    }
}
