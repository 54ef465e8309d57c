/*
 * Pairs a slave ESC's IESCType with the ESCRegister entries it exposes as a sequence.
 */
using System;
using System.Collections.Generic;

namespace Draverio.Common.MotionControls.Parser.ESI.ESC
{
    public interface IESCShip
    {
        IESCType Type { get; }

        IEnumerable<ESCRegister> Registers { get; }
    }
}
