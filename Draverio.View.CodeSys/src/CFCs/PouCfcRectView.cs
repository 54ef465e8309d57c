/*
 * Draws one CFC object as a box on a canvas, placed and sized from the object's grid coordinates,
 * and tracks hover and selection for it. Setting Core subscribes to the object's property changes
 * and copies its Cfc. The Cfc callback then subscribes to that CFC's Caret collection. Caret
 * changes refresh IsSelected and a private list of selected arguments, and both of these lead back
 * to Update, which lays the control out and invalidates it. OnRender draws the outline, dividers,
 * jump or return arrows, the identifier badge, the selection highlight, argument markers and judge
 * zones. Mouse events turn the pointer position into MouseHit, which is also passed up to the
 * enclosing PouCfcView.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.CFCs;
using Draverio.Common.UI.Fonts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.View.CodeSys.CFCs
{
  /// <summary>
  /// 表示一个画布单元，它包含了对应在 CFC 中的一个对象。
  /// </summary>
  public partial class PouCfcRectView : UserControl
  {
    /// <summary>
    /// 线条画刷。
    /// </summary>
    public static Brush Brush_Line = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
    /// <summary>
    /// 选中画刷。
    /// </summary>
    public static Brush Brush_Selected = new SolidColorBrush(Color.FromArgb(255, 128, 64, 64));
    /// <summary>
    /// 矩形填充画刷。
    /// </summary>
    public static Brush Fill_Rect = new SolidColorBrush(Color.FromArgb(255, 224, 224, 255));
    /// <summary>
    /// 标识填充画刷。
    /// </summary>
    public static Brush Fill_Iden = new SolidColorBrush(Color.FromArgb(255, 255, 255, 224));
    /// <summary>
    /// 鼠标悬停填充画刷。
    /// </summary>
    public static Brush Fill_Mouse = new SolidColorBrush(Color.FromArgb(128, 128, 128, 255));
    /// <summary>
    /// 选中填充画刷。
    /// </summary>
    public static Brush Fill_Selected = new SolidColorBrush(Color.FromArgb(128, 255, 160, 160));
    /// <summary>
    /// 线条画笔。
    /// </summary>
    public static Pen Pen_Line = new Pen(Brush_Line, 1);
    /// <summary>
    /// 选中画笔。
    /// </summary>
    public static Pen Pen_Selected = new Pen(Brush_Selected, 4);
    /// <summary>
    /// 设置和获取当前显示的 CFC 对象。
    /// </summary>
    public IPouCfcObject Core
    {
      get
      {
        return (IPouCfcObject) GetValue(CoreProperty);
      }
      set
      {
        SetValue(CoreProperty, value);
      }
    }
    /// <summary>
    /// 表示 Core 依赖项属性。
    /// </summary>
    public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IPouCfcObject), typeof(PouCfcRectView), new PropertyMetadata(null, OnPropertyChanged_Core));
    /// <summary>
    /// 当 <see cref="Core"/> 属性发生改变时触发的事件。
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is PouCfcRectView _rect)
        _rect.OnCoreChanged(e);
    }
    /// <summary>
    /// 当 <see cref="Core"/> 属性发生改变时触发的方法。
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
    {
      // Moving the handler from the old object to the new one keeps a replaced object from still
      // calling Update on this view when its geometry changes.
      if (e.OldValue is IPouCfcObject _old)
        _old.PropertyChanged -= OnCorePropertyChanged;
      if (e.NewValue is IPouCfcObject _new)
        _new.PropertyChanged += OnCorePropertyChanged;
      // Cfc is assigned last, so UpdateSelect here still runs against the previous Cfc. When
      // Core?.Cfc differs from it, the Cfc callback moves the caret subscription and calls
      // UpdateSelect again for the new CFC.
      Update();
      UpdateSelect();
      Cfc = Core?.Cfc;
    }
    /// <summary>
    /// 设置和获取当前对象所在的 CFC。
    /// </summary>
    public IPouCfc Cfc
    {
      get
      {
        return (IPouCfc) GetValue(CfcProperty);
      }
      set
      {
        SetValue(CfcProperty, value);
      }
    }
    /// <summary>
    /// 表示 Cfc 依赖项属性。
    /// </summary>
    public static readonly DependencyProperty CfcProperty = DependencyProperty.Register("Cfc", typeof(IPouCfc), typeof(PouCfcRectView), new PropertyMetadata(null, OnPropertyChanged_Cfc));
    /// <summary>
    /// 当 <see cref="Cfc"/> 属性发生改变时触发的事件。
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private static void OnPropertyChanged_Cfc(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is PouCfcRectView _rect)
        _rect.OnCfcChanged(e);
    }
    /// <summary>
    /// 当 <see cref="Cfc"/> 属性发生改变时触发的方法。
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnCfcChanged(DependencyPropertyChangedEventArgs e)
    {
      // Moving the Caret handler keeps selection tracking tied to the CFC that currently holds the
      // object; UpdateSelect then recomputes selection from the new caret.
      if (e.OldValue is IPouCfc _old)
        _old.Caret.CollectionChanged -= OnCaretChanged;
      if (e.NewValue is IPouCfc _new)
        _new.Caret.CollectionChanged += OnCaretChanged;
      UpdateSelect();
    }
    /// <summary>
    /// 设置和获取当前对象是否为虚拟。
    /// </summary>
    public bool IsVirtual
    {
      get
      {
        return (bool) GetValue(IsVirtualProperty);
      }
      set
      {
        SetValue(IsVirtualProperty, value);
      }
    }
    /// <summary>
    /// 表示 <see cref="IsVirtual"/> 依赖项属性。
    /// </summary>
    public static readonly DependencyProperty IsVirtualProperty = DependencyProperty.Register("IsVirtual", typeof(bool), typeof(PouCfcRectView), new PropertyMetadata(false, OnPropertyChanged_IsVirtual));
    /// <summary>
    /// 当 <see cref="IsVirtual"/> 属性发生改变时触发的事件。
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private static void OnPropertyChanged_IsVirtual(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is PouCfcRectView _rect)
        _rect.OnIsVirtualChanged(e);
    }
    /// <summary>
    /// 当 <see cref="IsVirtual"/> 属性发生改变时触发的方法。
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnIsVirtualChanged(DependencyPropertyChangedEventArgs e)
    {
      // Tick only affects the dashed outline of virtual objects, drawn in OnRender; Update
      // invalidates the control so the dash offset is redrawn.
      Update();
    }
    /// <summary>
    /// 设置和获取当前变化所在的位置。
    /// </summary>
    public int Tick
    {
      get
      {
        return (int) GetValue(TickProperty);
      }
      set
      {
        SetValue(TickProperty, value);
      }
    }
    /// <summary>
    /// 表示 Tick 依赖项属性。
    /// </summary>
    public static readonly DependencyProperty TickProperty = DependencyProperty.Register("Tick", typeof(int), typeof(PouCfcRectView), new PropertyMetadata(0, OnPropertyChanged_Tick));
    /// <summary>
    /// 当 <see cref="Tick"/> 属性发生改变时触发的事件。
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is PouCfcRectView _rect)
        _rect.OnTickChanged(e);
    }
    /// <summary>
    /// 当 <see cref="Tick"/> 属性发生改变时触发的方法。
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e)
    {
      Update();
    }
    /// <summary>
    /// 设置和获取当前变化的最大值。
    /// </summary>
    public int TickMax
    {
      get
      {
        return (int) GetValue(TickMaxProperty);
      }
      set
      {
        SetValue(TickMaxProperty, value);
      }
    }
    /// <summary>
    /// 表示 TickMax 依赖项属性。
    /// </summary>
    public static readonly DependencyProperty TickMaxProperty = DependencyProperty.Register("TickMax", typeof(int), typeof(PouCfcRectView), new PropertyMetadata(20, OnPropertyChanged_TickMax));
    /// <summary>
    /// 当 <see cref="TickMax"/> 属性发生改变时触发的事件。
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private static void OnPropertyChanged_TickMax(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is PouCfcRectView _rect)
        _rect.OnTickMaxChanged(e);
    }
    /// <summary>
    /// 当 <see cref="TickMax"/> 属性发生改变时触发的方法。
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnTickMaxChanged(DependencyPropertyChangedEventArgs e)
    {
      // TickMax is the divisor of the dash offset 16·Tick/TickMax. With the default 20, Tick 5
      // gives an offset of 4, half of one 8-unit dash period. The division is floating point, so
      // TickMax 0 yields infinity or NaN instead of throwing.
      Update();
    }
    /// <summary>
    /// 设置和获取当前鼠标击中的区域。
    /// </summary>
    public IPouCfcJudgeZone MouseHit
    {
      get
      {
        return (IPouCfcJudgeZone) GetValue(MouseHitProperty);
      }
      set
      {
        SetValue(MouseHitProperty, value);
      }
    }
    /// <summary>
    /// 表示 MouseHit 依赖项属性。
    /// </summary>
    public static readonly DependencyProperty MouseHitProperty = DependencyProperty.Register("MouseHit", typeof(IPouCfcJudgeZone), typeof(PouCfcRectView), new PropertyMetadata(null, OnPropertyChanged_MouseHit));
    /// <summary>
    /// 当 <see cref="MouseHit"/> 属性发生改变时触发的事件。
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private static void OnPropertyChanged_MouseHit(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is PouCfcRectView _rect)
        _rect.OnMouseHitChanged(e);
    }
    /// <summary>
    /// 当 <see cref="MouseHit"/> 属性发生改变时触发的方法。
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnMouseHitChanged(DependencyPropertyChangedEventArgs e)
    {
      // Redraws so the hover highlight follows the new zone.
      InvalidateVisual();
      // A non-null hit always overwrites the root's value. Clearing only reaches the root while it
      // still holds the zone this view set before, so one rect losing the mouse does not wipe a
      // hit another rect has just reported.
      if (root != null)
        if (MouseHit != null || root.MouseHit == e.OldValue)
          root.MouseHit = MouseHit;
    }
    /// <summary>
    /// 设置和获取当前对象是否被选中。
    /// </summary>
    public bool IsSelected
    {
      get
      {
        return (bool) GetValue(IsSelectedProperty);
      }
      set
      {
        SetValue(IsSelectedProperty, value);
      }
    }
    /// <summary>
    /// 表示 IsSelected 依赖项属性。
    /// </summary>
    public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(PouCfcRectView), new PropertyMetadata(false, OnPropertyChanged_IsSelected));
    /// <summary>
    /// 当 <see cref="IsSelected"/> 属性发生改变时触发的事件。
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private static void OnPropertyChanged_IsSelected(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is PouCfcRectView _rect)
        _rect.OnIsSelectedChanged(e);
    }
    /// <summary>
    /// 当 <see cref="IsSelected"/> 属性发生改变时触发的方法。
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnIsSelectedChanged(DependencyPropertyChangedEventArgs e)
    {
      // Update invalidates the control, so the selection rectangle in OnRender appears or
      // disappears.
      Update();
    }
    /// <summary>
    /// 所在的 CFC 视图。
    /// </summary>
    internal PouCfcView root;
    /// <summary>
    /// 当前对象中被选中的参数。
    /// </summary>
    private ObservableCollection<IPouCfcArgument> selectedarguments = new ObservableCollection<IPouCfcArgument>();
    /// <summary>
    /// 冻结静态画刷和画笔。
    /// </summary>
    static PouCfcRectView()
    {
      // Freezing makes the shared static brushes and pens read-only, so WPF lets them be used
      // across threads and skips change tracking on them.
      Brush_Line.Freeze();
      Brush_Selected.Freeze();
      Fill_Rect.Freeze();
      Fill_Iden.Freeze();
      Fill_Mouse.Freeze();
      Fill_Selected.Freeze();
      Pen_Line.Freeze();
      Pen_Selected.Freeze();
    }
    /// <summary>
    /// 初始化类的新实例。
    /// </summary>
    public PouCfcRectView()
    {
      // Hooked before anything else so that every later change to the selected arguments triggers
      // Update and a redraw.
      selectedarguments.CollectionChanged += OnSelectedArgumentChanged;
      InitializeComponent();
      // Core is still null here, so this call only hides the control until an object is assigned.
      Update();
      Loaded += OnLoaded;
      Unloaded += OnUnloaded;
    }
    /// <summary>
    /// 按照显示的对象来重新设置位置。
    /// </summary>
    public void Update()
    {
      // Without an object there is nothing to place, so the control is hidden rather than drawn at
      // a stale position.
      if (Core == null)
      {
        Visibility = Visibility.Hidden;
        return;
      }
      double _w = PouCfcViewObject.UnitWidth;
      double _h = PouCfcViewObject.UnitHeight;
      // Grid units become pixels, with one PinWidth margin on each side for pins. For example, X 3
      // and Width 4 give Left = 3·UnitWidth − PinWidth and Width = 4·UnitWidth + 2·PinWidth, so
      // the body itself covers columns 3 to 7.
      Canvas.SetLeft(this, Core.X * _w - PouCfcViewObject.PinWidth);
      Canvas.SetTop(this, Core.Y * _h);
      Width = Core.Width * _w + PouCfcViewObject.PinWidth * 2;
      Height = Core.Height * _h;
      // Virtual objects are drawn half transparent.
      Opacity = IsVirtual ? 0.5d : 1.0d;
      InvalidateVisual();
      Visibility = Visibility.Visible;
    }
    /// <summary>
    /// 按照选择状态更新选择是否开启。
    /// </summary>
    public void UpdateSelect()
    {
      // Without a CFC, IsSelected and the argument list keep their previous values.
      if (Cfc == null)
        return;
      // The object counts as selected only when the caret holds the object itself, not just one of
      // its arguments.
      IsSelected = Cfc.Caret.Contains(Core);
      // Iterates over a snapshot because the collection is changed inside the loop. It drops
      // arguments that have left the caret or belong to another object, for example after Core
      // changed.
      foreach (IPouCfcArgument _arg in selectedarguments.ToArray())
        if (!Cfc.Caret.Contains(_arg) || _arg.Parent != Core)
          selectedarguments.Remove(_arg);
      // Adds caret arguments owned by this Core, skipping ones already present. Each add or remove
      // raises CollectionChanged and so calls Update.
      for (int _i = 0; _i < Cfc.Caret.Count; _i++)
        if (Cfc.Caret[_i] is IPouCfcArgument _arg)
          if (_arg.Parent == Core && !selectedarguments.Contains(_arg))
            selectedarguments.Add(_arg);
    }
    /// <summary>
    /// 当加载时触发的方法。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void OnLoaded(object sender, RoutedEventArgs e)
    {
      // The enclosing view is found only once the control is in the visual tree, so MouseHit
      // reaches the root only while this control is loaded.
      root = this.FindAncestor<PouCfcView>();
    }
    /// <summary>
    /// 当卸载时触发的方法。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void OnUnloaded(object sender, RoutedEventArgs e)
    {
      // Dropping the reference stops a detached control from writing hover state into the CFC view
      // it left.
      root = null;
    }
    void OnCorePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Only the geometry properties move or resize the control, and the Update call goes through
      // MW.DispatcherInvoke. Any other property name is ignored here.
      switch (e.PropertyName)
      {
        case "X":
        case "Y":
        case "Width":
        case "Height":
          MW.DispatcherInvoke( Update);
          break;
      }
    }

    /// <summary>
    /// 画出控件。
    /// </summary>
    /// <param name="ctx"></param>
    protected override void OnRender(DrawingContext ctx)
    {
      base.OnRender(ctx);
      Brush _b = Fill_Rect;
      Pen _pen = Pen_Line;
      double _w = PouCfcViewObject.UnitWidth;
      double _h = PouCfcViewObject.UnitHeight;
      PouCfcViewObject _view = Core?.View as PouCfcViewObject;
      // Judge zones and width divides come from a PouCfcViewObject, so an object without one is
      // not drawn at all.
      if (_view == null)
        return;
      if (IsVirtual)
      {
        // Virtual objects get a fresh unfrozen pen: 4 on, 4 off, with its offset moved by Tick so
        // the dashes shift as Tick advances.
        _pen = new Pen(Brush_Line, 1);
        _pen.DashStyle = new DashStyle(new double[] { 4, 4 }, 16d * Tick / TickMax);
        _pen.DashCap = PenLineCap.Flat;
      }
      StreamGeometry _geo = new StreamGeometry();
      using (StreamGeometryContext _sgc = _geo.Open())
      {
        // Body bounds sit inside the pin margins. The top starts one row down, except for inputs,
        // which use the full height from 0.
        double _xl = PouCfcViewObject.PinWidth,
          _xr = Width - PouCfcViewObject.PinWidth,
          _yt = _h,
          _yb = Height;
        if (Core is IPouCfcInput)
          _yt = 0.0d;
        // Jumps move the left edge in by JumpLeftWidth to make room for their arrow. Returns move
        // both edges in by ReturnArrowWidth.
        if (Core is IPouCfcJump)
          _xl += PouCfcViewObject.JumpLeftWidth;
        else if (Core is IPouCfcReturn)
          _xl += PouCfcViewObject.ReturnArrowWidth;
        if (Core is IPouCfcReturn)
          _xr -= PouCfcViewObject.ReturnArrowWidth;
        // A closed, filled figure running from top-left to bottom-left, then bottom-right, then
        // top-right, and back.
        _sgc.BeginFigure(new Point(_xl, _yt), true, true);
        _sgc.LineTo(new Point(_xl, _yb), true, false);
        _sgc.LineTo(new Point(_xr, _yb), true, false);
        _sgc.LineTo(new Point(_xr, _yt), true, false);
        // Each Change zone gets a horizontal line through its vertical middle. It is shifted by
        // PinWidth because zone rects are in body coordinates; GetMouseHit removes the same
        // offset.
        foreach (PouCfcJudgeZone _judge in _view.JudgeZones)
          if (_judge.E == Enum_PouCfcJudgeZone.Change)
          {
            Rect _rect = _judge.Rect;
            double _x1 = _rect.Left + PouCfcViewObject.PinWidth, _x2 = _rect.Right + PouCfcViewObject.PinWidth, _y1 = _rect.Y + _rect.Height / 2, _y2 = _y1;
            _sgc.BeginFigure(new Point(_x1, _y1), true, false);
            _sgc.LineTo(new Point(_x2, _y2), true, false);
          }
        // A filled triangle pointing right, spanning rows 1 to 2, in the gap left by
        // JumpLeftWidth.
        if (Core is IPouCfcJump)
        {
          double _dx1 = PouCfcViewObject.PinWidth, _dx2 = _dx1 + PouCfcViewObject.JumpLeftWidth;
          _sgc.BeginFigure(new Point(_dx1, _h), true, true);
          _sgc.LineTo(new Point(_dx2, _h * 1.5d), true, false);
          _sgc.LineTo(new Point(_dx1, _h * 2.0d), true, false);
        }
        if (Core is IPouCfcReturn)
        {
          // Two filled triangles: one pointing left at the body's left edge, and one pointing
          // right ending at PinWidth + Core.Width·UnitWidth.
          double _dx1 = PouCfcViewObject.PinWidth, _dx2 = _dx1 + PouCfcViewObject.ReturnArrowWidth, _dx3 = PouCfcViewObject.PinWidth + Core.Width * _w, _dx4 = _dx3 - PouCfcViewObject.ReturnArrowWidth;
          _sgc.BeginFigure(new Point(_dx2, _h), true, true);
          _sgc.LineTo(new Point(_dx1, _h * 1.5d), true, false);
          _sgc.LineTo(new Point(_dx2, _h * 2.0d), true, false);
          _sgc.BeginFigure(new Point(_dx4, _h), true, true);
          _sgc.LineTo(new Point(_dx3, _h * 1.5d), true, false);
          _sgc.LineTo(new Point(_dx4, _h * 2.0d), true, false);
        }
        // Separators are placed at the running sums of WidthDivides, without the last entry, which
        // ends at the right edge. For example, divides 2u, 3u and 1u give lines at PinWidth+2u and
        // PinWidth+5u. These figures are unfilled.
        if (Core is IPouCfcCombiner || Core is IPouCfcSelector)
        {
          double _dx = PouCfcViewObject.PinWidth,
            _dy1 = _h,
            _dy2 = Height;
          for (int _i = 0; _i < _view.WidthDivides.Count() - 1; _i++)
          {
            _dx += _view.WidthDivides[_i];
            _sgc.BeginFigure(new Point(_dx, _dy1), false, false);
            _sgc.LineTo(new Point(_dx, _dy2), true, false);
          }
        }
      }
      // All figures are drawn in one call with the same fill and pen. The open single-line figures
      // enclose no area, so only their strokes show.
      ctx.DrawGeometry(_b, _pen, _geo);
      FontUnit _font = FS[Enum_FontUsage.FbdUnit, Enum_FontStatus.Normal];
      {
        // The identifier badge is a 20×20 rounded box at the right edge, half a row down, with its
        // text centered inside a 20-unit width.
        FormattedText _text = new FormattedText(Core.Identify.ToString(), System.Threading.Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, _font.Typeface, _font.FontSize, _font.Foreground);
        _text.MaxTextWidth = 20;
        _text.TextAlignment = TextAlignment.Center;
        ctx.DrawRoundedRectangle(Fill_Iden, _pen, new Rect(Width - 20, _h / 2, 20, 20), 2, 2);
        ctx.DrawText(_text, new Point(Width - 20, _h / 2));
        // The highlight uses the same bounds as the outline and is skipped for virtual objects.
        if (IsSelected && !IsVirtual)
        {
          double _lx = PouCfcViewObject.PinWidth, _rx = Width - PouCfcViewObject.PinWidth, _ty = _h, _by = Height;
          if (Core is IPouCfcInput)
            _ty = 0;
          if (Core is IPouCfcJump)
            _lx += PouCfcViewObject.JumpLeftWidth;
          else if (Core is IPouCfcReturn)
            _lx += PouCfcViewObject.ReturnArrowWidth;
          if (Core is IPouCfcReturn)
            _rx -= PouCfcViewObject.ReturnArrowWidth;
          ctx.DrawRectangle(Fill_Selected, Pen_Selected, new Rect(_lx, _ty, _rx - _lx, _by - _ty));
        }
        foreach (IPouCfcArgument _arg in selectedarguments)
        {
          // Each selected argument gets an 8×8 square centered at ((X+1)·UnitWidth,
          // (Y+0.5)·UnitHeight). For example, X 0 and Y 2 put its center at (UnitWidth,
          // 2.5·UnitHeight).
          double _xpos = PouCfcViewObject.UnitWidth * (_arg.X + 1), _ypos = PouCfcViewObject.UnitHeight * (_arg.Y + 0.5d);
          ctx.DrawRectangle(Brush_Selected, null, new Rect(_xpos - 4, _ypos - 4, 8, 8));
        }
        // Zone texts and the hover fill are drawn last, so they sit on top of the outline and the
        // selection fill.
        foreach (PouCfcJudgeZone _judge in _view.JudgeZones)
        {
          Rect _rect = _judge.Rect;
          // Rect is a struct, so shifting this local copy leaves the zone's stored Rect unchanged.
          _rect.X += PouCfcViewObject.PinWidth;
          if (_judge.Text != null)
            ctx.DrawText(_judge.Text, _rect.TopLeft);
          // Compared by reference with the zone GetMouseHit returned.
          if (_judge == MouseHit)
            ctx.DrawRectangle(Fill_Mouse, null, _rect);
        }
      }
    }
    /// <summary>
    /// 当鼠标进入时触发的方法。
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseEnter(MouseEventArgs e)
    {
      base.OnMouseEnter(e);
      MouseHit = GetMouseHit(e);
    }
    /// <summary>
    /// 当鼠标离开时触发的方法。
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseLeave(MouseEventArgs e)
    {
      base.OnMouseLeave(e);
      // Clearing here reaches the root only if the root still holds this view's zone; see
      // OnMouseHitChanged.
      MouseHit = null;
    }
    /// <summary>
    /// 当鼠标移动时触发的方法。
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      MouseHit = GetMouseHit(e);
    }
    /// <summary>
    /// 获取鼠标当前所在位置的对象。
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    protected IPouCfcJudgeZone GetMouseHit(MouseEventArgs e)
    {
      // Virtual objects and objects without a view report no hits.
      if (Core?.View == null)
        return null;
      if (IsVirtual)
        return null;
      Point _point = e.GetPosition(this);
      // Removes the pin margin so the point is in the same coordinates as the zone rects.
      _point.X -= PouCfcViewObject.PinWidth;
      PouCfcViewObject _view = (PouCfcViewObject) Core?.View;
      if (_view == null)
        return null;
      IList<PouCfcJudgeZone> _judges = _view.JudgeZones;
      if (_judges == null)
        return null;
      // Where zones overlap, the first one in the list wins; the result is null when no zone
      // contains the point.
      return _judges.FirstOrDefault(_judge => _judge.Rect.Contains(_point));
    }
    /// <summary>
    /// 当 CFC 的选择发生改变时触发的方法。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void OnCaretChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      // Caret additions and removals both recompute selection in full, whatever the change was.
      UpdateSelect();
    }
    /// <summary>
    /// 当选择的参数发生改变时触发的方法。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void OnSelectedArgumentChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      // Redraws so argument markers match the current selection.
      Update();
    }
  }
}
