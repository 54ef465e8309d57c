/*
 * Supplies ten shared joint objects for selection. The first is a placeholder with ID -1 that
 * prints "null", followed by IDs 0 to 8 printed as "J0" to "J8".
 */
using Draverio.Common;
using Draverio.Common.MotionControls;
using Draverio.Core.MotionControls.Hardwares.BaseIOs;
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.Hardwares.HwPorts;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Devices;
using System;

namespace Draverio.Core.MotionControls.Hardwares.HwPorts
{
    public class Joint : IJoint
    {
        private int id;

        public Joint(int _id) { id = _id; }
        public override string ToString()
        {
            // Any negative ID is shown as "null"; in List, only the -1 placeholder has one.
            if (id < 0) return "null";
            return "J" + id.ToString();
        }

        public int ID { get { return id; } }

        /// <summary>
        /// The placeholder comes first, so the joint with ID n sits at index n + 1. For example,
        /// List[4] is J3.
        /// </summary>
        public static readonly System.Collections.Generic.List<Joint> List
            = new System.Collections.Generic.List<Joint>() {
                new Joint(-1),
                new Joint(0),
                new Joint(1),
                new Joint(2),
                new Joint(3),
                new Joint(4),
                new Joint(5),
                new Joint(6),
                new Joint(7),
                new Joint(8),
            };
    }
}
