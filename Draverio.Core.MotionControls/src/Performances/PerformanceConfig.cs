/*
 * Holds the scan mode, cycle time, system period and watchdog timeout of one project, raising
 * PropertyChanged with the property's name after each set. ScanMode wraps one Enum_ScanMode value
 * and answers whether it is the keep-cycle-time mode.
 */
using Draverio.Common;
using Draverio.Common.MotionControls.Performances;
using System.ComponentModel;

namespace Draverio.Core.MotionControls.Performances
{
    /// <summary>
    /// Cycle settings of a project; every setter raises PropertyChanged.
    /// </summary>
    public class PerformanceConfig : IPerformanceConfig
    {
        /// <summary>
        /// Set once by the constructor; ProjectMC passes itself.
        /// </summary>
        private ProjectMC parent;
        /// <summary>
        /// Starts as FreeScan, so ScanMode is never null before a project is loaded.
        /// </summary>
        private IScanMode scanmode = new ScanMode(Enum_ScanMode.FreeScan);
        private int cycletime;
        /// <summary>
        /// Starts null; nothing in this class sets a default period.
        /// </summary>
        private ISystemPeriod systemperiod;
        private int watchdogtimeout;

        public PerformanceConfig(ProjectMC _parent)
        {
            parent = _parent;
        }

        public ProjectMC Parent { get { return parent; } }
        IProjectMC IPerformanceConfig.Parent { get { return Parent; } }

        public IScanMode ScanMode
        {
            get { return scanmode; }
            // The event fires on every set, even when the new value equals the old one.
            set { scanmode = value; IvProp(nameof(ScanMode)); }
        }

        public int CycleTime
        {
            get { return cycletime; }
            set { cycletime = value; IvProp(nameof(CycleTime)); }
        }

        public ISystemPeriod SystemPeriod
        {
            get { return systemperiod; }
            set { systemperiod = value; IvProp(nameof(SystemPeriod)); }
        }

        public int WatchDogTimeout
        {
            get { return watchdogtimeout; }
            set { watchdogtimeout = value; IvProp(nameof(WatchDogTimeout)); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void IvProp(string name)
        {
            // The null check makes a set with no handlers attached do nothing beyond storing the
            // value.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// Wraps one Enum_ScanMode value.
    /// </summary>
    public class ScanMode : IScanMode
    {
        public ScanMode(Enum_ScanMode _e)
        {
            E = _e;
        }

        public Enum_ScanMode E { get; private set; }

        /// <summary>
        /// True only for KeepCycleTime; every other mode gives false.
        /// </summary>
        public bool IsKeepCycleTime { get { return E == Enum_ScanMode.KeepCycleTime; } }
    }
}
