/*
 * Serves as the 3D GL canvas of the route view, set up with a camera light. It looks up the
 * RouteMediaPlayer that contains it each time it is loaded and drops it when unloaded. It also
 * takes keyboard focus whenever the mouse enters or moves over it, so key input goes to the canvas
 * while the pointer is over it.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Controls;
using Draverio.GL;
using Draverio.Common.Maths.Geometries;
using Draverio.GL.Canvas;
using Draverio.GL.Canvas._3D;
using Draverio.GL.Shapes;
using Draverio.GL.Spirits;
using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.UI;
using Draverio.Common.MotionControls.GCode;

namespace Draverio.View.GCode.Routes
{
    /// <summary>
    /// 模型演示画布。
    /// </summary>
    public class RoutePanel : GLCanvas3D
    {
        // Paras

        /// <summary>
        /// 坐标画笔。
        /// </summary>
        public static PenF Pen_Coord = new PenF(1, Colors.White);

        /// <summary>
        /// XYZ轴画笔。
        /// </summary>
        public static PenF Pen_XYZ = new PenF(2, Colors.White);

        /// <summary>
        /// 当前时刻的颜色。
        /// </summary>
        public static Color Color_Now = Colors.LightGreen;

        // Datas

        protected RouteMediaPlayer replayer;

        // Windows

        /// <summary>
        /// 新建实例。
        /// </summary>
        public RoutePanel() : base()
        {
            // The player is found on Loaded rather than in the constructor, because the visual
            // tree is not connected until then.
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
            // The camera light is set up at construction, before the first load.
            this.CreateCameraLight();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The result is null when no RouteMediaPlayer is an ancestor.
            replayer = this.FindAncestor<RouteMediaPlayer>();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Dropped on unload so that no player is kept after the panel leaves the tree; the
            // next Loaded looks it up again.
            replayer = null;
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // Pulls keyboard focus to the canvas whenever the pointer enters it.
            Keyboard.Focus(this);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Focus is taken again on every move, so it comes back to the canvas if another
            // element took it while the pointer stayed over it.
            Keyboard.Focus(this);
        }
    }
}
