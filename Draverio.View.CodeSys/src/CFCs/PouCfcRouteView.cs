/*
 * Draws the wires of one CFC route as a single stroked geometry. For each target there is a
 * polyline that starts at the source argument's cell and follows that target's Moves. Targets
 * flagged direct also get a straight line from source to target. Grid cells are turned into pixel
 * cell centers by ToReal.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.CFCs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.CodeSys.CFCs
{
  /// <summary>
  /// 参数线视图。
  /// </summary>
  public partial class PouCfcRouteView : UserControl
  {
    /// <summary>
    /// 线条画刷。
    /// </summary>
    public static Brush Brush_Line = new SolidColorBrush(Color.FromArgb(255, 32, 32, 32));
    /// <summary>
    /// 直连线画刷。
    /// </summary>
    public static Brush Brush_Direct = new SolidColorBrush(Color.FromArgb(255, 32, 32, 128));
    /// <summary>
    /// 线条画笔。
    /// </summary>
    public static Pen Pen_Line = new Pen(Brush_Line, 1);
    /// <summary>
    /// 直连线画笔。
    /// </summary>
    public static Pen Pen_Direct = new Pen(Brush_Direct, 1);
    /// <summary>
    /// 当前进行绘制的核心对象。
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
    /// 表示 Core 依赖属性的定义。
    /// </summary>
    public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IPouCfcObject), typeof(PouCfcRouteView), new PropertyMetadata(null, OnPropertyChanged_Core));
    /// <summary>
    /// 当 <see cref="Core"/> 属性发生改变后触发的事件。
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is PouCfcRouteView _rect)
        _rect.OnCoreChanged(e);
    }
    /// <summary>
    /// 当 <see cref="Core"/> 属性发生改变后触发的方法。
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
    {
      Update();
    }
    /// <summary>
    /// 冻结静态画刷和画笔。
    /// </summary>
    static PouCfcRouteView()
    {
      Brush_Line.Freeze();
      Brush_Direct.Freeze();
      Pen_Line.Freeze();
      Pen_Direct.Freeze();
    }
    /// <summary>
    /// 初始化类的新实例。
    /// </summary>
    public PouCfcRouteView()
    {
      InitializeComponent();
    }
    /// <summary>
    /// 按照显示的对象来重新设置 UI。
    /// </summary>
    public void Update()
    {
      // Only invalidates. Nothing here listens to the route, so changes to its content repaint
      // only when Update is called or Core is replaced.
      InvalidateVisual();
    }
    /// <summary>
    /// 将虚拟坐标变换为真实坐标。
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    protected Point ToReal(int x, int y)
    {
      // Maps a cell to its pixel center; for example, cell (2, 3) becomes (2.5·UnitWidth,
      // 3.5·UnitHeight).
      return new Point()
      {
        X = PouCfcViewObject.UnitWidth * (x + 0.5),
        Y = PouCfcViewObject.UnitHeight * (y + 0.5),
      };
    }
    /// <summary>
    /// 当绘制时触发的方法。
    /// </summary>
    /// <param name="ctx"></param>
    protected override void OnRender(DrawingContext ctx)
    {
      base.OnRender(ctx);
      // Objects that are not routes draw nothing.
      if (!(Core is IPouCfcRoute))
        return;
      IPouCfcRoute _route = Core as IPouCfcRoute;
      IPouCfcArgument _src = _route.Source;
      StreamGeometry _geo = new StreamGeometry();
      using (StreamGeometryContext _sgc = _geo.Open())
      {
        for (int _i = 0; _i < _route.Count; _i++)
        {
          IPouCfcRouteTarget _target = _route[_i];
          // The absolute cell is the parent's position plus the argument's offset. It is reset for
          // every target, so each path starts at the source.
          int _x = _src.Parent.X + _src.X, _y = _src.Parent.Y + _src.Y;
          _sgc.BeginFigure(ToReal(_x, _y), true, false);
          for (int _j = 0; _j < _target.Moves.Count(); _j++)
          {
            int _m = _target.Moves[_j];
            // Moves alternate: even indexes step horizontally and odd ones vertically. For
            // example, Moves 3, −2, 1 starting from (5, 4) pass through (8, 4), (8, 2) and (9, 2).
            switch (_j & 1)
            {
              case 0:
                _x += _m;
                break;
              case 1:
                _y += _m;
                break;
            }
            _sgc.LineTo(ToReal(_x, _y), true, false);
          }
        }
      }
      ctx.DrawGeometry(null, Pen_Line, _geo);
      for (int _i = 0; _i < _route.Count; _i++)
      {
        IPouCfcRouteTarget _target = _route[_i];
        // Direct targets also get a straight line from the source cell center to the target
        // argument's cell center, drawn over the routed path and ignoring its Moves.
        if (!_target.IsDirect)
          continue;
        int _x1 = _src.Parent.X + _src.X, _y1 = _src.Parent.Y + _src.Y;
        Point _p1 = ToReal(_x1, _y1);
        int _x2 = _target.Target.Parent.X + _target.Target.X, _y2 = _target.Target.Parent.Y + _target.Target.Y;
        Point _p2 = ToReal(_x2, _y2);
        ctx.DrawLine(Pen_Direct, _p1, _p2);
      }
    }
  }
}
