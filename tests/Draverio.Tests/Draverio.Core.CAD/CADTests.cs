/*
 * Tests the CAD drawing through its public calls. Drawings built with Drawing and Line are saved
 * as DXF to a temp file, which is read back as trimmed lines and deleted, so group codes and
 * values are checked as text. Stacked commands are executed, undone and redone, and transforms,
 * layer moves and layer-bound flags are checked before and after undo. GCodeDescriptor and
 * CADIOAction write G-code lines to temp files that are compared line by line, so any change in
 * number format, order or rounding fails a test.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Routes;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Maths.Geometries;
using Draverio.Core.CAD;
using Draverio.Core.CAD.GCodes;
using Draverio.Core.CAD.IO;
using Draverio.Core.CAD.Routes;
using Draverio.Core.CAD.Shapes;
using Draverio.Core.CAD.Shapes.Commands;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace Draverio.Tests.CAD
{
    /// <summary>
    /// The drawing class CAD: save, the undo stack, transforms, layers. Reading a drawing back
    /// (DxfReader, SpdReader), routing (each routed object takes MainCore's default actions) and
    /// Cut/Copy/Paste/Delete (the active editor's selection) reach App, so no test runs them.
    /// </summary>
    public class CADTests
    {
        /// <summary>
        /// Builds a drawing holding the given objects in order, added with AddObject rather than as
        /// stacked commands.
        /// </summary>
        private static Draverio.Core.CAD.CAD Drawing(params CADObject[] objs)
        {
            var cad = new Draverio.Core.CAD.CAD();
            foreach (var obj in objs) cad.AddObject(obj);
            return cad;
        }

        private static CADLine Line(float x0, float y0, float x1, float y1)
        {
            return new CADLine { StartPoint = new PointF(x0, y0), EndPoint = new PointF(x1, y1) };
        }

        [Fact]
        public void SavedDrawingWritesEachObjectAsADxfEntity()
        {
            var cad = Drawing(Line(0, 0, 10, 0), new CADArc { KeptSquare = true, Closed = true, Center = new PointF(20, 5), LargeRadius = 3 });
            var file = Path.Combine(Path.GetTempPath(), "Draverio.Tests.cad.dxf");
            using (var writer = CADWriter.OpenWrite(file)) cad.Save(writer);
            // Lines are trimmed because DXF group codes may be padded with spaces.
            var lines = File.ReadAllLines(file).Select(_l => _l.Trim()).ToList();
            File.Delete(file);
            // Each entity is found by the first line holding its name. The line is expected before
            // the circle, in the order they were added.
            int line = lines.IndexOf("LINE"), circle = lines.IndexOf("CIRCLE");
            Assert.True(line > 0 && circle > line);
            // Seven lines after the entity name come pairs of group code and value: 10 and 20 hold
            // the start X and Y, and 11 and 21 hold the end. Whole values print without decimals.
            Assert.Equal(new[] { "10", "0", "20", "0", "11", "10", "21", "0" }, lines.GetRange(line + 7, 8));
            // A closed arc with KeptSquare set is written as a CIRCLE: centre (20, 5) under codes
            // 10 and 20, and radius 3 under code 40.
            Assert.Equal(new[] { "10", "20", "20", "5", "40", "3" }, lines.GetRange(circle + 7, 6));
        }

        [Fact]
        public void StackedChangeUndoesRedoesAndANewCommandDropsTheRedo()
        {
            var line = Line(1, 2, 5, 2);
            var cad = Drawing(line);
            // Cleared so that the assertion after StackExecute shows the command itself marks the
            // drawing modified.
            cad.IsModified = false;
            var cmd = new CADChangePointProperty(cad, line, Enum_CADChangeProperty.EndPoint) { NewValue = new PointF(7, 7) };
            cad.StackExecute(cmd);
            Assert.Equal(new PointF(7, 7), line.EndPoint);
            Assert.True(cad.IsModified);
            // Undo restores the old end point (5, 2), and redo applies NewValue again.
            cad.StackUndo(1);
            Assert.Equal(new PointF(5, 2), line.EndPoint);
            cad.StackRedo(1);
            Assert.Equal(new PointF(7, 7), line.EndPoint);
            cad.StackUndo(1);
            // A new stacked command after an undo drops the redo entry. The following StackRedo(1)
            // has nothing to redo, so the end point stays at (5, 2).
            cad.StackAddObject(Line(0, 0, 1, 1));
            cad.StackRedo(1);
            Assert.Equal(new PointF(5, 2), line.EndPoint);
        }

        [Fact]
        public void CommandsBetweenBeginAndEndUndoAsOne()
        {
            var cad = Drawing();
            var a = Line(0, 0, 1, 0);
            var b = Line(1, 0, 1, 1);
            // StackBegin and StackEnd group the two additions: one undo removes both, and one redo
            // brings both back in their order.
            cad.StackBegin();
            cad.StackAddObject(a);
            cad.StackAddObject(b);
            cad.StackEnd();
            cad.StackUndo(1);
            Assert.Empty(cad.Objects);
            cad.StackRedo(1);
            Assert.Equal(new[] { a, b }, cad.Objects);
        }

        [Fact]
        public void TransformMovesTheObjectsAndAnArrayAddsMovedCopies()
        {
            var line = Line(0, 0, 2, 0);
            var cad = Drawing(line);
            var move = MatrixF.Identity;
            // Shifts by 3 in X and 4 in Y: the start (0, 0) goes to (3, 4) and the end (2, 0) to
            // (5, 4).
            move.Translate(3, 4);
            cad.StackTransform(new CADTransformGroup(new[] { line }) { Transform = move });
            Assert.Equal(new PointF(3, 4), line.StartPoint);
            cad.StackUndo(1);
            Assert.Equal(new PointF(2, 0), line.EndPoint);

            // With one transform added, the drawing gains one copy at the translated spot, on the
            // source's layer, while the source stays in place.
            var array = new CADTransformFromOne(new[] { line });
            array.AddTransform(move);
            cad.StackTransform(array);
            Assert.Equal(2, cad.Objects.Count());
            var copy = cad.Objects.Last();
            Assert.Equal(new PointF(3, 4), copy.StartPoint);
            Assert.Equal(new PointF(0, 0), line.StartPoint);
            Assert.Same(line.Layer, copy.Layer);
            // Undoing the array removes the copy and leaves only the original line.
            cad.StackUndo(1);
            Assert.Equal(new[] { line }, cad.Objects);
        }

        [Fact]
        public void MirrorReversesAnArcAndTurnShiftsItsAngles()
        {
            var arc = new CADArc { KeptSquare = true, Center = new PointF(5, 0), LargeRadius = 2, StartAngle = 0, EndAngle = 90 };
            var cad = Drawing(arc);
            var mirror = MatrixF.Identity;
            // Mirrors across the Y axis. The centre (5, 0) goes to (-5, 0), and the arc's ends at
            // 0° and 90° land at 180° and 90°. Drawn counter-clockwise again, the arc runs from
            // 90° to 180°, so start and end swap.
            mirror.ScaleAt(-1, 1, 0, 0);
            cad.StackTransform(new CADTransformGroup(new[] { arc }) { Transform = mirror });
            Assert.Equal(new PointF(-5, 0), arc.Center);
            Assert.Equal((90f, 180f), (arc.StartAngle, arc.EndAngle));
            // Restores the arc, so the turn below starts from the original centre and angles.
            cad.StackUndo(1);
            var turn = MatrixF.Identity;
            // A 90° turn about the origin moves the centre (5, 0) to (0, 5) and adds 90 to both
            // angles, giving 90° to 180°. Floating-point rotation is why the checks allow a few
            // decimals.
            turn.RotateAt(90, 0, 0);
            cad.StackTransform(new CADTransformGroup(new[] { arc }) { Transform = turn });
            Assert.Equal(0, arc.Center.X, 4);
            Assert.Equal(5, arc.Center.Y, 4);
            Assert.Equal(90, arc.StartAngle, 3);
            Assert.Equal(180, arc.EndAngle, 3);
        }

        [Fact]
        public void LayersTakeObjectsAndAttachUndoes()
        {
            var line = Line(0, 0, 1, 0);
            var cad = Drawing(line);
            // A new drawing has a single layer, and added objects go onto it.
            var first = (CADLayer)cad.Layers.Single();
            Assert.Same(first, line.Layer);
            var second = new CADLayer { Name = "2", Index = 2 };
            cad.AddLayer(second);
            // With LayerOnEditor set, objects added afterwards take that layer.
            cad.LayerOnEditor = second;
            var drawn = Line(0, 1, 1, 1);
            cad.AddObject(drawn);
            Assert.Same(second, drawn.Layer);

            CADAttachLayerEventArgs attached = null;
            // LayerAttached reports each move, including the layer the object left.
            cad.LayerAttached += (s, e) => attached = e;
            cad.StackAttachLayer(line, second);
            Assert.Same(second, line.Layer);
            Assert.Same(first, attached.OldLayer);
            cad.StackUndo(1);
            Assert.Same(first, line.Layer);

            // Removing the second layer puts its object back on the first and leaves only the
            // first in the list.
            cad.RemoveLayers(new[] { second });
            Assert.Same(first, drawn.Layer);
            Assert.Equal(new[] { first }, cad.Layers);
        }

        [Fact]
        public void BoolPropertySwitchesTheTargetsLayer()
        {
            var line = Line(0, 0, 1, 0);
            var cad = Drawing(line);
            var layer = (CADLayer)line.Layer;
            // The property 图层打印开关 acts on the line's layer, not on the line. OldValue starts true,
            // and executing false clears the layer's IsPrinted.
            var print = new CADChangeBoolProperty(cad, line, Enum_CADChangeProperty.图层打印开关);
            Assert.True(print.OldValue);
            print.NewValue = false;
            cad.StackExecute(print);
            Assert.False(layer.IsPrinted);
            var bind = new CADChangeBoolProperty(cad, line, Enum_CADChangeProperty.图层绑定) { NewValue = true };
            cad.StackExecute(bind);
            Assert.True(layer.IsBound);
            // Undoing two steps reverts the bind first and then the print flag.
            cad.StackUndo(2);
            Assert.True(layer.IsPrinted);
            Assert.False(layer.IsBound);
        }

        [Fact]
        public void GCodeDescriptorWritesALineAndAReversedArc()
        {
            var file = Path.Combine(Path.GetTempPath(), "Draverio.Tests.cad.nc");
            using (var sw = new StreamWriter(file))
            using (var descriptor = new GCodeDescriptor())
            {
                // The bool argument reverses the arc: false writes the line as given, and true
                // writes the arc from its 360° end (15, 5) back to its 270° end (10, 0).
                descriptor.Save(Line(0, 0, 10, 0), false, sw);
                descriptor.Save(new CADArc { KeptSquare = true, Center = new PointF(10, 5), LargeRadius = 5, StartAngle = 270, EndAngle = 360 }, true, sw);
            }
            var lines = File.ReadAllLines(file);
            File.Delete(file);
            Assert.Equal(new[] { "M12", "G01 X10 Y0", "G02 X10 Y0 I-5 J0" }, lines);
        }

        [Fact]
        public void GCodeNumbersStayPlainUnderADecimalCommaCulture()
        {
            var file = Path.Combine(Path.GetTempPath(), "Draverio.Tests.comma.nc");
            var culture = CultureInfo.CurrentCulture;
            var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            // The decimal-comma culture is set for the writes and restored in finally, so a
            // failure cannot leave it set for other tests.
            CultureInfo.CurrentCulture = comma;
            try
            {
                using (var sw = new StreamWriter(file))
                using (var descriptor = new GCodeDescriptor())
                {
                    // The tiny Y must print in fixed notation as 0.000000010, and 0.5 must print
                    // with a point, despite the comma culture.
                    descriptor.Save(Line(0, 0, 0.5f, 0.00000001f), false, sw);
                    // Not reversed, the arc goes counter-clockwise from (1.5, 1.5) at 0° to (0.5,
                    // 1.5) at 180°. That gives G03 with I = 1 - 1.5 = -0.5 and J = 0.
                    descriptor.Save(new CADArc { KeptSquare = true, Center = new PointF(1, 1.5f), LargeRadius = 0.5f, StartAngle = 0, EndAngle = 180 }, false, sw);
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            var lines = File.ReadAllLines(file);
            File.Delete(file);
            Assert.Equal(new[] { "M12", "G01 X0.5 Y0.000000010", "G03 X0.5 Y1.5 I-0.5 J0" }, lines);
        }

        [Fact]
        public void DigitalOutputActionWritesM63ForOffAndM62ForOn()
        {
            var file = Path.Combine(Path.GetTempPath(), "Draverio.Tests.io.nc");
            using (var sw = new StreamWriter(file))
            {
                // Each digital output on port 3 is written as one line; the second argument of
                // Save is null here.
                new CADIOAction(Enum_CADManuAction.Output) { IOType = Enum_CADIOActionType.Digital, Mode = Enum_CADIOMode.Low, Port = 3 }.Save(sw, null);
                new CADIOAction(Enum_CADManuAction.Output) { IOType = Enum_CADIOActionType.Digital, Mode = Enum_CADIOMode.High, Port = 3 }.Save(sw, null);
            }
            var lines = File.ReadAllLines(file);
            File.Delete(file);
            Assert.Equal(new[] { "M63 P3", "M62 P3" }, lines);
        }

        [Fact]
        public void SavedEllipseAxisIsItsLongRadiusAndALinePolylineIsNamed()
        {
            var ellipse = new CADArc { KeptSquare = false, Closed = true, Center = new PointF(20, 5), LargeRadius = 4, ShortRadius = 2 };
            var polyline = new CADSequence(new ICADObject[] { Line(0, 0, 1, 0), Line(1, 0, 1, 1) });
            var cad = Drawing(ellipse, polyline);
            var file = Path.Combine(Path.GetTempPath(), "Draverio.Tests.ellipse.dxf");
            using (var writer = CADWriter.OpenWrite(file)) cad.Save(writer);
            var lines = File.ReadAllLines(file).Select(_l => _l.Trim()).ToList();
            File.Delete(file);
            int at = lines.IndexOf("ELLIPSE");
            // Code 40 of an ELLIPSE is the short-to-long axis ratio, 2 / 4 = 0.5. Codes 11 and 21
            // give the major axis end relative to the centre: (4, 0) for a long radius of 4 along
            // X.
            Assert.Equal(new[] { "10", "20", "20", "5", "40", "0.5", "11", "4", "21", "0" }, lines.GetRange(at + 7, 10));
            // The two joined lines are written as one LWPOLYLINE entity.
            Assert.Contains("LWPOLYLINE", lines);
        }
    }
}
