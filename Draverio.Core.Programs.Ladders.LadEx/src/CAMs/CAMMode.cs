/*
 * Wraps the CAM comparison-mode and reference-mode enums in objects that carry display text. Each
 * class keeps one shared static List holding an instance for every enum value, which CAMItem and
 * the views pick from. ToString maps the known values to resource strings and falls back to the
 * type name for any other value.
 */
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs.CAMs
{
    // 比較方法
    public class CAMMode
    {
        Enum_CAMMode e;

        public CAMMode(Enum_CAMMode _e)
        {
            e = _e;
        }

        public Enum_CAMMode E { get { return e; } }
        public override string ToString()
        {
            switch (e)
            {
                case Enum_CAMMode.SET: return Resources.CAM_Set;
                case Enum_CAMMode.RST: return Resources.CAM_Reset;
            }

            return base.ToString();
        }
        /// <summary>
        /// The list is built once, following Enum.GetValues order, so every caller shares the same
        /// instances and the first entry serves as CAMItem's default.
        /// </summary>
        public static readonly List<CAMMode> List = Enum.GetValues(typeof(Enum_CAMMode))
            .Cast<Enum_CAMMode>().Select(_e => new CAMMode(_e)).ToList();
    }

    // 参照モード
    public class CAMRefMode
    {
        Enum_CAMRefMode e;

        public CAMRefMode(Enum_CAMRefMode _e)
        {
            e = _e;
        }

        public Enum_CAMRefMode E { get { return e; } }
        public override string ToString()
        {
            switch (e)
            {
                case Enum_CAMRefMode.None: return Resources.CAM_NoD;
                case Enum_CAMRefMode.Only: return Resources.CAM_ControlD;
                default: return base.ToString();
            }
        }
        public static readonly List<CAMRefMode> List = Enum.GetValues(typeof(Enum_CAMRefMode))
            .Cast<Enum_CAMRefMode>().Select(_e => new CAMRefMode(_e)).ToList();
    }
}
