/*
 * Samples an ellipse or elliptical arc, or a surface swept from one, and turns the samples into
 * vertex and index data for drawing. A ring point at angle a is center + LawerX·cos a + LawerY·sin
 * a, with a running over 0 to 360 degrees when closed or from start to end when open. In 3D each
 * ring is then swept through the second angle along LawerZ into Accuracy + 1 rows. Every property
 * setter stores its value, passes the property name to IvProp and rebuilds at once, while Circle2,
 * Arc2 and Square3 write the fields directly and rebuild once at the end.
 */
using Draverio.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Shapes
{
    public class GLArcPoints : GLDispersePoints
    {
        private Point3F center;
        /// <summary>
        /// LawerX and LawerY span the ring's plane: angle 0 lies at center + LawerX and 90 degrees
        /// at center + LawerY. They need not be orthogonal or of equal length, and any such pair
        /// still traces an ellipse.
        /// </summary>
        private Vector3F lawerx;
        private Vector3F lawery;
        /// <summary>
        /// Used only in 3D, where it sets the direction and distance each ring is moved as the
        /// sweep angle turns.
        /// </summary>
        private Vector3F lawerz;
        /// <summary>
        /// Degrees, read only while alpha_closed is false; a closed ring spans 0 to 360 whatever
        /// these hold.
        /// </summary>
        private float alpha_start;
        private float alpha_end;
        private bool alpha_closed;
        /// <summary>
        /// Same roles as the alpha fields but for the 3D sweep; an open sweep whose start equals
        /// its end yields a single ring instead of a grid.
        /// </summary>
        private float beta_start;
        private float beta_end;
        private bool beta_closed;

        public GLArcPoints()
            : base()
        {
            
        }
        /// <summary>
        /// 中心点
        /// </summary>
        public Point3F Center
        {
            get { return center; }
            set { _SetCenter(value); }
        }
        /// <summary>
        /// 基向量x
        /// </summary>
        public Vector3F LawerX
        {
            get { return lawerx; }
            set { _SetLawerX(value); }
        }
        /// <summary>
        /// 基向量y
        /// </summary>
        public Vector3F LawerY
        {
            get { return lawery; }
            set { _SetLawerY(value); }
        }
        /// <summary>
        /// 基向量z
        /// </summary>
        public Vector3F LawerZ
        {
            get { return lawerz; }
            set { _SetLawerZ(value); }
        }
        /// <summary>
        /// 水平起点（度数制）
        /// </summary>
        public float Alpha_Start
        {
            get { return alpha_start; }
            set { _Set_Alpha_Start(value); }
        }
        /// <summary>
        /// 水平终点（度数制）
        /// </summary>
        public float Alpha_End
        {
            get { return alpha_end; }
            set { _Set_Alpha_End(value); }
        }
        /// <summary>
        /// 水平是否为闭合图形
        /// </summary>
        public bool Alpha_Closed
        {
            get { return alpha_closed; }
            set { _Set_Alpha_Closed(value); }
        }
        /// <summary>
        /// 垂直起点（度数制）
        /// </summary>
        public float Beta_Start
        {
            get { return beta_start; }
            set { _Set_Beta_Start(value); }
        }
        /// <summary>
        /// 垂直终点（度数制）
        /// </summary>
        public float Beta_End
        {
            get { return beta_end; }
            set { _Set_Beta_End(value); }
        }
        /// <summary>
        /// 垂直是否为闭合图形
        /// </summary>
        public bool Beta_Closed
        {
            get { return beta_closed; }
            set { _Set_Beta_Closed(value); }
        }
        /// <summary>
        /// 设置中心点
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetCenter(Point3F value)
        {
            center = value;
            IvProp("Center");
            UpdateData();
        }
        /// <summary>
        /// 设置基向量x
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetLawerX(Vector3F value)
        {
            lawerx = value;
            IvProp("LawerX");
            UpdateData();
        }
        /// <summary>
        /// 设置基向量y
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetLawerY(Vector3F value)
        {
            lawery = value;
            IvProp("LawerY");
            UpdateData();
        }
        /// <summary>
        /// 设置基向量z
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetLawerZ(Vector3F value)
        {
            lawerz = value;
            IvProp("LawerZ");
            UpdateData();
        }
        /// <summary>
        /// 设置水平起点
        /// </summary>
        /// <param name="value">值</param>
        protected void _Set_Alpha_Start(float value)
        {
            alpha_start = value;
            IvProp("Alpha_Start");
            UpdateData();
        }
        /// <summary>
        /// 设置水平终点
        /// </summary>
        /// <param name="value">值</param>
        protected void _Set_Alpha_End(float value)
        {
            alpha_end = value;
            IvProp("Alpha_End");
            UpdateData();
        }
        /// <summary>
        /// 设置水平闭合性
        /// </summary>
        /// <param name="value">值</param>
        protected void _Set_Alpha_Closed(bool value)
        {
            alpha_closed = value;
            IvProp("Alpha_Closed");
            UpdateData();
        }
        /// <summary>
        /// 设置垂直起点
        /// </summary>
        /// <param name="value">值</param>
        protected void _Set_Beta_Start(float value)
        {
            beta_start = value;
            IvProp("Beta_Start");
            UpdateData();
        }
        /// <summary>
        /// 设置垂直终点
        /// </summary>
        /// <param name="value">值</param>
        protected void _Set_Beta_End(float value)
        {
            beta_end = value;
            IvProp("Beta_End");
            UpdateData();
        }
        /// <summary>
        /// 设置垂直闭合性
        /// </summary>
        /// <param name="value">值</param>
        protected void _Set_Beta_Closed(bool value)
        {
            beta_closed = value;
            IvProp("Beta_Closed");
            UpdateData();
        }

        /// <summary>
        /// Copies through Load, so the clone gets the base state plus every arc field; this Load
        /// override itself does not call UpdateData.
        /// </summary>
        public override GLPoints Clone()
        {
            GLArcPoints r = new GLArcPoints();
            r.Load(this);
            return r;
        }
        public override void Load(GLPoints _that)
        {
            base.Load(_that);
            // A source of another GLPoints type contributes only the base state; the arc fields
            // keep their current values.
            if (!(_that is GLArcPoints))
                return;
            GLArcPoints p = (GLArcPoints)_that;
            // Fields are assigned directly, bypassing the setters, so no IvProp call or rebuild
            // happens per field.
            center = p.center;
            lawerx = p.lawerx;
            lawery = p.lawery;
            lawerz = p.lawerz;
            alpha_start = p.alpha_start;
            alpha_end = p.alpha_end;
            alpha_closed = p.alpha_closed;
            beta_start = p.beta_start;
            beta_end = p.beta_end;
            beta_closed = p.beta_closed;
        }
        /// <summary>
        /// 生成二维圆形
        /// </summary>
        /// <param name="_center">中心</param>
        /// <param name="_radius">半径</param>
        /// <returns>成功或失败</returns>
        public bool Circle2(PointF _center, float _radius)
        {
            // Writes the fields directly, so there is one rebuild and no IvProp call; alpha_start
            // and alpha_end are left as they are but ignored because the ring is closed. Always
            // returns true.
            dimension = 2;
            center = new Point3F(_center.X, _center.Y, 0);
            // Equal, orthogonal axes of length _radius give a true circle in the XY plane at z =
            // 0.
            lawerx = new Vector3F(_radius, 0, 0);
            lawery = new Vector3F(0, _radius, 0);
            alpha_closed = true;
            UpdateData();
            return true;
        }
        /// <summary>
        /// 生成二维椭圆形
        /// </summary>
        /// <param name="_center">中心</param>
        /// <param name="_lawerx">基向量x</param>
        /// <param name="_lawery">基向量y</param>
        /// <returns>成功或失败</returns>
        public bool Circle2(PointF _center, VectorF _lawerx, VectorF _lawery)
        {
            // Same as the circle overload but with caller-given axes, which are flattened to z =
            // 0.
            dimension = 2;
            center = new Point3F(_center.X, _center.Y, 0);
            lawerx = new Vector3F(_lawerx.X, _lawerx.Y, 0);
            lawery = new Vector3F(_lawery.X, _lawery.Y, 0);
            alpha_closed = true;
            UpdateData();
            return true;
        }
        /// <summary>
        /// 生成二维圆弧
        /// </summary>
        /// <param name="_from">起点</param>
        /// <param name="_to">终点</param>
        /// <param name="_radius">半径</param>
        /// <param name="_clockwise">为true代表顺时针，为false代表逆时针</param>
        /// <param name="_large180">为true代表大于180度的圆弧，为false代表小于180度的圆弧</param>
        /// <returns>成功或失败</returns>
        public bool Arc2(PointF _from, PointF _to, float _radius, bool _clockwise, bool _large180)
        {
            // The centre of a radius-_radius circle through both points lies on the chord's
            // perpendicular bisector, at distance sqrt(r² − (chord/2)²) from the chord midpoint.
            VectorF _from_to = _to - _from;
            PointF _mid = _from + _from_to / 2.0f;
            VectorF _mid_to = _mid - _from;
            float _center_mid_length = _mid_to.Length;
            // Squared midpoint-to-centre distance; negative means the radius is shorter than half
            // the chord, so no circle fits and false is returned with the shape unchanged.
            float _center_to_length = _radius * _radius - _center_mid_length * _center_mid_length;
            if (_center_to_length < 0)
                return false;
            _center_to_length = (float)Math.Sqrt(_center_to_length);
            VectorF _center_mid_dire = _mid_to;
            // Turning the half-chord a quarter turn one way, (Y, −X), or the other, (−Y, X), picks
            // which of the two possible centres is used; flipping either clockwise or large180
            // moves the centre to the other side, and flipping both keeps it.
            if (_clockwise ^ _large180)
                _center_mid_dire = new VectorF(_center_mid_dire.Y, -_center_mid_dire.X);
            else
                _center_mid_dire = new VectorF(-_center_mid_dire.Y, +_center_mid_dire.X);
            _center_mid_dire = _center_mid_dire / _center_mid_dire.Length * _center_to_length;
            PointF _center = _mid + _center_mid_dire;

            VectorF _center_from = _from - _center;
            // lawerx points from the centre to _from, so angle 0 is the start point; lawery is
            // lawerx turned a quarter turn counterclockwise with the same length, so positive
            // angles run counterclockwise.
            VectorF _center_ofs = new VectorF(-_center_from.Y, _center_from.X);
            // Central angle of the shorter arc in degrees, since cos(alpha/2) = distance / radius.
            // Example: from (0,0) to (2,0) with radius 2 gives half chord 1, distance √3 and alpha
            // = 2·30 = 60, and counterclockwise-short puts the centre at (1, √3).
            float alpha = (float)(Math.Acos(_center_to_length / _radius) * 2.0f * 180 / Math.PI);
            center = new Point3F(_center.X, _center.Y, 0);
            lawerx = new Vector3F(_center_from.X, _center_from.Y, 0);
            lawery = new Vector3F(_center_ofs.X, _center_ofs.Y, 0);
            alpha_start = 0;
            alpha_closed = false;
            // The sign of alpha_end gives the direction and its size picks the arc: clockwise
            // short −alpha, clockwise long alpha − 360, counterclockwise long 360 − alpha,
            // counterclockwise short alpha. In the example the end is 60 and the 60-degree sample
            // lands on (2, 0).
            if (_clockwise)
            {
                if (_large180)
                    alpha_end = alpha - 360;
                else
                    alpha_end = -alpha;
            }
            else
            {
                if (_large180)
                    alpha_end = (360 - alpha);
                else
                    alpha_end = alpha;
            }

            UpdateData();
            return true;
        }
        /// <summary>
        /// 生成三维球体
        /// </summary>
        /// <param name="_center">中心</param>
        /// <param name="_radius">半径</param>
        /// <returns>成功或失败</returns>
        public bool Square3(Point3F _center, float _radius)
        {
            // Sphere of radius _radius: three equal axis-aligned vectors with both angles closed,
            // so ring and sweep each go a full 360 degrees.
            dimension = 3;
            center = _center;
            lawerx = new Vector3F(_radius, 0, 0);
            lawery = new Vector3F(0, _radius, 0);
            lawerz = new Vector3F(0, 0, _radius);
            alpha_closed = true;
            beta_closed = true;
            UpdateData();
            return true;
        }
        /// <summary>
        /// 生成三维椭球体
        /// </summary>
        /// <param name="_center">中心</param>
        /// <param name="_lawerx">基向量x</param>
        /// <param name="_lawery">基向量y</param>
        /// <param name="_lawerz">基向量z</param>
        /// <returns>成功或失败</returns>
        public bool Square3(Point3F _center, Vector3F _lawerx, Vector3F _lawery, Vector3F _lawerz)
        {
            // The three vectors are taken as given; start and end angles are left as they are,
            // since both closed flags are set.
            dimension = 3;
            center = _center;
            lawerx = _lawerx;
            lawery = _lawery;
            lawerz = _lawerz;
            alpha_closed = true;
            beta_closed = true;
            UpdateData();
            return true;
        }

        public override void UpdateData()
        {
            // While frozen nothing is rebuilt and base.UpdateData is not reached either.
            if (is_frozen)
                return;
            if (dimension == 2)
            {
                List<PointF> list = new List<PointF>();
                // Accuracy + 1 samples, so a closed ring's last sample sits at 360 degrees and
                // repeats the first. Example: Accuracy 4 closed gives 0, 90, 180, 270, 360; open
                // from 30 to 90 gives 30, 45, 60, 75, 90.
                for (int i = 0; i < Accuracy + 1; i++)
                {
                    double ang = 0;
                    if (alpha_closed)
                        ang = i * 360 / (double)Accuracy;
                    else
                        ang = alpha_start + (alpha_end - alpha_start) * i / (double)Accuracy;
                    ang *= Math.PI / 180;
                    double x = center.X + lawerx.X * Math.Cos(ang) + lawery.X * Math.Sin(ang);
                    double y = center.Y + lawerx.Y * Math.Cos(ang) + lawery.Y * Math.Sin(ang);
                    list.Add(new PointF((float)x, (float)y));
                }
                // Line draw codes take the samples as they are; the two triangle codes add the
                // centre as an extra vertex to fill the ring like a pie; any other code leaves
                // data as it was.
                switch (GL_DrawCode)
                {
                    case GL_API.GL_LINES:
                    case GL_API.GL_LINE_LOOP:
                    case GL_API.GL_LINE_STRIP:
                        {
                            SequenceManage(list);
                        }
                        break;
                    case GL_API.GL_TRIANGLES:
                        {
                            //构建索引数据
                            if (UsedIndicsData)
                            {
                                int _pos = 0;
                                int _index_pos = 0;
                                //申请空间
                                data.Count = (list.Count() + 1) * 2;
                                indicsdata.Count = (list.Count() - 1) * 3;

                                //构造数据
                                WriteData(ref _pos, new PointF(center.X, center.Y));
                                foreach (var i in list)
                                {
                                    WriteData(ref _pos, i);
                                }
                                for (int i = 0; i < list.Count() - 1; i++)
                                {
                                    // Each triangle is centre, sample i, sample i + 1, mapped into
                                    // the global index space by LocalIndexToGlobal.
                                    indicsdata[_index_pos++] = LocalIndexToGlobal(0);
                                    indicsdata[_index_pos++] = LocalIndexToGlobal((uint)(i + 1));
                                    indicsdata[_index_pos++] = LocalIndexToGlobal((uint)(i + 2));
                                }
                            }
                            else
                            {
                                int _pos = 0;
                                //构造数据
                                PointF center = new PointF(this.center.X, this.center.Y);
                                // Without indices each triangle stores its own three vertices,
                                // repeating the centre: (n − 1) triangles × 3 vertices × 2 floats.
                                data.Count = (list.Count() - 1) * 3 * 2;
                                for (int i = 0; i < list.Count() - 1; i++)
                                {
                                    PointF p = list[i];
                                    PointF p2 = list[i + 1];
                                    WriteData(ref _pos, center);
                                    WriteData(ref _pos, p);
                                    WriteData(ref _pos, p2);
                                }
                            }
                        }
                        break;
                    case GL_API.GL_TRIANGLE_FAN:
                        {
                            //构建索引数据
                            if (UsedIndicsData)
                            {
                                int _pos = 0;
                                int _index_pos = 0;
                                //申请空间
                                data.Count = (list.Count() + 1) * 2;
                                indicsdata.Count = (list.Count() + 1);

                                //构造数据
                                WriteData(ref _pos, new PointF(center.X, center.Y));
                                foreach (var i in list)
                                {
                                    WriteData(ref _pos, i);
                                }
                                indicsdata[_index_pos++] = LocalIndexToGlobal(0);
                                for (int i = 0; i < list.Count(); i++)
                                {
                                    indicsdata[_index_pos++] = LocalIndexToGlobal((uint)(i + 1));
                                }
                            }
                            else
                            {
                                int _pos = 0;
                                //构造数据
                                PointF center = new PointF(this.center.X, this.center.Y);
                                // Centre followed by every sample, which is already the vertex
                                // order a fan uses.
                                data.Count = (list.Count() + 1) * 2;
                                WriteData(ref _pos, center);
                                for (int i = 0; i < list.Count(); i++)
                                {
                                    PointF p = list[i];
                                    WriteData(ref _pos, p);
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (dimension == 3)
            {
                // list holds one ring; lists holds the swept grid, one copy of the ring per sweep
                // angle.
                List<Point3F> list = new List<Point3F>();
                List<Point3F> lists = new List<Point3F>();
                //生成一层
                for (int i = 0; i < Accuracy + 1; i++)
                {
                    double ang = 0;
                    if (alpha_closed)
                        ang = i * 360 / (double)Accuracy;
                    else
                        ang = alpha_start + (alpha_end - alpha_start) * i / (double)Accuracy;
                    ang *= Math.PI / 180;
                    double x = center.X + lawerx.X * Math.Cos(ang) + lawery.X * Math.Sin(ang);
                    double y = center.Y + lawerx.Y * Math.Cos(ang) + lawery.Y * Math.Sin(ang);
                    double z = center.Z + lawerx.Z * Math.Cos(ang) + lawery.Z * Math.Sin(ang);
                    list.Add(new Point3F((float)x, (float)y, (float)z));
                }
                //水平只生成一层
                if (beta_closed == false && beta_start == beta_end)
                {
                    SequenceManage(list);
                    base.UpdateData();
                    return;
                }
                //复制多层
                for (int i = 0; i < Accuracy + 1; i++)
                {
                    double ang = 0;
                    if (beta_closed)
                        ang = i * 360 / (double)Accuracy;
                    else
                        ang = beta_start + (beta_end - beta_start) * i / (double)Accuracy;
                    ang *= Math.PI / 180;
                    foreach (var p in list)
                    {
                        // Each ring point's offset from the centre is scaled by cos b and
                        // lawerz·sin b is added; for the sphere of radius r this puts the ring at
                        // radius r·cos b and height r·sin b.
                        double x = center.X + (p.X - center.X) * Math.Cos(ang) + lawerz.X * Math.Sin(ang);
                        double y = center.Y + (p.Y - center.Y) * Math.Cos(ang) + lawerz.Y * Math.Sin(ang);
                        double z = center.Z + (p.Z - center.Z) * Math.Cos(ang) + lawerz.Z * Math.Sin(ang);
                        lists.Add(new Point3F((float)x, (float)y, (float)z));
                    }
                }
                // Rows are one ring wide, and lists.Count / list.Count equals Accuracy + 1, the
                // number of sweep angles.
                MatrixManage(lists, list.Count(), lists.Count() / list.Count());
            }
            base.UpdateData();
        }
    }
}
