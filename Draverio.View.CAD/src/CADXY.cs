/*
 * Draws an origin marker on the GL canvas: a red line along +X, a green line along +Y, a white
 * square at the origin, and short axis strokes with X and Y glyphs. Every coordinate is divided by
 * the canvas ScaleX or ScaleY, so the marker keeps the same size on screen at any zoom. It has no
 * update logic, and hit testing is off so it never takes mouse input.
 */
using Draverio.GL.Canvas;
using Draverio.GL.Spirits;

namespace Draverio.View.CAD
{
    public class CADXY : GLSpirit
    {
        public CADXY(GLCanvas _parent) : base(_parent) 
        { 
            IsHitTestVisible = false;
        }
        protected override void UpdatingOverride()
        {
        }
        protected override void DrawingOverride()
        {
            base.DrawingOverride();

            // L is the short axis length and D the glyph unit, both in screen units before
            // scaling.
            const float L = 50f;
            const float D = 10f;
            var s = parent.LineShader;
            s.Use();

            // 原点XY矢印
            s.SetPen(parent, CADEditor.RedPen);
            // Mode 1 is GL_LINES, so each following pair of vertices is one segment.
            GL.GLFunc.glBegin(1u);
            GL.GLFunc.glVertex2f(0f, 0f);
            // Example: with ScaleX 2, the red line ends at 2000 world units, which is still 4000
            // screen units.
            GL.GLFunc.glVertex2f(4000f / parent.ScaleX, 0f);
            GL.GLFunc.glEnd();
            s.SetPen(parent, CADEditor.GreenPen);
            GL.GLFunc.glBegin(1u);
            GL.GLFunc.glVertex2f(0f, 0f);
            GL.GLFunc.glVertex2f(0f, 4000f / parent.ScaleY);
            GL.GLFunc.glEnd();

            s.SetPen(parent, CADEditor.WhitePen);
            // Mode 2 is GL_LINE_LOOP: the four corners close into a 10-unit square centred on the
            // origin.
            GL.GLFunc.glBegin(2u);
            GL.GLFunc.glVertex2f(-5f / parent.ScaleX, -5f / parent.ScaleY);
            GL.GLFunc.glVertex2f(-5f / parent.ScaleX, 5f / parent.ScaleY);
            GL.GLFunc.glVertex2f(5f / parent.ScaleX, 5f / parent.ScaleY);
            GL.GLFunc.glVertex2f(5f / parent.ScaleX, -5f / parent.ScaleY);
            GL.GLFunc.glEnd();

            GL.GLFunc.glBegin(1u);
            GL.GLFunc.glVertex2f(0f, 0f);
            GL.GLFunc.glVertex2f(L / parent.ScaleX, 0f);
            GL.GLFunc.glVertex2f(0f, 0f);
            GL.GLFunc.glVertex2f(0f, L / parent.ScaleY);
            // Two crossing segments below the tip of the X stroke, spanning 30 to 50 across and
            // -10 to -30 down, form the X glyph.
            GL.GLFunc.glVertex2f((L - D * 2) / parent.ScaleX, -(D * 1) / parent.ScaleY);
            GL.GLFunc.glVertex2f(L / parent.ScaleX, -(D * 3) / parent.ScaleY);
            GL.GLFunc.glVertex2f((L - D * 2) / parent.ScaleX, -(D * 3) / parent.ScaleY);
            GL.GLFunc.glVertex2f(L / parent.ScaleX, -(D * 1) / parent.ScaleY);
            // Three segments meeting at (-20, 40) left of the Y stroke form the Y glyph. The
            // repeated vertex starts the stem pair.
            GL.GLFunc.glVertex2f(-(D * 1) / parent.ScaleX, L / parent.ScaleY);
            GL.GLFunc.glVertex2f(-(D * 2) / parent.ScaleX, (L - D) / parent.ScaleY);
            GL.GLFunc.glVertex2f(-(D * 3) / parent.ScaleX, L / parent.ScaleY);
            GL.GLFunc.glVertex2f(-(D * 2) / parent.ScaleX, (L - D) / parent.ScaleY);
            GL.GLFunc.glVertex2f(-(D * 2) / parent.ScaleX, (L - D) / parent.ScaleY);
            GL.GLFunc.glVertex2f(-(D * 2) / parent.ScaleX, (L - D * 2) / parent.ScaleY);
            GL.GLFunc.glEnd();
        }
    }
}
