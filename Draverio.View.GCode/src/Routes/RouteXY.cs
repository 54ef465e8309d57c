/*
 * Draws one axis marker on a 2D OpenGL canvas. For X it draws a red horizontal line with an "X"
 * glyph beside it, and for Y a green vertical line with a "Y" glyph. Every coordinate is divided
 * by the canvas's ScaleX or ScaleY, so with ScaleX = 2 the X line ends at 2000. Any other enum
 * value only activates the shader and draws nothing.
 */
using Draverio.GL;
using Draverio.Common.Maths.Geometries;
using Draverio.GL.Canvas;
using Draverio.GL.Spirits;
using System.Windows.Media;
using static Draverio.GL.GLFunc;

namespace Draverio.View.GCode.Routes
{
	public class RouteXY : GLSpirit
	{
		private Enum_RouteXYZ e;

		public static PenF RedPen = new PenF(1, Colors.Red);
		public static PenF GreenPen = new PenF(1, Colors.Green);

		public RouteXY(GLCanvas _parent, Enum_RouteXYZ _e) : base(_parent)
		{
			e = _e;
		}

		public Enum_RouteXYZ E => e;

		protected override void UpdatingOverride()
		{
			
		}

		protected override void DrawingOverride()
		{
			base.DrawingOverride();
			Shader shader = parent.LineShader;
			float objectWidth = 10f;
			float objectHeight = 10f;
			shader.Use();
			switch (e)
			{
				case Enum_RouteXYZ.X:
					shader.SetPen(parent, RedPen);
					glBegin(GL_LINES);
					glVertex2f(0, 0);
					glVertex2f(4000 / parent.ScaleX, 0);
					glEnd();
					glBegin(GL_LINES);
					// The "X" glyph is two crossing diagonals in the box from x 30 to 50 and y -10
					// to -30, before scaling.
					glVertex2f((50 - objectWidth * 2) / parent.ScaleX, -(objectWidth * 1) / parent.ScaleY);
					glVertex2f(50 / parent.ScaleX, -(objectWidth * 3) / parent.ScaleY);
					glVertex2f((50 - objectWidth * 2) / parent.ScaleX, -(objectWidth * 3) / parent.ScaleY);
					glVertex2f(50 / parent.ScaleX, -(objectWidth * 1) / parent.ScaleY);
					glEnd();
					break;
				case Enum_RouteXYZ.Y:
					shader.SetPen(parent, GreenPen);
					glBegin(GL_LINES);
					glVertex2f(0, 0);
					glVertex2f(0, 4000 / parent.ScaleY);
					glEnd();
					glBegin(GL_LINES);
					// The "Y" glyph has two arms meeting at (-20, 40) and a stem down to (-20,
					// 30), before scaling, all left of the axis line.
					glVertex2f(-(objectHeight * 1) / parent.ScaleX, 50 / parent.ScaleY);
					glVertex2f(-(objectHeight * 2) / parent.ScaleX, (50 - objectHeight) / parent.ScaleY);
					glVertex2f(-(objectHeight * 3) / parent.ScaleX, 50 / parent.ScaleY);
					glVertex2f(-(objectHeight * 2) / parent.ScaleX, (50 - objectHeight) / parent.ScaleY);
					glVertex2f(-(objectHeight * 2) / parent.ScaleX, (50 - objectHeight) / parent.ScaleY);
					glVertex2f(-(objectHeight * 2) / parent.ScaleX, (50 - objectHeight * 2) / parent.ScaleY);
					glEnd();
					break;
			}
		}
	}
}
