/*
 * Carries one UDVWpfEvent value to UDV event handlers. The value is set in the constructor and
 * cannot be changed from outside.
 */
using System;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// UDVで使用されるEventArgs。
    /// </summary>
    /// <since>2.0.0.0</since>
    public class UDVWpfEventArgs : EventArgs
    {
        public UDVWpfEventArgs(UDVWpfEvent _event)
        {
            Event = _event;
        }


        public UDVWpfEvent Event { get; private set; }
    }
}
