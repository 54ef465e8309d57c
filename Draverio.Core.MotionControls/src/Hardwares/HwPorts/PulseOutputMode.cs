/*
 * Wraps each pulse output mode enum value in an object. The static List holds one shared instance
 * per value, and Get returns an entry from it by the enum's numeric value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.MotionControls.Hardwares.HwPorts;

namespace Draverio.Core.MotionControls.Hardwares.HwPorts
{
    public class PulseOutputMode : IPulseOutputMode
    {
        private Enum_PulseOutputMode e;
        public static PulseOutputMode Get(Enum_PulseOutputMode _e)
        {
            // The lookup is by index, so it matches only while the values run from 0 without gaps.
            return List[(int)_e];
        }
        public PulseOutputMode(Enum_PulseOutputMode _e)
        {
            this.e = _e;
        }
        public Enum_PulseOutputMode E { get { return e; } }
        public static readonly List<PulseOutputMode> List
            = Enum.GetValues(typeof(Enum_PulseOutputMode))
            .Cast<Enum_PulseOutputMode>()
            .Select(e => new PulseOutputMode(e)).ToList();
    }
}
