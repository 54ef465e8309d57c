/*
 * Creates a text object in three chained steps over the same target: step 0 takes the origin
 * point, step 1 the text and step 2 a height length. Each Next builds a new TextCreateStep for
 * step + 1 and copies origin across, because origin is the only state carried between steps;
 * Previous does the same going back. After step 2, Next pushes the target onto the CAD stack and
 * returns null. If the target is not an ICADText, input is ignored and the conversion methods
 * return empty or default values.
 */
using System;
using System.Collections.Generic;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.UI;
using Draverio.Common.Properties;
using Draverio.View.CAD;
using Draverio.Common.Maths.Geometries;
using Draverio.GL;
using Draverio.Core.CAD.Shapes;

namespace Draverio.View.CAD.Editing.Steps
{
    public class TextCreateStep : CADEditingStep
    {

        private PointF origin;
        private ICADSequence border;


        /// <summary>
        /// The closed four-line border is built only for step 2, the only step whose Auxiliaries
        /// and InputModify use it.
        /// </summary>
        public TextCreateStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step) :
            base(_command, _cad, _target, _step)
        {
            if (step == 2)
            {
                border = new CADSequence();
                border.IsClosed = true;
                border.AddItem(new CADLine());
                border.AddItem(new CADLine());
                border.AddItem(new CADLine());
                border.AddItem(new CADLine());
            }
        }


        public override Enum_EditingStepInputType InputType
        {
            get
            {
                if (step == 0) return Enum_EditingStepInputType.Point;
                if (step == 1) return Enum_EditingStepInputType.Text;
                return Enum_EditingStepInputType.Length;
            }
        }

        public override bool ShowTarget
        {
            get { return step > 0; }
        }

        public override string InputDescription
        {
            get
            {
                if (step == 0) return Resources.MC_CAD_Msg2;
                if (step == 1) return Resources.MC_CAD_Msg200;
                return Resources.MC_CAD_Msg201;
            }
        }

        public override IList<string> InputNameList
        {
            get
            {
                if (step == 2) return new string[] { string.Empty };
                return base.InputNameList;
            }
        }
        public override IList<string> InputSelectList
        {
            get { return new string[0]; }
        }

        public override IList<ICADObject> Auxiliaries
        {
            get 
            {
                if (step == 2) return new ICADObject[] { border };
                return new ICADObject[0]; 
            }
        }
        public override IList<PenF> AuxiliaryPens
        {
            get
            {
                if (step == 2) return new PenF[] { CADEditor.AuxPen0 };
                return new PenF[0];
            }
        }

        public override void MouseModify(PointF p)
        {
            // Step 1 takes text, so mouse moves are dropped there, and the other steps fall back
            // to the base handling.
            if (step == 1) return;
            base.MouseModify(p);
        }

        public override void InputModify(object[] ps)
        {
            ICADText txt = target as ICADText;
            if (txt == null) return;
            if (step == 0)
            {
                if (ps.Length < 1) return;
                if (!(ps[0] is PointF)) return;
                origin = (PointF)ps[0];
            }
            else if (step == 1)
            {
                if (ps.Length < 1) return;
                if (!(ps[0] is string)) return;
                txt.Text = (string)ps[0];
                // The boundary moves to origin but keeps its current width and height.
                txt.Boundary = new RectF(origin.X, origin.Y, txt.Boundary.Width, txt.Boundary.Height);
            }
            else if (step == 2)
            {
                if (ps.Length < 1) return;
                if (!(ps[0] is float)) return;
                float l = (float)ps[0];
                // Lengths below 0.1 are rejected, and the boundary stays as it was.
                if (l < 0.1) return;
                // Both sides scale by the same factor, which keeps the aspect ratio: a 40 by 10
                // boundary given length 20 gets factor 2 and becomes 80 by 20 at origin.
                float factor = l / txt.Boundary.Height;
                txt.Boundary = new RectF(origin.X, origin.Y, txt.Boundary.Width * factor, 
                    txt.Boundary.Height * factor);
                // Only each line's StartPoint is set, one per corner of the new boundary, in the
                // order TopLeft, TopRight, BottomRight, BottomLeft.
                border.GetItem(0).StartPoint = txt.Boundary.TopLeft;
                border.GetItem(1).StartPoint = txt.Boundary.TopRight;
                border.GetItem(2).StartPoint = txt.Boundary.BottomRight;
                border.GetItem(3).StartPoint = txt.Boundary.BottomLeft;
            }
            
        }
        
        public override object[] Mouse2Input(PointF p)
        {
            ICADText txt = target as ICADText;
            if (txt == null) return new object[0];
            if (step == 0) return new object[1] { p };
            if (step == 1) return new object[1] { txt.Text };
            // The height is the vertical distance from origin in either direction: with origin Y
            // 5, a mouse at Y 25 or at Y -15 both give 20.
            return new object[1] { Math.Abs(p.Y - origin.Y) };
        }
        
        public override object[] InputBack()
        {
            ICADText txt = target as ICADText;
            if (txt == null) return new object[0];
            if (step == 0) return new object[1] { origin };
            if (step == 1) return new object[1] { txt.Text };
            return new object[1] { txt.Boundary.Height };
        }

        public override PointF MouseBack()
        {
            ICADText txt = target as ICADText;
            if (txt == null) return default(PointF);
            if (step == 0) return origin;
            if (step == 1) return default(PointF);
            // The returned point sits straight in line with origin, offset by the height, so
            // passing it to Mouse2Input gives back the current height.
            return new PointF(origin.X, origin.Y + txt.Boundary.Height);
        }

        public override void InputSelect(int index)
        {
            
        }

        public override CADEditingStep Next()
        {
            if (step >= 2)
            {
                // Cancel does nothing, so the target is committed to the CAD only here, after the
                // last step.
                cad.StackAddObject(target);
                return null;
            }
            return new TextCreateStep(command, cad, target, step + 1) { origin = this.origin };
        }
        public override CADEditingStep Previous()
        {
            if (step <= 0) return null;
            return new TextCreateStep(command, cad, target, step - 1) { origin = this.origin };
        }
        public override void Cancel()
        {
            
        }
    }
}
