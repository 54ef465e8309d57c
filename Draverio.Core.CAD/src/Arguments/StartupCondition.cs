/*
 * Wraps each Enum_StartupCondition value in a StartupCondition struct, read back through E. The
 * static List holds one instance per value in declaration order: Jog, Delay, Pulse. The field is
 * readonly, but the list's contents can still change.
 */
using System.Collections.Generic;

namespace Draverio.Core.CAD.Arguments
{
    public enum Enum_StartupCondition
    {
        Jog,
        Delay,
        Pulse,
    }
    public struct StartupCondition
    {
        private Enum_StartupCondition e;
        public static readonly List<StartupCondition> List = new List<StartupCondition>(new StartupCondition[3]
        {
            new StartupCondition(Enum_StartupCondition.Jog),
            new StartupCondition(Enum_StartupCondition.Delay),
            new StartupCondition(Enum_StartupCondition.Pulse)
        });

        public StartupCondition(Enum_StartupCondition _e)
        {
            this.e = _e;
        }

        public Enum_StartupCondition E => this.e;
    }
}
