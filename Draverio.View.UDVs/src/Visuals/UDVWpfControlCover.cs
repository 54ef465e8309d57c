/*
 * Draws an editing overlay on top of a UDV shape: dashed outlines, plus small square handles
 * placed either at the shape's own control points or at the corners and edge midpoints of the
 * control's bounds. The DataContext and three boolean dependency properties decide what gets
 * drawn. A change to any of those booleans, to the size, to the DataContext, or a collection
 * change raised by the DataContext calls InvalidateVisual, so OnRender runs again with the current
 * state. The pens and brushes are static, built and frozen once in the static constructor, and
 * shared by every instance. MouseActionPrepare is stored, but changing it does not trigger a
 * redraw in this class.
 */
using Draverio.Common.Collection;
using Draverio.Common.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// UDVのオブジェクト上面に表示されるコントロールのパス。
    /// </summary>
    /// <since>2.0.0.0</since>
    public class UDVWpfControlCover : Control
    {
        // [静的フィールド]

        public static Pen Pen_BlackDash_HalfVisible; // 2.0.0.0
        /// <summary>
        /// Static pens and brushes are shared by every cover. OnRender only chooses among them and
        /// never creates drawing objects per frame.
        /// </summary>
        public static Pen Pen_WhiteDash_HalfVisible; // 2.0.0.0
        public static Pen Pen_BlackDash; // 2.0.0.0
        public static Pen Pen_WhiteDash; // 2.0.0.0
        public static Pen Pen_Corner; // 2.0.0.0
        public static Brush Brush_Corner; // 2.0.0.0
        public static Pen Pen_Corner_Focused; // 2.0.0.0
        public static Brush Brush_Corner_Focused; // 2.0.0.0





        // [DependencyProperties]

        // 編集可能なコンテナであるか
        public static readonly DependencyProperty IsEditableContainerProperty; // 2.0.0.0
        // 編集中であるか
        public static readonly DependencyProperty IsEditingProperty; // 2.0.0.0
        // フォーカスを受けているか
        public static readonly DependencyProperty IsEditingFocusedProperty; // 2.0.0.0
        // 実行されているかを問わず、可能性のある編集モード
        public static readonly DependencyProperty MouseActionPrepareProperty;// 2.0.0.0






        // [静的コンストラクタ]
        static UDVWpfControlCover()
        {
            // Each black and white pair uses the same 2-on, 2-off dash pattern with offsets 0 and
            // 2. Drawn over the same path, the two pens fill each other's gaps, so the line
            // alternates black and white and stays visible on light and dark backgrounds alike.
            // The half-visible variants are the same pairs at alpha 128.
            Pen_BlackDash_HalfVisible = new Pen(new SolidColorBrush(Color.FromArgb(128, 0, 0, 0)), 1.0) { DashCap = PenLineCap.Flat, DashStyle = new DashStyle(new double[] { 2, 2 }, 0) };// 2.0.0.0
            Pen_WhiteDash_HalfVisible = new Pen(new SolidColorBrush(Color.FromArgb(128, 255, 255, 255)), 1.0) { DashCap = PenLineCap.Flat, DashStyle = new DashStyle(new double[] { 2, 2 }, 2) };// 2.0.0.0
            Pen_BlackDash = new Pen(Brushes.Black, 1.0) { DashCap = PenLineCap.Flat, DashStyle = new DashStyle(new double[] { 2, 2 }, 0) };// 2.0.0.0
            Pen_WhiteDash = new Pen(Brushes.White, 1.0) { DashCap = PenLineCap.Flat, DashStyle = new DashStyle(new double[] { 2, 2 }, 2) };// 2.0.0.0
            Pen_Corner = new Pen(Brushes.Black, 1.0);// 2.0.0.0
            // Handle colours for the unfocused state: an opaque solid fill with a black outline.
            Brush_Corner = new SolidColorBrush(Color.FromArgb(255, 154, 243, 167));// 2.0.0.0
            Pen_Corner_Focused = new Pen(Brushes.White, 1.0);// 2.0.0.0
            // In the focused state the handle colours are inverted: a black fill with a white
            // outline.
            Brush_Corner_Focused = Brushes.Black;// 2.0.0.0



            // Dependency Properties
            IsEditableContainerProperty = DependencyProperty.Register("IsEditableContainer", typeof(bool), typeof(UDVWpfControlCover), new PropertyMetadata(false, OnPropertyChanged_IsEditableContainer)); // 2.0.0.0
            // Each registration defaults to false and routes changes through a static callback,
            // which forwards them to the instance's virtual On...Changed hook.
            IsEditingProperty = DependencyProperty.Register("IsEditing", typeof(bool), typeof(UDVWpfControlCover), new PropertyMetadata(false, OnPropertyChanged_IsEditing)); // 2.0.0.0
            IsEditingFocusedProperty = DependencyProperty.Register("IsEditingFocused", typeof(bool), typeof(UDVWpfControlCover), new PropertyMetadata(false, OnPropertyChanged_IsEditingFocused)); // 2.0.0.0
            // The default is None. Its hook is empty, so a change here does not repaint.
            MouseActionPrepareProperty = DependencyProperty.Register("MouseActionPrepare", typeof(Enum_UDVWpfControlMouseAction), typeof(UDVWpfControlCover), new PropertyMetadata(Enum_UDVWpfControlMouseAction.None, OnPropertyChanged_MouseActionPrepare)); // 2.0.0.0


            // ここで凍結しておかなければならない。
            Pen_BlackDash_HalfVisible.Freeze(); // 2.0.0.0
            // Frozen objects cannot be modified afterwards. This keeps a single shared static
            // instance from being altered through one control and affecting every other cover.
            Pen_WhiteDash_HalfVisible.Freeze(); // 2.0.0.0
            Pen_BlackDash.Freeze(); // 2.0.0.0
            Pen_WhiteDash.Freeze(); // 2.0.0.0
            Pen_Corner.Freeze(); // 2.0.0.0
            Brush_Corner.Freeze(); // 2.0.0.0
            Pen_Corner_Focused.Freeze(); // 2.0.0.0
            Brush_Corner_Focused.Freeze(); // 2.0.0.0
        }





        // [プロパティ：DependencyProperties]


        /// <summary>
        /// 編集可能なコンテナであるか
        /// </summary>
        public bool IsEditableContainer // 2.0.0.0
        {
            get { return (bool)GetValue(IsEditableContainerProperty); }
            set { SetValue(IsEditableContainerProperty, value); }
        }


        /// <summary>
        /// The type check means only UDVWpfControlCover instances, including subclasses, receive
        /// the instance hook. Any other DependencyObject is ignored.
        /// </summary>
        private static void OnPropertyChanged_IsEditableContainer(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfControlCover)
                ((UDVWpfControlCover)d).OnIsEditableContainerChanged(e);
        }


        /// <summary>
        /// IsEditableContainerが変更された。
        /// </summary>
        protected virtual void OnIsEditableContainerChanged(DependencyPropertyChangedEventArgs e) // 2.0.0.0
        {
            // Whether the outline is drawn depends on this flag, so the control must be repainted.
            InvalidateVisual();
        }

        /// <summary>
        /// SelectMode編集状態であるか
        /// </summary>
        public bool IsEditing // 2.0.0.0
        {
            get { return (bool)GetValue(IsEditingProperty); }
            set { SetValue(IsEditingProperty, value); }
        }


        private static void OnPropertyChanged_IsEditing(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfControlCover)
                ((UDVWpfControlCover)d).OnIsEditingChanged(e);
        }


        /// <summary>
        /// IsEditing gates both the outline and the handles in OnRender, so a change forces a
        /// repaint.
        /// </summary>
        protected virtual void OnIsEditingChanged(DependencyPropertyChangedEventArgs e) // 2.0.0.0
        {
            InvalidateVisual();
        }

        /// <summary>
        /// SelectModeのFocus操作を可能な状態であるか
        /// </summary>
        public bool IsEditingFocused  // 2.0.0.0
        {
            get { return (bool)GetValue(IsEditingFocusedProperty); }
            set { SetValue(IsEditingFocusedProperty, value); }
        }


        private static void OnPropertyChanged_IsEditingFocused(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfControlCover)
                ((UDVWpfControlCover)d).OnIsEditingFocusedChanged(e);
        }


        /// <summary>
        /// IsEditingFocused changes the handle colours and also gates drawing, so a change forces a
        /// repaint.
        /// </summary>
        protected virtual void OnIsEditingFocusedChanged(DependencyPropertyChangedEventArgs e) // 2.0.0.0
        {
            InvalidateVisual();
        }

        /// <summary>
        /// SelectMode編集によって使用される編集機能への見込み
        /// </summary>
        public Enum_UDVWpfControlMouseAction MouseActionPrepare // 2.0.0.0
        {
            get { return (Enum_UDVWpfControlMouseAction)GetValue(MouseActionPrepareProperty); }
            set { SetValue(MouseActionPrepareProperty, value); }
        }


        private static void OnPropertyChanged_MouseActionPrepare(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfControlCover)
                ((UDVWpfControlCover)d).OnMouseActionPrepareChanged(e);
        }


        /// <summary>
        /// The hook is intentionally empty here, so a derived class can react to the prepared mouse
        /// action without this class repainting.
        /// </summary>
        protected virtual void OnMouseActionPrepareChanged(DependencyPropertyChangedEventArgs e) // 2.0.0.0
        {
        }





        // [オーバーライド：Control]

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) // 2.0.0.0
        {
            base.OnPropertyChanged(e);

            // The collection subscription moves from the old DataContext to the new one. Without
            // the removal, the old source would keep calling OnCoreCollectionChanged and keep a
            // reference to this control.
            if (e.Property == DataContextProperty)
            {
                if (e.OldValue is INotifyCollectionChanged)
                    ((INotifyCollectionChanged)e.OldValue).CollectionChanged -= OnCoreCollectionChanged;
                if (e.NewValue is INotifyCollectionChanged)
                    ((INotifyCollectionChanged)e.NewValue).CollectionChanged += OnCoreCollectionChanged;
                InvalidateVisual();
            }
        }


        protected override void OnRender(DrawingContext ctx) // 2.0.0.0
        {
            base.OnRender(ctx);

            // All drawing is in control-local coordinates, from (0,0) to the actual size. corner
            // is the side length of a handle square, in device-independent units.
            double dx = this.ActualWidth, dy = this.ActualHeight;
            double corner = 6;
            var rect = new Rect(0, 0, dx, dy);


            Pen pen_dash_0 = Pen_BlackDash;
            Pen pen_dash_1 = Pen_WhiteDash;
            Pen pen_corner = Pen_Corner;
            Brush brush_corner = Brush_Corner;

            // Data
            Point tl = new Point();
            IList<IUDVShapeControlPoint> lstControlPoints = null;
            IList<IUDVShapeDashLine> lstDashLines = null;
            // Shape coordinates are translated into local space by subtracting the shape's
            // top-left corner. For example, with Rect.TopLeft at (100,40), a control point at
            // (110,50) is drawn at (10,10), and its handle rectangle is (7,7,6,6), centred on the
            // point.
            if (DataContext is IUDVShape)
            {
                var obj = (IUDVShape)DataContext;
                tl = obj.Rect.TopLeft;
                lstControlPoints = obj.GetControlPoints().ToList();
                lstDashLines = obj.GetDashLines().ToList();
            }

            if (IsEditingFocused)
            {
                pen_corner = Pen_Corner_Focused;
                brush_corner = Brush_Corner_Focused;
            }

            // The dashed outline around the whole bounds appears only when the shape has no
            // control points. IsEditableContainer on its own produces just this outline and no
            // handles.
            if (IsEditing || IsEditableContainer || IsEditingFocused)
            {
                if (lstControlPoints == null || lstControlPoints.Count() <= 0)
                {
                    pen_dash_0 = Pen_BlackDash_HalfVisible;
                    pen_dash_1 = Pen_WhiteDash_HalfVisible;
                    ctx.DrawRectangle(null, pen_dash_0, rect);
                    ctx.DrawRectangle(null, pen_dash_1, rect);
                }
            }
            // Handles are drawn only while editing or focused. Shapes with control points get
            // their dash lines and point handles. Shapes without them get eight generic handles on
            // the bounds.
            if (IsEditing || IsEditingFocused)
            {
                if (lstControlPoints != null && lstControlPoints.Count() > 0)
                {
                    pen_dash_0 = Pen_BlackDash_HalfVisible;
                    pen_dash_1 = Pen_WhiteDash_HalfVisible;
                    // lstDashLines is filled in the same branch as lstControlPoints, so it is
                    // non-null whenever control points exist.
                    foreach (IUDVShapeDashLine dash in lstDashLines)
                    {
                        Point p0 = new Point((double)dash.P0.X.Value - tl.X, (double)dash.P0.Y.Value - tl.Y);
                        Point p1 = new Point((double)dash.P1.X.Value - tl.X, (double)dash.P1.Y.Value - tl.Y);
                        ctx.DrawLine(pen_dash_0, p0, p1);
                        ctx.DrawLine(pen_dash_1, p0, p1);
                    }
                    foreach (IUDVShapeControlPoint point in lstControlPoints)
                    {
                        // A control point with a missing X or Y is placed at coordinate 0 on that
                        // axis before the top-left offset is subtracted.
                        ctx.DrawRectangle(brush_corner, pen_corner, new Rect((point.X?.Value ?? 0) - tl.X - corner / 2, (point.Y?.Value ?? 0) - tl.Y - corner / 2, corner, corner));
                    }
                } 
                else
                {
                    // The handles sit at the four corners and four edge midpoints, each centred on
                    // the edge, so half of each handle lies outside the bounds. With dx=100 and
                    // dy=40, the midpoints are at x=50 and y=20, and the top-left handle is the
                    // rectangle (-3,-3,6,6).
                    ctx.DrawRectangle(brush_corner, pen_corner, new Rect(-corner / 2, -corner / 2, corner, corner));
                    ctx.DrawRectangle(brush_corner, pen_corner, new Rect(dx / 2 - corner / 2, -corner / 2, corner, corner));
                    ctx.DrawRectangle(brush_corner, pen_corner, new Rect(dx - corner / 2, -corner / 2, corner, corner));

                    ctx.DrawRectangle(brush_corner, pen_corner, new Rect(-corner / 2, dy / 2 - corner / 2, corner, corner));
                    ctx.DrawRectangle(brush_corner, pen_corner, new Rect(dx - corner / 2, dy / 2 - corner / 2, corner, corner));

                    ctx.DrawRectangle(brush_corner, pen_corner, new Rect(-corner / 2, dy - corner / 2, corner, corner));
                    ctx.DrawRectangle(brush_corner, pen_corner, new Rect(dx / 2 - corner / 2, dy - corner / 2, corner, corner));
                    ctx.DrawRectangle(brush_corner, pen_corner, new Rect(dx - corner / 2, dy - corner / 2, corner, corner));
                }
            }
        }


        /// <summary>
        /// The generic handles and the outline depend on ActualWidth and ActualHeight, so a resize
        /// must repaint.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo) // 2.0.0.0
        {
            base.OnRenderSizeChanged(sizeInfo);
            InvalidateVisual();
        }





        // [メソッド]

        private void OnCoreCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change in the DataContext's collection, such as its control points, repaints the
            // overlay using freshly enumerated data.
            InvalidateVisual();
        }
    }
}
