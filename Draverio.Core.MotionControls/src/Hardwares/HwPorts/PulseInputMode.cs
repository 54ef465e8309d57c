/*
 * Wraps each pulse input mode enum value in an object. The static List holds one shared instance
 * per value, and Get returns an entry from it by numeric value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.MotionControls.Hardwares.HwPorts;

namespace Draverio.Core.MotionControls.Hardwares.HwPorts
{
    public class PulseInputMode : IPulseInputMode
    {
        private Enum_PulseInputMode e;
        public static PulseInputMode Get(Enum_PulseInputMode _e)
        {
            // The lookup is by index, so it matches only when the values run from 0 without gaps.
            return List[(int)_e];
        }
        public PulseInputMode(Enum_PulseInputMode _e)
        {
            this.e = _e;
        }
        public Enum_PulseInputMode E { get { return e; } }
        public static readonly List<PulseInputMode> List
            = Enum.GetValues(typeof(Enum_PulseInputMode))
            .Cast<Enum_PulseInputMode>()
            .Select(e => new PulseInputMode(e)).ToList();
    }
}
