namespace Draverio.View.GCode.Robots
{
    using System;
    using System.ComponentModel;
    using System.Windows.Media;

    using Draverio.Common.Maths.Geometries;
    using Draverio.GL;
    using Draverio.GL.Canvas._3D;
    using Draverio.GL.Spirits._3D;
    using Draverio.UDVs.Interfaces.Robots;
    using static Draverio.GL.GLFunc;

    /// <summary>
    /// 机器臂渲染对象。每个机器臂都有一个与之对应的 <see cref="RobotArm2GL"/>。
    /// The arm is drawn in its own frame, which the player sets as <see cref="GLSpirit3D.Transform"/>:
    /// GetSize(1) by GetSize(2) across, centred on the Z axis, and GetSize(0) long from 0 along Z.
    /// A cube is that box, a cylinder the cylinder in it, a ball the ellipsoid in it; all in the
    /// arm's Fill colour, and hidden while the arm is.
    /// </summary>
    public class RobotArm2GL : GLSpirit3D
    {
        /// <summary>
        /// 棱线画笔。
        /// </summary>
        public static PenF Pen_Edge = new PenF(1, Colors.Black);

        /// <summary>
        /// Points on the round cross sections.
        /// </summary>
        public const int Accuracy = 24;

        private IRobotArm arm;

        /// <summary>
        /// 构造该对象
        /// </summary>
        public RobotArm2GL(GLCanvas3D _parent, IRobotArm _arm) : base(_parent)
        {
            this.arm = _arm;
            this.IsHitTestVisible = false;
            this.IsVisible = this.arm.IsVisible;
            this.arm.PropertyChanged += this.OnArmPropertyChanged;
            this.arm.SizeChanged += this.OnArmSizeChanged;
        }

        /// <summary>
        /// 获取渲染的机器臂
        /// </summary>
        public IRobotArm Arm
        {
            get { return this.arm; }
        }

        /// <summary>
        /// 丢弃该对象
        /// </summary>
        public override void Dispose()
        {
            if (this.arm != null)
            {
                this.arm.PropertyChanged -= this.OnArmPropertyChanged;
                this.arm.SizeChanged -= this.OnArmSizeChanged;
            }
            this.arm = null;
            base.Dispose();
        }

        protected override void UpdatingOverride()
        {
        }

        protected override void DrawingOverride()
        {
            base.DrawingOverride();
            if (this.parent == null || this.arm == null) return;
            float sx = (float)this.arm.GetSize(0), sy = (float)this.arm.GetSize(1), sz = (float)this.arm.GetSize(2);
            Color color = (this.arm.Fill as SolidColorBrush)?.Color ?? Colors.Gray;

            Shader shader = this.parent.UniformColor3DShader;
            shader.Use();
            shader.SetVec4("color", 1, color.GetData());
            shader.SetVec4("mouseOverredColor", 1, color.GetData());
            glBegin(GL_TRIANGLES);
            if (this.arm.Shape == Enum_RobotArmShape.Ball)
                this.DrawBall(sx, sy, sz);
            else
                this.DrawPrism(this.GetSection(sy, sz), sx);
            glEnd();

            if (this.arm.Shape == Enum_RobotArmShape.Ball) return;
            // The edges: both end sections, and for a box its four long edges.
            PointF[] section = this.GetSection(sy, sz);
            shader = this.parent.LineShader;
            shader.Use();
            shader.SetPen(this.parent, Pen_Edge);
            glBegin(GL_LINES);
            for (int i = 0; i < section.Length; i++)
            {
                PointF p0 = section[i], p1 = section[(i + 1) % section.Length];
                glVertex3f(p0.X, p0.Y, 0); glVertex3f(p1.X, p1.Y, 0);
                glVertex3f(p0.X, p0.Y, sx); glVertex3f(p1.X, p1.Y, sx);
                if (section.Length == 4) { glVertex3f(p0.X, p0.Y, 0); glVertex3f(p0.X, p0.Y, sx); }
            }
            glEnd();
        }

        /// <summary>
        /// The cross section: the rectangle's corners, or points on the ellipse in it for a cylinder.
        /// </summary>
        private PointF[] GetSection(float sy, float sz)
        {
            if (this.arm.Shape != Enum_RobotArmShape.Cylinder)
            {
                return new PointF[] { new PointF(-sy / 2, -sz / 2), new PointF(sy / 2, -sz / 2), new PointF(sy / 2, sz / 2), new PointF(-sy / 2, sz / 2) };
            }
            PointF[] section = new PointF[Accuracy];
            for (int i = 0; i < Accuracy; i++)
            {
                double rad = 2 * Math.PI * i / Accuracy;
                section[i] = new PointF((float)(Math.Cos(rad) * sy / 2), (float)(Math.Sin(rad) * sz / 2));
            }
            return section;
        }

        /// <summary>
        /// The section swept from 0 to length along Z: its sides and both ends.
        /// </summary>
        private void DrawPrism(PointF[] section, float length)
        {
            for (int i = 0; i < section.Length; i++)
            {
                PointF p0 = section[i], p1 = section[(i + 1) % section.Length];
                glVertex3f(p0.X, p0.Y, 0); glVertex3f(p1.X, p1.Y, 0); glVertex3f(p1.X, p1.Y, length);
                glVertex3f(p0.X, p0.Y, 0); glVertex3f(p1.X, p1.Y, length); glVertex3f(p0.X, p0.Y, length);
                glVertex3f(0, 0, 0); glVertex3f(p1.X, p1.Y, 0); glVertex3f(p0.X, p0.Y, 0);
                glVertex3f(0, 0, length); glVertex3f(p0.X, p0.Y, length); glVertex3f(p1.X, p1.Y, length);
            }
        }

        /// <summary>
        /// The ellipsoid in the arm's box, in bands of latitude.
        /// </summary>
        private void DrawBall(float sx, float sy, float sz)
        {
            int bands = Accuracy / 2;
            for (int j = 0; j < bands; j++)
            {
                double a0 = Math.PI * j / bands, a1 = Math.PI * (j + 1) / bands;
                for (int i = 0; i < Accuracy; i++)
                {
                    double b0 = 2 * Math.PI * i / Accuracy, b1 = 2 * Math.PI * (i + 1) / Accuracy;
                    Point3F p00 = BallPoint(a0, b0, sx, sy, sz), p01 = BallPoint(a0, b1, sx, sy, sz);
                    Point3F p10 = BallPoint(a1, b0, sx, sy, sz), p11 = BallPoint(a1, b1, sx, sy, sz);
                    glVertex3f(p00.X, p00.Y, p00.Z); glVertex3f(p10.X, p10.Y, p10.Z); glVertex3f(p11.X, p11.Y, p11.Z);
                    glVertex3f(p00.X, p00.Y, p00.Z); glVertex3f(p11.X, p11.Y, p11.Z); glVertex3f(p01.X, p01.Y, p01.Z);
                }
            }
        }

        private static Point3F BallPoint(double latitude, double longitude, float sx, float sy, float sz)
        {
            return new Point3F(
                (float)(Math.Sin(latitude) * Math.Cos(longitude) * sy / 2),
                (float)(Math.Sin(latitude) * Math.Sin(longitude) * sz / 2),
                (float)((1 - Math.Cos(latitude)) * sx / 2));
        }

        private void OnArmPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisible")
                this.IsVisible = this.arm.IsVisible;
            this.parent?.RenderAsync();
        }

        private void OnArmSizeChanged(object sender, RobotArmSizeChangedEventArgs e)
        {
            this.parent?.RenderAsync();
        }
    }
}
