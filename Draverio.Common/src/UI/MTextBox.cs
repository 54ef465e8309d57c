/*
 * A text box base that adds placeholder state, a shadow brush and a Decoration value as dependency
 * properties, and takes its look from the Style_MTextBox resource. IsEmptyToolTipVisible is the
 * only state the class computes: focus gain, focus loss and each text change recompute it as empty
 * text with no keyboard focus. The other properties only store values and have empty change hooks,
 * so their effect comes from the style or from subclasses such as MLadValBox, which binds
 * Decoration to an error. Class-wide defaults set a height of 22, small padding and margin, and
 * stretch alignment.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Markup;
using Draverio.Extensions;
namespace Draverio.Common.UI
{
    public class MTextBox
        : TextBox
    {
        /// <summary>
        /// An opaque dark grey brush, used as the shared default value of ShadowBrush.
        /// </summary>
        public static Brush Brush_ShadowDefault = new SolidColorBrush(Color.FromArgb(255, 96, 96, 96));
        //INIPRP IsEmptyToolTipVisible
        public static readonly DependencyProperty IsEmptyToolTipVisibleProperty;
        //INIPRP EmptyToolTip
        public static readonly DependencyProperty EmptyToolTipProperty;
        //INIPRP EmptyToolTipForeground
        public static readonly DependencyProperty EmptyToolTipForegroundProperty;
        //INIPRP ShadowBrush
        public static readonly DependencyProperty ShadowBrushProperty;
        //INIPRP Decoration
        public static readonly DependencyProperty DecorationProperty;

        //SEC
        static MTextBox()
        {
            //MY PRO IsEmptyToolTipVisible プロパティ
            MTextBox.IsEmptyToolTipVisibleProperty = DependencyProperty.Register(
                "IsEmptyToolTipVisible"/*プロパティ名*/,
                typeof(bool)/*プロパティ型*/,
                typeof(MTextBox)/*登録するクラス型*/,
                new PropertyMetadata(true/*既定値*/, new PropertyChangedCallback(OnPropertyChanged_IsEmptyToolTipVisible)/*イベントハンドラ、静的メソッド*/)/*プロパティのメタデータ*/);

            //MY PRO EmptyToolTip プロパティ
            MTextBox.EmptyToolTipProperty = DependencyProperty.Register(
                "EmptyToolTip"/*プロパティ名*/,
                typeof(string)/*プロパティ型*/,
                typeof(MTextBox)/*登録するクラス型*/,
                new PropertyMetadata(string.Empty/*既定値*/, new PropertyChangedCallback(OnPropertyChanged_EmptyToolTip)/*イベントハンドラ、静的メソッド*/)/*プロパティのメタデータ*/);

            //MY PRO EmptyToolTipForeground プロパティ
            MTextBox.EmptyToolTipForegroundProperty = DependencyProperty.Register(
                "EmptyToolTipForeground"/*プロパティ名*/,
                typeof(Brush)/*プロパティ型*/,
                typeof(MTextBox)/*登録するクラス型*/,
                new PropertyMetadata(Brushes.Gray/*既定値*/, new PropertyChangedCallback(OnPropertyChanged_EmptyToolTipForeground)/*イベントハンドラ、静的メソッド*/)/*プロパティのメタデータ*/);

            //MY PRO ShadowBrush プロパティ
            MTextBox.ShadowBrushProperty = DependencyProperty.Register(
                "ShadowBrush"/*プロパティ名*/,
                typeof(Brush)/*プロパティ型*/,
                typeof(MTextBox)/*登録するクラス型*/,
                new PropertyMetadata(Brush_ShadowDefault/*既定値*/, new PropertyChangedCallback(OnPropertyChanged_ShadowBrush)/*イベントハンドラ、静的メソッド*/)/*プロパティのメタデータ*/);

            //MY PRO Decoration プロパティ
            MTextBox.DecorationProperty = DependencyProperty.Register(
                "Decoration"/*プロパティ名*/,
                typeof(Enum_MTextDecoration)/*プロパティ型*/,
                typeof(MTextBox)/*登録するクラス型*/,
                new PropertyMetadata(Enum_MTextDecoration.None/*既定値*/, new PropertyChangedCallback(OnPropertyChanged_Decoration)/*イベントハンドラ、静的メソッド*/)/*プロパティのメタデータ*/);

            // Frozen after being registered as the ShadowBrush default; that one object is the
            // default for every box, so it must stay unchanged.
            Brush_ShadowDefault.Freeze();

            //VSI コントロール系のウィンドウ表示は、(デフォルトスタイルキー)を上書きしなければいけない。
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MTextBox),
                new FrameworkPropertyMetadata(null));

            // Class defaults: Height 22 unless set locally; Padding of 2 on the left and right;
            // Margin of 1 on the left and right; Stretch in both directions. With the fixed
            // height, the box fills its space horizontally but stays 22 high.
            HeightProperty.OverrideMetadata(typeof(MTextBox), new FrameworkPropertyMetadata(22.0));
            PaddingProperty.OverrideMetadata(typeof(MTextBox), new FrameworkPropertyMetadata(new Thickness(2, 0, 2, 0)));
            MarginProperty.OverrideMetadata(typeof(MTextBox), new FrameworkPropertyMetadata(new Thickness(1, 0, 1, 0)));
            VerticalAlignmentProperty.OverrideMetadata(typeof(MTextBox), new FrameworkPropertyMetadata(VerticalAlignment.Stretch));
            HorizontalAlignmentProperty.OverrideMetadata(typeof(MTextBox), new FrameworkPropertyMetadata(HorizontalAlignment.Stretch));
        }
        /// <summary>
        /// 手動コンストラクタ
        /// </summary>
        public MTextBox()
        {
            // FindResource throws if the key cannot be found. At construction only application and
            // system resources are reachable, and setting Style locally here overrides any
            // implicit style.
            this.Style = (Style)this.FindResource("Style_MTextBox");
            // Content alignment is set as local values, which rank above style setters for these
            // properties.
            this.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            this.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
            WPFExtends.HighestOptimize(this, true);
        }
        #region PRP IsEmptyToolTipVisible
        /// <summary>
        /// プロパティ「IsEmptyToolTipVisible」
        /// </summary>
        public bool IsEmptyToolTipVisible
        {
            // The CLR setter is protected, so outside code reads the flag through this wrapper
            // while this class and its subclasses write it. The default true matches a new, empty,
            // unfocused box.
            get
            {
                return (bool)this.GetValue(MTextBox.IsEmptyToolTipVisibleProperty);
            }
            protected set
            {
                this.SetValue(MTextBox.IsEmptyToolTipVisibleProperty, value);
            }
        }
        /// <summary>
        /// プロパティ「IsEmptyToolTipVisible」が変更されたときに呼ばれる処理。
        /// </summary>
        private static void OnPropertyChanged_IsEmptyToolTipVisible(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTextBox)
            {
                ((MTextBox)d).OnIsEmptyToolTipVisibleChanged(e);
            }
        }
        /// <summary>
        /// プロパティ「IsEmptyToolTipVisible」が変更されたときに呼ばれる処理。
        /// </summary>
        protected virtual void OnIsEmptyToolTipVisibleChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region PRP EmptyToolTip
        /// <summary>
        /// プロパティ「EmptyToolTip」
        /// </summary>
        public string EmptyToolTip
        {
            get
            {
                return (string)this.GetValue(MTextBox.EmptyToolTipProperty);
            }
            set
            {
                this.SetValue(MTextBox.EmptyToolTipProperty, value);
            }
        }
        /// <summary>
        /// プロパティ「EmptyToolTip」が変更されたときに呼ばれる処理。
        /// </summary>
        private static void OnPropertyChanged_EmptyToolTip(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTextBox)
            {
                ((MTextBox)d).OnEmptyToolTipChanged(e);
            }
        }
        /// <summary>
        /// プロパティ「EmptyToolTip」が変更されたときに呼ばれる処理。
        /// </summary>
        protected virtual void OnEmptyToolTipChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region PRP EmptyToolTipForeground
        /// <summary>
        /// プロパティ「EmptyToolTipForeground」
        /// </summary>
        public Brush EmptyToolTipForeground
        {
            get
            {
                return (Brush)this.GetValue(MTextBox.EmptyToolTipForegroundProperty);
            }
            set
            {
                this.SetValue(MTextBox.EmptyToolTipForegroundProperty, value);
            }
        }
        /// <summary>
        /// プロパティ「EmptyToolTipForeground」が変更されたときに呼ばれる処理。
        /// </summary>
        private static void OnPropertyChanged_EmptyToolTipForeground(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTextBox)
            {
                ((MTextBox)d).OnEmptyToolTipForegroundChanged(e);
            }
        }
        /// <summary>
        /// プロパティ「EmptyToolTipForeground」が変更されたときに呼ばれる処理。
        /// </summary>
        protected virtual void OnEmptyToolTipForegroundChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region PRP ShadowBrush
        /// <summary>
        /// プロパティ「ShadowBrush」
        /// </summary>
        public Brush ShadowBrush
        {
            get
            {
                return (Brush)this.GetValue(MTextBox.ShadowBrushProperty);
            }
            set
            {
                this.SetValue(MTextBox.ShadowBrushProperty, value);
            }
        }
        /// <summary>
        /// プロパティ「ShadowBrush」が変更されたときに呼ばれる処理。
        /// </summary>
        private static void OnPropertyChanged_ShadowBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MTextBox)
            {
                ((MTextBox)d).OnShadowBrushChanged(e);
            }
        }
        /// <summary>
        /// プロパティ「ShadowBrush」が変更されたときに呼ばれる処理。
        /// </summary>
        protected virtual void OnShadowBrushChanged(DependencyPropertyChangedEventArgs e)
        {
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
                return (Enum_MTextDecoration)this.GetValue(MTextBox.DecorationProperty);
            }
            set
            {
                this.SetValue(MTextBox.DecorationProperty, value);
            }
        }
        /// <summary>
        /// プロパティ「Decoration」が変更されたときに呼ばれる処理。
        /// </summary>
        private static void OnPropertyChanged_Decoration(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // This forwards to a virtual hook that is empty here, so the value matters only to the
            // style, to bindings on it, or to a subclass override.
            if (d is MTextBox)
            {
                ((MTextBox)d).OnDecorationChanged(e);
            }
        }
        /// <summary>
        /// プロパティ「Decoration」が変更されたときに呼ばれる処理。
        /// </summary>
        protected virtual void OnDecorationChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// The flag is recomputed after base handling on every focus and text event. Example: an
        /// empty unfocused box shows true; focusing or typing makes it false; losing focus while
        /// empty brings it back to true, but losing focus with text leaves it false.
        /// </summary>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            this.IsEmptyToolTipVisible = (string.IsNullOrEmpty(this.Text) && !this.IsKeyboardFocused);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            this.IsEmptyToolTipVisible = (string.IsNullOrEmpty(this.Text) && !this.IsKeyboardFocused);
        }
        /// <summary>
        /// Text set from code arrives here as well as typed text, so assigning Text also updates
        /// the flag. A subclass overriding this must call base to keep the flag current, as
        /// MLadValBox does.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            this.IsEmptyToolTipVisible = (string.IsNullOrEmpty(this.Text) && !this.IsKeyboardFocused);
        }
    }
}
