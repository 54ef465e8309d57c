/*
 * Draws the editor's cursor glyphs at Point, as a GL sprite on the CameraSnap layer that starts
 * hidden and ignores hit testing. Type is a set of flags, and DrawingOverride draws one glyph for
 * each flag that is set. Changing Type or Point calls Update to redraw. Every size is divided by
 * parent.ScaleX, so when ScaleX doubles, a glyph halves in canvas units.
 */
namespace Draverio.View.CAD
{
    using System;
    using System.Windows;

    using GL;
    using GL.Canvas;
    using GL.Spirits;

    using Common.UI;

    public class CADCursor : GLSpirit
    {
        
        private CADEditor editor;

        public CADCursor(GLCanvas _parent, CADEditor _editor) : base(_parent) {
            this.editor = _editor;
            this.IsHitTestVisible = false;
            this.IsVisible = false;
            // The enum value is used as the index into the canvas's layer list.
            parent.Layers[(int)Enum_CADLayer.CameraSnap].Children.Add(this);
        }


        /// <summary>
        /// The default is None, so no glyph is drawn until a type is set.
        /// </summary>
        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register(
            "Type", typeof(Enum_CADCursorType), typeof(CADCursor),
            new PropertyMetadata(Enum_CADCursorType.None, OnPropertyChanged_Type));

        public Enum_CADCursorType Type
        {
            get {
                return (Enum_CADCursorType)GetValue(TypeProperty);
            }
            set {
                SetValue(TypeProperty, value);
            }
        }
        private static void OnPropertyChanged_Type(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is CADCursor) {
               ((CADCursor)d).OnTypeChanged(e);
            }
        }
        protected virtual void OnTypeChanged(DependencyPropertyChangedEventArgs e) {
            Update();
        }


        public static readonly DependencyProperty PointProperty = DependencyProperty.Register(
            "Point", typeof(GL.PointF), typeof(CADCursor),
            new PropertyMetadata(default(GL.PointF), OnPropertyChanged_Point));

        public GL.PointF Point
        {
            get {
                return (GL.PointF)GetValue(PointProperty);
            }
            set {
                SetValue(PointProperty, value);
            }
        }
        private static void OnPropertyChanged_Point(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is CADCursor) {
                ((CADCursor)d).OnPointChanged(e);
            }
        }
        protected virtual void OnPointChanged(DependencyPropertyChangedEventArgs e) {
            Update();
        }


        protected override void UpdatingOverride() {
        }

        /// <summary>
        /// All glyphs share the solid line shader. The GL primitive numbers follow OpenGL: 1 is
        /// lines, 2 is a line loop and 3 is a line strip. The local point is moved by the badge
        /// blocks and is not reset between flag blocks, so a later block starts from wherever an
        /// earlier one left it.
        /// </summary>
        protected override void DrawingOverride() {
            base.DrawingOverride();
            Enum_CADCursorType t = this.Type;
            GL.PointF point = this.Point;
            Shader line = parent.LineShader;
            line.Use();
            line.SetBool("dashed", false);

            // Two crossing lines, each reaching 48/ScaleX from the point. For example, with ScaleX
            // 2 each arm is 24 units long.
            if ((t & Enum_CADCursorType.Cross) != 0) {
                float v = 16f * 3 / parent.ScaleX;
                line.SetPen(parent, CADEditor.WhitePen);
                GL.GLFunc.glBegin(1);
                GL.GLFunc.glVertex2f(point.X - v, point.Y);
                GL.GLFunc.glVertex2f(point.X + v, point.Y);
                GL.GLFunc.glVertex2f(point.X, point.Y - v);
                GL.GLFunc.glVertex2f(point.X, point.Y + v);
                GL.GLFunc.glEnd();
            }
            // A small square outline with a half-side of 3/ScaleX, drawn as a closed loop.
            if ((t & Enum_CADCursorType.Select) != 0) {
                float v = 3 / parent.ScaleX;
                line.SetPen(parent, CADEditor.WhitePen);
                GL.GLFunc.glBegin(2);
                GL.GLFunc.glVertex2f(point.X - v, point.Y - v);
                GL.GLFunc.glVertex2f(point.X - v, point.Y + v);
                GL.GLFunc.glVertex2f(point.X + v, point.Y + v);
                GL.GLFunc.glVertex2f(point.X + v, point.Y - v);
                GL.GLFunc.glEnd();
            }

            // The badge centre is offset by 16/ScaleX down and right of the point. The loop draws
            // a 2*t1 by 2*t2 rectangle. The strip then walks from the rectangle's left edge t2
            // further left, 2*t2 up, 2*t1 right and t2 back down, drawing a second rectangle
            // outline offset behind the first.
            if ((t & Enum_CADCursorType.Multi) != 0) {
                float v = 16f / parent.ScaleX;
                float t1 = 5f / parent.ScaleX;
                float t2 = 4f / parent.ScaleX;
                line.SetPen(parent, CADEditor.BluePen);
                point.X += v; point.Y += v;
                GL.GLFunc.glBegin(2);
                GL.GLFunc.glVertex2f(point.X - t1, point.Y - t2);
                GL.GLFunc.glVertex2f(point.X - t1, point.Y + t2);
                GL.GLFunc.glVertex2f(point.X + t1, point.Y + t2);
                GL.GLFunc.glVertex2f(point.X + t1, point.Y - t2);
                GL.GLFunc.glEnd();
                GL.GLFunc.glBegin(3);
                point.X -= t1;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.X -= t2;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.Y += t2 * 2;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.X += t1 * 2;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.Y -= t2;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                GL.GLFunc.glEnd();
            }

            // From the offset centre (cx, cy), the strip begins at (cx-t2, cy-t2). Its first
            // thirteen vertices trace the closed outline of a plus sign whose arms are 2*t2 thick
            // and end t1+t2 from the centre. The last four vertices add further segments that end
            // at (cx-2*t2+2*t1, cy).
            if ((t & Enum_CADCursorType.Plus) != 0) {
                float v = 16f / parent.ScaleX;
                float t1 = 6f / parent.ScaleX;
                float t2 = 1f / parent.ScaleX;
                line.SetPen(parent, CADEditor.BluePen);
                point.X += v; point.Y += v;
                GL.GLFunc.glBegin(3);
                point.X -= t2; point.Y -= t2;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.X -= t1;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.Y += t2 * 2;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.X += t1;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.Y += t1;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.X += t2 * 2;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.Y -= t1;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.X += t1;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.Y -= t2 * 2;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.X -= t1;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.Y -= t1;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.X -= t2 * 2;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.Y += t1;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.X -= t2;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.Y += t2 * 2;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.X += t1 * 2;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                point.Y -= t2;
                GL.GLFunc.glVertex2f(point.X, point.Y);
                GL.GLFunc.glEnd();
            }

            // A flat 2*t1 by 2*t2 rectangle, that is 14/ScaleX by 2/ScaleX, forming a minus sign.
            // Here the point is moved before the pen is set, which does not change the result.
            if ((t & Enum_CADCursorType.Subtract) != 0) {
                float v = 16f / parent.ScaleX;
                float t1 = 7f / parent.ScaleX;
                float t2 = 1f / parent.ScaleX;
                point.X += v; point.Y += v;
                line.SetPen(parent, CADEditor.BluePen);
                GL.GLFunc.glBegin(2);
                GL.GLFunc.glVertex2f(point.X - t1, point.Y - t2);
                GL.GLFunc.glVertex2f(point.X - t1, point.Y + t2);
                GL.GLFunc.glVertex2f(point.X + t1, point.Y + t2);
                GL.GLFunc.glVertex2f(point.X + t1, point.Y - t2);
                GL.GLFunc.glEnd();
            }
        }

    }

}
