/*
 * Wraps each Enum_MPulseInputMode value in an object. The static List holds one shared instance
 * per value, and Get returns an entry from it by the enum's numeric value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.MotionControls.Hardwares.HwPorts;

namespace Draverio.Core.MotionControls.Hardwares.HwPorts
{
    public class MPulseInputMode : IMPulseInputMode
    {
        private Enum_MPulseInputMode e;
        public static MPulseInputMode Get(Enum_MPulseInputMode _e)
        {
            // The lookup is by position, so it is correct only while the values run from 0 without
            // gaps.
            return List[(int)_e];
        }
        public MPulseInputMode(Enum_MPulseInputMode _e)
        {
            this.e = _e;
        }
        public Enum_MPulseInputMode E { get { return e; } }
        public static readonly List<MPulseInputMode> List
            = Enum.GetValues(typeof(Enum_MPulseInputMode))
            .Cast<Enum_MPulseInputMode>()
            .Select(e => new MPulseInputMode(e)).ToList();
    }
}
