/*
 * Draws the small gray label above a code box's lines. The caption carries a VirtualInline with no
 * core parent so it can sit in the paragraph's item list. Build creates one FormattedText from the
 * parent code box's CaptionText and keeps it. RenderLine and RenderText work in two modes. With a
 * null context they only add the needed height to rect, which is used for measuring. With a
 * context they draw the text and move rect's top down past the used space through ConsumeRect.
 */
namespace Draverio.MarkDown.View.Booster
{
    using Core;
    using System.Threading;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>コードボックスキャプション用の見た目管理クラス</summary>
    public class MDVCodeBoxCaption : MDVElement
    {
        /// <summary>バーチャルインライン</summary>
        public class VirtualInline : MMDInline
        {
            /// <summary>コンストラクタ</summary>
            public VirtualInline() : base(null) { }
        }

        /// <summary>キャプションの文字レンダー用</summary>
        private FormattedText text;

        /// <summary>バーチャルインラインのインスタンス</summary>
        private VirtualInline inline = new VirtualInline();


        /// <summary>コンストラクタ</summary>
        public MDVCodeBoxCaption(MDVCodeBox _parent)
        {
            this.Parent = _parent;
            this.IndexOfParent = 0;
        }

        public override MMDInline Inline { get { return this.inline; } }

        /// <summary>キャプション文字レンダー用のインスタンス</summary>
        public FormattedText Text { get { return this.text; } }


        /// <summary>構築する</summary>
        public override void Build()
        {
            // Built only once; later changes to CaptionText or to the static defaults do not reach
            // an existing caption.
            if (this.text != null) return;

            MDVCodeBox code = this.Parent as MDVCodeBox;
            // Without a code box parent no text is made, and the render methods then return false.
            if (code == null) return;

            this.text = new FormattedText(code.CaptionText, Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight,
                Typeface_Default, FontSize_Default, Foreground_Default);
        }

        public override bool RenderLine(DrawingContext ctx, ref Rect rect)
        {
            // 文字レンダーが無い場合作る
            if (this.text == null) this.Build();
            if (this.text == null) return false;

            // 余白を取得
            Thickness margin = this.MarginLine();

            // 少し左にずらす
            margin.Left -= 12;

            double offsetX; // 横方向オフセット
            double offsetY; // 縦方向オフセット
            double width_max; // 文字の表示欄幅

            // オフセットを算出
            offsetX = margin.Left + margin.Right;
            offsetY = margin.Top + margin.Bottom;

            // もし表示できる広さがなければ終了
            if (rect.Width <= offsetX) return false;

            // 幅を算出
            width_max = rect.Width - offsetX;

            // テキストウィンドウの広さを変更
            this.text.MaxTextWidth = width_max;

            Rect bakcache_rect; // 表示欄

            // コンテキストが無い場合、矩形の更新のみ
            if (ctx == null)
            {
                // 表示欄を算出
                bakcache_rect = new Rect(rect.X + margin.Left, rect.Y + margin.Top, width_max, 0);

                // 文字表示欄を参照して矩形の情報を更新
                this.RenderText(null, ref bakcache_rect);

                rect.Height += bakcache_rect.Height; // テキスト用の矩形の高さを増やす
                rect.Height += offsetY; // マージンの分高さを増やす

                return true;
            }

            // もう描画できない場合終了
            if (rect.IsEmpty) return false;
            // Returns false when the remaining height cannot hold even the vertical margins.
            if (rect.Height <= offsetY) return false;

            // 表示欄を算出
            bakcache_rect = new Rect(rect.X + margin.Left, rect.Y + margin.Top, width_max, rect.Height - offsetY);

            // 文字表示欄を参照して矩形を消費
            this.RenderText(ctx, ref bakcache_rect);

            // テキスト表示欄が返り値になるので、それを消費する
            this.ConsumeRect(ref rect, bakcache_rect.Y + margin.Bottom);

            return true;
        }

        /// <summary>テキストを描画する</summary>
        protected bool RenderText(DrawingContext ctx, ref Rect rect)
        {
            if (this.text == null) this.Build();
            if (this.text == null) return false;

            if (ctx == null)
            {
                // In the measuring mode nothing is drawn; only the height is added.
                rect.Height += this.text.Height; // 文字の高さのぶん矩形情報を増やす
                return true;
            }

            ctx.DrawText(this.text, rect.TopLeft); // テキスト描画

            // Moves rect's top to the text's bottom edge.
            this.ConsumeRect(ref rect, rect.Y + this.text.Height); // 矩形消費

            return true;
        }


        /// <summary>フォントのデフォルト値</summary>
        public static Typeface Typeface_Default = new Typeface(new FontFamily("Courier New"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

        /// <summary>フォント大きさのデフォルト値</summary>
        public static double FontSize_Default = 15;

        /// <summary>文字色のデフォルト値</summary>
        public static Brush Foreground_Default = Brushes.Gray;
    }
}
