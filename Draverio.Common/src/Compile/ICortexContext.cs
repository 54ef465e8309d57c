/*
 * A per-core context chosen from M3, M4 or M7 that exposes assembly source, library file names and
 * register extern names, with GenerateSource to produce the output.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Compile
{
    public interface ICortexContext
    {
        Enum_Cortex E { get; }
        string AssemblySource { get; }
        string DownlibOFile { get; set; }
        string MathLibFile { get; }

        void GenerateSource();
        string[] GetRegisterExterns();
    }

    public enum Enum_Cortex
    {
        M3,
        M4,
        M7,
    }
}
