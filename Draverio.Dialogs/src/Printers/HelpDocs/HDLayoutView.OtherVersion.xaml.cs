/*
 * Layout view for help documents. It keeps its layout parameters in the Core dependency property,
 * which starts as null, and passes each change to an empty virtual hook.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Printers.HelpDocs;
using Draverio.Common.Utilitys.PropertyUtility;

namespace Draverio.Dialogs.Printers.HelpDocs
{
    /// <summary>
    /// HDLayoutView.xaml 的交互逻辑
    /// </summary>
    public partial class HDLayoutView : UserControl
    {
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(nameof(Core), typeof(IHDLayoutParams), typeof(HDLayoutView), new PropertyMetadata(null, OnPropertyChanged_Core));
        public IHDLayoutParams Core { get { return (IHDLayoutParams)GetValue(CoreProperty); } set { SetValue(CoreProperty, value); } }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is HDLayoutView) (d as HDLayoutView).OnCoreChanged(e); }
        /// <summary>
        /// This hook does nothing by default. A new layout object runs no code here unless a
        /// subclass overrides it.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) { }

        public HDLayoutView()
        {
            InitializeComponent();
        }
    }
}
