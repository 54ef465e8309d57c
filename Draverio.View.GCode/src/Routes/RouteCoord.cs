/*
 * Draws the coordinate axes of the 3D view: three lines from the origin along X, Y and Z in red,
 * green and blue, each as long as the player's normallength. It holds no geometry of its own and
 * reads that length again on every draw, so the axes follow the player's scale without any update
 * step.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Controls;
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
    /// 线条。
    /// </summary>
    public class RouteCoord : GLSpirit3D
    {
        // Paras

        public static PenF Pen_AxisX = new PenF(1, Colors.Red);
        /// <summary>
        /// Y axis colour; the axis pens are static, so changing one affects every instance.
        /// </summary>
        public static PenF Pen_AxisY = new PenF(1, Colors.Green);
        public static PenF Pen_AxisZ = new PenF(1, Colors.Blue);

        // Datas

        protected RouteMediaPlayer player;

        // Windows

        /// <summary>
        /// 新建实例。
        /// </summary>
        /// <param name="_parent"></param>
        public RouteCoord(GLCanvas3D _parent, RouteMediaPlayer _player) : base(_parent)
        {
            // The player is only read at draw time, for its normallength.
            this.player = _player;
            this.IsVisible = true;
            // Keeps the axes out of hit testing, so clicks pass through to what lies under them.
            this.IsHitTestVisible = false;
        }

        // Draw

        protected override void UpdatingOverride()
        {
        }

        /// <summary>
        /// Uses immediate-mode GL_LINES, one begin/end pair per axis, with the pen set on the
        /// parent's line shader before each pair.
        /// </summary>
        protected override void DrawingOverride()
        {
            base.DrawingOverride();
            var shader = this.parent.LineShader;
            shader.Use();
            shader.SetPen(this.parent, Pen_AxisX);
            glBegin(GL_LINES);
            glVertex3f(0, 0, 0);
            // The length is converted to float for glVertex3f; with normallength 50 the X axis
            // ends at (50, 0, 0).
            glVertex3f((float)this.player.normallength, 0, 0);
            glEnd();
            shader.SetPen(parent, Pen_AxisY);
            glBegin(GL_LINES);
            glVertex3f(0, 0, 0);
            glVertex3f(0, (float)this.player.normallength, 0);
            glEnd();
            shader.SetPen(parent, Pen_AxisZ);
            glBegin(GL_LINES);
            glVertex3f(0, 0, 0);
            glVertex3f(0, 0, (float)this.player.normallength);
            glEnd();
        }
    }
}
