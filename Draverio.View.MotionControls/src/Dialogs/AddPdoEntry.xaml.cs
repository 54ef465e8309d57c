/*
 * Dialog for picking an object-dictionary entry of an EtherCAT slave to add as a PDO entry.
 * Setting Core hands the slave to the embedded UI_CoE page, which lists its objects. The Yes and
 * No buttons only raise the IDialog events; the host then reads SelectedItem to learn which entry
 * was chosen, so the choice is read at that moment and not stored.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Draverio.Common.Dialogs;
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.MotionControls.Bus.Wrappers;
using Draverio.Common.UI.TreeViews;
using Draverio.View.MotionControls.EtherCats.Slaves;
using Draverio.Common.UI;
using Draverio.Common.Converters.Objects;

namespace Draverio.View.MotionControls.Dialogs
{
    /// <summary>
    /// AddPdoEntry.xaml 的交互逻辑
    /// 添加一个PDO条目
    /// </summary>
    public partial class AddPdoEntry : UserControl, IDialog
    {
        public AddPdoEntry()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Defaults to null; every change, null included, is passed on to the embedded page.
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core",
                typeof(IEtherCatSlave),
                typeof(AddPdoEntry),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        public IEtherCatSlave Core
        {
            get
            {
                return (IEtherCatSlave)this.GetValue(CoreProperty);
            }
            set
            {
                this.SetValue(CoreProperty, value);
            }
        }

        private static void OnPropertyChanged_Core(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            (d as AddPdoEntry)?.OnCoreChanged(e);
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // The embedded page lists the slave's object dictionary to choose from.
            this.UI_CoE.Core = this.Core;
        }

        /// <summary>
        /// The object item of the page's selected row, or null.
        /// </summary>
        public IObjectItemWrapper SelectedItem
        {
            // Unwraps the selected grid row in two steps, from MTreeCore to CoEOnlineTree to its
            // Data; if nothing is selected or either cast fails, the null-conditional chain yields
            // null.
            get { return ((this.UI_CoE.DG_ObjectItems.SelectedItem as MTreeCore)?.Data as CoEOnlineTree)?.Data; }
        }

        /// <summary>
        /// Caption text taken from the shared resource strings, for the host to show as the
        /// dialog's title.
        /// </summary>
        public object Title
        {
            get
            {
                return Common.Properties.Resources.MC_Add_Pdo_Entry;
            }
        }


        /// <summary>
        /// Raised by the confirm button with this dialog as sender; no check is made that an item
        /// is selected.
        /// </summary>
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        
        /// <summary>
        /// The click handlers only forward to the events, and with no subscriber nothing happens.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }
    }
}
