/*
 * Shows one caption-style button for a docked window, and two dependency properties decide its
 * glyph and whether it is visible. E picks which action the button stands for and collapses the
 * button when it is None. IsDockFocus picks between the plain and the focused variant of that
 * glyph. Both change callbacks lead to UpdateIcon, which also reads the shared dark-background
 * flag from MDockPanel.GlobalVisualStyle, so a dark background gets the focused variant even when
 * the window has no focus. The twelve bitmaps are created once, when the class is first used, and
 * every instance points its image at them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Draverio.Dock
{
    /// <summary>
    /// 固定窗口附加按钮.xaml 的交互逻辑
    /// </summary>
    public partial class MDockAdorButton : Button
    {
        public MDockAdorButton()
        {
            InitializeComponent();
            // E still holds its default None here, and WPF does not run the change callback for a
            // default value, so this line is what collapses a newly built button until E is set to
            // something else.
            Visibility = E == Enum_MDockAdorButton.None ? Visibility.Collapsed : Visibility.Visible;
        }

        #region 窗口枚举（依赖属性）
        public static readonly DependencyProperty EProperty =
            DependencyProperty.Register("E", typeof(Enum_MDockAdorButton), typeof(MDockAdorButton), new PropertyMetadata(Enum_MDockAdorButton.None, OnPropertyChanged_E));
        public Enum_MDockAdorButton E
        {
            get { return (Enum_MDockAdorButton)GetValue(EProperty); }
            set { SetValue(EProperty, value); }
        }
        /// <summary>
        /// The static callback the registration needs; it forwards to the instance method so a
        /// subclass can override OnEChanged.
        /// </summary>
        private static void OnPropertyChanged_E(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MDockAdorButton) ((MDockAdorButton)d).OnEChanged(e); }
        protected virtual void OnEChanged(DependencyPropertyChangedEventArgs e)
        {
            // Visibility is recomputed before the icon, so setting E back to None both collapses
            // the button and clears its image through the default branch of UpdateIcon.
            Visibility = E == Enum_MDockAdorButton.None ? Visibility.Collapsed : Visibility.Visible;
            UpdateIcon();
        }
        #endregion

        #region 窗口获得焦点（依赖属性）
        public static readonly DependencyProperty IsDockFocusProperty =
            DependencyProperty.Register("IsDockFocus", typeof(bool), typeof(MDockAdorButton), new PropertyMetadata(false, OnPropertyChanged_IsDockFocus));
        public bool IsDockFocus
        {
            get { return (bool)GetValue(IsDockFocusProperty); }
            set { SetValue(IsDockFocusProperty, value); }
        }
        private static void OnPropertyChanged_IsDockFocus(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MDockAdorButton) ((MDockAdorButton)d).OnIsDockFocusChanged(e); }
        protected virtual void OnIsDockFocusChanged(DependencyPropertyChangedEventArgs e)
        {
            // Focus only changes which variant is shown, never visibility, so only the icon is
            // refreshed.
            UpdateIcon();
        }
        #endregion

        #region 状态图像路径

        /// <summary>
        /// The images are static and shared by every button. The pack URIs need the Draverio.Dock
        /// assembly to hold these resources under Images.
        /// </summary>
        public static readonly ImageSource Image_AutoHide = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinAutoHide.png"));
        public static readonly ImageSource Image_AutoHide_Focused = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinAutoHide_Focused.png"));
        public static readonly ImageSource Image_Close = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinClose.png"));
        public static readonly ImageSource Image_Close_Focused = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinClose_Focused.png"));
        public static readonly ImageSource Image_Dock = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinDock.png"));
        public static readonly ImageSource Image_Dock_Focused = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinDock_Focused.png"));
        public static readonly ImageSource Image_Menu = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinMenu.png"));
        public static readonly ImageSource Image_Menu_Focused = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinMenu_Focused.png"));
        public static readonly ImageSource Image_Maximize = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinMaximize.png"));
        public static readonly ImageSource Image_Maximize_Focused = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinMaximize_Focused.png"));
        public static readonly ImageSource Image_Restore = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinRestore.png"));
        public static readonly ImageSource Image_Restore_Focused = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/PinRestore_Focused.png"));
        #endregion

        #region 方法
        /// <summary>
        /// Maps E to a pair of glyphs and takes the focused one when the window has focus or the
        /// global style reports a dark background. For example, E = Restore with IsDockFocus false
        /// on a dark background gives Image_Restore_Focused, and the same on a light background
        /// gives Image_Restore. The Pinned value uses the Dock images.
        /// </summary>
        protected void UpdateIcon()
        {
            switch (E)
            {
                case Enum_MDockAdorButton.AutoHide:
                    UI_Image.Source = IsDockFocus || MDockPanel.GlobalVisualStyle.IsBackgroundDark ? Image_AutoHide_Focused : Image_AutoHide;
                    break;
                case Enum_MDockAdorButton.Pinned:
                    UI_Image.Source = IsDockFocus || MDockPanel.GlobalVisualStyle.IsBackgroundDark ? Image_Dock_Focused : Image_Dock;
                    break;
                case Enum_MDockAdorButton.Menu:
                    UI_Image.Source = IsDockFocus || MDockPanel.GlobalVisualStyle.IsBackgroundDark ? Image_Menu_Focused : Image_Menu;
                    break;
                case Enum_MDockAdorButton.Maximize:
                    UI_Image.Source = IsDockFocus || MDockPanel.GlobalVisualStyle.IsBackgroundDark ? Image_Maximize_Focused : Image_Maximize;
                    break;
                case Enum_MDockAdorButton.Restore:
                    UI_Image.Source = IsDockFocus || MDockPanel.GlobalVisualStyle.IsBackgroundDark ? Image_Restore_Focused : Image_Restore;
                    break;
                case Enum_MDockAdorButton.Close:
                    UI_Image.Source = IsDockFocus || MDockPanel.GlobalVisualStyle.IsBackgroundDark ? Image_Close_Focused : Image_Close;
                    break;
                default:
                    // None, and any value without a case, ends up with no image.
                    UI_Image.Source = null;
                    break;
            }
        }
        #endregion
    }
}
