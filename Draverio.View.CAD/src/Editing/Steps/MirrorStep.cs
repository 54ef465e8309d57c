/*
 * Drives a three-step mirror command: the user gives a start point, then a length and angle that
 * fix the end of the mirror line, then a Y or N answer on whether to remove the original. The step
 * number alone picks the mode, and that mode decides the input type, prompt, helper geometry and
 * how InputModify reads its arguments. Each call to Next or Previous builds a fresh MirrorStep one
 * step over and copies the line ends, the answer and the last text into it. When the target is a
 * transform group, a reflection matrix is written to it whenever the line end changes, and the
 * final Next hands that group to the CAD object.
 */
using static Draverio.Common.App;
using Draverio.GL;
using Draverio.Common.UI;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Core.CAD.Shapes;
using Draverio.Common.Maths.Geometries;
using System;
using System.Collections.Generic;
using PointF = Draverio.Common.Maths.Geometries.PointF;
using VectorF = Draverio.Common.Maths.Geometries.VectorF;

namespace Draverio.View.CAD.Editing.Steps
{
    public class MirrorStep : CADEditingStep, ITransformStep
    {
        /// <summary>
        /// Mirror line: its start is set at step 0 and its end at step 1, and it is drawn as the
        /// helper line while the end is being chosen.
        /// </summary>
        private ICADLine baseline;
        /// <summary>
        /// Answer to the remove-original question: null until Y or N is entered, and null again
        /// after any other text, which makes the last Next throw.
        /// </summary>
        private bool? removeorigin;

        /// <summary>
        /// Raw text of the last answer, kept so InputBack and Mouse2Input can return it.
        /// </summary>
        private string lastinput;

        /// <summary>
        /// Starts with a new line, no answer and empty text; Next and Previous overwrite these with
        /// the values of the step they come from.
        /// </summary>
        public MirrorStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step)
            : base(_command, _cad, _target, _step)
        {
            baseline = new CADLine();
            removeorigin = null;

            lastinput = string.Empty;
        }

        /// <summary>
        /// Maps step 0 to the line start, step 1 to the line end, and every higher step to the
        /// yes-or-no question.
        /// </summary>
        public Enum_MirrorStepMode Mode
        {
            get
            {
                switch (step)
                {
                    case 0:
                        return Enum_MirrorStepMode.LineStart;
                    case 1:
                        return Enum_MirrorStepMode.LineEnd;
                    default:
                        return Enum_MirrorStepMode.RemoveOriginYesOrNo;
                }
            }
        }

        public override Enum_EditingStepInputType InputType
        {
            get
            {
                switch (Mode)
                {
                    case Enum_MirrorStepMode.LineStart:
                        return Enum_EditingStepInputType.Point;
                    case Enum_MirrorStepMode.LineEnd:
                        return Enum_EditingStepInputType.LengthAndAngle;
                    case Enum_MirrorStepMode.RemoveOriginYesOrNo:
                        return Enum_EditingStepInputType.Text;
                    default:
                        return Enum_EditingStepInputType.None;
                }
            }
        }

        /// <summary>
        /// The target is hidden while only the start point exists and shown from the line end
        /// onward, which is when InputModify begins writing a reflection to it.
        /// </summary>
        public override bool ShowTarget
        {
            get
            {
                if (Mode == Enum_MirrorStepMode.LineStart)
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
                    case Enum_MirrorStepMode.LineStart:
                        msg_p1 = Common.Properties.Resources.MC_CAD_Msg66;
                        break;
                    case Enum_MirrorStepMode.LineEnd:
                        msg_p1 = Common.Properties.Resources.MC_CAD_Msg67;
                        break;
                    case Enum_MirrorStepMode.RemoveOriginYesOrNo:
                        msg_p1 = Common.Properties.Resources.MC_CAD_Msg96;
                        break;
                }

                return msg_p1 + msg_p2;
            }
        }

        public override IList<string> InputSelectList
        {
            get
            {
                return new string[] { };
            }
        }

        /// <summary>
        /// The mirror line is shown only while its end is being chosen.
        /// </summary>
        public override IList<ICADObject> Auxiliaries
        {
            get
            {
                if (Mode == Enum_MirrorStepMode.LineEnd)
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

        /// <summary>
        /// Each mode checks the count and types of the arguments and ignores input that does not
        /// match, so the previous value stays in place.
        /// </summary>
        public override void InputModify(object[] ps)
        {
            switch (Mode)
            {
                case Enum_MirrorStepMode.LineStart:
                    if (ps.Length >= 1 && ps[0] is PointF)
                    {
                        baseline.StartPoint = new Common.Maths.Geometries.PointF(((PointF)ps[0]).X, ((PointF)ps[0]).Y);
                    }
                    break;
                case Enum_MirrorStepMode.LineEnd:
                    if (ps.Length >= 2 && ps[0] is float && ps[1] is float)
                    {
                        float len = (float)ps[0];
                        // The angle arrives in degrees and is turned into radians; for example, a
                        // start of (10, 0), length 5 and angle 90 give an end of (10, 5).
                        double ang = (float)ps[1] * Math.PI / 180.0;
                        double sin = Math.Sin(ang);
                        double cos = Math.Cos(ang);

                        baseline.EndPoint = new Common.Maths.Geometries.PointF((float)(baseline.StartPoint.X + cos * len), (float)(baseline.StartPoint.Y + sin * len));
                        // Only a transform group receives the reflection; other targets get no
                        // transform from this step.
                        if (target is ICADTransformGroup)
                        {
                            ICADTransformGroup grp = (ICADTransformGroup)target;

                            var t = MatrixF.Identity;

                            var bs = baseline.StartPoint;
                            var be = baseline.EndPoint;
                            var dir = be - bs;
                            // Direction of the line in degrees, taken with Atan2 so every quadrant
                            // is handled.
                            float bsAng = (float)(Math.Atan2(dir.Y, dir.X) * 180.0 / Math.PI);
                            // The order of these three calls matters: each one is applied after
                            // the previous, so the first turns the line by -θ onto the X axis.
                            t.RotateAt(-bsAng, bs.X, bs.Y);
                            // Flipping Y about the start point between the two rotations reflects
                            // across the line; for a vertical line through the origin, (1, 0)
                            // becomes (0, -1), then (0, 1), then (-1, 0).
                            t.ScaleAt(1, -1, bs.X, bs.Y);
                            t.RotateAt(bsAng, bs.X, bs.Y);

                            // The matrix replaces the group's transform, so each new end point
                            // rebuilds the reflection from identity rather than stacking it on the
                            // last one.
                            grp.Transform = t;
                        }
                    }
                    break;
                case Enum_MirrorStepMode.RemoveOriginYesOrNo:
                    if (ps.Length >= 1 && ps[0] is string)
                    {
                        string msg = (string)ps[0];

                        lastinput = msg;

                        // Only a single Y or N, in either case, sets the answer; anything else
                        // clears it.
                        if (msg.Equals("Y", StringComparison.CurrentCultureIgnoreCase))
                        {
                            removeorigin = true;
                        }
                        else if (msg.Equals("N", StringComparison.CurrentCultureIgnoreCase))
                        {
                            removeorigin = false;
                        }
                        else
                        {
                            removeorigin = null;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the current values in the form the mode takes as input, so the editor can show
        /// or reuse them.
        /// </summary>
        public override object[] InputBack()
        {
            switch (Mode)
            {
                case Enum_MirrorStepMode.LineStart:
                    return Mouse2Input(baseline.StartPoint);
                case Enum_MirrorStepMode.LineEnd:
                    return Mouse2Input((baseline.EndPoint));
                case Enum_MirrorStepMode.RemoveOriginYesOrNo:
                    return new object[] { lastinput };
                default:
                    return new object[] { };
            }
        }

        public override void InputSelect(int index)
        {

        }

        /// <summary>
        /// Turns a mouse position into the arguments InputModify expects: the point itself for the
        /// start, or its length and angle in degrees from the line start for the end, so feeding
        /// the result back reproduces the same point.
        /// </summary>
        public override object[] Mouse2Input(PointF p)
        {
            switch (InputType)
            {
                case Enum_EditingStepInputType.Point:
                    return new object[] { p };
                case Enum_EditingStepInputType.LengthAndAngle:
                    VectorF dir = p - baseline.StartPoint;
                    float len = dir.Length;
                    float ang = (float)(Math.Atan2(dir.Y, dir.X) * 180.0 / Math.PI);

                    return new object[] { len, ang };
                case Enum_EditingStepInputType.Text:
                    return new object[] { lastinput };
                default:
                    return new object[] { };
            }
        }

        public override PointF MouseBack()
        {
            switch (Mode)
            {
                case Enum_MirrorStepMode.LineStart:
                    return baseline.StartPoint;
                case Enum_MirrorStepMode.LineEnd:
                    return baseline.EndPoint;
                default:
                    return new PointF();
            }
        }

        /// <summary>
        /// The question step is the last: it needs an answer, then passes the group to
        /// StackTransform when the original is to be removed and to StackTransformDump otherwise,
        /// and returns null to end the command.
        /// </summary>
        public override CADEditingStep Next()
        {
            if (step == 2)
            {
                if (!removeorigin.HasValue)
                {
                    throw new Exception(Common.Properties.Resources.MC_CAD_Msg97);
                }

                if (target is ICADTransformGroup)
                {
                    if (removeorigin.Value)
                    {
                        cad.StackTransform((ICADTransformGroup)target);
                    }
                    else
                    {
                        cad.StackTransformDump((ICADTransformGroup)target);
                    }
                }

                return null;
            }
            else
            {
                // Earlier steps do no checking; they copy all gathered state into the next step.
                var retobj = new MirrorStep(command, cad, target, step + 1);
                retobj.baseline.StartPoint = baseline.StartPoint;
                retobj.baseline.EndPoint = baseline.EndPoint;
                retobj.removeorigin = removeorigin;
                retobj.lastinput = lastinput;
                return retobj;
            }
        }

        /// <summary>
        /// Returns null at the first step; otherwise carries the same state back one step.
        /// </summary>
        public override CADEditingStep Previous()
        {
            if (step == 0)
            {
                return null;
            }
            else
            {
                var retobj = new MirrorStep(command, cad, target, step - 1);
                retobj.baseline.StartPoint = baseline.StartPoint;
                retobj.baseline.EndPoint = baseline.EndPoint;
                retobj.removeorigin = removeorigin;
                retobj.lastinput = lastinput;
                return retobj;
            }
        }

        public override void Cancel()
        {

        }
    }
}
