/*
 * Maps joint and arm axis kinds onto the variable limits of the part that owns them. Each axis
 * class stores its kind and owner in the constructor, derives a default name from the kind and
 * starts its input at the base class's InputMininum. The overridden VariableRange then picks, by
 * kind, which range object of the owner the base RobotAxis gets. Rotate and spiral limits come
 * straight from the joint, while per-axis offsets and per-segment sizes are wrapped as handle
 * objects bound to that owner.
 */
using Draverio.Common;


namespace Draverio.UDVs.Robots
{
    using Interfaces.Robots;


    /// <summary>
    /// 关节轴
    /// </summary>
    public class RobotJointAxis : RobotAxis, IRobotJointAxis
    {

        /// <summary>
        /// 获取当前轴类型的默认名称。
        /// </summary>
        /// <param name="_e">轴类型。</param>
        /// <returns>当前轴类型的默认名称。</returns>
        public static string GetDefaultName(Enum_RobotJointAxis _e)
        {
            // Rotate and Spiral share one name, the three Move kinds share another, and any other
            // kind falls to the default string, so names are not unique per axis.
            switch (_e)
            {
            case Enum_RobotJointAxis.Rotate: case Enum_RobotJointAxis.Spiral: return "旋转轴";
            case Enum_RobotJointAxis.MoveX: case Enum_RobotJointAxis.MoveY: case Enum_RobotJointAxis.MoveZ: return "位移轴";
            default: return "控制轴";
            }
        }



        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_e">轴类型</param>
        /// <param name="_joint">所属关节</param>
        public RobotJointAxis(Enum_RobotJointAxis _e, IRobotJoint _joint)
        {
            // The kind and joint are fixed here and exposed read-only, so VariableRange always
            // resolves against the same joint.
            e = _e;
            joint = _joint;
            name = GetDefaultName(e);
            // Runs after e and joint are set, so anything InputMininum reads through this object
            // already sees the final kind and owner.
            inputvalue = InputMininum;
        }



        /// <summary>
        /// 轴类型。
        /// </summary>
        public Enum_RobotJointAxis E
        {
            get
            {
                return e;
            }
        }
        private Enum_RobotJointAxis e;


        /// <summary>
        /// 所属关节。
        /// </summary>
        public IRobotJoint Joint
        {
            get
            {
                return joint;
            }
        }
        private IRobotJoint joint;


        /// <summary>
        /// 当关节为空时，返回空。
        /// 主轴返回关节自身的旋转量和螺旋量，
        /// XYZ轴返回关节位置偏移的三个轴的偏移量。
        /// </summary>
        protected override IRobotVariableRange VariableRange
        {
            get
            {
                // An axis without a joint reports no range, before the kind is even looked at.
                if (joint == null)
                {
                    return null;
                }
                switch (e)
                {
                case Enum_RobotJointAxis.Rotate:
                    // Rotate and Spiral hand back the joint's own limit objects as they are,
                    // without wrapping.
                    return joint.RotateLimit;
                case Enum_RobotJointAxis.Spiral:
                    return joint.SpiralLimit;
                case Enum_RobotJointAxis.MoveX:
                    // For MoveX the joint is asked for its X variable place. If it has none, ?.
                    // yields null; otherwise the place is wrapped with this joint so reads and
                    // writes reach the joint's position. MoveY and MoveZ do the same for Y and Z.
                    return joint.GetVariablePlace(XYZ.X)?.ToHandleObject(joint);
                case Enum_RobotJointAxis.MoveY:
                    return joint.GetVariablePlace(XYZ.Y)?.ToHandleObject(joint);
                case Enum_RobotJointAxis.MoveZ:
                    return joint.GetVariablePlace(XYZ.Z)?.ToHandleObject(joint);
                default:
                    return null;
                }
            }
        }
    }


    /// <summary>
    /// 机械臂轴。
    /// </summary>
    public class RobotArmAxis : RobotAxis, IRobotArmAxis
    {

        /// <summary>
        /// 获取当前轴类型的默认名称。
        /// </summary>
        /// <param name="e">轴类型。</param>
        /// <returns>当前轴类型的默认名称。</returns>
        public static string GetDefaultName(Enum_RobotArmAxis e)
        {
            // The kind is ignored: Size0 through Size4 and any other value all get the same name.
            return "伸缩轴";
        }



        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_e">轴类型</param>
        /// <param name="_arm">所属机械臂</param>
        public RobotArmAxis(Enum_RobotArmAxis _e, IRobotArm _arm)
        {
            e = _e;
            arm = _arm;
            name = GetDefaultName(e);
            inputvalue = InputMininum;
        }



        /// <summary>
        /// 轴类型。
        /// </summary>
        public Enum_RobotArmAxis E
        {
            get
            {
                return e;
            }
        }
        private Enum_RobotArmAxis e;


        /// <summary>
        /// 所属机械臂。
        /// </summary>
        public IRobotArm Arm
        {
            get
            {
                return arm;
            }
        }
        private IRobotArm arm;


        /// <summary>
        /// 当机械臂为空时，返回空。
        /// 伸长臂轴类型，返回机械臂每段伸长臂的长度。
        /// 其它轴类型，目前不返回任何值。
        /// </summary>
        protected override IRobotVariableRange VariableRange
        {
            get
            {
                if (arm == null)
                {
                    return null;
                }
                // Size0 to Size4 map to segment indices 0 to 4; for example, Size2 asks
                // arm.GetVariableSize(2). A missing size gives null through ?., and kinds outside
                // these five return null.
                switch (e)
                {
                case Enum_RobotArmAxis.Size0:
                    return arm.GetVariableSize(0)?.ToHandleObject(arm);
                case Enum_RobotArmAxis.Size1:
                    return arm.GetVariableSize(1)?.ToHandleObject(arm);
                case Enum_RobotArmAxis.Size2:
                    return arm.GetVariableSize(2)?.ToHandleObject(arm);
                case Enum_RobotArmAxis.Size3:
                    return arm.GetVariableSize(3)?.ToHandleObject(arm);
                case Enum_RobotArmAxis.Size4:
                    return arm.GetVariableSize(4)?.ToHandleObject(arm);
                default:
                    return null;
                }
            }
        }
    }

}
