/*
 * Wraps each Enum_HomeHardLimitProc value in a shared instance in the static List, built once in
 * enum value order. Get indexes that list by the enum's integer value, so it relies on values
 * running consecutively from zero.
 */
using Draverio.Common;
using Draverio.Common.MotionControls.CNCs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.MotionControls.CNCs
{
    public class HomeHardLimitProc : IHomeHardLimitProc
    {
        public static readonly List<HomeHardLimitProc> List = Enum.GetValues(typeof(Enum_HomeHardLimitProc)).
            Cast<Enum_HomeHardLimitProc>().Select((e) => { return new HomeHardLimitProc(e); }).ToList();

        private Enum_HomeHardLimitProc e;

        public static IHomeHardLimitProc Get(Enum_HomeHardLimitProc _e)
        {
            return List[(int)_e];
        }

        public override string ToString()
        {
            // Looks up localized text by prefix plus member name, e.g. StopAtOtherLimit reads
            // HomeHardLimitProc_StopAtOtherLimit; a missing key gives null.
            return Draverio.Common.Properties.Resources.ResourceManager.GetString("HomeHardLimitProc_" + e.ToString());
        }

        public HomeHardLimitProc(Enum_HomeHardLimitProc _e)
        {
            e = _e;
        }

        public Enum_HomeHardLimitProc E { get { return e; } }
    }
}
