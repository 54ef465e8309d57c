/*
 * User control that holds a library object in the Core dependency property, so XAML can bind it.
 * The code-behind only loads the markup and passes each change of Core to an overridable hook.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Mains.Configs;
using Draverio.Common.Utilitys.PropertyUtility;
using Draverio.Common.Utilitys.InputUtility;
using Microsoft.Win32;
using Draverio.Common.Utilitys.FileUtility;
using Draverio.Common.Utilitys.ProcessUtility;
using Draverio.Common.Utilitys.ConstGeneratorUtilitys.CConvert;
using Draverio.Common.Utilitys.LanguageUtility;

namespace Draverio.Dialogs.Libraries
{
    /// <summary>
    /// LibraryConfigSuit.xaml 的交互逻辑
    /// </summary>
    public partial class LibraryConfigSuit : UserControl
    {
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(nameof(Core), typeof(ILibrary), typeof(LibraryConfigSuit), new PropertyMetadata(null, OnPropertyChanged_Core));
        public ILibrary Core { get { return (ILibrary)GetValue(CoreProperty); } set { SetValue(CoreProperty, value); } }
        /// <summary>
        /// PropertyMetadata needs a static callback. This one forwards to the instance hook, and
        /// the type check skips any other object.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LibraryConfigSuit) (d as LibraryConfigSuit).OnCoreChanged(e); }
        /// <summary>
        /// This hook is empty, so a new Core runs no code here unless a subclass overrides it.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) { }


        public LibraryConfigSuit()
        {
            InitializeComponent();
        }
    }
}
