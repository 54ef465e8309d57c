/*
 * Edits a text part's font: the bold, italic and underline boxes are three bool dependency
 * properties mirrored to and from the part's combined FontStyle flags. A new Core loads the boxes
 * through LoadStyle, and each box change writes the whole style back through SaveStyle. The
 * _style_loading flag keeps loading from triggering those writes. Two buttons copy a text
 * resource's common settings in, or add the current text as a resource.
 */
using Draverio.Common;
using Draverio.Common.UDVs.Objects;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVFontSetting.xaml 的交互逻辑：文本元素的字体、字号、颜色与样式。
    /// </summary>
    public partial class UDVFontSetting : UserControl
    {
        public UDVFontSetting()
        {
            InitializeComponent();
        }

        public IUDVTextItem Core
        {
            get { return (IUDVTextItem)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IUDVTextItem), typeof(UDVFontSetting), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVFontSetting) ((UDVFontSetting)d).LoadStyle();
        }

        /// <summary>
        /// System fonts sorted by their Source name, read once per control.
        /// </summary>
        public IList<FontFamily> FontFamilyList { get; } = Fonts.SystemFontFamilies.OrderBy(_f => _f.Source).ToList();

        public bool IsBold
        {
            get { return (bool)GetValue(IsBoldProperty); }
            set { SetValue(IsBoldProperty, value); }
        }
        public static readonly DependencyProperty IsBoldProperty =
            DependencyProperty.Register("IsBold", typeof(bool), typeof(UDVFontSetting), new PropertyMetadata(false, OnPropertyChanged_Style));
        public bool IsItalic
        {
            get { return (bool)GetValue(IsItalicProperty); }
            set { SetValue(IsItalicProperty, value); }
        }
        public static readonly DependencyProperty IsItalicProperty =
            DependencyProperty.Register("IsItalic", typeof(bool), typeof(UDVFontSetting), new PropertyMetadata(false, OnPropertyChanged_Style));
        public bool IsUnderline
        {
            get { return (bool)GetValue(IsUnderlineProperty); }
            set { SetValue(IsUnderlineProperty, value); }
        }
        public static readonly DependencyProperty IsUnderlineProperty =
            DependencyProperty.Register("IsUnderline", typeof(bool), typeof(UDVFontSetting), new PropertyMetadata(false, OnPropertyChanged_Style));
        private static void OnPropertyChanged_Style(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVFontSetting) ((UDVFontSetting)d).SaveStyle();
        }

        /// <summary>
        /// True only while LoadStyle sets the boxes; SaveStyle returns early during that time.
        /// </summary>
        private bool _style_loading;
        /// <summary>
        /// The three check boxes show the flags of the text's font style.
        /// </summary>
        protected void LoadStyle()
        {
            var style = Core?.FontStyle ?? UDVFontStyle.Normal;
            // Without the guard, setting IsBold for a new text would fire SaveStyle before
            // IsItalic and IsUnderline are loaded, writing the new bold flag together with the
            // previous text's italic and underline into the new text.
            _style_loading = true;
            IsBold = (style & UDVFontStyle.Bold) != 0;
            IsItalic = (style & UDVFontStyle.Italic) != 0;
            IsUnderline = (style & UDVFontStyle.Underline) != 0;
            _style_loading = false;
        }
        protected void SaveStyle()
        {
            if (_style_loading || Core == null) return;
            // The style is rebuilt from Normal and the three boxes, so with Bold and Underline
            // checked the result is Normal | Bold | Underline, whatever the text held before.
            var style = UDVFontStyle.Normal;
            if (IsBold) style |= UDVFontStyle.Bold;
            if (IsItalic) style |= UDVFontStyle.Italic;
            if (IsUnderline) style |= UDVFontStyle.Underline;
            Core.FontStyle = style;
        }

        /// <summary>
        /// Takes the font of a text resource the user picks; the text's own source stays.
        /// </summary>
        private void BN_FromResource_Click(object sender, RoutedEventArgs e)
        {
            if (Core == null) return;
            var item = App.MC.UDVTextSelect();
            if (item?.Template == null) return;
            Core.LoadCommon(item.Template);
            // Core itself did not change, so the property callback won't run; the boxes are
            // reloaded here to show the style just copied.
            LoadStyle();
        }
        private void BN_ToResource_Click(object sender, RoutedEventArgs e)
        {
            if (Core == null) return;
            App.MC.UDVTextAddAsResources(Core);
        }
    }
}
