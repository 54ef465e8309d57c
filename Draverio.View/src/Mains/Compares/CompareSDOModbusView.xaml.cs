/*
 * WPF user control whose Items dependency property holds the CompareSDOModbusViewItem rows for its
 * XAML. Setting Items runs the static change callback, which forwards the change to the virtual
 * OnItemsChanged hook. That hook does nothing here and is left for subclasses.
 */
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.Mains.Compares
{
    public partial class CompareSDOModbusView : UserControl
    {
        public CompareSDOModbusView()
        {
            this.InitializeComponent();
        }
        public IList<Draverio.View.Mains.Compares.CompareSDOModbusViewItem> Items
        {
            get { return (IList<Draverio.View.Mains.Compares.CompareSDOModbusViewItem>)this.GetValue(CompareSDOModbusView.ItemsProperty); }
            set { this.SetValue(CompareSDOModbusView.ItemsProperty, value); }
        }
        private static void OnPropertyChanged_Items(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Draverio.View.Mains.Compares.CompareSDOModbusView)
                ((Draverio.View.Mains.Compares.CompareSDOModbusView)d).OnItemsChanged(e);
        }
        protected virtual void OnItemsChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The default is one zero-length array shared by every instance, so Items is not null
        /// until set to null. Arrays are fixed in size, so rows cannot be added to this default.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(IList<Draverio.View.Mains.Compares.CompareSDOModbusViewItem>), typeof(Draverio.View.Mains.Compares.CompareSDOModbusView), new PropertyMetadata(new CompareSDOModbusViewItem[] { }, Draverio.View.Mains.Compares.CompareSDOModbusView.OnPropertyChanged_Items));
    }
}
