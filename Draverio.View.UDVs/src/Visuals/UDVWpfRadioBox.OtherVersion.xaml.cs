/*
 * Shows an IUDVRadioBox model as a WPF RadioButton and keeps both sides in step. Assigning Core
 * unhooks the previous model and its Value object, then subscribes to the new model and its Value
 * object. It then builds the content through root.GetOrCreate and refreshes the background,
 * template and checked state. Model changes flow in through the event handlers, and user clicks
 * flow out through OnChecked and OnUnchecked. The does_update_check flag keeps a model-driven
 * update from being written back.
 */
using System;

using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

using Draverio.Common.UDVs.Objects;

namespace Draverio.View.UDVs.Visuals
{
	public partial class UDVWpfRadioBox : RadioButton
	{
		private UDVWpfRoot root;
		private ControlTemplate default_template;
		/// <summary>
		/// Set only while UpdateChecked assigns IsChecked, so the OnChecked and OnUnchecked
		/// overrides can tell a model update from a user click.
		/// </summary>
		private bool does_update_check;
		public UDVWpfRadioBox(UDVWpfRoot _root)
		{
			root = _root;
			InitializeComponent();
			// Captured right after InitializeComponent, before any model template is applied, so
			// UpdateTemplate can fall back to it when Core has no template.
			default_template = Template;
			BindingOperations.SetBinding(this, IsEnabledProperty, new Binding("IsEnabled")
			{
				Source = root,
				Mode = BindingMode.OneWay
			});
			// The source is the control itself with the path Core.Style, so the style follows
			// whichever model is currently assigned to Core.
			BindingOperations.SetBinding(this, StyleProperty, new Binding("Core.Style")
			{
				Source = this,
				Mode = BindingMode.OneWay
			});
		}
		public void Dispose()
		{
			Core = null;
			root = null;
		}
		public static readonly DependencyProperty CoreProperty =
			DependencyProperty.Register(
				"Core",
				typeof(IUDVRadioBox),
				typeof(UDVWpfRadioBox),
				new PropertyMetadata(
					null,
					OnPropertyChanged_Core
				)
			);
		public IUDVRadioBox Core
		{
			get
			{
				return (IUDVRadioBox)GetValue(CoreProperty);
			}
			set
			{
				SetValue(CoreProperty, value);
			}
		}
		private static void OnPropertyChanged_Core(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e
		)
		{
			if (d is UDVWpfRadioBox item)
				item.OnCoreChanged(e);
		}
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			// Handlers on the old model and its Value are removed before the new ones are
			// attached, so a replaced model no longer drives this control.
			if (e.OldValue is IUDVRadioBox old)
			{
				old.PropertyChanging -= OnCorePropertyChanging;
				old.PropertyChanged -= OnCorePropertyChanged;
				if (old.Value != null)
					old.Value.PropertyChanged -= OnCoreValuePropertyChanged;
				Content = null;
			}
			if (e.NewValue is IUDVRadioBox nw)
			{
				nw.PropertyChanging += OnCorePropertyChanging;
				nw.PropertyChanged += OnCorePropertyChanged;
				if (nw.Value != null)
					nw.Value.PropertyChanged += OnCoreValuePropertyChanged;
				if (nw.Content != null)
					Content = root.GetOrCreate(nw.Content);
			}
			UpdateVisual();
			UpdateTemplate();
			UpdateChecked();
		}
		public void UpdateVisual()
		{
			Background = Core?.Background ?? Brushes.Transparent;
		}
		public void UpdateChecked()
		{
			// With no model or no Value object, the current IsChecked is left unchanged.
			if (Core == null)
				return;
			if (Core.Value == null)
				return;
			does_update_check = true;
			IsChecked = Core.Value.Value;
			does_update_check = false;
		}
		public void UpdateTemplate()
		{
			Template = Core?.Template?.Template ?? default_template;
		}
		private void OnCorePropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			if (!(sender is IUDVCheckBox item))
				return;
			switch (e.PropertyName)
			{
				case nameof(Core.Content):
					Content = null;
					return;
				// The Value object is unhooked before it is replaced; OnCorePropertyChanged then
				// hooks the new one and refreshes IsChecked.
				case nameof(IUDVCheckBox.Value):
					if (item.Value != null)
						item.Value.PropertyChanged -= OnCoreValuePropertyChanged;
					break;
			}
		}
		private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!(sender is IUDVCheckBox item))
				return;
			switch (e.PropertyName)
			{
				case nameof(Core.Content):
					{
						if (item.Content == null)
							break;
						Content = root.GetOrCreate(item.Content);
					}
					return;
				case nameof(IUDVCheckBox.Value):
					{
						if (item.Value == null)
							break;
						item.Value.PropertyChanged += OnCoreValuePropertyChanged;
						UpdateChecked();
					}
					return;
				case nameof(IUDVCheckBox.Template):
					UpdateTemplate();
					break;
			}
		}
		private void OnCoreValuePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Dispatcher.Invoke runs UpdateChecked on this control's thread and waits for it, so
			// the Value object can raise its event from another thread.
			Dispatcher.Invoke((Action)UpdateChecked);
		}
		protected override void OnChecked(RoutedEventArgs e)
		{
			base.OnChecked(e);
			// Writes the user's check back to Core.Value, unless the change came from
			// UpdateChecked or there is no model or Value to write to.
			if (does_update_check)
				return;
			if (Core == null)
				return;
			if (Core.Value == null)
				return;
			Core.Value.Value = true;
		}
		protected override void OnUnchecked(RoutedEventArgs e)
		{
			base.OnUnchecked(e);
			if (does_update_check)
				return;
			if (Core == null)
				return;
			if (Core.Value == null)
				return;
			Core.Value.Value = false;
		}
	}
}
