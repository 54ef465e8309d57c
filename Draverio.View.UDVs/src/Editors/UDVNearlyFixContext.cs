using System.Windows;
using Draverio.Common.UDVs.Editors;
using Draverio.Common.UDVs.Objects;

namespace Draverio.View.UDVs.Editors
{
    /// <summary>
    /// 近乎自动 功能的上下文
    /// </summary>
    public class UDVNearlyFixContext
    {
        /// <summary>
        /// Any of these may be null, meaning no line was found for that coordinate and axis; Fix
        /// reads only the non-null ones.
        /// </summary>
        private UDVNearlyFixH h0, h1;
        private UDVNearlyFixV v0, v1;
        /// <summary>
        /// 创建 近乎自动上下文
        /// </summary>
        /// <param name="_h0">坐标0最近的水平线</param>
        /// <param name="_h1">坐标1最近的水平线</param>
        /// <param name="_v0">坐标0最近的垂直线</param>
        /// <param name="_v1">坐标1最近的垂直线</param>
        public UDVNearlyFixContext(
            UDVNearlyFixH _h0, UDVNearlyFixH _h1, 
            UDVNearlyFixV _v0, UDVNearlyFixV _v1)
        {
            this.h0 = _h0;
            this.h1 = _h1;
            this.v0 = _v0;
            this.v1 = _v1;
        }

        /// <summary>
        /// 坐标0最近的水平线
        /// </summary>
        public UDVNearlyFixH H0
        {
            get { return this.h0; }
        }
        /// <summary>
        /// 坐标1最近的水平线
        /// </summary>
        public UDVNearlyFixH H1
        {
            get { return this.h1; }
        }
        /// <summary>
        /// 坐标0最近的垂直线
        /// </summary>
        public UDVNearlyFixV V0
        {
            get { return this.v0; }
        }
        /// <summary>
        /// 坐标1最近的垂直线
        /// </summary>
        public UDVNearlyFixV V1
        {
            get { return this.v1; }
        }

        /// <summary>
        /// 利用近乎自动功能 修饰 区域位置
        /// </summary>
        /// <param name="oldrect">原本 区域</param>
        /// <param name="finalleft">区域的左端</param>
        /// <param name="finaltop">区域的上端</param>
        public void Fix(Rect oldrect,
            ref double finalleft, ref double finaltop)
        {
            // When both vertical candidates are null, finalleft keeps whatever value the caller
            // passed in.
            if (V0 != null)
            {
                if (V1 == null || V0.Dist < V1.Dist)
                {
                    finalleft = V0.X;
                }
                else
                {
                    finalleft = V1.X - oldrect.Width;
                }
            }
            else if (V1 != null)
            {
                finalleft = V1.X - oldrect.Width;
            }

            // The vertical axis follows the same rules as the horizontal one. If both are null,
            // finaltop is left unchanged.
            if (H0 != null)
            {
                if (H1 == null || H0.Dist < H1.Dist)
                {
                    finaltop = H0.Y;
                }
                else
                {
                    finaltop = H1.Y - oldrect.Height;
                }
            }
            else if (H1 != null)
            {
                finaltop = H1.Y - oldrect.Height;
            }
        }
    }

    /// <summary>
    /// 近乎自动确定的 水平线
    /// </summary>
    public class UDVNearlyFixH
    {
        /// <summary>
        /// Y is the line's position. Dist is only compared with the other candidate's Dist in Fix,
        /// so it must use the same scale for both lines.
        /// </summary>
        private double y;
        private double dist;
        /// <summary>
        /// 创建 近乎自动确定的 水平线
        /// </summary>
        /// <param name="_y">唯一坐标</param>
        /// <param name="_dist">数值距离</param>
        public UDVNearlyFixH(double _y, double _dist)
        {
            this.y = _y;
            this.dist = _dist;
        }

        /// <summary>
        /// 唯一坐标
        /// </summary>
        public double Y
        {
            get
            {
                return this.y;
            }
            set
            {
                this.y = value;
            }
        }

        /// <summary>
        /// 数值距离
        /// </summary>
        public double Dist
        {
            get
            {
                return this.dist;
            }
            set
            {
                this.dist = value;
            }
        }
    }
    /// <summary>
    /// 近乎自动确定的 垂直线
    /// </summary>
    public class UDVNearlyFixV
    {
        /// <summary>
        /// X is the line's position. Dist is compared only against the other vertical candidate.
        /// </summary>
        private double x;
        private double dist;
        /// <summary>
        /// 创建 近乎自动确定的 垂直线
        /// </summary>
        /// <param name="_x">唯一坐标</param>
        /// <param name="_dist">数值距离</param>
        public UDVNearlyFixV(double _x, double _dist)
        {
            this.x = _x;
            this.dist = _dist;
        }

        /// <summary>
        /// 唯一坐标
        /// </summary>
        public double X
        {
            get
            {
                return this.x;
            }
            set
            {
                this.x = value;
            }
        }

        /// <summary>
        /// 数值距离
        /// </summary>
        public double Dist
        {
            get
            {
                return this.dist;
            }
            set
            {
                this.dist = value;
            }
        }
    }
}
