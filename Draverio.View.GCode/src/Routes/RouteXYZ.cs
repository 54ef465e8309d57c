/*
 * Draws an axis letter X, Y or Z in that axis's pen from RouteCoord, anchored in a 3D canvas 12
 * units out along the matching axis. The constructor picks the anchor from the enum, so any other
 * value keeps the default Origin and draws nothing. The glyph is 20 by 24 pixels, converted to
 * drawing units from the viewport size and centred on the anchor. Its size on screen stays fixed
 * whatever the viewport size. Positive y is the top of the letter here, unlike RoutePosLabel,
 * which negates y.
 */
using Draverio.GL;
using Draverio.Common.Maths.Geometries;
using Draverio.GL.Canvas;
using Draverio.GL.Canvas._3D;
using Draverio.GL.Spirits._3D;
using static Draverio.GL.GLFunc;

namespace Draverio.View.GCode.Routes
{
	public class RouteXYZ : GLSpirit3DMask2D
	{
		private Enum_RouteXYZ e;

		public RouteXYZ(GLCanvas3D _parent, Enum_RouteXYZ _e) : base(_parent)
		{
			e = _e;
			switch (e)
			{
				case Enum_RouteXYZ.X:
					Origin = new Point3F(12f, 0f, 0f);
					break;
				case Enum_RouteXYZ.Y:
					Origin = new Point3F(0f, 12f, 0f);
					break;
				case Enum_RouteXYZ.Z:
					Origin = new Point3F(0f, 0f, 12f);
					break;
			}
		}

		public Enum_RouteXYZ E => e;

		protected override void UpdatingOverride()
		{
			
		}

		protected override void DrawingOverride()
		{
			base.DrawingOverride();
			Shader shader = parent.Line2DShader;
			float GLWidth = parent.ViewportSize.Width;
			float GLHeight = parent.ViewportSize.Height;
			float objectWidth = 20f;
			float objectHeight = 24;
			// With a viewport of 1000 by 600, the glyph spans ±0.01 wide and ±0.02 high around the
			// anchor.
			float objectUnitWidth = objectWidth / GLWidth;
			float objectUnitHeight = objectHeight / GLHeight;
			switch (e)
			{
				case Enum_RouteXYZ.X:
					shader.Use();
					shader.SetPen(parent, RouteCoord.Pen_AxisX);
					glBegin(GL_LINES);
					glVertex2f(-objectUnitWidth / 2, -objectUnitHeight / 2);
					glVertex2f(objectUnitWidth / 2, objectUnitHeight / 2);
					glVertex2f(-objectUnitWidth / 2, objectUnitHeight / 2);
					glVertex2f(objectUnitWidth / 2, -objectUnitHeight / 2);
					glEnd();
					break;
				case Enum_RouteXYZ.Y:
					shader.Use();
					shader.SetPen(parent, RouteCoord.Pen_AxisY);
					glBegin(GL_LINES);
					// The two arms run from the top corners to the centre, and the stem runs down
					// to the bottom edge.
					glVertex2f(-objectUnitWidth / 2, objectUnitHeight / 2);
					glVertex2f(0, 0);
					glVertex2f(objectUnitWidth / 2, objectUnitHeight / 2);
					glVertex2f(0, 0);
					glVertex2f(0, 0);
					glVertex2f(0, -objectUnitHeight / 2);
					glEnd();
					break;
				case Enum_RouteXYZ.Z:
					shader.Use();
					shader.SetPen(parent, RouteCoord.Pen_AxisZ);
					glBegin(GL_LINES);
					// The "Z" is drawn as a top bar, a diagonal from top-right to bottom-left, and
					// a bottom bar, giving three segments from six vertices.
					glVertex2f(-objectUnitWidth / 2, objectUnitHeight / 2);
					glVertex2f(objectUnitWidth / 2, objectUnitHeight / 2);
					glVertex2f(objectUnitWidth / 2, objectUnitHeight / 2);
					glVertex2f(-objectUnitWidth / 2, -objectUnitHeight / 2);
					glVertex2f(-objectUnitWidth / 2, -objectUnitHeight / 2);
					glVertex2f(objectUnitWidth / 2, -objectUnitHeight / 2);
					glEnd();
					break;
			}
		}

	}
}
