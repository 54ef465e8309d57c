/*
 * Keeps one shared wrapper per Enum_IOModelTypeGroup value in List, which IOModelType.GetGroup
 * reaches through Get.
 */
using Draverio.Common.MotionControls.Hardwares;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.MotionControls.Hardwares
{
    public class IOModelTypeGroup : IIOModelTypeGroup
    {
        public static readonly List<IOModelTypeGroup> List = Enum.GetValues(typeof(Enum_IOModelTypeGroup)).Cast<Enum_IOModelTypeGroup>()
            .Select(e => new IOModelTypeGroup(e)).ToList();

        /// <summary>
        /// Same rule as IOModelType.Get: the numeric value is used as the List position.
        /// </summary>
        public static IOModelTypeGroup Get(Enum_IOModelTypeGroup _e) => List[(int)_e];

        private Enum_IOModelTypeGroup e;
        public IOModelTypeGroup(Enum_IOModelTypeGroup _e)
        {
            e = _e;
        }

        public Enum_IOModelTypeGroup E => e;
    }
}
