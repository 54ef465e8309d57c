/*
 * Drives a two-step move command: a base point first, then a destination that moves the target by
 * the vector from base to destination. The destination can be given as a length and angle or as a
 * point, and InputSelect switches between the two. While the destination changes, a transform
 * group target gets a fresh translation matrix and the helper line from base to destination is
 * updated; the final Next commits the transform. Each Next or Previous builds a new MoveStep that
 * carries only the base point.
 */
using static Draverio.Common.App;
using Draverio.GL;
using Draverio.Common.UI;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Core.CAD.Shapes;
using Draverio.Common.Maths.Geometries;
using System.Collections.Generic;
using PointF = Draverio.Common.Maths.Geometries.PointF;
using VectorF = Draverio.Common.Maths.Geometries.VectorF;

namespace Draverio.View.CAD.Editing.Steps
{
    public class MoveStep : CADEditingFromBasePointStep, ITransformStep
    {
        /// <summary>
        /// Captured at step 0 and copied into every later step; all translations are measured from
        /// it.
        /// </summary>
        private PointF basepoint;
        /// <summary>
        /// Helper line from the base point to the current destination, shown during the move step.
        /// </summary>
        private ICADLine baseline;
        /// <summary>
        /// 0 selects length-and-angle input for the destination and 1 selects point input; a new
        /// step always starts at 0 because this field is not copied.
        /// </summary>
        private int inputselectindex;

        public MoveStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step)
            : base(_command, _cad, _target, _step)
        {
            baseline = new CADLine();
        }

        public Enum_MoveStepMode Mode
        {
            get
            {
                // Step 0 asks for the base point and every later step for the move vector.
                if (step == 0)
                {
                    return Enum_MoveStepMode.BasePoint;
                }

                return Enum_MoveStepMode.MoveVector;
            }
        }

        public override Enum_EditingStepInputType InputType
        {
            get
            {
                if (Mode == Enum_MoveStepMode.BasePoint)
                {
                    return Enum_EditingStepInputType.Point;
                }
                else if (inputselectindex == 0)
                {
                    return Enum_EditingStepInputType.LengthAndAngle;
                }

                return Enum_EditingStepInputType.Point;
            }
        }

        public override bool ShowTarget
        {
            get
            {
                if (Mode == Enum_MoveStepMode.BasePoint)
                {
                    return false;
                }

                return true;
            }
        }

        public override string InputDescription
        {
            get
            {
                string msg_p1 = string.Empty;
                string msg_p2 = string.Empty;

                switch (Mode)
                {
                    case Enum_MoveStepMode.BasePoint:
                        msg_p1 = Common.Properties.Resources.MC_CAD_Msg59;
                        break;
                    case Enum_MoveStepMode.MoveVector:
                        msg_p1 = Common.Properties.Resources.MC_CAD_Msg63;
                        break;
                }

                if(Mode == Enum_MoveStepMode.MoveVector)
                {
                    switch(InputType)
                    {
                        case Enum_EditingStepInputType.LengthAndAngle:
                            msg_p2 = string.Format(" ({0})", Common.Properties.Resources.MC_CAD_Msg10);
                            break;
                        case Enum_EditingStepInputType.Point:
                            msg_p2 = string.Format(" ({0})", Common.Properties.Resources.MC_CAD_Msg9);
                            break;
                    }
                }

                return msg_p1 + msg_p2;
            }
        }

        /// <summary>
        /// Offers the one input form not in use, so choosing it flips inputselectindex.
        /// </summary>
        public override IList<string> InputSelectList
        {
            get
            {
                if (Mode == Enum_MoveStepMode.BasePoint)
                {
                    return new string[] { };
                }
                else if (InputType == Enum_EditingStepInputType.LengthAndAngle)
                {
                    return new string[] { LineCreateStep.GetMenuText(Enum_EditingStepInputType.Point) };
                }

                return new string[] { LineCreateStep.GetMenuText(Enum_EditingStepInputType.LengthAndAngle) };
            }
        }

        public override IList<ICADObject> Auxiliaries
        {
            get
            {
                if (Mode == Enum_MoveStepMode.MoveVector)
                {
                    return new ICADObject[] { baseline };
                }

                return new ICADObject[] { };
            }
        }

        public override IList<PenF> AuxiliaryPens
        {
            get
            {
                return new PenF[] { CADEditor.AuxPen0 };
            }
        }

        public void SetTarget(ICADObject obj)
        {
            target = obj;
        }

        public override PointF GetBasePoint()
        {
            return basepoint;
        }

        /// <summary>
        /// InputAnalyze fills the point, angle and length from the raw arguments; only the point is
        /// used here.
        /// </summary>
        public override void InputModify(object[] ps)
        {
            float len = 0.0f;
            float ang = 0.0f;
            PointF p = new PointF();

            InputAnalyze(ps, out p, out ang, out len);

            switch (Mode)
            {
                case Enum_MoveStepMode.BasePoint:
                    basepoint = p;
                    break;
                case Enum_MoveStepMode.MoveVector:
                    {
                        baseline.StartPoint = new Common.Maths.Geometries.PointF(basepoint.X, basepoint.Y);
                        baseline.EndPoint = new Common.Maths.Geometries.PointF(p.X, p.Y);

                        if(target is ICADTransformGroup)
                        {
                            ICADTransformGroup grp = (ICADTransformGroup)target;

                            // Example: base (2, 3) and destination (7, 1) give a translation of
                            // (5, -2). The matrix starts from identity each time, so the transform
                            // always holds one move from the base point, never an accumulated one.
                            var t = MatrixF.Identity;
                            t.Translate(p.X - basepoint.X, p.Y - basepoint.Y);

                            grp.Transform = t;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Converts the stored base point or destination back into the current input form.
        /// </summary>
        public override object[] InputBack()
        {
            if (Mode == Enum_MoveStepMode.BasePoint)
            {
                return Mouse2Input(basepoint);
            }
            else
            {
                return Mouse2Input(new PointF(baseline.EndPoint.X, baseline.EndPoint.Y));
            }
        }

        /// <summary>
        /// The index argument is ignored; each call flips between the two input forms.
        /// </summary>
        public override void InputSelect(int index)
        {
            switch (inputselectindex)
            {
                case 0:
                    inputselectindex = 1;
                    break;
                case 1:
                    inputselectindex = 0;
                    break;
            }
        }

        /// <summary>
        /// The move step is final: it commits a transform group's matrix with StackTransform and
        /// returns null to end the command.
        /// </summary>
        public override CADEditingStep Next()
        {
            if (step == 1)
            {
                if (target is ICADTransformGroup)
                {
                    cad.StackTransform((ICADTransformGroup)target);
                }

                return null;
            }
            else
            {
                var retobj = new MoveStep(command, cad, target, step + 1);

                retobj.basepoint = basepoint;
                // The next step starts with a zero-length helper line at the base point until a
                // destination arrives.
                retobj.baseline.StartPoint = new Common.Maths.Geometries.PointF(basepoint.X, basepoint.Y);
                retobj.baseline.EndPoint = retobj.baseline.StartPoint;
                return retobj;
            }
        }

        /// <summary>
        /// Going back also resets the helper line to zero length and the input form to length and
        /// angle.
        /// </summary>
        public override CADEditingStep Previous()
        {
            if (step == 0)
            {
                return null;
            }
            else
            {
                var retobj = new MoveStep(command, cad, target, step - 1);

                retobj.basepoint = basepoint;
                retobj.baseline.StartPoint = new Common.Maths.Geometries.PointF(basepoint.X, basepoint.Y);
                retobj.baseline.EndPoint = retobj.baseline.StartPoint;
                return retobj;
            }
        }

        public override void Cancel()
        {

        }
    }
}
