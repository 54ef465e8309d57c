/*
 * Interpreter state for running G-code. It holds modal settings (units, work plane, absolute or
 * relative modes, feed and spindle speed), the initial and current position, and named nullable
 * variables. Execute turns a program into an IGExecutionMedia. SetValueAndRecord ties a variable
 * change to a motion, matching the per-variable change records kept in that media.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGExecutor : IDisposable, INotifyPropertyChanged
    {
        IGMotionParams MotionParams { get; }

        IGPosition InitPosition { get; set; }
        IGPosition CurrentPosition { get; set; }

        double FeedRate { get; set; }
        double SpindleSpeed { get; set; }

        Enum_CoordinateUnit CoodiUnit { get; set; }
        Enum_MotionState State { get; set; }
        Enum_WorkPlane WorkPlane { get; set; }
        Enum_AbsOrRel LocateMode { get; set; }
        Enum_AbsOrRel CenterLocateMode { get; set; }

        bool IsDwell { get; set; }
        bool? MoveMode { get; set; }

        /// <summary>
        /// IGExternExecutor hooks, each called with this executor, a head character and a numeric
        /// argument.
        /// </summary>
        IList<IGExternExecutor> Externs { get; }

        double? GetValue(string name);
        void SetValue(string name, double? value);
        void SetValueAndRecord(string name, double? value, IGMotion motion);
        T GetValue<T>(IGObject obj);

        IGExecutionMedia Execute(IGProgram prog, bool is2d);

        void Stop();

        /// <summary>
        /// The two-argument overload leaves the tolerance to the implementation; the three-argument
        /// overload takes it from the caller.
        /// </summary>
        bool IsEqual(Double d0, Double d1);
        bool IsEqual(Double d0, Double d1, Double epsilon);
    }
}
