/*
 * Dialog body for adding a CAD argument. It shows a title from the resources and exposes the
 * chosen type as a bindable SelectedType that starts as "HMIPLINE". Its two button handlers raise
 * Yes or No.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Dialogs;
using Draverio.Common.Properties;

namespace Draverio.View.CAD.Arguments
{
    /// <summary>
    /// AddArgumentDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AddArgumentDialog : UserControl, IDialog
    {
        public AddArgumentDialog()
        {
            InitializeComponent();
        }

        public object Title => Common.Properties.Resources.CADArgument;

        public string SelectedType
        {
            get => (string)this.GetValue(SelectedTypeProperty);
            set => this.SetValue(SelectedTypeProperty, value);
        }
        /// <summary>
        /// As a dependency property, SelectedType can be a binding target; reads return "HMIPLINE"
        /// until a value is set.
        /// </summary>
        public static readonly DependencyProperty SelectedTypeProperty =
            DependencyProperty.Register("SelectedType", typeof(string), typeof(AddArgumentDialog),
                new PropertyMetadata("HMIPLINE"));

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        private void UI_Yes_Click(object sender, RoutedEventArgs e)
        {
            // ?.Invoke does nothing when no handler is attached; the click's RoutedEventArgs is
            // passed on with this dialog as sender.
            this.Yes?.Invoke(this, e);
        }

        private void UI_No_Click(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }
    }
}
