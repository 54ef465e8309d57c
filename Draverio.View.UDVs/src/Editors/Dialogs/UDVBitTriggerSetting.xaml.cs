/*
 * A WPF panel that edits a designer button flagged BitTrigger. It turns the button's action into
 * one of four operations shown as radio buttons, a PLC address to write and an optional PLC
 * address to monitor, and writes them back into the button. Assigning Core first saves the
 * previous flagged button through SaveCore and collapses the panel. LoadCore then fills Operation,
 * WritePlcValue, ReadPlcValue, IsMonitor and IsMonitorSame from the new button. While
 * IsMonitorSame is true, the read address text follows the write address text. Hiding the panel at
 * any other time saves the current Core.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.UDVs.Editors.Dialogs
{
	/// <summary>
	/// UDVBitTriggerSetting.xaml 的交互逻辑
	/// </summary>
	public partial class UDVBitTriggerSetting : UserControl
	{
		public UDVBitTriggerSetting()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Set only while a Core switch collapses the panel, so OnPropertyChanged skips its
		/// save-on-hide; at that moment Core already holds the new button, and saving would write
		/// the old button's settings into it.
		/// </summary>
		private bool _isSwitchingCore;

		public Enum_UDVBitTriggerOperation Operation
		{
			get { return (Enum_UDVBitTriggerOperation)GetValue(OperationProperty); }
			set { SetValue(OperationProperty, value); }
		}
		public static readonly DependencyProperty OperationProperty = DependencyProperty.Register(
			"Operation",
			typeof(Enum_UDVBitTriggerOperation),
			typeof(UDVBitTriggerSetting),
			new PropertyMetadata(Enum_UDVBitTriggerOperation.None, OnPropertyChanged_Operation)
			);
		private static void OnPropertyChanged_Operation(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVBitTriggerSetting) (d as UDVBitTriggerSetting).OnOperationChanged(e);
		}
		/// <summary>
		/// At most one radio button ends up checked, and None clears all four; the Checked handlers
		/// assign the same value back, which does not raise this callback again.
		/// </summary>
		protected virtual void OnOperationChanged(DependencyPropertyChangedEventArgs e)
		{
			RB_0.IsChecked = Operation == Enum_UDVBitTriggerOperation.Set;
			RB_1.IsChecked = Operation == Enum_UDVBitTriggerOperation.Reset;
			RB_2.IsChecked = Operation == Enum_UDVBitTriggerOperation.Jog;
			RB_3.IsChecked = Operation == Enum_UDVBitTriggerOperation.Alternative;
		}

		public IUDVObject Core
		{
			get { return (IUDVObject)GetValue(CoreProperty); }
			set { SetValue(CoreProperty, value); }
		}
		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
			"Core",
			typeof(IUDVObject),
			typeof(UDVBitTriggerSetting),
			new PropertyMetadata(null, OnPropertyChanged_Core)
			);
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVBitTriggerSetting) (d as UDVBitTriggerSetting).OnCoreChanged(e);
		}
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			// Saving the old button before loading the new one keeps edits made here from being
			// lost when the designer switches selection; only buttons flagged BitTrigger are edited
			// by this panel.
			if (e.OldValue is IUDVButton
				&& ((e.OldValue as IUDVButton).Flags & Enum_UDVFlag.BitTrigger) != 0)
			{
				SaveCore(e.OldValue as IUDVButton);
				// The finally block clears the flag even if collapsing throws, so a later hide
				// still saves.
				_isSwitchingCore = true;
				try
				{
					Visibility = Visibility.Collapsed;
				}
				finally
				{
					_isSwitchingCore = false;
				}
			}
			// A button without the flag leaves the visibility as the branch above set it.
			if (e.NewValue is IUDVButton
				&& ((e.NewValue as IUDVButton).Flags & Enum_UDVFlag.BitTrigger) != 0)
			{
				LoadCore();
				Visibility = Visibility.Visible;
			}
		}

		public ILadVal ReadPlcValue
		{
			get { return (ILadVal)GetValue(ReadPlcValueProperty); }
			set { SetValue(ReadPlcValueProperty, value); }
		}
		public static readonly DependencyProperty ReadPlcValueProperty = DependencyProperty.Register(
			"ReadPlcValue",
			typeof(ILadVal),
			typeof(UDVBitTriggerSetting),
			new PropertyMetadata(null, OnPropertyChanged_ReadPlcValue)
			);
		private static void OnPropertyChanged_ReadPlcValue(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVBitTriggerSetting) (d as UDVBitTriggerSetting).OnReadPlcValueChanged(e);
		}
		/// <summary>
		/// This copies text into the ILadVal object; it does not replace the ReadPlcValue property.
		/// </summary>
		protected virtual void OnReadPlcValueChanged(DependencyPropertyChangedEventArgs e)
		{
			if (IsMonitorSame && WritePlcValue != null && ReadPlcValue != null)
			{
				ReadPlcValue.Text = WritePlcValue.Text;
			}
		}

		public ILadVal WritePlcValue
		{
			get { return (ILadVal)GetValue(WritePlcValueProperty); }
			set { SetValue(WritePlcValueProperty, value); }
		}
		public static readonly DependencyProperty WritePlcValueProperty = DependencyProperty.Register(
			"WritePlcValue",
			typeof(ILadVal),
			typeof(UDVBitTriggerSetting),
			new PropertyMetadata(null, OnPropertyChanged_WritePlcValue)
			);
		private static void OnPropertyChanged_WritePlcValue(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVBitTriggerSetting) (d as UDVBitTriggerSetting).OnWritePlcValueChanged(e);
		}
		/// <summary>
		/// The Text subscription moves from the old write value to the new one, so only the current
		/// write address drives the sync in OnWritePlcValuePropertyChanged.
		/// </summary>
		protected virtual void OnWritePlcValueChanged(DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue is ILadVal) (e.OldValue as ILadVal).PropertyChanged -= OnWritePlcValuePropertyChanged;
			if (e.NewValue is ILadVal) (e.NewValue as ILadVal).PropertyChanged += OnWritePlcValuePropertyChanged;
			if (IsMonitorSame && WritePlcValue != null && ReadPlcValue != null)
			{
				ReadPlcValue.Text = WritePlcValue.Text;
			}
		}

		public bool IsMonitor
		{
			get { return (bool)GetValue(IsMonitorProperty); }
			set { SetValue(IsMonitorProperty, value); }
		}
		public static readonly DependencyProperty IsMonitorProperty = DependencyProperty.Register(
			"IsMonitor",
			typeof(bool),
			typeof(UDVBitTriggerSetting),
			new PropertyMetadata(false, OnPropertyChanged_IsMonitor)
			);
		private static void OnPropertyChanged_IsMonitor(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVBitTriggerSetting) (d as UDVBitTriggerSetting).OnIsMonitorChanged(e);
		}
		protected virtual void OnIsMonitorChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		public bool IsMonitorSame
		{
			get { return (bool)GetValue(IsMonitorSameProperty); }
			set { SetValue(IsMonitorSameProperty, value); }
		}
		public static readonly DependencyProperty IsMonitorSameProperty = DependencyProperty.Register(
			"IsMonitorSame",
			typeof(bool),
			typeof(UDVBitTriggerSetting),
			new PropertyMetadata(false, OnPropertyChanged_IsMonitorSame)
			);
		private static void OnPropertyChanged_IsMonitorSame(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVBitTriggerSetting) (d as UDVBitTriggerSetting).OnIsMonitorSameChanged(e);
		}
		protected virtual void OnIsMonitorSameChanged(DependencyPropertyChangedEventArgs e)
		{
			if (IsMonitorSame && WritePlcValue != null && ReadPlcValue != null)
			{
				ReadPlcValue.Text = WritePlcValue.Text;
			}
		}

		/// <summary>
		/// The operation comes from the action's type and mode, for example an IUDVSetValueSp in
		/// PressOnReleaseOff gives Jog, and an IUDVSetValue&lt;bool&gt; whose Getter holds false
		/// gives Reset; any other action gives None.
		/// </summary>
		public void LoadCore()
		{
			if (!(Core is IUDVButton)) return;
			IUDVButton btn = (IUDVButton)Core;
			IUDVTriggersGroup group = btn.Content as IUDVTriggersGroup;

			if (btn.Action is IUDVSetValueSp)
			{
				IUDVSetValueSp action = (IUDVSetValueSp)btn.Action;
				if (action.E == Enum_UDVSetValueSp.PressOnReleaseOff)
				{
					Operation = Enum_UDVBitTriggerOperation.Jog;
				}
				else if (action.E == Enum_UDVSetValueSp.Alternative)
				{
					Operation = Enum_UDVBitTriggerOperation.Alternative;
				}
				else
				{
					Operation = Enum_UDVBitTriggerOperation.None;
				}
			}
			else if (btn.Action is IUDVSetValue<bool>)
			{
				if (((IUDVSetValue<bool>)btn.Action).Getter.Value)
				{
					Operation = Enum_UDVBitTriggerOperation.Set;
				}
				else
				{
					Operation = Enum_UDVBitTriggerOperation.Reset;
				}
			}
			else
			{
				Operation = Enum_UDVBitTriggerOperation.None;
			}
			// The write address is the PLC value behind the action's Setter, and the read address
			// is the condition of the first trigger in the content group; either is null when that
			// shape is absent.
			WritePlcValue = ((btn.Action as IUDVSetValue)?.Setter as IUDVPlcValue)?.PlcValue;
			ReadPlcValue = (group?[0]?.Condition as IUDVPlcValue)?.PlcValue;
			// Monitoring counts as on only when a read address was found; the addresses are "same"
			// when both exist and their texts are equal.
			IsMonitor = ReadPlcValue != null;
			IsMonitorSame = ReadPlcValue != null && WritePlcValue != null && ReadPlcValue.Text.Equals(WritePlcValue.Text);

			// Blank bool PLC values are filled in after the flags are computed, so both properties
			// end up non-null without changing IsMonitor or IsMonitorSame.
			if (WritePlcValue == null)
			{
				WritePlcValue = new UDVPlcValue<bool>().PlcValue;
			}
			if (ReadPlcValue == null)
			{
				ReadPlcValue = new UDVPlcValue<bool>().PlcValue;
			}
		}
		/// <summary>
		/// Writes the panel state into btn. For None, both he and state stay null and the action is
		/// left untouched. Otherwise the existing action is reused if it has the needed concrete
		/// type, and is replaced if not.
		/// </summary>
		public void SaveCore(IUDVButton btn)
		{
			if (btn == null) return;
			Enum_UDVSetValueSp? he = null;
			bool? state = null;

			switch (Operation)
			{
				case Enum_UDVBitTriggerOperation.Jog:
					he = Enum_UDVSetValueSp.PressOnReleaseOff;
					break;
				case Enum_UDVBitTriggerOperation.Alternative:
					he = Enum_UDVSetValueSp.Alternative;
					break;
				case Enum_UDVBitTriggerOperation.Set:
					state = true;
					break;
				case Enum_UDVBitTriggerOperation.Reset:
					state = false;
					break;
				default:
					break;
			}
			if (he != null)
			{
				UDVSetValueSp<bool> action = btn.Action as UDVSetValueSp<bool>;
				// A fresh PLC value is built and takes the write address text, so the button does
				// not share the object edited in this panel.
				UDVPlcValue<bool> plcV = new UDVPlcValue<bool>();
				if (action == null)
				{
					action = new UDVSetValueSp<bool>();
					btn.Action = action;
				}
				if (WritePlcValue != null)
				{
					plcV.PlcValue.Text = WritePlcValue.Text;
				}
				// Jog and Alternative read and write the same PLC address.
				action.Getter = plcV;
				action.Setter = plcV;
				action.E = he.Value;
			}
			else if (state != null)
			{
				UDVSetValue<bool> action = btn.Action as UDVSetValue<bool>;
				UDVPlcValue<bool> plcV = new UDVPlcValue<bool>();
				UDVValue<bool> stateV = new UDVValue<bool>() { Value = state.Value };
				if (action == null)
				{
					action = new UDVSetValue<bool>();
					btn.Action = action;
				}
				if (WritePlcValue != null)
				{
					plcV.PlcValue.Text = WritePlcValue.Text;
				}
				// For Set and Reset, the Getter is a constant, so Set writes true and Reset writes
				// false to the address in the Setter.
				action.Getter = stateV;
				action.Setter = plcV;
			}

			// Monitoring puts two triggers into the content: the first has the read address as its
			// condition, and the second has a constant true condition. The first two styles get
			// the same pair of conditions.
			if (IsMonitor)
			{
				UDVPlcValue<bool> plcV = new UDVPlcValue<bool>();
				UDVTriggersGroup group = btn.Content as UDVTriggersGroup;
				UDVTrigger trigger1 = group?[0] as UDVTrigger;
				UDVTrigger trigger2 = group?[1] as UDVTrigger;
				UDVStyleSelector styles = btn.Styles as UDVStyleSelector;

				// When the content is not already a trigger group, it is replaced by a new group
				// with ON and OFF texts, and the earlier content is dropped.
				if (group == null)
				{
					UDVText udv1 = UDVText.CreateWithText("ON"), udv2 = UDVText.CreateWithText("OFF");
					group = new UDVTriggersGroup()
					{
						SizeToContent = true,
						Background = Brushes.Transparent,
						VerticalAlignment = VerticalAlignment.Center,
						HorizontalAlignment = HorizontalAlignment.Center,
					};
					trigger1 = new UDVTrigger() { Value = udv1, Name = "当前值 ON" };
					trigger2 = new UDVTrigger() { Value = udv2, Name = "当前值 OFF" };
					group.Add(trigger1);
					group.Add(trigger2);
					btn.Content = group;
				}
				// As with the write address, a fresh PLC value takes a copy of the read address
				// text.
				if (ReadPlcValue != null)
				{
					plcV.PlcValue.Text = ReadPlcValue.Text;
				}
				if (trigger1 != null)
				{
					trigger1.Condition = plcV;
				}
				if (trigger2 != null)
				{
					trigger2.Condition = new UDVValue<bool>() { Value = true };
				}

				if (styles != null)
				{
					// Missing styles are padded up to two, copying the button's own background and
					// foreground.
					while (styles.Styles.Count < 2)
					{
						UDVStyle style = new UDVStyle();
						style.Background = btn.Background;
						style.Foreground = btn.Foreground;
						styles.Add(style);
					}
					styles[0].Name = trigger1.Name;
					styles[0].Condition = plcV;
					styles[1].Name = trigger2.Name;
					styles[1].Condition = new UDVValue<bool>() { Value = true };
				}
			}
			else
			{
				// Without monitoring, the group is unwrapped: the first trigger's value becomes
				// the plain content, or a default text if it has none.
				UDVTriggersGroup group = btn.Content as UDVTriggersGroup;
				if (group != null)
				{
					IUDVObject obj = group[0]?.Value;
					if (obj == null)
					{
						obj = UDVText.CreateWithText("位按钮");
					}
					group.Clear();
					btn.Content = obj;
				}
			}
		}

		/// <summary>
		/// Hiding the panel for any reason other than a Core switch stores the edits into the
		/// current button.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			if (e.Property == IsVisibleProperty && (bool)e.OldValue && !(bool)e.NewValue && !_isSwitchingCore)
			{
				SaveCore(Core as IUDVButton);
			}
		}

		private void RB_0_Checked(object sender, RoutedEventArgs e)
		{
			Operation = Enum_UDVBitTriggerOperation.Set;
		}

		private void RB_1_Checked(object sender, RoutedEventArgs e)
		{
			Operation = Enum_UDVBitTriggerOperation.Reset;
		}

		private void RB_2_Checked(object sender, RoutedEventArgs e)
		{
			Operation = Enum_UDVBitTriggerOperation.Jog;
		}

		private void RB_3_Checked(object sender, RoutedEventArgs e)
		{
			Operation = Enum_UDVBitTriggerOperation.Alternative;
		}

		/// <summary>
		/// Dispatcher.Invoke runs the sync on the panel's UI thread and waits for it, whichever
		/// thread raised the Text change.
		/// </summary>
		private void OnWritePlcValuePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals("Text"))
			{
				Dispatcher.Invoke(() =>
				{
					if (IsMonitorSame && WritePlcValue != null && ReadPlcValue != null)
					{
						ReadPlcValue.Text = WritePlcValue.Text;
					}
				});
			}
		}
	}
}
