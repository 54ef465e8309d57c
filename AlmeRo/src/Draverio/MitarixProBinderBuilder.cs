/*
 * Fills a binder passed in from outside with the tables it needs: a list of assembly names, then a
 * string-to-type table (S2T) and a type-to-string table (T2S). S2T is filled by hand, with each
 * key written in the older IDE's naming and each value a current Draverio type. T2S is then
 * derived from S2T, so the two tables must be filled in that order. The builder keeps only a
 * reference to the binder, and Dispose clears that reference without touching the binder's tables.
 */
using System;
using System.Collections.Generic;
using Draverio.Common.Files.Serializes;

namespace Draverio
{
    /// <summary>
    /// Fills a BinderFromMitarixProIDE with the tables it uses to read project files written by the
    /// older IDE. The builder only holds the binder it was given; it does not create it.
    /// </summary>
    public class MitarixProBinderBuilder : IDisposable
    {
        /// <summary>
        /// The only state the builder holds; it is set once by the constructor and cleared by
        /// Dispose, and every entry Build adds goes into the object this points at.
        /// </summary>
        BinderFromMitarixProIDE binder;
        /// <summary>
        /// Stores the reference without a null check, so a null argument only surfaces later, as a
        /// NullReferenceException from the first access in Build.
        /// </summary>
        public MitarixProBinderBuilder(BinderFromMitarixProIDE _binder)
        {
            this.binder = _binder;
        }
        /// <summary>
        /// Drops the reference to the binder, leaving its filled tables intact for whoever else
        /// holds it; after this, Binder returns null and Build throws NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            this.binder = null;
        }
        /// <summary>
        /// Returns the same instance given to the constructor, so callers can read the tables Build
        /// filled, or null once Dispose has run.
        /// </summary>
        public BinderFromMitarixProIDE Binder
        {
            get { return this.binder; }
        }
        /// <summary>
        /// Adds entries without checking what the tables already hold, so a second call on the same
        /// binder repeats every Add, including the ones into S2T. The T2S pass at the end depends
        /// on every S2T entry above it having been added first.
        /// </summary>
        public void Build()
        {
            // Plain assembly names with no version, culture or token, unlike the
            // assembly-qualified names inside the generic list keys further down.
            this.binder.AssemblyNameList.Add("Norrotor.3D");
            this.binder.AssemblyNameList.Add("Norrotor.AddInAdapters");
            this.binder.AssemblyNameList.Add("Norrotor.AddInViews");
            this.binder.AssemblyNameList.Add("Norrotor.Contracts");
            this.binder.AssemblyNameList.Add("Norrotor.Controls");
            this.binder.AssemblyNameList.Add("Norrotor.GCode");
            this.binder.AssemblyNameList.Add("Norrotor.HostAdapters");
            this.binder.AssemblyNameList.Add("Norrotor.Imports");
            this.binder.AssemblyNameList.Add("Norrotor.Internal.Project");
            this.binder.AssemblyNameList.Add("Norrotor.Ladder");
            this.binder.AssemblyNameList.Add("Norrotor.Motion");
            this.binder.AssemblyNameList.Add("Norrotor.Program");
            this.binder.AssemblyNameList.Add("Norrotor.Protocol");
            this.binder.AssemblyNameList.Add("Norrotor.Resources");
            this.binder.AssemblyNameList.Add("Norrotor.MitarixProIDE.AddIn.Core");
            this.binder.AssemblyNameList.Add("Norrotor.Utilities");
            this.binder.AssemblyNameList.Add("Norrotor.Wpf.Converters");
            this.binder.AssemblyNameList.Add("MitarixProIDE");
            this.binder.AssemblyNameList.Add("MitarixProIDE.Utilities");
            this.binder.AssemblyNameList.Add("YDock");
            this.binder.AssemblyNameList.Add("YHPGL2");
            this.binder.AssemblyNameList.Add("YOpenGL");

            // Each key is the older IDE's full type name and each value the current type that
            // replaces it; a key must be spelled exactly as the string it is matched against, so a
            // renamed or corrected key stops matching.
            this.binder.S2T.Add("Norrotor.Utility.ProjectFile", typeof(ProjectSerializeFile));
            this.binder.S2T.Add("Norrotor.Utility.Version", typeof(Common.Version));
            this.binder.S2T.Add("Norrotor.Program.ProjectModel", typeof(Core.Project));
            this.binder.S2T.Add("Norrotor.Program.MonitorModel", typeof(Core.Programs.Values.ValMoniSystem));
            this.binder.S2T.Add("Norrotor.Program.MonitorTable", typeof(Core.Programs.Values.ValMoniList));
            this.binder.S2T.Add("Norrotor.Program.MonitorElement", typeof(Core.Programs.Values.ValMoniItem));
            // The old breakpoint model maps to a collection type, while its element type gets its
            // own entry two lines down.
            this.binder.S2T.Add("Norrotor.Core.Models.ValueBrpoModel", typeof(Simulate.Breakpoints.ValueBreakpointCollection));
            this.binder.S2T.Add("System.Collections.Generic.List`1[[Norrotor.Core.Models.ValueBrpoElement, Norrotor.Ladder, Version=2.0.0.0, Culture=neutral, PublicKeyToken=null]]", typeof(List<Simulate.Breakpoints.ValueBreakpoint>));
            this.binder.S2T.Add("Norrotor.Core.Models.ValueBrpoElement", typeof(Simulate.Breakpoints.ValueBreakpoint));
            // Both ModbusTableModel here and ModbusModel below map to the same Modbus type;
            // because of this, T2S ends up holding only one of the two names for Modbus.
            this.binder.S2T.Add("Norrotor.Core.Models.ModbusTableModel", typeof(Core.Programs.Modbuses.Modbus));
            // The list key names the element ModbusModel, and the value is a list of that same
            // Modbus type, so the table model and its elements resolve to one type.
            this.binder.S2T.Add("System.Collections.Generic.List`1[[Norrotor.Core.Models.ModbusModel, Norrotor.Ladder, Version=2.0.0.0, Culture=neutral, PublicKeyToken=null]]", typeof(List<Core.Programs.Modbuses.Modbus>));
            this.binder.S2T.Add("Norrotor.Core.Models.ModbusModel", typeof(Core.Programs.Modbuses.Modbus));
            this.binder.S2T.Add("System.Collections.Generic.List`1[[Norrotor.Core.Models.ModbusItem, Norrotor.Ladder, Version=2.0.0.0, Culture=neutral, PublicKeyToken=null]]", typeof(List<Core.Programs.Modbuses.ModbusItem>));
            this.binder.S2T.Add("Norrotor.Core.Models.ModbusItem", typeof(Core.Programs.Modbuses.ModbusItem));
            this.binder.S2T.Add("System.Collections.Generic.List`1[[Norrotor.Core.Models.LadderDiagramModel, Norrotor.Ladder, Version=2.0.0.0, Culture=neutral, PublicKeyToken=null]]", typeof(List<Core.Programs.Ladders.Lad>));
            this.binder.S2T.Add("Norrotor.Core.Models.LadderDiagramModel", typeof(Core.Programs.Ladders.Lad));
            this.binder.S2T.Add("System.Collections.Generic.List`1[[Norrotor.Core.Models.LadderNetworkModel, Norrotor.Ladder, Version=2.0.0.0, Culture=neutral, PublicKeyToken=null]]", typeof(List<Core.Programs.Ladders.LadNet>));
            this.binder.S2T.Add("Norrotor.Core.Models.LadderNetworkModel", typeof(Core.Programs.Ladders.LadNet));
            this.binder.S2T.Add("System.Collections.Generic.List`1[[Norrotor.Core.Models.LadderUnitModel, Norrotor.Ladder, Version=2.0.0.0, Culture=neutral, PublicKeyToken=null]]", typeof(List<Core.Programs.Ladders.LadUnit>));
            this.binder.S2T.Add("Norrotor.Core.Models.LadderUnitModel", typeof(Core.Programs.Ladders.LadUnit));
            this.binder.S2T.Add("System.Collections.Generic.List`1[[Norrotor.Core.Models.FuncBlockModel, Norrotor.Ladder, Version=2.0.0.0, Culture=neutral, PublicKeyToken=null]]", typeof(List<Core.Programs.FuncBlocks.FuncBlock>));
            this.binder.S2T.Add("Norrotor.Core.Models.FuncBlockModel", typeof(Core.Programs.FuncBlocks.FuncBlock));


            // Motion, bus and hardware types follow. Their keys come from both the
            // Norrotor.Program and Norrotor.Motion namespaces, so check the namespace in the key
            // before moving an entry.
            this.binder.S2T.Add("Norrotor.Program.PowerOffManager", typeof(Core.MotionControls.PowerOffs.PowerOffCollection));
            // The PowerOff list is qualified with the Norrotor.Program assembly, matching the
            // namespace of the element name, whereas the Core.Models lists above are qualified
            // with Norrotor.Ladder.
            this.binder.S2T.Add("System.Collections.Generic.List`1[[Norrotor.Program.PowerOffItem, Norrotor.Program, Version=2.0.0.0, Culture=neutral, PublicKeyToken=null]]", typeof(List<Core.MotionControls.PowerOffs.PowerOff>));
            this.binder.S2T.Add("Norrotor.Program.PowerOffItem", typeof(Core.MotionControls.PowerOffs.PowerOff));
            // From here the keys switch between the Norrotor.Motion, Norrotor.Ladder,
            // Norrotor.Program and Norrotor.GCode namespaces, so the prefix of each key, not the
            // position of the entry, decides which old type it matches.
            this.binder.S2T.Add("Norrotor.Motion.CNCManager", typeof(Core.MotionControls.CNCs.CNCSystem));
            this.binder.S2T.Add("Norrotor.Motion.CNCConfigModel", typeof(Core.MotionControls.CNCs.CNCConfig));
            this.binder.S2T.Add("Norrotor.Motion.JointConfig", typeof(Core.MotionControls.CNCs.JointConfig));
            this.binder.S2T.Add("Norrotor.Motion.AxisConfig", typeof(Core.MotionControls.CNCs.AxisConfig));
            // PitchParams appears twice, once as a List element inside an assembly-qualified key
            // and once as a bare type name, so both the list and its items resolve.
            this.binder.S2T.Add("System.Collections.Generic.List`1[[Norrotor.Motion.PitchParams, Norrotor.Motion, Version=2.0.0.0, Culture=neutral, PublicKeyToken=null]]", typeof(List<Core.MotionControls.CNCs.PitchParams>));
            this.binder.S2T.Add("Norrotor.Motion.PitchParams", typeof(Core.MotionControls.CNCs.PitchParams));
            // The ladder axis entries carry the Norrotor.Ladder namespace and the Norrotor.Ladder
            // assembly, even though they sit in the motion group.
            this.binder.S2T.Add("Norrotor.Ladder.LadderAxisManager", typeof(Core.MotionControls.LadderAxis.LadderAxisCollection));
            this.binder.S2T.Add("System.Collections.Generic.List`1[[Norrotor.Ladder.LadderAxis, Norrotor.Ladder, Version=2.0.0.0, Culture=neutral, PublicKeyToken=null]]", typeof(List<Core.MotionControls.LadderAxis.LadderAxis>));
            this.binder.S2T.Add("Norrotor.Ladder.LadderAxis", typeof(Core.MotionControls.LadderAxis.LadderAxis));
            this.binder.S2T.Add("Norrotor.Program.LocalBusConfigModel", typeof(Core.MotionControls.Bus.LocalBusConfig));
            this.binder.S2T.Add("Norrotor.Program.SerialportModel", typeof(Core.MotionControls.Bus.SerialPortConfig));
            this.binder.S2T.Add("Norrotor.Program.EtherNetModel", typeof(Core.MotionControls.Bus.EtherNetConfig));
            this.binder.S2T.Add("Norrotor.Program.EtherCatModel", typeof(Core.MotionControls.Bus.EtherCatConfig));
            this.binder.S2T.Add("Norrotor.Program.EtherCatSlaveModel", typeof(Core.MotionControls.Bus.EtherCatSlave));
            this.binder.S2T.Add("Norrotor.Program.SlaveModel", typeof(Core.MotionControls.Bus.SlaveConfig));
            this.binder.S2T.Add("Norrotor.Program.MasterModel", typeof(Core.MotionControls.Bus.MasterConfig));
            // The element SlaveModel is declared in the Norrotor.Program assembly, unlike the
            // ladder lists, which use Norrotor.Ladder.
            this.binder.S2T.Add("System.Collections.Generic.List`1[[Norrotor.Program.SlaveModel, Norrotor.Program, Version=2.0.0.0, Culture=neutral, PublicKeyToken=null]]", typeof(List<Core.MotionControls.Bus.SlaveConfig>));
            // The hardware entries map a list key, the base element and then each concrete module
            // and port model one by one; an old subtype without its own entry here has no current
            // type in S2T.
            this.binder.S2T.Add("Norrotor.Program.HardwareConfigModel", typeof(Core.MotionControls.Hardwares.HardwareConfig));
            this.binder.S2T.Add("System.Collections.Generic.List`1[[Norrotor.Program.BaseIOModel, Norrotor.Program, Version=2.0.0.0, Culture=neutral, PublicKeyToken=null]]", typeof(List<Core.MotionControls.Hardwares.BaseIO>));
            this.binder.S2T.Add("Norrotor.Program.BaseIOModel", typeof(Core.MotionControls.Hardwares.BaseIO));
            // Each Local*Module key maps to its own class under BaseIOs, one entry per concrete
            // old type.
            this.binder.S2T.Add("Norrotor.Program.LocalModule", typeof(Core.MotionControls.Hardwares.BaseIOs.LocalModule));
            this.binder.S2T.Add("Norrotor.Program.LocalPortsModule", typeof(Core.MotionControls.Hardwares.BaseIOs.LocalPortsModule));
            this.binder.S2T.Add("Norrotor.Program.LocalAModule", typeof(Core.MotionControls.Hardwares.BaseIOs.LocalAModule));
            this.binder.S2T.Add("Norrotor.Program.LocalMModule", typeof(Core.MotionControls.Hardwares.BaseIOs.LocalMModule));
            this.binder.S2T.Add("Norrotor.Program.LocalPModule", typeof(Core.MotionControls.Hardwares.BaseIOs.LocalPModule));
            this.binder.S2T.Add("Norrotor.Program.LocalSModule", typeof(Core.MotionControls.Hardwares.BaseIOs.LocalSModule));
            this.binder.S2T.Add("Norrotor.Program.LocalTModule", typeof(Core.MotionControls.Hardwares.BaseIOs.LocalTModule));
            this.binder.S2T.Add("Norrotor.Program.LocalXModule", typeof(Core.MotionControls.Hardwares.BaseIOs.LocalXModule));
            this.binder.S2T.Add("System.Collections.Generic.List`1[[Norrotor.Program.HardwarePort, Norrotor.Program, Version=2.0.0.0, Culture=neutral, PublicKeyToken=null]]", typeof(List<Core.MotionControls.Hardwares.HardwarePort>));
            this.binder.S2T.Add("System.Collections.Generic.List`1[[Norrotor.Program.MPropertyModel, Norrotor.Program, Version=2.0.0.0, Culture=neutral, PublicKeyToken=null]]", typeof(List<Core.MotionControls.Hardwares.BaseIOs.LocalMProperties>));
            this.binder.S2T.Add("Norrotor.Program.MPropertyModel", typeof(Core.MotionControls.Hardwares.BaseIOs.LocalMProperties));
            this.binder.S2T.Add("Norrotor.Program.HardwarePort", typeof(Core.MotionControls.Hardwares.HardwarePort));
            // Port models map one to one onto the HwPorts classes; HardwarePort itself is mapped
            // above, next to its list entry.
            this.binder.S2T.Add("Norrotor.Program.UniversalPort", typeof(Core.MotionControls.Hardwares.HwPorts.UniversalPort));
            this.binder.S2T.Add("Norrotor.Program.InputPort", typeof(Core.MotionControls.Hardwares.HwPorts.InputPort));
            this.binder.S2T.Add("Norrotor.Program.HighInputPort", typeof(Core.MotionControls.Hardwares.HwPorts.HighInputPort));
            this.binder.S2T.Add("Norrotor.Program.OutputPort", typeof(Core.MotionControls.Hardwares.HwPorts.OutputPort));
            this.binder.S2T.Add("Norrotor.Program.HighOutputPort", typeof(Core.MotionControls.Hardwares.HwPorts.HighOutputPort));
            this.binder.S2T.Add("Norrotor.Program.MHighOutputPort", typeof(Core.MotionControls.Hardwares.HwPorts.MHighOutputPort));
            this.binder.S2T.Add("Norrotor.Program.AnalogOutputPort", typeof(Core.MotionControls.Hardwares.HwPorts.AnalogOutputPort));
            this.binder.S2T.Add("Norrotor.Program.AnalogInputPort", typeof(Core.MotionControls.Hardwares.HwPorts.AnalogInputPort));
            this.binder.S2T.Add("Norrotor.Program.IOMappedModel", typeof(Core.MotionControls.Hardwares.IOMapped));
            this.binder.S2T.Add("Norrotor.Program.SupportedCategory", typeof(Core.MotionControls.Hardwares.SupportedCategory));
            // Unlike the other entries, this key maps to a type from the Common namespace rather
            // than Core, declared as Enum_SupportedCategory.
            this.binder.S2T.Add("Norrotor.Program.Category_SoftModel", typeof(Common.MotionControls.Hardwares.Enum_SupportedCategory));
            this.binder.S2T.Add("Norrotor.GCode.GCodeManager", typeof(Core.MotionControls.GCode.GCodeCollection));
            // The CAD file model and its shape entries below map old shape names onto the Spds
            // types; the list of IShapeInfo maps to a list of the ISpdShapeInfo interface, so
            // every item in that list must be one of the shape types mapped after it.
            this.binder.S2T.Add("Norrotor.Motion.CADFile", typeof(Core.CAD.IO.Spds.SpdFile));
            this.binder.S2T.Add("System.Collections.Generic.List`1[[Norrotor.Motion.IShapeInfo, Norrotor.Motion, Version=2.0.0.0, Culture=neutral, PublicKeyToken=null]]", typeof(List<Core.CAD.IO.Spds.ISpdShapeInfo>));
            this.binder.S2T.Add("System.Collections.Generic.List`1[[YOpenGL.PointF, YOpenGL, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]", typeof(List<Common.Maths.Geometries.PointF>));
            this.binder.S2T.Add("System.Collections.Generic.List`1[[YOpenGL.VectorF, YOpenGL, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]", typeof(List<Common.Maths.Geometries.VectorF>));
            this.binder.S2T.Add("Norrotor.Motion.IShapeInfo", typeof(Core.CAD.IO.Spds.ISpdShapeInfo));
            this.binder.S2T.Add("Norrotor.Motion.LineShapeInfo", typeof(Core.CAD.IO.Spds.SpdLine));
            this.binder.S2T.Add("Norrotor.Motion.PolyLineShapeInfo", typeof(Core.CAD.IO.Spds.SpdPolyline));
            this.binder.S2T.Add("Norrotor.Motion.ArcShapeInfo", typeof(Core.CAD.IO.Spds.SpdArc));
            this.binder.S2T.Add("Norrotor.Motion.CicleShapeInfo", typeof(Core.CAD.IO.Spds.SpdCircle));
            this.binder.S2T.Add("Norrotor.Motion.EllipseShapeInfo", typeof(Core.CAD.IO.Spds.SpdEllipse));
            this.binder.S2T.Add("Norrotor.Motion.EllipticalArcShapeInfo", typeof(Core.CAD.IO.Spds.SpdEllipseArc));
            this.binder.S2T.Add("Norrotor.Motion.BezierShapeInfo", typeof(Core.CAD.IO.Spds.SpdBezier));
            this.binder.S2T.Add("Norrotor.Motion.SplineShapeInfo", typeof(Core.CAD.IO.Spds.SpdSpline));
            this.binder.S2T.Add("Norrotor.Motion.TextShapeInfo", typeof(Core.CAD.IO.Spds.SpdText));
            this.binder.S2T.Add("Norrotor.Motion.ImageShapeInfo", typeof(Core.CAD.IO.Spds.SpdImage));
            this.binder.S2T.Add("Norrotor.Motion.FormulaCurveShapeInfo", typeof(Core.CAD.IO.Spds.SpdFormulaCurve));
            // The YOpenGL geometry types map to Common.Maths.Geometries types of the same short
            // name; PointF and VectorF also appear above as list elements.
            this.binder.S2T.Add("YOpenGL.PointF", typeof(Common.Maths.Geometries.PointF));
            this.binder.S2T.Add("YOpenGL.Point3F", typeof(Common.Maths.Geometries.Point3F));
            this.binder.S2T.Add("YOpenGL.VectorF", typeof(Common.Maths.Geometries.VectorF));
            this.binder.S2T.Add("YOpenGL.Vector3F", typeof(Common.Maths.Geometries.Vector3F));
            this.binder.S2T.Add("YOpenGL.MatrixF", typeof(Common.Maths.Geometries.MatrixF));
            this.binder.S2T.Add("YOpenGL.Matrix3F", typeof(Common.Maths.Geometries.Matrix3F));
            this.binder.S2T.Add("YOpenGL.SizeF", typeof(Common.Maths.Geometries.SizeF));
            this.binder.S2T.Add("YOpenGL.Size3F", typeof(Common.Maths.Geometries.Size3F));
            this.binder.S2T.Add("YOpenGL.RectF", typeof(Common.Maths.Geometries.RectF));
            this.binder.S2T.Add("YOpenGL.Rect3F", typeof(Common.Maths.Geometries.Rect3F));
            // Builds the reverse table by walking every S2T entry, so this loop has to run after
            // the last S2T.Add to cover all of them.
            foreach (var kd in this.binder.S2T)
            {
                // Several keys share one value type: Modbus is reached from ModbusTableModel and
                // from ModbusModel. The check lets T2S keep only the first key met for each type
                // while enumerating S2T, so a type with two old names is written back under just
                // one of them.
                if (!this.binder.T2S.ContainsKey(kd.Value))
                {
                    // Stores the old name as the value, keyed by the current type; a type that
                    // appears only once in S2T, such as Common.Version, gets exactly the key given
                    // it above.
                    this.binder.T2S.Add(kd.Value, kd.Key);
                }
            }
        }
    }
}
