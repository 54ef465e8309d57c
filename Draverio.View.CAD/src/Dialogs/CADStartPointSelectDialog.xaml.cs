/*
 * Dialog body offering two ways to choose a route start point, with its title looked up by key
 * through App.LS. Each button raises its own event, Auto or Hand, and then Yes, passing the
 * click's event data with this dialog as sender.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Dialogs;

namespace Draverio.View.CAD.Dialogs
{
    /// <summary>
    /// CADStartPointSelectDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CADStartPointSelectDialog : UserControl, IDialog
    {
        public CADStartPointSelectDialog()
        {
            InitializeComponent();
        }
        public object Title
        {
            get
            {
                return App.LS["Dialog.CAD.Route.SelectStartPoint"];
            }
        }
        public event RoutedEventHandler Auto;
        public event RoutedEventHandler Hand;
        private void BN_Auto_Click(object sender, RoutedEventArgs e)
        {
            // Auto handlers run before Yes handlers, so a Yes handler runs after the choice has
            // been announced.
            this.Auto?.Invoke(this, e);
            this.Yes?.Invoke(this, e);
        }
        private void BN_Hand_Click(object sender, RoutedEventArgs e)
        {
            this.Hand?.Invoke(this, e);
            this.Yes?.Invoke(this, e);
        }
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
    }
}
