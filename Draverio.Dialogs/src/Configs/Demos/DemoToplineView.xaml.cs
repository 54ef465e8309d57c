/*
 * Holds the look of a demo title bar with a menu. Dependency properties carry the brushes and font
 * settings for the menu bar and its context menus, and Update copies them from an IAppConfig.
 * Update writes some values straight onto the named elements TL_Title, UI_Menu and SP_Topline and
 * puts the rest into this view's own properties, so both change in one call. Context-menu defaults
 * are read from MUIGlobal.Now once, when each property is registered, while menu-bar defaults are
 * fixed brushes. Each property's static change callback passes the change to an instance method of
 * the same view.
 */
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UI.Themes;
using Draverio.Common.UI;
using Draverio.Common.Configs;
using Draverio.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Interop;

namespace Draverio.Dialogs.Configs.Demos
{
    public partial class DemoToplineView
    {
        /// <summary>
        /// Shared default for MenuBackgroundMouseEnter. It must stay above the registration of
        /// MenuBackgroundMouseEnterProperty because static field initializers run in textual order;
        /// placed below it, the registration would receive null as its default.
        /// </summary>
        public static Brush MenuBackgroundMouseEnter_Default = new SolidColorBrush(Color.FromArgb(255, 192, 192, 192));

        /// <summary>
        /// Runs once, after every static field initializer, including each
        /// DependencyProperty.Register call below, has completed.
        /// </summary>
        static DemoToplineView()
        {
            // A frozen brush cannot be modified, so every view sharing this default sees the same
            // value, and it can be read from threads other than the one that created it.
            MenuBackgroundMouseEnter_Default.Freeze();
        }

        public DemoToplineView()
        {
            // Builds the element tree from the XAML part and assigns the generated fields
            // TL_Title, UI_Menu and SP_Topline that Update writes to, so Update must not run
            // before this.
            InitializeComponent();
        }

        #region 属性和依赖属性

        #region ContextMenuBackground

        /// <summary>
        /// Context-menu background brush; Update fills it from the Submenu colour in its Default
        /// status.
        /// </summary>
        public Brush ContextMenuBackground
        {
            get { return (Brush)GetValue(ContextMenuBackgroundProperty); }
            set { SetValue(ContextMenuBackgroundProperty, value); }
        }
        /// <summary>
        /// The default is MUIGlobal.Now.ContextMenuBackground as read when the type is initialized;
        /// a later change to MUIGlobal.Now does not alter the default of any view.
        /// </summary>
        public static DependencyProperty ContextMenuBackgroundProperty =
            DependencyProperty.Register("ContextMenuBackground", typeof(Brush), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuBackground, new PropertyChangedCallback(OnPropertyChanged_ContextMenuBackground)));
        /// <summary>
        /// WPF calls this static method on each change of the value; the type test turns it into a
        /// call on the view instance and does nothing for any other DependencyObject.
        /// </summary>
        private static void OnPropertyChanged_ContextMenuBackground(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoToplineView view)
            {
                view.OnContextMenuBackgroundChanged(e);
            }
        }
        private void OnContextMenuBackgroundChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion

        #region ContextMenuForeground

        /// <summary>
        /// Context-menu text brush for the normal state, set by Update from the Submenu font's
        /// Foreground.
        /// </summary>
        public Brush ContextMenuForeground
        {
            get { return (Brush)GetValue(ContextMenuForegroundProperty); }
            set { SetValue(ContextMenuForegroundProperty, value); }
        }
        public static DependencyProperty ContextMenuForegroundProperty =
            DependencyProperty.Register("ContextMenuForeground", typeof(Brush), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuForeground, new PropertyChangedCallback(OnPropertyChanged_ContextMenuForeground)));
        private static void OnPropertyChanged_ContextMenuForeground(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoToplineView view)
            {
                view.OnContextMenuForegroundChanged(e);
            }
        }
        private void OnContextMenuForegroundChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region ContextMenuForegroundMouseEnter

        /// <summary>
        /// Context-menu text brush while the pointer is over an item; Update takes it from the
        /// Submenu font for the MouseOver status.
        /// </summary>
        public Brush ContextMenuForegroundMouseEnter
        {
            get { return (Brush)GetValue(ContextMenuForegroundMouseEnterProperty); }
            set { SetValue(ContextMenuForegroundMouseEnterProperty, value); }
        }
        public static DependencyProperty ContextMenuForegroundMouseEnterProperty =
            DependencyProperty.Register("ContextMenuForegroundMouseEnter", typeof(Brush), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuForegroundMouseEnter, new PropertyChangedCallback(OnPropertyChanged_ContextMenuForegroundMouseEnter)));
        private static void OnPropertyChanged_ContextMenuForegroundMouseEnter(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoToplineView view)
            {
                view.OnContextMenuForegroundMouseEnterChanged(e);
            }
        }
        private void OnContextMenuForegroundMouseEnterChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region ContextMenuForegroundMouseDown

        /// <summary>
        /// Context-menu text brush while an item is pressed, taken by Update from the Submenu font
        /// for the MouseDown status.
        /// </summary>
        public Brush ContextMenuForegroundMouseDown
        {
            get { return (Brush)GetValue(ContextMenuForegroundMouseDownProperty); }
            set { SetValue(ContextMenuForegroundMouseDownProperty, value); }
        }
        public static DependencyProperty ContextMenuForegroundMouseDownProperty =
            DependencyProperty.Register("ContextMenuForegroundMouseDown", typeof(Brush), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuForegroundMouseDown, new PropertyChangedCallback(OnPropertyChanged_ContextMenuForegroundMouseDown)));
        private static void OnPropertyChanged_ContextMenuForegroundMouseDown(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoToplineView view)
            {
                view.OnContextMenuForegroundMouseDownChanged(e);
            }
        }
        private void OnContextMenuForegroundMouseDownChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region ContextMenuBorderBrush

        /// <summary>
        /// Context-menu border brush, taken from the Submenu colour for the Border status rather
        /// than from a font.
        /// </summary>
        public Brush ContextMenuBorderBrush
        {
            get { return (Brush)GetValue(ContextMenuBorderBrushProperty); }
            set { SetValue(ContextMenuBorderBrushProperty, value); }
        }
        public static DependencyProperty ContextMenuBorderBrushProperty =
            DependencyProperty.Register("ContextMenuBorderBrush", typeof(Brush), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuBorderBrush, new PropertyChangedCallback(OnPropertyChanged_ContextMenuBorderBrush)));
        private static void OnPropertyChanged_ContextMenuBorderBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoToplineView view)
            {
                view.OnContextMenuBorderBrushChanged(e);
            }
        }
        private void OnContextMenuBorderBrushChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region ContextMenuFontFamily

        /// <summary>
        /// Font family for context menus; together with the four properties below it holds the
        /// members of the Submenu FontUnit that Update copies.
        /// </summary>
        public FontFamily ContextMenuFontFamily
        {
            get { return (FontFamily)GetValue(ContextMenuFontFamilyProperty); }
            set { SetValue(ContextMenuFontFamilyProperty, value); }
        }
        public static DependencyProperty ContextMenuFontFamilyProperty =
            DependencyProperty.Register("ContextMenuFontFamily", typeof(FontFamily), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuFontFamily, new PropertyChangedCallback(OnPropertyChanged_ContextMenuFontFamily)));
        private static void OnPropertyChanged_ContextMenuFontFamily(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoToplineView view)
            {
                view.OnContextMenuFontFamilyChanged(e);
            }
        }
        private void OnContextMenuFontFamilyChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region ContextMenuFontSize

        public double ContextMenuFontSize
        {
            get { return (double)GetValue(ContextMenuFontSizeProperty); }
            set { SetValue(ContextMenuFontSizeProperty, value); }
        }
        /// <summary>
        /// Registered as double, so the default read from MUIGlobal.Now.ContextMenuFontSize must be
        /// a double; WPF rejects a default of another type at registration, and the type
        /// initializer then fails.
        /// </summary>
        public static DependencyProperty ContextMenuFontSizeProperty =
            DependencyProperty.Register("ContextMenuFontSize", typeof(double), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuFontSize, new PropertyChangedCallback(OnPropertyChanged_ContextMenuFontSize)));
        private static void OnPropertyChanged_ContextMenuFontSize(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoToplineView view)
            {
                view.OnContextMenuFontSizeChanged(e);
            }
        }
        private void OnContextMenuFontSizeChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region ContextMenuFontStyle

        /// <summary>
        /// FontStyle, FontWeight and FontStretch are value types, so the getters unbox the stored
        /// value and cannot return null.
        /// </summary>
        public FontStyle ContextMenuFontStyle
        {
            get { return (FontStyle)GetValue(ContextMenuFontStyleProperty); }
            set { SetValue(ContextMenuFontStyleProperty, value); }
        }
        public static DependencyProperty ContextMenuFontStyleProperty =
            DependencyProperty.Register("ContextMenuFontStyle", typeof(FontStyle), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuFontStyle, new PropertyChangedCallback(OnPropertyChanged_ContextMenuFontStyle)));
        private static void OnPropertyChanged_ContextMenuFontStyle(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoToplineView view)
            {
                view.OnContextMenuFontStyleChanged(e);
            }
        }
        private void OnContextMenuFontStyleChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region ContextMenuFontWeight

        public FontWeight ContextMenuFontWeight
        {
            get { return (FontWeight)GetValue(ContextMenuFontWeightProperty); }
            set { SetValue(ContextMenuFontWeightProperty, value); }
        }
        /// <summary>
        /// Default weight comes from MUIGlobal.Now at type initialization, like the other
        /// context-menu font settings.
        /// </summary>
        public static DependencyProperty ContextMenuFontWeightProperty =
            DependencyProperty.Register("ContextMenuFontWeight", typeof(FontWeight), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuFontWeight, new PropertyChangedCallback(OnPropertyChanged_ContextMenuFontWeight)));
        private static void OnPropertyChanged_ContextMenuFontWeight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoToplineView view)
            {
                view.OnContextMenuFontWeightChanged(e);
            }
        }
        private void OnContextMenuFontWeightChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region ContextMenuFontStretch

        public FontStretch ContextMenuFontStretch
        {
            get { return (FontStretch)GetValue(ContextMenuFontStretchProperty); }
            set { SetValue(ContextMenuFontStretchProperty, value); }
        }
        /// <summary>
        /// Default stretch comes from MUIGlobal.Now at type initialization; Update overwrites it
        /// with the Submenu font's Stretch.
        /// </summary>
        public static DependencyProperty ContextMenuFontStretchProperty =
            DependencyProperty.Register("ContextMenuFontStretch", typeof(FontStretch), typeof(DemoToplineView), new PropertyMetadata(MUIGlobal.Now.ContextMenuFontStretch, new PropertyChangedCallback(OnPropertyChanged_ContextMenuFontStretch)));
        private static void OnPropertyChanged_ContextMenuFontStretch(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoToplineView view)
            {
                view.OnContextMenuFontStretchChanged(e);
            }
        }
        private void OnContextMenuFontStretchChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion

        #region MenuBackgroundDefault

        /// <summary>
        /// Menu-bar background for the normal state; its default is the fixed Transparent brush,
        /// not a value from MUIGlobal.Now.
        /// </summary>
        public Brush MenuBackgroundDefault
        {
            get { return (Brush)GetValue(MenuBackgroundDefaultProperty); }
            set { SetValue(MenuBackgroundDefaultProperty, value); }
        }
        public static DependencyProperty MenuBackgroundDefaultProperty =
            DependencyProperty.Register("MenuBackgroundDefault", typeof(Brush), typeof(DemoToplineView), new PropertyMetadata(Brushes.Transparent, new PropertyChangedCallback(OnPropertyChanged_MenuBackgroundDefault)));
        private static void OnPropertyChanged_MenuBackgroundDefault(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoToplineView view)
            {
                view.OnMenuBackgroundDefaultChanged(e);
            }
        }
        private void OnMenuBackgroundDefaultChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion

        #region MenuForegroundDefault

        /// <summary>
        /// Menu-bar text brush for the normal state; Update stores the MenuBar font's Foreground
        /// here as well as on UI_Menu.Foreground.
        /// </summary>
        public Brush MenuForegroundDefault
        {
            get { return (Brush)GetValue(MenuForegroundDefaultProperty); }
            set { SetValue(MenuForegroundDefaultProperty, value); }
        }
        public static DependencyProperty MenuForegroundDefaultProperty =
            DependencyProperty.Register("MenuForegroundDefault", typeof(Brush), typeof(DemoToplineView), new PropertyMetadata(Brushes.Black, new PropertyChangedCallback(OnPropertyChanged_MenuForegroundDefault)));
        private static void OnPropertyChanged_MenuForegroundDefault(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoToplineView view)
            {
                view.OnMenuForegroundDefaultChanged(e);
            }
        }
        private void OnMenuForegroundDefaultChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region MenuBackgroundMouseEnter
        public Brush MenuBackgroundMouseEnter
        {
            get { return (Brush)GetValue(MenuBackgroundMouseEnterProperty); }
            set { SetValue(MenuBackgroundMouseEnterProperty, value); }
        }
        /// <summary>
        /// The default is the frozen shared MenuBackgroundMouseEnter_Default brush until Update
        /// replaces it with the MenuBar colour for the MouseOver status.
        /// </summary>
        public static DependencyProperty MenuBackgroundMouseEnterProperty =
            DependencyProperty.Register("MenuBackgroundMouseEnter", typeof(Brush), typeof(DemoToplineView), new PropertyMetadata(MenuBackgroundMouseEnter_Default, new PropertyChangedCallback(OnPropertyChanged_MenuBackgroundMouseEnter)));
        private static void OnPropertyChanged_MenuBackgroundMouseEnter(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoToplineView view)
            {
                view.OnMenuBackgroundMouseEnterChanged(e);
            }
        }
        private void OnMenuBackgroundMouseEnterChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion

        #region MenuForegroundMouseEnter
        /// <summary>
        /// Menu-bar text brush under the pointer; it stays Black until Update copies the Foreground
        /// of the MenuBar MouseOver font.
        /// </summary>
        public Brush MenuForegroundMouseEnter
        {
            get { return (Brush)GetValue(MenuForegroundMouseEnterProperty); }
            set { SetValue(MenuForegroundMouseEnterProperty, value); }
        }
        public static DependencyProperty MenuForegroundMouseEnterProperty =
            DependencyProperty.Register("MenuForegroundMouseEnter", typeof(Brush), typeof(DemoToplineView), new PropertyMetadata(Brushes.Black, new PropertyChangedCallback(OnPropertyChanged_MenuForegroundMouseEnter)));
        private static void OnPropertyChanged_MenuForegroundMouseEnter(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoToplineView view)
            {
                view.OnMenuForegroundMouseEnterChanged(e);
            }
        }
        private void OnMenuForegroundMouseEnterChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion
        #endregion


        /// <summary>
        /// Reads each font and colour this view needs from cfg and applies them in turn. Each
        /// FontUnit and ColorUnit returned by cfg must be non-null because its members are read
        /// without checks; a null result throws NullReferenceException partway through, leaving the
        /// values set before it in place. Calling it again re-applies a changed configuration,
        /// since each value it touches is overwritten rather than combined.
        /// </summary>
        internal void Update(IAppConfig cfg)
        {
            // The two locals are reused for every lookup, so each block reads what it needs before
            // the next GetFont or GetColor call replaces them.
            FontUnit font = null;
            ColorUnit color = null;

            //TL_Title
            font = cfg.GetFont(Enum_FontUsage.Topline);
            // The title text takes all six FontUnit members from the Topline usage.
            TL_Title.FontSize = font.FontSize;
            TL_Title.FontFamily = font.Family;
            TL_Title.FontStyle = font.Style;
            TL_Title.FontWeight = font.Weight;
            TL_Title.FontStretch = font.Stretch;
            TL_Title.Foreground = font.Foreground;

            //UI_Menu
            font = cfg.GetFont(Enum_FontUsage.MenuBar);
            UI_Menu.FontSize = font.FontSize;
            UI_Menu.FontFamily = font.Family;
            UI_Menu.FontStyle = font.Style;
            UI_Menu.FontWeight = font.Weight;
            UI_Menu.FontStretch = font.Stretch;
            UI_Menu.Foreground = font.Foreground;
            // The same Foreground brush goes onto UI_Menu and into MenuForegroundDefault, so after
            // this call the property matches the menu's own foreground.
            this.MenuForegroundDefault = font.Foreground;

            // Only the Foreground of the MouseOver font is used, so a hover font with another size
            // or family has no effect here.
            font = cfg.GetFont(Enum_FontUsage.MenuBar, Enum_FontStatus.MouseOver);
            this.MenuForegroundMouseEnter = font.Foreground;

            //ContextMenu
            font = cfg.GetFont(Enum_FontUsage.Submenu);
            // Context-menu font values are stored on this view rather than on a named element,
            // copying the same six members as for the title.
            this.ContextMenuFontSize = font.FontSize;
            this.ContextMenuFontFamily = font.Family;
            this.ContextMenuFontStyle = font.Style;
            this.ContextMenuFontWeight = font.Weight;
            this.ContextMenuFontStretch = font.Stretch;
            this.ContextMenuForeground = font.Foreground;

            // Only the foreground is taken from the hover and pressed context-menu fonts.
            font = cfg.GetFont(Enum_FontUsage.Submenu, Enum_FontStatus.MouseOver);
            this.ContextMenuForegroundMouseEnter = font.Foreground;
            font = cfg.GetFont(Enum_FontUsage.Submenu, Enum_FontStatus.MouseDown);
            this.ContextMenuForegroundMouseDown = font.Foreground;

            //SP_Topline
            color = cfg.GetColor(Enum_ColorUsage.Topline, Enum_ColorStatus.Default);
            // The Topline colour in its Default status becomes the background of SP_Topline.
            SP_Topline.Background = color.Brush;

            //UI_Menu
            color = cfg.GetColor(Enum_ColorUsage.MenuBar, Enum_ColorStatus.Default);
            // The menu-bar background goes straight onto UI_Menu, while its MouseOver colour is
            // kept in MenuBackgroundMouseEnter.
            UI_Menu.Background = color.Brush;
            color = cfg.GetColor(Enum_ColorUsage.MenuBar, Enum_ColorStatus.MouseOver);
            this.MenuBackgroundMouseEnter = color.Brush;

            //ContextMenu
            color = cfg.GetColor(Enum_ColorUsage.Submenu, Enum_ColorStatus.Default);
            // Submenu colours: the Default status gives the background and the Border status gives
            // the border brush.
            this.ContextMenuBackground = color.Brush;
            color = cfg.GetColor(Enum_ColorUsage.Submenu, Enum_ColorStatus.Border);
            this.ContextMenuBorderBrush = color.Brush;
        }

        /// <summary>
        /// Passes every property change to the base implementation without adding anything of its
        /// own.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
        }
    }
}
