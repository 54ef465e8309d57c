/*
 * Keeps the live state of one axis while it is monitored. Its ladder values all come from one
 * static cache of value kinds, one per data type, shared by every monitor. Visibles hands the
 * values that have a register to the value system, and NoticeChange takes back each value read,
 * updating the control word, modes, floats and the status flags, each change raising
 * PropertyChanged. The other direction is taken by CtrlMode and CurveType, which write a choice
 * made in the view through MC.ComRunner. FloatValue, LadderAxisMonitorProperty and
 * LadderAxisMonitorStatus are the pieces the monitor builds in its constructor.
 */
using Draverio.Common.Mains.Monitor;
using Draverio.Common.MotionControls.LadderAxis;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Planes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using static Draverio.Common.App;

namespace Draverio.Core.MotionControls.LadderAxis
{
    /// <summary>
    /// Live view of one axis: ladder values outside any ladder unit, read while the monitor is one
    /// of the project's monitor viewports (NoticeChange) and written through the comm runner.
    /// </summary>
    public class LadderAxisMonitor : ILadderAxisMonitor
    {
        /// <summary>
        /// The kinds of the axes' values, one a data type, made for the open project (their samples
        /// are read against its device) and dropped when it closes.
        /// </summary>
        private static readonly Dictionary<Enum_IValDataType, ILadValType> plcvaltypes = new Dictionary<Enum_IValDataType, ILadValType>();

        /// <summary>Drops the kinds of the project that closed; the next value makes them anew.</summary>
        public static void UninstallPlcValType()
        {
            // Each cached kind is disposed before the clear, so the next CreateVal for that data
            // type builds a fresh kind.
            foreach (var valtype in plcvaltypes.Values) valtype.Dispose();
            plcvaltypes.Clear();
        }

        /// <summary>A value of the data type (read and written) on the given register kinds.</summary>
        internal static ILadVal CreateVal(Enum_IValDataType edata, string[] instances)
        {
            // The kind is cached by data type alone, so instances matter only on the first call
            // for a type; later calls reuse that kind whatever instances they pass.
            if (!plcvaltypes.TryGetValue(edata, out ILadValType valtype))
                plcvaltypes[edata] = valtype = PlaneSystem.CreateValType(Enum_ILadValType.InOut, edata, instances, "MC", null, null, true, true);
            return PlaneSystem.CreateVal(valtype);
        }

        private LadderAxis parent;
        private ILadVal controller;
        private ILadVal ctrlmodestore;
        private ILadVal curvetypestore;
        private uint controlmask;
        private ILadderAxisState axisstate;
        private ILadderAxisError axiserror;
        private int? comstate;
        private int? servoerror;
        private ILadderAxisCtrlMode ctrlmode = LadderAxisCtrlMode.Get(Enum_LadderAxisCtrlMode.Absolute);
        private bool ctrlmodestoreautowrite;
        private ICurveType curvetype = global::Draverio.Core.MotionControls.LadderAxis.CurveType.Get(Enum_CurveType.T0);
        /// <summary>
        /// Each FloatValue makes its own FLOAT ladder value when constructed, so these eight are
        /// separate registers.
        /// </summary>
        private readonly FloatValue setpos, originoffset, jogposspeed, jognegspeed, targetpos, targetvel, accel, decel;
        private readonly List<LadderAxisMonitorProperty> properties;
        private readonly LadderAxisMonitorStatus status;

        public LadderAxisMonitor(LadderAxis _parent)
        {
            parent = _parent;
            // The control word is an unsigned double word; its read value feeds ControlMask in
            // NoticeChange.
            controller = CreateVal(Enum_IValDataType.UDWORD, LadValType.DWords);
            ctrlmodestore = CreateVal(Enum_IValDataType.WORD, LadValType.Words);
            curvetypestore = CreateVal(Enum_IValDataType.WORD, LadValType.Words);
            setpos = new FloatValue();
            originoffset = new FloatValue();
            jogposspeed = new FloatValue();
            jognegspeed = new FloatValue();
            targetpos = new FloatValue();
            targetvel = new FloatValue();
            accel = new FloatValue();
            decel = new FloatValue();
            // One property for each member of Enum_LadderAxisMonitorProperty, in the enum's value
            // order, each with its own FLOAT value.
            properties = Enum.GetValues(typeof(Enum_LadderAxisMonitorProperty)).Cast<Enum_LadderAxisMonitorProperty>()
                .Select(e => new LadderAxisMonitorProperty(e, CreateVal(Enum_IValDataType.FLOAT, LadValType.Floats))).ToList();
            status = new LadderAxisMonitorStatus(_parent);
        }

        public ILadderAxis Parent { get { return parent; } }

        /// <summary>
        /// Walks up through the axis and its owners; null as soon as any link is unset, for example
        /// on an axis whose collection was disposed.
        /// </summary>
        public IValSystem VS { get { return parent?.Parent?.Parent?.Parent?.VS; } }

        /// <summary>
        /// False rather than null when there is no value system or no viewport list.
        /// </summary>
        public bool IsMonitoring { get { return VS?.MonitorViewports?.Contains(this) == true; } }

        public ILadVal Controller { get { return controller; } }

        /// <summary>
        /// The control word as last read from Controller: bit 0x001 servo debugging, 0x002 power
        /// enabled (the monitor view's buttons set the other bits).
        /// </summary>
        public uint ControlMask
        {
            get { return controlmask; }
            // The two flags are computed from the mask, so their change notices are raised here
            // too.
            set { controlmask = value; IvProp(nameof(ControlMask)); IvProp(nameof(IsServoDebugging)); IvProp(nameof(IsPowerEnabled)); }
        }

        /// <summary>
        /// For example, a mask of 0x003 makes both flags true, and 0x002 makes only IsPowerEnabled
        /// true.
        /// </summary>
        public bool IsServoDebugging { get { return (controlmask & 0x001u) != 0; } }

        public bool IsPowerEnabled { get { return (controlmask & 0x002u) != 0; } }

        public IEnumerable<ILadderAxisMonitorProperty> Properties { get { return properties; } }

        /// <summary>
        /// Yields the same single status object on each enumeration.
        /// </summary>
        public IEnumerable<ILadderAxisMonitorStatus> Status { get { yield return status; } }

        public ILadderAxisState AxisState
        {
            get { return axisstate; }
            set { axisstate = value; IvProp(nameof(AxisState)); }
        }

        public ILadderAxisError AxisError
        {
            get { return axiserror; }
            set { axiserror = value; IvProp(nameof(AxisError)); }
        }

        public int? ComState
        {
            get { return comstate; }
            set { comstate = value; IvProp(nameof(ComState)); }
        }

        public int? ServoError
        {
            get { return servoerror; }
            set { servoerror = value; IvProp(nameof(ServoError)); }
        }

        public IFloatValue SetPos { get { return setpos; } }
        public IFloatValue OriginOffset { get { return originoffset; } }
        public IFloatValue JogPosSpeed { get { return jogposspeed; } }
        public IFloatValue JogNegSpeed { get { return jognegspeed; } }
        public IFloatValue TargetPos { get { return targetpos; } }
        public IFloatValue TargetVel { get { return targetvel; } }
        public IFloatValue Accel { get { return accel; } }
        public IFloatValue Decel { get { return decel; } }

        public ILadderAxisCtrlMode CtrlMode
        {
            get { return ctrlmode; }
            set
            {
                ctrlmode = value;
                IvProp(nameof(CtrlMode));
                // A write needs auto-write on, a mode, and a register behind the store.
                // NoticeChange sets the field directly, so a mode read from the device is shown
                // without being written back.
                if (ctrlmodestoreautowrite && value != null && ctrlmodestore.Store != null)
                    MC.ComRunner.Write(ctrlmodestore.Store, (int)value.E);
            }
        }

        public ILadVal CtrlModeStore { get { return ctrlmodestore; } }

        public bool CtrlModeStoreAutoWrite
        {
            get { return ctrlmodestoreautowrite; }
            set { ctrlmodestoreautowrite = value; IvProp(nameof(CtrlModeStoreAutoWrite)); }
        }

        public ILadVal CurveTypeStore { get { return curvetypestore; } }

        /// <summary>
        /// A curve chosen in the view is written to CurveTypeStore; one read from it only shows.
        /// </summary>
        public ICurveType CurveType
        {
            get { return curvetype; }
            set
            {
                curvetype = value;
                IvProp(nameof(CurveType));
                // Unlike CtrlMode there is no auto-write switch: any curve set here is written
                // when the store has a register. NoticeChange bypasses this setter so reads are
                // not echoed.
                if (value != null && curvetypestore.Store != null)
                    MC.ComRunner.Write(curvetypestore.Store, (int)value.E);
            }
        }

        public IList<ICurveType> CurveTypeList
        {
            // Builds a new list on every get.
            get { return global::Draverio.Core.MotionControls.LadderAxis.CurveType.List.Cast<ICurveType>().ToList(); }
        }

        #region IMonitorViewport

        /// <summary>
        /// The values that name a register: the monitor's own and the signals the axis uses.
        /// </summary>
        public IEnumerable<IMonitorViewportElement> Visibles
        {
            get
            {
                // A signal source is included only when the axis uses that signal; the nulls left
                // for unused signals are filtered out below.
                var values = new IMonitorViewportElement[]
                {
                    controller, ctrlmodestore, curvetypestore,
                    setpos, originoffset, jogposspeed, jognegspeed, targetpos, targetvel, accel, decel,
                    parent.IsUseOriginSig ? parent.OriginSigSrc : null,
                    parent.IsUsePosLimitSig ? parent.PosLimitSigSrc : null,
                    parent.IsUseNegLimitSig ? parent.NegLimitSigSrc : null,
                };
                // The per-property values are appended, and any element that is null or has no
                // register is dropped, so only values that name a register are monitored.
                return values.Concat(properties.Select(p => p.RW)).Where(v => v?.Store != null).ToList();
            }
        }

        /// <summary>
        /// Takes a value just read: the control word, the modes, a float, or a signal, which sets the
        /// axis's status (a signal is on at the level of its pole; the set position past an enabled
        /// soft limit sets that limit).
        /// </summary>
        public void NoticeChange(IMonitorViewportElement vs)
        {
            // Elements with no register are ignored.
            if (vs?.Store == null) return;
            if (vs == controller)
                ControlMask = vs.Store.GetUInt();
            else if (vs == ctrlmodestore)
            {
                // A number matching no mode keeps the current one but still raises the notice; for
                // example a read of a value no mode's E equals leaves CtrlMode unchanged.
                ctrlmode = LadderAxisCtrlMode.List.FirstOrDefault(m => (int)m.E == vs.Store.GetInt()) ?? ctrlmode;
                IvProp(nameof(CtrlMode));
            }
            else if (vs == curvetypestore)
            {
                // Same rule as the mode: an unknown number keeps the current curve type.
                curvetype = global::Draverio.Core.MotionControls.LadderAxis.CurveType.List.FirstOrDefault(c => (int)c.E == vs.Store.GetInt()) ?? curvetype;
                IvProp(nameof(CurveType));
            }
            else if (vs is FloatValue fv)
            {
                // The branch order matters: the control word and both stores are matched first,
                // and any FloatValue is taken here before the signal-source checks.
                fv.Value = vs.Store.GetFloat();
                if (fv == setpos)
                {
                    // Both soft limits are recomputed on every set-position read, so they clear
                    // once the position is back inside. The bounds are inclusive: with the
                    // positive limit enabled and PosLimit 100, a read of 100 sets SwPosLimit.
                    status.SwPosLimit = parent.SoftPosLimitEnable && fv.Value >= parent.PosLimit;
                    status.SwNegLimit = parent.SoftNegLimitEnable && fv.Value <= parent.NegLimit;
                }
            }
            else if (vs == parent.OriginSigSrc)
                status.OriginTrigger = IsOn(vs, parent.OriginSig);
            else if (vs == parent.PosLimitSigSrc)
                status.HwPosLimit = IsOn(vs, parent.PosLimitSig);
            else if (vs == parent.NegLimitSigSrc)
                status.HwNegLimit = IsOn(vs, parent.NegLimitSig);
        }

        /// <summary>
        /// A signal counts as on when its nonzero state matches the pole; a null pole is treated as
        /// positive.
        /// </summary>
        private static bool IsOn(IMonitorViewportElement vs, IPole pole)
        {
            // Example: with a negative pole, a reading of 0 gives false == false, so the signal is
            // on; a reading of 1 gives true == false, off.
            return (vs.Store.GetInt() != 0) == (pole?.E != Enum_Pole.neg);
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string propname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }
    }

    /// <summary>
    /// A float of the monitor on its own ladder value (a float register).
    /// </summary>
    public class FloatValue : IFloatValue
    {
        /// <summary>
        /// The value is made through the shared static cache, so constructing a FloatValue also
        /// creates the FLOAT kind if it is not cached yet.
        /// </summary>
        private ILadVal ladval = LadderAxisMonitor.CreateVal(Enum_IValDataType.FLOAT, LadValType.Floats);
        private float value;

        public ILadVal LadVal
        {
            get { return ladval; }
            set { ladval = value; IvProp(nameof(LadVal)); }
        }

        public float Value
        {
            get { return value; }
            set { this.value = value; IvProp(nameof(Value)); }
        }

        /// <summary>
        /// Null when LadVal has been set to null, which keeps the value out of Visibles and makes
        /// NoticeChange ignore it.
        /// </summary>
        public IValStore Store { get { return ladval?.Store; } }

        public int Tick { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void IvProp(string propname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }
    }

    /// <summary>
    /// One monitored quantity of an axis and the ladder value that holds it.
    /// </summary>
    public class LadderAxisMonitorProperty : ILadderAxisMonitorProperty
    {
        public LadderAxisMonitorProperty(Enum_LadderAxisMonitorProperty _e, ILadVal _rw)
        {
            E = _e;
            RW = _rw;
        }

        public Enum_LadderAxisMonitorProperty E { get; private set; }

        public ILadVal RW { get; private set; }
    }

    /// <summary>
    /// The monitored flags of one axis, named after it.
    /// </summary>
    public class LadderAxisMonitorStatus : ILadderAxisMonitorStatus
    {
        private LadderAxis axis;
        private bool motion, hwposlimit, hwneglimit, origintrigger, swposlimit, swneglimit;

        public LadderAxisMonitorStatus(LadderAxis _axis)
        {
            axis = _axis;
        }

        /// <summary>
        /// Read from the axis on each get, so a renamed axis shows its new name.
        /// </summary>
        public string Name { get { return axis.Name; } }

        public bool Motion { get { return motion; } set { Set(ref motion, value, nameof(Motion)); } }
        public bool HwPosLimit { get { return hwposlimit; } set { Set(ref hwposlimit, value, nameof(HwPosLimit)); } }
        public bool HwNegLimit { get { return hwneglimit; } set { Set(ref hwneglimit, value, nameof(HwNegLimit)); } }
        public bool OriginTrigger { get { return origintrigger; } set { Set(ref origintrigger, value, nameof(OriginTrigger)); } }
        public bool SwPosLimit { get { return swposlimit; } set { Set(ref swposlimit, value, nameof(SwPosLimit)); } }
        public bool SwNegLimit { get { return swneglimit; } set { Set(ref swneglimit, value, nameof(SwNegLimit)); } }

        /// <summary>
        /// The notice is raised even when the value is unchanged, so each read of a signal or the
        /// set position re-notifies listeners.
        /// </summary>
        private void Set(ref bool field, bool value, string propname)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
