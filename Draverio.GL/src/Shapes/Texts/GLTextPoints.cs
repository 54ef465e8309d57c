/*
 * Turns a text string into flat 2D line data for drawing. GLTextDataLibInChar renders one
 * character through WPF FormattedText, using font settings read from a chain of parent objects:
 * size, stretch, weight, style and family. It walks the resulting geometry, stores each edge as a
 * pair of points, flattens curves through GLBezierPoints, and flips Y against the glyph height.
 * GLTextPoints fetches one such entry per character from the shared DataLib and places them left
 * to right by adding each character's width to an x offset. Every font or text setter raises a
 * property notification and rebuilds the data at once.
 */
using Draverio.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Shapes.Texts
{
    /// <summary>
    /// 字符的矢量库。
    /// </summary>
    public class GLTextDataLibInChar
    {
        /// <summary>
        /// 从 所属字号 初始化。
        /// </summary>
        /// <param name="_parent">所属字号。</param>
        /// <param name="_c">目标字符。</param>
        internal GLTextDataLibInChar(GLTextDataLibInFontSize _parent, char _c)
        {
            parent = _parent;
            c = _c;
            // Initialize reads both parent and c, so they must be assigned before this call.
            Initialize();
        }

        #region 属性

        /// <summary>
        /// 所属字号。
        /// </summary>
        public GLTextDataLibInFontSize Parent
        {
            get { return parent; }
        }
        private GLTextDataLibInFontSize parent;

        /// <summary>
        /// 字符。
        /// </summary>
        public char C
        {
            get { return c; }
        }
        private char c;

        /// <summary>
        /// 字符的宽度。
        /// </summary>
        public float Width
        {
            get { return width; }
        }
        private float width;

        /// <summary>
        /// 字符的高度。
        /// </summary>
        public float Height
        {
            get { return height; }
        }
        private float height;

        /// <summary>
        /// 矢量组。
        /// </summary>
        public List<PointF> Data
        {
            get { return data; }
        }
        List<PointF> data = new List<PointF>();

        #endregion

        #region 构建对象

        /// <summary>
        /// 初始化。
        /// </summary>
        protected void Initialize()
        {
            // Each level's Parent leads to the next one up the chain: size, stretch, weight,
            // style, family. The font settings for this character are collected from all five
            // levels.
            var ftsz = parent;
            var ftst = ftsz.Parent;
            var ftwt = ftst.Parent;
            var ftsl = ftwt.Parent;
            var ftfm = ftsl.Parent;
            double fontsize = ftsz.FontSize;
            // The stored integers are OpenType-scale values, converted by the WPF factory methods
            // into the structs that Typeface expects.
            FontStretch fontstretch = FontStretch.FromOpenTypeStretch(ftst.OpenStretch);
            FontWeight fontweight = FontWeight.FromOpenTypeWeight(ftwt.OpenWeight);
            FontStyle fontstyle = ftsl.FontStyle;
            Typeface typeface = new Typeface(new FontFamily(ftfm.FamilyName), fontstyle, fontweight, fontstretch);
            // The brush only affects painting, not outlines, so BuildGeometry returns the same
            // shape whatever brush is passed here.
            FormattedText format = new FormattedText(c.ToString(), System.Threading.Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, typeface, fontsize, System.Windows.Media.Brushes.Black);
            Geometry geo = format.BuildGeometry(new System.Windows.Point(0, 0));
            // A whitespace character such as a space has no outline, so its bounds are empty. For
            // such a character the advance width is used instead, so that following characters are
            // still shifted along.
            width = geo.Bounds.IsEmpty ? (float)format.WidthIncludingTrailingWhitespace : (float)geo.Bounds.Right;
            // Every later Build call flips Y as height minus Y. For that reason height has to be
            // set here, before Build(geo) runs.
            height = (float)geo.Bounds.Bottom;
            Build(geo);
        }

        /// <summary>
        /// 构建对象。
        /// </summary>
        /// <param name="geo">几何对象。</param>
        protected void Build(Geometry geo)
        {
            // Only groups and path geometries are expanded. Any other Geometry subclass adds no
            // points.
            if (geo is GeometryGroup)
            {
                foreach (var ch in ((GeometryGroup)geo).Children)
                    Build(ch);
            }
            else if (geo is PathGeometry)
            {
                foreach (var ch in ((PathGeometry)geo).Figures)
                    Build(ch);
            }
        }

        /// <summary>
        /// 构建对象。
        /// </summary>
        /// <param name="pf">路径图形。</param>
        protected void Build(PathFigure pf)
        {
            // p0 holds the current pen position. It is passed by ref so that each segment starts
            // where the previous one ended.
            var p0 = pf.StartPoint;
            foreach (var ch in pf.Segments)
                Build(ch, ref p0);
            // A closing edge back to the start is added only if the figure is closed and does not
            // already end at its start point.
            if (pf.IsClosed && p0 != pf.StartPoint)
            {
                Build(p0);
                Build(pf.StartPoint);
            }
        }

        /// <summary>
        /// 构建对象。
        /// </summary>
        /// <param name="ps">连续片。</param>
        protected void Build(PathSegment ps, ref Point p0)
        {
            // Each edge adds two points, so Data holds independent point pairs. For example, a
            // closed triangle A→B→C yields A,B,B,C,C,A, which is six points.
            if (ps is LineSegment)
            {
                var _ps = (LineSegment)ps;
                var p = _ps.Point;
                Build(p0);
                Build(p);
                p0 = p;
            }
            else if (ps is PolyLineSegment)
            {
                var _ps = (PolyLineSegment)ps;
                foreach (var p in _ps.Points)
                {
                    Build(p0);
                    Build(p);
                    p0 = p;
                }
            }
            else if (ps is BezierSegment)
            {
                var _ps = (BezierSegment)ps;
                // Control points go straight into GLBezierPoints without passing through
                // Build(Point). Their Y values are therefore flipped here by hand, with p0 as the
                // start point and Z set to 0.
                GLBezierPoints bz = new GLBezierPoints();
                bz.Accuracy = 8;
                bz.GL_DrawCode = 1;
                bz.UsedIndicsData = false;
                bz.ControlPoints.Add(new Point3F((float)p0.X, (float)(height - p0.Y), 0f));
                bz.ControlPoints.Add(new Point3F((float)_ps.Point1.X, (float)(height - _ps.Point1.Y), 0f));
                bz.ControlPoints.Add(new Point3F((float)_ps.Point2.X, (float)(height - _ps.Point2.Y), 0f));
                bz.ControlPoints.Add(new Point3F((float)_ps.Point3.X, (float)(height - _ps.Point3.Y), 0f));
                // UpdateData fills bz.Data with the sampled curve, which Build(GLPoints) then
                // copies.
                bz.UpdateData();
                Build(bz);
                // The pen position is kept in unflipped WPF coordinates, like every other p0
                // update.
                p0 = _ps.Point3;
            }
            else if (ps is QuadraticBezierSegment)
            {
                var _ps = (QuadraticBezierSegment)ps;
                GLBezierPoints bz = new GLBezierPoints();
                bz.Accuracy = 8;
                bz.GL_DrawCode = 1;
                bz.UsedIndicsData = false;
                bz.ControlPoints.Add(new Point3F((float)p0.X, (float)(height - p0.Y), 0f));
                bz.ControlPoints.Add(new Point3F((float)_ps.Point1.X, (float)(height - _ps.Point1.Y), 0f));
                bz.ControlPoints.Add(new Point3F((float)_ps.Point2.X, (float)(height - _ps.Point2.Y), 0f));
                bz.UpdateData();
                Build(bz);
                p0 = _ps.Point2;
            }
            else if (ps is PolyBezierSegment)
            {
                var _ps = (PolyBezierSegment)ps;
                // Points are consumed in groups of three, and an incomplete tail is skipped. With
                // Count 7, groups start at t=0 and t=3, and the loop stops at t=6.
                for (int t = 0; t + 2 < _ps.Points.Count; t += 3)
                {
                    GLBezierPoints bz = new GLBezierPoints();
                    bz.Accuracy = 8;
                    bz.GL_DrawCode = 1;
                    bz.UsedIndicsData = false;
                    bz.ControlPoints.Add(new Point3F((float)p0.X, (float)(height - p0.Y), 0f));
                    bz.ControlPoints.Add(new Point3F((float)_ps.Points[t].X, (float)(height - _ps.Points[t].Y), 0f));
                    bz.ControlPoints.Add(new Point3F((float)_ps.Points[t + 1].X, (float)(height - _ps.Points[t + 1].Y), 0f));
                    bz.ControlPoints.Add(new Point3F((float)_ps.Points[t + 2].X, (float)(height - _ps.Points[t + 2].Y), 0f));
                    bz.UpdateData();
                    Build(bz);
                    p0 = _ps.Points[t + 2];
                }
            }
            else if (ps is PolyQuadraticBezierSegment)
            {
                var _ps = (PolyQuadraticBezierSegment)ps;
                // Points are consumed in groups of two, and an incomplete tail is skipped. With
                // Count 5, groups start at t=0 and t=2, and the loop stops at t=4.
                for (int t = 0; t + 1 < _ps.Points.Count; t += 2)
                {
                    GLBezierPoints bz = new GLBezierPoints();
                    bz.Accuracy = 8;
                    bz.GL_DrawCode = 1;
                    bz.UsedIndicsData = false;
                    bz.ControlPoints.Add(new Point3F((float)p0.X, (float)(height - p0.Y), 0f));
                    bz.ControlPoints.Add(new Point3F((float)_ps.Points[t].X, (float)(height - _ps.Points[t].Y), 0f));
                    bz.ControlPoints.Add(new Point3F((float)_ps.Points[t + 1].X, (float)(height - _ps.Points[t + 1].Y), 0f));
                    bz.UpdateData();
                    Build(bz);
                    p0 = _ps.Points[t + 1];
                }
            }
        }

        /// <summary>
        /// 构建对象。
        /// </summary>
        /// <param name="p">二维点。</param>
        protected void Build(Point p)
        {
            // Point is a struct, so this flip changes only the local copy and leaves the caller's
            // p0 untouched. For example, with height 10, Y 2 becomes 8.
            p.Y = height - p.Y;
            data.Add(new PointF((float)p.X, (float)p.Y));
        }

        /// <summary>
        /// 构建对象。
        /// </summary>
        /// <param name="pt">二维点组。</param>
        protected void Build(GLPoints pt)
        {
            // pt.Data is read as interleaved X,Y values, two floats per point.
            for (int t = 0; t < pt.Data.Count; t += 2)
                data.Add(new PointF(pt.Data[t], pt.Data[t + 1]));
        }

        #endregion
    }
}
namespace Draverio.GL.Shapes.Texts
{
    /// <summary>
    /// 文本集合。
    /// </summary>
    public class GLTextPoints : GLDispersePoints
    {
        /// <summary>
        /// 无参数初始化。
        /// </summary>
        public GLTextPoints() : base() { }

        /// <summary>
        /// This static field is one instance shared by all GLTextPoints objects. Every UpdateData
        /// call asks it for character data.
        /// </summary>
        public static GLTextDataLib DataLib = new GLTextDataLib();

        #region 属性

        /// <summary>
        /// 字体族名。
        /// </summary>
        public string FontFamilyName
        {
            get { return fontfamilyname; }
            // Each setter rebuilds immediately, so changing several properties one after another
            // rebuilds the data once per change.
            set { fontfamilyname = value; IvProp("FontFamilyName"); UpdateData(); }
        }
        private string fontfamilyname = "Microsoft YaHei UI Light";

        /// <summary>
        /// 字体类别。
        /// </summary>
        public System.Windows.FontStyle FontStyle
        {
            get { return fontstyle; }
            set { fontstyle = value; IvProp("FontStyle"); UpdateData(); }
        }
        private System.Windows.FontStyle fontstyle = System.Windows.FontStyles.Normal;

        /// <summary>
        /// 字体粗细。
        /// </summary>
        public int FontOpenWeight
        {
            get { return fontopenweight; }
            set { fontopenweight = value; IvProp("FontOpenWeight"); UpdateData(); }
        }
        private int fontopenweight = 1;

        /// <summary>
        /// 字体宽度。
        /// </summary>
        public int FontOpenStretch
        {
            get { return fontopenstretch; }
            set { fontopenstretch = value; IvProp("FontOpenStretch"); UpdateData(); }
        }
        /// <summary>
        /// 5 is the normal width on the OpenType stretch scale that FromOpenTypeStretch takes.
        /// </summary>
        private int fontopenstretch = 5;

        /// <summary>
        /// 字号。
        /// </summary>
        public double FontSize
        {
            get { return fontsize; }
            set { fontsize = value; IvProp("FontSize"); UpdateData(); }
        }
        private double fontsize = 12;

        /// <summary>
        /// 字符。
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; IvProp("Text"); UpdateData(); }
        }
        private string text = string.Empty;

        #endregion

        #region 更新数据

        /// <summary>
        /// 更新数据。
        /// </summary>
        public override void UpdateData()
        {
            // A frozen object keeps its current Data unchanged.
            if (IsFrozen)
                return;
            // Only two-dimensional data is generated. In any other dimension, Data is left as it
            // was.
            if (Dimension == 2)
            {
                // The query is deferred. ToList runs it once, so the two loops below do not call
                // GetData twice for each character.
                var dts = from _c in text select DataLib.GetData(this, _c);
                var dtsl = dts.ToList();
                float xoffset = 0;
                int count = 0;
                int pos = 0;
                // The first pass sizes the buffer at two floats per point. For example, characters
                // with 12 and 20 points give a count of 64.
                foreach (var t in dtsl)
                    count += t.Data.Count() * 2;
                // Data is resized before filling because the loop writes by index.
                Data.Count = count;
                foreach (var t in dtsl)
                {
                    foreach (var xy in t.Data)
                    {
                        // Only X is shifted, by the widths of all earlier characters. Every
                        // character shares the same baseline Y.
                        Data[pos++] = xy.X + xoffset;
                        Data[pos++] = xy.Y;
                    }
                    // For example, with widths 7.2 and 6.8, the first character is placed at x
                    // offset 0 and the second at 7.2.
                    xoffset += t.Width;
                }
                if (UsedIndicsData)
                {
                    // There is one index per point, which is half the float count.
                    IndicsData.Count = count / 2;
                    for (int t = 0; t < IndicsData.Count; t++)
                        IndicsData[t] = LocalIndexToGlobal((uint)t);
                }
            }
        }

        #endregion

        #region 载入对象

        /// <summary>
        /// 复制对象。
        /// </summary>
        /// <returns>对象的复制品。</returns>
        public override GLPoints Clone()
        {
            // The copy gets all its state through Load, which also rebuilds its data.
            GLTextPoints pt = new GLTextPoints();
            pt.Load(this);
            return pt;
        }

        /// <summary>
        /// 载入对象。
        /// </summary>
        /// <param name="_that">另一个对象。</param>
        public override void Load(GLPoints _that)
        {
            // The base class copies the shared point state first. A source that is not a
            // GLTextPoints contributes only that shared state.
            base.Load(_that);
            if (!(_that is GLTextPoints))
                return;
            var _pt = (GLTextPoints)_that;
            // Fields are assigned directly rather than through the setters. This avoids one
            // rebuild per property, and the single UpdateData call below runs once all values are
            // in place.
            this.fontfamilyname = _pt.FontFamilyName;
            this.fontstyle = _pt.FontStyle;
            this.fontopenweight = _pt.FontOpenWeight;
            this.fontopenstretch = _pt.fontopenstretch;
            this.fontsize = _pt.FontSize;
            this.text = _pt.Text;
            UpdateData();
        }

        #endregion
    }
}
