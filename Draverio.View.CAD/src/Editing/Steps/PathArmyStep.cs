/*
 * Drives a command that copies the target along a path: the user picks a path object, gives a base
 * point on the target, gives a direction vector by its start and end, then a count or a span, and
 * finally a span. Mode comes from the step number, and the state gathered so far is handed to a
 * fresh PathArmyStep on every Next or Previous. The target may be a collection of transform
 * groups, an object holding a list of transforms, or both, and each kind present is updated the
 * same way. ArrangePathArmy places one copy per span along the path, growing or trimming the
 * copies to fit, and the span step's Next commits them.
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
using System.Linq;
using PointF = Draverio.Common.Maths.Geometries.PointF;
using VectorF = Draverio.Common.Maths.Geometries.VectorF;

namespace Draverio.View.CAD.Editing.Steps
{
    public class PathArmyStep : CADEditingFromBasePointStep, ITransformStep
    {
        /// <summary>
        /// In the count step, 0 asks for a number of copies and 1 asks for a span length instead.
        /// </summary>
        private int inputselectindex;

        /// <summary>
        /// Path object taken from the editor's hit object when the first step is left; later steps
        /// read its start point, start direction, length and points by distance.
        /// </summary>
        private ICADObject pathobj;
        /// <summary>
        /// Point on the target that is moved onto the path.
        /// </summary>
        private PointF basepoint;
        private ICADLine baseline;
        private PointF vectorstart;
        /// <summary>
        /// Direction vector from vectorstart to the chosen end; its angle is matched against the
        /// path's direction.
        /// </summary>
        private VectorF vector;

        /// <summary>
        /// Upper bound on the number of copies; set to 1024 when a span is given instead of a
        /// count.
        /// </summary>
        private int itemsnumber;
        /// <summary>
        /// Distance along the path between one copy and the next.
        /// </summary>
        private float itemsspan;
        /// <summary>
        /// Distance along the path that copies may cover; the span step sets it to the full path
        /// length.
        /// </summary>
        private float itemsdistsum;

        public PathArmyStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step)
            : base(_command, _cad, _target, _step)
        {
            baseline = new CADLine();
        }

        public Enum_PathArmyStepMode Mode
        {
            get
            {
                // Steps 0 to 4 each have their own mode, and every step from 5 up is the span
                // step.
                switch (step)
                {
                    case 0:
                        return Enum_PathArmyStepMode.SelectPath;
                    case 1:
                        return Enum_PathArmyStepMode.BasePoint;
                    case 2:
                        return Enum_PathArmyStepMode.VectorStart;
                    case 3:
                        return Enum_PathArmyStepMode.VectorEnd;
                    case 4:
                        return Enum_PathArmyStepMode.ItemsNumber;
                    default:
                        return Enum_PathArmyStepMode.ItemsSpan;
                }
            }
        }

        public override Enum_EditingStepInputType InputType
        {
            get
            {
                switch (Mode)
                {
                    case Enum_PathArmyStepMode.BasePoint:
                    case Enum_PathArmyStepMode.VectorStart:
                        return Enum_EditingStepInputType.Point;
                    case Enum_PathArmyStepMode.VectorEnd:
                        return Enum_EditingStepInputType.LengthAndAngle;
                    case Enum_PathArmyStepMode.ItemsNumber:
                        if (inputselectindex == 0)
                        {
                            return Enum_EditingStepInputType.Number;
                        }
                        else
                        {
                            return Enum_EditingStepInputType.Length;
                        }
                    case Enum_PathArmyStepMode.ItemsSpan:
                    case Enum_PathArmyStepMode.Distance:
                        return Enum_EditingStepInputType.Length;
                }
                return Enum_EditingStepInputType.None;
            }
        }

        /// <summary>
        /// The target is shown from the vector end onward, when InputModify starts writing
        /// transforms to it.
        /// </summary>
        public override bool ShowTarget
        {
            get
            {
                var mode = Mode;
                if (mode == Enum_PathArmyStepMode.VectorEnd
                    || mode == Enum_PathArmyStepMode.ItemsNumber
                    || mode == Enum_PathArmyStepMode.ItemsSpan
                    || mode == Enum_PathArmyStepMode.Distance)
                {
                    return true;
                }

                return false;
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
                    case Enum_PathArmyStepMode.SelectPath:
                        msg_p1 = Common.Properties.Resources.MC_CAD_Msg136;
                        break;
                    case Enum_PathArmyStepMode.BasePoint:
                        msg_p1 = Common.Properties.Resources.MC_CAD_Msg59;
                        break;
                    case Enum_PathArmyStepMode.VectorStart:
                        msg_p1 = Common.Properties.Resources.MC_CAD_Msg140;
                        break;
                    case Enum_PathArmyStepMode.VectorEnd:
                        msg_p1 = Common.Properties.Resources.MC_CAD_Msg141;
                        break;
                    case Enum_PathArmyStepMode.ItemsNumber:
                        if (inputselectindex == 0)
                        {
                            msg_p1 = Common.Properties.Resources.MC_CAD_Msg75;
                        }
                        else
                        {
                            msg_p1 = Common.Properties.Resources.MC_CAD_Msg142;
                        }
                        break;
                    case Enum_PathArmyStepMode.ItemsSpan:
                        msg_p1 = Common.Properties.Resources.MC_CAD_Msg71;
                        break;
                }

                return msg_p1 + msg_p2;
            }
        }

        /// <summary>
        /// Only the count step offers a switch, labelled for the input form not in use.
        /// </summary>
        public override IList<string> InputSelectList
        {
            get
            {
                if (Mode == Enum_PathArmyStepMode.ItemsNumber)
                {
                    if (inputselectindex == 0)
                    {
                        return new string[] { Common.Properties.Resources.MC_CAD_Msg143 };
                    }
                    else
                    {
                        return new string[] { Common.Properties.Resources.MC_CAD_Msg73 };
                    }
                }

                return new string[] { };
            }
        }

        /// <summary>
        /// The helper line shows the direction vector at the vector end step, and the span length
        /// in the later steps.
        /// </summary>
        public override IList<ICADObject> Auxiliaries
        {
            get
            {
                switch (Mode)
                {
                    case Enum_PathArmyStepMode.VectorEnd:
                    case Enum_PathArmyStepMode.ItemsSpan:
                    case Enum_PathArmyStepMode.Distance:
                        return new ICADObject[] { baseline };
                    case Enum_PathArmyStepMode.ItemsNumber:
                        if (inputselectindex == 1)
                        {
                            return new ICADObject[] { baseline };
                        }
                        else
                        {
                            return new ICADObject[] { };
                        }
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
        /// Gives the reference point for the current mode: the vector start while the vector end is
        /// chosen, the path start in the count and span modes, and the base point otherwise.
        /// </summary>
        public override PointF GetBasePoint()
        {
            switch(Mode)
            {
                case Enum_PathArmyStepMode.VectorEnd:
                    return vectorstart;
                case Enum_PathArmyStepMode.ItemsNumber:
                case Enum_PathArmyStepMode.ItemsSpan:
                case Enum_PathArmyStepMode.Distance:
                    return pathobj.StartPoint;
            }
            return basepoint;
        }

        /// <summary>
        /// InputAnalyze fills the point, angle and length from the raw arguments, and an integer
        /// first argument is read separately as the count.
        /// </summary>
        public override void InputModify(object[] ps)
        {
            ICADTransformGroupCollection col = target as ICADTransformGroupCollection;
            ICADTransformFromOne tco = target as ICADTransformFromOne;

            float len = 0.0f;
            float ang = 0.0f;
            PointF p = new PointF();
            int i = 0;

            InputAnalyze(ps, out p, out ang, out len);

            if (ps.Length != 0 && ps[0] is int)
            {
                i = (int)ps[0];
            }

            switch (Mode)
            {
                case Enum_PathArmyStepMode.BasePoint:
                    basepoint = p;
                    break;
                case Enum_PathArmyStepMode.VectorStart:
                    vectorstart = p;
                    break;
                case Enum_PathArmyStepMode.VectorEnd:
                    {
                        vector = p - vectorstart;
                        baseline.StartPoint = new Common.Maths.Geometries.PointF(vectorstart.X, vectorstart.Y);
                        baseline.EndPoint = new Common.Maths.Geometries.PointF(p.X, p.Y);

                        var t = MatrixF.Identity;
                        var a = pathobj.StartPoint;
                        var adir = pathobj.StartDirection;
                        var b = vector;
                        // Difference in degrees between the path's start direction and the vector;
                        // for example, a path starting along +X and a vector along +Y give -90, so
                        // the rotation below turns by 90 degrees.
                        float angle = (float)((Math.Atan2(adir.Y, adir.X) - Math.Atan2(b.Y, b.X)) * 180.0 / Math.PI);
                        // Moves the base point onto the path start, then rotates about that start.
                        t.Translate(a.X - basepoint.X, a.Y - basepoint.Y);
                        t.RotateAt(-angle, a.X, a.Y);

                        // Only the first copy receives this matrix, and only if one already
                        // exists; the rest are placed later by ArrangePathArmy.
                        if (col != null && col.Count > 0)
                        {
                            col[0].Transform = t;
                        }
                        
                        if(tco != null && tco.GetTransCount() > 0)
                        {
                            tco.SetTransform(0, t);
                        }
                    }
                    break;
                case Enum_PathArmyStepMode.ItemsNumber:
                    {
                        switch (InputType)
                        {
                            case Enum_EditingStepInputType.Number:
                                itemsnumber = i;
                                break;
                            case Enum_EditingStepInputType.Length:
                                itemsspan = len;
                                // A span replaces the count, so the count falls back to its 1024
                                // upper bound.
                                itemsnumber = 1024;

                                // The helper line runs from the path start along -X for the span
                                // length, as a visual of the distance entered.
                                baseline.StartPoint = pathobj.StartPoint;
                                baseline.EndPoint = new Common.Maths.Geometries.PointF(baseline.StartPoint.X - len, baseline.StartPoint.Y);
                                break;
                        }
                    }
                    break;
                case Enum_PathArmyStepMode.ItemsSpan:
                    {
                        itemsspan = len;
                        // Copies may cover the whole path, so the span and the count together
                        // decide how many are placed.
                        itemsdistsum = (float)pathobj.Length;

                        baseline.StartPoint = pathobj.StartPoint;
                        baseline.EndPoint = new Common.Maths.Geometries.PointF(baseline.StartPoint.X - len, baseline.StartPoint.Y);

                        ArrangePathArmy();
                    }
                    break;
                case Enum_PathArmyStepMode.Distance:
                    {
                        itemsdistsum = len;
                        itemsnumber = 1024;

                        baseline.StartPoint = pathobj.StartPoint;
                        baseline.EndPoint = new Common.Maths.Geometries.PointF(baseline.StartPoint.X - len, baseline.StartPoint.Y);

                        ArrangePathArmy();
                    }
                    break;
            }
        }

        /// <summary>
        /// Walks the indices from 0 while both the count and the covered distance allow, so the
        /// number of copies is the smaller of itemsnumber and floor(itemsdistsum / itemsspan) + 1.
        /// Example: a count of 1024, span 10 and path length 35 place copies at distances 0, 10, 20
        /// and 30, and stop at 40. With a span of 0 and a non-negative distance, the distance test
        /// always passes and the count alone bounds the loop.
        /// </summary>
        protected void ArrangePathArmy()
        {
            ICADTransformGroupCollection col = target as ICADTransformGroupCollection;
            ICADTransformFromOne tco = target as ICADTransformFromOne;

            int i = 0;
            for (; i < itemsnumber && itemsspan * i <= itemsdistsum; i++)
            {
                if (col != null)
                {
                    // Missing copies are made by cloning the first group, so each new copy starts
                    // as a duplicate of it.
                    while (i >= col.Count)
                    {
                        var o = col[0].Clone() as ICADTransformGroup;
                        col.Add(o);
                    }
                }
                if (tco != null)
                {
                    // Transform slots are added as identity until index i exists.
                    while (i >= tco.GetTransCount())
                    {
                        tco.AddTransform(MatrixF.Identity);
                    }
                }

                var t = MatrixF.Identity;
                var p = pathobj.GetPointOfDist(itemsspan * i);
                // A point one-hundredth of a span further on gives the path's local direction at
                // this copy.
                var np = pathobj.GetPointOfDist(itemsspan * (i + 0.01));
                // Each copy is turned by the difference between that local direction and the
                // vector, after its base point is moved onto its spot on the path.
                float ang = (float)((Math.Atan2(np.Y - p.Y, np.X - p.X) - Math.Atan2(vector.Y, vector.X)) * 180.0 / Math.PI);
                t.Translate(p.X - basepoint.X, p.Y - basepoint.Y);
                t.RotateAt(-ang, p.X, p.Y);
                if (col != null)
                {
                    col[i].Transform = t;
                }
                if (tco != null)
                {
                    tco.SetTransform(i, t);
                }
            }
            // Copies left over from an earlier, larger arrangement are removed so the count
            // matches the last loop index.
            if (col != null)
            {
                while (i < col.Count)
                {
                    col.RemoveLast();
                }
            }
            if (tco != null)
            {
                while (i < tco.GetTransCount())
                {
                    tco.RemoveLastTransform();
                }
            }
        }

        /// <summary>
        /// Returns the stored values in input form; the vector end is rebuilt as vectorstart +
        /// vector and converted through Mouse2Input.
        /// </summary>
        public override object[] InputBack()
        {
            switch (Mode)
            {
                case Enum_PathArmyStepMode.BasePoint:
                    return new object[] { basepoint };
                case Enum_PathArmyStepMode.VectorStart:
                    return new object[] { vectorstart };
                case Enum_PathArmyStepMode.VectorEnd:
                    return Mouse2Input(vectorstart + vector);
                case Enum_PathArmyStepMode.ItemsNumber:
                    if (inputselectindex == 0)
                    {
                        return new object[] { itemsnumber };
                    }
                    else
                    {
                        return new object[] { itemsspan };
                    }
                case Enum_PathArmyStepMode.ItemsSpan:
                    return new object[] { itemsspan };
                case Enum_PathArmyStepMode.Distance:
                    return new object[] { itemsdistsum };
            }

            return new object[] { };
        }

        /// <summary>
        /// The index argument is ignored; each call flips between count and span input.
        /// </summary>
        public override void InputSelect(int index)
        {
            if (inputselectindex == 0)
            {
                inputselectindex = 1;
            }
            else
            {
                inputselectindex = 0;
            }
        }

        /// <summary>
        /// Leaving the first step fixes the path, leaving the count step checks that a typed count
        /// lies from 1 to 1024, and leaving the span step commits the transforms and ends the
        /// command with null. Every other step copies its state into the next one.
        /// </summary>
        public override CADEditingStep Next()
        {
            int sp = step + 1;
            ICADTransformGroupCollection col = target as ICADTransformGroupCollection;
            ICADTransformFromOne tco = target as ICADTransformFromOne;

            switch (Mode)
            {
                case Enum_PathArmyStepMode.SelectPath:
                    {
                        // A null active editor item gives a null hit object, which is reported by
                        // throwing.
                        var obj = ((CADEditor)Common.App.CADEditor.ActivedItem)?.HitObject;

                        if (obj == null)
                        {
                            throw new Exception(Common.Properties.Resources.MC_CAD_Msg138);
                        }
                        else
                        {
                            pathobj = obj;
                        }
                    }
                    break;
                case Enum_PathArmyStepMode.ItemsNumber:
                    {
                        // The range check applies only to a typed count; span input sets the count
                        // to 1024 itself.
                        if (inputselectindex == 0 && (itemsnumber < 1 || itemsnumber > 1024))
                        {
                            throw new Exception("阵列的行数非法。");
                        }
                    }
                    break;
                case Enum_PathArmyStepMode.ItemsSpan:
                case Enum_PathArmyStepMode.Distance:
                    // If the target is both kinds at once, both are committed.
                    if (col != null)
                    {
                        cad.StackTransform(col);
                    }
                    if (tco != null)
                    {
                        cad.StackTransform(tco);
                    }
                    return null;
            }


            // inputselectindex and the helper line are not copied, so the new step starts in count
            // input with a new line.
            return new PathArmyStep(command, cad, target, sp)
            {
                pathobj = this.pathobj,
                basepoint = this.basepoint,
                vectorstart = this.vectorstart,
                vector = this.vector,
                itemsnumber = this.itemsnumber,
                itemsspan = this.itemsspan,
                itemsdistsum = this.itemsdistsum
            };
        }

        /// <summary>
        /// Returns null at the first step; otherwise carries the same state back one step.
        /// </summary>
        public override CADEditingStep Previous()
        {
            int sp = step - 1;

            if (step == 0)
            {
                return null;
            }

            return new PathArmyStep(command, cad, target, sp)
            {
                pathobj = this.pathobj,
                basepoint = this.basepoint,
                vectorstart = this.vectorstart,
                vector = this.vector,
                itemsnumber = this.itemsnumber,
                itemsspan = this.itemsspan,
                itemsdistsum = this.itemsdistsum
            };
        }

        public override void Cancel()
        {

        }
    }
}
