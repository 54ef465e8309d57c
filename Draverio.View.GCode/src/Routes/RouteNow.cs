/*
 * Shows the current tool position as a small popup marker over the 3D view: a 24×24 ring with
 * crosshair lines, centered on the screen projection of a 3D Origin. It listens to the player's
 * panel for viewport size and camera changes and re-projects Origin on each one, as well as when
 * Origin itself changes. Whether the marker is shown follows the player's AllowRouteNowOpen at
 * each location update, so it opens or closes only when one of these events occurs.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Draverio.GL;
using Draverio.Common.Maths.Geometries;
using Draverio.GL.Canvas;
using Draverio.GL.Canvas._3D;
using Draverio.GL.Shapes;
using Draverio.GL.Spirits;
using Draverio.GL.Spirits._3D;
using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.UI;
using Draverio.Common.MotionControls.GCode;

namespace Draverio.View.GCode.Routes
{
    using static GLFunc;

    /// <summary>
    /// 当前时刻。
    /// </summary>
    public class RouteNow : PopupNotTop
    {
        // Const

        /// <summary>
        /// 前景颜色。
        /// </summary>
        public static Brush Brush_Squire = new RadialGradientBrush(new GradientStopCollection { new GradientStop(Color.FromArgb(0, 255, 255, 255), 0), new GradientStop(Color.FromArgb(128, 255, 255, 255), 0.8), new GradientStop(Color.FromArgb(255, 255, 255, 255), 1) })
        {
            // The gradient runs from transparent at the center to opaque white at the rim, so the
            // fill reads as a ring.
            Center = new Point(0.5, 0.5),
            GradientOrigin = new Point(0.5, 0.5),
            RadiusX = 0.5, RadiusY = 0.5,
        };

        /// <summary>
        /// 背景颜色。
        /// </summary>
        public static Brush Brush_Aim = new RadialGradientBrush(new GradientStopCollection { new GradientStop(Color.FromArgb(255, 255, 255, 255), 0), new GradientStop(Color.FromArgb(255, 160, 160, 248), 1) })
        {
            // Fills the crosshair borders, white at the center and tinted toward the ends.
            Center = new Point(0.5, 0.5),
            GradientOrigin = new Point(0.5, 0.5),
            RadiusX = 0.5, RadiusY = 0.5,
        };

        // Props

        /// <summary>
        /// 位置。
        /// </summary>
        public Point3F Origin
        {
            // A 3D point in the panel's scene; it is converted to WPF coordinates in
            // UpdateLocation.
            get { return (Point3F)GetValue(OriginProperty); }
            set { SetValue(OriginProperty, value); }
        }

        private static void OnPropertyChanged_Origin(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RouteNow)
            {
                ((RouteNow)d).OnOriginChanged(e);
            }
        }

        /// <summary>
        /// <inheritdoc cref="Origin"/>
        /// </summary>
        public static readonly DependencyProperty OriginProperty = DependencyProperty.Register("Origin", typeof(Point3F), typeof(RouteNow), new PropertyMetadata(new Point3F(), OnPropertyChanged_Origin));

        /// <summary>
        /// 报告 <see cref="Origin"/> 的改变。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnOriginChanged(DependencyPropertyChangedEventArgs e)
        {
            // Each new Origin moves the popup and checks again whether it may be shown.
            this.UpdateLocation();
        }

        /// <summary>
        /// 所属的播放器。
        /// </summary>
        public RouteMediaPlayer Player
        {
            // Read-only; set once by the constructor.
            get { return player; }
        }

        // Datas

        protected RouteMediaPlayer player;

        // Windows

        internal Grid grid;
        /// <summary>
        /// Disc behind the crosshair, inset 4 pixels from each edge of the popup.
        /// </summary>
        internal Ellipse squire;
        /// <summary>
        /// Horizontal crosshair, drawn as the top and bottom borders of a stretched Border with
        /// zero height.
        /// </summary>
        internal Border linex;
        /// <summary>
        /// Vertical crosshair, drawn as the left and right borders of a centered Border.
        /// </summary>
        internal Border liney;

        /// <summary>
        /// 新建实例。
        /// </summary>
        /// <param name="_player"></param>
        public RouteNow(RouteMediaPlayer _player) : base()
        {
            // The player must not be null, because the constructor reads player.UI_Panel below.
            this.player = _player;
            grid = new Grid
            {
                VerticalAlignment = VerticalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
            };
            squire = new Ellipse
            {
                VerticalAlignment = VerticalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Fill = Brush_Squire,
                Stroke = Brushes.White,
                StrokeThickness = 1,
                Margin = new Thickness(4),
            };
            linex = new Border
            {
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                BorderBrush = Brush_Aim,
                BorderThickness = new Thickness(0, 0.5, 0, 0.5),
            };
            liney = new Border
            {
                VerticalAlignment = VerticalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Center,
                BorderBrush = Brush_Aim,
                BorderThickness = new Thickness(0.5, 0, 0.5, 0),
            };
            // Added in this order, so the crosshair lines are drawn over the disc.
            this.grid.Children.Add(squire);
            this.grid.Children.Add(linex);
            this.grid.Children.Add(liney);
            // With Relative placement the offsets are measured from the placement target's
            // top-left corner.
            this.Placement = PlacementMode.Relative;
            // Transparency is needed for the fully transparent center of the disc to show the view
            // beneath.
            this.AllowsTransparency = true;
            this.Width = 24;
            this.Height = 24;
            this.Child = grid;
            this.IsOpen = false;
            // These subscriptions keep the marker on its 3D point when the view is resized or the
            // camera moves.
            player.UI_Panel.ViewportSizeChanged += OnGLViewportSizeChanged;
            player.UI_Panel.CameraChanged += OnGLCameraChanged;
            // Places the marker once for the default Origin, because no change callback fires for
            // a default value.
            UpdateLocation();
        }

        /// <summary>
        /// 关联到父对象更新位置。
        /// </summary>
        protected void UpdateLocation()
        {
            // Projects the 3D Origin to a point in WPF coordinates of the panel.
            var pt = player.UI_Panel.Point3DToPointInWpf(this.Origin);
            // Subtracting half the size centers the marker; a projected point (100, 50) gives
            // offsets (88, 38).
            this.HorizontalOffset = pt.X - this.Width * 0.5;
            this.VerticalOffset = pt.Y - this.Height * 0.5;
            // Only a true result opens the popup; false or a missing player closes it.
            if (player?.AllowRouteNowOpen() == true)
            {
                // Sets IsOpen only when it would change, so repeated updates do not toggle the
                // popup.
                if (IsOpen == false)
                {
                    IsOpen = true;
                }
            }
            else
            {
                if (IsOpen)
                {
                    IsOpen = false;
                }
            }
        }

        private void OnGLViewportSizeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A new viewport size changes the projection, so the point is projected again.
            UpdateLocation();
        }

        private void OnGLCameraChanged(object sender, EventArgs e)
        {
            // Any camera change moves the projected point.
            UpdateLocation();
        }
    }
}
