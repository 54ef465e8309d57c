/*
 * Page setup dialog that implements IDialog. It holds the printer page bound to Core, takes its
 * title from a shared resource string, and turns its two buttons into the Yes and No events that
 * the host subscribes to.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Printers;
using Draverio.Common.Utilitys;
using Draverio.Common.Utilitys.PropertyUtility;

namespace Draverio.Dialogs.Printers
{
    /// <summary>
    /// PrinterPageDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PrinterPageDialog : UserControl, IDialog
    {
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(nameof(Core), typeof(IPrinterPage), typeof(PrinterPageDialog), new PropertyMetadata(null, OnPropertyChanged_Core));
        public IPrinterPage Core { get { return (IPrinterPage)GetValue(CoreProperty); } set { SetValue(CoreProperty, value); } }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is PrinterPageDialog) (d as PrinterPageDialog).OnCoreChanged(e); }
        /// <summary>
        /// This hook is empty, so a new Core runs no code here unless a subclass overrides it.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) { }

        #region IDIALOG

        /// <summary>
        /// Read-only. The text is looked up from the common resources each time the property is
        /// read.
        /// </summary>
        public Object Title
        {
            get { return Draverio.Common.Properties.Resources.Print_PageName_Setup; }
        }
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        #endregion

        #region CONSTRUCTION

        public PrinterPageDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region 响应

        private void BN_Yes_Click(Object sender, RoutedEventArgs e)
        {
            // Raises Yes with this dialog as sender and passes on the button's event args. With no
            // subscriber, the click does nothing.
            Yes?.Invoke(this, e);
        }
        private void BN_No_Click(Object sender, RoutedEventArgs e)
        {
            // Same as BN_Yes_Click, but raises No.
            No?.Invoke(this, e);
        }

        #endregion
    }
}
