/*
 * Provides a preview control for the top line, showing a title, a menu and context-menu styling
 * taken from an app configuration. Update pulls font and color units from an IAppConfig. It writes
 * some of them straight onto the named elements TL_Title, UI_Menu and SP_Topline, and stores the
 * rest in dependency properties on the control. Each dependency property has a static callback
 * that forwards to an instance handler, and every handler body is empty, so assigning a value only
 * stores it.
 */
using Draverio.Common.Configs;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UI.Images;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Dialogs.Configs.Demos
{
    /// <summary>
    /// DemoToplineView.xaml 的交互逻辑
    /// </summary>
    public partial class DemoToplineView : UserControl
    {
        /// <summary>
        /// InitializeComponent builds the visual tree from the paired XAML and assigns the named
        /// fields that Update writes to, so Update must not run before this constructor has
        /// finished.
        /// </summary>
        public DemoToplineView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The default is read from MUIGlobal.Now once, when this static field is initialized, and
        /// the other ContextMenu* defaults below work the same way. Later changes to MUIGlobal.Now
        /// therefore do not alter the registered defaults.
        /// </summary>
        public static DependencyProperty ContextMenuBackgroundProperty = DependencyProperty.Register("ContextMenuBackground", typeof(Brush), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuBackground, new PropertyChangedCallback(OnPropertyChanged_ContextMenuBackground)));
        public Brush ContextMenuBackground { get { return (Brush)GetValue(ContextMenuBackgroundProperty); } set { SetValue(ContextMenuBackgroundProperty, value); } }
        /// <summary>
        /// The callback is static and receives a plain DependencyObject, so the type check guards
        /// the cast before it forwards to the instance handler. The same pattern repeats for every
        /// property below.
        /// </summary>
        private static void OnPropertyChanged_ContextMenuBackground(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoToplineView) { ((DemoToplineView)d).OnContextMenuBackgroundChanged(e); } }
        /// <summary>
        /// The handler is empty, so a change to ContextMenuBackground has no effect beyond the
        /// stored value. The same holds for every On...Changed handler in this class.
        /// </summary>
        private void OnContextMenuBackgroundChanged(DependencyPropertyChangedEventArgs e)
        { }

        public static DependencyProperty ContextMenuForegroundProperty = DependencyProperty.Register("ContextMenuForeground", typeof(Brush), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuForeground, new PropertyChangedCallback(OnPropertyChanged_ContextMenuForeground)));
        public Brush ContextMenuForeground { get { return (Brush)GetValue(ContextMenuForegroundProperty); } set { SetValue(ContextMenuForegroundProperty, value); } }
        private static void OnPropertyChanged_ContextMenuForeground(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoToplineView) { ((DemoToplineView)d).OnContextMenuForegroundChanged(e); } }
        private void OnContextMenuForegroundChanged(DependencyPropertyChangedEventArgs e)
        { }

        public static DependencyProperty ContextMenuForegroundMouseEnterProperty = DependencyProperty.Register("ContextMenuForegroundMouseEnter", typeof(Brush), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuForegroundMouseEnter, new PropertyChangedCallback(OnPropertyChanged_ContextMenuForegroundMouseEnter)));
        public Brush ContextMenuForegroundMouseEnter { get { return (Brush)GetValue(ContextMenuForegroundMouseEnterProperty); } set { SetValue(ContextMenuForegroundMouseEnterProperty, value); } }
        private static void OnPropertyChanged_ContextMenuForegroundMouseEnter(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoToplineView) { ((DemoToplineView)d).OnContextMenuForegroundMouseEnterChanged(e); } }
        private void OnContextMenuForegroundMouseEnterChanged(DependencyPropertyChangedEventArgs e)
        { }

        /// <summary>
        /// Update fills this property from the Active status of the context-menu font, because no
        /// status named MouseDown is used for it.
        /// </summary>
        public static DependencyProperty ContextMenuForegroundMouseDownProperty = DependencyProperty.Register("ContextMenuForegroundMouseDown", typeof(Brush), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuForegroundMouseDown, new PropertyChangedCallback(OnPropertyChanged_ContextMenuForegroundMouseDown)));
        public Brush ContextMenuForegroundMouseDown { get { return (Brush)GetValue(ContextMenuForegroundMouseDownProperty); } set { SetValue(ContextMenuForegroundMouseDownProperty, value); } }
        private static void OnPropertyChanged_ContextMenuForegroundMouseDown(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoToplineView) { ((DemoToplineView)d).OnContextMenuForegroundMouseDownChanged(e); } }
        private void OnContextMenuForegroundMouseDownChanged(DependencyPropertyChangedEventArgs e)
        { }

        /// <summary>
        /// Update fills this property from the Border status of the MenuContext color, not from a
        /// font unit.
        /// </summary>
        public static DependencyProperty ContextMenuBorderBrushProperty = DependencyProperty.Register("ContextMenuBorderBrush", typeof(Brush), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuBorderBrush, new PropertyChangedCallback(OnPropertyChanged_ContextMenuBorderBrush)));
        public Brush ContextMenuBorderBrush { get { return (Brush)GetValue(ContextMenuBorderBrushProperty); } set { SetValue(ContextMenuBorderBrushProperty, value); } }
        private static void OnPropertyChanged_ContextMenuBorderBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoToplineView) { ((DemoToplineView)d).OnContextMenuBorderBrushChanged(e); } }
        private void OnContextMenuBorderBrushChanged(DependencyPropertyChangedEventArgs e)
        { }

        public static DependencyProperty ContextMenuFontFamilyProperty = DependencyProperty.Register("ContextMenuFontFamily", typeof(FontFamily), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuFontFamily, new PropertyChangedCallback(OnPropertyChanged_ContextMenuFontFamily)));
        public FontFamily ContextMenuFontFamily { get { return (FontFamily)GetValue(ContextMenuFontFamilyProperty); } set { SetValue(ContextMenuFontFamilyProperty, value); } }
        private static void OnPropertyChanged_ContextMenuFontFamily(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoToplineView) { ((DemoToplineView)d).OnContextMenuFontFamilyChanged(e); } }
        private void OnContextMenuFontFamilyChanged(DependencyPropertyChangedEventArgs e)
        { }

        /// <summary>
        /// The property is registered as double, so the metadata default must be a boxed double. If
        /// MUIGlobal.Now.ContextMenuFontSize had another numeric type, Register would throw during
        /// type initialization.
        /// </summary>
        public static DependencyProperty ContextMenuFontSizeProperty = DependencyProperty.Register("ContextMenuFontSize", typeof(double), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuFontSize, new PropertyChangedCallback(OnPropertyChanged_ContextMenuFontSize)));
        public double ContextMenuFontSize { get { return (double)GetValue(ContextMenuFontSizeProperty); } set { SetValue(ContextMenuFontSizeProperty, value); } }
        private static void OnPropertyChanged_ContextMenuFontSize(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoToplineView) { ((DemoToplineView)d).OnContextMenuFontSizeChanged(e); } }
        private void OnContextMenuFontSizeChanged(DependencyPropertyChangedEventArgs e)
        { }

        public static DependencyProperty ContextMenuFontStyleProperty = DependencyProperty.Register("ContextMenuFontStyle", typeof(FontStyle), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuFontStyle, new PropertyChangedCallback(OnPropertyChanged_ContextMenuFontStyle)));
        public FontStyle ContextMenuFontStyle { get { return (FontStyle)GetValue(ContextMenuFontStyleProperty); } set { SetValue(ContextMenuFontStyleProperty, value); } }
        private static void OnPropertyChanged_ContextMenuFontStyle(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoToplineView) { ((DemoToplineView)d).OnContextMenuFontStyleChanged(e); } }
        private void OnContextMenuFontStyleChanged(DependencyPropertyChangedEventArgs e)
        { }

        public static DependencyProperty ContextMenuFontWeightProperty = DependencyProperty.Register("ContextMenuFontWeight", typeof(FontWeight), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuFontWeight, new PropertyChangedCallback(OnPropertyChanged_ContextMenuFontWeight)));
        public FontWeight ContextMenuFontWeight { get { return (FontWeight)GetValue(ContextMenuFontWeightProperty); } set { SetValue(ContextMenuFontWeightProperty, value); } }
        private static void OnPropertyChanged_ContextMenuFontWeight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoToplineView) { ((DemoToplineView)d).OnContextMenuFontWeightChanged(e); } }
        private void OnContextMenuFontWeightChanged(DependencyPropertyChangedEventArgs e)
        { }

        public static DependencyProperty ContextMenuFontStretchProperty = DependencyProperty.Register("ContextMenuFontStretch", typeof(FontStretch), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuFontStretch, new PropertyChangedCallback(OnPropertyChanged_ContextMenuFontStretch)));
        public FontStretch ContextMenuFontStretch { get { return (FontStretch)GetValue(ContextMenuFontStretchProperty); } set { SetValue(ContextMenuFontStretchProperty, value); } }
        private static void OnPropertyChanged_ContextMenuFontStretch(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoToplineView) { ((DemoToplineView)d).OnContextMenuFontStretchChanged(e); } }
        private void OnContextMenuFontStretchChanged(DependencyPropertyChangedEventArgs e)
        { }

        /// <summary>
        /// Unlike the context-menu properties, the four Menu* defaults are fixed brushes rather
        /// than values from MUIGlobal.Now. Update sets three of them but never
        /// MenuBackgroundDefault, so that one stays Transparent unless a caller assigns it, while
        /// UI_Menu's own Background is set directly.
        /// </summary>
        public static DependencyProperty MenuBackgroundDefaultProperty = DependencyProperty.Register("MenuBackgroundDefault", typeof(Brush), typeof(DemoToplineView), new PropertyMetadata(System.Windows.Media.Brushes.Transparent, new PropertyChangedCallback(OnPropertyChanged_MenuBackgroundDefault)));
        public Brush MenuBackgroundDefault { get { return (Brush)GetValue(MenuBackgroundDefaultProperty); } set { SetValue(MenuBackgroundDefaultProperty, value); } }
        private static void OnPropertyChanged_MenuBackgroundDefault(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoToplineView) { ((DemoToplineView)d).OnMenuBackgroundDefaultChanged(e); } }
        private void OnMenuBackgroundDefaultChanged(DependencyPropertyChangedEventArgs e)
        { }

        public static DependencyProperty MenuForegroundDefaultProperty = DependencyProperty.Register("MenuForegroundDefault", typeof(Brush), typeof(DemoToplineView), new PropertyMetadata(System.Windows.Media.Brushes.Black, new PropertyChangedCallback(OnPropertyChanged_MenuForegroundDefault)));
        public Brush MenuForegroundDefault { get { return (Brush)GetValue(MenuForegroundDefaultProperty); } set { SetValue(MenuForegroundDefaultProperty, value); } }
        private static void OnPropertyChanged_MenuForegroundDefault(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoToplineView) { ((DemoToplineView)d).OnMenuForegroundDefaultChanged(e); } }
        private void OnMenuForegroundDefaultChanged(DependencyPropertyChangedEventArgs e)
        { }

        /// <summary>
        /// A single SolidColorBrush is built at registration and shared as the default by every
        /// instance. With alpha 255 and all three channels at 192, it is an opaque grey.
        /// </summary>
        public static DependencyProperty MenuBackgroundMouseEnterProperty = DependencyProperty.Register("MenuBackgroundMouseEnter", typeof(Brush), typeof(DemoToplineView), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(255, 192, 192, 192)), new PropertyChangedCallback(OnPropertyChanged_MenuBackgroundMouseEnter)));
        public Brush MenuBackgroundMouseEnter { get { return (Brush)GetValue(MenuBackgroundMouseEnterProperty); } set { SetValue(MenuBackgroundMouseEnterProperty, value); } }
        private static void OnPropertyChanged_MenuBackgroundMouseEnter(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoToplineView) { ((DemoToplineView)d).OnMenuBackgroundMouseEnterChanged(e); } }
        private void OnMenuBackgroundMouseEnterChanged(DependencyPropertyChangedEventArgs e)
        { }

        public static DependencyProperty MenuForegroundMouseEnterProperty = DependencyProperty.Register("MenuForegroundMouseEnter", typeof(Brush), typeof(DemoToplineView), new PropertyMetadata(System.Windows.Media.Brushes.Black, new PropertyChangedCallback(OnPropertyChanged_MenuForegroundMouseEnter)));
        public Brush MenuForegroundMouseEnter { get { return (Brush)GetValue(MenuForegroundMouseEnterProperty); } set { SetValue(MenuForegroundMouseEnterProperty, value); } }
        private static void OnPropertyChanged_MenuForegroundMouseEnter(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoToplineView) { ((DemoToplineView)d).OnMenuForegroundMouseEnterChanged(e); } }
        private void OnMenuForegroundMouseEnterChanged(DependencyPropertyChangedEventArgs e)
        { }

        /// <summary>
        /// Update reads each font and color unit from cfg by usage and status. Title and menu fonts
        /// are copied attribute by attribute onto TL_Title and UI_Menu, while the menu hover values
        /// and all context-menu values go into this control's dependency properties. cfg and every
        /// unit it returns must be non-null, because each one is dereferenced at once.
        /// </summary>
        internal void Update(IAppConfig cfg)
        {
            // fu and cu are reused for every lookup, so each block must read what it needs before
            // the next GetFont or GetColor call replaces the reference.
            FontUnit fu = null;
            ColorUnit cu = null;
            // All six title attributes, including Foreground, are overwritten, so nothing of a
            // previous title style survives a second call.
            fu = cfg.GetFont(Enum_FontUsage.Toplist_Title);
            TL_Title.FontSize = fu.FontSize;
            TL_Title.FontFamily = fu.Family;
            TL_Title.FontStyle = fu.Style;
            TL_Title.FontWeight = fu.Weight;
            TL_Title.FontStretch = fu.Stretch;
            TL_Title.Foreground = fu.Foreground;
            fu = cfg.GetFont(Enum_FontUsage.Menu);
            UI_Menu.FontSize = fu.FontSize;
            UI_Menu.FontFamily = fu.Family;
            UI_Menu.FontStyle = fu.Style;
            UI_Menu.FontWeight = fu.Weight;
            UI_Menu.FontStretch = fu.Stretch;
            UI_Menu.Foreground = fu.Foreground;
            // The normal menu foreground is written twice: onto UI_Menu directly, and into
            // MenuForegroundDefault next to the hover value read below.
            MenuForegroundDefault = fu.Foreground;
            // This overload selects the MouseEnter variant, and only its Foreground is used. Hover
            // font size, family or weight in cfg therefore have no effect here.
            fu = cfg.GetFont(Enum_FontUsage.Menu, Enum_FontStatus.MouseEnter);
            MenuForegroundMouseEnter = fu.Foreground;
            // The context-menu font attributes are stored in the ContextMenu* properties rather
            // than on a named element of this control.
            fu = cfg.GetFont(Enum_FontUsage.MenuContext);
            ContextMenuFontSize = fu.FontSize;
            ContextMenuFontFamily = fu.Family;
            ContextMenuFontStyle = fu.Style;
            ContextMenuFontWeight = fu.Weight;
            ContextMenuFontStretch = fu.Stretch;
            ContextMenuForeground = fu.Foreground;
            // Only the foreground is taken from the hover and active context-menu fonts.
            fu = cfg.GetFont(Enum_FontUsage.MenuContext, Enum_FontStatus.MouseEnter);
            ContextMenuForegroundMouseEnter = fu.Foreground;
            fu = cfg.GetFont(Enum_FontUsage.MenuContext, Enum_FontStatus.Active);
            ContextMenuForegroundMouseDown = fu.Foreground;
            // Backgrounds use the Normal status, menu hover uses MouseEnter and the context-menu
            // edge uses Border. Only cu.Brush is read from each color unit.
            cu = cfg.GetColor(Enum_ColorUsage.Panel_Toplist_Toplist, Enum_ColorStatus.Normal);
            SP_Topline.Background = cu.Brush;
            cu = cfg.GetColor(Enum_ColorUsage.Menu, Enum_ColorStatus.Normal);
            UI_Menu.Background = cu.Brush;
            cu = cfg.GetColor(Enum_ColorUsage.Menu, Enum_ColorStatus.MouseEnter);
            MenuBackgroundMouseEnter = cu.Brush;
            cu = cfg.GetColor(Enum_ColorUsage.MenuContext, Enum_ColorStatus.Normal);
            ContextMenuBackground = cu.Brush;
            cu = cfg.GetColor(Enum_ColorUsage.MenuContext, Enum_ColorStatus.Border);
            ContextMenuBorderBrush = cu.Brush;
        }

        #region Building版
        /// <summary>
        /// The override only forwards to the base, so property changes follow the standard
        /// UserControl path. Anything added here would run on every dependency property change,
        /// including each setter called in Update.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
        }

        #endregion
    }
}
