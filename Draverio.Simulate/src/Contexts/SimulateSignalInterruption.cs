/*
 * Adds to the interrupt base a signal index and an edge kind taken from Enum_SimulateSignalEvent:
 * Rising, Falling or RisingOrFalling.
 */
namespace Draverio.Simulate.Contexts
{
    public enum Enum_SimulateSignalEvent
    {
        Rising,
        Falling,
        RisingOrFalling
    }

    public class SimulateSignalInterruption : SimulateInterruption
    {
        public int SignalIndex { get { return this.signalindex; } set { this.signalindex = value; } }

        public Enum_SimulateSignalEvent Event { get { return this.ev; } set { this.ev = value; } }

        int signalindex;

        Enum_SimulateSignalEvent ev;

        public SimulateSignalInterruption()
        {
        }
    }
}
