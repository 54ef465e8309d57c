/*
 * Declares the project's filter settings: option lists with selected indices, and per-input and
 * per-hardware entries. Each kind of entry has a full list, a Valid subset and a current
 * selection. There are also flags for hardware validity and enablement, while IsUnify and IsOthers
 * are read-only to callers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface IFilterParams : IDisposable, INotifyPropertyChanged
    {
        IProjectParams Parent { get; set; }

        bool IsHardwareValid { get; }

        bool IsHardwareEnabled { get; set; }

        IList<string> ModeList { get; }
        IList<string> TimeList { get; }
        IList<string> InputTimeList { get; }
        IList<string> DivideFactorList { get; }

        int ModeIndex { get; set; }
        int TimeIndex { get; set; }

        IList<IFilterInput> Inputs { get; }
        IList<IFilterInput> ValidInputs { get; }
        IFilterInput SelectedInput { get; set; }

        IList<IFilterHardware> Hardwares { get; }
        IList<IFilterHardware> ValidHardwares { get; }
        IFilterHardware SelectedHardware { get; set; }

        bool IsUnify { get; }
        bool IsOthers { get; }
    }
}
