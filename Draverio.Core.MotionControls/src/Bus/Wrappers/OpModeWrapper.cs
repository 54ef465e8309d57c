/*
 * Holds one operating mode of the device description and the sync times a user may edit for it,
 * and derives the SYNC0 cycle and shift times for a given sync unit cycle. OpModeWrapper copies
 * the mode's values once and fills gaps with defaults; Clone and Load copy the editable values
 * between wrappers. GetCalculator hands out an OpModeCalculator that subscribes to the wrapper's
 * PropertyChanged. Every edit of the mode, and every change of SyncUnitCycle, is then re-announced
 * as new CycleTime0 and ShiftTime0.
 */
using Draverio.Common.MotionControls.Bus.Wrappers;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Draverio.Core.MotionControls.Bus.Wrappers
{
    /// <summary>
    /// One operating mode (OpMode) of the device description, with its editable sync times.
    /// SYNC0's cycle is a fixed time or a factor of the sync unit cycle; CycleTime1Factor is
    /// positive for a multiple of the sync unit cycle and zero or negative for a multiple of SYNC0.
    /// </summary>
    [Serializable]
    public class OpModeWrapper : IOpModeWrapper, ISerializable
    {
        private string name;
        private string desc;
        private HexDecValue assignactivate;
        private bool sync0isfixed;
        private int fixedcycletime0;
        private int cycletime0factor;
        private int fixedshifttime0;
        private int shifttime0factor;
        private int cycletime1factor;
        private int fixedshifttime1;

        public OpModeWrapper(IOpModeType mode)
        {
            name = mode.Name;
            desc = mode.Desc;
            assignactivate = mode.AssignActivate;
            // A cycle time given without a factor is fixed; otherwise the factor scales the sync unit cycle.
            sync0isfixed = mode.Factor_CycleSync0 == null && (mode.CycleTimeSync0 ?? 0) != 0;
            // Example: CycleTimeSync0 1000000 with no factor makes SYNC0 fixed at 1000000. With
            // Factor_CycleSync0 2 it is not fixed and the cycle becomes twice the sync unit cycle.
            // A missing cycle time with no factor gives a non-fixed mode with factor 1, that is
            // one sync unit cycle.
            fixedcycletime0 = mode.CycleTimeSync0 ?? 0;
            cycletime0factor = mode.Factor_CycleSync0 ?? 1;
            fixedshifttime0 = mode.ShiftTimeSync0 ?? 0;
            // Missing values get neutral defaults: a shift factor of 0 adds nothing, and cycle
            // factors of 1 take the base cycle once.
            shifttime0factor = mode.Factor_ShiftSync0 ?? 0;
            cycletime1factor = mode.Factor_CycleSync1 ?? 1;
            fixedshifttime1 = mode.ShiftTimeSync1 ?? 0;
        }

        /// <summary>
        /// Copies the fixed identity fields directly and the editable ones through Load; the copy
        /// starts with no PropertyChanged subscribers, so a calculator of the original does not
        /// follow it.
        /// </summary>
        private OpModeWrapper(OpModeWrapper that)
        {
            name = that.name;
            desc = that.desc;
            assignactivate = that.assignactivate;
            Load(that);
        }

        /// <summary>
        /// Holds nothing to release; calculators made by GetCalculator must be disposed separately
        /// to detach from this mode.
        /// </summary>
        public void Dispose()
        {
        }

        public string Name { get { return name; } }
        public string Desc { get { return desc; } }

        /// <summary>
        /// A mode that activates no sync signal (AssignActivate 0) runs without distributed clocks.
        /// </summary>
        public bool IsValid { get { return assignactivate.Value != 0; } }

        public HexDecValue AssignActivate { get { return assignactivate; } }

        public bool Sync0IsFixed
        {
            get { return sync0isfixed; }
            set { sync0isfixed = value; IvProp(nameof(Sync0IsFixed)); }
        }

        public int FixedCycleTime0
        {
            get { return fixedcycletime0; }
            set { fixedcycletime0 = value; IvProp(nameof(FixedCycleTime0)); }
        }

        public int CycleTime0Factor
        {
            get { return cycletime0factor; }
            set { cycletime0factor = value; IvProp(nameof(CycleTime0Factor)); }
        }

        public int FixedShiftTime0
        {
            get { return fixedshifttime0; }
            set { fixedshifttime0 = value; IvProp(nameof(FixedShiftTime0)); }
        }

        public int ShiftTime0Factor
        {
            get { return shifttime0factor; }
            set { shifttime0factor = value; IvProp(nameof(ShiftTime0Factor)); }
        }

        public int CycleTime1Factor
        {
            get { return cycletime1factor; }
            set { cycletime1factor = value; IvProp(nameof(CycleTime1Factor)); }
        }

        public int FixedShiftTime1
        {
            get { return fixedshifttime1; }
            set { fixedshifttime1 = value; IvProp(nameof(FixedShiftTime1)); }
        }

        public IOpModeWrapper Clone()
        {
            return new OpModeWrapper(this);
        }

        /// <summary>
        /// Copies the editable sync times; name, description and AssignActivate stay.
        /// </summary>
        public void Load(IOpModeWrapper that)
        {
            // Each value goes through its setter, so each raises PropertyChanged; an attached
            // calculator therefore re-announces CycleTime0 and ShiftTime0 once per copied value,
            // seven times in all.
            Sync0IsFixed = that.Sync0IsFixed;
            FixedCycleTime0 = that.FixedCycleTime0;
            CycleTime0Factor = that.CycleTime0Factor;
            FixedShiftTime0 = that.FixedShiftTime0;
            ShiftTime0Factor = that.ShiftTime0Factor;
            CycleTime1Factor = that.CycleTime1Factor;
            FixedShiftTime1 = that.FixedShiftTime1;
        }

        /// <summary>
        /// Every call makes a new calculator subscribed to this mode, and it stays subscribed until
        /// its Dispose is called.
        /// </summary>
        public IOpModeCalculator GetCalculator(int syncunitcycle)
        {
            return new OpModeCalculator(this, syncunitcycle);
        }

        #region Serializable

        // Modes are restored straight from the stream (no OnDeserialized step), so this reads all.
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        protected OpModeWrapper(SerializationInfo info, StreamingContext context)
        {
            name = info.GetString("Name");
            desc = info.GetString("Desc");
            // AssignActivate travels as a uint, written from its Value, and is turned back into a
            // HexDecValue on assignment.
            assignactivate = info.GetUInt32("AssignActivate");
            sync0isfixed = info.GetBoolean("Sync0IsFixed");
            fixedcycletime0 = info.GetInt32("FixedCycleTime0");
            cycletime0factor = info.GetInt32("CycleTime0Factor");
            fixedshifttime0 = info.GetInt32("FixedShiftTime0");
            shifttime0factor = info.GetInt32("ShiftTime0Factor");
            cycletime1factor = info.GetInt32("CycleTime1Factor");
            fixedshifttime1 = info.GetInt32("FixedShiftTime1");
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Name", name);
            info.AddValue("Desc", desc);
            info.AddValue("AssignActivate", assignactivate.Value);
            info.AddValue("Sync0IsFixed", sync0isfixed);
            info.AddValue("FixedCycleTime0", fixedcycletime0);
            info.AddValue("CycleTime0Factor", cycletime0factor);
            info.AddValue("FixedShiftTime0", fixedshifttime0);
            info.AddValue("ShiftTime0Factor", shifttime0factor);
            info.AddValue("CycleTime1Factor", cycletime1factor);
            info.AddValue("FixedShiftTime1", fixedshifttime1);
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string propname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }
    }

    /// <summary>
    /// SYNC0 cycle and shift time of one operating mode for a given sync unit cycle; follows
    /// changes of the mode and of SyncUnitCycle.
    /// </summary>
    public class OpModeCalculator : IOpModeCalculator
    {
        /// <summary>
        /// Set to null by Dispose; CycleTime0 and ShiftTime0 read through it, so they must not be
        /// read after Dispose.
        /// </summary>
        private OpModeWrapper opmode;
        private int syncunitcycle;

        public OpModeCalculator(OpModeWrapper _opmode, int _syncunitcycle)
        {
            opmode = _opmode;
            syncunitcycle = _syncunitcycle;
            opmode.PropertyChanged += OnOpModeChanged;
        }

        public void Dispose()
        {
            if (opmode != null) opmode.PropertyChanged -= OnOpModeChanged;
            opmode = null;
        }

        public IOpModeWrapper OpMode { get { return opmode; } }

        public int SyncUnitCycle
        {
            get { return syncunitcycle; }
            // Both times depend on the sync unit cycle, so changing it re-announces them besides
            // SyncUnitCycle itself.
            set { syncunitcycle = value; IvProp(nameof(SyncUnitCycle)); RaiseTimes(); }
        }

        public int CycleTime0
        {
            // Example: not fixed, factor 2 and sync unit cycle 1000000 give 2000000; when fixed,
            // the sync unit cycle is ignored.
            get { return opmode.Sync0IsFixed ? opmode.FixedCycleTime0 : opmode.CycleTime0Factor * syncunitcycle; }
        }

        public int ShiftTime0
        {
            // The fixed part is always added and Sync0IsFixed is not consulted: fixed 100000,
            // factor 1 and sync unit cycle 1000000 give 1100000.
            get { return opmode.FixedShiftTime0 + opmode.ShiftTime0Factor * syncunitcycle; }
        }

        /// <summary>
        /// Any change of the mode re-announces both times, including changes such as
        /// CycleTime1Factor that neither time reads.
        /// </summary>
        private void OnOpModeChanged(object sender, PropertyChangedEventArgs e)
        {
            RaiseTimes();
        }

        private void RaiseTimes()
        {
            IvProp(nameof(CycleTime0));
            IvProp(nameof(ShiftTime0));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string propname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }
    }
}
