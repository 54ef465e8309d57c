/*
 * Wraps each analog output mode enum value in an object with a display label. The static List
 * holds one shared instance per value, and Get returns an entry from it by the enum's numeric
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.MotionControls.Hardwares.HwPorts;

namespace Draverio.Core.MotionControls.Hardwares.HwPorts
{
    public class AnalogOutputMode : IAnalogOutputMode
    {
        private Enum_AnalogOutputMode e;
        public static AnalogOutputMode Get(Enum_AnalogOutputMode _e)
        {
            // The lookup is by position, so it finds the right entry only while the enum values
            // run 0, 1, 2 and so on without gaps.
            return List[(int)_e];
        }
        public AnalogOutputMode(Enum_AnalogOutputMode _e)
        {
            this.e = _e;
        }
        public override string ToString()
        {
            switch (e)
            {
                case Enum_AnalogOutputMode._0_5V:
                    return "0-5V";
                case Enum_AnalogOutputMode._0_10V:
                    return "0-10V";
                case Enum_AnalogOutputMode._5V:
                    return "±5V";
                case Enum_AnalogOutputMode._10V:
                    return "±10V";
                case Enum_AnalogOutputMode._4_20mA:
                    return "4-20mA";
            }
            // Any value outside the five cases gets this text.
            return "<null>";
        }
        public Enum_AnalogOutputMode E { get { return e; } }
        public static readonly List<AnalogOutputMode> List
            = Enum.GetValues(typeof(Enum_AnalogOutputMode))
            .Cast<Enum_AnalogOutputMode>()
            .Select(e => new AnalogOutputMode(e)).ToList();
    }
}
