/*
 * Turns a string into a CAD shape made only of line data. A WPF FormattedText is built from the
 * current text, typeface and size, then outlined into geometry. The Build methods walk that
 * geometry down through figures and segments, appending flat float coordinates to the inherited
 * data list and one fragment per figure. The text, typeface and size setters store the new value,
 * refresh the FormattedText and rebuild, while Load, Clone and the XML reader only refresh the
 * FormattedText. The shape can be made from an SpdText entry, saved to and read from a Configs XML
 * element, and offers corner handles, table properties and boundary lines for editing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

using System.Windows;
using System.Windows.Media;


using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Maths.Geometries;

using Draverio.GL.Shapes;

using Draverio.Core.CAD.IO.Spds;
using Draverio.Core.CAD.Shapes.Commands;

using PointF = Draverio.Common.Maths.Geometries.PointF;
using RectF = Draverio.Common.Maths.Geometries.RectF;

namespace Draverio.Core.CAD.Shapes
{
    /// <summary>
    /// 文字<br/>
    /// 全部用线段的形式再现的
    /// </summary>
    public class CADText : CADPointMap, ICADText
    {
        /// <summary>
        /// Holds the laid-out string; its Text is the shape's text, and Build reads its outline,
        /// width and height from it. When it is null, Build does nothing.
        /// </summary>
        private FormattedText text;
        /// <summary>
        /// Can be null after the Typeface setter receives null; every FormattedText is then made
        /// with DefaultFontTypeface, while Save omits the Typeface element.
        /// </summary>
        private Typeface typeface;
        private float fontsize;

        /// <summary>デフォルトフォントTypeface</summary>
        public static readonly Typeface DefaultFontTypeface =
            new Typeface(new FontFamily("Arial"),
            FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
        
        /// <summary>デフォルトフォントサイズ</summary>
        public static readonly float DefaultFontSize = 20;

        #region Create
        /// <summary>スペドシートからCADTextを作成する</summary>
        /// <param name="info">スペドシートから送られてきた情報</param>
        /// <returns>作成した図形</returns>
        public static CADText CreateFromSpd(ISpdShapeInfo info)
        {
            // Starts from a default shape, so input that is not an SpdText returns the
            // constructor's default text shape unchanged.
            CADText cadtext = new CADText();

            // 送られてきた情報がテキストかどうか
            if (info is SpdText)
            {
                // テキストに変換
                SpdText spdText = (SpdText)info;
                
                // フォントファミリーを作成
                FontFamily ff = new FontFamily(spdText.FamilyName);
                
                // フォントスタイル
                FontStyle fontStyle = FontStyles.Normal;

                // フォントウエイト
                FontWeight fontWeight = FontWeight.FromOpenTypeWeight(spdText.OpenFontWeight);

                // フォントストレッチ
                FontStretch fontStretch = FontStretch.FromOpenTypeStretch(spdText.OpenFontStretch);

                // フォントスタイルの文字列より、該当するフォントスタイルに代入
                switch (spdText.FontStyle)
                {
                    // Only the exact strings Italic and Oblique change the style; any other value,
                    // including a different letter case, keeps Normal.
                    case "Italic":
                        fontStyle = FontStyles.Italic;
                        break;
                    case "Oblique":
                        fontStyle = FontStyles.Oblique;
                        break;
                    default:
                        break;
                }

                // フォントTypefaceを作成
                Typeface typeface = new Typeface(ff, fontStyle, fontWeight, fontStretch);

                // Weight and stretch above come from OpenType numbers; WPF throws for weights
                // outside 1–999 and stretches outside 1–9 before this point is reached.
                cadtext.typeface = typeface;
                cadtext.fontsize = spdText.FontSize;
                // フォーマットテキストを作成
                cadtext.text = new FormattedText(
                    spdText.Text, Thread.CurrentThread.CurrentCulture,
                    FlowDirection.LeftToRight, typeface ?? DefaultFontTypeface,
                    cadtext.fontsize, Brushes.Black);
                cadtext.Build();    // 描画点を作る
                // Assigned after Build because Build sets the boundary to the text's natural width
                // and height; the entry's rectangle goes through the Boundary property last, so it
                // is the one kept.
                cadtext.Boundary = spdText.Boundary;    // 範囲を上書きし直す
            }

            return cadtext;
        }
        #endregion

        #region Constructors

        /// <summary>生成する</summary>
        public CADText()
        {
            // The constructor leaves a complete shape: default typeface and size, the sample text
            // ABC, and a 1 by 1 boundary that Build compares against the measured size.
            typeface = DefaultFontTypeface;
            fontsize = DefaultFontSize;
            text = new FormattedText(
                "ABC", Thread.CurrentThread.CurrentCulture,
                FlowDirection.LeftToRight, typeface,
                fontsize, Brushes.Black);
            boundary = new RectF(0,0,1,1);
            Build();
        }

        #endregion

        #region ICADObject

        /// <summary>名前</summary>
        public override string Name
        {
            get { return Draverio.Common.Properties.Resources.MC_CAD_Text; }
        }

        /// <summary>XML用の名前</summary>
        public override string XName
        {
            get { return "Text"; }
        }

        #endregion

        #region データ

        /// <summary>
        /// Setting any of these three properties rebuilds the outline; only Text skips the work
        /// when the value is unchanged.
        /// </summary>
        public string Text
        {
            get { return text.Text; }
            set { _SetText(value); }
        }

        /// <summary>
        /// The getter returns the stored value, which can be null even though the FormattedText
        /// then uses DefaultFontTypeface.
        /// </summary>
        public Typeface Typeface
        {
            get { return typeface; }
            set { _SetTypeface(value); }
        }

        public float FontSize
        {
            get { return fontsize; }
            set { _SetFontSize(value); }
        }
        
        protected void _SetText(string value)
        {
            // Comparing with the current string means that assigning the same text raises no
            // IvProp0/IvProp1 calls and does no rebuild; the comparison is ordinal and
            // case-sensitive.
            if (text != null && text.Text.Equals(value)) return;
            // IvProp0 and IvProp1 are called with the property name before and after the
            // FormattedText is replaced, and Build runs only after both, so the outline is
            // regenerated last.
            IvProp0("Text");
            // A new FormattedText is needed because its string is read-only. Font and size can be
            // changed in place, which is how the other two setters handle them.
            text = new FormattedText(
                value, Thread.CurrentThread.CurrentCulture,
                FlowDirection.LeftToRight, typeface ?? DefaultFontTypeface,
                fontsize, Brushes.Black);
            IvProp1("Text");
            Build();
        }

        protected void _SetTypeface(Typeface value)
        {
            // There is no equality check here: every assignment raises the property calls and
            // rebuilds, even with the same typeface.
            IvProp0("Typeface");
            typeface = value;
            // The field keeps null if given, but the layout always gets a real typeface through
            // the default.
            text?.SetFontTypeface(value ?? DefaultFontTypeface);
            IvProp1("Typeface");
            Build();
        }

        protected void _SetFontSize(float value)
        {
            IvProp0("FontSize");
            fontsize = value;
            // SetFontSize applies the size to the whole string of the existing FormattedText, so
            // its text and typeface stay as they were.
            text?.SetFontSize(value);
            IvProp1("FontSize");
            Build();
        }
        #endregion

        #region

        /// <summary>複製する</summary>
        /// <returns>複製した図形</returns>
        public override ICADObject Clone()
        {
            // The new shape is built with the default text first; Load then overwrites its fields
            // from this shape.
            CADText that = new CADText();
            that.Load(this);
            return that;
        }

        /// <summary>読み込む</summary>
        /// <param name="that">読み込む対象の図形</param>
        public override void Load(ICADObject that)
        {
            // Base state is copied from every source; the text fields are copied only from another
            // CADText and otherwise keep their current values.
            base.Load(that);
            if (!(that is CADText)) return;

            CADText thatc = (CADText)that;
            // Only the FormattedText is recreated here; Build is not called, so this method does
            // not regenerate the outline points from the copied text.
            this.text = new FormattedText(
                thatc.Text, Thread.CurrentThread.CurrentCulture,
                FlowDirection.LeftToRight, thatc.Typeface ?? DefaultFontTypeface,
                thatc.FontSize, Brushes.Black);
            this.typeface = thatc.typeface;
            this.fontsize = thatc.fontsize;
        }

        /// <summary>XMLに書き込む</summary>
        public override void Save(XElement xe)
        {
            base.Save(xe);
            // All text settings go into one Configs child, and Load(XElement) reads the same
            // element names back.
            XElement configs = new XElement("Configs");
            xe.Add(configs);
            configs.Add(new XElement("Text",text?.Text??string.Empty));
            // XElement writes the float in XML number format, independent of the current culture,
            // which matches the invariant-culture parse in Load.
            configs.Add(new XElement("FontSize", fontsize));
            // With a null typeface no Typeface element is written, and reading the file back
            // leaves whatever typeface the loading shape already has.
            if (typeface!=null)
            {
                XElement XTypeface = new XElement("Typeface");
                string style = "Normal";
                // The style is stored as a word; any style other than Oblique or Italic is saved
                // as Normal.
                if (typeface.Style == FontStyles.Oblique) style = "Oblique";
                if (typeface.Style ==  FontStyles.Italic) style = "Italic";
                XTypeface.Add(new XElement("FontFamily", typeface.FontFamily.Source));
                XTypeface.Add(new XElement("FontStyle",style));
                // Weight and stretch are saved as OpenType integers, for example Bold as 700 and
                // Normal stretch as 5, so they round-trip through FromOpenTypeWeight and
                // FromOpenTypeStretch.
                XTypeface.Add(new XElement("FontWeight", typeface.Weight.ToOpenTypeWeight()));
                XTypeface.Add(new XElement("FontStretch", typeface.Stretch.ToOpenTypeStretch()));
                configs.Add(XTypeface);
            }
        }

        /// <summary>XMLから読み込む</summary>
        public override void Load(XElement xe)
        {
            base.Load(xe);

            XElement configs = xe.Element("Configs");
            // Without a Configs element the shape keeps its current text, typeface and size.
            if (configs == null) return;
            // Text becomes empty when no Text element is present, while FontSize and Typeface keep
            // their current values if their elements are missing.
            string txt = string.Empty;
            foreach(XElement child in configs.Elements())
            {
                switch (child.Name.LocalName)
                {
                    case "Text":
                        txt = child.Value;
                        break;
                    case "FontSize":
                        // Parsed with the invariant culture, so 12.5 reads correctly whatever the
                        // current culture; text that is not a number throws.
                        fontsize = float.Parse(child.Value, CultureInfo.InvariantCulture);
                        break;
                    case "Typeface":
                        // Each missing part of the Typeface element falls back to these defaults,
                        // not to the shape's current typeface. A Typeface element with only
                        // FontFamily therefore gives a Normal-style, normal-weight, normal-stretch
                        // face.
                        string family = "Arial";
                        string style = "Normal";
                        int weight = FontWeights.Normal.ToOpenTypeWeight();
                        int stretch = FontStretches.Normal.ToOpenTypeStretch();
                        FontStyle fs = FontStyles.Normal;
                        foreach (XElement elem in child.Elements())
                        {
                            switch (elem.Name.LocalName)
                            {
                                case "FontFamily":
                                    family = elem.Value;
                                    break;
                                case "FontStyle":
                                    style = elem.Value;
                                    break;
                                case "FontWeight":
                                    weight = int.Parse(elem.Value);
                                    break;
                                case "FontStretch":
                                    stretch = int.Parse(elem.Value);
                                    break;
                                default:
                                    break;
                            }
                        }
                        // A style word other than the three listed leaves fs as Normal.
                        switch (style)
                        {
                            case "Normal":
                                fs = FontStyles.Normal;
                                break;
                            case "Italic":
                                fs = FontStyles.Italic;
                                break;
                            case "Oblique":
                                fs = FontStyles.Oblique;
                                break;
                        }
                        // Weights outside 1–999 or stretches outside 1–9 make these conversions
                        // throw, and the load stops with that exception.
                        typeface = new Typeface(
                            new FontFamily(family), fs,
                            FontWeight.FromOpenTypeWeight(weight),
                            FontStretch.FromOpenTypeStretch(stretch));
                        break;
                    default:
                        break;
                }
            }
            // The FormattedText is rebuilt once after all children are read, so element order does
            // not matter. Build is not called here, so this method does not regenerate the point
            // data from the loaded text.
            text = new FormattedText(
                txt, Thread.CurrentThread.CurrentCulture,
                FlowDirection.LeftToRight, typeface ?? DefaultFontTypeface,
                fontsize, Brushes.Black);
        }
        #endregion

        #region Build
        /// <summary>設計図を作る</summary>
        public void Build()
        {
            // A null text leaves data, fragments and boundary untouched.
            if (text == null) return;
            RectF oldboundary = boundary;

            // The layout is outlined at the origin, so all glyph coordinates are relative to the
            // top-left of the text box, with Y growing downward as in WPF.
            PathGeometry geo = text.BuildGeometry(new System.Windows.Point(0, 0)).GetOutlinedPathGeometry();
            // The boundary is set to the natural size before any point is converted, because every
            // point is flipped with boundary.Height. Doing it later would flip the points against
            // the previous height instead of the text's own.
            boundary = new RectF(0, 0, (float)(text.Width), (float)(text.Height));
            // Both lists are cleared so that a rebuild replaces the outline rather than appending
            // to it.
            data.Clear();
            fragments.Clear();

            Build(geo);

            InvalidateDistCounter();

            // If the measured size equals the previous boundary, only IvDataChanged is called;
            // otherwise the previous rectangle is assigned back through the Boundary property
            // instead.
            if (boundary.Equals(oldboundary)) IvDataChanged();
            else Boundary = oldboundary;

            // Build(Point) appends X then Y, so data is a flat list of float pairs; the start
            // point is the first pair and the end point is the last pair. Text with no outline,
            // such as all spaces, leaves data empty and they keep their previous values.
            if (data.Count() >= 2)
            {
                this.StartPoint = new PointF(data[0], data[1]);
                this.EndPoint = new PointF(data[data.Count()-2], data[data.Count()-1]);
            }
        }
        /// <summary>設計図を作る</summary>
        /// <param name="geo"></param>
        protected void Build(Geometry geo)
        {
            // Groups are walked recursively and path geometries are split into figures; any other
            // geometry type adds nothing.
            if (geo is GeometryGroup)
            {
                GeometryGroup geogroup = (GeometryGroup)geo;
                foreach (Geometry ggeo in geogroup.Children) Build(ggeo);
            }
            else if  (geo is PathGeometry)
            {
                PathGeometry pgeo = (PathGeometry)geo;
                foreach (PathFigure pf in pgeo.Figures) Build(pf);
            }
        }

        /// <summary>設計図を作る</summary>
        protected void Build(PathFigure pf)
        {
            // Each figure becomes one fragment recording where its floats start in data and how
            // many it added. DataCount counts floats, not points, so a figure of two line segments
            // adds 8.
            CADPointFragment fragment = new CADPointFragment();
            Point p0 = pf.StartPoint;
            fragment.DataStart = data.Count();
            fragment.Flag = Enum_CADPointFragmentFlag.GL_DRAWCODE_LINE_STRIP;
            // The Closed flag is added to the line-strip flag for figures that WPF marks closed.
            if (pf.IsClosed) fragment.Flag |= Enum_CADPointFragmentFlag.Closed;
            // p0 carries the current pen position from segment to segment, starting at the
            // figure's start point, in unflipped WPF coordinates.
            foreach (PathSegment ps in pf.Segments) Build(ps,ref p0);
            fragment.DataCount = data.Count()-fragment.DataStart;
            fragments.Add(fragment);
        }

        /// <summary>設計図を作る</summary>
        protected void Build(PathSegment ps, ref Point p0)
        {
            // Each straight segment appends both of its ends, so shared corners are written twice.
            // With h the boundary height, a line from (0,0) to (4,0) followed by one to (4,3) adds
            // 0,h, 4,h, 4,h, 4,h-3.
            if (ps is LineSegment)
            {
                Point p1 = ((LineSegment)ps).Point;
                Build(p0);
                Build(p1);
                p0 = p1;
            }
            else if (ps is PolyLineSegment)
            {
                foreach (Point p1 in ((PolyLineSegment)ps).Points)
                {
                    Build(p0);
                    Build(p1);
                    p0 = p1;
                }
            }
            else if (ps is BezierSegment)
            {
                // Curves are handed to GLBezierPoints with the current point as first control
                // point. The control points are flipped here because they bypass Build(Point), and
                // the sampled floats in gbp.Data are appended as produced.
                BezierSegment bs = (BezierSegment)ps;
                GLBezierPoints gbp = new GLBezierPoints();
                gbp.Accuracy = 8;
                gbp.GL_DrawCode = 1;
                gbp.UsedIndicsData = false;
                gbp.ControlPoints.Add(new Point3F((float)p0.X, (float)(boundary.Height - p0.Y), 0));
                gbp.ControlPoints.Add(new Point3F((float)bs.Point1.X, (float)(boundary.Height - bs.Point1.Y), 0));
                gbp.ControlPoints.Add(new Point3F((float)bs.Point2.X, (float)(boundary.Height - bs.Point2.Y), 0));
                gbp.ControlPoints.Add(new Point3F((float)bs.Point3.X, (float)(boundary.Height - bs.Point3.Y), 0));
                gbp.UpdateData();
                for (int i = 0; i < gbp.Data.Count; i++) data.Add(gbp.Data[i]);
                // The pen moves to the curve's end point, kept unflipped like p0 elsewhere.
                p0 = bs.Point3;
            }
            else if (ps is QuadraticBezierSegment)
            {
                QuadraticBezierSegment qbs = (QuadraticBezierSegment)ps;
                GLBezierPoints gbp = new GLBezierPoints();
                gbp.Accuracy = 8;
                gbp.GL_DrawCode = 1;
                gbp.UsedIndicsData = false;
                gbp.ControlPoints.Add(new Point3F((float)p0.X, (float)(boundary.Height - p0.Y), 0));
                gbp.ControlPoints.Add(new Point3F((float)qbs.Point1.X, (float)(boundary.Height - qbs.Point1.Y), 0));
                gbp.ControlPoints.Add(new Point3F((float)qbs.Point2.X, (float)(boundary.Height - qbs.Point2.Y), 0));
                gbp.UpdateData();
                for (int i = 0; i < gbp.Data.Count; i++) data.Add(gbp.Data[i]);
                p0 = qbs.Point2;
            }
            else if (ps is PolyBezierSegment)
            {
                PolyBezierSegment pbs = (PolyBezierSegment)ps;
                // Points are taken in threes, each triple forming one cubic curve that starts at
                // the previous end. With 7 points, the curves use indices 0–2 and 3–5, and the
                // seventh point is skipped.
                for (int i = 0; i + 2 < pbs.Points.Count; i += 3)
                {
                    GLBezierPoints gbp = new GLBezierPoints();
                    gbp.Accuracy = 8;
                    gbp.GL_DrawCode = 1;
                    gbp.UsedIndicsData = false;
                    gbp.ControlPoints.Add(new Point3F((float)p0.X, (float)(boundary.Height - p0.Y), 0));
                    gbp.ControlPoints.Add(new Point3F((float)pbs.Points[i].X, (float)(boundary.Height - pbs.Points[i].Y), 0));
                    gbp.ControlPoints.Add(new Point3F((float)pbs.Points[i + 1].X, (float)(boundary.Height - pbs.Points[i + 1].Y), 0));
                    gbp.ControlPoints.Add(new Point3F((float)pbs.Points[i + 2].X, (float)(boundary.Height - pbs.Points[i + 2].Y), 0));
                    gbp.UpdateData();
                    for (int j = 0; j < gbp.Data.Count; j++) data.Add(gbp.Data[j]);
                    p0 = pbs.Points[i + 2];
                }
            }
            else if (ps is PolyQuadraticBezierSegment)
            {
                PolyQuadraticBezierSegment pqbs = (PolyQuadraticBezierSegment)ps;
                // Points are taken in pairs for quadratic curves, and an odd last point is
                // skipped, so 5 points give curves from indices 0–1 and 2–3.
                for (int i = 0; i + 1 < pqbs.Points.Count; i += 2)
                {
                    GLBezierPoints gbp = new GLBezierPoints();
                    gbp.Accuracy = 8;
                    gbp.GL_DrawCode = 1;
                    gbp.UsedIndicsData = false;
                    gbp.ControlPoints.Add(new Point3F((float)p0.X, (float)(boundary.Height - p0.Y), 0));
                    gbp.ControlPoints.Add(new Point3F((float)pqbs.Points[i].X, (float)(boundary.Height - pqbs.Points[i].Y), 0));
                    gbp.ControlPoints.Add(new Point3F((float)pqbs.Points[i + 1].X, (float)(boundary.Height - pqbs.Points[i + 1].Y), 0));
                    gbp.UpdateData();
                    for (int j = 0; j < gbp.Data.Count; j++) data.Add(gbp.Data[j]);
                    p0 = pqbs.Points[i + 1];
                }
            }
        }

        /// <summary>設計図を作る</summary>
        protected void Build(Point p)
        {
            // Point is a struct passed by value, so this flip changes only the copy and the
            // caller's p0 stays in WPF coordinates. For example, with height 23 a glyph point at Y
            // 5 is stored as 18, turning Y upward.
            p.Y = boundary.Height - p.Y;
            data.Add((float)p.X);
            data.Add((float)p.Y);
        }

        #endregion

        #region Mouse
        /// <summary>マウスで操作する際に、操作部分を作って返す</summary>
        public override IEnumerable<ICADMouseAction> GetMouseEnabledActions(ICAD cad)
        {
            // The top-left corner carries the POINT action and the other three corners the SIZE
            // action, each placed at the Boundary as it is when enumerated.
            yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.POINT), Boundary.TopLeft);
            yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.SIZE), Boundary.TopRight);
            yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.SIZE), Boundary.BottomLeft);
            yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.SIZE), Boundary.BottomRight);
        }
        #endregion

        #region Table
        public override IEnumerable<ICADChangeProperty> GetTableProperties(ICAD cad)
        {
            // Position, angle, scale, size and color appear in the property table; text, typeface
            // and font size are not among these entries.
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.POINT);
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.ANGLE);
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.SCALE);
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.SIZE);
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.COLOR);
        }
        #endregion

        public override IEnumerable<ICADObject> GetEditingAuxiliaries()
        {
            // Four lines tracing the edges of the current boundary, returned as editing helpers.
            yield return new CADLine() { StartPoint = Boundary.TopLeft, EndPoint = Boundary.TopRight };
            yield return new CADLine() { StartPoint = Boundary.BottomLeft, EndPoint = Boundary.BottomRight };
            yield return new CADLine() { StartPoint = Boundary.TopLeft, EndPoint = Boundary.BottomLeft };
            yield return new CADLine() { StartPoint = Boundary.TopRight, EndPoint = Boundary.BottomRight };
        }

    }
}
