/*
 * Provides nine shared joint objects with IDs 0 through 8, each labelled "Joint" plus its ID.
 * Callers pick one from the static List instead of building their own.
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
    public class AxisJoint : IAxisJoint
    {
        private int id;

        public AxisJoint(int _id) { id = _id; }
        public override string ToString() { return "Joint" + id.ToString(); }

        public int ID { get { return id; } }

        /// <summary>
        /// The joints are added in ID order, so List[n].ID equals n. For example, List[3] prints as
        /// "Joint3".
        /// </summary>
        public static readonly System.Collections.Generic.List<AxisJoint> List
            = new System.Collections.Generic.List<AxisJoint>() {
                new AxisJoint(0),
                new AxisJoint(1),
                new AxisJoint(2),
                new AxisJoint(3),
                new AxisJoint(4),
                new AxisJoint(5),
                new AxisJoint(6),
                new AxisJoint(7),
                new AxisJoint(8),
            };
    }
}
