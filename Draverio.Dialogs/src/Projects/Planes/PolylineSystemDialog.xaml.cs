/*
 * A dialog that shows a list of plane systems and tracks one of them as Core. Assigning Items
 * selects its first element, or null if it has none, as the current system. The Yes and No buttons
 * pass their clicks on as events. Help first asks whether the dialog should close, and only then
 * raises Help. The title is looked up in the application's localized string table.
 */
using Draverio.Common;
using Draverio.Common.Programs.Planes;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.Dialogs.Projects.Planes
{
    /// <summary>
    /// PolylineSystemDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PolylineSystemDialog : UserControl, Common.Dialogs.IDialog
    {
        public PolylineSystemDialog()
        {
            InitializeComponent();
        }
        #region 依赖属性
        /// <summary>
        /// The default list object is created once, at registration, and every instance that never
        /// assigns Items shares it. The callback does not run for a default value, so Core stays
        /// null until Items is set.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(nameof(Items), typeof(IList<IPlaneSystem>), typeof(PolylineSystemDialog),
                                                                                              new PropertyMetadata(new List<IPlaneSystem>(), new PropertyChangedCallback(OnPropertyChanged_Items)));
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(IPlaneSystem), typeof(PolylineSystemDialog),
                                                                                             new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));
        #endregion
        #region 依赖属性的包装器
        public IList<IPlaneSystem> Items
        {
            get { return (IList<IPlaneSystem>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }
        static void OnPropertyChanged_Items(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PolylineSystemDialog polylinesystemdialog)
                polylinesystemdialog.OnItemsChanged(e);
        }
        protected virtual void OnItemsChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null or empty list clears Core. For example, a list of three systems makes the
            // first one Core and drops any earlier choice.
            Core = Items?.FirstOrDefault() ;
        }
        public IPlaneSystem Core
        {
            get { return (IPlaneSystem)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PolylineSystemDialog polylinesystemdialog)
                polylinesystemdialog.OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        public object Title => App.LS["Dialog.PolylineSystem"];
        /// <summary>
        /// Each event is raised with a null-conditional call, so a click with no subscriber does
        /// nothing.
        /// </summary>
        public event RoutedEventHandler Yes, No, Help;
        private void BN_Yes_Click(object _sender, RoutedEventArgs _e)
        {
            Yes?.Invoke(this, _e);
        }
        private void BN_No_Click(object _sender, RoutedEventArgs _e)
        {
            No?.Invoke(this, _e);
        }
        private void BN_Help_Click(object sender, RoutedEventArgs e)
        {
            // A Yes answer raises Yes and then Help, and No raises No and then Help. Cancel
            // returns before Help. Any other result skips both Yes and No and still raises Help.
            switch (App.MW.ShowYesNoCancel(Common.Properties.Resources.Message_CloseDialogToShowHelp))
            {
                case Common.MessageBoxs.Enum_MessageBoxResult.Yes:
                    Yes?.Invoke(this, e);
                    break;
                case Common.MessageBoxs.Enum_MessageBoxResult.No:
                    No?.Invoke(this, e);
                    break;
                case Common.MessageBoxs.Enum_MessageBoxResult.Cancel:
                    return;
            }
            Help?.Invoke(this, e);
        }
    }
}
