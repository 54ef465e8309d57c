/*
 * Output of IGExecutor.Execute: display flags, recorded motions, variable change lists keyed by
 * name, and a knife and material. GetValue reads a named variable at a time and returns a nullable
 * result.
 */
using System;
using System.Collections.Generic;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGExecutionMedia
    {
        bool IsRuntime { get; }
        bool Is2D { get; }
        bool IsUseMotions { get; }
        bool IsPlayer { get; }
        bool IsShowPosition { get; }

        IList<IGMotion> Motions { get; }
        IDictionary<string, IList<IGVariableChange>> VariableRecords { get; }

        IGKnife Knife { get; set; }
        IGMaterial Material { get; set; }

        double? GetValue(string name, double time);

        event EventHandler Updated;
    }
}
