/*
 * Extends the interrupt base with TimeSpan, an int despite its name, and a LastTime timestamp,
 * both plain stored values.
 */
using System;

namespace Draverio.Simulate.Contexts
{
    public class SimulateTimerInterruption : SimulateInterruption
    {
        public int TimeSpan { get { return this.timespan; } set { this.timespan = value; } }

        public DateTime LastTime { get { return this.lasttime; } set { this.lasttime = value; } }

        int timespan;
        DateTime lasttime;

        public SimulateTimerInterruption()
        {
        }
    }
}
