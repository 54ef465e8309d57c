/*
 * Pairs a robot joint with the world matrix used to draw it. The robot media player creates one of
 * these for each joint it reaches in the robot's tree, writes Transform while walking that tree,
 * and reads it back for the view boundary and the pen-tip position.
 */
namespace Draverio.View.GCode.Robots
{
    using System;

    using System.Windows;
    using System.Windows.Media.Media3D;

    using Draverio.Common;
    using Draverio.GCode;
    using Draverio.GL.Spirits._3D;
    using Draverio.UDVs.Interfaces.Robots;

    /// <summary>
    /// 关节渲染对象。每个关节都有一个与之对应的 <see cref="RobotJoint2GL"/>。
    /// </summary>
    public class RobotJoint2GL : IDisposable
    {
        private IRobotJoint joint;
        /// <summary>
        /// Until it is set, this holds default(Matrix3D), which WPF treats as the identity matrix.
        /// </summary>
        private Matrix3D transform;

        /// <summary>
        /// 构造该对象
        /// </summary>
        /// <param name="_joint"></param>
        public RobotJoint2GL(IRobotJoint _joint)
        {
            this.joint = _joint;
        }
        
        #region IDisposable 成员
        
        /// <summary>
        /// 丢弃该对象
        /// </summary>
        public void Dispose()
        {
            this.joint = null;
        }
        
        #endregion
        #region 公开方法

        /// <summary>
        /// 获取渲染的关节
        /// </summary>
        public IRobotJoint Joint
        {
            get { return this.joint; }
        }

        /// <summary>
        /// 获取或设置用于渲染的矩阵
        /// </summary>
        public Matrix3D Transform
        {
            get { return this.transform; }
            set { this.transform = value; }
        }

        #endregion
    }
}
