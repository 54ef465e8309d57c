/*
 * Gives each Enum_CNCUnit value one shared CNCUnit, built once in the static List, which Get
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.MotionControls.CNCs;

namespace Draverio.Core.MotionControls.CNCs
{
    public class CNCUnit : ICNCUnit
    {
        private Enum_CNCUnit e;

        /// <summary>
        /// Uses the enum's integer value as a list position, so it relies on the values running 0,
        /// 1, 2 without gaps.
        /// </summary>
        public static ICNCUnit Get(Enum_CNCUnit _e) =>
            List[(int)_e];

        public CNCUnit(Enum_CNCUnit _e)
        {
            e = _e;
        }

        public Enum_CNCUnit E =>
            e;

        public override string ToString() =>
            e.ToString();

        public static readonly List<CNCUnit> List =
            Enum.GetValues(typeof(Enum_CNCUnit)).Cast<Enum_CNCUnit>().Select(e => new CNCUnit(e)).ToList();
    }
}
