/*
 * Drives the three-step interactive creation of a circular arc. Steps 0, 1 and 2 each collect one
 * input, and the command's Enum_MUICommand value decides what each input means: start, center,
 * end, a point on the arc, included angle, arc length, start direction or radius. Each step is a
 * separate ArcCreateStep. Next and Previous build the neighbouring step and copy p0, p1 and p2
 * into it, so the points gathered so far travel along the chain. InputModify stores the input for
 * the current step; only at step 2 does it call one of the Set* methods, which write the center,
 * radius and start and end angles into the target arc. A helper line from the base point to the
 * current input is kept in step by UpdateAuxiliaries and drawn through Auxiliaries.
 */
using Draverio.Common.Maths.Geometries;
using System;
using System.Collections.Generic;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Properties;
using Draverio.Common.UI;
using Draverio.Core.CAD.Shapes;
using Draverio.GL;

namespace Draverio.View.CAD.Editing.Steps
{
    using Common = Draverio.Common.Properties.Resources;

    public class ArcCreateStep : CADEditingFromBasePointStep
    {
        public ArcCreateStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step) : base(_command, _cad, _target, _step)
        {
            // Step 0 has no earlier point to measure from, so only later steps get a helper line;
            // Previous relies on this when it checks baseline for null.
            if (step > 0)
            {
                baseline = new CADLine();
            }
        }

        /// <summary>
        /// 0 while the step takes a length and an angle, 1 while it takes a point. InputSelect
        /// toggles it, and InputType consults it only for point-like modes after step 0. Every new
        /// step starts at 0.
        /// </summary>
        private int inputselectindex = 0;

        /// <summary>
        /// Inputs of steps 0, 1 and 2 in order; their meaning follows Mode. For the ...FromCSE
        /// command, for example, p0 is the center and p1 the start point.
        /// </summary>
        private PointF p0;
        private PointF p1;
        private PointF p2;

        /// <summary>
        /// Angle and length from the step 2 input, kept only so UpdateAuxiliaries can draw the
        /// helper line for them.
        /// </summary>
        private float angle2;
        private float length2;

        #region auxiliaries
        /// <summary>
        /// Start is set by Next or Previous to GetBasePoint; UpdateAuxiliaries moves the end.
        /// </summary>
        private ICADLine baseline;
        #endregion

        /// <summary>
        /// Maps the command and the step to the meaning of the current input. Every step above 1
        /// falls into the default branch, so step 2 gets the third meaning. A null command or an
        /// unlisted command gives StartPoint at every step.
        /// </summary>
        public Enum_ArcStepInputMode Mode
        {
            get
            {
                switch (command?.E)
                {
                    // Both three-point commands ask for the start, then a point the arc passes
                    // through, then the end; InputModify resolves them through SetPPP.
                    case Enum_MUICommand.CAD_CreateCircleArcFrom3Points:
                    case Enum_MUICommand.CAD_CreateCircleArc:
                        switch (step)
                        {
                            case 0:
                                return Enum_ArcStepInputMode.StartPoint;
                            case 1:
                                return Enum_ArcStepInputMode.AccessPoint;
                            default:
                                return Enum_ArcStepInputMode.EndPoint;
                        }
                    case Enum_MUICommand.CAD_CreateCircleArcFromCSA:
                        switch (step)
                        {
                            case 0:
                                return Enum_ArcStepInputMode.Center;
                            case 1:
                                return Enum_ArcStepInputMode.StartPoint;
                            default:
                                return Enum_ArcStepInputMode.ContainsAngle;
                        }
                    case Enum_MUICommand.CAD_CreateCircleArcFromCSE:
                        switch (step)
                        {
                            case 0:
                                return Enum_ArcStepInputMode.Center;
                            case 1:
                                return Enum_ArcStepInputMode.StartPoint;
                            default:
                                return Enum_ArcStepInputMode.EndPoint;
                        }
                    case Enum_MUICommand.CAD_CreateCircleArcFromCSL:
                        switch (step)
                        {
                            case 0:
                                return Enum_ArcStepInputMode.Center;
                            case 1:
                                return Enum_ArcStepInputMode.StartPoint;
                            default:
                                return Enum_ArcStepInputMode.RoundLength;
                        }
                    case Enum_MUICommand.CAD_CreateCircleArcFromSCA:
                        switch (step)
                        {
                            case 0:
                                return Enum_ArcStepInputMode.StartPoint;
                            case 1:
                                return Enum_ArcStepInputMode.Center;
                            default:
                                return Enum_ArcStepInputMode.ContainsAngle;
                        }
                    case Enum_MUICommand.CAD_CreateCircleArcFromSCE:
                        switch (step)
                        {
                            case 0:
                                return Enum_ArcStepInputMode.StartPoint;
                            case 1:
                                return Enum_ArcStepInputMode.Center;
                            default:
                                return Enum_ArcStepInputMode.EndPoint;
                        }
                    case Enum_MUICommand.CAD_CreateCircleArcFromSCL:
                        switch (step)
                        {
                            case 0:
                                return Enum_ArcStepInputMode.StartPoint;
                            case 1:
                                return Enum_ArcStepInputMode.Center;
                            default:
                                return Enum_ArcStepInputMode.RoundLength;
                        }
                    case Enum_MUICommand.CAD_CreateCircleArcFromSEA:
                        switch (step)
                        {
                            case 0:
                                return Enum_ArcStepInputMode.StartPoint;
                            case 1:
                                return Enum_ArcStepInputMode.EndPoint;
                            default:
                                return Enum_ArcStepInputMode.ContainsAngle;
                        }
                    case Enum_MUICommand.CAD_CreateCircleArcFromSED:
                        switch (step)
                        {
                            case 0:
                                return Enum_ArcStepInputMode.StartPoint;
                            case 1:
                                return Enum_ArcStepInputMode.EndPoint;
                            default:
                                return Enum_ArcStepInputMode.StartShootDirection;
                        }
                    case Enum_MUICommand.CAD_CreateCircleArcFromSER:
                        switch (step)
                        {
                            case 0:
                                return Enum_ArcStepInputMode.StartPoint;
                            case 1:
                                return Enum_ArcStepInputMode.EndPoint;
                            default:
                                return Enum_ArcStepInputMode.Radius;
                        }
                    default:
                        return Enum_ArcStepInputMode.StartPoint;
                }
            }
        }
        /// <summary>
        /// Point-like modes take a plain point at step 0. From step 1 on they default to
        /// length-and-angle input and switch to a point once InputSelect flips inputselectindex.
        /// The two angle modes take one angle, and every other mode (RoundLength, Radius) takes one
        /// length.
        /// </summary>
        public override Enum_EditingStepInputType InputType
        {
            get
            {
                switch (Mode)
                {
                    case Enum_ArcStepInputMode.StartPoint:
                    case Enum_ArcStepInputMode.EndPoint:
                    case Enum_ArcStepInputMode.AccessPoint:
                    case Enum_ArcStepInputMode.Center:
                        if (step == 0) return Enum_EditingStepInputType.Point;
                        if (inputselectindex == 0) return Enum_EditingStepInputType.LengthAndAngle;
                        return Enum_EditingStepInputType.Point;
                    case Enum_ArcStepInputMode.ContainsAngle:
                    case Enum_ArcStepInputMode.StartShootDirection:
                        return Enum_EditingStepInputType.Angle;
                    default:
                        return Enum_EditingStepInputType.Length;
                }
            }
        }
        public override bool ShowTarget
        {
            get
            {
                return step >= 2;
            }
        }
        /// <summary>
        /// The prompt is the mode's message. From step 1 on, a bracketed hint is appended:
        /// MC_CAD_Msg10 for length-and-angle input, MC_CAD_Msg9 for point input. Step 0 and
        /// single-value inputs get no hint.
        /// </summary>
        public override string InputDescription
        {
            get
            {
                string msg1 = string.Empty;
                string msg2 = string.Empty;
                switch (Mode)
                {
                    case Enum_ArcStepInputMode.StartPoint:
                        msg1 = Common.MC_CAD_Msg29;
                        break;
                    case Enum_ArcStepInputMode.EndPoint:
                        msg1 = Common.MC_CAD_Msg32;
                        break;
                    case Enum_ArcStepInputMode.AccessPoint:
                        msg1 = Common.MC_CAD_Msg31;
                        break;
                    case Enum_ArcStepInputMode.Center:
                        msg1 = Common.MC_CAD_Msg30;
                        break;
                    case Enum_ArcStepInputMode.ContainsAngle:
                        msg1 = Common.MC_CAD_Msg33;
                        break;
                    case Enum_ArcStepInputMode.RoundLength:
                        msg1 = Common.MC_CAD_Msg34;
                        break;
                    case Enum_ArcStepInputMode.StartShootDirection:
                        msg1 = Common.MC_CAD_Msg35;
                        break;
                    case Enum_ArcStepInputMode.Radius:
                        msg1 = Common.MC_CAD_Msg36;
                        break;
                    default:
                        break;
                }
                switch (InputType)
                {
                    case Enum_EditingStepInputType.LengthAndAngle:
                        if (step != 0) msg2 = string.Format(" ({0})", Common.MC_CAD_Msg10);
                        break;
                    case Enum_EditingStepInputType.Point:
                        if (step != 0) msg2 = string.Format(" ({0})", Common.MC_CAD_Msg9);
                        break;
                    default:
                        break;
                }
                return msg1 + msg2;
            }
        }
        /// <summary>
        /// Offers one menu entry naming the input form that is not active, so choosing it through
        /// InputSelect switches forms. Step 0 and angle or length inputs offer nothing.
        /// </summary>
        public override IList<string> InputSelectList
        {
            get
            {
                switch (InputType)
                {
                    case Enum_EditingStepInputType.LengthAndAngle:
                        if (step == 0) return new string[] { };
                        return new string[] { LineCreateStep.GetMenuText(Enum_EditingStepInputType.Point) };
                    case Enum_EditingStepInputType.Point:
                        if (step == 0) return new string[] { };
                        return new string[] { LineCreateStep.GetMenuText(Enum_EditingStepInputType.LengthAndAngle) };
                    default:
                        return new string[] { };
                }
            }
        }
        /// <summary>
        /// One value type per input field: two floats (length, then angle) for LengthAndAngle, one
        /// point, or one float. InputNameList returns labels in the same order and count.
        /// </summary>
        public override IList<Type> InputTypeList
        {
            get
            {
                switch (InputType)
                {
                    case Enum_EditingStepInputType.LengthAndAngle:
                        return new Type[] { typeof(float), typeof(float) };
                    case Enum_EditingStepInputType.Point:
                        return new Type[] { typeof(PointF) };
                    default:
                        return new Type[] { typeof(float) };
                }
            }
        }
        public override IList<string> InputNameList
        {
            get
            {
                switch (InputType)
                {
                    case Enum_EditingStepInputType.LengthAndAngle:
                        return new string[] { Common.MC_Length, "°" };
                    case Enum_EditingStepInputType.Point:
                        return new string[] { string.Empty };
                    case Enum_EditingStepInputType.Length:
                        return new string[] { Common.MC_Length };
                    case Enum_EditingStepInputType.Angle:
                        return new string[] { "°" };
                    default:
                        return new string[] { string.Empty };
                }
            }
        }
        /// <summary>
        /// The helper line, when present, is the only auxiliary. AuxiliaryPens returns a list of
        /// the same length, so item i is drawn with pen i.
        /// </summary>
        public override IList<ICADObject> Auxiliaries
        {
            get
            {
                List<ICADObject> objs = new List<ICADObject>();
                if (baseline != null) objs.Add(baseline);
                return objs;
            }
        }
        public override IList<PenF> AuxiliaryPens
        {
            get
            {
                List<PenF> pens = new List<PenF>();
                if (baseline != null) pens.Add(CADEditor.AuxPen0);
                return pens;
            }
        }

        /// <summary>
        /// Puts the arc's center at c and derives the radius and start angle from the vector c→s.
        /// Example: s=(0,1), c=(0,0) gives radius 1 and start angle atan2(1,0)=90°. The end angle
        /// is left for the caller to set.
        /// </summary>
        public void SetSC(PointF s, PointF c)
        {
            if (!(target is ICADArc arc)) return;
            VectorF r = new VectorF(s.X - c.X, s.Y - c.Y);
            arc.Center = new Draverio.Common.Maths.Geometries.PointF(c.X, c.Y);
            arc.LargeRadius = r.Length;
            arc.StartAngle = (float)MathUtil.MakeIn0to360(Math.Atan2(r.Y, r.X) * 180 / Math.PI);
        }
        /// <summary>
        /// Only the direction of e from c matters, not its distance, so e need not lie on the
        /// circle. The end angle is raised in 360° steps until it is at least StartAngle, so the
        /// arc runs with rising angle from s to e. With start 90° and e straight below c, atan2
        /// gives -90°, which becomes 270°: a 180° sweep.
        /// </summary>
        public void SetSCE(PointF s, PointF c, PointF e)
        {
            if (!(target is ICADArc arc)) return;
            SetSC(s, c);
            VectorF r = new VectorF(e.X - c.X, e.Y - c.Y);
            arc.EndAngle = (float)(Math.Atan2(r.Y, r.X) * 180 / Math.PI);
            while (arc.EndAngle < arc.StartAngle) arc.EndAngle += 360;
        }
        /// <summary>
        /// The center of the circle through the three points is found where the perpendicular
        /// bisectors of chords p0p1 and p0p2 cross. The sweep direction is then chosen so that the
        /// arc passes p1 on its way from p0 to p2.
        /// </summary>
        public void SetPPP(PointF p0, PointF p1, PointF p2)
        {
            if (!(target is ICADArc arc)) return;
            PointF l1 = new PointF((p0.X + p1.X) / 2, (p0.Y + p1.Y) / 2);
            PointF l2 = new PointF((p0.X + p2.X) / 2, (p0.Y + p2.Y) / 2);
            // r1 and r2 are the chords p0→p1 and p0→p2 turned by 90°. Each bisector is the set of
            // points m where r.Y·m.X − r.X·m.Y equals the same value at the chord midpoint (ra and
            // rb below). mx and my solve the two equations by Cramer's rule, with determinant d.
            VectorF r1 = new VectorF(p0.Y - p1.Y, p1.X - p0.X);
            VectorF r2 = new VectorF(p0.Y - p2.Y, p2.X - p0.X);
            var d = r2.X * r1.Y - r1.X * r2.Y;
            // d is zero when the chords are parallel, that is when the points are collinear or two
            // of them coincide. If |d| does not exceed the threshold, the arc is left unchanged.
            if (Math.Abs(d) > 2.220446049250313e-15)
            {
                var ra = r1.Y * l1.X - r1.X * l1.Y;
                var rb = r2.Y * l2.X - r2.X * l2.Y;
                var mx = (r2.X * ra - r1.X * rb) / d;
                var my = (r2.Y * ra - r1.Y * rb) / d;
                PointF m = new PointF(mx, my);
                SetSC(p0, m);
                VectorF n1 = new VectorF(p1.X - m.X, p1.Y - m.Y);
                VectorF n2 = new VectorF(p2.X - m.X, p2.Y - m.Y);
                float a0 = arc.StartAngle;
                float a1 = (float)(Math.Atan2(n1.Y, n1.X) * 180 / Math.PI);
                float a2 = (float)(Math.Atan2(n2.Y, n2.X) * 180 / Math.PI);
                while (a1 < a0) a1 += 360;
                while (a2 < a1) a2 += 360;
                // The loops above lift a1 into [a0, a0+360) and a2 into [a1, a1+360), which is the
                // rising-angle order p0, p1, p2. That order is kept if its sweep is at most 360°.
                // Example with center (0,0): p0=(1,0), p1=(0,1), p2=(-1,0) give 0°, 90° and 180°,
                // so EndAngle=180.
                if (a2 - a0 <= 360) { arc.EndAngle = a2; return; }
                while (a1 > a0) a1 -= 360;
                while (a2 > a1) a2 -= 360;
                // Otherwise the angles are lowered into falling order and EndAngle ends below
                // StartAngle. Example: p0=(1,0), p1=(0,-1), p2=(-1,0). The first pass gives 0,
                // 270, 540, a 540° sweep that is rejected; this pass gives 0, -90, -180, so
                // EndAngle=-180.
                if (a0 - a2 <= 360) { arc.EndAngle = a2; return; }
            }
        }
        /// <summary>
        /// a is the included angle in degrees added to the start angle, so a negative a puts
        /// EndAngle below StartAngle. InputBack reports the same difference back.
        /// </summary>
        public void SetSCA(PointF s, PointF c, float a)
        {
            if (!(target is ICADArc arc)) return;
            SetSC(s, c);
            arc.EndAngle = arc.StartAngle + a;
        }
        /// <summary>
        /// Converts the arc length l to degrees as l / radius (radians) × 180/π. Radius 10 and l =
        /// 5π (about 15.71) give a 90° sweep.
        /// </summary>
        public void SetSCL(PointF s, PointF c, float l)
        {
            if (!(target is ICADArc arc)) return;
            SetSC(s, c);
            arc.EndAngle = arc.StartAngle + (float)(l / arc.LargeRadius / Math.PI * 180);
        }
        /// <summary>
        /// Builds the arc from start s, end e and the direction a (degrees) of its tangent at s. a3
        /// is the angle from the chord to the tangent. By the tangent-chord theorem, the center
        /// lies on the chord's bisector at half-chord / tan(a3) from the midpoint, on the side
        /// given by the sign of tan.
        /// </summary>
        public void SetSED(PointF s, PointF e, float a)
        {
            VectorF r = (e - s) / 2;
            VectorF vois = new VectorF(-r.Y, r.X);
            float a2 = (float)(Math.Atan2(r.Y, r.X) * 180 / Math.PI);
            float a3 = (float)MathUtil.MakeIn0to360(a - a2);
            // Above 180 the arc is stored from s to e with rising angle. Example: s=(0,0),
            // e=(2,0), a=315 gives a3=315 and tan=-1, so the center is (1,1); the start angle is
            // 225°, and its rising-angle tangent is 315°.
            if (a3 > 180)
            {
                vois = new VectorF(r.Y, -r.X);
                vois /= (float)Math.Tan(a3 * Math.PI / 180);
                directinvert = false;
                SetSCE(s, s + r + vois, e);
            }
            else
            {
                // At 180 or below, s and e are passed to SetSCE swapped, so the stored arc starts
                // at e, and directinvert records this for InputBack. Example: with the same s and
                // e and a=45, the center is (1,-1), the arc runs from e (45°) to s (135°), and the
                // tangent at s run backwards is 135−90=45°.
                vois = new VectorF(r.Y, -r.X);
                vois /= (float)Math.Tan(a3 * Math.PI / 180);
                directinvert = true;
                SetSCE(e, s + r + vois, s);
            }
        }
        /// <summary>
        /// Places the center on the bisector of chord s→e, at √(r² − half-chord²) from the
        /// midpoint, on the side the chord turned by +90° points to. Nothing changes if r is not
        /// greater than half the chord. Example: s=(0,0), e=(2,0), r=√2 gives t=1 and center (1,1),
        /// with the arc running from 225° to 315°.
        /// </summary>
        public void SetSER(PointF s, PointF e, float r)
        {
            VectorF rr = (e - s) / 2;
            float t = r * r - rr.LengthSquared;
            if (t <= 0) return;
            VectorF vois = new VectorF(-rr.Y, rr.X);
            vois = vois * (float)Math.Sqrt(t) / rr.Length;
            PointF c = s + rr + vois;
            SetSCE(s, c, e);
        }
        /// <summary>
        /// a is the included angle in degrees. The center sits half-chord / tan(a/2) from the chord
        /// midpoint, on one side below 180° and, using 360−a, on the other side from 180° on, so
        /// that SetSCE's rising-angle sweep equals a. Example: s=(0,0), e=(2,0), a=90 gives center
        /// (1,1) and an arc from 225° to 315°; a=270 gives center (1,-1) and an arc from 135° to
        /// 405°.
        /// </summary>
        public void SetSEA(PointF s, PointF e, float a)
        {
            if (a < 180)
            {
                VectorF r = (e - s) / 2;
                VectorF vois = new VectorF(-r.Y, r.X) / (float)Math.Tan(a * Math.PI / 360);
                PointF c = s + r + vois;
                SetSCE(s, c, e);
            }
            else
            {
                VectorF r = (e - s) / 2;
                VectorF vois = new VectorF(r.Y, -r.X) / (float)Math.Tan((360 - a) * Math.PI / 360);
                PointF c = s + r + vois;
                SetSCE(s, c, e);
            }
        }

        /// <summary>
        /// Gives the start of the current step's helper line: step 1 measures from p0 and step 2
        /// from p1. The exception is the start-direction input of the ...FromSED command, which is
        /// measured from the start point p0. Step 0 and targets that are not arcs get a default
        /// point.
        /// </summary>
        public override PointF GetBasePoint()
        {
            if (!(target is ICADArc)) return new PointF();
            if (step == 2 && Mode == Enum_ArcStepInputMode.StartShootDirection && command?.E == Enum_MUICommand.CAD_CreateCircleArcFromSED)
                return p0;
            switch (step)
            {
                case 1:
                    return p0;
                case 2:
                    return p1;
                default:
                    return new PointF();
            }
        }
        /// <summary>
        /// Moves the helper line's end to follow the current input. At step 2, a length input is
        /// drawn as a horizontal segment of that length and an angle input as a 10000-unit ray in
        /// that direction. Any other input type, LengthAndAngle included, ends the line at p2.
        /// </summary>
        public void UpdateAuxiliaries()
        {
            if (baseline != null)
            {

                switch (step)
                {
                    case 1:
                        baseline.EndPoint = new Draverio.Common.Maths.Geometries.PointF(p1.X, p1.Y);
                        break;
                    case 2:
                        switch (InputType)
                        {
                            case Enum_EditingStepInputType.Length:
                                baseline.EndPoint = new Draverio.Common.Maths.Geometries.PointF(baseline.StartPoint.X + length2, baseline.StartPoint.Y);
                                break;
                            case Enum_EditingStepInputType.Angle:
                                baseline.EndPoint = new Draverio.Common.Maths.Geometries.PointF(baseline.StartPoint.X + 10000 * (float)Math.Cos(angle2 * Math.PI / 180), baseline.StartPoint.Y + 10000 * (float)Math.Sin(angle2 * Math.PI / 180));
                                break;
                            default:
                                baseline.EndPoint = new Draverio.Common.Maths.Geometries.PointF(p2.X, p2.Y);
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// InputAnalyze splits the raw input into a point, an angle and a length. The point is
        /// stored for the current step; only step 2 also keeps the angle and length and reshapes
        /// the arc. Steps 0 and 1 only record points, which matches ShowTarget hiding the arc until
        /// step 2.
        /// </summary>
        public override void InputModify(object[] ps)
        {
            if (!(target is ICADArc)) return;
            PointF p;
            p = default(PointF);
            float l;
            float a;
            InputAnalyze(ps, out p, out a, out l);
            switch (step)
            {
                case 0:
                    p0 = p;
                    break;
                case 1:
                    p1 = p;
                    break;
                case 2:
                    p2 = p;
                    angle2 = a;
                    length2 = l;
                    break;
                default:
                    break;
            }
            if (step == 2)
            {
                switch (Mode)
                {
                    // Commands that collect the center first (...FromCSE, ...FromCSA, ...FromCSL)
                    // pass p1 and p0 swapped, keeping the start-then-center parameter order. The
                    // default branch serves both three-point commands.
                    case Enum_ArcStepInputMode.EndPoint:
                        switch (command?.E)
                        {
                            case Enum_MUICommand.CAD_CreateCircleArcFromSCE:
                                SetSCE(p0, p1, p2);
                                break;
                            case Enum_MUICommand.CAD_CreateCircleArcFromCSE:
                                SetSCE(p1, p0, p2);
                                break;
                            default:
                                SetPPP(p0, p1, p2);
                                break;
                        }
                        break;
                    case Enum_ArcStepInputMode.ContainsAngle:
                        switch (command?.E)
                        {
                            case Enum_MUICommand.CAD_CreateCircleArcFromSCA:
                                SetSCA(p0, p1, a);
                                break;
                            case Enum_MUICommand.CAD_CreateCircleArcFromCSA:
                                SetSCA(p1, p0, a);
                                break;
                            case Enum_MUICommand.CAD_CreateCircleArcFromSEA:
                                SetSEA(p0, p1, a);
                                break;
                            default:
                                break;
                        }
                        break;
                    case Enum_ArcStepInputMode.RoundLength:
                        switch (command?.E)
                        {
                            case Enum_MUICommand.CAD_CreateCircleArcFromSCL:
                                SetSCL(p0, p1, l);
                                break;
                            case Enum_MUICommand.CAD_CreateCircleArcFromCSL:
                                SetSCL(p1, p0, l);
                                break;
                            default:
                                break;
                        }
                        break;
                    // StartShootDirection and Radius each come from only one command (...FromSED,
                    // ...FromSER), so no command check is made.
                    case Enum_ArcStepInputMode.StartShootDirection:
                        SetSED(p0, p1, a);
                        break;
                    case Enum_ArcStepInputMode.Radius:
                        SetSER(p0, p1, l);
                        break;
                    default:
                        break;
                }
            }
            UpdateAuxiliaries();
        }

        /// <summary>
        /// Set by SetSED. It is true when the arc was stored from e to s, so InputBack must derive
        /// the start direction from the end angle.
        /// </summary>
        private bool directinvert = false;
        /// <summary>
        /// Returns the current value in the current input form for display. At step 2, values are
        /// recomputed from the arc rather than taken from the stored input. RoundLength, for
        /// example, returns the sweep in radians times the radius, so a 90° sweep at radius 10
        /// gives about 15.71.
        /// </summary>
        public override object[] InputBack()
        {
            if (!(target is ICADArc arc)) return new object[] { };
            switch (step)
            {
                case 0:
                    return Mouse2Input(p0);
                case 1:
                    return Mouse2Input(p1);
                default:
                    switch (Mode)
                    {
                        case Enum_ArcStepInputMode.EndPoint:
                            return Mouse2Input(p2);
                        case Enum_ArcStepInputMode.ContainsAngle:
                            return new object[] { arc.EndAngle - arc.StartAngle };
                        case Enum_ArcStepInputMode.RoundLength:
                            return new object[] { (float)((arc.EndAngle - arc.StartAngle) / 180 * Math.PI * arc.LargeRadius) };
                        case Enum_ArcStepInputMode.StartShootDirection:
                            // When the arc is stored reversed, the tangent at the original start
                            // is EndAngle−90; otherwise it is StartAngle+90 (see the examples in
                            // SetSED).
                            if (directinvert) return new object[] { (float)MathUtil.MakeIn0to360(arc.EndAngle - 90) };
                            return new object[] { (float)MathUtil.MakeIn0to360(arc.StartAngle + 90) };
                        case Enum_ArcStepInputMode.Radius:
                            return new object[] { arc.LargeRadius };
                        default:
                            return new object[] { };
                    }
            }
        }
        /// <summary>
        /// Flips inputselectindex between 0 and 1, which switches the form that InputType reports.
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
                default:
                    break;
            }
        }

        /// <summary>
        /// At step 2 the finished arc goes to the cad through StackAddObject, and null ends the
        /// sequence. Otherwise the next step receives the points collected so far, and its helper
        /// line, which always exists from step 1 on, starts at its base point. angle2, length2,
        /// directinvert and the input form are not carried over.
        /// </summary>
        public override CADEditingStep Next()
        {
            if (step == 2)
            {
                cad.StackAddObject(target);
                return null;
            }
            else
            {
                var el = new ArcCreateStep(command, cad, target, step + 1) { p0 = p0, p1 = p1, p2 = p2 };
                PointF pt = el.GetBasePoint();
                el.baseline.StartPoint = new Draverio.Common.Maths.Geometries.PointF(pt.X, pt.Y);
                return el;
            }
        }
        /// <summary>
        /// Going back to step 0 yields a step without a helper line, hence the null check.
        /// </summary>
        public override CADEditingStep Previous()
        {
            if (step == 0) return null;
            else
            {
                var el = new ArcCreateStep(command, cad, target, step - 1) { p0 = p0, p1 = p1, p2 = p2 };
                PointF pt = el.GetBasePoint();
                if (el.baseline != null)
                    el.baseline.StartPoint = new Draverio.Common.Maths.Geometries.PointF(pt.X, pt.Y);
                return el;
            }
        }
        /// <summary>
        /// Does nothing; the target reaches the cad only through Next at step 2.
        /// </summary>
        public override void Cancel()
        {
        }
    }
}
