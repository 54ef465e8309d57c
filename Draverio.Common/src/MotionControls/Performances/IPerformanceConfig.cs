/*
 * Control-cycle settings for one IProjectMC: scan mode, cycle time in milliseconds, system period
 * and watchdog timeout, all settable with change notification.
 */
using System.ComponentModel;

namespace Draverio.Common.MotionControls.Performances
{
    public interface IPerformanceConfig : INotifyPropertyChanged
    {
        IProjectMC Parent { get; }

        IScanMode ScanMode { get; set; }

        /// <summary>
        /// The cycle time in millisecond
        /// </summary>
        int CycleTime { get; set; }

        ISystemPeriod SystemPeriod { get; set; }

        int WatchDogTimeout { get; set; }
    }
}
