/*
 * Pairs a hand type enum value with a hand X value, and the static List holds one pair per hand
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.MotionControls.Hardwares.HwPorts;

namespace Draverio.Core.MotionControls.Hardwares.HwPorts
{
    public class HandType : IHandType
    {
        private Enum_HandType e;
        private Enum_HandXValue x;
        public HandType(Enum_HandType _e, Enum_HandXValue _x)
        {
            this.e = _e;
            this.x = _x;
        }
        public Enum_HandType E { get { return e; } }
        public Enum_HandXValue X { get { return x; } }
        /// <summary>
        /// Each pair is made by casting the hand type to Enum_HandXValue, so the two are matched by
        /// equal numeric value.
        /// </summary>
        public static readonly List<HandType> List
            = Enum.GetValues(typeof(Enum_HandType))
            .Cast<Enum_HandType>()
            .Select(_e => new HandType(_e, (Enum_HandXValue)_e)).ToList();
    }
}
