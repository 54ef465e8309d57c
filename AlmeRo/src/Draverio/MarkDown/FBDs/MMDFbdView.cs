/*
 * Draws a function block diagram by replaying a page context's print pass. The context's Print
 * raises text, unit and next-line events, and the view's handlers paint them into the
 * DrawingContext, which is held only while OnRender runs. Every painted item pushes maxy down to
 * its lowest edge. Changing PageContext rewires the events and runs a measuring print on a clone
 * to size the control. Cell sizes are static and shared by all views; InvalidateWidthAndHeight
 * sets them from font metrics.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.UI.Fonts;

using System;
using System.Linq;

using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using Draverio.Common.Mains.Monitor;

namespace Draverio.MarkDown.FBDs
{
    public class MMDFbdView : Control
    {
        public static Brush Brush_NetworkTitle = new SolidColorBrush(Color.FromArgb(255, 214, 196, 231));
        public static Brush Brush_Line = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
        public static Pen Pen_TitleBorder = new Pen(new SolidColorBrush(Color.FromArgb(255, 64, 64, 64)), 2);
        public static Pen Pen_Line = new Pen(Brush_Line, 1);
        /// <summary>
        /// Pixel size of one grid cell. Because it is static, a change affects every view, and it
        /// stays 80 by 60 until InvalidateWidthAndHeight runs.
        /// </summary>
        public static double UnitWidth = 80;
        public static double UnitHeight = 60;

        /// <summary>
        /// 用于计算UnitWidth和UnitHeight
        /// </summary>
        /// <param name="style"></param>
        public static void InvalidateWidthAndHeight(Enum_MMDFbdStyle style)
        {
            // Sizes a cell to fit the sample text in the font for the given style: print text for
            // page printing, the FBD unit font otherwise. The height gets 4 extra pixels. For
            // example, text measuring 78 by 16 gives a 78 by 20 cell.
            Enum_FontUsage fu = Enum_FontUsage.FbdUnit;
            if (style == Enum_MMDFbdStyle.PrinterToPage) fu = Enum_FontUsage.PrintText;
            FontUnit fontUnit = Common.App.FS[fu, Enum_FontStatus.Normal];
            FormattedText formattedText = new FormattedText("K-2147483648", Common.Properties.Resources.Culture, FlowDirection.LeftToRight, fontUnit.Typeface, fontUnit.FontSize, fontUnit.Foreground);
            UnitWidth = formattedText.Width;
            UnitHeight = formattedText.Height + 4d;
        }

        public static readonly DependencyProperty FbdProperty =
            DependencyProperty.Register("Fbd", typeof(IFbd), typeof(MMDFbdView), new PropertyMetadata(null, OnPropertyChanged_Fbd));
        public IFbd Fbd
        {
            get => (IFbd)GetValue(FbdProperty);
            set => SetValue(FbdProperty, value);
        }
        private static void OnPropertyChanged_Fbd(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MMDFbdView) ((MMDFbdView)d).OnFbdChanged(e);
        }
        /// <summary>
        /// Only repaints; the control's size is recomputed when PageContext changes, not here.
        /// </summary>
        protected virtual void OnFbdChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        public static readonly DependencyProperty PageContextProperty =
            DependencyProperty.Register("PageContext", typeof(MMDFbdPageContext), typeof(MMDFbdView), new PropertyMetadata(null, OnPropertyChanged_PageContext));
        public MMDFbdPageContext PageContext
        {
            get => (MMDFbdPageContext)GetValue(PageContextProperty);
            set => SetValue(PageContextProperty, value);
        }
        private static void OnPropertyChanged_PageContext(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MMDFbdView) ((MMDFbdView)d).OnPageContextChanged(e);
        }
        protected virtual void OnPageContextChanged(DependencyPropertyChangedEventArgs e)
        {
            // Handlers move from the old context to the new one, so only the current context
            // drives drawing.
            if (e.OldValue is MMDFbdPageContext)
            {
                MMDFbdPageContext ctx = (MMDFbdPageContext)e.OldValue;
                ctx.TextDrawed -= OnTextDrawed;
                ctx.UnitDrawed -= OnUnitDrawed;
                ctx.NextLineDrawed -= OnNextLineDrawed;
            }
            if (e.NewValue is MMDFbdPageContext)
            {
                MMDFbdPageContext ctx = (MMDFbdPageContext)e.NewValue;
                ctx.TextDrawed += OnTextDrawed;
                ctx.UnitDrawed += OnUnitDrawed;
                ctx.NextLineDrawed += OnNextLineDrawed;
            }
            // Measuring pass: a clone is printed with handlers that only grow maxy. drawctx is
            // null outside OnRender, so no drawing handler paints during this pass. Width is the
            // diagram's cell width capped at the page width, and height is the lowest edge
            // reached; Fbd must already be set here.
            if (PageContext != null)
            {
                MMDFbdPageContext ctx = PageContext.Clone();
                ctx.TextDrawed += OnTextMeasured;
                ctx.UnitDrawed += OnUnitMeasured;
                ctx.NextLineDrawed += OnNextLineMeasured;
                maxy = 0;
                ctx.Print();
                Width = Math.Min(Fbd.Width * UnitWidth, ctx.PageSize.Width);
                Height = maxy;
                ctx.TextDrawed -= OnTextMeasured;
                ctx.UnitDrawed -= OnUnitMeasured;
                ctx.NextLineDrawed -= OnNextLineMeasured;
            }
        }

        /// <summary>
        /// Paints grid cell (ix, iy) of a unit at pixel position (x, y). Lines and borders apply
        /// only to cells inside the unit's bounds, while value text and pin marks come from the
        /// unit's per-cell lookups.
        /// </summary>
        protected void DrawingUnit(DrawingContext ctx, IFbdUnit unit, int ix, int iy, double x, double y)
        {
            IFbdVal value = null; 

            Enum_FontUsage fu = Enum_FontUsage.FbdUnit;
            if (PageContext.Style == Enum_MMDFbdStyle.PrinterToPage) fu = Enum_FontUsage.PrintText;
            FontUnit fontUnit = Common.App.FS[fu, Enum_FontStatus.Normal];

            maxy = Math.Max(maxy, y + UnitHeight);
            if (ix >= unit.X && ix < unit.X + unit.Width && iy >= unit.Y && iy < unit.Y + unit.Height)
            {
                switch (unit?.Type?.E)
                {
                    case Enum_IFbdUnitType.HLine:
                        ctx.DrawLine(Pen_Line, new Point(x, y + UnitHeight / 2), new Point(x + UnitWidth, y + UnitHeight / 2));
                        return;
                    case Enum_IFbdUnitType.VLine:
                        // The vertical line runs along the cell's right edge, from the middle of
                        // this row to the middle of the next.
                        ctx.DrawLine(Pen_Line, new Point(x + UnitWidth, y + UnitHeight / 2), new Point(x + UnitWidth, y + UnitHeight / 2 + UnitHeight));
                        return;
                    case Enum_IFbdUnitType.Rect:
                    case Enum_IFbdUnitType.And:
                    case Enum_IFbdUnitType.Or:
                        // Block outlines are built piece by piece. Each edge cell draws its own
                        // side, inset 4 px horizontally and 2 px vertically, and corner cells
                        // shorten the segments so they meet. For a unit at X=2, Y=1 of size 3 by
                        // 2, cell (2,1) draws its left side from y+2 downward and its top from x+4
                        // across.
                        if (ix == unit.X) // 左边
                        {
                            double liney1 = y, liney2 = liney1 + UnitHeight;
                            if (iy == unit.Y) liney1 += 2;
                            if (iy == unit.Y + unit.Height - 1) liney2 -= 2;
                            ctx.DrawLine(Pen_Line, new Point(x + 4, liney1), new Point(x + 4, liney2));
                        }
                        if (ix == unit.X + unit.Width - 1) // 右边
                        {
                            double liney1 = y, liney2 = liney1 + UnitHeight;
                            if (iy == unit.Y) liney1 += 2;
                            if (iy == unit.Y + unit.Height - 1) liney2 -= 2;
                            ctx.DrawLine(Pen_Line, new Point(x + UnitWidth - 4, liney1), new Point(x + UnitWidth - 4, liney2));
                        }
                        if (iy == unit.Y) // 上面
                        {
                            double linex1 = x, linex2 = linex1 + UnitWidth;
                            if (ix == unit.X) linex1 += 4;
                            if (ix == unit.X + unit.Width - 1) linex2 -= 4;
                            ctx.DrawLine(Pen_Line, new Point(linex1, y + 2), new Point(linex2, y + 2));
                        }
                        if (iy == unit.Y + unit.Height - 1) // 下面
                        {
                            double linex1 = x, linex2 = linex1 + UnitWidth;
                            if (ix == unit.X) linex1 += 4;
                            if (ix == unit.X + unit.Width - 1) linex2 -= 4;
                            ctx.DrawLine(Pen_Line, new Point(linex1, y + UnitHeight - 2), new Point(linex2, y + UnitHeight - 2));
                        }
                        break;
                }
            }
            // The block name is written once, bold and centered, in the unit's top-left cell,
            // clipped to one line of cell width.
            if (unit != null && ix == unit.X && iy == unit.Y && unit.IsRect)
            {
                string name = unit.Type.Name;
                Typeface ft = fontUnit.Typeface;
                ft = new Typeface(ft.FontFamily, ft.Style, FontWeights.Bold, ft.Stretch);
                FormattedText formattedText = new FormattedText(name, Common.Properties.Resources.Culture, FlowDirection.LeftToRight, ft, fontUnit.FontSize, fontUnit.Foreground);
                formattedText.MaxTextWidth = UnitWidth;
                formattedText.MaxLineCount = 1;
                formattedText.TextAlignment = TextAlignment.Center;
                ctx.DrawText(formattedText, new Point(x, y));
            }

            value = (unit?.GetValue(ix, iy));
            if (value != null)
            {
                FormattedText formattedText = new FormattedText(value.Text, Common.Properties.Resources.Culture, FlowDirection.LeftToRight, fontUnit.Typeface, fontUnit.FontSize, fontUnit.Foreground);
                // Text too wide for the cell is replaced by the store address when the value has
                // one, and either way it is clipped to one line. Cells left of the unit are
                // right-aligned toward the block.
                if (formattedText.Width > UnitWidth)
                {
                    if (value.LadVal?.Store != null)
                    {
                        formattedText = new FormattedText(value.LadVal.Store.Address, Common.Properties.Resources.Culture, FlowDirection.LeftToRight, fontUnit.Typeface, fontUnit.FontSize, fontUnit.Foreground);
                    }
                }
                formattedText.MaxTextWidth = UnitWidth;
                formattedText.MaxLineCount = 1;
                formattedText.TextAlignment = (ix < unit.X) ? TextAlignment.Right : TextAlignment.Left;
                ctx.DrawText(formattedText, new Point(x, y));
            }

            value = unit?.GetValueLeftInside(ix, iy);
            if (value != null)
            {
                // Pin labels appear only for non-base blocks whose ladder unit shape is neither
                // Input nor Output. Pin ID 0 also needs IsShowENO, and ID 1 needs IsShowEN.
                if (value.Parent != null && !value.Parent.IsBase)
                {
                    if (value.Parent.LadUnit?.Type?.Shape?.E != Enum_ILadUnitShape.Input &&
                        value.Parent.LadUnit?.Type?.Shape?.E != Enum_ILadUnitShape.Output)
                    {
                        if ((value.ID != 0 || value.Parent.IsShowENO)
                            && (value.ID != 1 || value.Parent.IsShowEN))
                        {
                            FormattedText formattedText = new FormattedText(value.Label, Common.Properties.Resources.Culture, FlowDirection.LeftToRight, fontUnit.Typeface, fontUnit.FontSize, fontUnit.Foreground);
                            formattedText.MaxTextWidth = UnitWidth - 8;
                            formattedText.MaxLineCount = 1;
                            formattedText.TextAlignment = TextAlignment.Left;
                            ctx.DrawText(formattedText, new Point(x + 4, y));
                        }
                    }
                }
                // A 4 px stub links the pin to the block border. Flags add marks at the cell's
                // left edge: a vertical tick for Imme, a small circle for Not, and an arrow for a
                // rising or falling edge.
                ctx.DrawLine(Pen_Line, new Point(x, y + 0.5d * UnitHeight), new Point(x + 4, y + 0.5d * UnitHeight));
                if ((value.Conv & Enum_FbdValConv.Imme) == Enum_FbdValConv.Imme)
                {
                    ctx.DrawLine(Pen_Line, new Point(x, y + 0.5d * UnitHeight - 4), new Point(x, y + 0.5d * UnitHeight + 4));
                }
                if ((value.Conv & Enum_FbdValConv.Not) == Enum_FbdValConv.Not)
                {
                    ctx.DrawEllipse(Brushes.White, Pen_Line, new Point(x + 2, y + 0.5 * UnitHeight), 2, 2);
                }
                if ((value.Conv & Enum_FbdValConv.RisingEdge) == Enum_FbdValConv.RisingEdge)
                {
                    ctx.DrawText(new FormattedText("↑", Common.Properties.Resources.Culture, FlowDirection.LeftToRight, fontUnit.Typeface, 12, Brushes.Black), new Point(x - 2, y + 0.5 * UnitHeight - 8));
                }
                if ((value.Conv & Enum_FbdValConv.FallingEdge) == Enum_FbdValConv.FallingEdge)
                {
                    ctx.DrawText(new FormattedText("↓", Common.Properties.Resources.Culture, FlowDirection.LeftToRight, fontUnit.Typeface, 12, Brushes.Black), new Point(x - 2, y + 0.5 * UnitHeight - 8));
                }
            }
            value = unit?.GetValueRightInside(ix, iy);
            if (value != null)
            {
                if (value.Parent != null && !value.Parent.IsBase)
                {
                    if (value.Parent.LadUnit?.Type?.Shape?.E != Enum_ILadUnitShape.Input &&
                        value.Parent.LadUnit?.Type?.Shape?.E != Enum_ILadUnitShape.Output)
                    {
                        if ((value.ID != 0 || value.Parent.IsShowENO)
                            && (value.ID != 1 || value.Parent.IsShowEN))
                        {
                            // Right-side labels use the same width limit (cell width minus 8,
                            // starting at x+4) but are right-aligned, so they end 4 px short of
                            // the right border.
                            FormattedText formattedText = new FormattedText(value.Label, Common.Properties.Resources.Culture, FlowDirection.LeftToRight, fontUnit.Typeface, fontUnit.FontSize, fontUnit.Foreground);
                            formattedText.MaxTextWidth = UnitWidth - 8;
                            formattedText.MaxLineCount = 1;
                            formattedText.TextAlignment = TextAlignment.Right;
                            ctx.DrawText(formattedText, new Point(x + 4, y));
                        }
                    }
                }
                ctx.DrawLine(Pen_Line, new Point(x + UnitWidth - 4, y + 0.5d * UnitHeight), new Point(x + UnitWidth, y + 0.5d * UnitHeight));
            }
        }

        /// <summary>
        /// Lowest painted y seen during the current print pass; it is reset before and after each
        /// pass.
        /// </summary>
        private double maxy = 0;
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            // drawctx is valid only during this call. Print replays the diagram through the
            // drawing handlers, which do nothing once drawctx is cleared, and the control's size
            // is then refreshed from maxy.
            if (PageContext == null) return;
            drawctx = ctx;
            maxy = 0;
            PageContext.Print();
            Width = Math.Min(Fbd.Width * UnitWidth, PageContext.PageSize.Width);
            Height = maxy;
            drawctx = null;
            maxy = 0;
        }

        /// <summary>
        /// These handlers only widen maxy by each item's bottom edge, using UnitHeight for cells
        /// and next-line markers.
        /// </summary>
        private void OnTextMeasured(object sender, MMDFbdDrawTextEventArgs e)
        {
            maxy = Math.Max(maxy, e.Point.Y + e.Text.Height);
        }
        private void OnUnitMeasured(object sender, MMDFbdDrawUnitEventArgs e)
        {
            maxy = Math.Max(maxy, e.Point.Y + UnitHeight);
        }
        private void OnNextLineMeasured(object sender, MMDFbdDrawNextLineEventArgs e)
        {
            maxy = Math.Max(maxy, e.Point.Y + UnitHeight);
        }


        /// <summary>
        /// In help-document images, titles get a shaded box padded 2 px around the text. The box is
        /// as wide as the diagram but no wider than the page width less 4.
        /// </summary>
        private void OnTextDrawed(object sender, MMDFbdDrawTextEventArgs e)
        {
            if (PageContext == null) return;
            if (drawctx == null) return;

            switch(e.E)
            {
                case Enum_MMDFbdDrawText.ProgramName:
                case Enum_MMDFbdDrawText.NetworkName:
                    // 标题背景
                    if (PageContext.Style == Enum_MMDFbdStyle.HelpDocumentImage)
                    {
                        drawctx.DrawRectangle(Brush_NetworkTitle, Pen_TitleBorder, new Rect(e.Point.X - 2, e.Point.Y - 2, Math.Min(Fbd.Width * UnitWidth, PageContext.PageSize.Width - 4), e.Text.Height + 4));
                    }
                    break;
            }
            drawctx.DrawText(e.Text, e.Point);
            maxy = Math.Max(maxy, e.Point.Y + e.Text.Height);
        }
        private DrawingContext drawctx;
        private void OnUnitDrawed(object sender, MMDFbdDrawUnitEventArgs e)
        {
            if (PageContext == null) return;
            if (drawctx == null) return;
            // Events with no unit are skipped, so they add nothing to maxy.
            if (e.Unit == null) return;
            DrawingUnit(drawctx, e.Unit, e.X, e.Y, e.Point.X, e.Point.Y);
        }
        private void OnNextLineDrawed(object sender, MMDFbdDrawNextLineEventArgs e)
        {
            if (PageContext == null) return;
            if (drawctx == null) return;

            FontUnit fontUnit = Common.App.FS[Enum_FontUsage.PrintText, Enum_FontStatus.Normal];
            FormattedText formattedText = new FormattedText(string.Format("({0},{1})", e.X, e.Y), Common.Properties.Resources.Culture, FlowDirection.LeftToRight, fontUnit.Typeface, fontUnit.FontSize, fontUnit.Foreground);
            drawctx.DrawText(formattedText, e.Point);
        }
    }
}
