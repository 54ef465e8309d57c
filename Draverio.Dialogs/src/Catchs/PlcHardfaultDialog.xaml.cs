/*
 * Lets the user pick one record from HardfaultList and exposes that record's items through the
 * internal List property for binding. Setting HardfaultList rebuilds WP_Select to hold one radio
 * button per record, labelled Error 1, Error 2 and so on. It then checks the first button and sets
 * List from the first record. Checking any button maps its position in WP_Select to the same index
 * in HardfaultList. List is then replaced with a QListFace<IPlcCatchItem> built from that record.
 * The dialog caps its size at 600 by 450 and raises Yes from its button click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Comm.Catchs;
using Draverio.Common.Dialogs;

namespace Draverio.Dialogs.Catchs
{
	/// <summary>
	/// PlcHardfaultDialog.xaml 的交互逻辑
	/// </summary>
	public partial class PlcHardfaultDialog : UserControl, IDialogWithMaxSize, IDialog
	{

		public static readonly DependencyProperty HardfaultListProperty
			= DependencyProperty.Register(
				nameof(HardfaultList), typeof(IList<IPlcCatchHardfault>), typeof(PlcHardfaultDialog),
				new PropertyMetadata(null, OnPropertyChanged_HardfaultList));

		internal static readonly DependencyProperty ListProperty
			= DependencyProperty.Register("List", typeof(IList), typeof(PlcHardfaultDialog),
					new PropertyMetadata(null, OnPropertyChanged_List));

		public PlcHardfaultDialog()
		{
			InitializeComponent();
		}

		public IList<IPlcCatchHardfault> HardfaultList
		{
			get
			{
				return (IList<IPlcCatchHardfault>)GetValue(HardfaultListProperty);
			}
			set
			{
				SetValue(HardfaultListProperty, value);
			}
		}

		private static void OnPropertyChanged_HardfaultList(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is PlcHardfaultDialog)
			{
				((PlcHardfaultDialog)d).OnHardfaultListChanged(e);
			}
		}

		/// <summary>
		/// Existing buttons are reused. Buttons are trimmed from or appended at the end until their
		/// count equals HardfaultList.Count, so 5 buttons and 3 records removes the last two. A
		/// null list leaves the buttons and List untouched. An empty list removes every button and
		/// keeps the previous List.
		/// </summary>
		protected virtual void OnHardfaultListChanged(DependencyPropertyChangedEventArgs e)
		{
			if (HardfaultList is null)
				return;

			while (WP_Select.Children.Count > HardfaultList.Count)
				WP_Select.Children.RemoveAt(WP_Select.Children.Count - 1);
			while (WP_Select.Children.Count < HardfaultList.Count)
				WP_Select.Children.Add(CreateSelectButton(WP_Select.Children.Count + 1));

			if (HardfaultList.Count == 0)
				return;

			((RadioButton)WP_Select.Children[0]).IsChecked = true;

			// List is set directly as well, because a reused first button that was already checked
			// raises no Checked event.
			List = new QListFace<IPlcCatchItem>(HardfaultList[0]);
		}

		internal IList List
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

		private static void OnPropertyChanged_List(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is PlcHardfaultDialog)
			{
				((PlcHardfaultDialog)d).OnListChanged(e);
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
				return App.LS["Dialog.PlcHardfault"];
			}
		}

		/// <summary>
		/// MaxWidth
		/// </summary>
		double IDialogWithMaxSize.MaxWidth
		{
			get
			{
				return 600;
			}
		}

		/// <summary>
		/// MaxHeight
		/// </summary>
		double IDialogWithMaxSize.MaxHeight
		{
			get
			{
				return 450;
			}
		}

		/// <summary>
		/// Each button is wired to OnHardfaultSelected, which finds its record by the button's
		/// position in WP_Select.
		/// </summary>
		protected RadioButton CreateSelectButton(int id)
		{
			var button = new RadioButton()
			{
				Content = $"Error {id}"
			};

			button.Checked += OnHardfaultSelected;
			button.IsThreeState = false;

			return button;
		}

		public event RoutedEventHandler Yes;
		public event RoutedEventHandler No;

		private void BN_Yes_Click(object sender, RoutedEventArgs e)
		{
			this.Yes?.Invoke(this, e);
		}

		private void OnHardfaultSelected(object sender, RoutedEventArgs e)
		{
			if (!(sender is RadioButton))
				return;

			var button = sender as RadioButton;
			// Position equals record index because buttons are only ever added or removed at the
			// end of the panel.
			int index = WP_Select.Children.IndexOf(button);

			if (HardfaultList is null)
				return;
			// A button past the end of HardfaultList leaves List unchanged.
			if (index >= HardfaultList.Count)
				return;

			List = new QListFace<IPlcCatchItem>(HardfaultList[index]);
		}

	}
}
