/*
 * Base type for simulated interrupts, holding a Called pointer that starts at IntPtr.Zero.
 */
using System;

namespace Draverio.Simulate.Contexts
{
    public class SimulateInterruption
    {
        public IntPtr Called { get { return this.called; } set { this.called = value; } }

        IntPtr called = IntPtr.Zero;

        public SimulateInterruption()
        {
            
        }
    }
}
