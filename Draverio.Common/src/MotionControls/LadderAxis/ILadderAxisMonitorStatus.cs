/*
 * Reports a named ladder axis's signals: motion, hardware and software limits in each direction,
 * and the origin trigger, with change notification.
 */
using System.ComponentModel;

namespace Draverio.Common.MotionControls.LadderAxis
{
    public interface ILadderAxisMonitorStatus : INotifyPropertyChanged
    {
        string Name { get; }

        bool Motion { get; set; }

        bool HwPosLimit { get; set; }

        bool HwNegLimit { get; set; }

        bool OriginTrigger { get; set; }

        bool SwPosLimit { get; set; }

        bool SwNegLimit { get; set; }
    }
}
