/*
 * Builds the drawable geometry for a tree of IPouObj elements, lays it out, and answers hit tests
 * and location queries against it. Create works children first, so every child view already has a
 * size when the parent's constructor runs Reset. Reset then places each child by writing its rect
 * offset, calls TransformGeometry on it and adds its geometry to the parent's GeometryGroup. Every
 * view keeps points and zones local to its own top-left corner, with rect.X/Y as its offset inside
 * the parent. Hit, GetLocation and the line-area queries walk those parent links, and
 * GetAccessPathClip turns EnBool/EnoBool flags into highlight regions using sizes Reset stored.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Properties;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.LDs;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.UI;
using Draverio.Common.UI.Fonts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Draverio.View.CodeSys
{
    /// <summary>
    /// One view per IPouObj, linked back through the core's View property. Layout state changes
    /// only when Reset runs. While a parent lays itself out, it writes its children's rect offsets
    /// and transforms directly, so a child's X and Y always belong to the parent's layout.
    /// </summary>
    public class PouViewObject : IPouViewObject
    {
        /// <summary>
        /// The element this view draws. Reset returns at once when it is null, which leaves no
        /// geometry and an empty zone list.
        /// </summary>
        private IPouObj core;
        /// <summary>
        /// Geometry in this view's local coordinates. TransformGeometry sets its Transform to the
        /// rect offset, so the geometry appears at the right place once a parent adds it to its own
        /// group.
        /// </summary>
        private Geometry geo;
        /// <summary>
        /// X and Y are the offset inside the parent view and are written by the parent's Reset.
        /// Width and Height are written by this view's own Reset.
        /// </summary>
        private Rect rect;
        /// <summary>
        /// Point where the incoming wire attaches, relative to this view's top-left. Parents align
        /// these points on a shared wire height when they chain or stack elements.
        /// </summary>
        private Point inputpoint;
        /// <summary>
        /// Point where the outgoing wire leaves, also in local coordinates. The next element in a
        /// series is shifted so that its input point lands on this height.
        /// </summary>
        private Point outputpoint;
        /// <summary>
        /// Rectangles in local coordinates that Hit, GetLocation and the line-area queries search.
        /// Zones with no Obj only carry label text; Hit never returns them.
        /// </summary>
        private List<PouJudgeZone> judgezones;
        /// <summary>
        /// Column widths kept by Reset. A general unit stores five: EN expression, other inputs,
        /// box, other outputs, ENO expression. A fork stores two: the rail position and the widest
        /// later member. GetAccessPathClip reads these.
        /// </summary>
        private List<double> layoutwidths;
        /// <summary>
        /// Header row heights kept by Reset for a general unit: the BlockName row, then the Name
        /// row. A fork stores an empty list.
        /// </summary>
        private List<double> layoutheights;

        /// <summary>
        /// Returns null for a null object, and the existing view when the object already has one,
        /// so calling Create again does not redo the layout. Otherwise it first creates views for
        /// sequence members, unit members and an argument's Ex. Only then does it build this view,
        /// whose constructor runs Reset over children that already have sizes. The new view is
        /// stored on obj.View as well as returned.
        /// </summary>
        public static IPouViewObject Create(IPouObj obj)
        {
            if (obj == null)
            {
                return null;
            }
            // An existing view is returned unchanged. To pick up edits to the element, call Reset
            // on that view and then on each ancestor, so parents read the new sizes.
            if (obj.View != null)
            {
                return obj.View;
            }
            // Children are created before their parent because Reset reads child Rect sizes and
            // connection points. A member that already has a view keeps it as is, without a new
            // Reset.
            if (obj is IPouSequ)
            {
                IPouSequ sequ = (IPouSequ)obj;
                for (int i = 0; i < sequ.Count; ++i)
                {
                    IPouObj _obj = sequ[i];
                    if (_obj != null && _obj.View == null)
                    {
                        _obj.View = PouViewObject.Create(_obj);
                    }
                }
            }
            // A unit's members, including its arguments, get views the same way, so the unit's
            // Reset can measure its argument rows.
            if (obj is IPouUnit)
            {
                IPouUnit unit = (IPouUnit)obj;
                for (int i = 0; i < unit.Count; ++i)
                {
                    IPouObj _obj = unit[i];
                    if (_obj != null && _obj.View == null)
                    {
                        _obj.View = PouViewObject.Create(_obj);
                    }
                }
            }
            if (obj is IPouArg)
            {
                IPouArg arg = (IPouArg)obj;
                // Unlike the member loops, Ex.View is assigned even when a view is already
                // present; Create then simply hands back that same view.
                if (arg.Ex != null)
                {
                    arg.Ex.View = PouViewObject.Create(arg.Ex);
                }
            }
            // The assignment stores the view on the object and also returns it to the caller.
            return obj.View = new PouViewObject(obj);
        }

        /// <summary>
        /// Layout constants shared by every view and read on each Reset. Changing one affects only
        /// views that are reset afterwards. These two are the minimum unit width and the minimum
        /// row height.
        /// </summary>
        public static double LD_UnitMinWidth = 80;
        public static double LD_UnitMinHeight = 16;
        public static double LD_TextHorizontalMargin = 4;
        public static double LD_TextVerticalMargin = 0;
        public static double LD_TextMinWidth = 40;
        /// <summary>
        /// Width of the centre symbol of SET and R units, centred horizontally in the unit.
        /// </summary>
        public static double LD_UnitCenterWidth = 20;
        public static double LD_UnitLabelMinSpan = 16;
        /// <summary>
        /// Inset between a general unit's box column and the drawn box. The strip it leaves on each
        /// side holds the conversion markers and the JudgeConv zones.
        /// </summary>
        public static double LD_UnitRectMargin = 8;
        public static double LD_VerticalLineSpan = 16;
        public static double LD_BranchLogicSpan = 16;
        /// <summary>
        /// Thickness of the hit zones laid over wires: their height for horizontal wires, their
        /// width for vertical rails.
        /// </summary>
        public static double LD_LineJudgeThickness = 12;
        public static double LD_NetworkMinWidth = 600;
        public static double LD_BranchFromLineWidth = 32;
        /// <summary>
        /// Width of the plain wire drawn in place of an argument whose text is disabled.
        /// </summary>
        public static double LD_DisableTextReplaceLineWidth = 32;
        /// <summary>
        /// When true, an argument under a unit shows a value box next to its text; this switches
        /// Reset to a different argument layout.
        /// </summary>
        public static bool IsMonitorMode = false;
        /// <summary>
        /// Value margins used only by the monitor-mode argument layout.
        /// </summary>
        public static double LD_ValueHorizontalMargin = 2;
        public static double LD_ValueVerticalMargin = 1;

        /// <summary>
        /// Builds the view and lays it out at once. Child views must already exist for the layout
        /// to include them, which Create ensures.
        /// </summary>
        public PouViewObject(IPouObj _core)
        {
            this.core = _core;
            this.judgezones = new List<PouJudgeZone>();
            // When the core is null, judgezones stays the empty list created above and the
            // geometry stays null.
            this.Reset();
        }

        public IPouObj Core
        {
            get
            {
                return this.core ;
            }
        }

        public Geometry Geometry
        {
            get
            {
                return this.geo;
            }
        }

        /// <summary>
        /// Code outside this class positions a view through this setter, while parents inside the
        /// class write the rect field directly. Either way, TransformGeometry must run afterwards
        /// for the geometry to move.
        /// </summary>
        public Rect Rect
        {
            get
            {
                return this.rect;
            }
            set
            {
                this.rect = value;
            }
        }

        public Point InputPoint
        {
            get
            {
                return this.inputpoint;
            }
            set
            {
                this.inputpoint = value;
            }
        }

        public Point OutputPoint
        {
            get
            {
                return this.outputpoint;
            }
            set
            {
                this.outputpoint = value;
            }
        }

        /// <summary>
        /// Exposes the live list. Reset replaces it with a new list, so a reference held across a
        /// Reset goes stale.
        /// </summary>
        public IList<PouJudgeZone> JudgeZones
        {
            get
            {
                return this.judgezones;
            }
        }

        /// <summary>
        /// Builds left-to-right text in the resource culture, using the font's family, style,
        /// weight, stretch, size and foreground. It returns null for null text, and callers treat
        /// null as "no label" when they measure widths and heights.
        /// </summary>
        private FormattedText GetFormattedText(string text, FontUnit font)
        {
            if (text == null)
            {
                return null;
            }
            // A new Typeface is built from the font's parts, not reused, so each FormattedText
            // carries its own copy.
            Typeface typeface = new Typeface(font.Typeface.FontFamily, font.Typeface.Style, font.Typeface.Weight, font.Typeface.Stretch);
            return new FormattedText(
                text,
                Resources.Culture,
                FlowDirection.LeftToRight,
                typeface,
                font.FontSize,
                font.Foreground);
        }

        /// <summary>
        /// Makes one open figure per consecutive pair of points, so the segments are not joined to
        /// each other. Eight points give four segments. A trailing unpaired point is ignored, and
        /// no points give an empty PathGeometry.
        /// </summary>
        private Geometry DrawLinePairs(params Point[] args)
        {
            PathGeometry geo = new PathGeometry();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                Point p = args[i];
                Point p2 = args[i + 1];
                PathFigure fig = new PathFigure();
                fig.StartPoint = p;
                fig.Segments.Add(new LineSegment(p2, true));
                geo.Figures.Add(fig);
            }
            return geo;
        }

        private Geometry DrawInverse(Point p)
        {
            return new EllipseGeometry(new Rect(p.X - 3, p.Y - 3, 6, 6));
        }

        /// <summary>
        /// Closed triangle used for the P conversion. Its vertical edge is 3 to the left of p, from
        /// 5 above to 5 below, and its tip is 3 to the right of p, on p's row.
        /// </summary>
        private Geometry DrawRising(Point p)
        {
            PathGeometry geo = new PathGeometry();
            PathFigure fig = new PathFigure();
            fig.StartPoint = new Point(p.X - 3, p.Y - 5);
            fig.IsClosed = true;
            fig.Segments.Add(new LineSegment(new Point(p.X - 3, p.Y + 5), true));
            fig.Segments.Add(new LineSegment(new Point(p.X + 3, p.Y), true));
            geo.Figures.Add(fig);
            return geo;
        }

        /// <summary>
        /// Mirror image of DrawRising, with the tip on the left, used for the N conversion.
        /// </summary>
        private Geometry DrawFalling(Point p)
        {
            PathGeometry geo = new PathGeometry();
            PathFigure fig = new PathFigure();
            fig.StartPoint = new Point(p.X + 3, p.Y - 5);
            fig.IsClosed = true;
            fig.Segments.Add(new LineSegment(new Point(p.X + 3, p.Y + 5), true));
            fig.Segments.Add(new LineSegment(new Point(p.X - 3, p.Y), true));
            geo.Figures.Add(fig);
            return geo;
        }

        /// <summary>
        /// Rebuilds geometry, size, connection points and judge zones from the core's current
        /// state. The branch is chosen by the core's runtime type, and for sequences by E. It reads
        /// the sizes of child views, so those must be current first, and it writes each child's
        /// offset and transform. Most branches change only Width and Height and keep the offset the
        /// parent set. The argument branches replace the whole rect.
        /// </summary>
        public void Reset()
        {
            if (core == null)
            {
                return;
            }
            // Zones are always rebuilt from scratch, so stale zones from a previous layout cannot
            // survive.
            this.judgezones = new List<PouJudgeZone>();
            // An empty element is a plain wire, 80 wide and 32 high with the default constants.
            // The wire sits at three quarters of the height, y = 24; the group holds only that
            // wire and no zones.
            if (core is IPouEmpty)
            {
                IPouEmpty empty = (IPouEmpty)core;
                GeometryGroup ggeo = new GeometryGroup();
                this.geo = ggeo;
                rect.Width = LD_UnitMinWidth;
                rect.Height = LD_UnitMinHeight * 2;
                this.inputpoint.X = 0;
                this.inputpoint.Y = this.rect.Height * 0.75;
                this.outputpoint.X = LD_UnitMinWidth;
                this.outputpoint.Y = this.rect.Height * 0.75;
                ggeo.Children.Add(this.DrawLinePairs(this.inputpoint, this.outputpoint));
            }
            else if (core is IPouUnit)
            {
                // A unit takes one of two layouts: a stacked symbol for SET and R logic, or a box
                // with argument rows for every other logic.
                IPouUnit unit = (IPouUnit)core;
                FontUnit font = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Normal];
                double geo_x = 0, geo_y = 0, geo_w = LD_UnitMinWidth, geo_h = LD_UnitMinHeight;
                GeometryGroup ggeo = new GeometryGroup();
                // SET and R units stack three rows: member 0 on top, then the centre symbol row,
                // then member 1 below. All three share the widest width.
                if (unit.LDBaseLogic.E == Enum_LDBaseLogic.SET || unit.LDBaseLogic.E == Enum_LDBaseLogic.R)
                {
                    // The shared width is the largest of LD_UnitMinWidth and every member view's
                    // width, so the labels above and below line up with the symbol row.
                    for (int i = 0; i < unit.Count; ++i)
                    {
                        var itemview = unit[i]?.View as PouViewObject;
                        if (itemview != null)
                        {
                            geo_w = Math.Max(geo_w, itemview.Rect.Width);
                        }
                    }
                    // Member 0 is placed at the top left and stretched to the shared width. It is
                    // moved with TransformGeometry and its text zones are refitted with centred
                    // alignment. Without a view, the top row still reserves LD_UnitMinHeight.
                    if (unit[0]?.View != null)
                    {
                        PouViewObject view = (PouViewObject)unit[0]?.View;
                        view.rect.X = geo_x;
                        view.rect.Y = geo_y;
                        view.rect.Width = geo_w;
                        view.TransformGeometry();
                        view.FillJudge(TextAlignment.Center);
                        geo_y += view.Rect.Height;
                    }
                    else
                    {
                        geo_y += LD_UnitMinHeight;
                    }
                    // Worked example with the defaults and a 16-high top label: geo_y = 16, so the
                    // wire height cy = 24, the centre cx = 40, and the symbol spans cl = 30 to cr
                    // = 50.
                    geo_h = LD_UnitMinHeight;
                    double geo_cy = geo_y + geo_h * 0.5;
                    double geo_cx = geo_x + geo_w * 0.5;
                    double geo_cl = geo_cx - LD_UnitCenterWidth * 0.5;
                    double geo_cr = geo_cx + LD_UnitCenterWidth * 0.5;
                    this.inputpoint = new Point(geo_x, geo_cy);
                    this.outputpoint = new Point(geo_x + geo_w, geo_cy);
                    // R logic draws a wire from the left edge to cl, vertical bars at cl and cr
                    // across the symbol row, and a wire from cr to the right edge. Each of the two
                    // wire pieces gets a hit zone owned by the unit.
                    if (unit.LDBaseLogic.E == Enum_LDBaseLogic.R)
                    {
                        ggeo.Children.Add(this.DrawLinePairs(
                            new Point(geo_x, geo_cy),
                            new Point(geo_cl, geo_cy),
                            new Point(geo_cl, geo_y),
                            new Point(geo_cl, geo_y + geo_h),
                            new Point(geo_cr, geo_y),
                            new Point(geo_cr, geo_y + geo_h),
                            new Point(geo_cr, geo_cy),
                            new Point(geo_x + geo_w, geo_cy)));
                        // The LeftLine zone runs from the left edge to cl, LD_LineJudgeThickness
                        // tall and centred on the wire. The RightLine zone below mirrors it from
                        // cr to the right edge.
                        PouJudgeZone pouJudge1 = new PouJudgeZone(this);
                        pouJudge1.Rect = new Rect(geo_x, geo_cy - LD_LineJudgeThickness / 2, geo_cl - geo_x, LD_LineJudgeThickness);
                        pouJudge1.E = Enum_PouJudgeZone.LeftLine;
                        pouJudge1.Obj = unit;
                        this.judgezones.Add(pouJudge1);
                        pouJudge1 = new PouJudgeZone(this);
                        pouJudge1.Rect = new Rect(geo_cr, geo_cy - LD_LineJudgeThickness / 2, geo_x + geo_w - geo_cr, LD_LineJudgeThickness);
                        pouJudge1.E = Enum_PouJudgeZone.RightLine;
                        pouJudge1.Obj = unit;
                        this.judgezones.Add(pouJudge1);
                    }
                    else
                    {
                        // SET logic draws only the left wire and two arcs between the top and
                        // bottom of the symbol row, near cl and cr. It makes no right wire and no
                        // RightLine zone.
                        ggeo.Children.Add(this.DrawLinePairs(
                            new Point(geo_x, geo_cy),
                            new Point(geo_cl, geo_cy)));
                        PathGeometry _geo = new PathGeometry();
                        PathFigure fig;
                        fig = new PathFigure();
                        // Both arc ends are moved inward from cl and cr by the same fixed fraction
                        // of LD_UnitCenterWidth, so the arcs stay inside the centre box.
                        fig.StartPoint = new Point(geo_cl + LD_UnitCenterWidth * Math.Sin(38) / 4, geo_y);
                        fig.Segments.Add(new ArcSegment(new Point(geo_cl + LD_UnitCenterWidth * Math.Sin(38) / 4, geo_y + geo_h), new Size(LD_UnitCenterWidth * 1.5, LD_UnitCenterWidth), 0, false, SweepDirection.Counterclockwise, true));
                        _geo.Figures.Add(fig);
                        fig = new PathFigure();
                        fig.StartPoint = new Point(geo_cr - LD_UnitCenterWidth * Math.Sin(38) / 4, geo_y);
                        fig.Segments.Add(new ArcSegment(new Point(geo_cr - LD_UnitCenterWidth * Math.Sin(38) / 4, geo_y + geo_h), new Size(LD_UnitCenterWidth * 1.5, LD_UnitCenterWidth), 0, false, SweepDirection.Clockwise, true));
                        _geo.Figures.Add(fig);
                        ggeo.Children.Add(_geo);
                        PouJudgeZone pouJudge1 = new PouJudgeZone(this);
                        pouJudge1.Rect = new Rect(geo_x, geo_cy - LD_LineJudgeThickness / 2, geo_cl - geo_x, LD_LineJudgeThickness);
                        pouJudge1.E = Enum_PouJudgeZone.LeftLine;
                        pouJudge1.Obj = unit;
                        this.judgezones.Add(pouJudge1);
                    }
                    // The Center zone covers the symbol box plus 2 on every side and carries a
                    // one-character label chosen by the attribute. An attribute that matches no
                    // case leaves the zone without text.
                    var pouJudge = new PouJudgeZone(this);
                    string patext = string.Empty;
                    switch (unit.LDBaseLogic.Attributes)
                    {
                        case Enum_LDBaseLogicAttributes.N:
                            patext = "P";
                            break;
                        case Enum_LDBaseLogicAttributes.F:
                            patext = "N";
                            break;
                        case Enum_LDBaseLogicAttributes.S:
                            patext = "S";
                            break;
                        case Enum_LDBaseLogicAttributes.R:
                            patext = "R";
                            break;
                        case Enum_LDBaseLogicAttributes.I:
                            patext = "/";
                            break;
                        default:
                            break;
                    }
                    // Text width is capped at the zone width and centred, so the letter sits
                    // inside the symbol.
                    if(!string.IsNullOrEmpty(patext))
                    {
                        pouJudge.Text = this.GetFormattedText(patext, font);
                        pouJudge.Text.MaxTextWidth = geo_cr - geo_cl + 4;
                        pouJudge.Text.TextAlignment = TextAlignment.Center;
                    }
                    pouJudge.Rect = new Rect(geo_cl - 2, geo_y - 2, geo_cr - geo_cl + 4, geo_h + 4);
                    pouJudge.Obj = core;
                    pouJudge.E = Enum_PouJudgeZone.Center;
                    this.judgezones.Add(pouJudge);
                    // geo_y moves past the symbol row. Member 1 then goes below it with the same
                    // treatment as member 0, and the view's height is the sum of all three rows.
                    geo_y += geo_h;
                    if (unit[1]?.View != null)
                    {
                        PouViewObject view = (PouViewObject)unit[1]?.View;
                        view.rect.X = geo_x;
                        view.rect.Y = geo_y;
                        view.rect.Width = geo_w;
                        view.TransformGeometry();
                        view.FillJudge(TextAlignment.Center);
                        geo_y += view.Rect.Height;
                    }
                    else
                    {
                        geo_y += LD_UnitMinHeight;
                    }
                    // Returns here: the general box layout below applies only to the other logics,
                    // and this path stores no layout lists.
                    this.geo = ggeo;
                    this.rect.Width = geo_w;
                    this.rect.Height = geo_y;
                    return;
                }
                // General unit: a box with the BlockName above a Name heading, input arguments
                // down the left side and output arguments down the right.
                string opt_txt = null;
                string pt_txt = null;
                List<IPouArg> inputs = new List<IPouArg>();
                List<IPouArg> outputs = new List<IPouArg>();
                opt_txt = unit.Name;
                pt_txt = unit.BlockName;
                // An argument flagged both as output and as input is treated as an output. Members
                // that are not IPouArg are left out of the rows.
                for (int i = 0; i < unit.Count; ++i)
                {
                    if (unit[i] is IPouArg)
                    {
                        IPouArg arg = (IPouArg)unit[i];
                        if (arg.IsOutput)
                        {
                            outputs.Add(arg);
                        }
                        else if (arg.IsInput)
                        {
                            inputs.Add(arg);
                        }
                    }
                }
                // Column widths by index: 0 for EN-connected input expressions, 1 for other
                // inputs, 2 for the box, 3 for other outputs, 4 for ENO-connected output
                // expressions. This local array shadows the field until it is stored at the end.
                double[] layoutwidths = new double[5];
                List<double> layoutheights = new List<double>();
                List<double> input_heights = new List<double>();
                List<double> output_heights = new List<double>();
                // Names that are null or empty produce no text, which also makes their header row
                // zero high.
                FormattedText opt_text = string.IsNullOrEmpty(opt_txt) ? null : this.GetFormattedText(opt_txt, font);
                FormattedText pt_text = string.IsNullOrEmpty(pt_txt) ? null : this.GetFormattedText(pt_txt, font);
                FormattedText[] input_text = new FormattedText[inputs.Count()];
                FormattedText[] output_text = new FormattedText[outputs.Count()];
                for (int i = 0; i < inputs.Count(); ++i)
                {
                    input_text[i] = this.GetFormattedText(inputs[i].Name, font);
                }
                for (int i = 0; i < outputs.Count(); ++i)
                {
                    output_text[i] = this.GetFormattedText(outputs[i].Name, font);
                }
                // The Name heading is drawn heavy; the BlockName above it keeps normal weight.
                if (opt_text != null)
                {
                    opt_text.SetFontWeight(FontWeights.Heavy);
                }
                // Box width is at least LD_UnitMinWidth and grows to fit each row's labels. A row
                // with both labels needs both widths, plus LD_UnitLabelMinSpan between them, plus
                // margin and text padding on both sides. Example: labels 30 and 40 wide give 30 +
                // 40 + 16 + (8 + 4) * 2 = 110, so the box becomes 110.
                layoutwidths[2] = LD_UnitMinWidth;
                for (int i = 0; i < Math.Max(input_text.Count(), output_text.Count()); ++i)
                {
                    FormattedText text_l = i < input_text.Count() ? input_text[i] : null;
                    FormattedText text_r = i < output_text.Count() ? output_text[i] : null;
                    if (text_l != null && text_r != null)
                    {
                        layoutwidths[2] = Math.Max(layoutwidths[2], text_l.Width + text_r.Width + LD_UnitLabelMinSpan + (LD_UnitRectMargin + LD_TextHorizontalMargin) * 2);
                    }
                    else if (text_l != null)
                    {
                        layoutwidths[2] = Math.Max(layoutwidths[2], text_l.Width + (LD_UnitRectMargin + LD_TextHorizontalMargin) * 2);
                    }
                    else if (text_r != null)
                    {
                        layoutwidths[2] = Math.Max(layoutwidths[2], text_r.Width + (LD_UnitRectMargin + LD_TextHorizontalMargin) * 2);
                    }
                }
                // An input with an expression view sizes column 0 if it is EN and column 1
                // otherwise. An input with only its own view also sizes column 1.
                for (int i = 0; i < inputs.Count(); ++i)
                {
                    if (inputs[i]?.Ex?.View != null && inputs[i].IsEN)
                    {
                        layoutwidths[0] = Math.Max(layoutwidths[0], inputs[i].Ex.View.Rect.Width);
                    }
                    else if (inputs[i]?.Ex?.View != null)
                    {
                        layoutwidths[1] = Math.Max(layoutwidths[1], inputs[i].Ex.View.Rect.Width);
                    }
                    else if (inputs[i]?.View != null)
                    {
                        layoutwidths[1] = Math.Max(layoutwidths[1], inputs[i].View.Rect.Width);
                    }
                }
                // Outputs follow the same rule on the right: ENO expressions size column 4, and
                // every other output sizes column 3.
                for (int i = 0; i < outputs.Count(); ++i)
                {
                    if (outputs[i]?.Ex?.View != null && outputs[i].IsENO)
                    {
                        layoutwidths[4] = Math.Max(layoutwidths[4], outputs[i].Ex.View.Rect.Width);
                    }
                    else if (outputs[i]?.Ex?.View != null)
                    {
                        layoutwidths[3] = Math.Max(layoutwidths[3], outputs[i].Ex.View.Rect.Width);
                    }
                    else if (outputs[i]?.View != null)
                    {
                        layoutwidths[3] = Math.Max(layoutwidths[3], outputs[i].View.Rect.Width);
                    }
                }
                // Both header rows always get an entry, zero when the text is absent, so indexes 0
                // and 1 stay valid everywhere below.
                if (pt_text != null)
                {
                    layoutheights.Add(pt_text.Height + LD_TextVerticalMargin * 2);
                }
                else
                {
                    layoutheights.Add(0);
                }
                if (opt_text != null)
                {
                    layoutheights.Add(opt_text.Height + LD_TextVerticalMargin * 2);
                }
                else
                {
                    layoutheights.Add(0);
                }
                // Row layout starts below both header rows.
                geo_y = layoutheights[0] + layoutheights[1];
                // Row heights: a side that is present is at least LD_UnitMinHeight, grows to its
                // label, and grows to its view's height except on EN and ENO rows. A missing side
                // gives 0. Input and output heights are computed independently, but both lists get
                // one entry per row, so they stay the same length.
                for (int i = 0; i < Math.Max(inputs.Count(), outputs.Count()); ++i)
                {
                    double in_h = i < inputs.Count() ? LD_UnitMinHeight : 0;
                    double out_h = i < outputs.Count() ? LD_UnitMinHeight : 0;
                    if (i < inputs.Count())
                    {
                        if (inputs[i]?.View != null)
                        {
                            if (inputs[i].IsEN)
                            {
                                in_h = Math.Max(in_h, LD_UnitMinHeight);
                            }
                            else
                            {
                                in_h = Math.Max(in_h, inputs[i].View.Rect.Height);
                            }
                        }
                        if (input_text[i] != null)
                        {
                            in_h = Math.Max(in_h, input_text[i].Height + LD_TextVerticalMargin * 2);
                        }
                    }
                    if (i < outputs.Count())
                    {
                        if (outputs[i]?.View != null)
                        {
                            if (outputs[i].IsENO)
                            {
                                out_h = Math.Max(out_h, LD_UnitMinHeight);
                            }
                            else
                            {
                                out_h = Math.Max(out_h, outputs[i].View.Rect.Height);
                            }
                        }
                        if (output_text[i] != null)
                        {
                            out_h = Math.Max(out_h, output_text[i].Height + LD_TextVerticalMargin * 2);
                        }
                    }
                    input_heights.Add(in_h);
                    output_heights.Add(out_h);
                }
                // geo_x is now the left edge of the box column, and geo_y restarts at the top for
                // placement.
                geo_x = layoutwidths[0] + layoutwidths[1];
                geo_y = 0;
                // Height starts at the header rows and only grows after this, through Math.Max
                // with child bottoms and the running row total.
                this.rect.Height = layoutheights.Sum();
                if (pt_text != null)
                {
                    PouJudgeZone pouJudge1 = new PouJudgeZone(this);
                    pt_text.MaxTextWidth = layoutwidths[2];
                    pt_text.MaxTextHeight = layoutheights[0];
                    pt_text.TextAlignment = TextAlignment.Center;
                    pouJudge1.Rect = new Rect(geo_x, geo_y, layoutwidths[2], layoutheights[0]);
                    pouJudge1.Text = pt_text;
                    pouJudge1.Obj = this.core;
                    pouJudge1.E = Enum_PouJudgeZone.RectName;
                    this.judgezones.Add(pouJudge1);
                }
                // input_y marks the top of the Name row, where the drawn box begins.
                geo_y += layoutheights[0];
                double input_y = geo_y;
                if (opt_text != null)
                {
                    PouJudgeZone pouJudge1 = new PouJudgeZone(this);
                    opt_text.MaxTextWidth = layoutwidths[2];
                    opt_text.MaxTextHeight = layoutheights[1];
                    opt_text.TextAlignment = TextAlignment.Center;
                    pouJudge1.Rect = new Rect(geo_x, geo_y, layoutwidths[2], layoutheights[1]);
                    pouJudge1.Text = opt_text;
                    pouJudge1.Obj = this.core;
                    pouJudge1.E = Enum_PouJudgeZone.RectTop;
                    this.judgezones.Add(pouJudge1);
                }
                // geo_y and output_y both move to the first connection row. output_y is later
                // raised to 8 below the last row's wire, and that fixes the bottom of the box.
                double output_y = geo_y = geo_y += layoutheights[1];
                // Inputs are placed top to bottom while geo_y adds up their row heights. An input
                // without a view is skipped and takes no height.
                for (int i = 0; i < inputs.Count(); ++i)
                {
                    IPouArg inp = inputs[i];
                    PouViewObject view = (PouViewObject)inp?.View;
                    double output_cur = geo_y;
                    if (view != null)
                    {
                        // EN input with an expression: the wire sits at the row's middle, and the
                        // expression goes at the far left with its output point on that wire. With
                        // no conversion the wire runs into the box margin. With a conversion it
                        // stops at the margin edge, so the marker drawn there is not crossed.
                        if (inp.Ex != null && inp.IsEN)
                        {
                            output_cur = geo_y += input_heights[i] / 2;
                            view.rect.X = 0;
                            view.rect.Y = output_cur - view.outputpoint.Y;
                            view.TransformGeometry();
                            ggeo.Children.Add(view.geo);
                            if (inp.Conv == Enum_PouArgConv.None)
                            {
                                ggeo.Children.Add(this.DrawLinePairs(
                                new Point(view.outputpoint.X, output_cur),
                                new Point(geo_x + LD_UnitRectMargin, output_cur)));
                            }
                            else
                            {
                                ggeo.Children.Add(this.DrawLinePairs(
                                new Point(view.outputpoint.X, output_cur),
                                new Point(geo_x, output_cur)));
                            }
                            // LeftLine zone over the wire from the expression to the box. Its
                            // owner is the unit, not the argument.
                            var judge = new PouJudgeZone(this);
                            judge.Rect = new Rect(view.outputpoint.X, output_cur - LD_UnitMinHeight / 2, geo_x - view.outputpoint.X, LD_UnitMinHeight);
                            judge.Obj = core;
                            judge.E = Enum_PouJudgeZone.LeftLine;
                            this.judgezones.Add(judge);
                            // Adds the second half of the row, so the total advance equals
                            // input_heights[i].
                            geo_y += input_heights[i] / 2;
                            this.rect.Height = Math.Max(this.rect.Height, view.rect.Bottom);
                        }
                        else if (inp.Ex != null)
                        {
                            // Other input with an expression: the wire sits at the expression's
                            // own output height rather than the row middle, and the expression is
                            // right-aligned against the box column.
                            output_cur = geo_y += view.outputpoint.Y;
                            view.rect.X = layoutwidths[0] + layoutwidths[1] - view.rect.Width;
                            view.rect.Y = output_cur - view.outputpoint.Y;
                            view.TransformGeometry();
                            ggeo.Children.Add(view.geo);
                            if (inp.Conv == Enum_PouArgConv.None)
                            {
                                ggeo.Children.Add(this.DrawLinePairs(
                                new Point(view.rect.X + view.outputpoint.X, output_cur),
                                new Point(geo_x + LD_UnitRectMargin, output_cur)));
                            }
                            else
                            {
                                ggeo.Children.Add(this.DrawLinePairs(
                                new Point(view.rect.X + view.outputpoint.X, output_cur),
                                new Point(geo_x, output_cur)));
                            }
                            // outputpoint.Y has already been added, so adding the rest of the row
                            // height brings geo_y to the row bottom.
                            geo_y += input_heights[i] - view.outputpoint.Y;
                            this.rect.Height = Math.Max(this.rect.Height, view.rect.Bottom);
                        }
                        else
                        {
                            // Input with only a text view: the view is right-aligned against the
                            // box column at the row top and its zones are refitted right-aligned.
                            // The wire runs at the row middle.
                            view.rect.X = layoutwidths[0] + layoutwidths[1] - view.rect.Width;
                            view.rect.Y = output_cur;
                            view.TransformGeometry();
                            view.FillJudge(TextAlignment.Right);
                            // output_cur changes from the row top to the wire height only after
                            // the view has been placed at the top.
                            output_cur = geo_y += input_heights[i] / 2;
                            ggeo.Children.Add(view.geo);
                            if (inp.Conv == Enum_PouArgConv.None)
                            {
                                ggeo.Children.Add(this.DrawLinePairs(
                                    new Point(geo_x, output_cur),
                                    new Point(geo_x + LD_UnitRectMargin, output_cur)));
                            }
                            // With text disabled the view is a short wire. When it is narrower
                            // than column 1, a second wire bridges the gap to the box, and the
                            // whole view becomes a LeftLine zone of the unit.
                            if (!inp.IsTextEnable)
                            {
                                if (view.outputpoint.X < layoutwidths[1])
                                {
                                    ggeo.Children.Add(this.DrawLinePairs(
                                        new Point(layoutwidths[0] + view.outputpoint.X, output_cur),
                                        new Point(geo_x, output_cur)));
                                }
                                var judge = new PouJudgeZone(this);
                                judge.Rect = view.Rect;
                                judge.Obj = core;
                                judge.E = Enum_PouJudgeZone.LeftLine;
                                this.judgezones.Add(judge);
                            }
                            geo_y += input_heights[i] / 2;
                        }
                        // The unit's own input point comes from the argument named by InputChild,
                        // or from input 0 when none is named. It is the child's point shifted by
                        // the child's rect offset.
                        if (unit.InputChild == inp || (unit.InputChild == null && i == 0))
                        {
                            this.inputpoint.X = view.rect.X + view.inputpoint.X;
                            this.inputpoint.Y = view.rect.Y + view.inputpoint.Y;
                        }
                        // Label zone inside the box: left-aligned, 16 high and centred on the
                        // wire. It has no Obj, so it is drawn but never hit.
                        if (i < input_text.Count() && input_text[i] != null)
                        {
                            var jude = new PouJudgeZone(this);
                            jude.Rect = new Rect(geo_x + LD_UnitRectMargin, output_cur - LD_UnitMinHeight / 2, layoutwidths[2] - LD_UnitRectMargin * 2, LD_UnitMinHeight);
                            jude.Text = input_text[i];
                            jude.Text.TextAlignment = TextAlignment.Left;
                            jude.Text.MaxTextWidth = jude.Rect.Width;
                            judgezones.Add(jude);
                        }
                        // JudgeConv zone over the margin strip, owned by the argument, so a hit
                        // there targets that argument's conversion.
                        var judgerising = new PouJudgeZone(this);
                        judgerising.Rect = new Rect(geo_x, output_cur - LD_UnitMinHeight / 2, LD_UnitRectMargin, LD_UnitMinHeight);
                        judgerising.Obj = inp;
                        judgerising.E = Enum_PouJudgeZone.JudgeConv;
                        judgezones.Add(judgerising);
                        // Conversion marker centred in the margin strip on the wire; Conv None
                        // draws nothing.
                        Point piv = new Point(geo_x + LD_UnitRectMargin / 2, output_cur);
                        switch (inp.Conv)
                        {
                            case Enum_PouArgConv.P: ggeo.Children.Add(this.DrawRising(piv)); break;
                            case Enum_PouArgConv.N: ggeo.Children.Add(this.DrawFalling(piv)); break;
                            case Enum_PouArgConv.I: ggeo.Children.Add(this.DrawInverse(piv)); break;
                        }
                        // The box must reach 8 below the wire of the last input.
                        if (i == inputs.Count() - 1)
                        {
                            output_y = Math.Max(output_y, output_cur + LD_UnitMinHeight / 2);
                        }
                    }
                }
                // The width is final once all five columns are known, and the ENO expressions
                // below align to it.
                this.rect.Width = layoutwidths.Sum();
                this.rect.Height = Math.Max(this.rect.Height, geo_y);
                // Outputs restart at the first connection row, independently of the inputs.
                geo_y = layoutheights[0] + layoutheights[1];
                for (int i = 0; i < outputs.Count(); ++i)
                {
                    IPouArg outp = outputs[i];
                    PouViewObject view = (PouViewObject)outp?.View;
                    double output_cur = geo_y;
                    if (view != null)
                    {
                        // ENO output with an expression: the wire sits at the row middle, and the
                        // expression is right-aligned to the view's full width with its input
                        // point on the wire. The wire stops short of the box margin only when a
                        // conversion marker is there.
                        if (outp.Ex != null && outp.IsENO)
                        {
                            output_cur = geo_y += output_heights[i] / 2;
                            view.rect.X = this.rect.Width - view.rect.Width;
                            view.rect.Y = output_cur - view.inputpoint.Y;
                            view.TransformGeometry();
                            ggeo.Children.Add(view.geo);
                            if (outp.Conv == Enum_PouArgConv.None)
                            {
                                ggeo.Children.Add(this.DrawLinePairs(
                                    new Point(view.rect.X + view.inputpoint.X, output_cur),
                                    new Point(geo_x + layoutwidths[2] - LD_UnitRectMargin, output_cur)));
                            }
                            else
                            {
                                ggeo.Children.Add(this.DrawLinePairs(
                                    new Point(view.rect.X + view.inputpoint.X, output_cur),
                                    new Point(geo_x + layoutwidths[2], output_cur)));
                            }
                            // Completes the row, so the total advance equals output_heights[i].
                            geo_y += output_heights[i] / 2;
                            this.rect.Height = Math.Max(this.rect.Height, view.rect.Bottom);
                        }
                        else if (outp.Ex != null)
                        {
                            // Other output with an expression: placed just right of the box
                            // column, with the wire at the expression's input height.
                            output_cur = geo_y += view.inputpoint.Y;
                            view.rect.X = geo_x + layoutwidths[2];
                            view.rect.Y = output_cur - view.inputpoint.Y;
                            view.TransformGeometry();
                            ggeo.Children.Add(view.geo);
                            if (outp.Conv == Enum_PouArgConv.None)
                            {
                                ggeo.Children.Add(this.DrawLinePairs(
                                    new Point(view.rect.X + view.inputpoint.X, output_cur),
                                    new Point(geo_x + layoutwidths[2] - LD_UnitRectMargin, output_cur)));
                            }
                            else
                            {
                                ggeo.Children.Add(this.DrawLinePairs(
                                    new Point(view.rect.X + view.inputpoint.X, output_cur),
                                    new Point(geo_x + layoutwidths[2], output_cur)));
                            }
                            // The input height is already counted, so the remainder of the row
                            // height brings geo_y to the row bottom.
                            geo_y += output_heights[i] - view.inputpoint.Y;
                            this.rect.Height = Math.Max(this.rect.Height, view.rect.Bottom);
                        }
                        else
                        {
                            // Output with only a text view: placed at the left of column 3 and
                            // refitted left-aligned. Unlike the inputs, its wire sits
                            // LD_UnitMinHeight / 2 below the row top, not at the row middle.
                            view.rect.X = geo_x + layoutwidths[2];
                            view.rect.Y = output_cur;
                            view.TransformGeometry();
                            view.FillJudge(TextAlignment.Left);
                            output_cur = geo_y += LD_UnitMinHeight / 2;
                            ggeo.Children.Add(view.geo);
                            if (outp.Conv == Enum_PouArgConv.None)
                            {
                                ggeo.Children.Add(this.DrawLinePairs(
                                    new Point(geo_x + layoutwidths[2] - LD_UnitRectMargin, output_cur),
                                    new Point(geo_x + layoutwidths[2], output_cur)));
                            }
                            // With text disabled the view becomes a RightLine zone of the unit. No
                            // bridging wire is drawn on this side.
                            if (!outp.IsTextEnable)
                            {
                                var judge = new PouJudgeZone(this);
                                judge.Rect = view.Rect;
                                judge.Obj = core;
                                judge.E = Enum_PouJudgeZone.RightLine;
                                this.judgezones.Add(judge);
                            }
                            // Remainder of the row after the half-height already advanced.
                            geo_y += output_heights[i] - LD_UnitMinHeight / 2;
                        }
                        // The unit's output point comes from OutputChild, or from output 0 when
                        // none is named.
                        if (unit.OutputChild == outp || (unit.OutputChild == null && i == 0))
                        {
                            this.outputpoint.X = view.rect.X + view.outputpoint.X;
                            this.outputpoint.Y = view.rect.Y + view.outputpoint.Y;
                        }
                        // Right-aligned label inside the box; it also has no Obj.
                        if (i < output_text.Count() && output_text[i] != null)
                        {
                            var judge = new PouJudgeZone(this);
                            judge.Rect = new Rect(geo_x + LD_UnitRectMargin, output_cur - LD_UnitMinHeight / 2, layoutwidths[2] - LD_UnitRectMargin * 2, LD_UnitMinHeight);
                            judge.Text = output_text[i];
                            judge.Text.TextAlignment = TextAlignment.Right;
                            judge.Text.MaxTextWidth = judge.Rect.Width;
                            judgezones.Add(judge);
                        }
                        // Conversion zone and marker in the right margin strip, owned by the
                        // output argument.
                        var judgeconv = new PouJudgeZone(this);
                        judgeconv.Rect = new Rect(geo_x + layoutwidths[2] - LD_UnitRectMargin, output_cur - LD_UnitMinHeight / 2, LD_UnitRectMargin, LD_UnitMinHeight);
                        judgeconv.Obj = outp;
                        judgeconv.E = Enum_PouJudgeZone.JudgeConv;
                        judgezones.Add(judgeconv);
                        Point piv = new Point(geo_x + layoutwidths[2] - LD_UnitRectMargin / 2, output_cur);
                        switch (outp.Conv)
                        {
                            case Enum_PouArgConv.P: ggeo.Children.Add(this.DrawRising(piv)); break;
                            case Enum_PouArgConv.N: ggeo.Children.Add(this.DrawFalling(piv)); break;
                            case Enum_PouArgConv.I: ggeo.Children.Add(this.DrawInverse(piv)); break;
                        }
                        // The box must also reach 8 below the wire of the last output.
                        if (i == outputs.Count() - 1)
                        {
                            output_y = Math.Max(output_y, output_cur + LD_UnitMinHeight / 2);
                        }
                    }
                }
                // Takes the taller of the running height and the last row total. The box runs from
                // the top of the Name row down to output_y and is inset by the margin on both
                // sides.
                this.rect.Height = Math.Max(this.rect.Height, geo_y);
                RectangleGeometry geo_center = new RectangleGeometry(new Rect
                {
                    X = geo_x + LD_UnitRectMargin,
                    Y = input_y,
                    Width = layoutwidths[2] - LD_UnitRectMargin * 2,
                    Height = output_y - input_y,
                });
                ggeo.Children.Add(geo_center);
                {
                    // The Center zone starts below the Name row, so the heading and the body of
                    // the box are separate hit targets.
                    PouJudgeZone jobj = new PouJudgeZone(this);
                    jobj.Rect = new Rect(
                        geo_x + LD_UnitRectMargin,
                        input_y + layoutheights[1],
                        layoutwidths[2] - LD_UnitRectMargin * 2,
                        output_y - input_y - layoutheights[1]);
                    jobj.Obj = core;
                    jobj.E = Enum_PouJudgeZone.Center;
                    this.judgezones.Add(jobj);
                }
                // Stored for GetAccessPathClip, which needs the column edges and the header
                // height.
                this.layoutwidths = layoutwidths.ToList();
                this.layoutheights = layoutheights.ToList();
                this.geo = ggeo;
            }
            else if (core is IPouArg)
            {
                // Argument layout, chosen in order: an expression, disabled text, monitor mode, or
                // plain text.
                IPouArg pouArg = (IPouArg)core;
                FontUnit font = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Normal];
                double geo_x = 0, geo_y = 0, geo_w = LD_UnitMinWidth, geo_h = LD_UnitMinHeight;
                GeometryGroup ggeo = new GeometryGroup();
                // An argument with an expression draws only that expression, moved to the origin.
                // It takes over the expression's rect (offset 0,0), points and size and adds no
                // zones of its own, so Hit forwards to the expression view.
                if (pouArg.Ex != null)
                {
                    var exview = (PouViewObject)pouArg.Ex.View;
                    if (exview != null)
                    {
                        exview.rect.X = 0;
                        exview.rect.Y = 0;
                        exview.TransformGeometry();
                        ggeo.Children.Add(exview.Geometry);
                        // The whole rect is copied here, offset included, so the parent must set X
                        // and Y again after this Reset.
                        this.rect = exview.rect;
                        this.inputpoint = exview.inputpoint;
                        this.outputpoint = exview.outputpoint;
                    }
                    this.geo = ggeo;
                    return;
                }
                else if (!pouArg.IsTextEnable)
                {
                    rect = new Rect(0, 0, LD_DisableTextReplaceLineWidth, LD_UnitMinHeight);
                    this.inputpoint = new Point(0, rect.Height / 2);
                    this.outputpoint = new Point(rect.Width, rect.Height / 2);
                    ggeo.Children.Add(this.DrawLinePairs(this.inputpoint, this.outputpoint));
                    this.geo = ggeo;
                    return;
                }
                string text = pouArg.Text;
                // Empty text is shown as a placeholder, so the argument still has a size and a
                // zone to hit.
                if (string.IsNullOrEmpty(text))
                {
                    text = "???";
                }
                FormattedText formattedtext = this.GetFormattedText(text, font);
                // Each error range gets the error decoration. A range that does not fit the text
                // makes SetTextDecorations throw, and the catch lets the remaining ranges and the
                // layout continue.
                foreach (IStError err in pouArg.StErrors)
                {
                    try
                    {
                        formattedtext.SetTextDecorations(new TextDecorationCollection { MTextBlock.ErrorWave }, err.Index, err.Length);
                    }
                    catch (Exception)
                    { }
                }
                // Monitor layout applies only to a non-constant argument of a unit whose logic is
                // I, or to one whose monitored variable has a prepared value.
                if (IsMonitorMode && !pouArg.IsConstant && core.Parent is IPouUnit)
                {
                    if (((IPouUnit)core.Parent).LDBaseLogic.E == Enum_LDBaseLogic.I || !string.IsNullOrEmpty(pouArg.Monitor?.Variable?.Monitor?.PrepareValue))
                    {
                        string value = core.GetValueString();
                        FormattedText valueText = this.GetFormattedText(value, font);
                        double valueWidth = this.GetOutputValueWidth(pouArg);
                        // No lines are drawn; the view consists of its name and value zones.
                        // Height is the taller of the two texts.
                        this.geo = ggeo;
                        rect.Width = formattedtext.Width + valueWidth + LD_TextHorizontalMargin * 2;
                        rect.Height = Math.Max(formattedtext.Height, valueText.Height) + LD_TextVerticalMargin * 2;
                        this.inputpoint.X = geo_x;
                        this.inputpoint.Y = geo_y + rect.Height / 2;
                        this.outputpoint.X = geo_x + rect.Width;
                        this.outputpoint.Y = this.inputpoint.Y;
                        // Inputs show the name first with the value to its right. Other arguments
                        // show the value on the left and the name after it.
                        if (pouArg.IsInput)
                        {
                            var jnode = new PouJudgeZone(this);
                            jnode.Rect = new Rect(LD_TextHorizontalMargin, 0, formattedtext.Width, formattedtext.Height);
                            jnode.Text = formattedtext;
                            jnode.Obj = core;
                            jnode.E = Enum_PouJudgeZone.Text;
                            judgezones.Add(jnode);
                            double x = jnode.Rect.Right + LD_TextHorizontalMargin;
                            jnode = new PouJudgeZone(this);
                            // The value zone is shortened by LD_ValueVerticalMargin and its text
                            // is centred.
                            jnode.Rect = new Rect(x, LD_ValueVerticalMargin, valueWidth, rect.Height - LD_ValueVerticalMargin);
                            jnode.Text = valueText;
                            jnode.Text.TextAlignment = TextAlignment.Center;
                            jnode.Obj = core;
                            jnode.E = Enum_PouJudgeZone.Value;
                            judgezones.Add(jnode);
                        }
                        else
                        {
                            var jnode1 = new PouJudgeZone(this);
                            jnode1.Rect = new Rect(LD_TextHorizontalMargin + valueWidth, LD_ValueVerticalMargin, formattedtext.Width, formattedtext.Height);
                            jnode1.Text = formattedtext;
                            jnode1.Obj = core;
                            jnode1.E = Enum_PouJudgeZone.Text;
                            judgezones.Add(jnode1);
                            var jnode2 = new PouJudgeZone(this);
                            jnode2.Rect = new Rect(0, LD_ValueVerticalMargin, valueWidth, rect.Height - LD_ValueVerticalMargin);
                            jnode2.Text = valueText;
                            jnode2.Text.TextAlignment = TextAlignment.Center;
                            jnode2.Obj = core;
                            jnode2.E = Enum_PouJudgeZone.Value;
                            judgezones.Add(jnode2);
                        }
                        return;
                    }
                }
                // Plain text: the width is at least LD_TextMinWidth plus padding on each side, and
                // wires attach at mid-height on both edges.
                this.geo = ggeo;
                this.rect.Width = Math.Max(formattedtext.Width, LD_TextMinWidth) + LD_TextHorizontalMargin * 2;
                this.rect.Height = formattedtext.Height + LD_TextVerticalMargin * 2;
                this.inputpoint.X = geo_x;
                this.inputpoint.Y = geo_y + this.rect.Height / 2;
                this.outputpoint.X = geo_x + rect.Width;
                this.outputpoint.Y = this.inputpoint.Y;
                {
                    // One Text zone covers the whole view, so any point inside it hits the
                    // argument.
                    PouJudgeZone pouJudge = new PouJudgeZone(this);
                    pouJudge.Rect = new Rect(new Point(0, 0), rect.Size);
                    pouJudge.Text = formattedtext;
                    pouJudge.Obj = core;
                    pouJudge.E = Enum_PouJudgeZone.Text;
                    this.judgezones.Add(pouJudge);
                }
            }
            else if (core is IPouSequ && core.E == Enum_PouObj.And)
            {
                // Series sequence: members sit side by side, each shifted vertically so its input
                // point lies on the wire height left by the previous member's output point.
                IPouSequ branch = (IPouSequ)core;
                FontUnit font = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Normal];
                double geo_x = 0, geo_y = 0;
                var geo = new GeometryGroup();
                double maxY = 0;
                double maxH = 0;
                // First pass finds the wire height for member 0: maxY is the largest rise of any
                // input point above the running offset. Example: A with input 8 and output 40
                // leaves an offset of 32. B with input 24 needs 24 - 32 = -8, so maxY stays 8, A's
                // top is 0 and B's top is 40 - 24 = 16.
                for (int i = 0; i < branch.Count; ++i)
                {
                    IPouObj next = branch[i];
                    if (next != null)
                    {
                        var nextview = next.View as PouViewObject;
                        if (nextview != null)
                        {
                            maxY = Math.Max(maxY, nextview.inputpoint.Y - geo_y);
                            geo_y -= nextview.inputpoint.Y;
                            geo_y += nextview.outputpoint.Y;
                        }
                    }
                }
                geo_y = maxY;
                // Second pass draws a connecting wire between neighbours, from the previous
                // member's output point to this member's input point at the current wire height.
                // geo_x has already moved past the previous member when this runs. The LeftLine
                // zone over the wire belongs to the later member.
                for (int i = 0; i < branch.Count; ++i)
                {
                    IPouObj next = branch[i];
                    if (next != null)
                    {
                        var nextview = next.View as PouViewObject;
                        if (nextview != null)
                        {
                            if (i - 1 >= 0)
                            {
                                var prevview = branch[i - 1]?.View as PouViewObject;
                                if (prevview != null)
                                {
                                    Point start = new Point();
                                    Point end = new Point();
                                    start.X = geo_x - prevview.rect.Width + prevview.outputpoint.X;
                                    start.Y = geo_y;
                                    end.X = geo_x + nextview.inputpoint.X;
                                    end.Y = geo_y;
                                    geo.Children.Add(this.DrawLinePairs(start, end));
                                    var judge = new PouJudgeZone(this);
                                    judge.Rect = new Rect(start.X, start.Y - LD_LineJudgeThickness / 2, end.X - start.X, LD_LineJudgeThickness);
                                    judge.Obj = next;
                                    judge.E = Enum_PouJudgeZone.LeftLine;
                                    this.judgezones.Add(judge);
                                }
                            }
                            geo_x += nextview.rect.Width;
                            geo_y -= nextview.inputpoint.Y;
                            geo_y += nextview.outputpoint.Y;
                        }
                    }
                }
                // Third pass places the members with the same arithmetic. The sequence's input
                // point is member 0's, its output point is the last index's, and its height is the
                // lowest member bottom.
                geo_x = 0;
                geo_y = maxY;
                for (int i = 0; i < branch.Count; ++i)
                {
                    IPouObj next = branch[i];
                    if (next != null)
                    {
                        var nextview = next.View as PouViewObject;
                        if (nextview != null)
                        {
                            if (i == 0)
                            {
                                this.inputpoint.X = nextview.inputpoint.X;
                                this.inputpoint.Y = geo_y;
                            }
                            nextview.rect.X = geo_x;
                            nextview.rect.Y = geo_y - nextview.inputpoint.Y;
                            nextview.TransformGeometry();
                            geo.Children.Add(nextview.Geometry);
                            geo_x += nextview.rect.Width;
                            geo_y -= nextview.inputpoint.Y;
                            geo_y += nextview.outputpoint.Y;
                            maxH = Math.Max(maxH, nextview.rect.Bottom);
                            if (i == branch.Count - 1)
                            {
                                this.outputpoint.X = geo_x - nextview.rect.Width + nextview.outputpoint.X;
                                this.outputpoint.Y = geo_y;
                            }
                        }
                    }
                }
                this.geo = geo;
                this.rect.Width = geo_x;
                this.rect.Height = maxH;
            }
            else if (core is IPouSequ && core.E == Enum_PouObj.Branch)
            {
                // Parallel branch: members stacked top to bottom at x = 0 with no gap, all padded
                // out to the widest member.
                IPouSequ branch = (IPouSequ)core;
                FontUnit font = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Normal];
                double geo_x = 0, geo_y = 0;
                double input_top = 0, input_bottom = 0, output_top = 0, output_bottom = 0;
                double maxW = 0;
                var geo = new GeometryGroup();
                // maxW is the widest member; narrower members get a wire out to it.
                for (int i = 0; i < branch.Count; ++i)
                {
                    IPouObj item = branch[i];
                    if (item != null)
                    {
                        var view = item.View as PouViewObject;
                        if (view != null)
                        {
                            maxW = Math.Max(maxW, view.rect.Width);
                        }
                    }
                }
                for (int i = 0; i < branch.Count; ++i)
                {
                    IPouObj item = branch[i];
                    if (item != null)
                    {
                        var view = item.View as PouViewObject;
                        if (view != null)
                        {
                            // The first and last members' connection heights become the ends of
                            // the two vertical rails.
                            if (i == 0)
                            {
                                input_top = geo_y + view.inputpoint.Y;
                                output_top = geo_y + view.outputpoint.Y;
                            }
                            if (i == branch.Count - 1)
                            {
                                input_bottom = geo_y + view.inputpoint.Y;
                                output_bottom = geo_y + view.outputpoint.Y;
                            }
                            view.rect.X = 0;
                            view.rect.Y = geo_y;
                            view.TransformGeometry();
                            geo.Children.Add(view.geo);
                            // A member whose input point is right of the left edge gets a lead-in
                            // wire and a LeftLine zone owned by that member.
                            if (view.inputpoint.X > 0)
                            {
                                Point start = new Point();
                                Point end = new Point();
                                start.X = geo_x;
                                start.Y = geo_y + view.inputpoint.Y;
                                end.X = geo_x + view.inputpoint.X;
                                end.Y = start.Y;
                                geo.Children.Add(this.DrawLinePairs(start, end));
                                var judge = new PouJudgeZone(this);
                                judge.Rect = new Rect(start.X, start.Y - LD_LineJudgeThickness / 2, end.X - start.X, LD_LineJudgeThickness);
                                judge.E = Enum_PouJudgeZone.LeftLine;
                                judge.Obj = item;
                                this.judgezones.Add(judge);
                            }
                            // A member that ends short of maxW gets a wire to the right rail and a
                            // RightLine zone owned by that member.
                            if (view.outputpoint.X < maxW)
                            {
                                Point start = new Point();
                                Point end = new Point();
                                start.X = geo_x + view.outputpoint.X;
                                start.Y = geo_y + view.outputpoint.Y;
                                end.X = geo_x + maxW;
                                end.Y = start.Y;
                                geo.Children.Add(this.DrawLinePairs(start, end));
                                var judge = new PouJudgeZone(this);
                                judge.Rect = new Rect(start.X, start.Y - LD_LineJudgeThickness / 2, end.X - start.X, LD_LineJudgeThickness);
                                judge.E = Enum_PouJudgeZone.RightLine;
                                judge.Obj = item;
                                this.judgezones.Add(judge);
                            }
                            geo_y += view.rect.Height;
                        }
                    }
                }
                // Left rail joining the first and last input heights, with a LeftVerticalLine zone
                // owned by the branch. It is skipped for a single member or when the bottom height
                // is not below the top.
                if (branch.Count > 1 && input_bottom > input_top)
                {
                    Point start = new Point();
                    Point end = new Point();
                    start.X = geo_x;
                    start.Y = input_top;
                    end.X = geo_x;
                    end.Y = input_bottom;
                    geo.Children.Add(this.DrawLinePairs(start, end));
                    var judge = new PouJudgeZone(this);
                    judge.Rect = new Rect(start.X - LD_LineJudgeThickness / 2, start.Y, LD_LineJudgeThickness, end.Y - start.Y);
                    judge.E = Enum_PouJudgeZone.LeftVerticalLine;
                    judge.Obj = core;
                    this.judgezones.Add(judge);
                }
                // Right rail at maxW joining the output heights, under the same rules.
                if (branch.Count > 1 && output_bottom > output_top)
                {
                    Point start = new Point();
                    Point end = new Point();
                    start.X = geo_x + maxW;
                    start.Y = output_top;
                    end.X = geo_x + maxW;
                    end.Y = output_bottom;
                    geo.Children.Add(this.DrawLinePairs(start, end));
                    var judge = new PouJudgeZone(this);
                    judge.Rect = new Rect(start.X - LD_LineJudgeThickness / 2, start.Y, LD_LineJudgeThickness, end.Y - start.Y);
                    judge.E = Enum_PouJudgeZone.RightVerticalLine;
                    judge.Obj = core;
                    this.judgezones.Add(judge);
                }
                this.geo = geo;
                this.rect.Width = maxW;
                this.rect.Height = geo_y;
                // The branch connects through its first member's rows.
                this.inputpoint.X = 0;
                this.inputpoint.Y = input_top;
                this.outputpoint.X = maxW;
                this.outputpoint.Y = output_top;
            }
            else if (core is IPouSequ && core.E == Enum_PouObj.Fork)
            {
                // Fork: member 0 on the left feeds members 1 and up, which are stacked at x = inx.
                // Here geo_x tracks a vertical position, and width_all is the y of member 0's
                // input wire.
                IPouSequ normal = (IPouSequ)core;
                FontUnit font = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Normal];
                double geo_x = 0;
                double input_y = 0, output_y = 0, inx = 0, outw = 0;
                var geo = new GeometryGroup();
                var linegeo = new GeometryGroup();
                double width_all = 0;
                // First pass: inx becomes member 0's width and outw the widest later member.
                // width_all becomes the room above member 0's input wire, raised when member 1's
                // input point would otherwise start above the top.
                for (int i = 0; i < normal.Count; ++i)
                {
                    IPouObj obj = normal[i];
                    if (obj != null)
                    {
                        PouViewObject view = obj.View as PouViewObject;
                        if (view != null)
                        {
                            if (i == 0)
                            {
                                inx = view.rect.Width;
                                width_all = Math.Max(width_all, view.inputpoint.Y - geo_x);
                                geo_x -= view.inputpoint.Y;
                                geo_x += view.outputpoint.Y;
                            }
                            else
                            {
                                outw = Math.Max(outw, view.rect.Width);
                                if (i == 1 && geo_x < view.inputpoint.Y)
                                {
                                    width_all += view.inputpoint.Y - geo_x;
                                }
                            }
                        }
                    }
                }
                // inx_all equals inx, so inx grows by LD_UnitMinWidth whenever that constant is
                // positive; the gap holds the Center zone. Example: member 0 is 100 wide, so inx =
                // 180 and the zone runs from x = 100 to 180 on member 0's input height.
                double inx_all = inx;
                if (inx_all + LD_UnitMinWidth > inx)
                {
                    inx = inx_all + LD_UnitMinWidth;
                }
                var crossjz = new PouJudgeZone(this);
                crossjz.E = Enum_PouJudgeZone.Center;
                crossjz.Obj = core;
                crossjz.Rect = new Rect(inx - LD_UnitMinWidth, width_all - LD_UnitMinHeight / 2, LD_UnitMinWidth, LD_UnitMinHeight);
                this.judgezones.Add(crossjz);
                for (int i = 0; i < normal.Count; ++i)
                {
                    IPouObj obj = normal[i];
                    if (obj != null)
                    {
                        PouViewObject view = obj.View as PouViewObject;
                        if (view != null)
                        {
                            // Member 0 sits at x = 0 with its input point on y = width_all, which
                            // becomes the fork's input point. A wire carries its output to x =
                            // inx.
                            if (i == 0)
                            {
                                geo_x = width_all;
                                view.rect.X = 0;
                                view.rect.Y = geo_x - view.inputpoint.Y;
                                view.TransformGeometry();
                                geo.Children.Add(view.Geometry);
                                this.inputpoint.X = view.inputpoint.X;
                                this.inputpoint.Y = geo_x;
                                geo_x -= view.inputpoint.Y;
                                geo_x += view.outputpoint.Y;
                                if (view.outputpoint.X < inx)
                                {
                                    Point start = new Point();
                                    Point end = new Point();
                                    start.X = view.outputpoint.X;
                                    start.Y = geo_x;
                                    end.X = inx;
                                    end.Y = geo_x;
                                    geo.Children.Add(this.DrawLinePairs(start, end));
                                    if (IsMonitorMode && obj.EnoBool)
                                    {
                                        linegeo.Children.Add(this.DrawLinePairs(start, end));
                                    }
                                }
                            }
                            else
                            {
                                // Later members sit at x = inx. Member 1 is shifted so its input
                                // point lies on member 0's output wire. Later members start at the
                                // running y, get a wire at their own input height, and geo_x is
                                // restored afterwards.
                                view.rect.X = inx;
                                view.rect.Y = geo_x - (i == 1 ? view.inputpoint.Y : 0);
                                view.TransformGeometry();
                                geo.Children.Add(view.Geometry);
                                if (i > 1)
                                {
                                    geo_x += view.inputpoint.Y;
                                }
                                if (i == 1)
                                {
                                    input_y = geo_x;
                                }
                                if (i == normal.Count - 1)
                                {
                                    output_y = geo_x;
                                }
                                // The lead-in from the rail is drawn when the member's input point
                                // is right of the rail or the member is narrower than outw.
                                if (outw - view.rect.Width + view.inputpoint.X > 0)
                                {
                                    Point start = new Point();
                                    Point end = new Point();
                                    start.X = inx;
                                    start.Y = geo_x;
                                    end.X = view.Rect.X + view.inputpoint.X;
                                    end.Y = geo_x;
                                    geo.Children.Add(this.DrawLinePairs(start, end));
                                    if (IsMonitorMode && obj.EnBool)
                                    {
                                        linegeo.Children.Add(this.DrawLinePairs(start, end));
                                    }
                                }
                                if (i > 1)
                                {
                                    geo_x -= view.inputpoint.Y;
                                }
                                // Member 1's output point, shifted by inx, becomes the fork's
                                // output point. y then moves to that member's bottom plus
                                // LD_BranchLogicSpan; later members just add their height and the
                                // span.
                                if (i == 1)
                                {
                                    geo_x -= view.inputpoint.Y;
                                    geo_x += view.outputpoint.Y;
                                    this.outputpoint.X = inx + view.outputpoint.X;
                                    this.outputpoint.Y = geo_x;
                                    geo_x -= view.outputpoint.Y;
                                    geo_x += view.rect.Height;
                                    geo_x += LD_BranchLogicSpan;
                                }
                                else
                                {
                                    geo_x += view.rect.Height;
                                    geo_x += LD_BranchLogicSpan;
                                }
                            }

                        }
                    }
                }
                // Vertical rail at inx from member 1's input wire down to the last member's,
                // joining the parallel inputs.
                if (output_y > input_y)
                {
                    Point start = new Point();
                    Point end = new Point();
                    start.X = inx;
                    start.Y = input_y;
                    end.X = start.X;
                    end.Y = output_y;
                    geo.Children.Add(this.DrawLinePairs(start, end));
                    if (IsMonitorMode)
                    {
                        if (normal[0]?.EnBool ?? false)
                        {
                            linegeo.Children.Add(this.DrawLinePairs(start, end));
                        }
                    }
                }
                this.geo = geo;
                this.rect.Width = inx + outw;
                // Height covers both the right-hand stack, trailing span included, and the bottom
                // of member 0.
                this.rect.Height = Math.Max(geo_x, width_all + normal[0].View.Rect.Height - normal[0].View.InputPoint.Y);
                // Two widths, the rail position and the widest right member, for
                // GetAccessPathClip. No header heights are stored.
                this.layoutwidths = new List<double>();
                this.layoutheights = new List<double>();
                this.layoutwidths.Add(inx);
                this.layoutwidths.Add(outw);
            }
            else if (core is IPouFrom)
            {
                // A From linked to a To at a higher FromToLevel takes the size of the To's root
                // element, routes its input point to the To's absolute position and draws nothing
                // itself. Otherwise it is a short wire 20 wide and 32 high, at y = 24.
                IPouFrom from = (IPouFrom)core;
                var geo = new GeometryGroup();
                GeometryGroup line = new GeometryGroup();
                this.geo = geo;
                if (from.To != null && from.To.FromToLevel > from.FromToLevel)
                {
                    IPouObj obj = from.To;
                    // Climbs to the top of the To's tree and makes sure that root has a view, so
                    // the To's location can be computed.
                    while (obj.Parent != null)
                    {
                        obj = obj.Parent;
                    }
                    if (obj.View == null)
                    {
                        obj.View = PouViewObject.Create(obj);
                    }
                    if (from.To.View != null)
                    {
                        // GetLocation adds up the offsets of the To's view and all its ancestor
                        // views.
                        Rect layout = from.To.View.GetLocation();
                        this.rect.Width = obj.View.Rect.Width;
                        this.rect.Height = obj.View.Rect.Height;
                        this.inputpoint.X = layout.X + from.To.View.InputPoint.X;
                        this.inputpoint.Y = layout.Y + from.To.View.InputPoint.Y;
                        this.outputpoint.X = obj.View.OutputPoint.X;
                        this.outputpoint.Y = obj.View.OutputPoint.Y;
                    }
                }
                else
                {
                    this.rect.Width = 20;
                    this.rect.Height = LD_UnitMinHeight * 2;
                    this.inputpoint.X = 0;
                    this.inputpoint.Y = this.rect.Height * 0.75;
                    this.outputpoint.X = this.rect.Width;
                    this.outputpoint.Y = this.rect.Height * 0.75;
                    geo.Children.Add(this.DrawLinePairs(this.inputpoint, this.outputpoint));
                }
            }
            else if (core is IPouTo)
            {
                // Mirror of From: the input point comes from the From's root, and the output point
                // is the From's absolute location plus the From's input point.
                IPouTo to = (IPouTo)core;
                var geo = new GeometryGroup();
                GeometryGroup line = new GeometryGroup();
                this.geo = geo;
                if (to.From != null && to.From.FromToLevel > to.FromToLevel)
                {
                    IPouObj obj = to.From;
                    while (obj.Parent != null)
                    {
                        obj = obj.Parent;
                    }
                    if (obj.View == null)
                    {
                        obj.View = PouViewObject.Create(obj);
                    }
                    if (to.From.View != null)
                    {
                        Rect layout = to.From.View.GetLocation();
                        this.rect.Width = obj.View.Rect.Width;
                        this.rect.Height = obj.View.Rect.Height;
                        this.inputpoint.X = obj.View.InputPoint.X;
                        this.inputpoint.Y = obj.View.InputPoint.Y;
                        this.outputpoint.X = layout.X + to.From.View.InputPoint.X;
                        this.outputpoint.Y = layout.Y + to.From.View.InputPoint.Y;
                    }
                }
                else
                {
                    this.rect.Width = 20;
                    this.rect.Height = LD_UnitMinHeight * 2;
                    this.inputpoint.X = 0;
                    this.inputpoint.Y = this.rect.Height * 0.75;
                    this.outputpoint.X = this.rect.Width;
                    this.outputpoint.Y = this.rect.Height * 0.75;
                    geo.Children.Add(this.DrawLinePairs(this.inputpoint, this.outputpoint));
                }
            }
        }

        /// <summary>
        /// Replaces the geometry's Transform with a translation by the rect offset, so calling it
        /// again after a move does not add up. It does nothing before Reset has built geometry.
        /// </summary>
        public void TransformGeometry()
        {
            TranslateTransform trans = new TranslateTransform();
            trans.X = this.rect.X;
            trans.Y = this.rect.Y;
            if (this.geo != null)
            {
                this.geo.Transform = trans;
            }
        }

        /// <summary>
        /// Refits zone text after the parent has fixed this view's size. Zones owned by an argument
        /// with a prepared value are left untouched, and zones owned by a member of a SET or R unit
        /// are stretched over the whole view. Text is then bounded by its zone and aligned as
        /// asked, except Value zones, which stay centred.
        /// </summary>
        public void FillJudge(TextAlignment textalign)
        {
            foreach (PouJudgeZone judge in this.judgezones)
            {
                if (judge.Obj?.Parent is IPouUnit)
                {
                    IPouUnit unit = (IPouUnit)judge.Obj.Parent;
                    if (judge.Obj is IPouArg)
                    {
                        if (!string.IsNullOrEmpty(((IPouArg)judge.Obj).Monitor?.Variable?.Monitor?.PrepareValue))
                        {
                            continue;
                        }
                    }
                    if (unit.LDBaseLogic.E == Enum_LDBaseLogic.SET || unit.LDBaseLogic.E == Enum_LDBaseLogic.R)
                    {
                        judge.Rect = new Rect(0, 0, this.rect.Width, this.rect.Height);
                    }
                }
                if (judge.Text != null)
                {
                    judge.Text.MaxTextWidth = judge.Rect.Width;
                    judge.Text.MaxTextHeight = judge.Rect.Height;
                    if (judge.E == Enum_PouJudgeZone.Value)
                    {
                        judge.Text.TextAlignment = TextAlignment.Center;
                    }
                    else
                    {
                        judge.Text.TextAlignment = textalign;
                    }
                }
            }
        }

        /// <summary>
        /// Takes a point in this view's local coordinates. Own zones are tried first, in the order
        /// Reset added them, and only zones with an Obj can match. Then the child whose rect
        /// contains the point is asked, with the point shifted into the child's coordinates.
        /// Returns null when nothing matches.
        /// </summary>
        public IPouJudgeZone Hit(Point p)
        {
            IPouViewObject view = this;
            if (view is PouViewObject)
            {
                foreach (PouJudgeZone item in ((PouViewObject)view).JudgeZones)
                {
                    if (item.Obj != null)
                    {
                        if (item.Rect.Contains(p))
                        {
                            return item;
                        }
                    }
                }
            }
            if (view?.Core is IPouSequ)
            {
                IPouSequ sequ = (IPouSequ)view.Core;
                IPouViewObject current = null;
                // The loop does not stop at a match, so when children overlap the later index
                // wins.
                for (int i = 0; i < sequ.Count; ++i)
                {
                    IPouObj _view = sequ[i];
                    if (_view?.View != null)
                    {
                        if (_view.View.Rect.Contains(p))
                        {
                            current = _view.View;
                        }
                    }
                }
                if (current != null)
                {
                    // Child rects are in this view's coordinates, so subtracting the child's
                    // offset gives a point in the child's own coordinates.
                    p.X -= current.Rect.X;
                    p.Y -= current.Rect.Y;
                    var res = current.Hit(p);
                    if (res != null) { return res; }
                }
            }
            if (view?.Core is IPouUnit)
            {
                // A point that falls in a child but hits nothing there falls through to null; no
                // other child is tried.
                IPouUnit unit = (IPouUnit)view.Core;
                IPouViewObject current = null;
                for (int i = 0; i < unit.Count; ++i)
                {
                    IPouObj _view = unit[i];
                    if (_view?.View != null)
                    {
                        if (_view.View.Rect.Contains(p))
                        {
                            current = _view.View;
                        }
                    }
                }
                if (current != null)
                {
                    p.X -= current.Rect.X;
                    p.Y -= current.Rect.Y;
                    var res = current.Hit(p);
                    if (res != null) { return res; }
                }
            }
            if (view?.Core is IPouArg)
            {
                // An argument with an expression forwards to the expression without checking its
                // bounds first.
                if (((IPouArg)view.Core).Ex?.View != null)
                {
                    IPouViewObject exview = ((IPouArg)view.Core).Ex.View;
                    p.X -= exview.Rect.X;
                    p.Y -= exview.Rect.Y;
                    return exview.Hit(p);
                }
            }
            return null;
        }

        /// <summary>
        /// Turns this view's rect into the outermost ancestor's coordinates by adding each
        /// ancestor's offset along the core's Parent chain. The walk stops at the first ancestor
        /// that has no view.
        /// </summary>
        public Rect GetLocation()
        {
            Rect res = this.rect;
            IPouViewObject parent = this.core.Parent?.View;
            while (parent != null)
            {
                res.X += parent.Rect.X;
                res.Y += parent.Rect.Y;
                parent = parent.Core?.Parent?.View;
            }
            return res;
        }

        /// <summary>
        /// Finds obj's zone and returns it in outer coordinates. An argument is answered by its
        /// parent's view, using a Center zone owned by that argument. The core itself uses the
        /// first zone it owns. Any other object is handed to its own view. A missing parent, view
        /// or zone gives an empty Rect.
        /// </summary>
        public Rect GetLocation(IPouObj obj)
        {
            if (obj is IPouArg)
            {
                if (obj.Parent == null)
                {
                    return new Rect();
                }
                else if (obj.Parent != this.core)
                {
                    var parentview = obj.Parent.View;
                    if (parentview == null)
                    {
                        return new Rect();
                    }
                    return parentview.GetLocation(obj);
                }
                else
                {
                    PouJudgeZone pouJudge = this.judgezones.FirstOrDefault(_judge => _judge.Obj == obj && _judge.E == Enum_PouJudgeZone.Center);
                    if (pouJudge == null)
                    {
                        return new Rect();
                    }
                    Rect self = this.GetLocation();
                    return new Rect(
                        self.X + pouJudge.Rect.X,
                        self.Y + pouJudge.Rect.Y,
                        pouJudge.Rect.Width,
                        pouJudge.Rect.Height);
                }
            }
            else if (obj == core)
            {
                // Which zone is found depends on Reset's order: the LeftLine for a SET or R unit,
                // and the RectName zone for a general unit that has a BlockName.
                PouJudgeZone pouJudge = this.judgezones.FirstOrDefault(_judge => _judge.Obj == obj);
                if (pouJudge == null)
                {
                    return new Rect();
                }
                Rect self = this.GetLocation();
                return new Rect(
                    self.X + pouJudge.Rect.X,
                    self.Y + pouJudge.Rect.Y,
                    pouJudge.Rect.Width,
                    pouJudge.Rect.Height);
            }
            else
            {
                var parentview = obj.View;
                if (parentview == null)
                {
                    return new Rect();
                }
                return parentview.GetLocation(obj);
            }
        }

        /// <summary>
        /// Collects every zone that stands for the wire entering obj, across the views that draw
        /// parts of it, and returns the union of their locations. A series is answered for its
        /// first member, and an object drawn by another view is handed to that view.
        /// </summary>
        public Rect GetLeftLineFullArea(IPouObj obj)
        {
            if (obj.E == Enum_PouObj.And && obj is IPouSequ && ((IPouSequ)obj).Count > 0)
            {
                return this.GetLeftLineFullArea(((IPouSequ)obj)[0]);
            }
            if (obj.View != this)
            {
                var view = obj.View;
                return view != null ? view.GetLeftLineFullArea(obj) : new Rect();
            }
            List<PouJudgeZone> res = new List<PouJudgeZone>();
            res.Add(this.judgezones.FirstOrDefault(_judge => _judge.Obj == obj && _judge.E == Enum_PouJudgeZone.LeftLine));
            // Inside a series it adds the previous member's RightLine and the connecting wire the
            // series stored under this view's core. For the first member it also adds the
            // sequence's LeftLine zones, both in the sequence's view and in an enclosing branch.
            if (obj.Parent?.E == Enum_PouObj.And && obj.Parent is IPouSequ)
            {
                IPouSequ sequ = (IPouSequ)obj.Parent;
                int oi = sequ.IndexOf(obj);
                if (oi - 1 >= 0)
                {
                    IPouObj prev = sequ[oi - 1];
                    PouViewObject prevview = prev.View as PouViewObject;
                    if (prevview != null)
                    {
                        res.Add(prevview.judgezones.FirstOrDefault(_judge => _judge.Obj == prev && _judge.E == Enum_PouJudgeZone.RightLine));
                    }
                }
                if (sequ != null)
                {
                    PouViewObject parview = sequ.View as PouViewObject;
                    if (parview != null)
                    {
                        res.Add(parview.judgezones.FirstOrDefault(_judge => _judge.Obj == this.core && _judge.E == Enum_PouJudgeZone.LeftLine));
                    }
                }
                if (oi == 0)
                {
                    PouViewObject parview = sequ.View as PouViewObject;
                    if (parview != null)
                    {
                        res.Add(parview.judgezones.FirstOrDefault(_judge => _judge.Obj == sequ && _judge.E == Enum_PouJudgeZone.LeftLine));
                    }
                }
                if (sequ.Parent?.E == Enum_PouObj.Branch && sequ.Parent is IPouSequ)
                {
                    PouViewObject parview = ((IPouSequ)sequ.Parent).View as PouViewObject;
                    if (parview != null)
                    {
                        res.Add(parview.judgezones.FirstOrDefault(_judge => _judge.Obj == sequ && _judge.E == Enum_PouJudgeZone.LeftLine));
                    }
                }
            }
            // A member of a parallel branch adds the lead-in wire the branch drew for it.
            if (obj.Parent?.E == Enum_PouObj.Branch && obj.Parent is IPouSequ)
            {
                PouViewObject parview = ((IPouSequ)obj.Parent).View as PouViewObject;
                if (parview != null)
                {
                    res.Add(parview.judgezones.FirstOrDefault(_judge => _judge.Obj == obj && _judge.E == Enum_PouJudgeZone.LeftLine));
                }
            }
            if (obj is IPouUnit && ((IPouUnit)obj).LDBaseLogic.E == Enum_LDBaseLogic.I)
            {
                IPouUnit unit = (IPouUnit)obj;
                for (int i = 0; i < unit.Count; ++i)
                {
                    IPouObj item = unit[i];
                    if (item is IPouArg)
                    {
                        IPouArg arg = (IPouArg)item;
                        if (arg.IsInput)
                        {
                            if (unit.InputChild is IPouArg)
                            {
                                arg = (IPouArg)unit.InputChild;
                            }
                            if (arg.Ex == null)
                            {
                                break;
                            }
                            PouViewObject argview = arg.Ex.View as PouViewObject;
                            if (argview != null)
                            {
                                res.Add(argview.judgezones.FirstOrDefault(_judge => _judge.Obj == arg.Ex && _judge.E == Enum_PouJudgeZone.RightLine));
                            }
                        }
                    }
                }
            }
            // When obj is the expression of an argument that is a connected output or ENO, the
            // unit's RightLine is added too. The cast requires that argument's parent to be a
            // unit.
            if (obj.Parent is IPouArg)
            {
                IPouArg argument = (IPouArg)obj.Parent;
                IPouUnit unit = (IPouUnit)argument.Parent;
                PouViewObject argview = unit.View as PouViewObject;
                if (argument.IsConnectedOutput || argument.IsENO)
                {
                    if (argview != null)
                    {
                        res.Add(argview.judgezones.FirstOrDefault(_judge => _judge.Obj == unit && _judge.E == Enum_PouJudgeZone.RightLine));
                    }
                }
            }
            // Lookups that found nothing left nulls, which are removed here. No zones give an
            // empty Rect, and one zone gives just its location.
            res = res.Where(_judge => _judge != null).ToList();
            if (res.Count() == 0)
            {
                return new Rect();
            }
            else if (res.Count() == 1)
            {
                return res[0].GetLocation();
            }
            Rect rect = res[0].GetLocation();
            for (int i = 1; i < res.Count(); ++i)
            {
                rect.Union(res[i].GetLocation());
            }
            return rect;
        }

        public Rect GetRightLineFullArea(IPouObj obj)
        {
            if (obj.E == Enum_PouObj.And && obj is IPouSequ && ((IPouSequ)obj).Count > 0)
            {
                return this.GetRightLineFullArea(((IPouSequ)obj)[((IPouSequ)obj).Count - 1]);
            }
            if (obj.View != this)
            {
                var view = obj.View;
                return view != null ? view.GetRightLineFullArea(obj) : new Rect();
            }
            List<PouJudgeZone> res = new List<PouJudgeZone>();
            res.Add(this.judgezones.FirstOrDefault(_judge => _judge.Obj == obj && _judge.E == Enum_PouJudgeZone.RightLine));
            if (obj.Parent?.E == Enum_PouObj.And && obj.Parent is IPouSequ)
            {
                IPouSequ sequ = (IPouSequ)obj.Parent;
                int oi = sequ.IndexOf(obj);
                if (oi + 1 < sequ.Count)
                {
                    IPouObj next = sequ[oi + 1];
                    PouViewObject nextview = next.View as PouViewObject;
                    PouViewObject parview = sequ.View as PouViewObject;
                    if (nextview != null)
                    {
                        res.Add(nextview.judgezones.FirstOrDefault(_judge => _judge.Obj == next && _judge.E == Enum_PouJudgeZone.LeftLine));
                    }
                    if (parview != null)
                    {
                        res.Add(parview.judgezones.FirstOrDefault(_judge => _judge.Obj == next && _judge.E == Enum_PouJudgeZone.LeftLine));
                    }
                }
                if (oi == sequ.Count - 1)
                {
                    PouViewObject parview = sequ.View as PouViewObject;
                    if (parview != null)
                    {
                        res.Add(parview.judgezones.FirstOrDefault(_judge => _judge.Obj == sequ && _judge.E == Enum_PouJudgeZone.RightLine));
                    }
                }
                if (sequ.Parent?.E == Enum_PouObj.Branch && sequ.Parent is IPouSequ)
                {
                    PouViewObject parview = ((IPouSequ)sequ.Parent).View as PouViewObject;
                    if (parview != null)
                    {
                        res.Add(parview.judgezones.FirstOrDefault(_judge => _judge.Obj == sequ && _judge.E == Enum_PouJudgeZone.RightLine));
                    }
                }
            }
            if (obj.Parent?.E == Enum_PouObj.Branch && obj.Parent is IPouSequ)
            {
                PouViewObject parview = ((IPouSequ)obj.Parent).View as PouViewObject;
                if (parview != null)
                {
                    res.Add(parview.judgezones.FirstOrDefault(_judge => _judge.Obj == obj && _judge.E == Enum_PouJudgeZone.RightLine));
                }
            }
            if (obj is IPouUnit && ((IPouUnit)obj).LDBaseLogic.E == Enum_LDBaseLogic.I)
            {
                IPouUnit unit = (IPouUnit)obj;
                for (int i = 0; i < unit.Count; ++i)
                {
                    IPouObj item = unit[i];
                    if (item is IPouArg)
                    {
                        IPouArg arg = (IPouArg)item;
                        if (arg.IsOutput)
                        {
                            if (unit.OutputChild is IPouArg)
                            {
                                arg = (IPouArg)unit.OutputChild;
                            }
                            if (arg.Ex == null)
                            {
                                break;
                            }
                            PouViewObject argview = arg.Ex.View as PouViewObject;
                            if (argview != null)
                            {
                                res.Add(argview.judgezones.FirstOrDefault(_judge => _judge.Obj == arg.Ex && _judge.E == Enum_PouJudgeZone.LeftLine));
                            }
                        }
                    }
                }
            }
            if (obj.Parent is IPouArg)
            {
                IPouArg argument = (IPouArg)obj.Parent;
                IPouUnit unit = (IPouUnit)argument.Parent;
                PouViewObject argview = unit.View as PouViewObject;
                if (argument.IsConnectedInput || argument.IsEN)
                {
                    if (argview != null)
                    {
                        res.Add(argview.judgezones.FirstOrDefault(_judge => _judge.Obj == unit && _judge.E == Enum_PouJudgeZone.LeftLine));
                    }
                }
            }
            res = res.Where(_judge => _judge != null).ToList();
            if (res.Count() == 0)
            {
                return new Rect();
            }
            else if (res.Count() == 1)
            {
                return res[0].GetLocation();
            }
            Rect rect = res[0].GetLocation();
            for (int i = 1; i < res.Count(); ++i)
            {
                rect.Union(res[i].GetLocation());
            }
            return rect;
        }

        /// <summary>
        /// Fixed value width by output data type: 32 for BYTE, SINT and USINT; 64 for WORD, INT and
        /// UINT; 128 for DWORD, DINT, UDINT and REAL; 256 for LWORD, LINT, ULINT and LREAL. BOOL,
        /// an unlisted type or no type gives 40.
        /// </summary>
        public double GetOutputValueWidth(IPouObj obj)
        {
            double width = 40;
            switch (obj.OutputType?.E)
            {
                case Enum_CsDataType.BOOL: width = 40; break;
                case Enum_CsDataType.BYTE:
                case Enum_CsDataType.SINT:
                case Enum_CsDataType.USINT: width = 32; break;
                case Enum_CsDataType.WORD:
                case Enum_CsDataType.INT:
                case Enum_CsDataType.UINT: width = 64; break;
                case Enum_CsDataType.DWORD:
                case Enum_CsDataType.DINT:
                case Enum_CsDataType.UDINT:
                case Enum_CsDataType.REAL: width = 128; break;
                case Enum_CsDataType.LWORD:
                case Enum_CsDataType.LINT:
                case Enum_CsDataType.ULINT:
                case Enum_CsDataType.LREAL: width = 256; break;
            }
            if (obj is IPouArg)
            {
                IPouArg arg = (IPouArg) obj;
                if (arg.Monitor != null && arg.Monitor.Variable != null &&
                    arg.Parent is IPouUnit && ((IPouUnit)arg.Parent).LDBaseLogic.E == Enum_LDBaseLogic.I)
                {
                    ICsVar variable = arg.Monitor.Variable;
                    if (variable.Monitor != null && !string.IsNullOrEmpty(variable.Monitor.PrepareValue))
                    {
                        width *= 2;
                    }
                }
            }
            return width;
        }

        /// <summary>
        /// Builds the regions to highlight where EnBool or EnoBool is set, in the parent's
        /// coordinates through a translation by this view's offset. Child clips are nested inside,
        /// so their own translations combine with this one and land at the child's place. Core
        /// types not listed below give an empty group.
        /// </summary>
        public Geometry GetAccessPathClip()
        {
            GeometryGroup geo = new GeometryGroup();
            TranslateTransform trans = new TranslateTransform();
            trans.X = this.rect.X;
            trans.Y = this.rect.Y;
            geo.Transform = trans;
            // An empty element is lit over its whole area when EnBool is set.
            if (this.core is IPouEmpty)
            {
                if (this.core.EnBool)
                {
                    var rect = new RectangleGeometry(new Rect(new Point(0, 0), this.rect.Size));
                    geo.Children.Add(rect);
                }
                return geo;
            }
            else if (this.core is IPouUnit)
            {
                IPouUnit unit = (IPouUnit)this.core;
                // SET and R light the whole view when both flags are set, and only the part left
                // of the centre symbol when only EnBool is. Example: width 80 gives cx = 40 - 10 =
                // 30.
                if (unit.LDBaseLogic.E == Enum_LDBaseLogic.SET || unit.LDBaseLogic.E == Enum_LDBaseLogic.R)
                {
                    double cx = this.rect.Width / 2 - LD_UnitCenterWidth / 2;
                    if (unit.EnBool && unit.EnoBool)
                    {
                        var rect = new RectangleGeometry(new Rect(new Point(0, 0), this.rect.Size));
                        geo.Children.Add(rect);
                    }
                    else if (unit.EnBool)
                    {
                        var rect = new RectangleGeometry(new Rect(0, 0, cx, this.rect.Height));
                        geo.Children.Add(rect);
                    }
                }
                else if (unit.LDBaseLogic.E == Enum_LDBaseLogic.I)
                {
                    if (!unit.EnBool)
                    {
                        return geo;
                    }
                    if (this.layoutwidths == null)
                    {
                        return geo;
                    }
                    if (this.layoutheights == null)
                    {
                        return geo;
                    }
                    if (this.layoutwidths.Count() < 3)
                    {
                        return geo;
                    }
                    if (this.layoutheights.Count() < 2)
                    {
                        return geo;
                    }
                    IPouArg inarg = unit.InputChild as IPouArg;
                    IPouArg outarg = unit.OutputChild as IPouArg;
                    // inarg and outarg fall back to the first input and the first output when
                    // InputChild or OutputChild is not an argument.
                    for (int i = 0; i < unit.Count; ++i)
                    {
                        if (unit[i] is IPouArg)
                        {
                            IPouArg arg = (IPouArg)unit[i];
                            if (arg.IsInput && inarg == null)
                            {
                                inarg = arg;
                            }
                            if (arg.IsOutput && outarg == null)
                            {
                                outarg = arg;
                            }
                            // Expression clips are nested in. An input with EnoBool set lights its
                            // wire from the argument view's output point to the box's inner left
                            // edge. An output with EnBool set lights from the box's inner right
                            // edge to its view's input point. Each strip is LD_UnitMinHeight tall.
                            if (arg.Ex?.View != null)
                            {
                                geo.Children.Add(((PouViewObject)arg.Ex.View).GetAccessPathClip());
                            }
                            if (arg.View != null)
                            {
                                if (arg.IsInput)
                                {
                                    if (arg.EnoBool)
                                    {
                                        var rect = new RectangleGeometry(new Rect(
                                            arg.View.Rect.X + arg.View.OutputPoint.X,
                                            arg.View.Rect.Y + arg.View.OutputPoint.Y - LD_UnitMinHeight / 2,
                                            this.layoutwidths[0] + this.layoutwidths[1] + LD_UnitRectMargin - (arg.View.Rect.X + arg.View.OutputPoint.X),
                                            LD_UnitMinHeight));
                                        geo.Children.Add(rect);
                                    }
                                }
                                else if (arg.IsOutput)
                                {
                                    if (arg.EnBool)
                                    {
                                        var rect = new RectangleGeometry(new Rect(
                                            this.layoutwidths[0] + this.layoutwidths[1] + this.layoutwidths[2] - LD_UnitRectMargin,
                                            arg.View.Rect.Y + arg.View.InputPoint.Y - LD_UnitMinHeight / 2,
                                            arg.View.Rect.X + arg.View.InputPoint.X - (this.layoutwidths[0] + this.layoutwidths[1] + this.layoutwidths[2] - LD_UnitRectMargin),
                                            LD_UnitMinHeight));
                                        geo.Children.Add(rect);
                                    }
                                }
                            }
                        }
                    }
                    // A band LD_UnitMinHeight tall just below the header rows spans the full width
                    // when the unit's EnoBool is set. Otherwise it spans only the input columns,
                    // and only when the chosen input has no expression view.
                    if (unit.EnoBool)
                    {
                        var rect = new RectangleGeometry(new Rect(
                            0,
                            this.layoutheights.Sum(),
                            this.rect.Width,
                            LD_UnitMinHeight));
                        geo.Children.Add(rect);
                    }
                    else if (inarg?.Ex?.View == null)
                    {
                        var rect = new RectangleGeometry(new Rect(
                            0,
                            this.layoutheights.Sum(),
                            this.layoutwidths[0] + this.layoutwidths[1],
                            LD_UnitMinHeight));
                        geo.Children.Add(rect);
                    }
                }
                return geo;
            }
            else if (this.core is IPouSequ && this.core.E == Enum_PouObj.And)
            {
                // A series is lit only through its members' own clips.
                IPouSequ branch = (IPouSequ)this.core;
                for (int i = 0; i < branch.Count; ++i)
                {
                    IPouObj item = branch[i];
                    if (item.View != null)
                    {
                        geo.Children.Add(((PouViewObject)item.View).GetAccessPathClip());
                    }
                }
                return geo;
            }
            else if (this.core is IPouSequ && this.core.E == Enum_PouObj.Branch)
            {
                // Branch: 4-wide strips over the left rail for EnBool and over the right rail for
                // EnoBool, plus each member's clip. Each member with EnoBool also gets a 4-high
                // strip from its output point to the right edge.
                IPouSequ branch = (IPouSequ)this.core;
                if (branch.EnBool)
                {
                    var rect1 = new RectangleGeometry(new Rect(-2, 0, 4, this.rect.Height));
                    geo.Children.Add(rect1);
                }
                if (branch.EnoBool)
                {
                    var rect1 = new RectangleGeometry(new Rect(this.rect.Width - 2, 0, 4, this.rect.Height));
                    geo.Children.Add(rect1);
                }
                for (int i = 0; i < branch.Count; ++i)
                {
                    IPouObj item = branch[i];
                    if (item.View != null)
                    {
                        geo.Children.Add(((PouViewObject)item.View).GetAccessPathClip());
                        if (item.EnoBool)
                        {
                            var rect2 = new RectangleGeometry(new Rect(
                                item.View.Rect.X + item.View.OutputPoint.X,
                                item.View.Rect.Y + item.View.OutputPoint.Y - 2,
                                this.rect.Width - (item.View.Rect.X + item.View.OutputPoint.X),
                                4));
                            geo.Children.Add(rect2);
                        }
                    }
                }
                return geo;
            }
            else if (this.core is IPouSequ && this.core.E == Enum_PouObj.Fork)
            {
                // Fork: only member 0's EnoBool decides. When it is set, strips light its wire to
                // the rail, each later member's lead-in, and the rail at layoutwidths[0] over the
                // full height plus 1 at each end. Math.Max stops member 0's strip from getting a
                // negative width.
                IPouSequ branch = (IPouSequ)this.core;
                bool isexe = false;
                for (int i = 0; i < branch.Count; ++i)
                {
                    IPouObj item = branch[i];
                    if (item.View != null)
                    {
                        geo.Children.Add(((PouViewObject)item.View).GetAccessPathClip());
                        if (i == 0)
                        {
                            isexe = item.EnoBool;
                        }
                        if (isexe)
                        {
                            if (i == 0)
                            {
                                var rect1 = new RectangleGeometry(new Rect(
                                    item.View.Rect.X + item.View.OutputPoint.X,
                                    item.View.Rect.Y + item.View.OutputPoint.Y - 2,
                                    Math.Max(0, this.layoutwidths[0] - (item.View.Rect.X + item.View.OutputPoint.X) - 2), 4));
                                geo.Children.Add(rect1);
                            }
                            else
                            {
                                var rect1 = new RectangleGeometry(new Rect(
                                    this.layoutwidths[0] + 2,
                                    item.View.Rect.Y + item.View.InputPoint.Y - 2,
                                    item.View.Rect.X + item.View.InputPoint.X - this.layoutwidths[0], 4));
                                geo.Children.Add(rect1);
                            }
                        }
                    }
                }
                if (isexe)
                {
                    var rect3 = new RectangleGeometry(new Rect(this.layoutwidths[0] - 2, -1, 4, this.rect.Height + 2));
                    geo.Children.Add(rect3);
                }
                return geo;
            }
            else if (this.core is IPouFrom)
            {
                // A From is lit over its whole rect only when it is drawn as a short wire, not
                // linked to a To at a higher FromToLevel, and EnoBool is set.
                IPouFrom from = (IPouFrom)this.core;
                if ((from.To == null || from.To.FromToLevel <= from.FromToLevel) && from.EnoBool)
                {
                    var rect1 = new RectangleGeometry(new Rect(new Point(0, 0), this.rect.Size));
                    geo.Children.Add(rect1);
                }
                return geo;
            }
            else if (this.core is IPouTo)
            {
                // A To follows the same rule as From: whole rect, short-wire case only, EnoBool
                // set.
                IPouTo to = (IPouTo)this.core;
                if (to.From == null || to.From.FromToLevel <= to.FromToLevel)
                {
                    if (to.EnoBool)
                    {
                        var rect1 = new RectangleGeometry(new Rect(new Point(0, 0), this.rect.Size));
                        geo.Children.Add(rect1);
                    }
                }
                return geo;
            }
            else
            {
                return geo;
            }
        }
    }
}
