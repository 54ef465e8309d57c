/*
 * Pairs a spindle type with an X value; the static list holds one pair per enum member, with X
 * taken by casting the type's number.
 */
using Draverio.Common.MotionControls.Hardwares.HwPorts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.MotionControls.Hardwares.HwPorts
{
    public class SpindleType : ISpindleType
    {
        private Enum_SpindleType e;
        private Enum_SpindleXValue x;

        public SpindleType(Enum_SpindleType _e, Enum_SpindleXValue _x)
        {
            this.e = _e;
            this.x = _x;
        }

        public Enum_SpindleType E { get { return this.e; } }
        public Enum_SpindleXValue X { get { return this.x; } }

        /// <summary>
        /// Built once when the type is initialized; the cast matches members by underlying number,
        /// not by name.
        /// </summary>
        public static readonly List<SpindleType> List = Enum.GetValues(typeof(Enum_SpindleType)).Cast<Enum_SpindleType>().Select(_e => new SpindleType(_e, (Enum_SpindleXValue)_e)).ToList();
    }
}
