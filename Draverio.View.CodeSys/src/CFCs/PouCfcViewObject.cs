/*
 * Works out the size and clickable areas of one CFC diagram element. Sizes are snapped to a grid
 * of UnitWidth by UnitHeight cells. Create gives each core object a single cached view, and the
 * constructor lays it out at once by calling Reset. Reset picks a branch by the core's type:
 * rectangle block, input, output, jump, return, combiner or selector. Each branch sets the grid
 * size (intwidth, intheight), the pixel Rect and a list of PouCfcJudgeZone hit areas, each tagged
 * with a kind and the object it stands for. The rectangle, combiner and selector branches make a
 * second pass that moves zones once the final rounded width is known. GetFormattedText measures
 * every label with the FbdUnit font.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.CFCs;
using Draverio.Common.Properties;
using Draverio.Common.UI;
using Draverio.Common.UI.Fonts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Draverio.View.CodeSys.CFCs
{
    /// <summary>
    /// Zone and pin coordinates are relative to the element's own top-left corner. Reset never sets
    /// rect.X or rect.Y, so both stay 0. Pin zones can sit outside the body, at negative X or at X
    /// equal to the width.
    /// </summary>
    public class PouCfcViewObject : IPouCfcViewObject
    {

        #region Static

        /// <summary>
        /// Returns null for a null core. Otherwise it returns the view already stored in obj.View,
        /// so repeated calls for the same core share one instance. Only the first call builds a
        /// view and stores it back on the core.
        /// </summary>
        public static PouCfcViewObject Create(IPouCfcObject obj)
        {
            if (obj == null)
            {
                return null;
            }

            // The cast assumes any view already attached to the core was made by this class.
            if (obj.View != null)
            {
                return (PouCfcViewObject)obj.View;
            }

            PouCfcViewObject view = new PouCfcViewObject(obj);
            obj.View = view;
            return view;
        }


        #endregion

        #region Constant

        /// <summary>
        /// Grid cell size used by every branch of Reset: an element is intwidth × 25 wide and
        /// intheight × 20 high. These are mutable statics, so a change only affects views laid out
        /// afterwards.
        /// </summary>
        public static double UnitWidth = 25;
        public static double UnitHeight = 20;
        public static int RectMinIntWidth = 3;
        public static int RectMinIntHeight = 2;

        /// <summary>
        /// Minimum gap between an input label and an output label on the same row of a rectangle
        /// block. RectTopTextMargin is the padding on each side of the block name and the instance
        /// name.
        /// </summary>
        public static double RectLabelSpan = 32;
        public static double RectTopTextMargin = 24;

        /// <summary>
        /// Minimum grid sizes and text padding for the single-text elements. Jump and return also
        /// use the Output minimums of 2 × 2 cells.
        /// </summary>
        public static int InputMinIntWidth = 2;
        public static int InputMinIntHeight = 1;
        public static double InputTextMargin = 16;

        public static int OutputMinIntWidth = 2;
        public static int OutputMinIntHeight = 2;
        public static double OutputTextLeftMargin = 16;
        public static double OutputTextRightMargin = 32;

        public static double PinWidth = 12;

        public static double JumpLeftWidth = 16;
        public static double JumpTextLeftMargin = 20;
        public static double JumpTextRightMargin = 20;

        public static double ReturnArrowWidth = 16;
        public static double ReturnTextLeftMargin = 16;
        public static double ReturnTextRightMargin = 32;

        /// <summary>
        /// Combiner and selector bodies are split into a left part and a right part, each starting
        /// at 40. They grow to fit their labels plus these spans.
        /// </summary>
        public static double CombinerLeftMinWidth = 40;
        public static double CombinerRightMinWidth = 40;
        public static double CombinerTextMargin = 40;
        public static double CombinerTextLabelSpan = 40;

        public static double SelectorLeftMinWidth = 40;
        public static double SelectorRightMinWidth = 40;
        public static double SelectorTextMargin = 40;
        public static double SelectorTextLabelSpan = 40;


        #endregion

        #region Member

        /// <summary>
        /// The diagram element this view lays out. When it is null, Reset does nothing and the view
        /// stays zero-sized with no zones.
        /// </summary>
        protected IPouCfcObject core;

        /// <summary>
        /// Pixel size of the body after layout. Its width is always intwidth * UnitWidth once
        /// rounding is done.
        /// </summary>
        protected Rect rect;
        /// <summary>
        /// Size in grid cells. For a rectangle block, intheight counts two header rows plus one row
        /// per argument.
        /// </summary>
        protected int intwidth;
        protected int intheight;

        /// <summary>
        /// Hit-test zones in the order Reset adds them. Reset swaps in a new list on each call
        /// rather than clearing the old one.
        /// </summary>
        protected List<PouCfcJudgeZone> judgezones;
        /// <summary>
        /// Holds [left width, right width] for combiners and selectors. The two values add up to
        /// rect.Width.
        /// </summary>
        protected List<double> widthdivides;
        protected List<double> heightdivides;

        #endregion




        /// <summary>
        /// The lists are created before Reset runs, because the combiner and selector branches call
        /// Clear on widthdivides.
        /// </summary>
        public PouCfcViewObject(IPouCfcObject _core)
        {
            core = _core;

            judgezones = new List<PouCfcJudgeZone>();
            widthdivides = new List<double>();
            heightdivides = new List<double>();

            Reset();
        }




        public IPouCfcObject Core
        {
            get { return core; }
        }

        public Rect Rect
        {
            get { return rect; }
        }

        public int IntWidth
        {
            get { return intwidth; }
        }

        public int IntHeight
        {
            get { return intheight; }
        }

        /// <summary>
        /// Returns the live list. A caller that keeps this reference across a later Reset still
        /// sees the old zones, since Reset replaces the list.
        /// </summary>
        public IList<PouCfcJudgeZone> JudgeZones
        {
            get { return judgezones; }
        }

        public IList<double> WidthDivides
        {
            get { return widthdivides; }
        }

        public IList<double> HeightDivides
        {
            get { return heightdivides; }
        }




        /// <summary>
        /// Rebuilds the layout from the core's current state. It must be called again after the
        /// core's arguments or texts change.
        /// </summary>
        public void Reset()
        {
            if (core == null)
            {
                return;
            }

            // A new list is made each time, so zones from the previous layout never mix with new
            // ones. widthdivides is only reset by the combiner and selector branches.
            judgezones = new List<PouCfcJudgeZone>();

            if (core is IPouCfcRect)
            {
                IPouCfcRect rectcore = (IPouCfcRect)core;
                List<IPouCfcArgument> inputs = new List<IPouCfcArgument>();
                List<IPouCfcArgument> outputs = new List<IPouCfcArgument>();

                // Every label in this branch is measured with this one font. That keeps the
                // computed widths in step with how the labels are drawn.
                FontUnit font = App.FS[Enum_FontUsage.FbdUnit, Enum_FontStatus.Default];

                // Sorts arguments into two columns. An argument flagged as both output and input
                // goes to the output column because IsOutput is tested first. Null arguments and
                // ones with neither flag are dropped.
                for (int i = 0; i < rectcore.Count; i++)
                {
                    IPouCfcArgument arg = rectcore[i];
                    if (arg != null)
                    {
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

                intwidth = RectMinIntWidth;
                // The two extra rows hold the block name and the instance name. For example, 2
                // inputs and 3 outputs give intheight 5 and a height of 100.
                intheight = Math.Max(inputs.Count(), outputs.Count()) + 2;

                rect.Width = intwidth * UnitWidth;
                rect.Height = intheight * UnitHeight;

                // Row 0 holds the block name. The body is widened so the text fits with 24 of
                // padding on each side. The zone's X and width are fixed later in the second pass.
                if (!string.IsNullOrEmpty(rectcore.BlockName))
                {
                    FormattedText blockname = GetFormattedText(rectcore.BlockName, font);
                    PouCfcJudgeZone zone = new PouCfcJudgeZone(this);

                    rect.Width = Math.Max(rect.Width, blockname.Width + RectTopTextMargin * 2);

                    zone.E = Enum_PouCfcJudgeZone.BlockName;
                    zone.Obj = rectcore;
                    zone.Text = blockname;
                    zone.Rect = new Rect(0, 0, rect.Width, UnitHeight);

                    judgezones.Add(zone);
                }

                // Row 1 holds the instance name, using the same widening rule as the block name.
                if (!string.IsNullOrEmpty(rectcore.Name))
                {
                    FormattedText name = GetFormattedText(rectcore.Name, font);
                    PouCfcJudgeZone zone = new PouCfcJudgeZone(this);

                    rect.Width = Math.Max(rect.Width, name.Width + RectTopTextMargin * 2);

                    zone.E = Enum_PouCfcJudgeZone.Text;
                    zone.Obj = rectcore;
                    zone.Text = name;
                    zone.Rect = new Rect(0, UnitHeight, rect.Width, UnitHeight);

                    judgezones.Add(zone);
                }

                // Row i maps to y = UnitHeight * (i + 2), below the two header rows. Input i and
                // output i share a row. Rows past the end of a column produce no zones for that
                // side.
                for (int i = 0; i < intheight; i++)
                {
                    IPouCfcArgument input = i < inputs.Count() ? inputs[i] : null;
                    IPouCfcArgument output = i < outputs.Count() ? outputs[i] : null;

                    PouCfcJudgeZone inputtext = null,
                        outputtext = null;

                    // Labels are added only for named arguments, but a pin zone is added for every
                    // non-null argument.
                    if (input != null && !string.IsNullOrEmpty(input.Name))
                    {
                        FormattedText text = GetFormattedText(input.Name, font);
                        PouCfcJudgeZone zone = new PouCfcJudgeZone(this);

                        zone.E = Enum_PouCfcJudgeZone.Text;
                        zone.Obj = input;
                        zone.Text = text;
                        zone.Rect = new Rect(0, UnitHeight * (i + 2), text.Width, UnitHeight);

                        judgezones.Add(zone);

                        inputtext = zone;
                    }

                    if (input != null)
                    {
                        PouCfcJudgeZone zone = new PouCfcJudgeZone(this);

                        zone.E = Enum_PouCfcJudgeZone.Pin;
                        zone.Obj = input;
                        zone.Rect = new Rect(-PinWidth, UnitHeight * (i + 2), PinWidth, UnitHeight);

                        judgezones.Add(zone);
                    }

                    if (output != null && !string.IsNullOrEmpty(output.Name))
                    {
                        FormattedText text = GetFormattedText(output.Name, font);
                        PouCfcJudgeZone zone = new PouCfcJudgeZone(this);

                        zone.E = Enum_PouCfcJudgeZone.Text;
                        zone.Obj = output;
                        zone.Text = text;
                        // This X uses the width known so far. The second pass puts the label flush
                        // right again once the final width is set.
                        zone.Rect = new Rect(rect.Width - text.Width, UnitHeight * (i + 2), text.Width, UnitHeight);

                        judgezones.Add(zone);

                        outputtext = zone;
                    }

                    if (output != null)
                    {
                        PouCfcJudgeZone zone = new PouCfcJudgeZone(this);

                        zone.E = Enum_PouCfcJudgeZone.Pin;
                        zone.Obj = output;
                        zone.Rect = new Rect(rect.Width, UnitHeight * (i + 2), PinWidth, UnitHeight);

                        judgezones.Add(zone);
                    }

                    // Makes a row fit its labels. With one label, the body must be at least as
                    // wide as that label. With both, for example 40 and 50, it must be at least 40
                    // + 50 + 32 = 122.
                    if (inputtext != null && outputtext == null)
                    {
                        rect.Width = Math.Max(rect.Width, inputtext.Rect.Width);
                    }
                    else if (inputtext == null && outputtext != null)
                    {
                        rect.Width = Math.Max(rect.Width, outputtext.Rect.Width);
                    }
                    else if (inputtext != null && outputtext != null)
                    {
                        rect.Width = Math.Max(rect.Width, inputtext.Rect.Width + outputtext.Rect.Width + RectLabelSpan);
                    }
                }

                // Snaps the width up to whole cells. For example, 122 / 25 = 4.88, which rounds up
                // to 5 cells, or 125.
                intwidth = (int)Math.Ceiling(rect.Width / UnitWidth);
                rect.Width = intwidth * UnitWidth;

                PouCfcJudgeZone z1 = new PouCfcJudgeZone(this);
                Rect z1r = rect;

                // The body zone covers the whole block. For most types it drops row 0, so the
                // block-name row is not part of the body hit area.
                if (!(core is IPouCfcInput))
                {
                    z1r.Y += UnitHeight;
                    z1r.Height -= UnitHeight;
                }

                z1.E = Enum_PouCfcJudgeZone.Default;
                z1.Obj = core;
                z1.Rect = z1r;

                judgezones.Add(z1);



                // Second pass, run once this.rect.Width is final. It realigns the zones built
                // against a narrower width. Inside the loop, the local rect shadows the field, so
                // the field is reached through this.rect.
                foreach (PouCfcJudgeZone zone in judgezones)
                {
                    // Rect is a value type, so the zone's rect is changed on a copy and written
                    // back at the end of the loop.
                    Rect rect = zone.Rect;

                    // Zones that belong to the block itself span the full width, with their text
                    // centred. This covers the block name, the instance name and the body zone.
                    if (zone.Obj == rectcore)
                    {
                        rect.X = 0;
                        rect.Width = this.rect.Width;

                        if (zone.Text != null)
                        {
                            zone.Text.TextAlignment = TextAlignment.Center;
                            zone.Text.MaxTextWidth = rect.Width;
                        }
                    }
                    else if (zone.Obj is IPouCfcArgument)
                    {
                        IPouCfcArgument arg = (IPouCfcArgument)zone.Obj;

                        // Output pins start at the right edge and output labels end there. Input
                        // pins end at X = 0, and input labels start at 0.
                        if (arg.IsOutput)
                        {
                            if (zone.E == Enum_PouCfcJudgeZone.Pin)
                            {
                                rect.X = this.rect.Width;
                            }
                            else
                            {
                                rect.X = this.rect.Width - rect.Width;
                            }
                        }
                        else if (arg.IsInput)
                        {
                            if (zone.E == Enum_PouCfcJudgeZone.Pin)
                            {
                                rect.X = -rect.Width;
                            }
                            else
                            {
                                rect.X = 0;
                            }
                        }
                    }

                    zone.Rect = rect;
                }
            }
            else
            {
                // A single-row element with its text centred between 16 of padding on each side.
                // Its one pin is on the right.
                if (core is IPouCfcInput)
                {
                    IPouCfcInput input = (IPouCfcInput)core;

                    FontUnit font = App.FS[Enum_FontUsage.FbdUnit, Enum_FontStatus.Default];
                    // input.Text must not be null here. GetFormattedText returns null for null
                    // text, and text.Width is read just below.
                    FormattedText text = GetFormattedText(input.Text, font);

                    intwidth = InputMinIntWidth;
                    intheight = InputMinIntHeight;

                    rect.Width = intwidth * UnitWidth;
                    rect.Height = intheight * UnitHeight;

                    // For example, text 60 wide needs 60 + 32 = 92, which rounds up to 4 cells, or
                    // 100.
                    rect.Width = Math.Max(rect.Width, text.Width + InputTextMargin * 2);
                    intwidth = (int)Math.Ceiling(rect.Width / UnitWidth);
                    rect.Width = intwidth * UnitWidth;

                    PouCfcJudgeZone z1;

                    z1 = new PouCfcJudgeZone(this);
                    z1.E = Enum_PouCfcJudgeZone.Default;
                    z1.Obj = input;
                    z1.Rect = rect;
                    judgezones.Add(z1);

                    z1 = new PouCfcJudgeZone(this);
                    z1.E = Enum_PouCfcJudgeZone.Text;
                    z1.Obj = input;
                    z1.Text = text;
                    // The text zone spans the padded inner width, and its height is the full
                    // element height.
                    z1.Rect = new Rect(InputTextMargin, 0, rect.Width - InputTextMargin * 2, rect.Height);
                    judgezones.Add(z1);

                    z1 = new PouCfcJudgeZone(this);
                    z1.E = Enum_PouCfcJudgeZone.Pin;
                    // The pin zone points at the input's route source, not at the input itself.
                    // Clicks on the pin then resolve to that object.
                    z1.Obj = input.RouteSource;
                    z1.Rect = new Rect(rect.Width, 0, PinWidth, UnitHeight);
                    judgezones.Add(z1);
                }
                else if (core is IPouCfcOutput)
                {
                    // A 2-row element with its text in row 1 and its pin on the left, at the same
                    // row.
                    IPouCfcOutput output = (IPouCfcOutput)core;

                    FontUnit font = App.FS[Enum_FontUsage.FbdUnit, Enum_FontStatus.Default];
                    FormattedText text = GetFormattedText(output.Text, font);

                    intwidth = OutputMinIntWidth;
                    intheight = OutputMinIntHeight;

                    rect.Width = intwidth * UnitWidth;
                    rect.Height = intheight * UnitHeight;

                    // For example, text 60 wide needs 60 + 16 + 32 = 108, which rounds up to 5
                    // cells, or 125.
                    rect.Width = Math.Max(rect.Width, text.Width + OutputTextLeftMargin + OutputTextRightMargin);
                    intwidth = (int)Math.Ceiling(rect.Width / UnitWidth);
                    rect.Width = intwidth * UnitWidth;

                    PouCfcJudgeZone z1;

                    z1 = new PouCfcJudgeZone(this);
                    z1.E = Enum_PouCfcJudgeZone.Default;
                    z1.Obj = output;
                    z1.Rect = rect;
                    judgezones.Add(z1);

                    z1 = new PouCfcJudgeZone(this);
                    z1.E = Enum_PouCfcJudgeZone.Text;
                    z1.Obj = output;
                    z1.Text = text;
                    // The text zone starts at the left margin in row 1. Its height is the full
                    // element height, so it reaches below the body.
                    z1.Rect = new Rect(OutputTextLeftMargin, UnitHeight, rect.Width - OutputTextRightMargin, rect.Height);
                    judgezones.Add(z1);

                    z1 = new PouCfcJudgeZone(this);
                    z1.E = Enum_PouCfcJudgeZone.Pin;
                    // As with inputs, the pin zone stands for the connected route target rather
                    // than the output element.
                    z1.Obj = output.RouteTarget;
                    z1.Rect = new Rect(-PinWidth, UnitHeight, PinWidth, UnitHeight);
                    judgezones.Add(z1);
                }
                else if (core is IPouCfcJump)
                {
                    // Built the same way as an output but with 20 of padding on each side. It
                    // borrows the Output minimum size of 2 × 2 cells.
                    IPouCfcJump jump = (IPouCfcJump)core;

                    FontUnit font = App.FS[Enum_FontUsage.FbdUnit, Enum_FontStatus.Default];
                    FormattedText text = GetFormattedText(jump.Text, font);

                    intwidth = OutputMinIntWidth;
                    intheight = OutputMinIntHeight;

                    rect.Width = intwidth * UnitWidth;
                    rect.Height = intheight * UnitHeight;

                    rect.Width = Math.Max(rect.Width, text.Width + JumpTextLeftMargin + JumpTextRightMargin);
                    intwidth = (int)Math.Ceiling(rect.Width / UnitWidth);
                    rect.Width = intwidth * UnitWidth;

                    PouCfcJudgeZone z1;

                    z1 = new PouCfcJudgeZone(this);
                    z1.E = Enum_PouCfcJudgeZone.Default;
                    z1.Obj = jump;
                    z1.Rect = rect;
                    judgezones.Add(z1);

                    z1 = new PouCfcJudgeZone(this);
                    z1.E = Enum_PouCfcJudgeZone.Text;
                    z1.Obj = jump;
                    z1.Text = text;
                    z1.Rect = new Rect(JumpTextLeftMargin, UnitHeight, rect.Width - JumpTextRightMargin, rect.Height);
                    judgezones.Add(z1);

                    z1 = new PouCfcJudgeZone(this);
                    z1.E = Enum_PouCfcJudgeZone.Pin;
                    z1.Obj = jump.RouteTarget;
                    z1.Rect = new Rect(-PinWidth, UnitHeight, PinWidth, UnitHeight);
                    judgezones.Add(z1);
                }
                else if (core is IPouCfcReturn)
                {
                    // Measures the fixed word RETURN rather than a text from the core. Extra room
                    // is reserved on the right for the arrow.
                    IPouCfcReturn ret = (IPouCfcReturn)core;

                    FontUnit font = App.FS[Enum_FontUsage.FbdUnit, Enum_FontStatus.Default];
                    FormattedText text = GetFormattedText("RETURN", font);

                    intwidth = OutputMinIntWidth;
                    intheight = OutputMinIntHeight;

                    rect.Width = intwidth * UnitWidth;
                    rect.Height = intheight * UnitHeight;

                    // For example, text 50 wide needs 50 + 16 + 32 + 16 = 114, which rounds up to
                    // 5 cells, or 125.
                    rect.Width = Math.Max(rect.Width, text.Width + ReturnTextLeftMargin + ReturnTextRightMargin + ReturnArrowWidth);
                    intwidth = (int)Math.Ceiling(rect.Width / UnitWidth);
                    rect.Width = intwidth * UnitWidth;

                    PouCfcJudgeZone z1;

                    z1 = new PouCfcJudgeZone(this);
                    z1.E = Enum_PouCfcJudgeZone.Default;
                    z1.Obj = ret;
                    z1.Rect = rect;
                    judgezones.Add(z1);

                    z1 = new PouCfcJudgeZone(this);
                    z1.E = Enum_PouCfcJudgeZone.Text;
                    z1.Obj = ret;
                    z1.Text = text;
                    z1.Rect = new Rect(ReturnTextLeftMargin, UnitHeight, rect.Width - ReturnTextRightMargin - ReturnArrowWidth, rect.Height);
                    judgezones.Add(z1);

                    z1 = new PouCfcJudgeZone(this);
                    z1.E = Enum_PouCfcJudgeZone.Pin;
                    z1.Obj = ret.RouteTarget;
                    z1.Rect = new Rect(-PinWidth, UnitHeight, PinWidth, UnitHeight);
                    judgezones.Add(z1);
                }
                else if (core is IPouCfcCombiner)
                {
                    // Inputs are listed down the left part, and the combiner name sits in the
                    // right part at row 1.
                    IPouCfcCombiner combiner = (IPouCfcCombiner)core;

                    FontUnit font = App.FS[Enum_FontUsage.FbdUnit, Enum_FontStatus.Default];

                    double z1width = CombinerLeftMinWidth;
                    double z2width = CombinerRightMinWidth;
                    double height = UnitHeight;

                    this.intwidth = RectMinIntWidth;
                    // Every argument counts toward the height, including non-input ones. The
                    // starting intwidth is replaced after rounding.
                    this.intheight = combiner.Count;

                    rect.Width = z1width + z2width;
                    rect.Height = intheight * UnitHeight;

                    FormattedText text = GetFormattedText(combiner.Name, font);
                    PouCfcJudgeZone zone = new PouCfcJudgeZone(this);

                    zone.E = Enum_PouCfcJudgeZone.Text;
                    zone.Obj = combiner;
                    zone.Text = text;
                    // This X uses the starting left width of 40. The second pass moves the name to
                    // follow the final left width.
                    zone.Rect = new Rect(z1width + CombinerTextMargin, UnitHeight, text.Width, UnitHeight);

                    judgezones.Add(zone);

                    // The right part is widened to hold the name with 40 on each side. For
                    // example, a name 30 wide gives max(40, 110) = 110.
                    z2width = Math.Max(z2width, text.Width + CombinerTextMargin * 2);

                    for (int i = 0; i < combiner.Count; i++)
                    {
                        IPouCfcArgument input = combiner[i];

                        if (input != null)
                        {
                            if (input.IsInput)
                            {
                                // input.Name must not be null, since its measured Width is read
                                // right after.
                                text = GetFormattedText(input.Name, font);
                                zone = new PouCfcJudgeZone(this);

                                zone.E = Enum_PouCfcJudgeZone.Text;
                                zone.Obj = input;
                                zone.Text = text;
                                zone.Rect = new Rect(0, height, text.Width, UnitHeight);

                                judgezones.Add(zone);

                                z1width = Math.Max(z1width, text.Width + CombinerTextLabelSpan);
                            }

                            // A left pin zone is added for every non-null argument, inputs or not,
                            // at the current row.
                            zone = new PouCfcJudgeZone(this);

                            zone.E = Enum_PouCfcJudgeZone.Pin;
                            zone.Obj = input;
                            zone.Rect = new Rect(-PinWidth, height, PinWidth, UnitHeight);

                            judgezones.Add(zone);

                            // Only inputs move to the next row. A non-input argument's pin shares
                            // the next input's row until the second pass moves it to row 1.
                            if (input.IsInput)
                            {
                                height += UnitHeight;
                            }
                        }
                    }





                    // For example, a left part of 60 and a right part of 110 total 170, which
                    // rounds up to 7 cells, or 175.
                    rect.Width = z1width + z2width;
                    intwidth = (int)Math.Ceiling(rect.Width / UnitWidth);
                    rect.Width = intwidth * UnitWidth;

                    // Rounding slack goes to the left part, 175 - 110 = 65 in the example, so the
                    // right part keeps its measured width.
                    z1width = rect.Width - z2width;

                    this.widthdivides.Clear();
                    this.widthdivides.Add(z1width);
                    this.widthdivides.Add(z2width);

                    foreach (PouCfcJudgeZone zone2 in judgezones)
                    {
                        Rect rect = zone2.Rect;

                        if (zone2.Obj == combiner)
                        {
                            // The name is re-anchored 40 past the final left width.
                            rect.X = z1width + CombinerTextMargin;
                        }
                        else if (zone2.Obj is IPouCfcArgument)
                        {
                            IPouCfcArgument arg = (IPouCfcArgument)zone2.Obj;

                            if (arg.IsOutput)
                            {
                                // Output arguments are placed on row 1 at the right edge, level
                                // with the name. Inputs keep their own rows on the left.
                                rect.Y = UnitHeight;

                                if (zone2.E == Enum_PouCfcJudgeZone.Pin)
                                {
                                    rect.X = this.rect.Width;
                                }
                                else
                                {
                                    rect.X = this.rect.Width - rect.Width;
                                }
                            }
                            else if (arg.IsInput)
                            {
                                if (zone2.E == Enum_PouCfcJudgeZone.Pin)
                                {
                                    rect.X = -rect.Width;
                                }
                                else
                                {
                                    rect.X = 0;
                                }
                            }
                        }

                        zone2.Rect = rect;
                    }
                }
                else if (core is IPouCfcSelector)
                {
                    // The mirror image of the combiner: the name sits in the left part, and
                    // outputs are listed down the right part.
                    IPouCfcSelector selector = (IPouCfcSelector)core;

                    FontUnit font = App.FS[Enum_FontUsage.FbdUnit, Enum_FontStatus.Default];

                    double z1width = SelectorLeftMinWidth;
                    double z2width = SelectorRightMinWidth;
                    double height = UnitHeight;

                    this.intwidth = RectMinIntWidth;
                    this.intheight = selector.Count;

                    rect.Width = z1width + z2width;
                    rect.Height = intheight * UnitHeight;

                    FormattedText text = GetFormattedText(selector.Name, font);
                    PouCfcJudgeZone zone = new PouCfcJudgeZone(this);

                    zone.E = Enum_PouCfcJudgeZone.Text;
                    zone.Obj = selector;
                    zone.Text = text;
                    // CombinerTextMargin and SelectorTextMargin have the same value, so this
                    // matches the SelectorTextMargin used in the width check.
                    zone.Rect = new Rect(CombinerTextMargin, UnitHeight, text.Width, UnitHeight);

                    judgezones.Add(zone);

                    // The left part must hold the name with 40 on each side. For example, a name
                    // 30 wide gives 110.
                    z1width = Math.Max(z1width, text.Width + SelectorTextMargin * 2);

                    for (int i = 0; i < selector.Count; i++)
                    {
                        IPouCfcArgument output = selector[i];

                        if (output != null)
                        {
                            if (output.IsOutput)
                            {
                                text = GetFormattedText(output.Name, font);
                                zone = new PouCfcJudgeZone(this);

                                zone.E = Enum_PouCfcJudgeZone.Text;
                                zone.Obj = output;
                                zone.Text = text;
                                // Labels are set flush right against the current total width. The
                                // second pass realigns them to the final width.
                                zone.Rect = new Rect(z1width + z2width - text.Width, height, text.Width, UnitHeight);

                                judgezones.Add(zone);

                                z2width = Math.Max(z2width, text.Width + CombinerTextLabelSpan);
                            }

                            zone = new PouCfcJudgeZone(this);

                            zone.E = Enum_PouCfcJudgeZone.Pin;
                            zone.Obj = output;
                            // A right pin zone is added for every non-null argument, but only
                            // outputs move to the next row.
                            zone.Rect = new Rect(z1width + z2width, height, PinWidth, UnitHeight);

                            judgezones.Add(zone);

                            if (output.IsOutput)
                            {
                                height += UnitHeight;
                            }
                        }
                    }


                    // Both rect and this.rect refer to the field here. The total is rounded up to
                    // whole cells just like the combiner: 110 + 60 = 170 becomes 175.
                    rect.Width = z1width + z2width;
                    intwidth = (int)Math.Ceiling(this.rect.Width / UnitWidth);
                    this.rect.Width = intwidth * UnitWidth;

                    // Here the rounding slack goes to the right part, 175 - 110 = 65, so the left
                    // part keeps its measured width.
                    z2width = rect.Width - z1width;

                    this.widthdivides.Clear();
                    this.widthdivides.Add(z1width);
                    this.widthdivides.Add(z2width);

                    foreach (PouCfcJudgeZone zone2 in judgezones)
                    {
                        Rect rect = zone2.Rect;

                        if (zone2.Obj == selector)
                        {
                            rect.X = CombinerTextMargin;
                        }
                        else if (zone2.Obj is IPouCfcArgument)
                        {
                            IPouCfcArgument arg = (IPouCfcArgument)zone2.Obj;

                            // Inputs go to row 1 with their pins just left of the body. Outputs
                            // keep their rows, with pins on the right edge and labels flush right.
                            if (arg.IsInput)
                            {
                                rect.Y = UnitHeight;

                                if (zone2.E == Enum_PouCfcJudgeZone.Pin)
                                {
                                    rect.X = -PinWidth;
                                }
                                else
                                {
                                    rect.X = 0;
                                }
                            }
                            else if (arg.IsOutput)
                            {
                                if (zone2.E == Enum_PouCfcJudgeZone.Pin)
                                {
                                    rect.X = this.rect.Width;
                                }
                                else
                                {
                                    rect.X = this.rect.Width - rect.Width;
                                }
                            }
                        }

                        zone2.Rect = rect;
                    }
                }
            }

        }

        /// <summary>
        /// Builds the measured text for a label, using the font's family, style, weight, stretch,
        /// size and brush and a left-to-right flow. Returns null for null input, so callers that
        /// read Width need a non-null string. An empty string still yields a measurable object.
        /// </summary>
        private FormattedText GetFormattedText(string text, FontUnit font)
        {
            if (text == null)
            {
                return null;
            }

            return new FormattedText(text, Resources.Culture, FlowDirection.LeftToRight,
                new Typeface(font.Typeface.FontFamily, font.Typeface.Style, font.Typeface.Weight, font.Typeface.Stretch),
                font.FontSize, font.Foreground);
        }




    }
}
