/*
 * Each test makes a CAD drawing and an editing step and feeds the step through Run. It then checks
 * coordinates to three decimals. Next returns the step that waits for the following input. It
 * returns null once the command is done, which several tests assert. Moves, rotations, scales and
 * mirrors change the selected shape in place. Array steps add copies to the drawing. Handle steps
 * come from GetProbSteps.
 */
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.UI;
using Draverio.Core.CAD.Shapes;
using Draverio.Core.CAD.Shapes.Commands;
using Draverio.View.CAD.Editing.Steps;
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

namespace Draverio.Tests.ViewCAD
{
    /// <summary>
    /// The CAD editor's editing steps, driven as CADEditing drives them: a mouse point
    /// (MouseModify) or typed values (InputModify), then Next, on a CAD drawing. FirstStep (its
    /// picture case opens a file dialog) and the selection (MakeSureSelection reads App.CADEditor)
    /// reach WPF, so each test builds the step and its target as they do.
    /// </summary>
    public class EditingStepTests
    {
        /// <summary>
        /// A menu command of the given kind. MCommand's constructor makes WPF's gesture list, so
        /// the command is made without it; the steps read only its E.
        /// </summary>
        private static IMCommand Cmd(Enum_MUICommand e)
        {
            // No constructor runs, so only the field set below holds a value.
            var cmd = (MUICommand)RuntimeHelpers.GetUninitializedObject(typeof(MUICommand));
            // The private field is looked up by its name, "e", on MCommand. If that field is
            // renamed, GetField returns null and the call fails at run time.
            typeof(MCommand).GetField("e", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cmd, e);
            return cmd;
        }

        private static CADLine Line(float x0, float y0, float x1, float y1)
        {
            return new CADLine { StartPoint = new PointF(x0, y0), EndPoint = new PointF(x1, y1) };
        }

        private static void Near(float x, float y, PointF p)
        {
            // The precision is three decimal places, which allows for float rounding in the
            // geometry.
            Assert.Equal(x, p.X, 3);
            Assert.Equal(y, p.Y, 3);
        }

        /// <summary>The selection grouped as MakeSureSelection groups it.</summary>
        private static CADTransformGroup Group(ICADObject obj)
        {
            var group = new CADTransformGroup();
            group.AddItem(obj);
            return group;
        }

        /// <summary>
        /// Runs a step through its inputs: a mouse point, typed values (an array) or one typed
        /// value.
        /// </summary>
        private static CADEditingStep Run(CADEditingStep step, params object[] inputs)
        {
            foreach (var input in inputs)
            {
                // A single value that is not a point is wrapped in a one-element array. An
                // object[] is passed as it is.
                if (input is PointF p) step.MouseModify(p);
                else step.InputModify(input as object[] ?? new[] { input });
                // The step is replaced after every input. If Next returns null before the inputs
                // run out, the next input throws.
                step = step.Next();
            }
            return step;
        }

        [Fact]
        public void LineSegmentsChainIntoOneSequence()
        {
            var cad = new Draverio.Core.CAD.CAD();
            // The start is clicked at (0,0), and the typed 3 and 0 put the end at (3,0).
            var step = Run(new LineCreateStep(Cmd(Enum_MUICommand.CAD_CreateLine), cad, new CADLine(), 0),
                new PointF(0, 0), new object[] { 3f, 0f });
            var first = Assert.IsType<CADLine>(Assert.Single(cad.Objects));
            Near(3, 0, first.EndPoint);
            // Continuing from the returned step draws a segment from (3,0) to (3,4). The drawing
            // then holds one CADSequence in place of the single line.
            Run(step, new PointF(3, 4));
            var chain = Assert.IsType<CADSequence>(Assert.Single(cad.Objects));
            Assert.Equal(2, chain.Items.Count());
            Near(3, 4, chain.Items.Last().EndPoint);
        }

        [Fact]
        public void ParallelLineIsTheMirrorAcrossTheAxis()
        {
            var cad = new Draverio.Core.CAD.CAD();
            // The first two points give the axis y = x. The points (2,0) and (5,0) are reflected
            // across it to (0,2) and (0,5).
            Run(new LineCreateStep(Cmd(Enum_MUICommand.CAD_CreateParallelLines), cad, new CADLine(), 0),
                new PointF(0, 0), new PointF(10, 10), new PointF(2, 0), new PointF(5, 0));
            Assert.Equal(3, cad.Objects.Count());
            var mirror = (ICADLine)cad.Objects.Last();
            Near(0, 2, mirror.StartPoint);
            Near(0, 5, mirror.EndPoint);
        }

        [Fact]
        public void ArcThroughThreePointsRunsThroughTheMiddleOne()
        {
            var cad = new Draverio.Core.CAD.CAD();
            var arc = new CADArc { Closed = false, KeptSquare = true };
            // The three points lie on the circle with centre (1,0) and radius 1. (0,0) is at 180
            // degrees and (2,0) at 0, so the arc passes (1,1) at 90.
            Assert.Null(Run(new ArcCreateStep(Cmd(Enum_MUICommand.CAD_CreateCircleArcFrom3Points), cad, arc, 0),
                new PointF(0, 0), new PointF(1, 1), new PointF(2, 0)));
            Assert.Same(arc, Assert.Single(cad.Objects));
            Near(1, 0, arc.Center);
            Assert.Equal(1, arc.LargeRadius, 3);
            Assert.Equal(180, arc.StartAngle, 3);
            Assert.Equal(0, arc.EndAngle, 3);
        }

        [Fact]
        public void ArcFromStartEndAndRadiusNeedsARadiusOverHalfTheChord()
        {
            var cad = new Draverio.Core.CAD.CAD();
            var arc = new CADArc { Closed = false, KeptSquare = true };
            var step = Run(new ArcCreateStep(Cmd(Enum_MUICommand.CAD_CreateCircleArcFromSER), cad, arc, 0),
                new PointF(0, 0), new PointF(6, 0));
            // InputModify without Next applies the radius at once. A radius of 2 is under half the
            // chord of 6, so the centre stays at (0,0).
            step.InputModify(new object[] { 2f });
            Near(0, 0, arc.Center);
            // With radius 5, the centre sits sqrt(25 - 9) = 4 from the chord's midpoint (3,0), on
            // the +y side, which gives (3,4).
            Run(step, 5f);
            Near(3, 4, arc.Center);
            Assert.Equal(5, arc.LargeRadius, 3);
            Assert.Same(arc, Assert.Single(cad.Objects));
        }

        [Fact]
        public void CircleFromCentreAndRadiusEndsAtTheRadius()
        {
            var cad = new Draverio.Core.CAD.CAD();
            var circle = new CADArc { Closed = true, KeptSquare = true };
            // The distance from (2,3) to (5,7) is sqrt(9 + 16) = 5.
            Assert.Null(Run(new CircleCreateStep(Cmd(Enum_MUICommand.CAD_CreateCircle), cad, circle, 0),
                new PointF(2, 3), new PointF(5, 7)));
            Assert.Same(circle, Assert.Single(cad.Objects));
            Near(2, 3, circle.Center);
            Assert.Equal(5, circle.LargeRadius, 3);
        }

        [Fact]
        public void MoveShiftsTheSelectionByTheTypedLengthAndAngle()
        {
            var line = Line(1, 1, 2, 1);
            var cad = new Draverio.Core.CAD.CAD();
            cad.AddObject(line);
            // The command and shape arguments are null. The step gets its selection only through
            // SetTarget.
            var step = new MoveStep(null, cad, null, 0);
            step.SetTarget(Group(line));
            // From base point (1,1), length 5 at 90 degrees is an offset of (0,5), so (1,1) moves
            // to (1,6) and (2,1) to (2,6).
            Assert.Null(Run(step, new PointF(1, 1), new object[] { 5f, 90f }));
            Near(1, 6, line.StartPoint);
            Near(2, 6, line.EndPoint);
        }

        [Fact]
        public void RotateTurnsTheSelectionAboutTheBasePoint()
        {
            var line = Line(1, 0, 2, 0);
            var cad = new Draverio.Core.CAD.CAD();
            cad.AddObject(line);
            var step = new RotateStep(null, cad, null, 0);
            step.SetTarget(Group(line));
            // A 180 degree turn about the origin negates both coordinates.
            Run(step, new PointF(0, 0), 180f);
            Near(-1, 0, line.StartPoint);
            Near(-2, 0, line.EndPoint);
        }

        [Fact]
        public void ScaleScalesTheSelectionAboutTheBasePoint()
        {
            var line = Line(1, 1, 2, 1);
            var cad = new Draverio.Core.CAD.CAD();
            cad.AddObject(line);
            var step = new ScaleStep(null, cad, null, 0);
            step.SetTarget(Group(line));
            // A factor of 2 about the origin doubles each coordinate, so (1,1) becomes (2,2).
            Run(step, new PointF(0, 0), 2f);
            Near(2, 2, line.StartPoint);
            Near(4, 2, line.EndPoint);
        }

        [Fact]
        public void MirrorReflectsAcrossASlantedLineOnlyOnceAnswered()
        {
            var line = Line(1, 0, 2, 0);
            var cad = new Draverio.Core.CAD.CAD();
            cad.AddObject(line);
            var step = new MirrorStep(null, cad, null, 0);
            step.SetTarget(Group(line));
            // Length 10 at 45 degrees from (0,0) sets the axis y = x. The step returned is still a
            // MirrorStep, which waits for the answer.
            step = (MirrorStep)Run(step, new PointF(0, 0), new object[] { 10f, 45f });
            // Next throws until the question is answered.
            Assert.ThrowsAny<Exception>(() => step.Next());
            Assert.Null(Run(step, "y"));
            // A single object remains, so the original is reflected in place and not copied. (1,0)
            // goes to (0,1).
            Assert.Single(cad.Objects);
            Near(0, 1, line.StartPoint);
            Near(0, 2, line.EndPoint);
        }

        [Fact]
        public void MatrixArmyCopiesRowsAndColumnsAndRefusesNoRows()
        {
            var line = Line(0, 0, 1, 0);
            var cad = new Draverio.Core.CAD.CAD();
            cad.AddObject(line);
            var from = new CADTransformFromOne();
            from.AddItem(line);
            var step = new MatrixArmyStep(null, cad, null, 0);
            step.SetTarget(from);
            var rows = Run(step, new PointF(0, 0));
            // Zero rows is refused: Next throws and the step stays usable.
            rows.InputModify(new object[] { 0 });
            Assert.ThrowsAny<Exception>(() => rows.Next());
            // Two rows 10 apart and three columns 20 apart give six shapes, the original at (0,0)
            // among them.
            Assert.Null(Run(rows, 2, 10f, 3, 20f));
            Assert.Equal(6, cad.Objects.Count());
            var starts = cad.Objects.Select(_o => (_o.StartPoint.X, _o.StartPoint.Y)).OrderBy(_p => _p).ToList();
            Assert.Equal(new[] { (0f, 0f), (0f, 10f), (20f, 0f), (20f, 10f), (40f, 0f), (40f, 10f) }, starts);
        }

        [Fact]
        public void CircleArmyCopiesAroundTheBasePoint()
        {
            var line = Line(1, 0, 2, 0);
            var cad = new Draverio.Core.CAD.CAD();
            cad.AddObject(line);
            var from = new CADTransformFromOne();
            from.AddItem(line);
            var step = new CircleArmyStep(null, cad, null, 0);
            step.SetTarget(from);
            // The 270 degrees are split by the count of 3 into steps of 90. The starts are (1,0)
            // for the original, then (0,1) and (-1,0).
            Assert.Null(Run(step, new PointF(0, 0), 3, 270f));
            var starts = cad.Objects.Select(_o => _o.StartPoint).ToList();
            Assert.Equal(3, starts.Count);
            Near(1, 0, starts[0]);
            Assert.Contains(starts, _p => Math.Abs(_p.X) < 1e-3 && Math.Abs(_p.Y - 1) < 1e-3);
            Assert.Contains(starts, _p => Math.Abs(_p.X + 1) < 1e-3 && Math.Abs(_p.Y) < 1e-3);
        }

        [Fact]
        public void DraggedEndPointHandleStretchesOrElongatesTheLine()
        {
            var line = Line(0, 0, 10, 0);
            var cad = new Draverio.Core.CAD.CAD();
            cad.AddObject(line);
            // Dragging an end-point handle offers two candidate steps, with the step in Item1:
            // stretch to the mouse point, or change the length.
            var steps = CADMouseActionStep.GetProbSteps(new CADMouseAction(new CADChangePointProperty(cad, line, Enum_CADChangeProperty.EndPoint)), cad);
            Assert.Equal(2, steps.Count);
            Run(steps[0].Item1, new PointF(8, 3));
            Near(8, 3, line.EndPoint);
            // Undoing the stretch puts the end back at (10,0), so the length is 10 again.
            cad.StackUndo(1);
            var elongate = CADMouseActionStep.GetProbSteps(new CADMouseAction(new CADChangePointProperty(cad, line, Enum_CADChangeProperty.EndPoint)), cad)[1].Item1;
            Assert.IsType<ResizeLengthStep>(elongate);
            // The typed 5 adds to the length of 10 along the line and keeps the start fixed, so
            // the end goes to (15,0).
            Run(elongate, 5f);
            Near(0, 0, line.StartPoint);
            Near(15, 0, line.EndPoint);
        }
    }
}
