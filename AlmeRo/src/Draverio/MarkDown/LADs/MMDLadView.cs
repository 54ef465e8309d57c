/*
 * Renders a ladder program as a WPF control by letting an MMDLadPageContext lay the program out
 * and reacting to the events its Print call raises. OnRender stores the DrawingContext in drawctx
 * and runs Print. The TextDrawed, UnitDrawed and NextLineDrawed handlers then paint titles, grid
 * cells and coordinate labels onto it, while maxy tracks the lowest point drawn and later sets
 * Height. DrawingUnit routes each cell to a generic, S7 or GX painter depending on which project
 * App.MC holds; those painters share DrawingUnitFramework for symbol lines and DrawingUnitIOS for
 * band texts. When PageContext is replaced, a clone is printed once with measuring handlers only,
 * so Width and Height are known before the first render.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI.Fonts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.MarkDown.LADs
{
    public class MMDLadView : Control
    {
        /// <summary>
        /// Fill behind program and network titles in the help-document image style; static, so one
        /// brush serves every view.
        /// </summary>
        public static Brush Brush_NetworkTitle = new SolidColorBrush(Color.FromArgb(0xFF, 0xD6, 0xC4, 0xE7));
        public static Brush Brush_Line = new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
        public static Pen Pen_TitleBorder = new Pen(new SolidColorBrush(Color.FromArgb(0xFF, 0x40, 0x40, 0x40)), 2);
        /// <summary>
        /// Built from Brush_Line, so every symbol line, box edge and Mix-style frame shares this
        /// one-unit black stroke.
        /// </summary>
        public static Pen Pen_Line = new Pen(Brush_Line, 1);

        /// <summary>
        /// Cell size in device-independent units, shared by every view. The 80 by 60 defaults hold
        /// only until InvalidateWidthAndHeight overwrites both. Every symbol is drawn in fractions
        /// of these, and the cell height is split into three bands: top label, symbol and bottom
        /// label.
        /// </summary>
        public static double UnitWidth = 80;
        public static double UnitHeight = 60;

        /// <summary>
        /// Non-null only while OnRender runs. The drawing handlers return early while it is null,
        /// so events the context raises at any other time draw nothing.
        /// </summary>
        private DrawingContext drawctx;
        /// <summary>
        /// Lowest y reached by anything drawn or measured so far; reset to zero before each Print
        /// pass and read afterwards as the control's Height.
        /// </summary>
        private double maxy;

        /// <summary>
        /// Measures a sample string in the font for the given style and sizes the cells from it:
        /// the width equals the text width, and the height fits three text lines plus 4. A
        /// 16-unit-high line, for example, gives UnitHeight = 16 * 3 + 4 = 52. Because the fields
        /// are static, every view uses the new size on its next measure or render; this method does
        /// not invalidate any view itself.
        /// </summary>
        public static void InvalidateWidthAndHeight(Enum_MMDLadStyle style)
        {
            var fid = Enum_FontUsage.LadUnit;
            // Printing uses the PrintText font and every other style uses LadUnit, the same choice
            // each painter below makes.
            if (style == Enum_MMDLadStyle.PrinterToPage)
                fid = Enum_FontUsage.PrintText;
            var font = App.FS[fid, Enum_FontStatus.Normal];
            var nu = new FormattedText(
                "K-2147483648",
                Draverio.Common.Properties.Resources.Culture,
                FlowDirection.LeftToRight,
                font.Typeface,
                font.FontSize,
                font.Foreground
            );
            UnitWidth = nu.Width;
            UnitHeight = nu.Height * 3 + 4;
        }
        
        /// <summary>
        /// Changing Lad only repaints; Width and Height are recalculated on the next OnRender or
        /// PageContext change.
        /// </summary>
        public static readonly DependencyProperty LadProperty
            = DependencyProperty.Register("Lad", typeof(ILad), typeof(MMDLadView), new PropertyMetadata(null, OnPropertyChanged_Lad));
        public ILad Lad
        {
            get { return (ILad)GetValue(LadProperty); }
            set { SetValue(LadProperty, value); }
        }
        private static void OnPropertyChanged_Lad(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MMDLadView)
                ((MMDLadView)d).OnLadChanged(e);
        }
        /// <summary>
        /// Virtual so subclasses can react; the base only schedules a repaint.
        /// </summary>
        protected virtual void OnLadChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InvalidateVisual();
        }

        /// <summary>
        /// Source of the layout: its Print call raises the events this view paints from.
        /// </summary>
        public static readonly DependencyProperty PageContextProperty
            = DependencyProperty.Register("PageContext", typeof(MMDLadPageContext), typeof(MMDLadView), new PropertyMetadata(null, OnPropertyChanged_PageContext));
        public MMDLadPageContext PageContext
        {
            get { return (MMDLadPageContext)GetValue(PageContextProperty); }
            set { SetValue(PageContextProperty, value); }
        }
        private static void OnPropertyChanged_PageContext(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MMDLadView)
                ((MMDLadView)d).OnPageContextChanged(e);
        }
        /// <summary>
        /// Moves the three drawing handlers from the old context to the new one, so only the
        /// current context drives painting, then sizes the control with a dry run.
        /// </summary>
        protected virtual void OnPageContextChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is MMDLadPageContext)
            {
                var nc = (MMDLadPageContext)e.OldValue;
                nc.TextDrawed -= OnTextDrawed;
                nc.UnitDrawed -= OnUnitDrawed;
                nc.NextLineDrawed -= OnNextLineDrawed;
            }
            if (e.NewValue is MMDLadPageContext)
            {
                var nc = (MMDLadPageContext)e.NewValue;
                nc.TextDrawed += OnTextDrawed;
                nc.UnitDrawed += OnUnitDrawed;
                nc.NextLineDrawed += OnNextLineDrawed;
            }
            // Measuring runs on a clone, so the measuring handlers are attached only to the copy
            // and are detached once Print returns. The live context keeps just the drawing
            // handlers. Lad must be set here because Lad.Width is read.
            if (this.PageContext != null)
            {
                var ctx = this.PageContext.Clone();
                ctx.TextDrawed += OnTextMeasured;
                ctx.UnitDrawed += OnUnitMeasured;
                ctx.NextLineDrawed += OnNextLineMeasured;
                // Starting from zero, the measured Height is the lowest point reached by anything
                // the clone prints.
                this.maxy = 0;
                ctx.Print();
                // Width is the ladder's column count times UnitWidth, capped at the page width; 12
                // columns of 80 give 960, which is cut to 800 on an 800-wide page.
                this.Width = Math.Min(Lad.Width * UnitWidth, ctx.PageSize.Width);
                this.Height = this.maxy;
                ctx.TextDrawed -= OnTextMeasured;
                ctx.UnitDrawed -= OnUnitMeasured;
                ctx.NextLineDrawed -= OnNextLineMeasured;
            }
        }

        /// <summary>
        /// Draws the symbol lines for one grid cell (ux, uy) of a unit, with the cell's top-left
        /// corner at pixel (x, y). A unit with no type or shape draws nothing. The cell's vertical
        /// middle, y + UnitHeight / 2, is the rung line that neighbouring cells join at.
        /// </summary>
        protected void DrawingUnitFramework(DrawingContext ctx, ILadUnit unit, int ux, int uy, double x, double y)
        {
            switch (unit?.Type?.Shape?.E)
            {
                case Enum_ILadUnitShape.Special:
                case Enum_ILadUnitShape.HLine:
                    ctx.DrawLine(Pen_Line, new Point(x, y + UnitHeight / 2), new Point(x + UnitWidth, y + UnitHeight / 2));
                    break;
                // A vertical link runs along the cell's right edge, from this row's rung line down
                // to the next row's, one full UnitHeight lower.
                case Enum_ILadUnitShape.VLine:
                    ctx.DrawLine(Pen_Line, new Point(x + UnitWidth, y + UnitHeight / 2), new Point(x + UnitWidth, y + UnitHeight * 1.5));
                    break;
                // Clipping to the middle third keeps only the two vertical sides of the
                // full-height rectangle, so the input shows as two short bars between the lead
                // lines.
                case Enum_ILadUnitShape.Input:
                    ctx.PushClip(new RectangleGeometry(new Rect(x, y + UnitHeight / 3, UnitWidth, UnitHeight / 3)));
                    ctx.DrawLine(Pen_Line, new Point(x, y + UnitHeight / 2), new Point(x + UnitWidth * 0.25, y + UnitHeight / 2));
                    ctx.DrawLine(Pen_Line, new Point(x + UnitWidth * 0.75, y + UnitHeight / 2), new Point(x + UnitWidth, y + UnitHeight / 2));
                    ctx.DrawRectangle(null, Pen_Line, new Rect(x + UnitWidth * 0.25, y, UnitWidth * 0.5, UnitHeight));
                    ctx.Pop();
                    break;
                // Uses the same clip as Input, but the ellipse leaves two arcs between the lead
                // lines.
                case Enum_ILadUnitShape.Output:
                    ctx.PushClip(new RectangleGeometry(new Rect(x, y + UnitHeight / 3, UnitWidth, UnitHeight / 3)));
                    ctx.DrawLine(Pen_Line, new Point(x, y + UnitHeight / 2), new Point(x + UnitWidth * 0.25, y + UnitHeight / 2));
                    ctx.DrawLine(Pen_Line, new Point(x + UnitWidth * 0.75, y + UnitHeight / 2), new Point(x + UnitWidth, y + UnitHeight / 2));
                    ctx.DrawEllipse(null, Pen_Line, new Point(x + UnitWidth / 2, y + UnitHeight / 2), UnitWidth * 0.25, UnitHeight / 2);
                    ctx.Pop();
                    break;
                // A box spanning several cells, where each cell draws only its share. The first
                // row draws the top edge 2 units down and the last row draws the bottom edge 2
                // units up. Inner rows run the sides the full cell height so they join up, and
                // only the first and last columns draw the side edges. With Y = 3 and Height = 2,
                // row 3 draws the top edge and sides from y + 2 to y + UnitHeight, and row 4 draws
                // the bottom edge and sides from y to y + UnitHeight - 2.
                case Enum_ILadUnitShape.OutputRect:
                    var left = x;
                    var right = x + UnitWidth;
                    var top = y + 2;
                    var bottom = y + UnitHeight - 2;
                    if (uy == unit.Y)
                        ctx.DrawLine(Pen_Line, new Point(left, top), new Point(right, top));
                    if (uy == unit.Y + unit.Height - 1)
                        ctx.DrawLine(Pen_Line, new Point(left, bottom), new Point(right, bottom));
                    if (uy > unit.Y)
                        top = y;
                    if (uy < unit.Y + unit.Height - 1)
                        bottom = y + UnitHeight;
                    if (ux == unit.X)
                        ctx.DrawLine(Pen_Line, new Point(left, top), new Point(left, bottom));
                    if (ux == unit.X + unit.Width - 1)
                        ctx.DrawLine(Pen_Line, new Point(right, top), new Point(right, bottom));
                    break;
            }
        }
        /// <summary>
        /// Writes the texts of an input, output or special unit into its cell's three bands: value
        /// 0 on top, value 1 at the bottom and the centre string in the middle. Each is centred,
        /// kept to one line and clipped to UnitWidth. A missing value leaves its band empty. Reads
        /// PageContext.Style, so PageContext must be set.
        /// </summary>
        protected void DrawingUnitIOS(DrawingContext ctx, ILadUnit unit, int ux, int uy, double x, double y)
        {
            var fid = Enum_FontUsage.LadUnit;
            if (PageContext.Style == Enum_MMDLadStyle.PrinterToPage)
                fid = Enum_FontUsage.PrintText;
            if (unit.Count > 0)
            {
                var txtfont0 = App.FS[fid, Enum_FontStatus.Normal];
                var txt0 = new FormattedText(unit[0].Text, Draverio.Common.Properties.Resources.Culture, FlowDirection.LeftToRight, txtfont0.Typeface, txtfont0.FontSize, Brushes.Black);
                txt0.TextAlignment = TextAlignment.Center;
                txt0.MaxTextWidth = UnitWidth;
                txt0.MaxLineCount = 1;
                ctx.DrawText(txt0, new Point(x, y));
            }
            if (unit.Count > 1)
            {
                var txtfont1 = App.FS[fid, Enum_FontStatus.Normal];
                var txt1 = new FormattedText(unit[1].Text, Draverio.Common.Properties.Resources.Culture, FlowDirection.LeftToRight, txtfont1.Typeface, txtfont1.FontSize, Brushes.Black);
                txt1.TextAlignment = TextAlignment.Center;
                txt1.MaxTextWidth = UnitWidth;
                txt1.MaxLineCount = 1;
                ctx.DrawText(txt1, new Point(x, y + UnitHeight * 2 / 3));
            }
            // Special units get their centre text at 1.5 times the font size, raised by 0.08 *
            // UnitHeight; other shapes use the plain size and no shift.
            if (!string.IsNullOrEmpty(unit.GetCenterString()))
            {
                var txtfont = App.FS[fid, Enum_FontStatus.Normal];
                var txt = new FormattedText(unit.GetCenterString(), Draverio.Common.Properties.Resources.Culture, FlowDirection.LeftToRight, txtfont.Typeface, txtfont.FontSize * (unit?.Type?.Shape?.E == Enum_ILadUnitShape.Special ? 1.5 : 1), Brush_Line);
                txt.TextAlignment = TextAlignment.Center;
                txt.MaxTextWidth = UnitWidth;
                txt.MaxLineCount = 1;
                ctx.DrawText(txt, new Point(x, y + UnitHeight / 3 - UnitHeight * (unit?.Type?.Shape?.E == Enum_ILadUnitShape.Special ? 0.08 : 0)));
            }
        }
        
        /// <summary>
        /// Picks a painter by loaded project: an S7 project wins even if a GX project is also
        /// present, and the generic path below runs only when neither is present. Each path raises
        /// maxy to the bottom of the cell before drawing.
        /// </summary>
        protected void DrawingUnit(DrawingContext ctx, ILadUnit unit, int ux, int uy, double x, double y)
        {
            if (App.MC.S7Pro != null)
            {
                DrawingUnitS7(ctx, unit, ux, uy, x, y);
                return;
            }
            if (App.MC.GXW3Pro != null)
            {
                DrawingUnitGX(ctx, unit, ux, uy, x, y);
                return;
            }
            var fid = Enum_FontUsage.LadUnit;
            if (PageContext.Style == Enum_MMDLadStyle.PrinterToPage)
                fid = Enum_FontUsage.PrintText;
            maxy = Math.Max(maxy, y + UnitHeight);
            DrawingUnitFramework(ctx, unit, ux, uy, x, y);
            switch (unit?.Type?.Shape?.E)
            {
                // In the generic function box, the top-left cell carries the type name, with (P)
                // appended for a rising-edge unit.
                case Enum_ILadUnitShape.OutputRect:
                    if (ux == unit.X && uy == unit.Y)
                    {
                        var txtfont0 = App.FS[fid, Enum_FontStatus.Normal];
                        var txt0 = unit.Type.Name;
                        if (unit.IsRisingEdge)
                            txt0 += "(P)";
                        var txttype0 = txtfont0.Typeface;
                        // Only the weight changes to heavy; family, style and stretch come from
                        // the configured font.
                        txttype0 = new Typeface(txttype0.FontFamily, txttype0.Style, FontWeights.Heavy, txttype0.Stretch);
                        var txtmask0 = new FormattedText(txt0, Draverio.Common.Properties.Resources.Culture, FlowDirection.LeftToRight, txttype0, txtfont0.FontSize, Brushes.Black);
                        txtmask0.MaxTextWidth = UnitWidth;
                        txtmask0.MaxLineCount = 1;
                        ctx.DrawText(txtmask0, new Point(x, y));
                    }
                    // Values fill the slots after the name, row by row across the box's width, and
                    // all stay within the box's first grid row: slot i + 1 gives column r and text
                    // band c. With Width 3, value 0 lands in column 1 band 0, value 1 in column 2
                    // band 0, and value 2 back in column 0 band 1, under the name.
                    for (int i = 0; i < unit.Count; i++)
                    {
                        var val = unit[i];
                        var txtfont = App.FS[fid, Enum_FontStatus.Normal];
                        var txt = new FormattedText(
                            $"{val.Type.Name}:{val.Text}",
                            Draverio.Common.Properties.Resources.Culture,
                            FlowDirection.LeftToRight,
                            txtfont.Typeface,
                            txtfont.FontSize,
                            Brushes.Black
                        );
                        int r = (i + 1) % unit.Width;
                        int c = (i + 1) / unit.Width;
                        // A cell draws only the values whose column matches it, so the loop runs
                        // once per cell and most iterations draw nothing.
                        if (ux == unit.X + r && uy == unit.Y)
                        {
                            // When the text is wider than a cell, it falls back step by step:
                            // first "Type:Text", then the text alone, then the store address if
                            // there is a store. Whatever remains is cut to one line of UnitWidth.
                            if (txt.Width > UnitWidth)
                                txt = new FormattedText(val.Text, Draverio.Common.Properties.Resources.Culture, FlowDirection.LeftToRight, txtfont.Typeface, txtfont.FontSize, Brushes.Black);
                            if (txt.Width > UnitWidth && val.Store != null)
                                txt = new FormattedText(val.Store.Address, Draverio.Common.Properties.Resources.Culture, FlowDirection.LeftToRight, txtfont.Typeface, txtfont.FontSize, Brushes.Black);
                            txt.MaxTextWidth = UnitWidth;
                            txt.MaxLineCount = 1;
                            ctx.DrawText(txt, new Point(x, y + c * UnitHeight / 3));
                        }
                    }
                    break;
                case Enum_ILadUnitShape.Input:
                case Enum_ILadUnitShape.Output:
                case Enum_ILadUnitShape.Special:
                    DrawingUnitIOS(ctx, unit, ux, uy, x, y);
                    break;
            }
        }
        /// <summary>
        /// Variant for S7 projects. A box gets a centred name and EN and ENO markers on its first
        /// row, with its parameters listed down the left and right columns. Other shapes are
        /// painted as in the generic path.
        /// </summary>
        protected void DrawingUnitS7(DrawingContext ctx, ILadUnit unit, int ux, int uy, double x, double y)
        {
            var fid = Enum_FontUsage.LadUnit;
            if (PageContext.Style == Enum_MMDLadStyle.PrinterToPage)
                fid = Enum_FontUsage.PrintText;
            maxy = Math.Max(maxy, y + UnitHeight);
            DrawingUnitFramework(ctx, unit, ux, uy, x, y);
            switch (unit?.Type?.Shape?.E)
            {
                case Enum_ILadUnitShape.OutputRect:
                    if (ux == unit.X && uy == unit.Y)
                    {
                        var txtfont0 = App.FS[fid, Enum_FontStatus.Normal];
                        var txt0 = unit.Type.Name;
                        if (unit.IsRisingEdge)
                            txt0 += "(P)";
                        var txttype0 = txtfont0.Typeface;
                        txttype0 = new Typeface(txttype0.FontFamily, txttype0.Style, FontWeights.Heavy, txttype0.Stretch);
                        var txtmask0 = new FormattedText(txt0, Draverio.Common.Properties.Resources.Culture, FlowDirection.LeftToRight, txttype0, txtfont0.FontSize, Brushes.Black);
                        txtmask0.MaxTextWidth = UnitWidth;
                        txtmask0.MaxLineCount = 1;
                        txtmask0.TextAlignment = TextAlignment.Center;
                        ctx.DrawText(txtmask0, new Point(x, y));
                    }
                    // Left column: the first row shows EN in the middle band, and each later row
                    // lists the next three input-side values (In, InPtr, InOut), one per band.
                    if (ux == unit.X)
                    {
                        if (uy == unit.Y)
                        {
                            var txtfont0 = App.FS[fid, Enum_FontStatus.Normal];
                            var txttype0 = txtfont0.Typeface;
                            var txtmask0 = new FormattedText("EN", Draverio.Common.Properties.Resources.Culture, FlowDirection.LeftToRight, txttype0, txtfont0.FontSize, Brushes.Black);
                            txtmask0.MaxTextWidth = UnitWidth;
                            txtmask0.MaxLineCount = 1;
                            txtmask0.TextAlignment = TextAlignment.Left;
                            ctx.DrawText(txtmask0, new Point(x, y + UnitHeight / 3));
                        }
                        else
                        {
                            var vals = new List<ILadVal>();
                            for (int i = 0; i < unit.Count; i++)
                            {
                                var val = unit[i];
                                switch (val.Type.E)
                                {
                                    case Enum_ILadValType.In:
                                    case Enum_ILadValType.InPtr:
                                    case Enum_ILadValType.InOut:
                                        vals.Add(val);
                                        break;
                                }
                            }
                            // Box row k = uy - unit.Y shows values 3(k - 1) to 3k - 1, each in
                            // band ind % 3; the third row of the box (k = 2) shows values 3, 4 and
                            // 5. The ind >= 0 test ends the loop at once if the start index is
                            // negative.
                            for (int ind = (uy - unit.Y - 1) * 3; ind >= 0 && ind < (uy - unit.Y) * 3 && ind < vals.Count(); ind++)
                            {
                                var val = vals[ind];
                                var txtfont0 = App.FS[fid, Enum_FontStatus.Normal];
                                var t0 = val.Type.Name;
                                var t1 = val.Text;
                                var y0 = ind % 3;
                                // The parameter name sits inside the box, left-aligned. The value
                                // text is right-aligned in the cell to the left, so it ends
                                // against the box edge.
                                if (!string.IsNullOrEmpty(t0))
                                {
                                    var txtmask0 = new FormattedText(t0, Draverio.Common.Properties.Resources.Culture, FlowDirection.LeftToRight, txtfont0.Typeface, txtfont0.FontSize, Brushes.Black);
                                    txtmask0.MaxTextWidth = UnitWidth;
                                    txtmask0.MaxLineCount = 1;
                                    txtmask0.TextAlignment = TextAlignment.Left;
                                    ctx.DrawText(txtmask0, new Point(x, y + y0 * UnitHeight / 3));
                                }
                                if (!string.IsNullOrEmpty(t1))
                                {
                                    var txtmask1 = new FormattedText(t1, Draverio.Common.Properties.Resources.Culture, FlowDirection.LeftToRight, txtfont0.Typeface, txtfont0.FontSize, Brushes.Black);
                                    txtmask1.MaxTextWidth = UnitWidth;
                                    txtmask1.MaxLineCount = 1;
                                    txtmask1.TextAlignment = TextAlignment.Right;
                                    ctx.DrawText(txtmask1, new Point(x - UnitWidth, y + y0 * UnitHeight / 3));
                                }
                            }
                        }
                    }
                    // The right column mirrors the left: ENO on the first row, then the
                    // output-side values (Out, InOut), with names right-aligned inside and value
                    // texts left-aligned in the cell to the right. InOut values therefore appear
                    // on both sides, and a box one column wide runs both blocks in the same cell.
                    if (ux == unit.X + unit.Width - 1)
                    {
                        if (uy == unit.Y)
                        {
                            var txtfont0 = App.FS[fid, Enum_FontStatus.Normal];
                            var txttype0 = txtfont0.Typeface;
                            var txtmask0 = new FormattedText("ENO", Draverio.Common.Properties.Resources.Culture, FlowDirection.LeftToRight, txttype0, txtfont0.FontSize, Brushes.Black);
                            txtmask0.MaxTextWidth = UnitWidth;
                            txtmask0.MaxLineCount = 1;
                            txtmask0.TextAlignment = TextAlignment.Right;
                            ctx.DrawText(txtmask0, new Point(x, y + UnitHeight / 3));
                        }
                        else
                        {
                            var vals = new List<ILadVal>();
                            for (int i = 0; i < unit.Count; i++)
                            {
                                var val = unit[i];
                                switch (val.Type.E)
                                {
                                    case Enum_ILadValType.Out:
                                    case Enum_ILadValType.InOut:
                                        vals.Add(val);
                                        break;
                                }
                            }
                            for (int ind = (uy - unit.Y - 1) * 3; ind >= 0 && ind < (uy - unit.Y) * 3 && ind < vals.Count(); ind++)
                            {
                                var val = vals[ind];
                                var txtfont0 = App.FS[fid, Enum_FontStatus.Normal];
                                var t0 = val.Type.Name;
                                var t1 = val.Text;
                                var y0 = ind % 3;
                                if (!string.IsNullOrEmpty(t0))
                                {
                                    var txtmask0 = new FormattedText(t0, Draverio.Common.Properties.Resources.Culture, FlowDirection.LeftToRight, txtfont0.Typeface, txtfont0.FontSize, Brushes.Black);
                                    txtmask0.MaxTextWidth = UnitWidth;
                                    txtmask0.MaxLineCount = 1;
                                    txtmask0.TextAlignment = TextAlignment.Right;
                                    ctx.DrawText(txtmask0, new Point(x, y + y0 * UnitHeight / 3));
                                }
                                if (!string.IsNullOrEmpty(t1))
                                {
                                    var txtmask1 = new FormattedText(t1, Draverio.Common.Properties.Resources.Culture, FlowDirection.LeftToRight, txtfont0.Typeface, txtfont0.FontSize, Brushes.Black);
                                    txtmask1.MaxTextWidth = UnitWidth;
                                    txtmask1.MaxLineCount = 1;
                                    txtmask1.TextAlignment = TextAlignment.Left;
                                    ctx.DrawText(txtmask1, new Point(x + UnitWidth, y + y0 * UnitHeight / 3));
                                }
                            }
                        }
                    }
                    break;
                case Enum_ILadUnitShape.Input:
                case Enum_ILadUnitShape.Output:
                case Enum_ILadUnitShape.Special:
                    DrawingUnitIOS(ctx, unit, ux, uy, x, y);
                    break;
            }
        }
        /// <summary>
        /// Variant for GXW3 projects that chooses per unit between a text box (Mix) and the
        /// ordinary symbol. Inputs with more than one value become boxes. So do outputs with more
        /// than one value or of any type other than STLE and ST, and every OutputRect unit.
        /// </summary>
        protected void DrawingUnitGX(DrawingContext ctx, ILadUnit unit, int ux, int uy, double x, double y)
        {
            var fid = Enum_FontUsage.LadUnit;
            var ismatch = false;
            if (PageContext.Style == Enum_MMDLadStyle.PrinterToPage)
                fid = Enum_FontUsage.PrintText;
            maxy = Math.Max(maxy, y + UnitHeight);
            switch (unit?.Type?.Shape?.E)
            {
                case Enum_ILadUnitShape.Input:
                    ismatch = unit.Count > 1;
                    break;
                case Enum_ILadUnitShape.Output:
                    ismatch = unit.Count > 1;
                    ismatch |= unit.Type.E != Enum_ILadUnitType.STLE && unit.Type.E != Enum_ILadUnitType.ST;
                    break;
                case Enum_ILadUnitShape.OutputRect:
                    ismatch = true;
                    break;
            }
            if (ismatch)
            {
                #region Mix
                // Mix box frame: on the first and last rows it is inset to the middle band, and on
                // rows between it runs the full height. A one-row box is therefore a strip from y
                // + UnitHeight / 3 to y + 2 * UnitHeight / 3.
                var left = x;
                var right = x + UnitWidth;
                var top = y + UnitHeight / 3;
                var bottom = y + UnitHeight / 3 * 2;
                var txt = string.Empty;
                if (uy == unit.Y)
                    ctx.DrawLine(Pen_Line, new Point(left, top), new Point(right, top));
                if (uy == unit.Y + unit.Height - 1)
                    ctx.DrawLine(Pen_Line, new Point(left, bottom), new Point(right, bottom));
                if (uy > unit.Y)
                    top = y;
                if (uy < unit.Y + unit.Height - 1)
                    bottom = y + UnitHeight;
                if (ux == unit.X)
                    ctx.DrawLine(Pen_Line, new Point(left, top), new Point(left, bottom));
                if (ux == unit.X + unit.Width - 1)
                    ctx.DrawLine(Pen_Line, new Point(right, top), new Point(right, bottom));
                // The first column shows the name from GXW3LadItem.GetName, and column k after it
                // shows value k - 1; the cell at unit.X + 2 shows unit[1]. A null value leaves the
                // cell blank.
                if (ux == unit.X)
                    txt = Draverio.View.GXWorks3.GXW3LadItem.GetName(unit);
                else
                {
                    var index = ux - unit.X - 1;
                    var val = unit[index];
                    if (val != null)
                        txt = val.Text;
                }
                if (!string.IsNullOrEmpty(txt))
                {
                    var txtfont = App.FS[fid, Enum_FontStatus.Normal];
                    var txtmask = new FormattedText(txt, Draverio.Common.Properties.Resources.Culture, FlowDirection.LeftToRight, txtfont.Typeface, txtfont.FontSize, Brushes.Black);
                    txtmask.MaxTextWidth = UnitWidth;
                    txtmask.MaxLineCount = 1;
                    txtmask.TextAlignment = TextAlignment.Center;
                    ctx.DrawText(txtmask, new Point(x, y + UnitHeight / 3));
                }
                #endregion
            }
            else
            {
                // Units that are not boxes are painted as a plain symbol with its band texts.
                DrawingUnitFramework(ctx, unit, ux, uy, x, y);
                DrawingUnitIOS(ctx, unit, ux, uy, x, y);
                switch (unit?.Type?.Shape?.E)
                {
                    case Enum_ILadUnitShape.Input:
                    case Enum_ILadUnitShape.Output:
                    case Enum_ILadUnitShape.Special:
                        DrawingUnitIOS(ctx, unit, ux, uy, x, y);
                        break;
                }
            }
        }
        
        /// <summary>
        /// Paints by replaying the layout: drawctx exposes this render's context to the event
        /// handlers only while PageContext.Print runs. Width and Height are then set from the same
        /// column count and maxy as in the measuring pass. Nothing is drawn while PageContext is
        /// null.
        /// </summary>
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            if (this.PageContext == null)
                return;
            this.drawctx = ctx;
            this.maxy = 0;
            this.PageContext.Print();
            this.Width = Math.Min(Lad.Width * UnitWidth, PageContext.PageSize.Width);
            this.Height = this.maxy;
            // Cleared afterwards, so events raised outside a render cannot draw into a finished
            // render context.
            this.drawctx = null;
            this.maxy = 0;
        }

        /// <summary>
        /// Measuring handlers: each only pushes maxy down to the bottom of the text, cell or row
        /// the layout would draw, without touching any DrawingContext.
        /// </summary>
        private void OnTextMeasured(object sender, MMDLadDrawTextEventArgs e)
        {
            maxy = Math.Max(maxy, e.Point.Y + e.Text.Height);
        }
        private void OnUnitMeasured(object sender, MMDLadDrawUnitEventArgs e)
        {
            maxy = Math.Max(maxy, e.Point.Y + UnitHeight);
        }
        private void OnNextLineMeasured(object sender, MMDLadDrawNextLineEventArgs e)
        {
            maxy = Math.Max(maxy, e.Point.Y + UnitHeight);
        }

        /// <summary>
        /// Paints a text raised by the layout and records its bottom in maxy.
        /// </summary>
        private void OnTextDrawed(object sender, MMDLadDrawTextEventArgs e)
        {
            if (this.PageContext == null)
                return;
            if (this.drawctx == null)
                return;
            switch (e.E)
            {
                case Enum_MMDLadDrawText.ProgramName:
                case Enum_MMDLadDrawText.NetworkName:
                    // In the help-document image style, program and network names get a filled,
                    // bordered bar extending 2 units beyond the text on each side. The bar is as
                    // wide as the ladder, but no wider than the page width less 4.
                    if (PageContext.Style == Enum_MMDLadStyle.HelpDocumentImage)
                    {
                        drawctx.DrawRectangle(Brush_NetworkTitle, Pen_TitleBorder,
                           new Rect(e.Point.X - 2, e.Point.Y - 2,
                           Math.Min(Lad.Width * UnitWidth, PageContext.PageSize.Width - 4), e.Text.Height + 4));
                    }
                    break;
            }
            drawctx.DrawText(e.Text, e.Point);
            maxy = Math.Max(maxy, e.Point.Y + e.Text.Height);
        }
        /// <summary>
        /// Paints one cell of a unit. Null units are skipped here, and the painters rely on that
        /// because they read unit members directly.
        /// </summary>
        private void OnUnitDrawed(object sender, MMDLadDrawUnitEventArgs e)
        {
            if (this.PageContext == null)
                return;
            if (this.drawctx == null)
                return;
            if (e.Unit == null)
                return;
            // When the layout supplies FillHeight, a vertical link is drawn as a straight line
            // down the right edge for exactly that height, instead of the fixed row-to-row link.
            // Any other shape ignores FillHeight.
            if (e.FillHeight != null)
            {
                switch (e.Unit?.Type?.Shape?.E)
                {
                    case Enum_ILadUnitShape.VLine:
                        drawctx.DrawLine(Pen_Line, new Point(e.Point.X + UnitWidth, e.Point.Y), new Point(e.Point.X + UnitWidth, e.Point.Y + e.FillHeight.Value));
                        return;
                }
            }
            DrawingUnit(drawctx, e.Unit, e.X, e.Y, e.Point.X, e.Point.Y);
        }
        /// <summary>
        /// Writes the event's grid coordinates as (X,Y) at its point, always in the print font and
        /// its foreground, whatever the style.
        /// </summary>
        private void OnNextLineDrawed(object sender, MMDLadDrawNextLineEventArgs e)
        {
            if (this.PageContext == null)
                return;
            if (this.drawctx == null)
                return;
            var font = App.FS[Enum_FontUsage.PrintText, Enum_FontStatus.Normal];
            var txt = new FormattedText(
                $"({e.X},{e.Y})",
                Draverio.Common.Properties.Resources.Culture,
                FlowDirection.LeftToRight,
                font.Typeface,
                font.FontSize,
                font.Foreground
            );
            drawctx.DrawText(txt, e.Point);
        }
    }
}
