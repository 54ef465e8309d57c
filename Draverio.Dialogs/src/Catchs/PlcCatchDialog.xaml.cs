/*
 * Holds a list in the bindable List property and shows a title from App.LS. When its yes button is
 * clicked, it raises Yes with itself as sender. Changes to List pass through a static callback
 * into the virtual OnListChanged. That method does nothing here, so a subclass can override it to
 * react.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.Dialogs;

namespace Draverio.Dialogs.Catchs
{
	/// <summary>
	/// PlcCatchDialog.xaml 的交互逻辑
	/// </summary>
	public partial class PlcCatchDialog : UserControl, IDialog
	{
		public static readonly DependencyProperty ListProperty
			= DependencyProperty.Register("List", typeof(IList), typeof(PlcCatchDialog),
					new PropertyMetadata(null, OnPropertyChanged_List));

		public PlcCatchDialog()
		{
			InitializeComponent();
		}

		public IList List
		{
			get
			{
				return (IList)GetValue(ListProperty);
			}
			set
			{
				SetValue(ListProperty, value);
			}
		}

		/// <summary>
		/// WPF calls this static callback for every List change. It casts to the owning instance
		/// and forwards the change arguments to OnListChanged.
		/// </summary>
		private static void OnPropertyChanged_List(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is PlcCatchDialog)
			{
				((PlcCatchDialog)d).OnListChanged(e);
			}
		}


		protected virtual void OnListChanged(DependencyPropertyChangedEventArgs e)
		{

		}

		/// <summary>
		/// Title
		/// </summary>
		public object Title
		{
			get
			{
				// The text is looked up in App.LS under the Dialog.PlcInformation key on every
				// read, with no caching.
				return App.LS["Dialog.PlcInformation"];
			}
		}

		public event RoutedEventHandler Yes;
		public event RoutedEventHandler No;

		private void BN_Yes_Click(object sender, RoutedEventArgs e)
		{
			this.Yes?.Invoke(this, e);
		}
	}
}
