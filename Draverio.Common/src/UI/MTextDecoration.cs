/*
 * Draws underline-style decorations as Path shapes that it inserts into its parent Panel, one for
 * each set flag of Decoration, rather than drawing on itself. OnRender reuses a per-instance pool
 * of paths: each set flag takes the next pooled path, new paths are added to both the pool and the
 * Panel when needed, and leftover paths are collapsed. Shared static geometries supply a zigzag
 * wave and a straight line. Resizes and visibility changes re-run this so the paths follow the
 * control's size and state; without a Panel parent nothing is drawn.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Linq;
using Ext = Draverio.Extensions;

namespace Draverio.Common.UI
{
    public class MTextDecoration
        : UserControl
    {
        public static readonly List<Enum_MTextDecoration> Enums;
        public static readonly StreamGeometry Geo_Wave;
        public static readonly StreamGeometry Geo_Line;
        public static readonly DependencyProperty DecorationProperty;

        static MTextDecoration()
        {
            // Holds every enum value sorted by value; this order decides which pooled path each
            // set flag receives.
            Enums = Enum.GetValues(typeof(Enum_MTextDecoration)).Cast<Enum_MTextDecoration>().ToList();
            Geo_Wave = new StreamGeometry();
            Geo_Line = new StreamGeometry();
            MTextDecoration.DecorationProperty = DependencyProperty.Register(
                "Decoration", typeof(Enum_MTextDecoration), typeof(MTextDecoration), new PropertyMetadata(Enum_MTextDecoration.None, OnPropertyChanged_Decoration));

            // The zigzag's points after the start are (0,2), (2,0), (4,2) and so on, alternating
            // every 2 units. After 100 segments it ends at (198,0), so the wave is 2 high and
            // spans x from 0 to 198.
            double x = 0;
            double y = 0;

            using (var gc = Geo_Wave.Open())
            {
                gc.BeginFigure(new Point(0, 0), false, false);
                for (int i = 0; i < 100; i++)
                {
                    gc.LineTo(new Point(x, 2 - y), true, true);
                    x += 2;
                    y = 2 - y;
                }
            }
            using (var gc = Geo_Line.Open())
            {
                gc.BeginFigure(new Point(0, 0), false, false);
                gc.LineTo(new Point(1000, 0), true, true);
            }
        }

        public MTextDecoration()
        {
            paths = new List<System.Windows.Shapes.Path>();
            this.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
        }
        #region PRP Decoration
        /// <summary>
        /// The path pool belongs to this control, but its paths are children of the Panel. The pool
        /// only grows, and unused entries are collapsed instead of removed.
        /// </summary>
        private List<System.Windows.Shapes.Path> paths;
        public Enum_MTextDecoration Decoration
        {
            get
            {
                return (Enum_MTextDecoration)GetValue(MTextDecoration.DecorationProperty);
            }
            set
            {
                this.SetValue(MTextDecoration.DecorationProperty, value);
            }
        }
        private static void OnPropertyChanged_Decoration(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTextDecoration)
            {
                ((MTextDecoration)d).OnDecorationChanged(e);
            }
        }
        protected virtual void OnDecorationChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InvalidateVisual();
        }
        #endregion

        public Panel Panel
        {
            get
            {
                // Only the direct parent is checked; if that parent is not a Panel this returns
                // null, and OnRender returns early.
                if (!(this.Parent is Panel)) return null;
                return (Panel)this.Parent;
            }
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            if (this.Panel == null) return;

            double xw = this.ActualWidth;
            double xh = this.ActualHeight;
            int pi = 0;
            foreach (var tmp in MTextDecoration.Enums)
            {
                // A bit test, so a zero-valued member never matches. Example: with two flags set,
                // the flag earlier in Enums takes path 0 and the other takes path 1; if later only
                // the second stays set, path 0 is reconfigured for it and path 1 is collapsed
                // below.
                if ((this.Decoration & tmp) != 0)
                {
                    System.Windows.Shapes.Path path = null;
                    // The pool grows until index pi exists, and each new path joins the Panel at
                    // once so the Panel lays it out beside this control.
                    while (paths.Count() <= pi)
                    {
                        path = new System.Windows.Shapes.Path();
                        paths.Add(path);
                        this.Panel.Children.Add(path);
                    }
                    path = paths[pi];
                    pi++;
                    path.Visibility = Visibility.Visible;
                    path.SnapsToDevicePixels = true;

                    switch (tmp)
                    {
                        case Enum_MTextDecoration.ErrorRedWaveLine:
                            // The path gets this control's current width and is anchored 2 units
                            // above the bottom by the Panel's layout. The clip, in the path's own
                            // coordinates, limits drawing to this control's width and height.
                            path.Width = xw;
                            path.Height = 2;
                            path.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                            path.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                            path.Margin = new Thickness(0, 0, 0, 2);
                            path.Data = MTextDecoration.Geo_Wave;
                            path.Stroke = Brushes.Red;
                            path.StrokeThickness = 0.75;
                            path.Clip = new RectangleGeometry(new Rect(0, 0, xw, xh));
                            break;
                        case Enum_MTextDecoration.BlueUnderline:
                            path.Width = xw;
                            path.Height = 2;
                            path.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                            path.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                            path.Margin = new Thickness(0, 0, 0, 2);
                            path.Data = MTextDecoration.Geo_Line;
                            path.Stroke = Brushes.Blue;
                            path.StrokeThickness = 0.75;
                            path.Clip = new RectangleGeometry(new Rect(0, 0, xw, xh));
                            break;
                        default:
                            break;
                    }
                }
            }

            // Paths beyond those used in this pass stay in the Panel but are collapsed, ready for
            // reuse.
            while (pi < paths.Count())
            {
                paths[pi].Visibility = Visibility.Collapsed;
                pi++;
            }
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // Path width and clip come from ActualWidth and ActualHeight, so a resize must run
            // OnRender again.
            this.InvalidateVisual();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // When the control becomes visible again, any pooled path whose Parent is null is put
            // back into the Panel. A redraw then restores the paths' visibility and geometry.
            if (e.Property == MTextDecoration.IsVisibleProperty
                && this.Panel != null
                && ((bool)e.OldValue == false && (bool)e.NewValue == true))
            {
                foreach (var tmp in this.paths)
                {
                    if (tmp.Parent == null)
                    {
                        this.Panel.Children.Add(tmp);
                    }
                }
                this.InvalidateVisual();
            }
            // On a change to hidden, the paths in the Panel are hidden with this control.
            else if (e.Property == MTextDecoration.IsVisibleProperty && (bool)e.NewValue == false)
            {
                foreach (var tmp in this.paths)
                {
                    tmp.Visibility = Visibility.Collapsed;
                }
            }
        }
    }
}
