/*
 * A WPF panel for buttons flagged neither WordTrigger nor BitTrigger. It edits only the button's
 * action, through the UI_Action editor. Assigning Core saves the old matching button's action,
 * then loads the new matching button's action and shows the panel.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
	/// <summary>
	/// UDVButtonSetting.xaml 的交互逻辑
	/// </summary>
	public partial class UDVButtonSetting : UserControl
	{
		public UDVButtonSetting()
		{
			InitializeComponent();
		}

		public IUDVObject Core
		{
			get { return (IUDVObject)GetValue(CoreProperty); }
			set { SetValue(CoreProperty, value); }
		}
		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
			"Core",
			typeof(IUDVObject),
			typeof(UDVButtonSetting),
			new PropertyMetadata(null, OnPropertyChanged_Core)
			);
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVButtonSetting) (d as UDVButtonSetting).OnCoreChanged(e);
		}
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			// This panel only handles buttons that are neither word nor bit triggers; those go to
			// the word and bit trigger panels.
			if (e.OldValue is IUDVButton &&
				((e.OldValue as IUDVButton).Flags & Enum_UDVFlag.WordTrigger) == 0 &&
				((e.OldValue as IUDVButton).Flags & Enum_UDVFlag.BitTrigger) == 0)
			{
				SaveCore((IUDVButton)e.OldValue);
				Visibility = Visibility.Collapsed;
			}
			if (e.NewValue is IUDVButton && 
				((e.NewValue as IUDVButton).Flags & Enum_UDVFlag.WordTrigger) == 0 &&
				((e.NewValue as IUDVButton).Flags & Enum_UDVFlag.BitTrigger) == 0)
			{
				LoadCore();
				Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// With no argument, the current Core is saved; the button's action is replaced with
		/// whatever the editor returns.
		/// </summary>
		public void SaveCore(IUDVButton btn = null)
		{
			if (btn == null) btn = Core as IUDVButton;
			if (btn == null) return;

			btn.Action = UI_Action.GetAction();
		}
		/// <summary>
		/// Buttons outside the flag filter still load here if this is called directly;
		/// OnCoreChanged only calls it for matching buttons.
		/// </summary>
		public void LoadCore()
		{
			if (!(Core is IUDVButton)) return;
			IUDVButton btn = (IUDVButton)Core;

			UI_Action.SetAction(btn.Action);
		}
	}
}
