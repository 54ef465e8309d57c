/*
 * Backs a dialog that edits one bit alert held in Core. Assigning Core pushes its count into the
 * count box and its type into SelectedType, and replaces Items. The _cb_count_loading and
 * _selectedtype_loading flags keep those programmatic writes from flowing back into Core or
 * raising the type-change prompt. User edits to the count or type go straight to Core, and a type
 * change must be confirmed first. Apply validates Core and every item, then either adds Core to
 * the project's alerts or loads it into OldCore, in each case with a unique name.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Dialogs;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Properties;
using Draverio.Common.UDVs.Alerts;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.View.UDVs.Alerts.Dialogs
{
	/// <summary>
	/// UDVBitAlertDialog.xaml 的交互逻辑
	/// </summary>
	public partial class UDVBitAlertDialog : UserControl, IDialog
	{
		/// <summary>
		/// OldCore is the stored alert that Apply copies Core into when IsNew is false, and its
		/// change callback does nothing.
		/// </summary>
		public static readonly DependencyProperty OldCoreProperty = DependencyProperty.Register(
			nameof(OldCore),
			typeof(IUDVBitAlert),
			typeof(UDVBitAlertDialog),
			new PropertyMetadata(
				null,
				new PropertyChangedCallback(OnPropertyChanged_OldCore)));
		public IUDVBitAlert OldCore
		{
			get => (IUDVBitAlert)GetValue(OldCoreProperty);
			set => SetValue(OldCoreProperty, value);
		}
		private static void OnPropertyChanged_OldCore(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVBitAlertDialog)
				((UDVBitAlertDialog)d).OnOldCoreChanged(e);
		}
		protected void OnOldCoreChanged(DependencyPropertyChangedEventArgs e)
		{

		}

		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
			nameof(Core),
			typeof(IUDVBitAlert),
			typeof(UDVBitAlertDialog),
			new PropertyMetadata(
				null,
				new PropertyChangedCallback(OnPropertyChanged_Core)));
		public IUDVBitAlert Core
		{
			get => (IUDVBitAlert)GetValue(CoreProperty);
			set => SetValue(CoreProperty, value);
		}
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVBitAlertDialog)
				((UDVBitAlertDialog)d).OnCoreChanged(e);
		}
		/// <summary>
		/// Each programmatic write is wrapped in its loading flag so that CB_Count_SelectionChanged
		/// and OnSelectedTypeChanged return early instead of calling SetCount or prompting.
		/// </summary>
		protected void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			if (Core != null)
			{
				_cb_count_loading = true;
				// The combo box items are 0 through 511 in order, so index equals value: a Count
				// of 8 selects the item 8.
				CB_Count.SelectedIndex = Core.Count;
				_cb_count_loading = false;

				_selectedtype_loading = true;
				SelectedType = Core.Type;
				_selectedtype_loading = false;
				// Items is replaced on every Core change, so it never keeps entries from the
				// previous alert.
				Items = new QListFace<IUDVBitAlertItem>(Core);
			}
			else
			{
				_cb_count_loading = true;
				CB_Count.SelectedIndex = 0;
				_cb_count_loading = false;

				_selectedtype_loading = true;
				SelectedType = null;
				_selectedtype_loading = false;
				// With no Core, Items becomes a fresh empty list, the count shows 0 and both grids
				// collapse through the null SelectedType.
				Items = new List<IUDVBitAlertItem>();
			}
		}

		public static readonly DependencyProperty IsNewProperty = DependencyProperty.Register(
			nameof(IsNew),
			typeof(bool),
			typeof(UDVBitAlertDialog),
			new PropertyMetadata(
				false,
				new PropertyChangedCallback(OnPropertyChanged_IsNew)));
		public bool IsNew
		{
			get => (bool)GetValue(IsNewProperty);
			set => SetValue(IsNewProperty, value);
		}
		private static void OnPropertyChanged_IsNew(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVBitAlertDialog)
				((UDVBitAlertDialog)d).OnIsNewChanged(e);
		}
		protected void OnIsNewChanged(DependencyPropertyChangedEventArgs e)
		{

		}

		public static readonly DependencyProperty SelectedTypeProperty = DependencyProperty.Register(
			nameof(SelectedType),
			typeof(IUDVBitAlertType),
			typeof(UDVBitAlertDialog),
			new PropertyMetadata(
				null,
				new PropertyChangedCallback(OnPropertyChanged_SelectedType)));
		public IUDVBitAlertType SelectedType
		{
			get => (IUDVBitAlertType)GetValue(SelectedTypeProperty);
			set => SetValue(SelectedTypeProperty, value);
		}
		private static void OnPropertyChanged_SelectedType(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVBitAlertDialog)
				((UDVBitAlertDialog)d).OnSelectedTypeChanged(e);
		}
		/// <summary>
		/// Grid visibility is updated before the loading check, so it follows the type even during
		/// a load or a revert. SequentlyBit and SequentlyWordBit share one grid, and Word has its own.
		/// </summary>
		protected void OnSelectedTypeChanged(DependencyPropertyChangedEventArgs e)
		{
			DG_Bit.Visibility = (
				SelectedType?.E == Enum_UDVBitAlertType.SequentlyBit
				||
				SelectedType?.E == Enum_UDVBitAlertType.SequentlyWordBit ?
				Visibility.Visible :
				Visibility.Collapsed);
			DG_Word.Visibility = (SelectedType?.E == Enum_UDVBitAlertType.Word ? Visibility.Visible : Visibility.Collapsed);
			
			// A type set by a load or a revert stops here, after the grids were updated, so only
			// user changes reach the prompt.
			if (_selectedtype_loading)
				return;
			if (Core == null)
				return;

			// Only a Yes answer writes the type into Core.
			if (App.MW.ShowYesNo("更改类型将会删除现有定义！是否继续？") == Enum_MessageBoxResult.Yes)
			{
				Core.Type = SelectedType;
			}
			else
			{
				_selectedtype_loading = true;
				// Reverting re-enters this method, and with the flag set it only restores the
				// grids for the old type before returning.
				SelectedType = e.OldValue as IUDVBitAlertType;
				_selectedtype_loading = false;
			}
		}

		/// <summary>
		/// The List in the metadata is one instance, so every dialog shares it until Items is
		/// assigned.
		/// </summary>
		public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(
			nameof(Items),
			typeof(IList<IUDVBitAlertItem>),
			typeof(UDVBitAlertDialog),
			new PropertyMetadata(
				new List<IUDVBitAlertItem>(),
				new PropertyChangedCallback(OnPropertyChanged_Items)));
		public IList<IUDVBitAlertItem> Items
		{
			get => (IList<IUDVBitAlertItem>)GetValue(ItemsProperty);
			set => SetValue(ItemsProperty, value);
		}
		private static void OnPropertyChanged_Items(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVBitAlertDialog)
				((UDVBitAlertDialog)d).OnItemsChanged(e);
		}
		protected void OnItemsChanged(DependencyPropertyChangedEventArgs e)
		{

		}

		/// <summary>
		/// The title is looked up in App.LS on each read.
		/// </summary>
		public object Title => App.LS["UDV.Dialogs.Alert.Bit"];

		/// <summary>
		/// 当前是否正在加载计数框。
		/// </summary>
		private bool _cb_count_loading = false;

		/// <summary>
		/// 当前是否正在加载类型。
		/// </summary>
		private bool _selectedtype_loading = false;

		/// <summary>
		/// 公开构造函数。
		/// </summary>
		public UDVBitAlertDialog()
		{
			InitializeComponent();

			CB_Count_Initialize();
		}

		/// <summary>
		/// 初始化计数框。
		/// </summary>
		private void CB_Count_Initialize()
		{
			List<int> _list = new List<int>();
			// There are 512 entries, 0 through 511, so a list index is also the count it stands
			// for.
			for (int i = 0; i < 512; i++)
				_list.Add(i);
			CB_Count.ItemsSource = _list;
		}

		/// <summary>
		/// 应用更改。
		/// </summary>
		/// <returns>应用是否成功。</returns>
		public bool Apply()
		{
			try
			{
				// Checks run in order and the first failure throws, so only one message is shown
				// even if several things are wrong.
				var _project = App.MC.UDV;
				if (_project == null)
					throw new Exception("未加载UDV工程。");
				if (Core == null)
					throw new Exception("未加载数据核。");
				if (string.IsNullOrEmpty(Core.Name))
					throw new Exception(Draverio.Common.Properties.Resources.Message_NameEmpty);
				// The alert's getter must be an IUDVPlcValue with a non-null Store, or the alert
				// is rejected.
				if (!(Core.Getter is Draverio.Common.UDVs.Objects.IUDVPlcValue))
					throw new Exception(Draverio.Common.Properties.Resources.Message_UDVGetterUnsupportedTrigger);
				if (((Draverio.Common.UDVs.Objects.IUDVPlcValue)Core.Getter).Store == null)
					throw new Exception(Draverio.Common.Properties.Resources.Message_UDVGetterInvalidAddress);
				for (int i = 0; i < Core.Count; i++)
				{
					// The type tests are separate ifs, so an item that is both a bit item and a
					// word item gets both sets of checks.
					if (Core[i] is IUDVBitAlertBitItem)
					{
						var _item = Core[i] as IUDVBitAlertBitItem;
						if (!(_item.UDVGetter is Draverio.Common.UDVs.Objects.IUDVPlcValue))
							throw new Exception(Draverio.Common.Properties.Resources.Message_UDVGetterUnsupportedTrigger);
						if (((Draverio.Common.UDVs.Objects.IUDVPlcValue)_item.UDVGetter).Store == null)
							throw new Exception(Draverio.Common.Properties.Resources.Message_UDVGetterInvalidAddress);
					}
					if (Core[i] is IUDVBitAlertWordItem)
					{
						var _item = Core[i] as IUDVBitAlertWordItem;
						if (!(_item.UDVGetter is Draverio.Common.UDVs.Objects.IUDVPlcValue))
							throw new Exception(Draverio.Common.Properties.Resources.Message_UDVGetterUnsupportedTrigger);
						if (((Draverio.Common.UDVs.Objects.IUDVPlcValue)_item.UDVGetter).Store == null)
							throw new Exception(Draverio.Common.Properties.Resources.Message_UDVGetterInvalidAddress);
						// Word items also need a compare value that meets the same rule as the
						// getter.
						if (!(_item.UDVCompare is Draverio.Common.UDVs.Objects.IUDVPlcValue))
							throw new Exception(Draverio.Common.Properties.Resources.Message_UDVCompareUnsupportedTrigger);
						if (((Draverio.Common.UDVs.Objects.IUDVPlcValue)_item.UDVCompare).Store == null)
							throw new Exception(Draverio.Common.Properties.Resources.Message_UDVCompareInvalidAddress);
					}
				}
				if (IsNew)
				{
					// The name is made unique before Add, and Core is passed along with it to
					// GetUniqueName.
					Core.Name = _project.Alerts.GetUniqueName(
						Core.Name,
						_alert => _alert.Name,
						Core);
					_project.Alerts.Add(Core);
				}
				else if (OldCore != null)
				{
					// Load runs first, so the name made unique is the one OldCore holds after
					// taking Core's data.
					OldCore.Load(Core);
					OldCore.Name = _project.Alerts.GetUniqueName(
						OldCore.Name,
						_alert => _alert.Name,
						OldCore);
				}
			}
			catch (Exception ex)
			{
				// Every failure, including the project and Core checks above, becomes a message
				// box and a false result, and nothing is added or loaded.
				App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
				return false;
			}
			// When IsNew is false and OldCore is null, validation alone decides the result and
			// nothing is stored.
			return true;
		}

		public event RoutedEventHandler Yes;
		public event RoutedEventHandler No;

		private void CB_Count_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (_cb_count_loading)
				return;
			if (Core == null)
				return;
			// SelectedIndex is -1 when nothing is selected, which has no count to apply.
			if (CB_Count.SelectedIndex < 0)
				return;

			// The count is written straight into Core as soon as it is picked, not deferred to
			// Apply.
			Core.SetCount(CB_Count.SelectedIndex);
		}

		private void BN_Yes_Click(object sender, RoutedEventArgs e)
		{
			// Both buttons only raise their events, and neither one calls Apply.
			Yes?.Invoke(this, e);
		}

		private void BN_No_Click(object sender, RoutedEventArgs e)
		{
			No?.Invoke(this, e);
		}
	}
}
