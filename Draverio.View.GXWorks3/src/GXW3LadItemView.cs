/*
 * Draws one cell of the grid ladder editor and keeps the state that every cell shares. Sizes,
 * pens, brushes and fonts are static: SetScale and ApplyConfig change them and then drop the image
 * cache, so each cell is drawn again from images built at the new values. GetImage keeps one
 * GXW3FrameworkImage for each combination of flags that GetImageFlags yields, and Create and
 * Dispose reuse views through a stack. A view follows its DataContext item: it listens to the
 * item's row, sizes itself from the item's column and row, and OnRender lays the cached image,
 * then the text, value and comment, over a background.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Draverio.Common;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using Draverio.View.GXWorks3.ImageBooster;

namespace Draverio.View.GXWorks3
{
    /// <summary>
    /// One cell of the grid ladder editor (a GXW3LadItem as its DataContext): the cell's lines and
    /// symbol from a cached GXW3FrameworkImage, then the cell's text, value and comment. The sizes,
    /// pens and brushes are shared by every cell; SetScale and ApplyConfig change them for all.
    /// </summary>
    public class GXW3LadItemView : FrameworkElement
    {
        #region 共有設定

        /// <summary>
        /// Sizes at scale 1; SetScale multiplies each by the scale, so at 1.5 a unit cell becomes
        /// 96 by 54.
        /// </summary>
        public static readonly double BaseUnitWidth = 64;
        public static readonly double BaseUnitHeight = 36;
        public static readonly double BasePointerWidth = 40;
        public static readonly double BaseStepWidth = 48;

        /// <summary>
        /// Also multiplies the font sizes in OnRender, so text grows with the cells.
        /// </summary>
        private static double scale = 1.0;

        /// <summary>
        /// Current sizes that MeasureOverride and the cell images use; SetScale keeps them equal to
        /// base times scale.
        /// </summary>
        public static double UnitWidth = BaseUnitWidth;
        public static double UnitHeight = BaseUnitHeight;
        public static double PointerWidth = BasePointerWidth;
        public static double StepWidth = BaseStepWidth;

        /// <summary>
        /// Shares of the cell width taken by a contact's gap, a coil's circle, the continuation
        /// arrow's lead and the END label's brackets.
        /// </summary>
        public static double ContactRate = 0.3;
        /// <summary>
        /// Read by the cached images, so a change shows only after InvalidateWidthAndHeight.
        /// </summary>
        public static double CoilRate = 0.3;
        public static double ArrowRate = 0.3;
        public static double OutputLabelRate = 0.2;

        /// <summary>
        /// ApplyConfig replaces Pen_Line with a new pen instead of changing this one, and keeps its
        /// width at 1.
        /// </summary>
        public static Pen Pen_Line = new Pen(Brushes.Black, 1);
        public static Pen Pen_Dash = new Pen(Brushes.LightGray, 1) { DashStyle = DashStyles.Dash };
        public static Pen Pen_SelectedPlot = new Pen(Brushes.Blue, 2);
        public static Pen Pen_InsertPlot = new Pen(Brushes.Purple, 2);
        public static Brush Brush_Background = Brushes.White;
        public static Brush Brush_BoxName = Brushes.White;
        public static Brush Brush_Selected = new SolidColorBrush(Color.FromArgb(64, 0, 120, 215));
        public static Brush Brush_SelectUnitType = Brushes.Blue;
        public static Brush Brush_WaitForConvert = new SolidColorBrush(Color.FromArgb(255, 224, 224, 224));
        public static Brush Brush_Text = Brushes.Black;
        public static Brush Brush_Comment = Brushes.DarkGreen;
        public static Brush Brush_Value = Brushes.Blue;
        public static Typeface Typeface_Text = new Typeface("微软雅黑");
        public static double FontSize_Text = 12;
        public static double FontSize_Comment = 11;

        /// <summary>
        /// One image for each flag combination, built on first request; every access goes through a
        /// lock on the dictionary.
        /// </summary>
        private static readonly Dictionary<Enum_GXW3FrameworkImage, GXW3FrameworkImage> images = new Dictionary<Enum_GXW3FrameworkImage, GXW3FrameworkImage>();
        /// <summary>
        /// Views handed back by Dispose, which Create gives out again before it builds new ones.
        /// </summary>
        private static readonly Stack<GXW3LadItemView> pool = new Stack<GXW3LadItemView>();

        /// <summary>
        /// Sizes every cell at scale times its base size and redraws the cached images.
        /// </summary>
        public static void SetScale(double _scale)
        {
            // A zero or negative scale is ignored and the old sizes stay.
            if (_scale <= 0) return;
            scale = _scale;
            UnitWidth = BaseUnitWidth * scale;
            UnitHeight = BaseUnitHeight * scale;
            PointerWidth = BasePointerWidth * scale;
            StepWidth = BaseStepWidth * scale;
            // The cached images were drawn at the old sizes, so they have to go.
            InvalidateWidthAndHeight();
        }

        /// <summary>
        /// Drops the cached cell images, which are drawn again at the current sizes and pens.
        /// </summary>
        public static void InvalidateWidthAndHeight()
        {
            lock (images)
            {
                // Each image is reset before the dictionary is emptied; the next GetImage for a
                // flag combination builds a new one.
                foreach (GXW3FrameworkImage image in images.Values) image.Reset();
                images.Clear();
            }
        }

        /// <summary>
        /// Takes the ladder view's configured colours and fonts; a missing entry keeps the value
        /// before it.
        /// </summary>
        public static void ApplyConfig()
        {
            // App.RS or its entry may be null; the null-conditional chain then yields null and ??
            // keeps the current brush.
            Brush_Background = App.RS?[Enum_ColorUsage.LadView, Enum_ColorStatus.Background]?.Brush ?? Brush_Background;
            Brush_BoxName = App.RS?[Enum_ColorUsage.LadView_Title, Enum_ColorStatus.Background]?.Brush ?? Brush_BoxName;
            Brush_Selected = App.RS?[Enum_ColorUsage.LadView_MultiSelected, Enum_ColorStatus.Background]?.Brush ?? Brush_Selected;
            Brush_WaitForConvert = App.RS?[Enum_ColorUsage.LadView_Changed, Enum_ColorStatus.Background]?.Brush ?? Brush_WaitForConvert;
            Brush lines = App.RS?[Enum_ColorUsage.LadView, Enum_ColorStatus.Foreground]?.Brush;
            if (lines != null) Pen_Line = new Pen(lines, 1);

            // Only the text font sets the typeface; the comment font below gives size and colour
            // and shares Typeface_Text.
            FontUnit text = App.FS?[Enum_FontUsage.LadUnit, Enum_FontStatus.Default];
            if (text != null)
            {
                Typeface_Text = text.Typeface;
                FontSize_Text = text.FontSize;
                Brush_Text = text.Foreground ?? Brush_Text;
            }
            FontUnit comment = App.FS?[Enum_FontUsage.LadComment, Enum_FontStatus.Default];
            if (comment != null)
            {
                FontSize_Comment = comment.FontSize;
                Brush_Comment = comment.Foreground ?? Brush_Comment;
            }
            // Images may hold the old colours, so they are built again.
            InvalidateWidthAndHeight();
        }

        public static GXW3LadItemView Create()
        {
            lock (pool)
            {
                // The lock covers only the pop; a new view is built outside it when the pool is
                // empty.
                if (pool.Count > 0) return pool.Pop();
            }
            return new GXW3LadItemView();
        }

        public static void Dispose(GXW3LadItemView view)
        {
            if (view == null) return;
            // Clearing DataContext runs OnPropertyChanged, which unhooks the view from its row, so
            // a pooled view no longer redraws for that row.
            view.DataContext = null;
            lock (pool) pool.Push(view);
        }

        protected static ImageSource GetImage(Enum_GXW3FrameworkImage e)
        {
            GXW3FrameworkImage image;
            lock (images)
            {
                // First request for a flag combination creates and stores its image; later
                // requests get the same instance.
                if (!images.TryGetValue(e, out image))
                {
                    image = new GXW3FrameworkImage(e);
                    images.Add(e, image);
                }
            }
            // Source is read after the lock is released.
            return image.Source;
        }

        #endregion

        /// <summary>
        /// The row whose PropertyChanged this view is subscribed to; kept so the handler can be
        /// removed when the item changes.
        /// </summary>
        private GXW3LadRow row;

        public GXW3LadItem Item => DataContext as GXW3LadItem;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == DataContextProperty)
            {
                // The cell redraws when its row's selection marks change.
                if (this.row != null) this.row.PropertyChanged -= OnRowPropertyChanged;
                this.row = Item?.Row;
                if (this.row != null) this.row.PropertyChanged += OnRowPropertyChanged;
                InvalidateMeasure();
                InvalidateVisual();
            }
        }

        private void OnRowPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            GXW3LadItem item = Item;
            if (item == null) return new Size(UnitWidth, UnitHeight);
            // Column -2 is the pointer column and -1 the step column; at scale 1 this gives 40, 48
            // or 64 pixels.
            double width = item.X == -2 ? PointerWidth : item.X == -1 ? StepWidth : UnitWidth;
            // END rows and items without a row or parent are one unit high; any other row takes
            // the height its parent reports for it, which may include a comment band.
            double height = item.Row == null || item.Parent == null || item.Row is GXW3LadEndRow ? UnitHeight : item.Parent.GetActualHeight(item.Row);
            return new Size(width, height);
        }

        /// <summary>
        /// The image flags of the item: its status, and the marks of selection, the plot,
        /// reselection, monitoring, a net waiting for conversion and a box's ends.
        /// </summary>
        public static Enum_GXW3FrameworkImage GetImageFlags(GXW3LadItem item)
        {
            // The status value becomes the base flags as it is, through int; the marks below are
            // OR'd onto it.
            Enum_GXW3FrameworkImage e = (Enum_GXW3FrameworkImage)(int)item.Status;
            if (item.IsSelected) e |= Enum_GXW3FrameworkImage.FillSelected;
            if (item.IsSelectedPlot)
            {
                e |= Enum_GXW3FrameworkImage.FillPlot;
                if (item.CanReselectUnitType()) e |= Enum_GXW3FrameworkImage.ReselectUnitType;
            }
            // Items of a net that is not accepted are greyed, except on the END row.
            if (item.Net != null && !item.Net.IsAccepted && !(item.Row is GXW3LadEndRow)) e |= Enum_GXW3FrameworkImage.FillGray;
            if (!string.IsNullOrEmpty(item.ShowValue)) e |= Enum_GXW3FrameworkImage.Monitor;
            // Box ends: a box at column 3 of width 4 gets StartOfUnit at 3 and EndOfUnit at 6; a
            // one-column box gets both.
            if (item.Unit != null && (item.Status & (Enum_GXW3LadItemStatus.BoxName | Enum_GXW3LadItemStatus.BoxItem)) != 0)
            {
                if (item.X == item.Unit.X) e |= Enum_GXW3FrameworkImage.StartOfUnit;
                if (item.X == item.Unit.X + item.Unit.Width - 1) e |= Enum_GXW3FrameworkImage.EndOfUnit;
            }
            return e;
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            GXW3LadItem item = Item;
            if (item == null) return;

            double width = ActualWidth;
            // The image covers only the unit height; the background fills the whole cell, comment
            // band included.
            double height = UnitHeight;
            ctx.DrawRectangle(Brush_Background, null, new Rect(0, 0, width, ActualHeight));
            ImageSource image = GetImage(GetImageFlags(item));
            if (image != null) ctx.DrawImage(image, new Rect(0, 0, width, height));

            // Names and operands sit above the line of a contact or coil and inside a box; a
            // marker, the END label and the pointer and step cells are centred.
            bool inline = (item.Status & (Enum_GXW3LadItemStatus.BoxName | Enum_GXW3LadItemStatus.BoxItem | Enum_GXW3LadItemStatus.ContinueBegin
                | Enum_GXW3LadItemStatus.ContinueEnd | Enum_GXW3LadItemStatus.OutputLabel | Enum_GXW3LadItemStatus.Pointer | Enum_GXW3LadItemStatus.Step)) != 0;
            // Text is centred at half the unit height for inline items and at a sixth of it
            // otherwise; at height 36 that is 18 or 6.
            DrawText(ctx, item.Text, Brush_Text, FontSize_Text * scale, width, inline ? height / 2 : height / 6, true);
            if (!string.IsNullOrEmpty(item.ShowValue))
                DrawText(ctx, item.ShowValue, item.ShowOn ? Brush_Value : Brush_Text, FontSize_Comment * scale, width, height - FontSize_Comment * scale, true);
            // A comment is drawn only when the cell is taller than a unit, that is, when its row
            // has a comment band, starting at the band's top.
            if (!string.IsNullOrEmpty(item.Comment) && ActualHeight > height)
                DrawText(ctx, item.Comment, Brush_Comment, FontSize_Comment * scale, width, height, false);
        }

        private void DrawText(DrawingContext ctx, string text, Brush brush, double size, double width, double y, bool centre)
        {
            // Nothing is drawn for empty text, a zero size or a cell of 4 pixels or less, because
            // 2 pixels are kept free on each side.
            if (string.IsNullOrEmpty(text) || size <= 0 || width <= 4) return;
            FormattedText ft = text.GetFormattedText(Typeface_Text, size, brush);
            ft.MaxTextWidth = width - 4;
            // Centred text keeps one line; a comment takes as many lines of 1.3 times the size as
            // fit below y, at least one: ActualHeight 72, y 36 and size 11 give 36 / 14.3, so 2
            // lines.
            ft.MaxLineCount = centre ? 1 : Math.Max(1, (int)((ActualHeight - y) / (size * 1.3)));
            ft.Trimming = TextTrimming.CharacterEllipsis;
            ft.TextAlignment = TextAlignment.Center;
            // For centred text y is the middle of the line, so half its height is taken off;
            // otherwise y is the top.
            ctx.DrawText(ft, new Point(2, centre ? y - ft.Height / 2 : y));
        }
    }
}
