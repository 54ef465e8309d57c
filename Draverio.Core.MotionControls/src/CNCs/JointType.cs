using Draverio.Common;
using Draverio.Common.MotionControls.CNCs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.MotionControls.CNCs
{
    public class JointType : IJointType
    {
        /// <summary>
        /// One shared instance per Enum_JointType value, in Enum.GetValues order.
        /// </summary>
        public static readonly List<JointType> List = Enum.GetValues(typeof(Enum_JointType)).Cast<Enum_JointType>().Select((e) => { return new JointType(e); }).ToList();

        private Enum_JointType e;

        /// <summary>
        /// Indexes List by the enum's number, so the values must run 0, 1, 2 and so on with no
        /// gaps.
        /// </summary>
        public static IJointType Get(Enum_JointType _e)
        {
            return List[(int)_e];
        }

        public override string ToString()
        {
            return e.ToString();
        }

        public JointType(Enum_JointType _e)
        {
            e = _e;
        }

        public Enum_JointType E { get { return e; } }
    }
}
