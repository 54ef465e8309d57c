/*
 * Builds and chains the interactive steps that drive CAD editing commands. FirstStep turns a UI
 * command into its first step: either a create step around a freshly configured shape, or a
 * transform step that asks for a selection first if nothing is selected. Each step takes typed
 * values or mouse points, which Mouse2Input converts into the same arrays InputModify uses, and
 * Next or Previous return the step to show afterwards, or null. CADMouseActionStep edits a clone
 * of an object through a property-change command, draws the neighbouring sequence items and a
 * baseline from the grab point to the cursor, and in copy mode commits once per Next and carries
 * its state into each successor through Load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Collection;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.UI;
using Draverio.Core.CAD;
using Draverio.Core.CAD.Shapes;
using Draverio.GL;
using Microsoft.Win32;
using System.Windows.Media.Imaging;
using PointF = Draverio.Common.Maths.Geometries.PointF;

namespace Draverio.View.CAD.Editing.Steps
{
    /// <summary>
    /// Abstract base for one stage of an interactive command: it holds the command, the drawing it
    /// acts on, the object being built or changed, and the index of this stage within the chain.
    /// </summary>
    public abstract class CADEditingStep
    {
        protected IMCommand command;
        protected ICAD cad;
        protected ICADObject target;
        /// <summary>
        /// Zero-based position of this stage; subclasses build successors with step + 1 or step -
        /// 1.
        /// </summary>
        protected int step;

        /// <summary>
        /// Returns null when cmd is null, when its E has no value, when the command is not listed
        /// here, or when the image file dialog is cancelled; every create branch starts its step at
        /// 0.
        /// </summary>
        public static CADEditingStep FirstStep(IMCommand cmd, ICAD cad)
        {
            Enum_MUICommand? e = cmd == null ? null : cmd.E;
            if (e != null)
            {
                switch (e.Value)
                {
                    case Enum_MUICommand.CAD_CreateLine:
                    case Enum_MUICommand.CAD_CreateSequenceLine:
                    case Enum_MUICommand.CAD_CreateParallelLines:
                        CADLine line = new CADLine();
                        return new LineCreateStep(cmd, cad, line, 0);
                    case Enum_MUICommand.CAD_CreateEllipse:
                    case Enum_MUICommand.CAD_CreateEllipseFromCenter:
                    case Enum_MUICommand.CAD_CreateEllipseFromAxis:
                    case Enum_MUICommand.CAD_CreateEllipseArc:
                        // Ellipse variants make a closed arc whose axes may differ (KeptSquare
                        // false); the circle branch below keeps them equal, and the circle-arc
                        // branch keeps them equal but leaves the arc open.
                        CADArc earc = new CADArc();
                        earc.Closed = true;
                        earc.KeptSquare = false;
                        return new EllipseCreateStep(cmd, cad, earc, 0);
                    case Enum_MUICommand.CAD_CreateCircleFromDiameter:
                    case Enum_MUICommand.CAD_CreateCircleFromRadius:
                    case Enum_MUICommand.CAD_CreateCircle:
                    case Enum_MUICommand.CAD_CreateCircleFrom2Points:
                    case Enum_MUICommand.CAD_CreateCircleFrom3Points:
                        CADArc carc = new CADArc();
                        carc.Closed = true;
                        carc.KeptSquare = true;
                        return new CircleCreateStep(cmd, cad, carc, 0);
                    case Enum_MUICommand.CAD_CreateCircleArc:
                    case Enum_MUICommand.CAD_CreateCircleArcFrom3Points:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSCE:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSCA:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSCL:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSEA:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSED:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSER:
                    case Enum_MUICommand.CAD_CreateCircleArcFromCSE:
                    case Enum_MUICommand.CAD_CreateCircleArcFromCSA:
                    case Enum_MUICommand.CAD_CreateCircleArcFromCSL:
                        CADArc earc2 = new CADArc();
                        earc2.Closed = false;
                        earc2.KeptSquare = true;
                        return new ArcCreateStep(cmd, cad, earc2, 0);
                    case Enum_MUICommand.CAD_CreatePolygon:
                    case Enum_MUICommand.CAD_CreatePolygonFromCenter:
                    case Enum_MUICommand.CAD_CreatePolygonFromEdge:
                        CADRegularPolygon polygon = new CADRegularPolygon();
                        return new PolygonCreateStep(cmd, cad, polygon, 0);
                    case Enum_MUICommand.CAD_CreateBezier:
                        CADBezier bezier = new CADBezier();
                        return new BezierCreateStep(cmd, cad, bezier, 0);
                    case Enum_MUICommand.CAD_CreateCurve:
                    case Enum_MUICommand.CAD_CreateBSplineControl:
                    case Enum_MUICommand.CAD_CreateBSplineFit:
                        CADBSpline bspline = new CADBSpline();
                        // The B-spline starts with one control point at the origin, and the fit
                        // variant also sets FitToControlPoints.
                        bspline.AddControlPoint(new Common.Maths.Geometries.PointF(0f, 0f));
                        if (cmd.E == Enum_MUICommand.CAD_CreateBSplineFit) bspline.FitToControlPoints = true;
                        return new BSplineCreateStep(cmd, cad, bspline, 0);
                    case Enum_MUICommand.CAD_CreateText:
                        CADText text = new CADText();
                        return new TextCreateStep(cmd, cad, text, 0);
                    case Enum_MUICommand.CAD_CreateImage:
                        OpenFileDialog fileDialog = new OpenFileDialog();
                        // Builds a filter with one label and eight wildcard extensions joined by
                        // semicolons, for example "label|*.gif;*.ico;...".
                        fileDialog.Filter = string.Format("{0}|*.{1};*.{2};*.{3};*.{4};*.{5};*.{6};*.{7};*.{8}",
                                Common.Properties.Resources.MC_Image_File,
                                "gif", "ico", "jpe*", "jpg", "png", "tif", "bmp", "wmp");
                        // ShowDialog returns a nullable bool, so comparing with true treats both
                        // false and null as a cancel.
                        if (fileDialog.ShowDialog() != true) return null;
                        BitmapSource img = BitmapFrame.Create(fileDialog.OpenFile());
                        CADImage cadimage = new CADImage();
                        cadimage.Image = img;
                        return new ImageCreateStep(cmd, cad, cadimage, 0);
                    case Enum_MUICommand.CAD_Move:
                    case Enum_MUICommand.CAD_MoveFromPoint:
                        // Transform steps are created without a target; MakeSureSelection supplies
                        // one now or after the user selects.
                        MoveStep mstep = new MoveStep(cmd, cad, null, 0);
                        return MakeSureSelection(cmd, cad, mstep);
                    case Enum_MUICommand.CAD_Rotate:
                        RotateStep rstep = new RotateStep(cmd, cad, null, 0);
                        return MakeSureSelection(cmd, cad, rstep);
                    case Enum_MUICommand.CAD_Scale:
                        ScaleStep sstep = new ScaleStep(cmd, cad, null, 0);
                        return MakeSureSelection(cmd, cad, sstep);
                    case Enum_MUICommand.CAD_Mirror:
                        MirrorStep OTstep = new MirrorStep(cmd, cad, null, 0);
                        return MakeSureSelection(cmd, cad, OTstep);
                    // Both array variants and the route and cycle arrays go through
                    // MakeSureSelectionEx, which groups the selection as a CADTransformFromOne
                    // instead of a plain transform group.
                    case Enum_MUICommand.CAD_Army:
                    case Enum_MUICommand.CAD_MatrixArmy:
                        MatrixArmyStep marmy = new MatrixArmyStep(cmd, cad, null, 0);
                        return MakeSureSelectionEx(cmd, cad, marmy);
                    case Enum_MUICommand.CAD_RouteArmy:
                        PathArmyStep parmy = new PathArmyStep(cmd, cad, null, 0);
                        return MakeSureSelectionEx(cmd, cad, parmy);
                    case Enum_MUICommand.CAD_CycleArmy:
                        CircleArmyStep carmy = new CircleArmyStep(cmd, cad, null, 0);
                        return MakeSureSelectionEx(cmd, cad, carmy);
                    default:
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Expects the active CADEditor item to be a CADEditor. With an empty selection it returns
        /// a Select2TransformStep wrapping the step, so the user selects first. Otherwise it copies
        /// every selected object into a new CADTransformGroup, sets it as the step's target and
        /// returns the step itself; the result is null if the step is not a CADEditingStep.
        /// </summary>
        public static CADEditingStep MakeSureSelection(IMCommand cmd, ICAD cad, ITransformStep step)
        {
            CADEditor editor = Common.App.CADEditor.ActivedItem as CADEditor;
            if (editor.Select.Count == 0)
            {
                return new Select2TransformStep(cmd, cad, editor, step);
            }
            else
            {
                ICADTransformGroup group = new CADTransformGroup();
                for (int i = 0; i < editor.Select.Count; i++)
                {
                    group.AddItem(editor.Select[i]);
                }
                step.SetTarget(group);
                return step as CADEditingStep;
            }
        }

        /// <summary>
        /// Same flow as MakeSureSelection, except the selection step is flagged IsCollection and
        /// selected objects go into a CADTransformFromOne group.
        /// </summary>
        public static CADEditingStep MakeSureSelectionEx(IMCommand cmd, ICAD cad, ITransformStep step)
        {
            CADEditor editor = Common.App.CADEditor.ActivedItem as CADEditor;
            if (editor.Select.Count == 0)
            {
                return new Select2TransformStep(cmd, cad, editor, step) { IsCollection = true };
            }
            else
            {
                ICADTransformFromOne group = new CADTransformFromOne();
                for (int i = 0; i < editor.Select.Count; i++)
                {
                    group.AddItem(editor.Select[i]);
                }
                step.SetTarget(group);
                return step as CADEditingStep;
            }
        }

        public CADEditingStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step)
        {
            command = _command;
            cad = _cad;
            target = _target;
            step = _step;
        }

        public IMCommand Command { get { return command; } }
        public Draverio.Common.CAD.ICAD CAD { get { return cad; } }
        public ICADObject Target { get { return target; } }
        public int Step { get { return step; } }

        /// <summary>
        /// Auxiliaries are extra shapes drawn while editing, and AuxiliaryPens are matched to them
        /// by index; CADMouseActionStep adds both under the same conditions so the two lists stay
        /// the same length.
        /// </summary>
        public abstract bool ShowTarget { get; }
        public abstract IList<ICADObject> Auxiliaries { get; }
        public abstract IList<PenF> AuxiliaryPens { get; }

        public virtual Enum_EditingStepInputType InputType
        { get { return Enum_EditingStepInputType.None; } }

        /// <summary>
        /// Gives the value types the input fields expect for the current InputType; for example
        /// LengthAndAngle yields two floats, and any type not listed falls back to a single float.
        /// A new array is built on every read.
        /// </summary>
        public virtual IList<Type> InputTypeList
        {
            get
            {
                switch(InputType)
                {
                    case Enum_EditingStepInputType.None: return new Type[0];
                    case Enum_EditingStepInputType.Number: return new Type[] { typeof(int) };
                    case Enum_EditingStepInputType.Point: return new Type[] { typeof(PointF) };
                    case Enum_EditingStepInputType.LengthAndAngle: return new Type[] { typeof(float), typeof(float) };
                    case Enum_EditingStepInputType.WidthAndHeight: return new Type[] { typeof(float), typeof(float) };
                    case Enum_EditingStepInputType.Text: return new Type[] { typeof(string) };
                    default: return new Type[] { typeof(float) };
                }
            }
        }

        /// <summary>
        /// Labels for the input fields, in the same order as InputTypeList; LengthAndAngle gives a
        /// length label and a degree sign, and types not listed get one empty label.
        /// </summary>
        public virtual IList<string> InputNameList
        {
            get
            {
                switch (InputType)
                {
                    case Enum_EditingStepInputType.None: return new string[0];
                    case Enum_EditingStepInputType.LengthAndAngle: return new string[] { Common.Properties.Resources.MC_Length, "°" };
                    case Enum_EditingStepInputType.WidthAndHeight: return new string[] { "W", "H" };
                    default: return new string[] { string.Empty };
                }
            }
        }

        public abstract string InputDescription { get; }

        /// <summary>
        /// Options offered to the user; the index of the chosen one is passed to InputSelect.
        /// </summary>
        public abstract IList<string> InputSelectList { get; }

        /// <summary>
        /// Turns a mouse point into the same object array a typed entry would produce, so mouse
        /// moves and keyboard input share InputModify.
        /// </summary>
        public virtual void MouseModify(PointF p)
        {
            object[] ps = Mouse2Input(p);
            InputModify(ps);
        }
        public abstract void InputModify(object[] ps);
        public abstract object[] Mouse2Input(PointF p);
        /// <summary>
        /// InputBack and MouseBack go the other way, reporting the current state as input values or
        /// as a point.
        /// </summary>
        public abstract object[] InputBack();
        public abstract PointF MouseBack();
        public abstract void InputSelect(int index);

        public abstract void Cancel();
        public abstract CADEditingStep Previous();
        public abstract CADEditingStep Next();
    }

    /// <summary>
    /// Step driven by a mouse action on one object. It edits a clone of the target through the
    /// action's command and can stay open to place further copies.
    /// </summary>
    public class CADMouseActionStep : CADEditingFromBasePointStep
    {
        /// <summary>
        /// Holds the command whose value is changed as the mouse moves; Next passes it to the
        /// drawing's stack.
        /// </summary>
        protected ICADMouseAction action;
        /// <summary>
        /// Alternative steps for the same action with their labels; every member of one list shares
        /// the same list instance.
        /// </summary>
        protected IList<Tuple<CADMouseActionStep, string>> optionals;

        /// <summary>
        /// Clones of the items before and after the target in its sequence, drawn as guides and
        /// joined with the target into sequence when a copy is added.
        /// </summary>
        protected ICADObject previous;
        protected ICADObject next;
        protected ICADSequence sequence;
        /// <summary>
        /// Line from the grab point to the current point: its start is the base point and its end
        /// follows the input.
        /// </summary>
        protected ICADObject baseline;
        /// <summary>
        /// Original value of a point property, used as the origin for the new value in InputModify.
        /// </summary>
        protected PointF oldpoint;

        protected bool iscopying;

        /// <summary>
        /// Builds the candidate steps for one action. A start point gets a stretch step and an
        /// elongate step carrying a clone of the previous sequence item, an end point gets the same
        /// pair with the next item, and a center or control point gets one unlabelled step with
        /// both neighbours. Commands that are not ICADChangeProperty, and other properties, give an
        /// empty list. Every candidate receives the whole list as Optionals so InputDescription can
        /// name the others.
        /// </summary>
        public static IList<Tuple<CADMouseActionStep, string>> GetProbSteps(ICADMouseAction _action, ICAD _cad)
        {
            List<Tuple<CADMouseActionStep, string>> res = new List<Tuple<CADMouseActionStep, string>>();
            ICADObject target = null;
            if (_action.Command is ICADChangeProperty)
            {
                ICADChangeProperty prop = (ICADChangeProperty)(_action.Command);
                target = prop.Target;
                switch (prop.E)
                {
                    case Enum_CADChangeProperty.StartPoint:
                        // The null-conditional chain leaves the neighbour null when the target has
                        // no sequence.
                        res.Add(new Tuple<CADMouseActionStep, string>(new CADMouseActionStep(_action, _cad, target, 0, target.Sequence?.GetItem(target.IndexOfSequence - 1)?.Clone(), null), Common.Properties.Resources.MC_Stretch));
                        res.Add(new Tuple<CADMouseActionStep, string>(new ResizeLengthStep(_action, _cad, target, 0, target.Sequence?.GetItem(target.IndexOfSequence - 1)?.Clone(), null), Common.Properties.Resources.MC_Elongate));
                        break;
                    case Enum_CADChangeProperty.EndPoint:
                        res.Add(new Tuple<CADMouseActionStep, string>(new CADMouseActionStep(_action, _cad, target, 0, null, target.Sequence?.GetItem(target.IndexOfSequence + 1)?.Clone()), Common.Properties.Resources.MC_Stretch));
                        res.Add(new Tuple<CADMouseActionStep, string>(new ResizeLengthStep(_action, _cad, target, 0, null, target.Sequence?.GetItem(target.IndexOfSequence + 1)?.Clone()), Common.Properties.Resources.MC_Elongate));
                        break;
                    case Enum_CADChangeProperty.Center:
                        res.Add(new Tuple<CADMouseActionStep, string>(new CADMouseActionStep(_action, _cad, target, 0), string.Empty));
                        break;
                    case Enum_CADChangeProperty.ControlPoint:
                        res.Add(new Tuple<CADMouseActionStep, string>(new CADMouseActionStep(_action, _cad, target, 0), string.Empty));
                        break;
                    default:
                        break;
                }
            }
            foreach (Tuple<CADMouseActionStep, string> step in res)
            {
                step.Item1.Optionals = res;
            }
            return res;
        }

        /// <summary>
        /// Takes both neighbours from the target's sequence; unlike the longer constructor, it
        /// reads _target.Sequence directly, so _target must not be null.
        /// </summary>
        public CADMouseActionStep(ICADMouseAction _action, ICAD _cad, ICADObject _target, int _step)
            : this(_action, _cad, _target, _step, _target.Sequence?.GetItem(_target.IndexOfSequence - 1)?.Clone(), _target.Sequence?.GetItem(_target.IndexOfSequence + 1)?.Clone()) { }

        /// <summary>
        /// Passes a null command to the base and keeps a clone of the target, so preview edits
        /// change the clone and not the object in the drawing.
        /// </summary>
        public CADMouseActionStep(ICADMouseAction _action, ICAD _cad, ICADObject _target, int _step, ICADObject _previous, ICADObject _next)
            : base(null, _cad, _target?.Clone(), _step)
        {
            action = _action;
            previous = _previous;
            next = _next;
            baseline = new CADLine();
            // For point properties the baseline is anchored at the property's old value, and for
            // other commands at the point where the mouse action happened; in both cases it starts
            // with zero length.
            if (action.Command is ICADChangeProperty<Common.Maths.Geometries.PointF>)
            {
                ICADChangeProperty<Common.Maths.Geometries.PointF> theaction = (ICADChangeProperty<Common.Maths.Geometries.PointF>)(action.Command);
                oldpoint = new PointF(theaction.OldValue.X, theaction.OldValue.Y);
                baseline.StartPoint = theaction.OldValue;
                baseline.EndPoint = theaction.OldValue;
            }
            else
            {
                baseline.StartPoint = action.Point;
                baseline.EndPoint = baseline.StartPoint;
            }
            // A sequence is built only when there is at least one neighbour, with the target clone
            // placed between them.
            if (previous != null || next != null)
            {
                sequence = new CADSequence();
                if (previous != null) sequence.AddItem(previous);
                sequence.AddItem(target);
                if (next != null) sequence.AddItem(next);
            }
        }

        public ICADMouseAction Action { get { return action; } }
        public IList<Tuple<CADMouseActionStep, string>> Optionals { get { return optionals; } set { optionals = value; } }

        public override Enum_EditingStepInputType InputType
        { get { return Enum_EditingStepInputType.LengthAndAngle; } }

        public override bool ShowTarget { get { return true; } }

        /// <summary>
        /// Returns previous, next and baseline in that order; AuxiliaryPens uses the same three
        /// checks, giving EditingPen to the neighbours and AuxPen0 to the baseline.
        /// </summary>
        public override IList<ICADObject> Auxiliaries
        {
            get
            {
                List<ICADObject> auxs = new List<ICADObject>();
                if (previous != null) auxs.Add(previous);
                if (next != null) auxs.Add(next);
                if (baseline != null) auxs.Add(baseline);
                return auxs;
            }
        }
        public override IList<PenF> AuxiliaryPens
        {
            get
            {
                List<PenF> pens = new List<PenF>();
                if (previous != null) pens.Add(CADEditor.EditingPen);
                if (next != null) pens.Add(CADEditor.EditingPen);
                if (baseline != null) pens.Add(CADEditor.AuxPen0);
                return pens;
            }
        }
        /// <summary>
        /// Optionals must be set before this is read. With two or more alternatives, the
        /// description adds a prompt line and one " - label" line for each alternative, including
        /// this step's own label.
        /// </summary>
        public override string InputDescription
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(InputDesciptionFirstLine);
                if (optionals.Count() > 1)
                {
                    sb.AppendLine();
                    sb.Append(Common.Properties.Resources.MC_CAD_Msg53);
                    foreach (Tuple<CADMouseActionStep, string> step in optionals)
                    {
                        sb.AppendLine();
                        sb.Append(" - ");
                        sb.Append(step.Item2);
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Start and end points use a separate message for arcs; property kinds not listed, and
        /// commands that are not property changes, give an empty line.
        /// </summary>
        public virtual string InputDesciptionFirstLine
        {
            get
            {
                if (action.Command is ICADChangeProperty)
                {
                    Enum_CADChangeProperty prop = ((ICADChangeProperty)action.Command).E;
                    switch (prop)
                    {
                        case Enum_CADChangeProperty.StartPoint:
                        case Enum_CADChangeProperty.EndPoint:
                            if (target is ICADArc) return Common.Properties.Resources.MC_CAD_Msg55;
                            else return Common.Properties.Resources.MC_CAD_Msg52;
                        case Enum_CADChangeProperty.Center: return Common.Properties.Resources.MC_CAD_Msg51;
                        case Enum_CADChangeProperty.ControlPoint: return Common.Properties.Resources.MC_ControlPoint;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Index 1 is the copy option and is the only index InputSelect reacts to here.
        /// </summary>
        public override IList<string> InputSelectList
        { get { return new string[] { Common.Properties.Resources.MC_Base_Point, Common.Properties.Resources.MC__Copy, Common.Properties.Resources.MC_Give_Up,  Common.Properties.Resources.MC_Exit }; } }

        public bool IsCopying() { return iscopying; }

        /// <summary>
        /// Returns a new point copied from the baseline start, which is the grab point.
        /// </summary>
        public override PointF GetBasePoint()
        {
            return new PointF(baseline.StartPoint.X, baseline.StartPoint.Y);
        }
        public ICADObject GetBaseline()
        {
            return baseline;
        }

        /// <summary>
        /// InputAnalyze reduces the input to a point, an angle and a length, and the baseline end
        /// moves to that point. For point properties the new value is oldpoint plus the offset of p
        /// from the baseline start; for example oldpoint (10,5), baseline start (10,5) and p (14,8)
        /// give (14,8). For float properties the length is written. Both apply the value to the
        /// target clone.
        /// </summary>
        public override void InputModify(object[] ps)
        {
            float length = 0;
            float angle = 0;
            PointF p = new PointF();
            InputAnalyze(ps, out p, out angle, out length);

            baseline.EndPoint = new Common.Maths.Geometries.PointF(p.X, p.Y);

            if (action.Command is ICADChangeProperty<Common.Maths.Geometries.PointF>)
            {
                ICADChangeProperty<Common.Maths.Geometries.PointF> theaction = (ICADChangeProperty<Common.Maths.Geometries.PointF>)(action.Command);
                theaction.NewValue = new Common.Maths.Geometries.PointF(oldpoint.X + p.X - baseline.StartPoint.X, oldpoint.Y + p.Y - baseline.StartPoint.Y);
                theaction.SetValue(target, theaction.NewValue);
            }
            if (action.Command is ICADChangeProperty<float>)
            {
                ICADChangeProperty<float> theaction = (ICADChangeProperty<float>)(action.Command);
                theaction.NewValue = length;
                theaction.SetValue(target, theaction.NewValue);
            }
        }

        /// <summary>
        /// Rebuilds input values from the baseline end so the fields show the current position.
        /// </summary>
        public override object[] InputBack()
        {
            PointF p = new PointF(baseline.EndPoint.X, baseline.EndPoint.Y);
            return Mouse2Input(p);
        }

        public override void InputSelect(int index)
        {
            if (index == 1) iscopying = true;
        }

        /// <summary>
        /// Without copy mode the command is executed on the drawing's stack and the chain ends with
        /// null. In copy mode, step 0 executes the command, and later steps add the edited clone,
        /// inside its sequence if it has neighbours, as a new object. In both copy cases a
        /// successor at step + 1 is returned.
        /// </summary>
        public override CADEditingStep Next()
        {
            if (iscopying)
            {
                if (step == 0)
                {
                    cad.StackExecute(action.Command);
                }
                else
                {
                    if (sequence != null) cad.AddObject(sequence);
                    else cad.AddObject(target);
                }
                // The constructor clones the current target again, so the successor edits a fresh
                // copy; Load then supplies neighbours and the shared state.
                CADMouseActionStep newstep = new CADMouseActionStep(action, cad, target, step + 1, null, null);
                newstep.Load(this);
                return newstep;
            }
            else
            {
                cad.StackExecute(action.Command);
                return null;
            }
        }
        /// <summary>
        /// In copy mode beyond step 0, one stack entry is undone and a step at step - 1 is rebuilt
        /// from this one's state; otherwise it returns null.
        /// </summary>
        public override CADEditingStep Previous()
        {
            if (iscopying)
            {
                if (step == 0)
                {
                    return null;
                }
                else
                {
                    cad.StackUndo(1);
                    CADMouseActionStep newstep = new CADMouseActionStep(action, cad, target, step - 1, null, null);
                    newstep.Load(this);
                    return newstep;
                }
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// In copy mode past step 1, step - 1 stack entries are undone; for example, cancelling at
        /// step 3 undoes 2.
        /// </summary>
        public override void Cancel()
        {
            if (iscopying && step > 1)
            {
                cad.StackUndo(step - 1);
            }
        }

        /// <summary>
        /// Neighbours are cloned so each copy gets its own, but the baseline object and the
        /// optionals list are shared by reference, so the successor keeps the same anchor and
        /// current end. The sequence is rebuilt around this step's own target clone.
        /// </summary>
        public virtual void Load(CADMouseActionStep that)
        {
            previous = that.previous?.Clone();
            next = that.next?.Clone();
            baseline = that.baseline;
            oldpoint = that.oldpoint;
            iscopying = that.iscopying;
            optionals = that.optionals;
            if (previous != null || next != null)
            {
                sequence = new CADSequence();
                if (previous != null) sequence.AddItem(previous);
                sequence.AddItem(target);
                if (next != null) sequence.AddItem(next);
            }
        }
    }
}
