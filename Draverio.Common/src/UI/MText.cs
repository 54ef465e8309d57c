/*
 * A light UserControl whose look comes from the Style_MText resource; its own drawing adds only a
 * short error wave under empty text. Text, decoration, multi-line and alignment values are stored
 * as dependency properties. Changes to Text or Decoration, and any resize, invalidate the visual
 * so OnRender runs again with current values; the other two properties only store their values.
 * The wave is drawn with MTextBlock's shared static pen, so the first render runs MTextBlock's
 * static constructor and its image loading.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Markup;
using Draverio.Extensions;
namespace Draverio.Common.UI
{
    //PRO MTextブロック
    /// <summary>
    /// 小文字、改行可の文字列、テキストブロック
    /// </summary>
    public class MText
        : UserControl
    {
        //INIPRP Text
        public static readonly DependencyProperty TextProperty;
        //INIPRP Decoration
        public static readonly DependencyProperty DecorationProperty;
        //INIPRP IsMuitiLine
        public static readonly DependencyProperty IsMuitiLineProperty;
        //INIPRP TextAlignment
        public static readonly DependencyProperty TextAlignmentProperty;

        //SEC
        static MText()
        {
            //MY PRO Text プロパティ
            MText.TextProperty = DependencyProperty.Register(
                "Text"/*プロパティ名*/,
                typeof(string)/*プロパティ型*/,
                typeof(MText)/*登録するクラス型*/,
                new PropertyMetadata(string.Empty/*既定値*/, new PropertyChangedCallback(OnPropertyChanged_Text)/*イベントハンドラ、静的メソッド*/)/*プロパティのメタデータ*/);
            //MY PRO Decoration プロパティ
            MText.DecorationProperty = DependencyProperty.Register(
                "Decoration"/*プロパティ名*/,
                typeof(Enum_MTextDecoration)/*プロパティ型*/,
                typeof(MText)/*登録するクラス型*/,
                new PropertyMetadata(Enum_MTextDecoration.None/*既定値*/, new PropertyChangedCallback(OnPropertyChanged_Decoration)/*イベントハンドラ、静的メソッド*/)/*プロパティのメタデータ*/);
            //MY PRO IsMuitiLine プロパティ
            MText.IsMuitiLineProperty = DependencyProperty.Register(
                "IsMuitiLine"/*プロパティ名*/,
                typeof(bool)/*プロパティ型*/,
                typeof(MText)/*登録するクラス型*/,
                new PropertyMetadata(false/*既定値*/, new PropertyChangedCallback(OnPropertyChanged_IsMuitiLine)/*イベントハンドラ、静的メソッド*/)/*プロパティのメタデータ*/);
            MText.TextAlignmentProperty = DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(MText),
                new PropertyMetadata(TextAlignment.Left, OnPropertyChanged_TextAlignment));

            //VSI コントロール系のウィンドウ表示は、(デフォルトスタイルキー)を上書きしなければいけない。
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MText),
                new FrameworkPropertyMetadata(null));
        }
        /// <summary>
        /// 手動コンストラクタ
        /// </summary>
        public MText()
        {
            // FindResource throws if Style_MText cannot be found. At construction the control has
            // no parent yet, so the key must be reachable from application or system resources.
            // Setting Style locally here takes precedence over any implicit style.
            this.Style = (Style)this.FindResource("Style_MText");
            WPFExtends.HighestOptimize(this, true);
        }
        #region PRP Text
        /// <summary>
        /// プロパティ「Text」
        /// </summary>
        public string Text
        {
            get
            {
                return (string)this.GetValue(MText.TextProperty);
            }
            set
            {
                this.SetValue(MText.TextProperty, value);
            }
        }
        /// <summary>
        /// プロパティ「Text」が変更されたときに呼ばれる処理。
        /// </summary>
        private static void OnPropertyChanged_Text(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callbacks only forward to the instance's virtual hook, so a subclass
            // reacts to a change by overriding that hook.
            if (d is MText)
            {
                ((MText)d).OnTextChanged(e);
            }
        }
        /// <summary>
        /// プロパティ「Text」が変更されたときに呼ばれる処理。
        /// </summary>
        protected virtual void OnTextChanged(DependencyPropertyChangedEventArgs e)
        {
            // OnRender does not draw the text, but whether the wave appears depends on the text
            // being empty, so each change needs a redraw.
            this.InvalidateVisual();
        }
        #endregion
        #region PRP Decoration
        /// <summary>
        /// プロパティ「Decoration」
        /// </summary>
        public Enum_MTextDecoration Decoration
        {
            get
            {
                return (Enum_MTextDecoration)this.GetValue(MText.DecorationProperty);
            }
            set
            {
                this.SetValue(MText.DecorationProperty, value);
            }
        }
        /// <summary>
        /// プロパティ「Decoration」が変更されたときに呼ばれる処理。
        /// </summary>
        private static void OnPropertyChanged_Decoration(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MText)
            {
                ((MText)d).OnDecorationChanged(e);
            }
        }
        /// <summary>
        /// プロパティ「Decoration」が変更されたときに呼ばれる処理。
        /// </summary>
        protected virtual void OnDecorationChanged(DependencyPropertyChangedEventArgs e)
        {
            // The wave test reads Decoration, so a change must trigger OnRender again.
            this.InvalidateVisual();
        }
        #endregion
        #region PRP IsMuitiLine
        /// <summary>
        /// プロパティ「IsMuitiLine」
        /// </summary>
        public bool IsMuitiLine
        {
            get
            {
                return (bool)this.GetValue(MText.IsMuitiLineProperty);
            }
            set
            {
                this.SetValue(MText.IsMuitiLineProperty, value);
            }
        }
        /// <summary>
        /// プロパティ「IsMuitiLine」が変更されたときに呼ばれる処理。
        /// </summary>
        private static void OnPropertyChanged_IsMuitiLine(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MText)
            {
                ((MText)d).OnIsMuitiLineChanged(e);
            }
        }
        /// <summary>
        /// プロパティ「IsMuitiLine」が変更されたときに呼ばれる処理。
        /// </summary>
        protected virtual void OnIsMuitiLineChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region PRP TextAlignment
        /// <summary>
        /// プロパティ「TextAlignment」
        /// </summary>
        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }
        /// <summary>
        /// プロパティ「TextAlignment」が変更されたときに呼ばれる処理。
        /// </summary>
        private static void OnPropertyChanged_TextAlignment(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MText)
            {
                ((MText)d).OnTextAlignmentChanged(e);
            }
        }
        /// <summary>
        /// プロパティ「TextAlignment」が変更されたときに呼ばれる処理。
        /// </summary>
        protected virtual void OnTextAlignmentChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            Double xw = this.ActualWidth;
            Double xh = this.ActualHeight;
            // This is an exact equality test, not a flag test: a Decoration that combines
            // ErrorRedWaveLine with another flag draws nothing. The wave also needs the text to be
            // null or empty.
            if (this.Decoration == Enum_MTextDecoration.ErrorRedWaveLine && string.IsNullOrEmpty(this.Text))
            {
                // The line sits 3 units above the bottom edge and is at most 32 units long.
                // Example: a 100×22 control gets a line from (0,19) to (32,19); a 20-wide control
                // gets one ending at (20,19).
                ctx.DrawLine(
                        MTextBlock.ErrorWavePen,
                        new Point(0, xh - 3),
                        new Point(Math.Min(xw, 32), xh - 3));
            }
        }
        /// <summary>
        /// OnRender reads ActualWidth and ActualHeight, so every size change needs a redraw to move
        /// the wave.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            this.InvalidateVisual();
        }
    }
}
