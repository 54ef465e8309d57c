/*
 * When the DataContext changes, fills TL_Key with the key label for a menu-bar node or a top-line
 * window button, and sets whether the cover is enabled. Opacity then follows the enabled state
 * after any property change.
 */
using System.Windows;
using System.Windows.Controls;


namespace Draverio.View.Mains.MenuBars
{
    /// <summary>
    /// MenuBarKeyCoverItem.xaml 的交互逻辑
    /// </summary>
    public partial class MenuBarKeyCoverItem : Border
    {
        /// <summary>构造函数
        /// </summary>
        public MenuBarKeyCoverItem()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == DataContextProperty)
            {
                if (DataContext is MenuBarTree) {
                    MenuBarTree tree = (MenuBarTree)DataContext;

                    TL_Key.Text = tree.AltModeKey;
                    // The enabled state is copied from the node's view only once, when DataContext
                    // is set. Later changes to that view are not followed here.
                    if (tree.View is FrameworkElement)
                    {
                        FrameworkElement ctrl = (FrameworkElement)tree.View;
                        this.IsEnabled = ctrl.IsEnabled;
                    }
                    else { this.IsEnabled = false; }
                }
                else if (DataContext is Draverio.View.Mains.Windows.MainWindowToplineButton) {
                    Draverio.View.Mains.Windows.MainWindowToplineButton button = (Draverio.View.Mains.Windows.MainWindowToplineButton)DataContext;

                    // Button IDs map to labels in three bands. IDs 0–8 show ID+1 as a decimal
                    // digit (ID 3 → "4"). IDs 9–24 show ID−9 as two hex digits (ID 9 → "00", ID 24
                    // → "0F"). From 25 up the count restarts at 0xA0 (ID 25 → "A0").
                    if (button.ID < 9) { TL_Key.Text = (button.ID + 1).ToString(); }
                    else if (button.ID < 25) { TL_Key.Text = string.Format("{0:X2}", button.ID - 9); }
                    else { TL_Key.Text = string.Format("{0:X2}", button.ID - 25 + 0xA0); }

                    this.IsEnabled = button.IsEnabled;
                }
                else {
                    TL_Key.Text = string.Empty;
                    this.IsEnabled = false;
                }
            }

            Opacity = this.IsEnabled ? 1 : 0.5;
        }
    }
}
