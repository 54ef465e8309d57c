/*
 * Draws the drawing editor's cursor as OpenGL line markers on the parent canvas, using the
 * canvas's line shader and the editor's white and blue pens. Type and Point are the only drawing
 * state. A change to either goes through a static callback to a virtual handler that calls Update,
 * and DrawingOverride reads both values once per pass. Type is tested flag by flag, so the cross,
 * the select box and the three badges are independent of each other and can be combined. Every
 * length is a pixel count divided by the canvas ScaleX.
 */
using Draverio.Common.Maths.Geometries;
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.GL;
using Draverio.GL.Canvas;
using Draverio.GL.Spirits;
using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Draverio.View.CAD
{
    /// <summary>
    /// Overlay that draws the editor cursor in layer 2. It is hidden, never hit-testable, and
    /// redrawn whenever Type or Point changes.
    /// </summary>
    public class CADCursor : GLSpirit
    {
        /// <summary>
        /// Creating the overlay attaches it to layer 2 at once, but because it starts hidden
        /// nothing shows until IsVisible is turned on.
        /// </summary>
        public CADCursor(GLCanvas _parent, CADEditor _editor) : base(_parent)
        {
            editor = _editor;
            IsHitTestVisible = false;
            IsVisible = false;
            // The parent canvas must already have at least three layers.
            parent.Layers[2].Children.Add(this);
        }

        //##################################################
        #region Prop

        public Enum_CADCursorType Type
        {
            get => (Enum_CADCursorType)GetValue(TypeProperty);
            set => SetValue(TypeProperty, value);
        }
        /// <summary>
        /// The default None has no flag set, so until Type is assigned a draw pass emits no marker.
        /// </summary>
        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register(
            "Type", typeof(Enum_CADCursorType), typeof(CADCursor), new PropertyMetadata
            (Enum_CADCursorType.None, OnPropertyChanged_Type));
        private static void OnPropertyChanged_Type(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback is shared by every instance; the type test passes the change to
            // the instance whose value changed and ignores any other object.
            if (d is CADCursor) ((CADCursor)d).OnTypeChanged(e);
        }
        /// <summary>
        /// An override that does not call the base method drops the redraw for Type changes.
        /// </summary>
        protected virtual void OnTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        public PointF Point
        {
            get => (PointF)GetValue(PointProperty);
            set => SetValue(PointProperty, value);
        }
        /// <summary>
        /// The default is the point built by the parameterless PointF constructor.
        /// </summary>
        public static readonly DependencyProperty PointProperty = DependencyProperty.Register(
            "Point", typeof(PointF), typeof(CADCursor), new PropertyMetadata
            (new PointF(), OnPropertyChanged_Point));
        private static void OnPropertyChanged_Point(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADCursor) ((CADCursor)d).OnPointChanged(e);
        }
        protected virtual void OnPointChanged(DependencyPropertyChangedEventArgs e)
        {
            Update();
        }

        #endregion
        //##################################################

        //##################################################
        #region Method

        protected override void UpdatingOverride()
        {
        }
        protected override void DrawingOverride()
        {
            base.DrawingOverride();

            var t = Type;
            var p = Point;

            // The shader belongs to the canvas, so the dashed flag is set on every pass instead of
            // relying on the value left by its previous user.
            Shader s = parent.LineShader;
            s.Use();
            s.SetBool("dashed", false);

            // Type is a flag set, so several markers can be drawn in one pass.
            if ((t & Enum_CADCursorType.Cross) != 0)
            {
                // Sizes are divided by ScaleX to stay constant on screen: at ScaleX 2 the arm is
                // 24 units, which is 48 pixels.
                var r = 48 / parent.ScaleX;
                s.SetPen(parent, CADEditor.WhitePen);
                // GL_LINES consumes vertices in pairs, giving a horizontal and a vertical segment
                // of length 2r that cross at the point, 96 pixels each.
                GLFunc.glBegin(GLFunc.GL_LINES);
                GLFunc.glVertex2f(p.X - r, p.Y);
                GLFunc.glVertex2f(p.X + r, p.Y);
                GLFunc.glVertex2f(p.X, p.Y - r);
                GLFunc.glVertex2f(p.X, p.Y + r);
                GLFunc.glEnd();
            }
            if ((t & Enum_CADCursorType.Select) != 0)
            {
                // The half side is 3 pixels, so the loop closes a 6 pixel square around the point.
                var r = 3 / parent.ScaleX;
                s.SetPen(parent, CADEditor.WhitePen);
                GLFunc.glBegin(GLFunc.GL_LINE_LOOP);
                GLFunc.glVertex2f(p.X - r, p.Y - r);
                GLFunc.glVertex2f(p.X - r, p.Y + r);
                GLFunc.glVertex2f(p.X + r, p.Y + r);
                GLFunc.glVertex2f(p.X + r, p.Y - r);
                GLFunc.glEnd();
            }
            // Blue badges for Multi, Plus and Subtract sit 16 pixels right of and 16 pixels below
            // the point.
            if ((t & Enum_CADCursorType.Multi) != 0)
            {
                // At ScaleX 2, l is 8 units, w is 2.5 and h is 2, so the badge centre lies 8 units
                // right of and below the point.
                var l = 16 / parent.ScaleX;
                var w = 5 / parent.ScaleX;
                var h = 4 / parent.ScaleX;
                s.SetPen(parent, CADEditor.BluePen);
                // p is mutated in place from here on, and the later badge blocks keep offsetting
                // from wherever the previous block left it.
                p.X += l;
                p.Y += l;
                // A 10 × 8 pixel box, followed by a strip that traces a second offset box behind
                // it.
                GLFunc.glBegin(GLFunc.GL_LINE_LOOP);
                GLFunc.glVertex2f(p.X - w, p.Y - h);
                GLFunc.glVertex2f(p.X - w, p.Y + h);
                GLFunc.glVertex2f(p.X + w, p.Y + h);
                GLFunc.glVertex2f(p.X + w, p.Y - h);
                GLFunc.glEnd();
                // Traced from the badge centre c, the strip visits (c.x−w, c.y), (c.x−w−h, c.y),
                // (c.x−w−h, c.y+2h), (c.x+w−h, c.y+2h) and (c.x+w−h, c.y+h), so it ends on the
                // box's c.y+h edge, h short of its corner.
                GLFunc.glBegin(GLFunc.GL_LINE_STRIP);
                p.X -= w;
                GLFunc.glVertex2f(p.X, p.Y);
                p.X -= h;
                GLFunc.glVertex2f(p.X, p.Y);
                p.Y += h * 2;
                GLFunc.glVertex2f(p.X, p.Y);
                p.X += w * 2;
                GLFunc.glVertex2f(p.X, p.Y);
                p.Y -= h;
                GLFunc.glVertex2f(p.X, p.Y);
                GLFunc.glEnd();
            }
            if ((t & Enum_CADCursorType.Plus) != 0)
            {
                // With only Plus set, the badge centre is 16 pixels right of and below Point.
                var l = 16 / parent.ScaleX;
                var w = 6 / parent.ScaleX;
                var h = 1 / parent.ScaleX;
                s.SetPen(parent, CADEditor.BluePen);
                p.X += l;
                p.Y += l;
                // The plus outline is traced as one strip: 2w + 2h gives a 14 pixel width with 2
                // pixel thick bars.
                GLFunc.glBegin(GLFunc.GL_LINE_STRIP);
                // The first vertex is the (−h, −h) corner of the central 2 pixel square, and the
                // outline then runs around all four arms.
                p.X -= h;
                p.Y -= h;
                GLFunc.glVertex2f(p.X, p.Y);
                p.X -= w;
                GLFunc.glVertex2f(p.X, p.Y);
                p.Y += h * 2;
                GLFunc.glVertex2f(p.X, p.Y);
                p.X += w;
                GLFunc.glVertex2f(p.X, p.Y);
                p.Y += w;
                GLFunc.glVertex2f(p.X, p.Y);
                p.X += h * 2;
                GLFunc.glVertex2f(p.X, p.Y);
                p.Y -= w;
                GLFunc.glVertex2f(p.X, p.Y);
                p.X += w;
                GLFunc.glVertex2f(p.X, p.Y);
                p.Y -= h * 2;
                GLFunc.glVertex2f(p.X, p.Y);
                p.X -= w;
                GLFunc.glVertex2f(p.X, p.Y);
                p.Y -= w;
                GLFunc.glVertex2f(p.X, p.Y);
                p.X -= h * 2;
                GLFunc.glVertex2f(p.X, p.Y);
                p.Y += w;
                GLFunc.glVertex2f(p.X, p.Y);
                // The vertex before this one equals the first vertex, which closes the plus
                // outline; the four vertices from here on continue the same strip past it.
                p.X -= h;
                GLFunc.glVertex2f(p.X, p.Y);
                p.Y += h * 2;
                GLFunc.glVertex2f(p.X, p.Y);
                p.X += w * 2;
                GLFunc.glVertex2f(p.X, p.Y);
                p.Y -= h;
                GLFunc.glVertex2f(p.X, p.Y);
                GLFunc.glEnd();
            }
            if ((t & Enum_CADCursorType.Subtract) != 0)
            {
                var l = 16 / parent.ScaleX;
                var w = 7 / parent.ScaleX;
                var h = 1 / parent.ScaleX;
                // With only Subtract set, the rectangle is centred 16 pixels right of and below
                // Point.
                p.X += l;
                p.Y += l;
                s.SetPen(parent, CADEditor.BluePen);
                // The minus sign is a 14 × 2 pixel rectangle outline.
                GLFunc.glBegin(GLFunc.GL_LINE_LOOP);
                GLFunc.glVertex2f(p.X - w, p.Y - h);
                GLFunc.glVertex2f(p.X - w, p.Y + h);
                GLFunc.glVertex2f(p.X + w, p.Y + h);
                GLFunc.glVertex2f(p.X + w, p.Y - h);
                GLFunc.glEnd();
            }
        }

        #endregion
        //##################################################

        //##################################################
        #region Variable

        private CADEditor editor;

        #endregion
        //##################################################
    }
}
