/*
 * Catalog view for help documents. It keeps its catalog parameters in the Core dependency property
 * and passes each change to an empty virtual hook.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Printers.HelpDocs;
using Draverio.Common.Utilitys.PropertyUtility;

namespace Draverio.Dialogs.Printers.HelpDocs
{
    /// <summary>
    /// HDCatalogView.xaml 的交互逻辑
    /// </summary>
    public partial class HDCatalogView : UserControl
    {
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(nameof(Core), typeof(IHDCatalogParams), typeof(HDCatalogView), new PropertyMetadata(null, OnPropertyChanged_Core));
        public IHDCatalogParams Core { get { return (IHDCatalogParams)GetValue(CoreProperty); } set { SetValue(CoreProperty, value); } }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is HDCatalogView) (d as HDCatalogView).OnCoreChanged(e); }
        /// <summary>
        /// This hook does nothing by default. Override it to react when a new parameter object is
        /// bound to Core.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) { }

        public HDCatalogView()
        {
            InitializeComponent();
        }
    }
}
