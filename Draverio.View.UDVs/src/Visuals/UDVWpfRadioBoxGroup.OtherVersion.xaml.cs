/*
 * Renders an IUDVRadioBoxGroup model as a StackPanel of MRadioBox children, one for each model
 * item. Setting Core moves the event subscriptions to the new model and calls Reset. Reset grows
 * or shrinks Children to Core.Count, sets the panel orientation, gives each child its item as
 * DataContext, and then refreshes checks and templates. Collection and orientation changes rebuild
 * through Reset, while selection changes only re-read the checks. A user check is mapped back to a
 * model index and passed to Core.Select.
 */
using System;
using System.Linq;

using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections.Specialized;

using Draverio.Common.UI;
using Draverio.Common.Collection;
using Draverio.Common.UDVs.Objects;

namespace Draverio.View.UDVs.Visuals
{
	public partial class UDVWpfRadioBoxGroup : StackPanel, IDisposable
	{
		private UDVWpfRoot root;
		/// <summary>
		/// Taken from the first MRadioBox ever created, before any model template is set, and used
		/// whenever Core has no template.
		/// </summary>
		private ControlTemplate radiodefaulttemplate;
		public UDVWpfRadioBoxGroup(UDVWpfRoot _root)
		{
			root = _root;
			InitializeComponent();
			BindingOperations.SetBinding(this, IsEnabledProperty, new Binding("IsEnabled")
			{
				Source = root,
				Mode = BindingMode.OneWay
			});
		}
		public void Dispose()
		{
			Core = null;
			root = null;
			BindingOperations.ClearAllBindings(this);
		}
		public static readonly DependencyProperty CoreProperty =
			DependencyProperty.Register(
				"Core",
				typeof(IUDVRadioBoxGroup),
				typeof(UDVWpfRadioBoxGroup),
				new PropertyMetadata(
					null,
					OnPropertyChanged_Core
				)
			);
		public IUDVRadioBoxGroup Core
		{
			get
			{
				return (IUDVRadioBoxGroup)GetValue(CoreProperty);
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
			if (d is UDVWpfRadioBoxGroup item)
				item.OnCoreChanged(e);
		}
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue is IUDVRadioBoxGroup old)
			{
				old.PropertyChanging -= OnCorePropertyChanging;
				old.PropertyChanged -= OnCorePropertyChanged;
				old.CollectionChanged -= OnCoreCollectionChanged;
				old.SelectionChanged -= OnCoreSelectionChanged;
			}
			if (e.NewValue is IUDVRadioBoxGroup nw)
			{
				nw.PropertyChanging += OnCorePropertyChanging;
				nw.PropertyChanged += OnCorePropertyChanged;
				nw.CollectionChanged += OnCoreCollectionChanged;
				nw.SelectionChanged += OnCoreSelectionChanged;
			}
			Reset();
		}
		protected void Reset()
		{
			// With no model, every child is detached from its handler, bindings and item, and the
			// panel is emptied.
			if (Core == null)
			{
				foreach (MRadioBox i in Children)
				{
					BindingOperations.ClearAllBindings(i);
					i.Checked -= OnRadioButtonChecked;
					i.DataContext = null;
				}
				Children.Clear();
				return;
			}
			// Existing children are reused: only the difference in count is created, or removed
			// from the end.
			while (Children.Count < Core.Count)
			{
				MRadioBox item = new MRadioBox();
				// These bindings have no Source, so they resolve against the DataContext assigned
				// further down, which is the model item for this position.
				BindingOperations.SetBinding(item, ContentProperty, new Binding("Text")
				{
					Mode = BindingMode.OneWay
				});
				BindingOperations.SetBinding(item, MarginProperty, new Binding("Selector.ItemLayout.Margin")
				{
					Mode = BindingMode.OneWay
				});
				BindingOperations.SetBinding(item, HorizontalAlignmentProperty, new Binding("Selector.ItemLayout.HorizontalAlignment")
				{
					Mode = BindingMode.OneWay
				});
				BindingOperations.SetBinding(item, VerticalAlignmentProperty, new Binding("Selector.ItemLayout.VerticalAlignment")
				{
					Mode = BindingMode.OneWay
				});
				BindingOperations.SetBinding(item, StyleProperty, new Binding("Selector.Style")
				{
					Mode = BindingMode.OneWay
				});
				if(radiodefaulttemplate==null)
					radiodefaulttemplate = item.Template;
				item.Checked += OnRadioButtonChecked;
				Children.Add(item);
			}
			while (Children.Count > Core.Count)
			{
				MRadioBox item = Children[Children.Count - 1] as MRadioBox;
				BindingOperations.ClearAllBindings(item);
				item.Checked -= OnRadioButtonChecked;
				item.DataContext = null;
				Children.RemoveAt(Children.Count - 1);
			}
			// The two left/right orders give a horizontal panel, and every other value gives a
			// vertical one.
			switch(Core.Orientation)
			{
				case Enum_UDVRadioBoxGroupOrientation.LeftToRight:
				case Enum_UDVRadioBoxGroupOrientation.RightToLeft:
					Orientation = Orientation.Horizontal;
					break;
				default:
					Orientation = Orientation.Vertical;
					break;
			}
			switch (Core.Orientation)
			{
				case Enum_UDVRadioBoxGroupOrientation.UpToDown:
				case Enum_UDVRadioBoxGroupOrientation.LeftToRight:
					for (int i = 0; i < Core.Count; ++i)
					{
						var add = Core[i];
						var config = Children[i] as MRadioBox;
						config.DataContext = add;
					}
					break;
				// For reversed orders the child positions are mirrored. With Count 3 and
				// RightToLeft, Core[2] goes to child 0, Core[1] to child 1 and Core[0] to child 2.
				default:
					for (int i = Core.Count - 1; i >= 0; --i)
					{
						var add = Core[i];
						var config = Children[Core.Count - i - 1] as MRadioBox;
						config.DataContext = add;
					}
					break;
			}
			UpdateSelection();
			UpdateTemplate();
		}
		public void UpdateSelection()
		{
			foreach (MRadioBox item in Children)
			{
				IUDVSelectorItem context = item.DataContext as IUDVSelectorItem;
				// A child whose DataContext is not an IUDVSelectorItem is shown unchecked.
				item.IsChecked = context?.Assert() ?? false;
			}
		}
		public void UpdateTemplate()
		{
			foreach (MRadioBox item in Children)
				item.Template = Core?.Template?.Template ?? radiodefaulttemplate;
		}
		private void OnCorePropertyChanging(object sender, PropertyChangingEventArgs e)
		{
		}
		private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!(sender is IUDVRadioBoxGroup item))
				return;
			switch (e.PropertyName)
			{
				// Orientation changes both the panel direction and the item-to-child mapping, so
				// the whole layout is rebuilt.
				case nameof(Core.Orientation):
					Reset();
					break;
				case nameof(Core.Template):
					UpdateTemplate();
					break;
			}
		}
		private void OnCoreCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			Reset();
		}
		private void OnCoreSelectionChanged(object sender, EventArgs e)
		{
			// Dispatcher.Invoke runs UpdateSelection on the panel's thread and blocks until it is
			// done, so the model can raise the event from another thread.
			Dispatcher.Invoke((Action)UpdateSelection);
		}
		private void OnRadioButtonChecked(object sender, RoutedEventArgs e)
		{
			// A child position is mapped back to a model index with the same mirror that Reset
			// uses. With 3 children and DownToUp, checking child 0 selects index 2, and a sender
			// that is not a child is ignored.
			int index = Children.IndexOf(sender as UIElement);
			if (index < 0)
				return;
			switch (Core?.Orientation)
			{
				case Enum_UDVRadioBoxGroupOrientation.DownToUp:
				case Enum_UDVRadioBoxGroupOrientation.RightToLeft:
					index = Children.Count - index - 1;
					break;
			}
			Core?.Select(index);
		}
	}
}
