/*
 * Draws one code line with a line-number column on the left and a striped background. On the
 * measuring pass (null context), RenderLine records the vertical span the line occupies in
 * line_top and line_height. On the drawing pass, RenderText uses those values to fill the number
 * column and the stripe before the base class draws the text. The number text is created lazily on
 * the first drawing pass.
 */
using System.Linq;

namespace Draverio.MarkDown.View.Booster
{
    using Core;
    using System.Threading;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>コード用テキストライン</summary>
    public class MDVCodeLine : MDVTextLine
    {
        /// <summary>ラインナンバー表示幅の参照幅</summary>
        public static double Width_LineNum = 50;

        /// <summary>何番目の行か</summary>
        private int line;

        /// <summary>フォーマットされたテキスト</summary>
        private FormattedText linetext;

        /// <summary>ラインナンバー欄の上のy座標</summary>
        private double? line_top;

        /// <summary>ラインナンバー欄の高さ</summary>
        private double? line_height;


        /// <summary>コンストラクタ</summary>
        public MDVCodeLine(MMDTextLine _core, int _line) : base(_core)
        {
            this.line = _line;
        }

        /// <summary>何行目かを表す</summary>
        public int Line { get { return this.line; } }

        public override bool RenderLine(DrawingContext ctx, ref Rect rect)
        {
            // The number text is only needed for drawing, so it is created on the first pass that
            // has a context.
            if (ctx != null && this.linetext == null) // インデックス文字の作成
            {
                this.linetext = new FormattedText(this.line.ToString(), Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight,
                    new Typeface(new FontFamily("Courier New"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal), 14, Brushes.Gray);
            }

            // Keeps the rectangle from before the base call, so the growth caused by this line can
            // be measured.
            Rect rect_cache = rect;

            if (!base.RenderLine(ctx, ref rect)) return false;
            if (ctx == null && rect.Bottom > rect_cache.Bottom)
            {
                Thickness margin = this.MarginLine();
                // Example: a bottom of 100 before and 130 after, with a top margin of 4, gives
                // line_top 104 and line_height 26.
                this.line_top = rect_cache.Bottom + margin.Top;
                this.line_height = rect.Bottom - this.line_top.Value;

                if (this.Core?.Parent is MMDParagraph) // 最終行モジュールかどうか調査する
                {
                    MMDParagraph parent = (MMDParagraph)this.Core.Parent;

                    // The last item of the paragraph core gets its own Margin.Bottom instead of
                    // the inherited bottom margin, so its stripe ends at the line's edge.
                    if (this.Core == parent.Items.LastOrDefault()) // 最終行モジュールだったら
                    {
                        this.line_height -= margin.Bottom; // 高さからマージンの下の部分を減算する
                        this.line_height += this.Margin.Bottom; // 最終行なので高さに余白の分を加算する
                    }
                }
            }

            return true;
        }

        protected override bool RenderText(DrawingContext ctx, ref Rect rect)
        {
            // The number and its column are drawn only when the line is wider than the column.
            if (ctx != null && rect.Width > Width_LineNum)
            {
                this.linetext.MaxTextWidth = Width_LineNum;

                if (this.line_top != null && this.line_height != null)
                {
                    // The column background starts 2 units left of the text origin and is 2 units
                    // wider than the column.
                    var rc = new Rect(rect.X - 2, this.line_top.Value,
                    Width_LineNum + 2, this.line_height.Value);
                    ctx.DrawRectangle(MMDCodeBox.Background_LineNumber, null, rc);
                }

                ctx.DrawText(this.linetext, rect.TopLeft);
            }

            // The text is shifted right by the column width. A line too narrow for the column
            // keeps its full width.
            if (rect.Width > Width_LineNum)
            {
                rect.X += Width_LineNum;
                rect.Width -= Width_LineNum;
            }

            if (ctx != null && rect.Width > 0 && this.line_top != null && this.line_height != null)
            {
                var rc = new Rect(rect.X, this.line_top.Value, rect.Width, this.line_height.Value);
                ctx.DrawRectangle((this.line & 1) == 0 ? MMDCodeBox.Background_Line0 : MMDCodeBox.Background_Line1, null, rc);
            }

            return base.RenderText(ctx, ref rect);
        }
    }
}
