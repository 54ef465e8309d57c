/*
 * Draws a text readout of a motion position, anchored at that position in a 3D canvas, as six rows
 * for the X, Y, Z, A, B and C axes. Setting Position moves the sprite's Origin to the X/Y/Z point
 * and asks the parent canvas to render again. DrawingOverride sizes a character cell from the
 * viewport and calls DrawLine once per axis. DrawLine writes the axis name, an '=' and the
 * formatted value in two pens. DrawChar turns each character into line-segment vertices that are
 * built by hand.
 */
using Draverio.Common.MotionControls.GCode;
using Draverio.GL;
using Draverio.Common.Maths.Geometries;
using Draverio.GL.Canvas;
using Draverio.GL.Canvas._3D;
using Draverio.GL.Spirits._3D;
using System.Globalization;
using System.Windows.Media;
using static Draverio.GL.GLFunc;

namespace Draverio.View.GCode.Routes
{
	public class RoutePosLabel : GLSpirit3DMask2D
	{
		/// <summary>
		/// When null, DrawingOverride returns before drawing any text.
		/// </summary>
		private IGPosition position;

		public static PenF Pen_Name = new PenF(1, Colors.White);
		public static PenF Pen_Value = new PenF(1, Colors.LightCyan);

		public RoutePosLabel(GLCanvas3D _parent) : base(_parent)
		{

		}

		public IGPosition Position
		{
			get => position;
			set => _SetPosition(value);
		}

		/// <summary>
		/// The value is stored even when it is null. A null value then skips both the Origin update
		/// and the render request, so the sprite keeps its previous Origin but draws no text on its
		/// next draw.
		/// </summary>
		protected void _SetPosition(IGPosition value)
		{
			position = value;
			if (position == null)
				return;
			// Only Origin is narrowed to float. The printed text formats the original position
			// values.
			Origin = new Point3F((float)position.X, (float)position.Y, (float)position.Z);
			parent?.RenderAsync();
		}

		protected override void UpdatingOverride()
		{
			
		}

		protected override void DrawingOverride()
		{
			base.DrawingOverride();
			Shader shader = parent.Line2DShader;
			float GLWidth = parent.ViewportSize.Width;
			float GLHeight = parent.ViewportSize.Height;
			// The character cell is fixed at 16 by 24 pixels. Dividing by the viewport size turns
			// it into drawing units, so a viewport of 800 by 600 gives a cell of 0.02 by 0.04.
			float charWidth = 16;
			float charHeight = 24;
			float charUnitWidth = charWidth / GLWidth;
			float charUnitHeight = charHeight / GLHeight;
			// The first row starts half a cell right of the anchor and half a cell below it.
			float sx = charUnitWidth * 0.5f;
			float sy = charUnitHeight * 0.5f;
			if (position == null)
				return;
			// Invariant formatting guarantees a '.' decimal separator, which DrawLine's digit
			// cut-off depends on.
			DrawLine(sx, sy, charUnitWidth, charUnitHeight, "X", string.Format(CultureInfo.InvariantCulture, "{0}", position.X));
			// Each row sits 1.2 cell heights below the previous one. With a cell height of 0.04,
			// the rows start at 0.02, 0.068, 0.116 and so on.
			sy += charUnitHeight * 1.2f;
			DrawLine(sx, sy, charUnitWidth, charUnitHeight, "Y", string.Format(CultureInfo.InvariantCulture, "{0}", position.Y));
			sy += charUnitHeight * 1.2f;
			DrawLine(sx, sy, charUnitWidth, charUnitHeight, "Z", string.Format(CultureInfo.InvariantCulture, "{0}", position.Z));
			sy += charUnitHeight * 1.2f;
			DrawLine(sx, sy, charUnitWidth, charUnitHeight, "A", string.Format(CultureInfo.InvariantCulture, "{0}", position.A));
			sy += charUnitHeight * 1.2f;
			DrawLine(sx, sy, charUnitWidth, charUnitHeight, "B", string.Format(CultureInfo.InvariantCulture, "{0}", position.B));
			sy += charUnitHeight * 1.2f;
			DrawLine(sx, sy, charUnitWidth, charUnitHeight, "C", string.Format(CultureInfo.InvariantCulture, "{0}", position.C));
		}

		/// <summary>
		/// Draws one "name=value" row in two GL_LINES batches: the name in Pen_Name and the value
		/// in Pen_Value. Name characters advance one cell, while the '=' and each drawn value
		/// character advance 1.25 cells. Characters that DrawChar has no shape for emit nothing but
		/// still take up their space.
		/// </summary>
		protected void DrawLine(float _sx, float _sy, float _uw, float _uh, string _name, string _value)
		{
			Shader shader = parent.Line2DShader;
			int curDig = 0;
			shader.Use();
			shader.SetPen(parent, Pen_Name);
			glBegin(GL_LINES);
			foreach (char c in _name)
			{
				DrawChar(_sx, _sy, _uw, _uh, c);
				_sx += _uw;
			}
			DrawChar(_sx, _sy, _uw, _uh, '=');
			_sx += _uw * 1.25f;
			glEnd();
			shader.SetPen(parent, Pen_Value);
			glBegin(GL_LINES);
			foreach (char c in _value)
			{
				// curDig limits the digits drawn after the decimal point. '.' sets it to 5, and
				// each later character lowers it until it reaches 1, after which characters are
				// hidden. An 'E' or 'e' resets it to 0 so the exponent always shows. For example,
				// "1.23456789E-05" is drawn as "1.2345E-05", so the value is cut off, not rounded.
				bool noDraw = false;
				switch (c)
				{
					case 'E':
					case 'e':
						curDig = 0;
						break;
					case '.':
						curDig = 5;
						break;
					default:
						// Before any '.', or after an exponent, curDig is 0 and nothing is
						// counted.
						if (curDig == 1)
							noDraw = true;
						else if (curDig > 1)
							curDig--;
						break;
				}
				if (!noDraw)
				{
					DrawChar(_sx, _sy, _uw, _uh, c);
					_sx += _uw * 1.25f;
				}
			}
			glEnd();
		}

		/// <summary>
		/// Emits vertex pairs for one character inside the cell whose top-left corner is (_x, _y),
		/// with width _w and height _h. Y values are negated, so a larger _y moves the character
		/// further down. Every case emits an even number of vertices, which keeps GL_LINES pairs
		/// aligned for the next character. This means the call must sit between glBegin(GL_LINES)
		/// and glEnd. Characters without a case, such as '+', add no vertices.
		/// </summary>
		protected void DrawChar(float _x, float _y, float _w, float _h, char _c)
		{
			switch (_c)
			{
				case 'x':
				case 'X':
					glVertex2f(_x, -_y);
					glVertex2f(_x + _w, -(_y + _h));
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x, -(_y + _h));
					break;
				case 'y':
				case 'Y':
					glVertex2f(_x, -_y);
					glVertex2f(_x + _w / 2, -(_y + _h / 2));
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x + _w / 2, -(_y + _h / 2));
					glVertex2f(_x + _w / 2, -(_y + _h / 2));
					glVertex2f(_x + _w / 2, -(_y + _h));
					break;
				case 'z':
				case 'Z':
					glVertex2f(_x, -_y);
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x, -(_y + _h));
					glVertex2f(_x, -(_y + _h));
					glVertex2f(_x + _w, -(_y + _h));
					break;
				case 'a':
				case 'A':
					glVertex2f(_x + _w / 2, -_y);
					glVertex2f(_x, -(_y + _h));
					glVertex2f(_x + _w / 2, -_y);
					glVertex2f(_x + _w, -(_y + _h));
					glVertex2f(_x + _w * 0.25f, -(_y + _h / 2));
					glVertex2f(_x + _w * 0.75f, -(_y + _h / 2));
					break;
				case 'b':
				case 'B':
					glVertex2f(_x, -_y);
					glVertex2f(_x, -(_y + _h));
					glVertex2f(_x, -_y);
					glVertex2f(_x + _w * 0.9f, -_y);
					glVertex2f(_x + _w * 0.9f, -_y);
					glVertex2f(_x + _w, -(_y + _h * 0.1f));
					glVertex2f(_x + _w, -(_y + _h * 0.1f));
					glVertex2f(_x + _w, -(_y + _h * 0.4f));
					glVertex2f(_x + _w, -(_y + _h * 0.4f));
					glVertex2f(_x + _w * 0.9f, -(_y + _h * 0.5f));
					glVertex2f(_x + _w * 0.9f, -(_y + _h * 0.5f));
					glVertex2f(_x, -(_y + _h * 0.5f));
					glVertex2f(_x + _w * 0.9f, -(_y + _h * 0.5f));
					glVertex2f(_x + _w, -(_y + _h * 0.6f));
					glVertex2f(_x + _w, -(_y + _h * 0.6f));
					glVertex2f(_x + _w, -(_y + _h * 0.9f));
					glVertex2f(_x + _w, -(_y + _h * 0.9f));
					glVertex2f(_x + _w * 0.9f, -(_y + _h));
					glVertex2f(_x + _w * 0.9f, -(_y + _h));
					glVertex2f(_x, -(_y + _h));
					break;
				case 'c':
				case 'C':
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x + _w * 0.1f, -_y);
					glVertex2f(_x + _w * 0.1f, -_y);
					glVertex2f(_x, -(_y + _h * 0.1f));
					glVertex2f(_x, -(_y + _h * 0.1f));
					glVertex2f(_x, -(_y + _h * 0.9f));
					glVertex2f(_x, -(_y + _h * 0.9f));
					glVertex2f(_x + _w * 0.1f, -(_y + _h));
					glVertex2f(_x + _w * 0.1f, -(_y + _h));
					glVertex2f(_x + _w, -(_y + _h));
					break;
				case 'e':
				case 'E':
					glVertex2f(_x, -_y);
					glVertex2f(_x, -(_y + _h));
					glVertex2f(_x, -_y);
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x, -(_y + _h * 0.5f));
					glVertex2f(_x + _w, -(_y + _h * 0.5f));
					glVertex2f(_x, -(_y + _h));
					glVertex2f(_x + _w, -(_y + _h));
					break;
				case '=':
					glVertex2f(_x, -(_y + _h * 0.4f));
					glVertex2f(_x + _w, -(_y + _h * 0.4f));
					glVertex2f(_x, -(_y + _h * 0.6f));
					glVertex2f(_x + _w, -(_y + _h * 0.6f));
					break;
				case '-':
					glVertex2f(_x, -(_y + _h * 0.5f));
					glVertex2f(_x + _w, -(_y + _h * 0.5f));
					break;
				// The point is drawn as a small closed square in the bottom tenth of the cell,
				// between 45% and 55% of its width.
				case '.':
					glVertex2f(_x + _w * 0.45f, -(_y + _h * 0.9f));
					glVertex2f(_x + _w * 0.55f, -(_y + _h * 0.9f));
					glVertex2f(_x + _w * 0.55f, -(_y + _h * 0.9f));
					glVertex2f(_x + _w * 0.55f, -(_y + _h));
					glVertex2f(_x + _w * 0.55f, -(_y + _h));
					glVertex2f(_x + _w * 0.45f, -(_y + _h));
					glVertex2f(_x + _w * 0.45f, -(_y + _h));
					glVertex2f(_x + _w * 0.45f, -(_y + _h * 0.9f));
					break;
				// '0' is drawn as the full cell outline, and '1' as its right edge alone.
				case '0':
					glVertex2f(_x, -_y);
					glVertex2f(_x, -(_y + _h));
					glVertex2f(_x, -(_y + _h));
					glVertex2f(_x + _w, -(_y + _h));
					glVertex2f(_x + _w, -(_y + _h));
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x, -_y);
					break;
				case '1':
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x + _w, -(_y + _h));
					break;
				case '2':
					glVertex2f(_x, -_y);
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x + _w, -(_y + _h * 0.5f));
					glVertex2f(_x + _w, -(_y + _h * 0.5f));
					glVertex2f(_x, -(_y + _h * 0.5f));
					glVertex2f(_x, -(_y + _h * 0.5f));
					glVertex2f(_x, -(_y + _h));
					glVertex2f(_x, -(_y + _h));
					glVertex2f(_x + _w, -(_y + _h));
					break;
				case '3':
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x + _w, -(_y + _h));
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x, -_y);
					glVertex2f(_x + _w, -(_y + _h * 0.5f));
					glVertex2f(_x, -(_y + _h * 0.5f));
					glVertex2f(_x + _w, -(_y + _h));
					glVertex2f(_x, -(_y + _h));
					break;
				case '4':
					glVertex2f(_x, -_y);
					glVertex2f(_x, -(_y + _h * 0.5f));
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x + _w, -(_y + _h));
					glVertex2f(_x, -(_y + _h * 0.5f));
					glVertex2f(_x + _w, -(_y + _h * 0.5f));
					break;
				case '5':
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x, -_y);
					glVertex2f(_x, -_y);
					glVertex2f(_x, -(_y + _h * 0.5f));
					glVertex2f(_x, -(_y + _h * 0.5f));
					glVertex2f(_x + _w, -(_y + _h * 0.5f));
					glVertex2f(_x + _w, -(_y + _h * 0.5f));
					glVertex2f(_x + _w, -(_y + _h));
					glVertex2f(_x + _w, -(_y + _h));
					glVertex2f(_x, -(_y + _h));
					break;
				case '6':
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x, -_y);
					glVertex2f(_x, -_y);
					glVertex2f(_x, -(_y + _h * 0.5f));
					glVertex2f(_x, -(_y + _h * 0.5f));
					glVertex2f(_x + _w, -(_y + _h * 0.5f));
					glVertex2f(_x + _w, -(_y + _h * 0.5f));
					glVertex2f(_x + _w, -(_y + _h));
					glVertex2f(_x + _w, -(_y + _h));
					glVertex2f(_x, -(_y + _h));
					glVertex2f(_x, -(_y + _h));
					glVertex2f(_x, -(_y + _h * 0.5f));
					break;
				case '7':
					glVertex2f(_x, -_y);
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x + _w, -(_y + _h));
					break;
				// '8' is drawn as three horizontal bars plus both full-height sides, and '9' as
				// the top half of that with only the right side running full height.
				case '8':
					glVertex2f(_x, -_y);
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x, -(_y + _h * 0.5f));
					glVertex2f(_x + _w, -(_y + _h * 0.5f));
					glVertex2f(_x, -(_y + _h));
					glVertex2f(_x + _w, -(_y + _h));
					glVertex2f(_x, -_y);
					glVertex2f(_x, -(_y + _h));
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x + _w, -(_y + _h));
					break;
				case '9':
					glVertex2f(_x, -_y);
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x, -(_y + _h * 0.5f));
					glVertex2f(_x + _w, -(_y + _h * 0.5f));
					glVertex2f(_x, -_y);
					glVertex2f(_x, -(_y + _h * 0.5f));
					glVertex2f(_x + _w, -_y);
					glVertex2f(_x + _w, -(_y + _h));
					break;
			}
		}

	}
}
