/*
 * Keeps a camera for a 3D canvas as an eye point, a see vector whose length is the distance to the
 * target (Target is eye + see) and a hair (up) vector, plus the projection settings. Every setter
 * and motion method changes these fields and then calls UpdateMatrix. UpdateMatrix rebuilds the
 * projection matrix for the current type, the view matrix, their product and its inverse, and then
 * calls the parent's UpdateCamera. In orthographic mode the motion methods first call
 * SetOrthoParamsWithEyeSee, so the view width and height follow the target distance and the
 * parent's actual size.
 */
using System;

using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Canvas._3D
{
    /// <summary>
    /// 相机
    /// </summary>
    public class GLCamera
    {
        #region 构造方法

        /// <summary>
        /// 摄像版构造方法
        /// </summary>
        /// <param name="_parent">父级画布</param>
        public GLCamera(GLCanvas3D _parent)
        {
            // 设置内部参数
            parent = _parent;
            // The defaults are a perspective camera, a 10 by 10 evaluation size, a near plane at 1
            // and a far plane at infinity, which UpdateMatrix handles with separate limit terms.
            type = CameraType.Perspective;
            width = 10;
            height = 10;
            nearplanedistance = 1;
            farplanedistance = float.PositiveInfinity;
            orthovirtualdistance = 10000;
            // With near at 1 this is 2·atan(tan 30°) = 60 degrees. The near distance scales the
            // tangent, so a different default near would change the angle.
            screenangle = (float)MathUtil.RadiansToDegrees(2 * Math.Atan(Math.Tan(MathUtil.DegreesToRadians(30)) * nearplanedistance));
            aspect = width / height;
            // The eye starts on +Z looking down −Z with +Y up, so the target starts at the origin.
            eye = new Point3F(0, 0, 1);
            see = new Vector3F(0, 0, -1);
            hair = new Vector3F(0, 1, 0);
            // UpdateMatrix also calls parent.UpdateCamera, so the parent is notified while this
            // constructor is still running.
            UpdateMatrix();
        }

        #endregion

        #region 内部参数

        /// <summary>
        /// 父级画布
        /// </summary>
        private GLCanvas3D parent;

        /// <summary>
        /// 评估长度
        /// </summary>
        private float width;

        /// <summary>
        /// 评估高度
        /// </summary>
        private float height;

        /// <summary>
        /// 视野角度
        /// </summary>
        private float screenangle;

        /// <summary>
        /// 横纵比
        /// </summary>
        private float aspect;

        /// <summary>
        /// 近裁剪面广度
        /// </summary>
        private float nearplanedistance;

        /// <summary>
        /// 远裁剪面广度
        /// </summary>
        private float farplanedistance;

        /// <summary>
        /// 正交相机虚拟距离
        /// </summary>
        private float orthovirtualdistance;

        /// <summary>
        /// 眼睛位置
        /// </summary>
        private Point3F eye;

        /// <summary>
        /// 视向
        /// </summary>
        private Vector3F see;

        /// <summary>
        /// 头发向
        /// </summary>
        private Vector3F hair;

        /// <summary>
        /// 投影矩阵
        /// </summary>
        private Matrix3F matrixp;

        /// <summary>
        /// 观察矩阵
        /// </summary>
        private Matrix3F matrixv;

        /// <summary>
        /// 总矩阵
        /// </summary>
        private Matrix3F matrixf;

        /// <summary>
        /// 逆矩阵
        /// </summary>
        private Matrix3F matrixfr;

        /// <summary>
        /// 相机类型
        /// </summary>
        private CameraType type;

        #endregion

        #region 内部方法

        /// <summary>
        /// 坐标旋转
        /// </summary>
        /// <param name="vx">横轴向量</param>
        /// <param name="vy">纵轴向量</param>
        /// <param name="sin">角度正弦</param>
        /// <param name="cos">角度余弦</param>
        /// <returns></returns>
        private static Vector3F CoordRotate(Vector3F vx, Vector3F vy, float sin, float cos)
        {
            // Returns vx·cos + vy·sin. When vx and vy are perpendicular unit vectors, this is vx
            // turned by the angle toward vy.
            return vx * cos + vy * sin;
        }

        #endregion

        #region 外部属性

        /// <summary>
        /// 父级画布
        /// </summary>
        public GLCanvas3D Parent { get => parent; }
        /// <summary>
        /// 评估长度
        /// </summary>
        public float Width { get => width; }
        /// <summary>
        /// 评估高度
        /// </summary>
        public float Height { get => height; }
        /// <summary>
        /// 视野角度
        /// </summary>
        public float ScreenAngle { get => screenangle; }
        /// <summary>
        /// 横纵比
        /// </summary>
        public float Aspect { get => aspect; }
        /// <summary>
        /// 近裁剪面广度
        /// </summary>
        public float NearPlaneDistance { get => nearplanedistance; }
        /// <summary>
        /// 远裁剪面广度
        /// </summary>
        public float FarPlaneDistance { get => farplanedistance; }
        /// <summary>
        /// 正交相机虚拟距离
        /// </summary>
        public float OrthoVirtualDistance { get => orthovirtualdistance; }
        /// <summary>
        /// 眼睛位置
        /// </summary>
        public Point3F Eye { get => eye; }
        /// <summary>
        /// 眼睛朝向
        /// </summary>
        public Vector3F See { get => see; }
        /// <summary>
        /// 头发朝向
        /// </summary>
        public Vector3F Hair { get => hair; }
        /// <summary>
        /// 目标
        /// </summary>
        public Point3F Target { get => eye + see; }
        /// <summary>
        /// 投影矩阵
        /// </summary>
        public Matrix3F MatrixP { get => matrixp; }
        /// <summary>
        /// 观察矩阵
        /// </summary>
        public Matrix3F MatrixV { get => matrixv; }
        /// <summary>
        /// 总矩阵
        /// </summary>
        public Matrix3F MatrixF { get => matrixf; }
        /// <summary>
        /// 逆矩阵
        /// </summary>
        public Matrix3F MatrixFR { get => matrixfr; }
        /// <summary>
        /// 相机类型
        /// </summary>
        public CameraType Type { get => type; set { type = value; UpdateMatrix(); } }

        #endregion

        #region 外部方法

        /// <summary>
        /// 设置远近平面距离
        /// </summary>
        /// <param name="_near">近裁剪面广度</param>
        /// <param name="_far">远裁剪面广度</param>
        public void SetPlaneDists(float _near, float _far)
        {
            // The two distances are stored without any check on their order or sign. An infinite
            // far value switches UpdateMatrix to its limit formulas.
            nearplanedistance = _near;
            farplanedistance = _far;
            UpdateMatrix();
        }

        /// <summary>
        /// 设置正交相机参数
        /// </summary>
        /// <param name="_width">评估长度</param>
        /// <param name="_height">评估高度</param>
        public void SetOrthoParams(float _width, float _height)
        {
            // Orthographic sizes are clamped to at least 1 and the aspect is recomputed from them.
            // SetOrthoParamsWithEyeSee overwrites all three when a motion method runs in
            // orthographic mode.
            width = Math.Max(1, _width);
            height = Math.Max(1, _height);
            aspect = width / height;
            UpdateMatrix();
        }

        /// <summary>
        /// 设置透视相机参数
        /// </summary>
        /// <param name="_screenangle">视野角度</param>
        /// <param name="_aspect">横纵比</param>
        public void SetPerspParams(float _screenangle, float _aspect)
        {
            // The angle is in degrees, because UpdateMatrix halves it and converts it to radians.
            // Both values are stored as given.
            screenangle = _screenangle;
            aspect = _aspect;
            UpdateMatrix();
        }

        /// <summary>
        /// 设置评估长宽
        /// </summary>
        /// <param name="_width">评估长度</param>
        /// <param name="_height">评估高度</param>
        public void SetEyeParams(float _width, float _height)
        {
            // Unlike SetOrthoParams, this clamps only to 0.00001 and leaves the aspect as it was,
            // so width and height can disagree with Aspect afterwards.
            width = Math.Max(0.00001F, _width);
            height = Math.Max(0.00001F, _height);
            UpdateMatrix();
        }

        /// <summary>
        /// 设置眼睛的位置等信息
        /// </summary>
        /// <param name="_eye">眼睛位置</param>
        /// <param name="_see">眼睛朝向</param>
        /// <param name="_hair">头发朝向</param>
        public void SetEyeSee(Point3F _eye, Vector3F _see, Vector3F _hair)
        {
            // 设置参数量
            eye = _eye;
            // The vectors are stored as given, and their lengths matter: the length of see is the
            // target distance, and the motion methods divide by the lengths of see and hair.
            see = _see;
            hair = _hair;

            // 设置平行四方体跨度信息
            if (Type == CameraType.Orthographic) SetOrthoParamsWithEyeSee();

            // 更新信息
            UpdateMatrix();
        }

        /// <summary>
        /// 设置正交相机参数——使用眼睛位置
        /// </summary>
        protected void SetOrthoParamsWithEyeSee()
        {
            // 测算参数配置
            float tana = (float)Math.Tan(MathUtil.DegreesToRadians(ScreenAngle / 2));
            // length is the frustum height at the target distance divided by the near distance:
            // 2·|see|·tan(angle/2)/near. With 60 degrees, near 1 and |see| 10, this gives about
            // 11.55.
            float length = see.Length * tana * 2 / nearplanedistance;
            // Reads the rendered size of the parent canvas, so this method depends on a non-null
            // parent.
            float widthlength = (float)parent.ActualWidth;
            float heightlength = (float)parent.ActualHeight;
            // The shorter canvas side gets length and the longer side is scaled by the canvas
            // ratio, so the orthographic box keeps the canvas shape. For an 800 by 600 canvas the
            // else branch gives height 11.55, width 15.4 and aspect 1.333.
            if (widthlength < heightlength)
            {
                // 正应配置
                width = length;
                height = length * heightlength / widthlength;
                aspect = width / height;
            }
            else
            {
                // 反向配置
                width = length * widthlength / heightlength;
                height = length;
                aspect = width / height;
            }
        }

        /// <summary>
        /// 状态被更改时更新视图矩阵
        /// </summary>
        public void UpdateMatrix()
        {
            // 投影矩阵参数
            {
                // 参数
                float l = FarPlaneDistance - NearPlaneDistance;

                // 状态
                switch (Type)
                {
                    // M34 = −1 with M44 = 0 puts −z into w for the perspective divide. A finite
                    // far plane maps z through −(f+n)/(f−n) and −2fn/(f−n). When far is infinite
                    // these tend to −1 and −2n, which is why that case is tested instead of
                    // dividing by l.
                    case CameraType.Perspective: // 透视相机
                        {
                            float tana = (float)Math.Tan(MathUtil.DegreesToRadians(ScreenAngle / 2));
                            matrixp = new Matrix3F();
                            // Dividing by the aspect makes the horizontal extent aspect times the
                            // vertical one. With the defaults (near 1, aspect 1, 60 degrees), M11
                            // = M22 ≈ 1.732.
                            matrixp.M11 = NearPlaneDistance / (Aspect * tana);
                            matrixp.M22 = NearPlaneDistance / tana;
                            matrixp.M33 = float.IsInfinity(FarPlaneDistance) ? -1 : -(FarPlaneDistance + NearPlaneDistance) / l;
                            matrixp.M44 = 0;
                            matrixp.M34 = -1;
                            matrixp.OffsetZ = float.IsInfinity(FarPlaneDistance) ? -2 * NearPlaneDistance : -2 * FarPlaneDistance * NearPlaneDistance / l;
                        }
                        break;
                    // x and y scale by 2/Width and 2/Height, so the view box maps to −1..1. An
                    // infinite far plane would make −2/l zero, so a tiny negative factor and an
                    // offset of −1 are used instead.
                    case CameraType.Orthographic: // 正交相机
                        {
                            matrixp = Matrix3F.Identity;
                            matrixp.M11 = 2f / Width;
                            matrixp.M22 = 2f / Height;
                            matrixp.M33 = float.IsInfinity(FarPlaneDistance) ? -0.00001F : -2F / l;
                            matrixp.OffsetZ = float.IsInfinity(FarPlaneDistance) ? -1 : -(FarPlaneDistance + NearPlaneDistance) / l;
                        }
                        break;
                }
            }
            // 观察矩阵参数
            {
                // 处理眼睛
                Point3F neye = eye;
                // The code works on copies, so the orthographic push-back below changes only the
                // view matrix and not the stored eye and see.
                Vector3F nsee = see;
                Vector3F nhair = hair;
                if (Type == CameraType.Orthographic)
                {
                    // 独立处理正交相机相对投影相机的被压缩问题
                    float len = nsee.Length;
                    // Lengthens see by orthovirtualdistance and steps the eye back by the same
                    // amount, which keeps eye + see, the target, in place. With |see| 5 the view
                    // eye sits 10005 units from the target. The orthographic scale does not depend
                    // on distance, so the picture size stays the same.
                    nsee *= (len + orthovirtualdistance) / len;
                    neye = eye + see - nsee;
                }

                // 参数
                Vector3F d = -nsee;
                // d points from the target back toward the eye. r comes from the cross product of
                // hair and d, so hair need not be exactly perpendicular to see, but it must not be
                // parallel to it.
                d.Normalize();
                Vector3F u = nhair;
                Vector3F r = Vector3F.CrossProduct(u, d); // 得到左手坐标系下的右向量
                r.Normalize();
                // u1 = d × r is the up vector made exactly perpendicular to d and r, so the three
                // axes are orthonormal even when hair is tilted.
                Vector3F u1 = Vector3F.CrossProduct(d, r); // 得到正确的上行界
                Vector3F t = (Vector3F)neye;

                // 状态
                float tx = -Vector3F.DotProduct(r, t);
                float ty = -Vector3F.DotProduct(u1, t);
                float tz = -Vector3F.DotProduct(d, t);
                // The axes go in the columns, and the eye's negated projections on them go in the
                // last row. A row vector times this matrix therefore gives eye-relative
                // coordinates along r, u1 and d.
                matrixv = new Matrix3F(r.X, u1.X, d.X, 0, r.Y, u1.Y, d.Y, 0, r.Z, u1.Z, d.Z, 0, tx, ty, tz, 1); // 手法则务必取负
            }
            // 总写
            {
                // matrixv * matrixp applies the view first and then the projection, matching the
                // row-vector order implied by the last-row translation.
                matrixf = matrixv * matrixp;
                // If the product is singular, matrixfr keeps whatever value it held before.
                if (matrixf.HasInverse)
                {
                    matrixfr = matrixf;
                    matrixfr.Invert();
                }
            }
            // 更新父级
            parent?.UpdateCamera();
        }

        /// <summary>
        /// 移动主眼睛
        /// </summary>
        /// <param name="move">移动的距离</param>
        public void Move(float move)
        {
            // Steps the eye by move units along see without changing see, so the target moves by
            // the same amount. A negative move goes backwards.
            eye += See * (move / See.Length);
            if (Type == CameraType.Orthographic) SetOrthoParamsWithEyeSee();
            UpdateMatrix();
        }

        /// <summary>
        /// 向注视点移动眼睛
        /// </summary>
        /// <param name="move">移动的距离</param>
        public void Move2Target(float move)
        {
            // 参数更新步骤
            move = Math.Min(move, see.Length - 0.1f); // 保证与注视点保持距离
            // The clamp above keeps at least 0.1 between the eye and the target. The eye moves
            // forward and see shrinks by the same vector, so the target stays fixed. With |see| 5
            // and move 10, move becomes 4.9 and see ends at length 0.1. A negative move backs away
            // and lengthens see.
            Vector3F dsee = see * (move / see.Length);
            eye += dsee;
            see -= dsee;
            if (Type == CameraType.Orthographic) SetOrthoParamsWithEyeSee();
            UpdateMatrix();
        }

        /// <summary>
        /// 向右方向平动视点
        /// </summary>
        /// <param name="move">向右平动的距离</param>
        public void MoveRight(float move)
        {
            // 计算眼睛参数
            Vector3F kuk = Vector3F.CrossProduct(hair, see);
            // kuk = hair × see equals −(hair × d) from UpdateMatrix, since d is −see. Subtracting
            // it therefore moves the eye along the view's right axis r. see is unchanged, so the
            // target slides along with the eye.
            eye -= kuk * (move / kuk.Length); // 为左手坐标系取负

            // 计算相机方面
            if (Type == CameraType.Orthographic) SetOrthoParamsWithEyeSee();
            UpdateMatrix();
        }

        /// <summary>
        /// 向上方向平动视点
        /// </summary>
        /// <param name="move">向上平动的距离</param>
        public void MoveUp(float move)
        {
            // 计算视点
            eye += hair * (move / hair.Length);

            // 计算相机方面
            if (Type == CameraType.Orthographic) SetOrthoParamsWithEyeSee();
            // hair is divided by its own length, so move is a true distance even if hair is not
            // unit length. The target moves together with the eye.
            UpdateMatrix();
        }

        /// <summary>
        /// 上下看动作
        /// </summary>
        /// <param name="angle">动作角度</param>
        public void HeadUp(float angle)
        {
            // 更改视点和头发
            angle = (float)(angle * Math.PI / 180);
            // The angle is taken in degrees and converted to radians for Sin and Cos.
            float sinA = (float)Math.Sin(angle);
            float cosA = (float)Math.Cos(angle);
            Vector3F ky = -see;
            float t = see.Length;
            ky.Normalize();
            // hair and see are both turned from their values before the call. see keeps its
            // length and the eye stays fixed, so the target moves.
            Vector3F h0 = hair * (1 / hair.Length);
            // hair tips away from the view direction while see tips toward the old hair. This
            // makes a positive angle look up. If hair and see start perpendicular, they stay
            // perpendicular afterwards.
            hair = hair * cosA + ky * sinA;
            hair.Normalize();
            see.Normalize();
            see = see * cosA + h0 * sinA;
            see.Normalize();
            // Restores the original target distance t, because see was normalized before being
            // combined with the unit hair.
            see *= t;

            // 相机处理
            if (Type == CameraType.Orthographic) SetOrthoParamsWithEyeSee();
            UpdateMatrix();
        }

        /// <summary>
        /// 左右看动作
        /// </summary>
        /// <param name="angle">动作角度</param>
        public void HeadRotate(float angle)
        {
            // 更改方向
            angle = (float)(angle * Math.PI / 180);
            float sinA = (float)Math.Sin(angle);
            float cosA = (float)Math.Cos(angle);
            // ky = hair × see is the opposite of the right axis that MoveRight uses. A positive
            // angle turns see toward ky about hair, while hair itself is unchanged.
            Vector3F ky = Vector3F.CrossProduct(hair, see);
            float t = see.Length;
            ky.Normalize();
            see.Normalize();
            see = see * cosA + ky * sinA;
            see.Normalize();
            // Only the direction of see changes. Its length t and the eye are kept, so the target
            // swings around the eye.
            see *= t;

            // 相机处理
            if (Type == CameraType.Orthographic) SetOrthoParamsWithEyeSee();
            UpdateMatrix();
        }

        /// <summary>
        /// 自旋看动作
        /// </summary>
        /// <param name="angle">自旋角度</param>
        public void HeadShoulder(float angle)
        {
            // 自旋处理
            angle = (float)(angle * Math.PI / 180);
            float sinA = (float)Math.Sin(angle);
            float cosA = (float)Math.Cos(angle);
            // Roll: hair turns toward ky about the view direction. see is untouched, so the eye
            // and the target stay where they are.
            Vector3F ky = Vector3F.CrossProduct(hair, see);
            ky.Normalize();
            hair = hair * cosA + ky * sinA;
            hair.Normalize();

            // 相机处理
            if (Type == CameraType.Orthographic) SetOrthoParamsWithEyeSee();
            UpdateMatrix();
        }

        /// <summary>
        /// 绕某轴旋转
        /// </summary>
        /// <param name="angle">旋转角度</param>
        /// <param name="axis">旋转轴</param>
        public void RotateAroundAxis(float angle, Vector3F axis)
        {
            // 设置座效果
            Matrix3F newt = Matrix3F.Identity; // 矩阵
            QuaternionF q = new QuaternionF(axis, angle); // 四元数
            Vector3F s = see;
            newt.Rotate(q);
            see *= newt;
            hair *= newt;
            // s is see before the turn and eye + s was the target. Setting the eye to the target
            // minus the new see keeps the target fixed and swings the eye around it about the
            // given axis.
            eye = eye + s - see;
            if (Type == CameraType.Orthographic) SetOrthoParamsWithEyeSee();

            // 更新相机矩阵
            UpdateMatrix();
        }

        /// <summary>
        /// 绕注视点旋转
        /// 一般用于转圈圈
        /// </summary>
        /// <param name="anglearound">绕圈圈角度</param>
        /// <param name="angle2hair">冲头发角度</param>
        public void RotateAroundTarget(float anglearound, float angle2hair)
        {
            // 设置座效果
            Matrix3F newt = Matrix3F.Identity; // 矩阵
            // aa = hair × see is computed before any rotation. It is then carried through the
            // first rotation (aa * newt), so the tilt is about the turned side axis rather than
            // the old one.
            Vector3F aa = Vector3F.CrossProduct(hair, see);
            // The first turn is about hair by anglearound, and the second tilts about the side
            // axis by −angle2hair. Both are accumulated into newt and applied once to see and
            // hair.
            QuaternionF q = new QuaternionF(hair, anglearound); // 四元数
            newt.Rotate(q);
            QuaternionF q2 = new QuaternionF(aa * newt, -angle2hair);
            newt.Rotate(q2);
            Vector3F s = see;
            see *= newt;
            hair *= newt;
            // As in RotateAroundAxis, the eye is placed at the old target minus the new see, so
            // the camera orbits the target instead of turning in place.
            eye = eye + s - see;
            if (Type == CameraType.Orthographic) SetOrthoParamsWithEyeSee();

            // 更新相机矩阵
            UpdateMatrix();
        }

        #endregion
    }
}
