/*
 * A UDV object pairing an IUDVAction with a bool-valued Condition and an int Span, all three
 * settable.
 */
using System;

namespace Draverio.Common.UDVs.Objects.Timers
{
    public interface IUDVTimer : IUDVObject
    {
        //-------- --------
        IUDVValue<bool> Condition { get; set; }

        IUDVAction Action { get; set; }

        int Span { get; set; }
    }
}
