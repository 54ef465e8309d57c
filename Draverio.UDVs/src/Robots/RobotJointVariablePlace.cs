/*
 * Describes one offset axis of a joint (X, Y or Z) with its limits, and turns it into a handle
 * that reads and writes that single coordinate of the joint's PlacedOfArm point.
 * RobotJointVariablePlace only stores the axis and the two limits. ToHandleObject binds it to a
 * joint, and the handle forwards the limits from the place and the value to and from the joint.
 */
using Draverio.Common;
using System.Windows.Media.Media3D;


namespace Draverio.UDVs.Robots
{
    using Interfaces.Robots;


    /// <summary>
    /// 机械臂可变部位
    /// 当前关节的偏移量
    /// 如果不能偏移X则对应这一边为0
    /// 如果不能偏移Y则对应这一边为0
    /// 如果不能偏移Z则对应这一边为0
    /// </summary>
    public class RobotJointVariablePlace : IRobotJointVariablePlace
    {

        /// <summary>
        /// 构造机械臂可变部位。
        /// </summary>
        /// <param name="_xyz">机械臂部位。</param>
        /// <param name="_mininum">机械臂部位限制的最小值。</param>
        /// <param name="_maxinum">机械臂部位限制的最大值。</param>
        public RobotJointVariablePlace(XYZ _xyz, double _mininum, double _maxinum)
        {
            // All three values are stored as given and never change afterwards; no ordering of
            // mininum and maxinum is checked here.
            xyz = _xyz;
            mininum = _mininum;
            maxinum = _maxinum;
        }



        /// <summary>
        /// 机械臂部位。
        /// </summary>
        public XYZ XYZ
        {
            get
            {
                return xyz;
            }
        }
        private XYZ xyz;


        /// <summary>
        /// 机械臂部位限制的最小值。
        /// </summary>
        public double Mininum
        {
            get
            {
                return mininum;
            }
        }
        private double mininum;


        /// <summary>
        /// 机械臂部位限制的最大值。
        /// </summary>
        public double Maxinum
        {
            get
            {
                return maxinum;
            }
        }
        private double maxinum;


        /// <summary>
        /// Nothing gives a place its own jog scale, so the joint value is the place itself.
        /// </summary>
        public double JogAddition
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Fixed at 1, just as JogAddition is fixed at 0; neither depends on the axis or the
        /// limits.
        /// </summary>
        public double JogMultiply
        {
            get
            {
                return 1;
            }
        }


        /// <summary>
        /// 转换为可操作对象。
        /// </summary>
        public IRobotJointVariablePlaceHandleObject ToHandleObject(IRobotJoint _joint)
        {
            // Each call builds a new handle, so two handles for the same joint and place are
            // distinct objects that act on the same joint state.
            return new RobotJointVariablePlaceaHandleObject(_joint, this);
        }
    }


    /// <summary>
    /// 机械臂可变部位操作对象
    /// </summary>
    public class RobotJointVariablePlaceaHandleObject : IRobotJointVariablePlaceHandleObject
    {

        /// <summary>
        /// 构造机械臂可变部位操作对象
        /// </summary>
        /// <param name="_joint">机械臂关节</param>
        /// <param name="_varplace">机械臂可变部位</param>
        public RobotJointVariablePlaceaHandleObject(IRobotJoint _joint, IRobotJointVariablePlace _varplace)
        {
            // The handle keeps references only and copies neither the limits nor the joint
            // position, so later changes to the joint show through Value.
            joint = _joint;
            varplace = _varplace;
        }



        /// <summary>
        /// 机械臂关节。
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
        /// 机械臂可变部位。
        /// </summary>
        public IRobotJointVariablePlace VarPlace
        {
            get
            {
                return varplace;
            }
        }
        private IRobotJointVariablePlace varplace;


        /// <summary>
        /// 机械臂部位限制的最小值。
        /// </summary>
        public double Mininum
        {
            // Read through to the place on every access.
            get
            {
                return varplace.Mininum;
            }
        }

        /// <summary>
        /// 机械臂部位限制的最大值。
        /// </summary>
        public double Maxinum
        {
            get
            {
                return varplace.Maxinum;
            }
        }


        /// <summary>
        /// 变化的值
        /// </summary>
        public double Value
        {
            get
            {
                // Picks the coordinate named by the place's XYZ from the joint's current
                // PlacedOfArm; an XYZ value other than X, Y or Z reads as 0.
                switch (varplace.XYZ)
                {
                case XYZ.X:
                    return Joint.PlacedOfArm.X;
                case XYZ.Y:
                    return Joint.PlacedOfArm.Y;
                case XYZ.Z:
                    return Joint.PlacedOfArm.Z;
                default:
                    return 0;
                }
            }
            set
            {
                // Point3D is a struct, so p is a copy, and changing p.X alone would leave the
                // joint untouched; that is why the whole point is assigned back at the end.
                Point3D p = joint.PlacedOfArm;
                switch (varplace.XYZ)
                {
                case XYZ.X:
                    p.X = value;
                    break;
                case XYZ.Y:
                    p.Y = value;
                    break;
                case XYZ.Z:
                    p.Z = value;
                    break;
                }
                // The write-back also happens when XYZ matched no case, and then the joint gets
                // its unchanged point. For example, with PlacedOfArm (1,2,3) and an X place,
                // setting Value to 5 stores (5,2,3); the value is stored as given, and the limits
                // are only exposed through Mininum and Maxinum.
                joint.PlacedOfArm = p;
            }
        }
    }
}
