/*
 * Draws editing adornments over a shape: a half-transparent dashed outline and small square
 * handles. The handles are either eight fixed ones on the bounds, or the control points and dash
 * lines that an IUDVShape DataContext supplies. Three boolean dependency properties decide what is
 * drawn. Each change of one of them redraws through a static callback that forwards to an
 * overridable instance method. Pens and brushes are built once in the static constructor and
 * shared by every instance. The control also redraws on size changes and on every
 * CollectionChanged of a DataContext that raises it, and the subscription moves whenever
 * DataContext is replaced.
 */
namespace Draverio.View.UDVs.Visuals
{
    using Draverio.Common;
    using Draverio.Common.UDVs.Objects;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class UDVWpfControlCover : Control
    {
        #region Define

        /// <summary>
        /// Default false; when true the outline is drawn even while not editing, but this flag
        /// alone never brings up the handles.
        /// </summary>
        public static readonly DependencyProperty IsEditableContainerProperty = DependencyProperty.Register("IsEditableContainer", typeof(bool), typeof(UDVWpfControlCover), new PropertyMetadata(false, OnPropertyChanged_IsEditableContainer));

        /// <summary>
        /// Default false; turns on the handles, and also the outline when the shape has no control
        /// points.
        /// </summary>
        public static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register("IsEditing", typeof(bool), typeof(UDVWpfControlCover), new PropertyMetadata(false, OnPropertyChanged_IsEditing));

        /// <summary>
        /// Default false; acts like IsEditing for what is drawn, and also swaps the handle pen and
        /// fill for the focused pair.
        /// </summary>
        public static readonly DependencyProperty IsEditingFocusedProperty = DependencyProperty.Register("IsEditingFocused", typeof(bool), typeof(UDVWpfControlCover), new PropertyMetadata(false, OnPropertyChanged_IsEditingFocused));

        /// <summary>
        /// Default None; the change hook in this class is empty, so a change here causes no redraw.
        /// </summary>
        public static readonly DependencyProperty MouseActionPrepareProperty = DependencyProperty.Register("MouseActionPrepare", typeof(Enum_UDVWpfControlMouseAction), typeof(UDVWpfControlCover), new PropertyMetadata(Enum_UDVWpfControlMouseAction.None, OnPropertyChanged_MouseActionPrepare));

        /// <summary>
        /// Each dashed pair uses a 2-on, 2-off pattern, with the black pen at offset 0 and the
        /// white one at offset 2. Drawing both along the same path fills each other's gaps, giving
        /// alternating black and white dashes that show on light and dark backgrounds. The
        /// HalfVisible pair uses alpha 0x80.
        /// </summary>
        public static Pen Pen_BlackDash_HalfVisible;

        public static Pen Pen_WhiteDash_HalfVisible;

        public static Pen Pen_BlackDash;

        public static Pen Pen_WhiteDash;

        /// <summary>
        /// Handle styles: the normal pair is a black border around a solid opaque fill, and the
        /// focused pair is a white border around a black fill.
        /// </summary>
        public static Pen Pen_Corner;

        public static Brush Brush_Corner;

        public static Pen Pen_Corner_Focused;

        public static Brush Brush_Corner_Focused;

        #endregion

        #region Property

        public bool IsEditableContainer
        {
            get
            {
                return (bool)GetValue(IsEditableContainerProperty);
            }
            set
            {
                SetValue(IsEditableContainerProperty, value);
            }
        }

        /// <summary>
        /// PropertyMetadata needs a static callback, so this one forwards to the instance's virtual
        /// handler, where subclasses can react; the other three properties follow the same pattern.
        /// </summary>
        private static void OnPropertyChanged_IsEditableContainer(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfControlCover)
            {
                ((UDVWpfControlCover)d).OnIsEditableContainerChanged(e);
            }
        }

        /// <summary>
        /// The base only redraws, so an override that does not call base also skips the redraw.
        /// </summary>
        protected virtual void OnIsEditableContainerChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        public bool IsEditing
        {
            get
            {
                return (bool)GetValue(IsEditingProperty);
            }
            set
            {
                SetValue(IsEditingProperty, value);
            }
        }

        private static void OnPropertyChanged_IsEditing(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfControlCover)
            {
                ((UDVWpfControlCover)d).OnIsEditingChanged(e);
            }
        }

        protected virtual void OnIsEditingChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        public bool IsEditingFocused
        {
            get
            {
                return (bool)GetValue(IsEditingFocusedProperty);
            }
            set
            {
                SetValue(IsEditingFocusedProperty, value);
            }
        }

        private static void OnPropertyChanged_IsEditingFocused(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfControlCover)
            {
                ((UDVWpfControlCover)d).OnIsEditingFocusedChanged(e);
            }
        }

        protected virtual void OnIsEditingFocusedChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        public Enum_UDVWpfControlMouseAction MouseActionPrepare
        {
            get
            {
                return (Enum_UDVWpfControlMouseAction)GetValue(MouseActionPrepareProperty);
            }
            set
            {
                SetValue(MouseActionPrepareProperty, value);
            }
        }

        private static void OnPropertyChanged_MouseActionPrepare(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfControlCover)
            {
                ((UDVWpfControlCover)d).OnMouseActionPrepareChanged(e);
            }
        }

        /// <summary>
        /// Empty hook for subclasses; unlike the other three properties, changing
        /// MouseActionPrepare does not invalidate the visual.
        /// </summary>
        protected virtual void OnMouseActionPrepareChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region Method Core

        /// <summary>
        /// Runs once before the type is first used, so the shared pens and brushes exist before any
        /// OnRender reads them.
        /// </summary>
        static UDVWpfControlCover()
        {
            Pen_BlackDash_HalfVisible = new Pen(new SolidColorBrush(Color.FromArgb(0x80, 0x00, 0x00, 0x00)), 1)
            {
                DashCap = PenLineCap.Flat,
                DashStyle = new DashStyle(new double[] { 2, 2 }, 0)
            };
            Pen_WhiteDash_HalfVisible = new Pen(new SolidColorBrush(Color.FromArgb(0x80, 0xFF, 0xFF, 0xFF)), 1)
            {
                DashCap = PenLineCap.Flat,
                DashStyle = new DashStyle(new double[] { 2, 2 }, 2)
            };
            Pen_BlackDash = new Pen(Brushes.Black, 1)
            {
                DashCap = PenLineCap.Flat,
                DashStyle = new DashStyle(new double[] { 2, 2 }, 0)
            };
            Pen_WhiteDash = new Pen(Brushes.White, 1)
            {
                DashCap = PenLineCap.Flat,
                DashStyle = new DashStyle(new double[] { 2, 2 }, 2)
            };
            Pen_Corner = new Pen(Brushes.Black, 1);
            Brush_Corner = new SolidColorBrush(Color.FromArgb(0xFF, 0x9A, 0xF3, 0xA7));
            Pen_Corner_Focused = new Pen(Brushes.White, 1);
            Brush_Corner_Focused = Brushes.Black;
        }

        /// <summary>
        /// On a DataContext change, the CollectionChanged handler is taken off the old value and
        /// put on the new one, so a replaced DataContext no longer triggers redraws here. Values
        /// that do not implement INotifyCollectionChanged are skipped, and the control always
        /// redraws for the new data.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == FrameworkElement.DataContextProperty)
            {
                if (e.OldValue is INotifyCollectionChanged)
                {
                    ((INotifyCollectionChanged)e.OldValue).CollectionChanged -= OnCoreCollectionChanged;
                }
                if (e.NewValue is INotifyCollectionChanged)
                {
                    ((INotifyCollectionChanged)e.NewValue).CollectionChanged += OnCoreCollectionChanged;
                }
                this.InvalidateVisual();
            }
        }

        /// <summary>
        /// Draws in local coordinates, with (0,0) at the control's top-left corner; s is the handle
        /// side length. Handles are centred on their point, so those placed on the bounds stick out
        /// s/2 beyond the control.
        /// </summary>
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            var w = this.ActualWidth;
            var h = this.ActualHeight;
            var s = 6.0;
            var bound = new Rect(0, 0, w, h);

            var b_dash = Pen_BlackDash;
            var w_dash = Pen_WhiteDash;
            var b_corner = Pen_Corner;
            var b_corner_r = Brush_Corner;

            var start_pos = new Point();
            IList<IUDVShapeControlPoint> cps = null;
            IList<IUDVShapeDashLine> dls = null;

            // Only an IUDVShape supplies control points and dash lines; for any other DataContext,
            // cps and dls stay null and the fixed handles are used. Rect.TopLeft becomes the
            // origin that turns shape coordinates into local ones.
            if (DataContext is IUDVShape)
            {
                var data = (IUDVShape)DataContext;
                start_pos = data.Rect.TopLeft;
                cps = data.GetControlPoints().ToList();
                dls = data.GetDashLines().ToList();
            }
            if (IsEditingFocused)
            {
                b_corner = Pen_Corner_Focused;
                b_corner_r = Brush_Corner_Focused;
            }

            // The outline needs one of the three flags and no control points, so a shape with
            // control points shows its dash lines instead of a bounding box.
            if ((IsEditing || IsEditableContainer || IsEditingFocused) && ((cps == null || cps.Count() <= 0)))
            {
                b_dash = Pen_BlackDash_HalfVisible;
                w_dash = Pen_WhiteDash_HalfVisible;
                ctx.DrawRectangle(null, b_dash, bound);
                ctx.DrawRectangle(null, w_dash, bound);
            }

            // Handles need IsEditing or IsEditingFocused; IsEditableContainer alone gives only the
            // outline.
            if (IsEditing || IsEditingFocused)
            {
                // dls is filled in the same IUDVShape branch as cps, so it is non-null here.
                // Without control points, the else branch puts eight handles on the four corners
                // and four edge midpoints of the bounds.
                if (cps != null && cps.Count() > 0)
                {
                    b_dash = Pen_BlackDash_HalfVisible;
                    w_dash = Pen_WhiteDash_HalfVisible;

                    foreach (var dl in dls)
                    {
                        // Both ends are shifted by the shape's top-left. Unlike the control points
                        // below, X and Y are read through .Value with no null fallback.
                        var t_p0 = new Point(dl.P0.X.Value - start_pos.X, dl.P0.Y.Value - start_pos.Y);
                        var t_p1 = new Point(dl.P1.X.Value - start_pos.X, dl.P1.Y.Value - start_pos.Y);
                        ctx.DrawLine(b_dash, t_p0, t_p1);
                        ctx.DrawLine(w_dash, t_p0, t_p1);
                    }

                    foreach (var cp in cps)
                    {
                        // Each control point becomes an s by s square centred on it, and a null X
                        // or Y counts as 0. Example: with TopLeft (100,50), a point at (130,80)
                        // and s 6, the Rect starts at (27,27), is 6 by 6, and is centred on local
                        // (30,30).
                        ctx.DrawRectangle(b_corner_r, b_corner, new Rect((cp.X?.Value ?? 0) - start_pos.X - s / 2, (cp.Y?.Value ?? 0) - start_pos.Y - s / 2, s, s));
                    }
                }
                else
                {
                    // Left Top
                    ctx.DrawRectangle(b_corner_r, b_corner, new Rect(-s / 2, -s / 2, s, s));
                    // Top Center
                    ctx.DrawRectangle(b_corner_r, b_corner, new Rect(w / 2 - s / 2, -s / 2, s, s));
                    // Right Top
                    ctx.DrawRectangle(b_corner_r, b_corner, new Rect(w - s / 2, -s / 2, s, s));
                    // Left Center
                    ctx.DrawRectangle(b_corner_r, b_corner, new Rect(-s / 2, h / 2 - s / 2, s, s));
                    // Right Center
                    ctx.DrawRectangle(b_corner_r, b_corner, new Rect(w - s / 2, h / 2 - s / 2, s, s));
                    // Left Bottom
                    ctx.DrawRectangle(b_corner_r, b_corner, new Rect(-s / 2, h - s / 2, s, s));
                    // Bottom Center
                    ctx.DrawRectangle(b_corner_r, b_corner, new Rect(w / 2 - s / 2, h - s / 2, s, s));
                    // Right Bottom
                    ctx.DrawRectangle(b_corner_r, b_corner, new Rect(w - s / 2, h - s / 2, s, s));
                }
            }
        }

        /// <summary>
        /// The outline and the fixed handles are placed from ActualWidth and ActualHeight, so a
        /// resize needs a redraw.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            this.InvalidateVisual();
        }

        #endregion
        #region Method Event

        /// <summary>
        /// Any action on the DataContext collection, whatever its kind, redraws the whole cover.
        /// </summary>
        private void OnCoreCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.InvalidateVisual();
        }

        #endregion
    }
}
