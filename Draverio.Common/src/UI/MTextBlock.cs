/*
 * A TextBlock that turns a flag-style Decoration into WPF TextDecorations, turns IsMuitiLine into
 * wrapping and trimming settings, and dims itself when disabled. The pens, brush and decorations
 * are built once in the static constructor and shared by every instance; MText's OnRender also
 * uses the pen. Opacity is bound to the block's own IsEnabled through DisableHalfHidden, which
 * gives 0.4 when disabled and 1.0 otherwise.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;
using Draverio.Extensions;
using System.Windows.Threading;

namespace Draverio.Common.UI
{
    //MY PRO mText
    /// <summary>
    /// テキストブロック
    /// </summary>
    public class MTextBlock
        : TextBlock
    {
        //PRO ba
        public static BitmapImage ErrorWaveSource;
        /// <summary>
        /// The source image is shown at half its pixel size; for example, a 20×8 pixel bitmap
        /// becomes 10×4.
        /// </summary>
        public static ImageSource ErrorWaveTransform;
        /// <summary>
        /// The brush neither tiles nor stretches and is centered, so the image is painted once in
        /// the middle of the stroked area instead of repeating along it.
        /// </summary>
        public static Brush ErrorWaveBrush;
        /// <summary>
        /// A pen 3 units thick, painted with the image brush; MText draws its wave with this pen
        /// directly.
        /// </summary>
        public static Pen ErrorWavePen;
        public static Pen BlueUnderlinePen;
        public static TextDecoration ErrorWave;
        public static TextDecoration BlueUnderline;
        //INIPRP Decoration
        public static readonly DependencyProperty DecorationProperty;
        //INIPRP IsMuitiLine
        public static readonly DependencyProperty IsMuitiLineProperty;

        //SEC
        static MTextBlock()
        {
            // The pack URI loads the image from the Draverio.Common assembly, so the file must be
            // built into that assembly as a resource.
            ErrorWaveSource = new BitmapImage(new Uri("pack://application:,,,/Draverio.Common;component/Images/ErrorWave.png"));
            ErrorWaveTransform = new TransformedBitmap(ErrorWaveSource, new ScaleTransform(0.5, 0.5));
            ErrorWaveBrush = new ImageBrush()
            {
                AlignmentX = AlignmentX.Center,
                AlignmentY = AlignmentY.Center,
                TileMode = TileMode.None,
                Stretch = Stretch.None,
                ImageSource = ErrorWaveTransform
            };
            ErrorWavePen = new Pen(ErrorWaveBrush, 3);
            BlueUnderlinePen = new Pen(Brushes.Blue, 1);

            // Both decorations sit at the underline position with zero offset, measured in pixels.
            ErrorWave = new TextDecoration(TextDecorationLocation.Underline, ErrorWavePen, 0, TextDecorationUnit.Pixel, TextDecorationUnit.Pixel);
            BlueUnderline = new TextDecoration(TextDecorationLocation.Underline, BlueUnderlinePen, 0, TextDecorationUnit.Pixel, TextDecorationUnit.Pixel);

            //MY PRO Decoration プロパティ
            MTextBlock.DecorationProperty = DependencyProperty.Register(
                "Decoration"/*プロパティ名*/,
                typeof(Enum_MTextDecoration)/*プロパティ型*/,
                typeof(MTextBlock)/*登録するクラス型*/,
                new PropertyMetadata(Enum_MTextDecoration.None/*既定値*/, new PropertyChangedCallback(OnPropertyChanged_Decoration)/*イベントハンドラ、静的メソッド*/)/*プロパティのメタデータ*/);

            //MY PRO IsMuitiLine プロパティ
            MTextBlock.IsMuitiLineProperty = DependencyProperty.Register(
                "IsMuitiLine"/*プロパティ名*/,
                typeof(bool)/*プロパティ型*/,
                typeof(MTextBlock)/*登録するクラス型*/,
                new PropertyMetadata(false/*既定値*/, new PropertyChangedCallback(OnPropertyChanged_IsMuitiLine)/*イベントハンドラ、静的メソッド*/)/*プロパティのメタデータ*/);

            // Freezing makes the shared bitmaps read-only, and once frozen they can be used from
            // any thread.
            ErrorWaveSource.Freeze();
            ErrorWaveTransform.Freeze();

            // These are class defaults for every MTextBlock: vertically centered, left aligned,
            // with a 2-unit left margin. Local values and style setters still override them.
            VerticalAlignmentProperty.OverrideMetadata(typeof(MTextBlock),
                new FrameworkPropertyMetadata(VerticalAlignment.Center));
            HorizontalAlignmentProperty.OverrideMetadata(typeof(MTextBlock),
                new FrameworkPropertyMetadata(HorizontalAlignment.Left));
            MarginProperty.OverrideMetadata(typeof(MTextBlock),
                new FrameworkPropertyMetadata(new Thickness(2, 0, 0, 0)));
        }

        /// <summary>
        /// 手動コンストラクタ
        /// </summary>
        public MTextBlock()
        {
            // Source = this binds the block's own IsEnabled, so Opacity tracks enablement without
            // any handler. A local Opacity assignment would replace this binding.
            BindingOperations.SetBinding(this, OpacityProperty,
                new Binding("IsEnabled")
                {
                    Source = this,
                    Mode = BindingMode.OneWay,
                    Converter = new DisableHalfHidden(),
                }
                );
            WPFExtends.HighestOptimize(this, true);
        }
        #region PRP Decoration
        /// <summary>
        /// プロパティ「Decoration」
        /// </summary>
        public Enum_MTextDecoration Decoration
        {
            get
            {
                return (Enum_MTextDecoration)this.GetValue(MTextBlock.DecorationProperty);
            }
            set
            {
                this.SetValue(MTextBlock.DecorationProperty, value);
            }
        }
        /// <summary>
        /// プロパティ「Decoration」が変更されたときに呼ばれる処理。
        /// </summary>
        private static void OnPropertyChanged_Decoration(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTextBlock)
            {
                ((MTextBlock)d).OnDecorationChanged(e);
            }
        }
        /// <summary>
        /// プロパティ「Decoration」が変更されたときに呼ばれる処理。
        /// </summary>
        protected virtual void OnDecorationChanged(DependencyPropertyChangedEventArgs e)
        {
            // The collection is rebuilt from scratch on each change, so cleared flags drop out.
            // Each flag is tested on its own; for example, ErrorRedWaveLine | BlueUnderline adds
            // both decorations, the wave first.
            this.TextDecorations.Clear();
            if ((this.Decoration & Enum_MTextDecoration.ErrorRedWaveLine) != 0)
            {
                this.TextDecorations.Add(MTextBlock.ErrorWave);
            }
            if ((this.Decoration & Enum_MTextDecoration.BlueUnderline) != 0)
            {
                this.TextDecorations.Add(MTextBlock.BlueUnderline);
            }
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
                return (bool)this.GetValue(MTextBlock.IsMuitiLineProperty);
            }
            set
            {
                this.SetValue(MTextBlock.IsMuitiLineProperty, value);
            }
        }
        /// <summary>
        /// プロパティ「IsMuitiLine」が変更されたときに呼ばれる処理。
        /// </summary>
        private static void OnPropertyChanged_IsMuitiLine(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTextBlock)
            {
                ((MTextBlock)d).OnIsMuitiLineChanged(e);
            }
        }
        /// <summary>
        /// プロパティ「IsMuitiLine」が変更されたときに呼ばれる処理。
        /// </summary>
        protected virtual void OnIsMuitiLineChanged(DependencyPropertyChangedEventArgs e)
        {
            // Multi-line mode wraps text and trims at word ends with an ellipsis when space runs
            // out. Single-line mode goes back to NoWrap and no trimming, which are the TextBlock
            // defaults. The callback runs only on a change, so a block left at the default false
            // keeps those defaults.
            if (this.IsMuitiLine)
            {
                this.TextTrimming = TextTrimming.WordEllipsis;
                this.TextWrapping = TextWrapping.Wrap;
            }
            else
            {
                this.TextTrimming = TextTrimming.None;
                this.TextWrapping = TextWrapping.NoWrap;
            }
        }
        #endregion
    }

    [ValueConversion(typeof(bool), typeof(double))]
    public class DisableHalfHidden : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only boolean false dims the block, to 0.4; true gives full opacity.
            return (value.Equals(false)) ? 0.4 : 1.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The reverse mapping gives false only for exactly 0.4 and true for any other value.
            return !(value.Equals(0.4));
        }
    }
}
