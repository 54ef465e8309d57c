/*
 * Snaps the mouse input of a CAD editing step and draws the snap guides on the canvas.
 * NormalizeFromMouse asks the editor for alignment points near the mouse on each axis. It also
 * checks whether the step's angle input lies within 2 degrees of a multiple of 45. The results go
 * into three guide fields, which DrawingOverride reads on later frames to draw markers and dashed
 * lines. Alignment takes precedence over angle snapping. NormalizeDiscard clears all three guides.
 */
using Draverio.Common.Maths.Geometries;
using Draverio.GL;
using Draverio.GL.Canvas;
using Draverio.GL.Spirits;
using Draverio.View.CAD.Editing.Normalizes;
using Draverio.View.CAD.Editing.Steps;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Draverio.View.CAD.Editing
{
    public class CADEditingNormalize : GLSpirit
    {
        private CADEditor editor;
        /// <summary>
        /// Snap targets in degrees, spaced every 45 from 0 to 315.
        /// </summary>
        private List<float> normalangles;
        /// <summary>
        /// In degrees. For example, an input of 88 is 2 away from 90 and snaps, while 87.5 does
        /// not.
        /// </summary>
        private float anglehittolerance;
        /// <summary>
        /// Divided by ScaleX or ScaleY at each use, so the hit range stays fixed on screen at any
        /// zoom. At ScaleX 2, the X range is 2 drawing units.
        /// </summary>
        private float alignhittolerance;
        private CADAngleNormalized anglenormalized;
        private CADAlignNormalized alignnormalizedx;
        private CADAlignNormalized alignnormalizedy;

        public CADEditingNormalize(GLCanvas _parent, CADEditor _editor) : base(_parent)
        {
            this.editor = _editor;

            this.normalangles = new List<float>() {
                0, 45, 90, 135, 180, 225, 270, 315,
            };
            this.anglehittolerance = 2;
            this.alignhittolerance = 4;
            this.anglenormalized = null;
            this.alignnormalizedx = null;
            this.alignnormalizedy = null;
        }
        public CADEditor Editor
        {
            get
            {
                return this.editor;
            }
        }
        protected override void UpdatingOverride()
        {
        }
        protected override void DrawingOverride()
        {
            base.DrawingOverride();
            Shader shader = this.parent.LineShader;
            CADAngleNormalized an = this.anglenormalized;
            CADAlignNormalized alx = this.alignnormalizedx;
            CADAlignNormalized aly = this.alignnormalizedy;

            shader.Use();
            // Each guide is drawn only while its field is set. All three can appear in the same
            // frame.
            if (an != null)
            {
                this.DrawNormalized(an, shader);
            }
            if (alx != null)
            {
                this.DrawNormalized(alx, shader);
            }
            if (aly != null)
            {
                this.DrawNormalized(aly, shader);
            }

        }
        protected void DrawNormalized(CADAngleNormalized an, Shader shader)
        {
            // Makes the dashed ray long relative to the viewport size. The angle is converted from
            // degrees to radians: Angle 90 gives cos 0 and sin 1, so the ray goes straight along
            // +Y from Start.
            float far = (this.parent.Viewport.Width + this.parent.Viewport.Height) * 2;

            shader.SetPen(this.parent, CADEditor.EditingNormalizeDashPen);
            GLFunc.glBegin(GLDefine.GL_LINES);
            GLFunc.glVertex2f(an.Start.X, an.Start.Y);
            GLFunc.glVertex2f((float)(an.Start.X + far * Math.Cos(an.Angle * Math.PI / 180)), (float)(an.Start.Y + far * Math.Sin(an.Angle * Math.PI / 180)));
            GLFunc.glEnd();

            // far is reused as the half-size of an X-shaped cross at Start. Dividing 5 by ScaleX
            // keeps the cross the same screen size when zooming.
            far = 5 / this.parent.ScaleX;
            shader.SetPen(this.parent, CADEditor.EditingNormalizePen);
            GLFunc.glBegin(GLDefine.GL_LINES);
            GLFunc.glVertex2f(an.Start.X - far, an.Start.Y - far);
            GLFunc.glVertex2f(an.Start.X + far, an.Start.Y + far);
            GLFunc.glVertex2f(an.Start.X - far, an.Start.Y + far);
            GLFunc.glVertex2f(an.Start.X + far, an.Start.Y - far);
            GLFunc.glEnd();
        }
        protected void DrawNormalized(CADAlignNormalized an, Shader shader)
        {
            PointF p0 = an.Start;
            PointF p1 = an.End;
            // A square around the aligned point whose half-size is the alignment tolerance on
            // screen. It shows the region in which the mouse snaps.
            float lf = p0.X - this.alignhittolerance / this.parent.ScaleX;
            float ri = p0.X + this.alignhittolerance / this.parent.ScaleX;
            float dn = p0.Y - this.alignhittolerance / this.parent.ScaleY;
            float up = p0.Y + this.alignhittolerance / this.parent.ScaleY;

            shader.SetPen(this.parent, CADEditor.EditingNormalizePen);
            GLFunc.glBegin(GLDefine.GL_LINE_LOOP);
            GLFunc.glVertex2f(lf, dn);
            GLFunc.glVertex2f(lf, up);
            GLFunc.glVertex2f(ri, up);
            GLFunc.glVertex2f(ri, dn);
            GLFunc.glEnd();

            // The dashed link from the aligned point to the snapped mouse position is drawn only
            // for single-axis guides, which have flags (true, false) or (false, true). A both-axis
            // guide has equal flags and shows only the box.
            if (an.SameX != an.SameY)
            {
                shader.SetPen(this.parent, CADEditor.EditingNormalizeDashPen);
                GLFunc.glBegin(GLDefine.GL_LINES);
                GLFunc.glVertex2f(p0.X, p0.Y);
                GLFunc.glVertex2f(p1.X, p1.Y);
                GLFunc.glEnd();
            }
        }

        public void NormalizeDiscard()
        {
            this.anglenormalized = null;
            this.alignnormalizedx = null;
            this.alignnormalizedy = null;
        }
        public bool NormalizeFromMouse(CADEditingStep step, PointF mousepoint)
        {
            // The step's current input values, captured before any snapping. Their meaning depends
            // on step.InputType.
            object[] input = step.Mouse2Input(mousepoint);

            float angle = 0; bool giveup = false;
            // The X and Y searches are independent, so they can hit different objects.
            CADAlignPoint align_x = this.editor.AlignX_Get(mousepoint.X, this.alignhittolerance / this.parent.ScaleX);
            CADAlignPoint align_y = this.editor.AlignY_Get(mousepoint.Y, this.alignhittolerance / this.parent.ScaleY);

            // When both axes hit the same point, given by the same Object and E, one guide with
            // equal start and end is stored in the X slot. The Y slot is cleared so that point is
            // not drawn twice.
            if (align_x != null && align_y != null
                && align_x.Object == align_y.Object
                && align_x.E == align_y.E)
            {
                PointF ap = align_x.GetPoint();
                PointF newap = ap;
                this.alignnormalizedx = new CADAlignNormalized(ap, newap, true, true);
                this.alignnormalizedy = null;
            }
            else
            {
                if (align_x != null)
                {
                    // The guide runs from the aligned point along the same X to the mouse's Y.
                    PointF ap = align_x.GetPoint(); PointF newap = new PointF(ap.X, mousepoint.Y);
                    this.alignnormalizedx = new CADAlignNormalized(ap, newap, true, false);
                }
                else
                {
                    this.alignnormalizedx = null;
                }
                if (align_y != null)
                {
                    PointF ap = align_y.GetPoint(); PointF newap = new PointF(mousepoint.X, ap.Y);
                    this.alignnormalizedy = new CADAlignNormalized(ap, newap, false, true);
                }
                else
                {
                    this.alignnormalizedy = null;
                }
            }
            // At this stage giveup only marks that the step carries an angle to test. It is reset
            // below and then means that the angle snapped.
            if (step.InputType == Enum_EditingStepInputType.LengthAndAngle && input.Length >= 2 && input[0] is float && input[1] is float)
            {
                angle = (float)input[1]; giveup = true;
            }
            if (step.InputType == Enum_EditingStepInputType.Angle && input.Length >= 1 && input[0] is float)
            {
                angle = (float)input[0]; giveup = true;
            }
            if (giveup)
            {
                giveup = false;
                float angleabs = (float)MathUtil.MakeIn0to360(angle);
                foreach (float normalangle in this.normalangles)
                {
                    float diff = Math.Abs(angleabs - normalangle);
                    // Measures the distance around the circle. For an angleabs of 359 against 0,
                    // the raw difference of 359 becomes 1, which is within tolerance, so the angle
                    // snaps to 0.
                    if (diff > 180) diff = 360 - diff;
                    if (diff <= this.anglehittolerance)
                    {
                        giveup = true;
                        // Adds back the amount removed when wrapping. If an input of 361 had been
                        // brought to 1, the result is 0 + 360 = 360, so the snapped value keeps
                        // the input's full turns.
                        angle = normalangle + (angle - angleabs);
                        break;
                    }
                }
            }
            // Any axis alignment wins. The mouse point is moved, the angle guide is cleared, and a
            // snapped angle is not written back.
            if (align_x != null && align_y != null)
            {
                // Value is the aligned coordinate. It replaces the mouse coordinate for this step
                // only, not the caller's copy, since PointF is passed by value.
                mousepoint.X = align_x.Value;
                mousepoint.Y = align_y.Value;
                step.MouseModify(mousepoint);
                this.anglenormalized = null;
                return true;
            }
            if (align_x != null)
            {
                mousepoint.X = align_x.Value;
                step.MouseModify(mousepoint);
                this.anglenormalized = null;
                return true;
            }
            if (align_y != null)
            {
                mousepoint.Y = align_y.Value;
                step.MouseModify(mousepoint);
                this.anglenormalized = null;
                return true;
            }
            if (giveup)
            {
                // Writes the snapped angle back into the same slot it was read from, then hands
                // the whole array to the step.
                if (step.InputType == Enum_EditingStepInputType.LengthAndAngle && input.Length >= 2 && input[0] is float && input[1] is float)
                {
                    input[1] = angle;
                }
                if (step.InputType == Enum_EditingStepInputType.Angle && input.Length >= 1 && input[0] is float)
                {
                    input[0] = angle;
                }
                step.InputModify(input);
                // The ray starts at the base point for base-point steps. Otherwise it starts at
                // the point returned by MouseBack.
                if (step is CADEditingFromBasePointStep)
                {
                    CADEditingFromBasePointStep step1 = (CADEditingFromBasePointStep)step;
                    this.anglenormalized = new CADAngleNormalized(step1.GetBasePoint(), angle);
                }
                else
                {
                    this.anglenormalized = new CADAngleNormalized(step.MouseBack(), angle);
                }
                return true;
            }
            // Nothing snapped. The step is left as it was, and both alignment guides are already
            // null at this point.
            this.anglenormalized = null;
            return false;
        }

    }
}
