/*
 * Builds the drawings and click targets for sequential function chart elements and lays them out
 * as a tree. Create gives every child a view before its parent, because a parent's Reset reads
 * each child's size and connection points and then positions the child by writing its Rect offset
 * and translation. Each view keeps a geometry in its own local coordinates, a Rect whose X and Y
 * are its offset inside the parent's view, input and output points where connecting lines attach,
 * and judge zones. Hit walks down the tree, moving the point into each child's frame. GetLocation
 * walks up the Parent chain, adding up the offsets.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.SFCs;
using Draverio.Common.UI.Fonts;
using Draverio.Core.CodeSys.SFCs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Draverio.View.CodeSys.SFCs
{
    /// <summary>
    /// View for one chart element. Its geometry, zones and points are all relative to its own
    /// top-left corner. The parent sets X and Y of its Rect.
    /// </summary>
    public class PouSfcViewObject : IPouSfcViewObject
    {
        /// <summary>
        /// Returns the element's existing view, or builds views bottom-up: the children first,
        /// recursively, then this element. Returns null for a null element.
        /// </summary>
        public static IPouSfcViewObject Create(IPouSfcObj obj)
        {
            if (obj == null)
            {
                return null;
            }
            // An existing view is reused as it is. Its children are not revisited, and it is not
            // reset again.
            if (obj.View != null) { return obj.View; }

            // Children of a sequence are built before the sequence, so the constructor's Reset
            // below can read their finished sizes.
            if (obj is IPouSfcSequ _sequ)
            {
                for (int i = 0; i < _sequ.Count; i++)
                {
                    IPouSfcObj _o = _sequ[i];
                    if (_o != null && _o.View == null)
                    {
                        _o.View = PouSfcViewObject.Create(_o);
                    }
                }
            }
            else if (obj is IPouSfcUnit _unit)
            {
                // A unit's actions get views first too. The unit's Reset places them beside, or
                // inside, the step box.
                for (int i = 0; i < _unit.Count; i++)
                {
                    IPouSfcAction _a = _unit[i];
                    if (_a != null && _a.View == null)
                    {
                        _a.View = PouSfcViewObject.Create(_a);
                    }
                }
            }

            // The view is stored on the element before returning. Parents and later Create calls
            // find it through obj.View.
            return obj.View = new PouSfcViewObject(obj);
        }

        /// <summary>
        /// Lays the view out at once through Reset, so its core's children must already have views
        /// for their positions to be included.
        /// </summary>
        public PouSfcViewObject(IPouSfcObj _core)
        {
            this.core = _core;
            // Replaced again by Reset. This assignment only matters when the core is null and
            // Reset returns early.
            this.judgezones = new List<PouSfcJudgeZone>();

            this.Reset();
        }

        /// <summary>
        /// Layout sizes in device-independent units, shared by every view. They are public and
        /// mutable. A change only affects views whose Reset runs afterwards.
        /// </summary>
        public static Double SFC_StepMargin = 4;
        public static Double SFC_StepMinWidth = 90;
        public static Double SFC_StepMinHeight = 45;

        public static Double SFC_TranMinWidth = 40;
        public static Double SFC_TranMinHeight = 20;
        public static Double SFC_TranInnerWidth = 16;
        public static Double SFC_TextHorizontalMargin = 16;
        public static Double SFC_TextVerticalMargin = 4;

        /// <summary>
        /// Height of the strip above and below the branches of a parallel or alternative sequence.
        /// The horizontal branch bars are drawn in this strip.
        /// </summary>
        public static Double SFC_BranchSideHeight = 8;

        public static Double SFC_ActiveIconSize = 8;
        public static Double SFC_EntryAndExitIconSize = 12;
        /// <summary>
        /// An associated action is drawn as a blank lead-in of this width, then a flag box, then a
        /// name box. The unit draws its connecting line across the lead-in.
        /// </summary>
        public static Double SFC_AssocienceActionLineWidth = 24;
        public static Double SFC_AssocienceActionFlagWidth = 32;
        public static Double SFC_AssocienceActionNameWidth = 80;
        public static Double SFC_AssocienceActionMinHeight = 20;

        private IPouSfcObj core = null;
        public IPouSfcObj Core { get => this.core; }


        public Geometry Geometry { get => geo; }
        private Geometry geo = null;

        /// <summary>
        /// Size of the whole element including its attached actions. X and Y are the offset inside
        /// the parent view, written by the parent's Reset.
        /// </summary>
        public Rect Rect { get => rect; }
        private Rect rect = new Rect();
        /// <summary>
        /// Points where the incoming and outgoing chart lines attach, in this view's local
        /// coordinates. Sequences use them to line up consecutive elements vertically.
        /// </summary>
        public Point InputPoint { get => inputpoint; }
        private Point inputpoint = new Point();
        public Point OutputPoint { get => outputpoint; }
        private Point outputpoint = new Point();

        /// <summary>
        /// Clickable regions in local coordinates. Hit tests them in list order, so an earlier zone
        /// wins where zones overlap.
        /// </summary>
        public IList<PouSfcJudgeZone> JudgeZones { get => judgezones; }
        List<PouSfcJudgeZone> judgezones = null;

        

        #region Reset


        /// <summary>
        /// Recomputes geometry, size, connection points and zones from the core element. It chooses
        /// a layout by the element's type and kind. Children must already be laid out. This view's
        /// Rect X and Y are left to the parent.
        /// </summary>
        public void Reset()
        {
            if (core == null) { return; }

            // Zones are rebuilt from scratch on every reset, so stale zones from an earlier layout
            // never remain.
            this.judgezones = new List<PouSfcJudgeZone>();

            if (this.core is IPouSfcUnit _unit)
            {
                GeometryGroup _group = new GeometryGroup();

                PouSfcJudgeZone _zone = new PouSfcJudgeZone(this);

                // Text is measured with the active font of the unit style, so box sizes follow the
                // rendered name.
                FontUnit _fb = App.FS[Enum_FontUsage.SfcUnit, Enum_FontStatus.Active];
                FormattedText _formtext_name = this.GetFormattedText(_unit.Name, _fb);

                // The base size is the name plus text margin plus step margin on both sides.
                // Example: a name 30 wide gives 30 + (16 + 4) * 2 = 70.
                double _width = _formtext_name.Width + (SFC_TextHorizontalMargin + SFC_StepMargin) * 2;
                double _height = _formtext_name.Height + (SFC_TextVerticalMargin + SFC_StepMargin) * 2;
                // A step box is kept at least 90 by 45, then grown by a margin on each side.
                // Example: width 70 is raised to 90, then 98; the drawn box spans x 4 to 94.
                if (_unit.E == Enum_PouSfcObj.Act)
                {
                    _width = Math.Max(_width, SFC_StepMinWidth);
                    _height = Math.Max(_height, SFC_StepMinHeight);

                    _width += SFC_StepMargin * 2;
                    _height += SFC_StepMargin * 2;
                }

                // Associated actions are stacked top to bottom in a column just right of the step
                // box. Here the running Y is tracked, and the column's width.
                double _max_in_actions = 0;
                double _count_in_actions = 0;

                for (int i = 0; i < _unit.Count; i++)
                {
                    IPouSfcAction _action = _unit[i];

                    if (_action != null)
                    {
                        // Only associated actions go in the column. Active, entry and exit actions
                        // are placed as corner icons in the second loop, once the final height is
                        // known.
                        if (_action.View is PouSfcViewObject _show && _action.E == Enum_PouSfcObj.AssocienceAction)
                        {
                            // The action's position is written into its Rect, then its geometry is
                            // translated to match. Its own Reset does not set these later.
                            _show.rect.X = _width;
                            _show.rect.Y = _count_in_actions;
                            _show.TransformGeometry();

                            _group.Children.Add(_show.Geometry);

                            // Draws a horizontal line from one margin left of the action to the
                            // left edge of its flag box, at the flag's mid-height. It crosses the
                            // blank lead-in of the action's layout.
                            _group.Children.Add(this.DrawLinePairs(
                                new Point(_show.Rect.X - SFC_StepMargin, _show.Rect.Y + _show.inputpoint.Y),
                                new Point(_show.Rect.X + _show.inputpoint.X, _show.Rect.Y + _show.inputpoint.Y)));

                            _max_in_actions = Math.Max(_max_in_actions, _show.Rect.Width);

                            _count_in_actions += _show.Rect.Height;
                        }
                    }
                }


                // The step grows to at least the height of the stacked actions, so the column
                // never sticks out below it.
                _height = Math.Max(_height, _count_in_actions);


                if (_unit.E == Enum_PouSfcObj.Act)
                {
                    this.geo = _group;
                    // The outer rect adds the action column and one more margin on each side. The
                    // box width alone (_width) is still used for the connection points and corner
                    // icons.
                    this.rect.Width = _width + _max_in_actions + SFC_StepMargin * 2;
                    this.rect.Height = _height + SFC_StepMargin * 2;

                    // Connection points sit on the top and bottom edges of the step box, centred
                    // horizontally. The box runs from one margin in to one margin short of _width
                    // and _height.
                    this.inputpoint = new Point(_width / 2, SFC_StepMargin);
                    this.outputpoint = new Point(_width / 2, _height - SFC_StepMargin);

                    Rect _rect = new Rect(
                        SFC_StepMargin,
                        SFC_StepMargin,
                        _width - SFC_StepMargin * 2,
                        _height - SFC_StepMargin * 2);
                    _group.Children.Add(new RectangleGeometry(_rect));
                    // An initial step gets a second rectangle inset by 2 inside the first, drawing
                    // a double border.
                    if (_unit.IsInitial)
                    {
                        _group.Children.Add(new RectangleGeometry(new Rect(
                            SFC_StepMargin + 2,
                            SFC_StepMargin + 2,
                            _width - SFC_StepMargin * 2 - 4,
                            _height - SFC_StepMargin * 2 - 4)));
                    }

                    // The name is centred and wrapped to the inner text width, which matches the
                    // base width measured above.
                    _formtext_name.TextAlignment = TextAlignment.Center;
                    _formtext_name.MaxTextWidth = _width - (SFC_TextHorizontalMargin + SFC_StepMargin) * 2;
                    // The text zone is added before the box-wide Center zone. The text zone lies
                    // inside the box, so Hit reports a click on the name as Text rather than
                    // Center.
                    _zone.E = Enum_PouSfcJudgeZone.Text;
                    _zone.Rect = new Rect(
                        SFC_TextHorizontalMargin + SFC_StepMargin,
                        SFC_TextVerticalMargin + SFC_StepMargin,
                        _width - (SFC_TextHorizontalMargin + SFC_StepMargin) * 2,
                        _formtext_name.Height);
                    _zone.Text = _formtext_name;
                    _zone.Obj = _unit;
                    this.judgezones.Add(_zone);

                    _zone = new PouSfcJudgeZone(this);
                    _zone.E = Enum_PouSfcJudgeZone.Center;
                    _zone.Rect = _rect;
                    _zone.Obj = _unit;
                    this.judgezones.Add(_zone);
                }
                else if (_unit.E == Enum_PouSfcObj.Tran)
                {
                    // The vertical line sits at (40 - 16) / 2 = 12 from the left, so the 24-wide
                    // click zone below spans x 0 to 24.
                    double _linex_offset = (SFC_TranMinWidth - SFC_TranInnerWidth) / 2;

                    // Example: a name 50 wide gives 12 + 16 + 16 * 2 + 50 = 110, unless the base
                    // width computed earlier is larger.
                    _width = Math.Max(_width, _linex_offset + SFC_TranInnerWidth + SFC_TextHorizontalMargin * 2 + _formtext_name.Width);
                    _height = Math.Max(_height, SFC_TranMinHeight);
                    
                    this.geo = _group;
                    this.rect.Width = _width;
                    this.rect.Height = _height;

                    this.inputpoint = new Point(_linex_offset, 0);
                    this.outputpoint = new Point(_linex_offset, _height);

                    // Points are taken in pairs: a vertical line from the input to mid-height,
                    // then a 4-unit stub to the right. The filled arrowhead starts where the stub
                    // ends.
                    _group.Children.Add(this.DrawLinePairs(
                        this.inputpoint,
                        new Point(_linex_offset, _height / 2),
                        new Point(_linex_offset, _height / 2),
                        new Point(_linex_offset + 4, _height / 2)));
                    // A filled triangle 12 high pointing right, from x 16 to 24, at the end of the
                    // stub.
                    _group.Children.Add(this.DrawPolygon(
                        new Point(_linex_offset + 4, _height / 2 - 6),
                        new Point(_linex_offset + 4, _height / 2 + 6),
                        new Point(_linex_offset + 12, _height / 2)));


                    // The label starts one inner width and one text margin right of the line, at x
                    // 12 + 16 + 16 = 44.
                    _zone.E = Enum_PouSfcJudgeZone.Text;
                    _zone.Obj = _unit;
                    _zone.Rect = new Rect(
                        _linex_offset + SFC_TranInnerWidth + SFC_TextHorizontalMargin,
                        SFC_TextVerticalMargin,
                        _formtext_name.Width,
                        _formtext_name.Height);
                    _zone.Text = _formtext_name;
                    this.judgezones.Add(_zone);

                    _zone = new PouSfcJudgeZone(this);
                    _zone.E = Enum_PouSfcJudgeZone.Center;
                    _zone.Rect = new Rect(
                        _linex_offset - 12,
                        0,
                        24,
                        _height);
                    _zone.Obj = _unit;
                    this.judgezones.Add(_zone);
                }





                // Second pass, after the final _width and _height are known. Corner icons are
                // placed inside the box, aligned to its inner margin.
                for (int i = 0; i < _unit.Count; i++)
                {
                    IPouSfcAction _action = _unit[i];
                    if (_action != null)
                    {
                        if (_action.View is PouSfcViewObject _show)
                        {
                            if (_action.E == Enum_PouSfcObj.ActiveAction)
                            {
                                // The active icon sits in the top-right corner. It gets no zone,
                                // so clicks there fall through to the unit's own Center zone.
                                _show.rect.X = _width - _show.rect.Width - SFC_StepMargin;
                                _show.rect.Y = SFC_StepMargin;
                                _show.TransformGeometry();
                                _group.Children.Add(_show.Geometry);
                            }
                            else if (_action.E == Enum_PouSfcObj.EntryAction)
                            {
                                _show.rect.X = SFC_StepMargin;
                                _show.rect.Y = _height - SFC_StepMargin - _show.rect.Height;
                                _show.TransformGeometry();
                                _group.Children.Add(_show.Geometry);

                                _zone = new PouSfcJudgeZone(this);
                                _zone.E = Enum_PouSfcJudgeZone.Center;
                                _zone.Rect = _show.Rect;
                                _zone.Obj = _action;
                                // Inserted at the front so Hit finds the icon before the Center
                                // zone that covers the same area.
                                this.judgezones.Insert(0, _zone);
                            }
                            else if (_action.E == Enum_PouSfcObj.ExitAction)
                            {
                                // The exit icon sits in the bottom-right corner and, like the
                                // entry icon, goes to the front of the zone list.
                                _show.rect.X = _width - _show.rect.Width - SFC_StepMargin;
                                _show.rect.Y = _height - SFC_StepMargin - _show.rect.Height;
                                _show.TransformGeometry();
                                _group.Children.Add(_show.Geometry);

                                _zone = new PouSfcJudgeZone(this);
                                _zone.E = Enum_PouSfcJudgeZone.Center;
                                _zone.Rect = _show.Rect;
                                _zone.Obj = _action;
                                this.judgezones.Insert(0, _zone);
                            }
                        }
                    }
                }

                
            }
            else if (this.core is IPouSfcAction _action)
            {
                // An active action is a small filled right triangle at the origin. Its position is
                // set later by the owning unit.
                if (_action.E == Enum_PouSfcObj.ActiveAction)
                {
                    StreamGeometry _geo = new StreamGeometry();
                    double _width = SFC_ActiveIconSize;
                    double _height = SFC_ActiveIconSize;
                    using (StreamGeometryContext _ctx = _geo.Open())
                    {
                        _ctx.BeginFigure(new Point(0, 0), true, true);
                        _ctx.LineTo(new Point(0, _height), true, false);
                        _ctx.LineTo(new Point(_width, 0), true, false);

                        // Three hatch lines across the triangle. For i = 1, 2, 3 each runs from
                        // (i/3 of the width, 0) down to (0, (4 - i)/3 of the height). With size 8
                        // the first line is (2.67, 0) to (0, 8).
                        for (int i = 1; i <= 3; i++)
                        {
                            _ctx.BeginFigure(new Point(_width * i / 3, 0), true, false);
                            _ctx.LineTo(new Point(0, _height * (3-i+1) / 3), true, false);
                        }
                    }

                    this.geo = _geo;

                    this.rect.X = 0;
                    this.rect.Y = 0;
                    this.rect.Width = _width;
                    this.rect.Height = _height;
                }
                else if (_action.E == Enum_PouSfcObj.EntryAction || _action.E == Enum_PouSfcObj.ExitAction)
                {
                    // Entry and exit actions are a plain 12 by 12 square. They get no zone of
                    // their own; the owning unit adds one with the action as its object.
                    double _width = SFC_EntryAndExitIconSize;
                    double _height = SFC_EntryAndExitIconSize;

                    this.rect.X = 0;
                    this.rect.Y = 0;
                    this.rect.Width = _width;
                    this.rect.Height = _height;
                    this.geo = new RectangleGeometry(this.rect);
                }
                else
                {
                    // Any other action kind gets the associated-action layout: a lead-in, then the
                    // flag box, then the name box.
                    double _linewidth = SFC_AssocienceActionLineWidth;
                    double _flagwidth = SFC_AssocienceActionFlagWidth;
                    double _namewidth = SFC_AssocienceActionNameWidth;
                    double _height = SFC_AssocienceActionMinHeight;

                    FontUnit _fb = App.FS[Enum_FontUsage.SfcUnit, Enum_FontStatus.Active];
                    FormattedText _formtext_flag = this.GetFormattedText(_action.Flag, _fb);
                    FormattedText _formtext_name = this.GetFormattedText(_action.Name, _fb);

                    GeometryGroup _group = new GeometryGroup();

                    // Each box holds its text plus a text margin on each side, with a minimum of
                    // 32 and 80. Example: a flag 10 wide gives max(32, 10 + 32) = 42.
                    _flagwidth = Math.Max(_flagwidth, _formtext_flag.Width + SFC_TextHorizontalMargin * 2);
                    _namewidth = Math.Max(_namewidth, _formtext_name.Width + SFC_TextHorizontalMargin * 2);
                    _height = Math.Max(_height, _formtext_flag.Height + SFC_TextVerticalMargin * 2);
                    _height = Math.Max(_height, _formtext_name.Height + SFC_TextVerticalMargin * 2);
                    

                    // Both boxes share the same height. The lead-in strip from x 0 to the line
                    // width is left empty for the unit's connecting line.
                    Rect _rect_flag = new Rect(_linewidth, 0, _flagwidth, _height);
                    Rect _rect_name = new Rect(_linewidth + _flagwidth, 0, _namewidth, _height);
                    _group.Children.Add(new RectangleGeometry(_rect_flag));
                    _group.Children.Add(new RectangleGeometry(_rect_name));


                    PouSfcJudgeZone _zone = new PouSfcJudgeZone(this);
                    _zone.E = Enum_PouSfcJudgeZone.Flag;
                    _zone.Rect = _rect_flag;
                    _zone.Text = _formtext_flag;
                    _zone.Obj = this.core;
                    this.judgezones.Add(_zone);

                    _zone = new PouSfcJudgeZone(this);
                    _zone.E = Enum_PouSfcJudgeZone.Text;
                    _zone.Rect = _rect_name;
                    _zone.Text = _formtext_name;
                    _zone.Obj = this.core;
                    this.judgezones.Add(_zone);


                    this.geo = _group;

                    this.rect.X = 0;
                    this.rect.Y = 0;
                    this.rect.Width = _linewidth + _flagwidth + _namewidth;
                    this.rect.Height = _height;

                    // The input point is the left edge of the flag box at mid-height. The owning
                    // unit draws its connecting line to this point.
                    this.inputpoint.X = _linewidth;
                    this.inputpoint.Y = _height / 2;
                    this.outputpoint.X = _linewidth + _flagwidth + _namewidth;
                    this.outputpoint.Y = _height / 2;
                }
            }
            else if (this.core is IPouSfcTran _tran)
            {
                GeometryGroup _group = new GeometryGroup();
                PouSfcJudgeZone _zone = new PouSfcJudgeZone(this);

                // The transition line runs at x = 40 / 2 = 20, with a bar across it 16 wide from x
                // 12 to 28.
                double _linex_offset = SFC_TranMinWidth / 2;


                FontUnit _fb = App.FS[Enum_FontUsage.SfcUnit, Enum_FontStatus.Active];
                FormattedText _formtext_condition = this.GetFormattedText(_tran.Condition, _fb);

                // Example: a condition 60 wide gives 20 + 8 + 32 + 60 = 120. The height is the
                // text plus 8, but at least 20.
                double _width = _linex_offset + SFC_TranInnerWidth / 2 + SFC_TextHorizontalMargin * 2 + _formtext_condition.Width;
                double _height = Math.Max(_formtext_condition.Height + SFC_TextVerticalMargin * 2, SFC_TranMinHeight);

                this.geo = _group;
                this.rect.Width = _width;
                this.rect.Height = _height;

                this.inputpoint = new Point(_linex_offset, 0);
                this.outputpoint = new Point(_linex_offset, _height);

                // Two pairs: a vertical line from the input point to the output point, then the
                // horizontal bar at mid-height.
                _group.Children.Add(this.DrawLinePairs(
                    this.inputpoint,
                    this.outputpoint,
                    new Point(_linex_offset - SFC_TranInnerWidth / 2, _height / 2),
                    new Point(_linex_offset + SFC_TranInnerWidth / 2, _height / 2)));

                // The Center zone covers only the bar's width over the full height. The Text zone
                // sits beside it, starting at x 20 + 8 + 16 = 44.
                _zone.E = Enum_PouSfcJudgeZone.Center;
                _zone.Obj = _tran;
                _zone.Rect = new Rect(
                    _linex_offset - SFC_TranInnerWidth / 2,
                    0,
                    SFC_TranInnerWidth,
                    _height);
                this.judgezones.Add(_zone);

                _zone = new PouSfcJudgeZone(this);
                _zone.E = Enum_PouSfcJudgeZone.Text;
                _zone.Obj = _tran;
                _zone.Rect = new Rect(
                    _linex_offset + SFC_TranInnerWidth / 2 + SFC_TextHorizontalMargin,
                    SFC_TextVerticalMargin,
                    _formtext_condition.Width,
                    _formtext_condition.Height);
                _zone.Text = _formtext_condition;
                this.judgezones.Add(_zone);
            }
            else if (this.core is IPouSfcSequ _sequ_1 && core.E == Enum_PouSfcObj.Series)
            {
                // Series layout stacks children top to bottom. Each child is shifted so its input
                // lies directly under the previous child's output, which keeps the connecting
                // lines vertical.
                GeometryGroup _group = new GeometryGroup();

                double _offset_x = 0;
                double _offset_y = 0;

                // First pass: finds how far left of the first input point any child extends, so
                // that no child gets a negative X.
                double _max_width = 0;

                for (int i = 0; i < _sequ_1.Count; i++)
                {
                    IPouSfcObj _o = _sequ_1[i];
                    if (_o != null)
                    {
                        if (_o.View is PouSfcViewObject _show)
                        {
                            // _offset_x is how far the line has drifted from its start. Example:
                            // children with input/output X of 20/20, 50/30 and 10/10 give 20, then
                            // 50 with drift -20, then 10 + 20 = 30. The result is 50.
                            _max_width = Math.Max(_max_width, _show.inputpoint.X - _offset_x);
                            _offset_x -= _show.inputpoint.X;
                            _offset_x += _show.outputpoint.X;
                        }
                    }
                }

                double _max_width_2 = 0;

                // Second pass starts the line at that margin. In the example the children land at
                // X 30, 0 and 20.
                _offset_x = _max_width;

                for (int i = 0; i < _sequ_1.Count; i++)
                {
                    IPouSfcObj _o = _sequ_1[i];
                    if (_o != null)
                    {
                        if (_o.View is PouSfcViewObject _show)
                        {
                            // The sequence's input point is the first child's input, moved into
                            // this view's frame.
                            if (i == 0)
                            {
                                this.inputpoint.X = _offset_x;
                                this.inputpoint.Y = _show.inputpoint.Y;
                            }

                            // A connector runs from the previous child's output down to this
                            // child's input. Both have the same X, because _offset_x still holds
                            // the previous output's X. No connector is drawn when the previous
                            // entry is null or has no view.
                            if (i - 1 >= 0 && _sequ_1[i-1]?.View is PouSfcViewObject _sub)
                            {
                                _group.Children.Add(this.DrawLinePairs(
                                    new Point(_offset_x, _offset_y - _sub.rect.Height + _sub.outputpoint.Y),
                                    new Point(_offset_x, _offset_y + _show.inputpoint.Y)));
                            }

                            // The child is placed so its input point falls on the current line
                            // position. Its geometry is then translated to that spot.
                            _show.rect.X = _offset_x - _show.inputpoint.X;
                            _show.rect.Y = _offset_y;
                            _show.TransformGeometry();
                            _group.Children.Add(_show.Geometry);

                            _offset_y += _show.rect.Height;
                            _offset_x -= _show.inputpoint.X;
                            _offset_x += _show.outputpoint.X;

                            // Width is the rightmost child edge. Thanks to the first pass, nothing
                            // lies left of 0.
                            _max_width_2 = Math.Max(_max_width_2, _show.rect.Right);

                            // The output point is the last child's output, converted using that
                            // child's Y offset.
                            if (i == _sequ_1.Count - 1)
                            {
                                this.outputpoint.X = _offset_x;
                                this.outputpoint.Y = _offset_y - _show.rect.Height + _show.outputpoint.Y;
                            }
                        }
                    }
                }



                this.geo = _group;
                this.rect.Width = _max_width_2;
                this.rect.Height = _offset_y;
            }
            else if (this.core is IPouSfcSequ _sequ_2)
            {
                // Parallel or alternative layout puts the children side by side below an 8-high
                // branch strip, with the same strip below the tallest child.
                GeometryGroup _group = new GeometryGroup();

                double _offset_x = 0;
                double _offset_y = SFC_BranchSideHeight;

                double _in_x = 0;
                double _out_x = 0;

                double _in_x_last = 0;
                double _out_x_last = 0;

                double _max_height = 0;


                // First pass finds the tallest child. Every branch line is extended down to a
                // shared bottom edge.
                for (int i = 0; i < _sequ_2.Count; i++)
                {
                    IPouSfcObj _o = _sequ_2[i];
                    if (_o != null)
                    {
                        if (_o.View is PouSfcViewObject _show)
                        {
                            _max_height = Math.Max(_max_height, _show.rect.Height);
                        }
                    }
                }

                for (int i = 0; i < _sequ_2.Count; i++)
                {
                    IPouSfcObj _o = _sequ_2[i];
                    if (_o != null)
                    {
                        if (_o.View is PouSfcViewObject _show)
                        {
                            if (i == 0)
                            {
                                // The first child's connection X values become this view's input
                                // and output points. The last child's values are the far ends of
                                // the horizontal bars.
                                _in_x = _offset_x + _show.inputpoint.X;
                                _out_x = _offset_x + _show.outputpoint.X;
                            }
                            if (i == _sequ_2.Count - 1)
                            {
                                _in_x_last = _offset_x + _show.inputpoint.X;
                                _out_x_last = _offset_x + _show.outputpoint.X;
                            }

                            _show.rect.X = _offset_x;
                            _show.rect.Y = _offset_y;

                            _show.TransformGeometry();
                            _group.Children.Add(_show.geo);

                            // A vertical line runs from the top of the view down to the child's
                            // input. Every child after the first starts 4 lower (alternative) or 2
                            // lower (otherwise), so only the first branch reaches the top edge.
                            Point _pivot_input = new Point(_offset_x + _show.inputpoint.X, 0);
                            Point _pivot_output = new Point(_pivot_input.X, _offset_y + _show.inputpoint.Y);
                            if (i > 0)
                            {
                                _pivot_input.Y += _sequ_2.E == Enum_PouSfcObj.Alternative ? 4 : 2;
                            }
                            _group.Children.Add(this.DrawLinePairs(_pivot_input, _pivot_output));

                            // A vertical line runs from the child's output down to y = 8 + tallest
                            // height + 8. Every child after the first stops 4 or 2 short, so only
                            // the first branch reaches the bottom edge.
                            Point _pivot_input_2 = new Point(_offset_x + _show.outputpoint.X, _offset_y + _show.outputpoint.Y);
                            Point _pivot_output_2 = new Point(_pivot_input_2.X, _offset_y + _max_height);
                            _pivot_output_2.Y += SFC_BranchSideHeight;
                            if (i > 0)
                            {
                                _pivot_output_2.Y -= _sequ_2.E == Enum_PouSfcObj.Alternative ? 4 : 2;
                            }
                            _group.Children.Add(this.DrawLinePairs(_pivot_input_2, _pivot_output_2));

                            _offset_x += _show.rect.Width;
                        }
                    }
                }


                if (_sequ_2.Count > 1 && _in_x_last > _in_x)
                {
                    Point _pivot_begin = new Point();
                    Point _pivot_end = new Point();

                    if (_sequ_2.E == Enum_PouSfcObj.Parallal)
                    {
                        _pivot_begin.X = _in_x;
                        _pivot_begin.Y = (SFC_BranchSideHeight / 2) - 1;
                        _pivot_end.X = _in_x_last;
                        _pivot_end.Y = _pivot_begin.Y;
                        _group.Children.Add(this.DrawLinePairs(_pivot_begin, _pivot_end));

                        _pivot_begin.Y += 3;
                        _pivot_end.Y += 3;

                        _group.Children.Add(this.DrawLinePairs(_pivot_begin, _pivot_end));
                    }
                    else
                    {
                        _pivot_begin.X = _in_x;
                        _pivot_begin.Y = SFC_BranchSideHeight / 2;
                        _pivot_end.X = _in_x_last;
                        _pivot_end.Y = _pivot_begin.Y;
                        _group.Children.Add(this.DrawLinePairs(_pivot_begin, _pivot_end));
                    }
                }

                // The bottom bars mirror the top ones. With a tallest child of 100, the parallel
                // lines are at y 110 and 113, and the single line at 112, in a view 116 high.
                if (_sequ_2.Count > 1 && _out_x_last > _out_x)
                {
                    Point _pivot_begin = new Point();
                    Point _pivot_end = new Point();


                    if (_sequ_2.E == Enum_PouSfcObj.Parallal)
                    {
                        _pivot_begin.X = _out_x;
                        _pivot_begin.Y = _offset_y + _max_height + SFC_BranchSideHeight / 2 - 2;
                        _pivot_end.X = _out_x_last;
                        _pivot_end.Y = _pivot_begin.Y;
                        _group.Children.Add(this.DrawLinePairs(_pivot_begin, _pivot_end));

                        _pivot_begin.Y += 3;
                        _pivot_end.Y += 3;
                        _group.Children.Add(this.DrawLinePairs(_pivot_begin, _pivot_end));
                    }
                    else
                    {
                        _pivot_begin.X = _out_x;
                        _pivot_begin.Y = _offset_y + _max_height + SFC_BranchSideHeight / 2;
                        _pivot_end.X = _out_x_last;
                        _pivot_end.Y = _pivot_begin.Y;
                        _group.Children.Add(this.DrawLinePairs(_pivot_begin, _pivot_end));
                    }
                }

                this.geo = _group;
                this.rect.Width = _offset_x;
                this.rect.Height = _offset_y + _max_height + SFC_BranchSideHeight;

                // The whole branch is entered at the first child's input X on the top edge and
                // left at the first child's output X on the bottom edge.
                this.inputpoint.X = _in_x;
                this.inputpoint.Y = 0;
                this.outputpoint.X = _out_x;
                this.outputpoint.Y = this.rect.Height;
            }
        }
        #endregion


        /// <summary>
        /// Finds the zone under point p, given in this view's local coordinates. Own zones are
        /// tried first, in list order. Only zones with an object count.
        /// </summary>
        public Draverio.Common.Programs.CodeSys.SFCs.IPouSfcJudgeZone Hit(Point p)
        {
            IPouSfcViewObject _show = this;

            if (_show is PouSfcViewObject) 
            {
                foreach (var _judge in (_show as PouSfcViewObject).JudgeZones)
                {
                    if (_judge.Obj != null)
                    {
                        if (_judge.Rect.Contains(p)) { return _judge; }
                    }
                }
            }

            // For a sequence, the last child whose rect contains p wins. The point is shifted into
            // that child's frame, and the search recurses into it.
            if (_show?.Core is IPouSfcSequ)
            {
                IPouSfcSequ _sequ = _show.Core as IPouSfcSequ;
                IPouSfcViewObject _focus = null;

                for (int i = 0; i < _sequ.Count; i++)
                {
                    IPouSfcObj _o = _sequ[i];

                    if (_o?.View != null)
                    {
                        if (_o.View.Rect.Contains(p))
                        {
                            _focus = _o.View;
                        }
                    }
                }

                if (_focus != null)
                {
                    // p is a struct passed by value, so shifting it here does not affect the
                    // caller's point.
                    p.X -= _focus.Rect.X;
                    p.Y -= _focus.Rect.Y;

                    IPouSfcJudgeZone _deep_judge = _focus.Hit(p);
                    if (_deep_judge != null) { return _deep_judge; }
                }
            }


            // Units recurse the same way into their actions. This reaches an associated action's
            // flag and name zones, which live in the action's own view.
            if (_show?.Core is IPouSfcUnit)
            {
                IPouSfcUnit _unit = _show.Core as IPouSfcUnit;
                IPouSfcViewObject _focus = null;

                for (int i = 0; i < _unit.Count; i++)
                {
                    IPouSfcAction _o = _unit[i];

                    if (_o?.View != null)
                    {
                        if (_o.View.Rect.Contains(p))
                        {
                            _focus = _o.View;
                        }
                    }
                }

                if (_focus != null)
                {
                    p.X -= _focus.Rect.X;
                    p.Y -= _focus.Rect.Y;

                    IPouSfcJudgeZone _deep_judge = _focus.Hit(p);
                    if (_deep_judge != null) { return _deep_judge; }
                }
            }

            return null;
        }




        /// <summary>
        /// Turns this view's Rect into root coordinates by adding the Rect offset of each ancestor
        /// view. It stops at the first parent without a view.
        /// </summary>
        public System.Windows.Rect GetLocation()
        {
            Rect _r = this.rect;

            IPouSfcViewObject _sub = core.Parent?.View;

            while (_sub != null)
            {
                _r.X += _sub.Rect.X;
                _r.Y += _sub.Rect.Y;
                _sub = _sub.Core?.Parent?.View;
            }

            return _r;
        }

        /// <summary>
        /// For this view's own element, returns the first zone tied to it in root coordinates: the
        /// name for units, the bar for transitions, the flag for associated actions. Returns an
        /// empty rect when there is none. Other elements are delegated to their own view.
        /// </summary>
        public System.Windows.Rect GetLocation(IPouSfcObj obj)
        {
            if (obj == core)
            {
                // Entry and exit zones sit at the front of the list, but their object is the
                // action, so this match skips them.
                PouSfcJudgeZone _judge = this.judgezones.FirstOrDefault(_z => _z.Obj == obj);
                if (_judge == null) { return new Rect(); }

                Rect _location = this.GetLocation();
                return new Rect(
                    _location.X + _judge.Rect.X,
                    _location.Y + _judge.Rect.Y,
                    _judge.Rect.Width,
                    _judge.Rect.Height);
            }
            else
            {
                IPouSfcViewObject _show = obj.View;
                if (_show == null) { return new Rect(); }

                return _show.GetLocation(obj);
            }
        }
        #region Helpers


        /// <summary>
        /// Returns null for null text. Otherwise builds left-to-right text in the resource culture,
        /// with the font unit's typeface, size and brush.
        /// </summary>
        private FormattedText GetFormattedText(String text, FontUnit font)
        {
            if (text == null) { return null; }
            Typeface _tf = new Typeface(font.Typeface.FontFamily, font.Typeface.Style, font.Typeface.Weight, font.Typeface.Stretch);
            return new FormattedText(text, Common.Properties.Resources.Culture, System.Windows.FlowDirection.LeftToRight, _tf, font.FontSize, font.Foreground);
        }

        /// <summary>
        /// Each pair of points becomes a separate open line figure. With an odd count the last
        /// point is ignored.
        /// </summary>
        private Geometry DrawLinePairs(params Point[] args)
        {
            PathGeometry _multi_geo = new PathGeometry();

            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                Point _p = args[i];
                Point _q = args[i + 1];

                PathFigure _figure = new PathFigure();
                _figure.StartPoint = _p;
                _figure.Segments.Add(new LineSegment(_q, true));
                _multi_geo.Figures.Add(_figure);
            }

            return _multi_geo;
        }

        /// <summary>
        /// The first point starts one closed, filled figure. Each later point adds an edge, and the
        /// figure is closed back to the start.
        /// </summary>
        private Geometry DrawPolygon(params Point[] args)
        {
            PathGeometry _multi_geo = new PathGeometry();
            PathFigure _figure = new PathFigure();
            _figure.IsClosed = true;
            _figure.IsFilled = true;
            for (int i = 0; i < args.Length; i++)
            {
                if (i == 0)
                {
                    _figure.StartPoint = args[i];
                }
                else
                {
                    _figure.Segments.Add(new LineSegment(args[i], true));
                }
            }
            _multi_geo.Figures.Add(_figure);

            return _multi_geo;
        }

        /// <summary>
        /// Translates the geometry by this view's Rect offset so it draws in the parent's frame.
        /// Any earlier transform is replaced. A parent calls this after setting the offset. Nested
        /// groups stack their translations when drawn.
        /// </summary>
        public void TransformGeometry()
        {
            TranslateTransform _trans = new TranslateTransform();
            _trans.X = rect.X;
            _trans.Y = rect.Y;

            if (this.geo != null) { this.geo.Transform = _trans; }
        }

        #endregion
    }
}
