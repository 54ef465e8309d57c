/*
 * Draws the rubber-band rectangle of an area selection. StartPoint and EndPoint are dependency
 * properties whose changes call Update. GetRect normalizes the two corners into a rectangle, and
 * DrawingOverride paints a filled rectangle followed by its outline in immediate mode. The drag
 * direction picks the style: a left-to-right drag uses CADEditor's full-selection pen and color,
 * and any other drag uses the ordinary ones.
 */
using Draverio.Common.Maths.Geometries;
using System;
using System.Linq;
using System.Windows;

using Draverio.GL;
using Draverio.GL.Canvas;
using Draverio.GL.Spirits;
using Draverio.GL.Shapes;

namespace Draverio.View.CAD
{
    public class CADSelectingRect:GLSpirit
    {
        private CADEditor editor;

        /// <summary>
        /// The instance starts hidden and not hit-testable, and it adds itself to the parent
        /// canvas's Children, so constructing it is enough to place it there.
        /// </summary>
        public CADSelectingRect(GLCanvas _parent,CADEditor _editor)
            :base(_parent)
        {
            this.editor = _editor;

            this.IsHitTestVisible = false;
            this.IsVisible = false;

            this.parent.Children.Add(this);
        }

        public PointF StartPoint
        {
            get { return (PointF)this.GetValue(StartPointProperty); }
            set { SetValue(StartPointProperty, value); }
        }

        public static readonly DependencyProperty StartPointProperty =
            DependencyProperty.Register("StartPoint", typeof(PointF), typeof(CADSelectingRect), new PropertyMetadata(default(PointF), OnPropertyChanged_StartPoint));
        private static void OnPropertyChanged_StartPoint(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADSelectingRect)
                ((CADSelectingRect)d).OnStartPointChanged(e);
        }
        /// <summary>
        /// A change to either corner calls Update, and both change handlers behave the same way.
        /// </summary>
        protected virtual void OnStartPointChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        public PointF EndPoint
        {
            get { return (PointF)this.GetValue(EndPointProperty); }
            set { SetValue(EndPointProperty, value); }
        }

        public static readonly DependencyProperty EndPointProperty =
            DependencyProperty.Register("EndPoint", typeof(PointF), typeof(CADSelectingRect), new PropertyMetadata(default(PointF), OnPropertyChanged_EndPoint));
        private static void OnPropertyChanged_EndPoint(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADSelectingRect)
                ((CADSelectingRect)d).OnEndPointChanged(e);
        }
        protected virtual void OnEndPointChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        /// <summary>
        /// Normalizes the corners regardless of drag direction. Start (100, 40) and end (20, 90)
        /// give Left 20, Top 40, width 80 and height 50, so width and height are never negative.
        /// </summary>
        public RectF GetRect()
        {
            float Left = Math.Min(this.StartPoint.X, this.EndPoint.X);
            float Right = Math.Max(this.StartPoint.X, this.EndPoint.X);
            float Top = Math.Min(this.StartPoint.Y, this.EndPoint.Y);
            float Bottom = Math.Max(this.StartPoint.Y, this.EndPoint.Y);

            return new RectF(Left, Top, Right - Left, Bottom - Top);
        }
        /// <summary>
        /// True only for a rightward drag. Equal X values count as not full, so a purely vertical
        /// drag uses the ordinary style.
        /// </summary>
        public bool IsHitFull()
        {
            return this.EndPoint.X > this.StartPoint.X;
        }

        /// <summary>
        /// Nothing is prepared per update, because all geometry is emitted during drawing.
        /// </summary>
        protected override void UpdatingOverride()
        {
        }
        protected override void DrawingOverride()
        {
            base.DrawingOverride();

            RectF rect = this.GetRect();

            PenF pen;
            System.Windows.Media.Color color;

            if (this.IsHitFull())
            {
                pen = CADEditor.SelectingRectFullPen;
                color = CADEditor.SelectingRectFullColor;
            }
            else
            {
                pen = CADEditor.SelectingRectPen;
                color = CADEditor.SelectingRectColor;
            }

            // Fill

            Shader fillShader = this.parent.FillShader;
            // The fill uses the parent's fill shader with the chosen color. The rectangle is
            // emitted as two triangles, (L,T),(R,T),(L,B) and (R,B),(L,B),(R,T), which share the
            // diagonal from L-B to R-T.
            fillShader.Use();
            fillShader.SetVec4("color", 1, color.GetData());

            GLFunc.glBegin(GLFunc.GL_TRIANGLES);
            GLFunc.glVertex2f(rect.Left, rect.Top);
            GLFunc.glVertex2f(rect.Right, rect.Top);
            GLFunc.glVertex2f(rect.Left, rect.Bottom);
            GLFunc.glVertex2f(rect.Right, rect.Bottom);
            GLFunc.glVertex2f(rect.Left, rect.Bottom);
            GLFunc.glVertex2f(rect.Right, rect.Top);
            GLFunc.glEnd();

            // Line

            Shader lineShader = this.parent.LineShader;
            lineShader.Use();
            // Dashing is switched on only when the pen carries a pattern, so a null Data draws a
            // solid outline.
            lineShader.SetBool("dashed", pen.Data != null);
            lineShader.SetVec4("color", 1, pen.Color.GetData());

            if (pen.Data != null)
            {
                // The dash factor scales with pattern length; for example, a 4-byte pattern gives
                // 32.
                lineShader.SetFloat("dashedFactor", pen.Data.Length * 8);

                // The pattern is uploaded into the parent's first dash texture, one red-channel
                // byte per entry, replacing that texture's previous contents.
                GLFunc.BindTexture(GLFunc.GL_TEXTURE_1D, this.parent.Texture_Dash[0]);
                GLFunc.TexImage1D(GLFunc.GL_TEXTURE_1D, 0, (int)GLFunc.GL_RED, pen.Data.Length, 0, GLFunc.GL_RED, GLFunc.GL_UNSIGNED_BYTE, pen.Data);
            }

            // GL_LINE_LOOP closes the outline back to the first corner, so four vertices give all
            // four edges.
            GLFunc.glBegin(GLFunc.GL_LINE_LOOP);
            GLFunc.glVertex2f(rect.Left, rect.Top);
            GLFunc.glVertex2f(rect.Right, rect.Top);
            GLFunc.glVertex2f(rect.Right, rect.Bottom);
            GLFunc.glVertex2f(rect.Left, rect.Bottom);
            GLFunc.glEnd();
        }

    }
}
