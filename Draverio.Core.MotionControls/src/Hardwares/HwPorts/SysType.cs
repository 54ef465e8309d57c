/*
 * Pairs a system type with an X value; the static list holds one pair per enum member.
 */
using Draverio.Common.MotionControls.Hardwares.HwPorts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.MotionControls.Hardwares.HwPorts
{
    public class SysType : ISysType
    {
        private Enum_SysType e;
        private Enum_SysXValue x;

        public SysType(Enum_SysType _e, Enum_SysXValue _x)
        {
            this.e = _e;
            this.x = _x;
        }

        public Enum_SysType E { get { return this.e; } }
        public Enum_SysXValue X { get { return this.x; } }

        /// <summary>
        /// An Enum_SysType number with no matching Enum_SysXValue member still casts, giving an
        /// undefined X.
        /// </summary>
        public static readonly List<SysType> List = Enum.GetValues(typeof(Enum_SysType)).Cast<Enum_SysType>().Select(_e => new SysType(_e, (Enum_SysXValue)_e)).ToList();
    }
}
