/*
 * Wraps each Enum_StartupMode value in a struct, and the static List holds one instance per value,
 * SpotOnly first, then Trajectory.
 */
using System.Collections.Generic;

namespace Draverio.Core.CAD.Arguments
{
    /// <summary>
    /// Stored as a byte, with SpotOnly as 0 and Trajectory as 1.
    /// </summary>
    public enum Enum_StartupMode : byte
    {
        SpotOnly,
        Trajectory,
    }
    public struct StartupMode
    {
        private Enum_StartupMode e;
        public static readonly List<StartupMode> List = new List<StartupMode>(new StartupMode[2]
        {
            new StartupMode(Enum_StartupMode.SpotOnly),
            new StartupMode(Enum_StartupMode.Trajectory)
        });

        public StartupMode(Enum_StartupMode _e)
        {
            this.e = _e;
        }

        /// <summary>
        /// A default StartupMode reports SpotOnly, because its unset field is the zero byte.
        /// </summary>
        public Enum_StartupMode E => this.e;
    }
}
