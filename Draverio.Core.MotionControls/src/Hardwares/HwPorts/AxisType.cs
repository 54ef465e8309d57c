/*
 * Wraps each axis type enum value in an object whose text is the enum member's name. The static
 * List holds one instance per value, in the order Enum.GetValues returns them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.MotionControls.Hardwares.HwPorts;

namespace Draverio.Core.MotionControls.Hardwares.HwPorts
{
    public class AxisType : IAxisType
    {
        private Enum_AxisType e;
        public AxisType(Enum_AxisType _e)
        {
            this.e = _e;
        }
        public override string ToString()
        {
            return e.ToString();
        }
        public Enum_AxisType E { get { return e; } }
        public static readonly List<AxisType> List
            = Enum.GetValues(typeof(Enum_AxisType))
            .Cast<Enum_AxisType>()
            .Select(_e => new AxisType(_e)).ToList();
    }
}
