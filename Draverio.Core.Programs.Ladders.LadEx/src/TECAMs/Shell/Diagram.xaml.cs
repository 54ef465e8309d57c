/*
 * A WPF control that plots a TECAMDataSet's cam curve in UI_Tendency as position, velocity or
 * acceleration against x. Setting Core builds a new Curve. The Curve change then moves the Updated
 * subscription from the old curve to the new one and redraws. The EnumSelect radio buttons switch
 * the plotted quantity and also redraw. UpdateCurve builds a fresh MTendencyBoxCore from the
 * curve's key points and midpoints, hands it to UI_Tendency, and then disposes the core it
 * replaced.
 */
using Draverio.Common.UI;
using Draverio.Common.UI.Tendencies;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Curves;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Shell
{
    /// <summary>
    /// Diagram.xaml 的交互逻辑
    /// </summary>
    public partial class Diagram : UserControl
    {
        /// <summary>
        /// Diagram组件对象初始化
        /// </summary>
        public Diagram()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 核心定位项
        /// </summary>
        public TECAMDataSet Core
        {
            get { return (TECAMDataSet)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// 核心定位项
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(TECAMDataSet), typeof(Diagram),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>
        /// [依赖属性触发]核心定位项
        /// </summary>
        /// <param name="d">依赖对象</param>
        /// <param name="e">属性事件参数</param>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback forwards to the instance's virtual handler so that subclasses
            // can override the reaction.
            if (d is Diagram)
            ((Diagram)d).OnCoreChanged(e);
        }

        /// <summary>
        /// [依赖属性虚触发]核心定位项
        /// </summary>
        /// <param name="e">属性事件参数</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // A new Curve is built on every Core change. Setting Curve fires OnCurveChanged, which
            // redraws. When Core becomes null, UpdateCurve returns early and the previous plot
            // stays in place.
            Curve = Core != null ? new Curve(Core) : null;
        }

        /// <summary>
        /// 核心曲线对象
        /// </summary>
        public Curve Curve
        {
            get { return (Curve)GetValue(CurveProperty); }
            set { SetValue(CurveProperty, value); }
        }
        /// <summary>
        /// 核心曲线对象
        /// </summary>
        public static readonly DependencyProperty CurveProperty =
            DependencyProperty.Register("Curve", typeof(Curve), typeof(Diagram),
                new PropertyMetadata(null, OnPropertyChanged_Curve));

        /// <summary>
        /// [依赖属性触发]核心曲线对象
        /// </summary>
        /// <param name="d">依赖对象</param>
        /// <param name="e">属性事件参数</param>
        private static void OnPropertyChanged_Curve(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Diagram)
                ((Diagram)d).OnCurveChanged(e);
        }

        /// <summary>
        /// [依赖属性虚触发]核心曲线对象
        /// </summary>
        /// <param name="e">属性事件参数</param>
        protected virtual void OnCurveChanged(DependencyPropertyChangedEventArgs e)
        {
            // Unhooking the old curve stops its updates from redrawing this control with data that
            // no longer belongs to it.
            if(e.OldValue is Curve)
            {
                ((Curve)e.OldValue).Updated -= OnCurveUpdated;
            }

            if (e.NewValue is Curve)
            {
                ((Curve)e.NewValue).Updated += OnCurveUpdated;
            }

            // The redraw runs after rewiring, so the plot always reflects the new curve, or stays
            // as it was when the curve is null.
            UpdateCurve();
        }

        /// <summary>
        /// 选择属性
        /// </summary>
        public Enum_XYPenningSelect EnumSelect
        {
            get { return (Enum_XYPenningSelect)GetValue(EnumSelectProperty); }
            set { SetValue(EnumSelectProperty, value); }
        }
        /// <summary>
        /// 选择属性
        /// </summary>
        public static readonly DependencyProperty EnumSelectProperty =
            DependencyProperty.Register("EnumSelect", typeof(Enum_XYPenningSelect), typeof(Diagram),
                new PropertyMetadata(Enum_XYPenningSelect.Move, OnPropertyChanged_EnumSelect));

        /// <summary>
        /// [依赖属性触发]选择属性
        /// </summary>
        /// <param name="d">依赖对象</param>
        /// <param name="e">属性事件参数</param>
        private static void OnPropertyChanged_EnumSelect(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Diagram)
                ((Diagram)d).OnEnumSelectChanged(e);
        }

        /// <summary>
        /// [依赖属性虚触发]选择属性
        /// </summary>
        /// <param name="e">属性事件参数</param>
        protected virtual void OnEnumSelectChanged(DependencyPropertyChangedEventArgs e)
        {
            // Checking a radio button raises its Checked handler, which sets EnumSelect to the
            // same value. A dependency property does not call back on an unchanged value, so this
            // does not recurse.
            switch (EnumSelect)
            {
                case Enum_XYPenningSelect.Move:
                    RB_Move.IsChecked = true;
                    // VerticalFloatTail is 0 in Move mode and 3 in the Velocity and Accelerate
                    // modes.
                    UI_Tendency.VerticalFloatTail = 0;
                    break;
                case Enum_XYPenningSelect.Velocity:
                    RB_Velocity.IsChecked = true;
                    UI_Tendency.VerticalFloatTail = 3;
                    break;
                case Enum_XYPenningSelect.Accelerate:
                    RB_Accelerate.IsChecked = true;
                    UI_Tendency.VerticalFloatTail = 3;
                    break;
            }
            UpdateCurve();
        }

        /// <summary>
        /// 关键点转换为趋势点
        /// </summary>
        /// <param name="kp">关键点算法</param>
        /// <returns>触点组对象</returns>
        protected MTendencyPoint ToTendencyPoint(KeyPoint kp)
        {
            return new MTendencyPoint() { X = kp.X, Y = kp.Y };
        }

        /// <summary>
        /// 中间点转换为趋势点
        /// </summary>
        /// <param name="mp">中间点算法</param>
        /// <returns>触点组对象</returns>
        protected MTendencyPoint ToTendencyPoint(MidPoint mp)
        {
            return new MTendencyPoint() { X = mp.X, Y = mp.Y };
        }

        /// <summary>
        /// 更新曲线界面
        /// </summary>
        public void UpdateCurve()
        {
            // Both Core and Curve must be set; if either is null, the existing plot is left
            // untouched.
            if (Core == null) return;
            if (Curve == null) return;
            MTendencyBoxCore nt = new MTendencyBoxCore();
            double x0, x1, y0, y1;
            Core.GetDimension(out x0, out x1, out y0, out y1);
            // This adds a 10 percent vertical margin. A bound of 0, such as the y0 from
            // FollowParams.GetDimension, stays 0.
            y0 = y0 * 1.1;
            y1 = y1 * 1.1;
            var f = EnumSelect;
            switch (f)
            {
                case Enum_XYPenningSelect.Move:
                    nt.IsDimensionLocked = true;
                    // The position bounds come from GetDimension and are locked, so the view does
                    // not refit to the points.
                    nt.Dimension = new MTendencyRectangle(x0, y0, x1 - x0, y1 - y0);
                    if (Curve.GetKeyPointCount() != 0)
                    {
                        KeyPoint kp0 = Curve.GetKeyPoint(0);
                        MTendencyPoint mp0 = ToTendencyPoint(kp0);
                        MTendencyKeyPoint mkp0 = new MTendencyKeyPoint() { Point = mp0 };
                        nt.Add(mp0);
                        nt.KeyPoints.Add(mkp0);
                        // Segment i runs from key point i-1 to key point i. Its midpoints are the
                        // indices from GetKeyPointMidIndex(i-1) up to, but not including,
                        // GetKeyPointMidIndex(i). Each key point is added both as a plotted point
                        // and as a marker in KeyPoints.
                        for (int i = 1; i < Curve.GetKeyPointCount(); i++)
                        {
                            int bg = Curve.GetKeyPointMidIndex(i - 1);
                            int ed = Curve.GetKeyPointMidIndex(i);
                            for (int j = bg; j < ed; j++)
                            {
                                MidPoint mp = Curve.GetMidPoint(j);
                                nt.Add(ToTendencyPoint(mp));
                            }
                            KeyPoint kp = Curve.GetKeyPoint(i);
                            MTendencyPoint mps = ToTendencyPoint(kp);
                            MTendencyKeyPoint mkp = new MTendencyKeyPoint() { Point = mps };
                            nt.Add(mps);
                            nt.KeyPoints.Add(mkp);
                        }
                    }
                    break;
                case Enum_XYPenningSelect.Velocity:
                    nt.IsDimensionLocked = true;
                    if (Curve.GetKeyPointCount() != 0)
                    {
                        double minv = 0.0, maxv = 0.0;
                        double _x = Curve.GetKeyPoint(0).X;
                        // The first key point opens segment 1, so its velocity is evaluated with
                        // that segment.
                        double _y = Curve.GetVelocity(1, _x);
                        var kp0 = new MTendencyPoint() { X = _x, Y = _y };
                        MTendencyKeyPoint mkp0 = new MTendencyKeyPoint() { Point = kp0 };
                        nt.Add(kp0);
                        nt.KeyPoints.Add(mkp0);
                        for (int i = 1; i < Curve.GetKeyPointCount(); i++)
                        {
                            int bg = Curve.GetKeyPointMidIndex(i - 1);
                            int ed = Curve.GetKeyPointMidIndex(i);
                            for (int j = bg; j < ed; j++)
                            {
                                MidPoint mp = Curve.GetMidPoint(j);
                                double mpx = mp.X;
                                double mpv = Curve.GetVelocity(i, mpx);
                                nt.Add(new MTendencyPoint() { X = mpx, Y = mpv });
                                // Bounds grow by ±|v|, which keeps the range symmetric about zero.
                                // Example: values of 1.5 and -2.0 give -2.0 to 2.0.
                                minv = Math.Min(minv, -Math.Abs(mpv));
                                maxv = Math.Max(maxv, Math.Abs(mpv));
                                _x = mpx;
                                _y = mpv;
                            }
                            double kpx = Curve.GetKeyPoint(i).X;
                            double kpv = Curve.GetVelocity(i, kpx);
                            var kp = new MTendencyPoint() { X = kpx, Y = kpv };
                            MTendencyKeyPoint mkp = new MTendencyKeyPoint() { Point = kp };
                            nt.Add(kp);
                            nt.KeyPoints.Add(mkp);
                            minv = Math.Min(minv, -Math.Abs(kpv));
                            maxv = Math.Max(maxv, Math.Abs(kpv));
                            _x = kpx;
                            _y = kpv;
                            // An all-zero speed would give an empty range; fall back to -1..1
                            // before scaling.
                            // Example: peak |v| 2.0 gives a range of -2.2 to 2.2.
                            y0 = (minv == 0.0 ? -1.0 : minv) * 1.1;
                            y1 = (maxv == 0.0 ? 1.0 : maxv) * 1.1;
                            // The dimension is rebuilt after every segment, and only the last one
                            // stays. With a single key point the loop never runs and no dimension
                            // is assigned.
                            nt.Dimension = new MTendencyRectangle(x0, y0, x1 - x0, y1 - y0);
                        }
                    }
                    break;
                case Enum_XYPenningSelect.Accelerate:
                    nt.IsDimensionLocked = true;
                    if (Curve.GetKeyPointCount() != 0)
                    {
                        double minv = 0.0, maxv = 0.0;
                        double _x = Curve.GetKeyPoint(0).X;
                        double _y = Curve.GetAccelerate(1, _x);
                        var kp0 = new MTendencyPoint() { X = _x, Y = _y };
                        MTendencyKeyPoint mkp0 = new MTendencyKeyPoint() { Point = kp0 };
                        nt.Add(kp0);
                        nt.KeyPoints.Add(mkp0);
                        for (int i = 1; i < Curve.GetKeyPointCount(); i++)
                        {
                            int bg = Curve.GetKeyPointMidIndex(i - 1);
                            int ed = Curve.GetKeyPointMidIndex(i);
                            // Acceleration can jump at a key point, so segment i first adds a
                            // point at key point i-1's x using segment i's value. The same x
                            // therefore carries both the previous segment's end value and this
                            // segment's start value, which draws the step.
                            double ___x = Curve.GetKeyPoint(i - 1).X;
                            double ___y = Curve.GetAccelerate(i, ___x);
                            var kp__ = new MTendencyPoint() { X = ___x, Y = ___y };
                            MTendencyKeyPoint mkp__ = new MTendencyKeyPoint() { Point = kp__ };
                            nt.Add(kp__);
                            nt.KeyPoints.Add(mkp__);
                            minv = Math.Min(minv, -Math.Abs(___y));
                            maxv = Math.Max(maxv, Math.Abs(___y));
                            _x = ___x;
                            _y = ___y;
                            // The midpoints and end key point follow the same scheme as Velocity,
                            // but use GetAccelerate.
                            for (int j = bg; j < ed; j++)
                            {
                                MidPoint mp = Curve.GetMidPoint(j);
                                double mpx = mp.X;
                                double mpv = Curve.GetAccelerate(i, mpx);
                                nt.Add(new MTendencyPoint() { X = mpx, Y = mpv });
                                minv = Math.Min(minv, -Math.Abs(mpv));
                                maxv = Math.Max(maxv, Math.Abs(mpv));
                                _x = mpx;
                                _y = mpv;
                            }
                            double kpx = Curve.GetKeyPoint(i).X;
                            double kpv = Curve.GetAccelerate(i, kpx);
                            var kp = new MTendencyPoint() { X = kpx, Y = kpv };
                            MTendencyKeyPoint mkp = new MTendencyKeyPoint() { Point = kp };
                            nt.Add(kp);
                            nt.KeyPoints.Add(mkp);
                            minv = Math.Min(minv, -Math.Abs(kpv));
                            maxv = Math.Max(maxv, Math.Abs(kpv));
                            _x = kpx;
                            _y = kpv;
                            // This applies the same zero fallback and 10 percent margin as the
                            // velocity range.
                            y0 = (minv == 0.0 ? -1.0 : minv) * 1.1;
                            y1 = (maxv == 0.0 ? 1.0 : maxv) * 1.1;
                            nt.Dimension = new MTendencyRectangle(x0, y0, x1 - x0, y1 - y0);
                        }
                    }
                    break;
            }
            // The new core is assigned before the old one is disposed, so UI_Tendency never holds
            // a disposed core. On the first draw there is nothing to dispose.
            MTendencyBoxCore nbu = UI_Tendency.Core;
            UI_Tendency.Core = nt;
            if (nbu == null) return;
            nbu.Dispose();
        }

        /// <summary>
        /// [响应]运动检查
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发参数</param>
        private void RB_Move_Checked(object sender, RoutedEventArgs e)
        {
            // This assignment drives OnEnumSelectChanged, which syncs the radio buttons and
            // redraws.
            EnumSelect = Enum_XYPenningSelect.Move;
        }

        /// <summary>
        /// [响应]速度检查
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发参数</param>
        private void RB_Velocity_Checked(object sender, RoutedEventArgs e)
        {
            EnumSelect = Enum_XYPenningSelect.Velocity;
        }

        /// <summary>
        /// [响应]加速度检查
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发参数</param>
        private void RB_Accelerate_Checked(object sender, RoutedEventArgs e)
        {
            EnumSelect = Enum_XYPenningSelect.Accelerate;
        }

        /// <summary>
        /// 核心属性更新
        /// </summary>
        private void OnCorePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 曲线属性更新
        /// </summary>
        private void OnCurveUpdated(object sender, EventArgs e)
        {
            // Any update on the subscribed curve rebuilds the whole plot in the current mode.
            UpdateCurve();
        }
    }
}
