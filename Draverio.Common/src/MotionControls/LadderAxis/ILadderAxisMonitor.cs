/*
 * Live view of one axis's controller values. It exposes state, error, communication and servo
 * codes, float values for positions, speeds and accelerations, and the control and curve modes,
 * each mode backed by a ladder value store.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.MotionControls.LadderAxis
{
    public interface ILadderAxisMonitor : INotifyPropertyChanged, IMonitorViewport
    {
        ILadderAxis Parent { get; }
        IValSystem VS { get; }
        Boolean IsMonitoring { get; }

        ILadVal Controller { get; }
        UInt32 ControlMask { get; set; }
        Boolean IsServoDebugging { get; }
        Boolean IsPowerEnabled { get; }

        IEnumerable<ILadderAxisMonitorProperty> Properties { get; }
        IEnumerable<ILadderAxisMonitorStatus> Status { get; }

        ILadderAxisState AxisState { get; set; }
        ILadderAxisError AxisError { get; set; }
        /// <summary>
        /// ComState and ServoError are nullable ints, unlike the wrapped state and error.
        /// </summary>
        int? ComState { get; set; }
        int? ServoError { get; set; }
        IFloatValue SetPos { get; }
        IFloatValue OriginOffset { get; }
        IFloatValue JogPosSpeed { get; }
        IFloatValue JogNegSpeed { get; }
        ILadderAxisCtrlMode CtrlMode { get; set; }
        /// <summary>
        /// Control mode has a backing ladder value and a settable auto-write flag.
        /// </summary>
        ILadVal CtrlModeStore { get; }
        Boolean CtrlModeStoreAutoWrite { get; set; }
        IFloatValue TargetPos { get; }
        IFloatValue TargetVel { get; }
        IFloatValue Accel { get; }
        IFloatValue Decel { get; }
        /// <summary>
        /// CurveType is settable, and CurveTypeList supplies ICurveType items of the same type;
        /// CurveTypeStore is its ladder value.
        /// </summary>
        ILadVal CurveTypeStore { get; }
        ICurveType CurveType { get; set; }
        IList<ICurveType> CurveTypeList { get; }
    }
}
