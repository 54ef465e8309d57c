/*
 * Extends the standard tab control with a virtualized label strip, scroll and page buttons, a
 * context menu of commands, in-place renaming of the selected tab, and "common" content chosen per
 * selected item. When the template is applied, its named parts are looked up and wired: the label
 * panel gets an MTabScanner as its item provider, missing buttons are created in the button panel,
 * and the grid's first two rows and columns are cached so TabStripPlacement can rearrange the
 * parts. Scrolling, paging, renaming and placement all work by setting Navigate on the label panel
 * or changing grid cells, so they do nothing until the template has supplied those parts. Whenever
 * the selection or the Commons collection changes, the first Commons element accepted by the
 * selected item becomes CommonContent, with its DataContext set to the selection.
 */
namespace Draverio.Common.UI
{
	using System;
	using System.Collections.ObjectModel;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Linq;
	using System.Windows;
	using System.Windows.Automation;
	using System.Windows.Automation.Peers;
	using System.Windows.Baml2006;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Controls.Primitives;
	using System.Windows.Media.Animation;
	using System.Windows.Media.Effects;
	using System.Windows.Media.Media3D;
	using System.Windows.Media.TextFormatting;
	using System.Windows.Markup;

	using UI.Tabs;
	using UI.Themes;
	using UI.VirStacks;

	public class MTabBox : TabControl
	{
		public static readonly RoutedUICommand ScrollLeft = new RoutedUICommand();
		public static readonly RoutedUICommand ScrollRight = new RoutedUICommand();
		public static readonly RoutedUICommand PageLeft = new RoutedUICommand();
		public static readonly RoutedUICommand PageRight = new RoutedUICommand();

		/// <summary>
		/// Replacing the collection moves the CollectionChanged subscription to the new one and
		/// recomputes CommonContent; edits to the current collection recompute it through
		/// OnCommonCollectionChanged.
		/// </summary>
		public static readonly DependencyProperty CommonsProperty = DependencyProperty.Register("Commons", typeof(ObservableCollection<UIElement>), typeof(MTabBox), new PropertyMetadata(null, OnPropertyChanged_Commons));
		/// <summary>
		/// Only set from OnCommonContentChanged, where it becomes true exactly when CommonContent
		/// is non-null.
		/// </summary>
		public static readonly DependencyProperty IsCommonProperty = DependencyProperty.Register("IsCommon", typeof(bool), typeof(MTabBox), new PropertyMetadata(false, OnPropertyChanged_IsCommon));
		public static readonly DependencyProperty CommonContentProperty = DependencyProperty.Register("CommonContent", typeof(object), typeof(MTabBox), new PropertyMetadata(null, OnPropertyChanged_CommonContent));
		public static readonly DependencyProperty ButtonStyleProperty = DependencyProperty.Register("ButtonStyle", typeof(Style), typeof(MTabBox), new PropertyMetadata(null, OnPropertyChanged_ButtonStyle));
		public static readonly DependencyProperty CommandsProperty = DependencyProperty.Register("Commands", typeof(IList<ICommand>), typeof(MTabBox), new PropertyMetadata(null, OnPropertyChanged_Commands));
		public static readonly DependencyProperty IsRenamingProperty = DependencyProperty.Register("IsRenaming", typeof(bool), typeof(MTabBox), new PropertyMetadata(false, OnPropertyChanged_IsRenaming));

		/// <summary>
		/// Template parts, null until OnApplyTemplate finds them; every use checks for null except
		/// the label panel in OnButtonClick.
		/// </summary>
		private Panel primarycontainer;
		private Panel buttonpanel;
		private Border contentborder;
		private RepeatButton bn_sl;
		private RepeatButton bn_sr;
		private RepeatButton bn_pl;
		private RepeatButton bn_pr;
		private MVirStack labelpanel;
		private MTabScanner scanner;

		/// <summary>
		/// Built in the constructor and refilled from Commands; attached to the label panel when
		/// the template is applied.
		/// </summary>
		private ContextMenu ctxmenu;
		/// <summary>
		/// Set by RenameStart and consulted by TryRenameEnd to accept or reject the new text.
		/// </summary>
		private Func<object, string, bool> rename_callback;

		/// <summary>
		/// Cached from the primary grid in OnApplyTemplate; UpdateTabStripPlacementOfGrid resizes
		/// them for each placement.
		/// </summary>
		private RowDefinition grid_row0, grid_row1;
		private ColumnDefinition grid_column0, grid_column1;

		public MTabBox()
		{
			// The template is set here rather than through a default style, so FindResource throws
			// if these resource keys cannot be resolved from this control.
			Template = (ControlTemplate)FindResource("Template_MTabBox");
			ButtonStyle = (Style)FindResource("Style_MTabBox_Button");
			// Setting Commons runs OnCommonsChanged, which subscribes and calls UpdateCommon; with
			// nothing selected yet, CommonContent stays null.
			Commons = new ObservableCollection<UIElement>();

			ctxmenu = new ContextMenu();
		}

		public ObservableCollection<UIElement> Commons
		{
			get { return (ObservableCollection<UIElement>)GetValue(CommonsProperty); }
			set { SetValue(CommonsProperty, value); }
		}
		private static void OnPropertyChanged_Commons(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MTabBox) ((MTabBox)d).OnCommonsChanged(e);
		}
		protected virtual void OnCommonsChanged(DependencyPropertyChangedEventArgs e)
		{
			// Unsubscribing from the old collection stops edits to it from changing this control's
			// CommonContent.
			if (e.OldValue is ObservableCollection<UIElement>) ((ObservableCollection<UIElement>)e.OldValue).CollectionChanged -= OnCommonCollectionChanged;
			if (e.NewValue is ObservableCollection<UIElement>) ((ObservableCollection<UIElement>)e.NewValue).CollectionChanged += OnCommonCollectionChanged;

			UpdateCommon();
		}

		public bool IsCommon
		{
			get { return (bool)GetValue(IsCommonProperty); }
			private set { SetValue(IsCommonProperty, value); }
		}
		private static void OnPropertyChanged_IsCommon(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MTabBox) ((MTabBox)d).OnIsCommonChanged(e);
		}
		protected virtual void OnIsCommonChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		public object CommonContent
		{
			get { return GetValue(CommonContentProperty); }
			private set { SetValue(CommonContentProperty, value); }
		}
		private static void OnPropertyChanged_CommonContent(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MTabBox) ((MTabBox)d).OnCommonContentChanged(e);
		}
		protected virtual void OnCommonContentChanged(DependencyPropertyChangedEventArgs e)
		{
			// The displaced element is detached from the selection, and the incoming one is bound
			// to the current selected item.
			var old = e.OldValue as FrameworkElement;
			var @new = e.NewValue as FrameworkElement;
			if (old != null) old.DataContext = null;
			if (@new != null) @new.DataContext = SelectedItem;

			IsCommon = CommonContent != null;
		}

		public Style ButtonStyle
		{
			get { return (Style)GetValue(ButtonStyleProperty); }
			set { SetValue(ButtonStyleProperty, value); }
		}
		private static void OnPropertyChanged_ButtonStyle(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MTabBox) ((MTabBox)d).OnButtonStyleChanged(e);
		}
		protected virtual void OnButtonStyleChanged(DependencyPropertyChangedEventArgs e)
		{
			// Buttons are null before the template is applied; OnApplyTemplate reapplies the style
			// once they exist.
			if (bn_pl != null) bn_pl.Style = this.ButtonStyle;
			if (bn_sl != null) bn_sl.Style = this.ButtonStyle;
			if (bn_sr != null) bn_sr.Style = this.ButtonStyle;
			if (bn_pr != null) bn_pr.Style = this.ButtonStyle;
		}

		public IList<ICommand> Commands
		{
			get { return (IList<ICommand>)GetValue(CommandsProperty); }
			set { SetValue(CommandsProperty, value); }
		}
		private static void OnPropertyChanged_Commands(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MTabBox) ((MTabBox)d).OnCommandsChanged(e);
		}
		protected virtual void OnCommandsChanged(DependencyPropertyChangedEventArgs e)
		{
			// Rebuilt from scratch with one MenuItem per command; only assigning a new Commands
			// list triggers this, so adding to the same list leaves the menu unchanged.
			ctxmenu.Items.Clear();
			if (this.Commands != null)
			{
				foreach (var cmd in this.Commands)
				{
					var mi = new MenuItem() { Command = cmd };
					ctxmenu.Items.Add(mi);
				}
			}
		}

		public bool IsRenaming
		{
			get { return (bool)GetValue(IsRenamingProperty); }
			internal set { SetValue(IsRenamingProperty, value); }
		}
		private static void OnPropertyChanged_IsRenaming(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MTabBox) ((MTabBox)d).OnIsRenamingChanged(e);
		}
		protected virtual void OnIsRenamingChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			DependencyObject o;

			// A part that is absent or of another type leaves the field with whatever value it
			// already held.
			o = GetTemplateChild("PART_PrimaryContainer"); if (o is Panel) primarycontainer = (Panel)o;
			o = GetTemplateChild("PART_ButtonPanel"); if (o is Panel) buttonpanel = (Panel)o;
			o = GetTemplateChild("PART_LabelPanel"); if (o is MVirStack) labelpanel = (MVirStack)o;
			o = GetTemplateChild("PART_ContentBorder"); if (o is Border) contentborder = (Border)o;
			o = GetTemplateChild("PART_ScrollLeftButton"); if (o is RepeatButton) bn_sl = (RepeatButton)o;
			o = GetTemplateChild("PART_ScrollRightButton"); if (o is RepeatButton) bn_sr = (RepeatButton)o;
			o = GetTemplateChild("PART_PageLeftButton"); if (o is RepeatButton) bn_pl = (RepeatButton)o;
			o = GetTemplateChild("PART_PageRightButton"); if (o is RepeatButton) bn_pr = (RepeatButton)o;

			// Initialize labelpanel.
			if (labelpanel != null)
			{
				// A new scanner is made for each applied template; the label panel's own scrolling
				// is turned off, so its position changes only through the Navigate values set by
				// this class and by the mouse wheel handler below.
				scanner = new MTabScanner(this);
				labelpanel.ContextMenu = this.ctxmenu;
				labelpanel.ItemProvider = this.scanner;
				labelpanel.IsHorizontalScrollDisabled = true;
				labelpanel.IsVerticalScrollDisabled = true;
				labelpanel.MouseWheel += OnLabelPanelMouseWheel;
			}
			// Initialize buttonpanel.
			if (buttonpanel != null)
			{
				// Buttons are created only when the template lacks them and supplies a button
				// panel; since _CreateButton appends, this order fixes their order in the panel.
				if (bn_pl == null) bn_pl = _CreateButton(Enum_MTabButton.PageLeft);
				if (bn_sl == null) bn_sl = _CreateButton(Enum_MTabButton.ScrollLeft);
				if (bn_sr == null) bn_sr = _CreateButton(Enum_MTabButton.ScrollRight);
				if (bn_pr == null) bn_pr = _CreateButton(Enum_MTabButton.PageRight);
			}
			// Update buttons.
			if (bn_pl != null) bn_pl.Style = this.ButtonStyle;
			if (bn_sl != null) bn_sl.Style = this.ButtonStyle;
			if (bn_sr != null) bn_sr.Style = this.ButtonStyle;
			if (bn_pr != null) bn_pr.Style = this.ButtonStyle;
			
			if (primarycontainer is Grid)
			{
				var grid = (Grid)primarycontainer;

				// With fewer than two rows or columns some of these fields stay null, and the
				// placement update then throws inside its try block and stops.
				if (grid.RowDefinitions.Count > 0)
					this.grid_row0 = grid.RowDefinitions[0];
				if (grid.RowDefinitions.Count > 1)
					this.grid_row1 = grid.RowDefinitions[1];
				if (grid.ColumnDefinitions.Count > 0)
					this.grid_column0 = grid.ColumnDefinitions[0];
				if (grid.ColumnDefinitions.Count > 1)
					this.grid_column1 = grid.ColumnDefinitions[1];

				UpdateTabStripPlacementOfGrid();
			}
		}
		protected RepeatButton _CreateButton(Enum_MTabButton e)
		{
			// Tag carries the button kind that OnButtonClick switches on; Focusable is false so
			// clicking a button does not take keyboard focus.
			var button = new RepeatButton()
			{
				Tag = e,
				Style = this.ButtonStyle,
				Content = new MTabButtonIcon(),
				Focusable = false
			};
			button.Click += OnButtonClick;
			// Without a button panel, the button is still created and wired but is not added to
			// any panel.
			buttonpanel?.Children?.Add(button);
			return button;
		}

		protected void UpdateCommon()
		{
			// The selected item's Assert decides which element applies; the first match in Commons
			// order wins, and no match or no IMVirtualTabItem selection gives null, which clears
			// IsCommon.
			UIElement tmp = null;
			if (Commons != null && SelectedItem is IMVirtualTabItem)
			{
				var iv = (IMVirtualTabItem)SelectedItem;
				foreach (var u in Commons)
				{
					if (iv.Assert(u))
					{
						tmp = u;
						break;
					}
				}
			}
			// Needed when the same element stays selected: assigning an equal value to
			// CommonContent raises no change callback, so only this line rebinds it to the new
			// selection.
			if (tmp is FrameworkElement) ((FrameworkElement)tmp).DataContext = this.SelectedItem;
			CommonContent = tmp;
		}

		public void RenameStart(Func<object, string, bool> _callback)
		{
			// Does nothing while already renaming, before the template is applied, or with nothing
			// selected.
			if (IsRenaming) return;
			if (labelpanel == null) return;
			if (SelectedItem == null) return;

			// The callback is stored and IsRenaming set before the search, so both remain in place
			// even when no realized label holds the selected item.
			rename_callback = _callback;
			IsRenaming = true;
			foreach (var o in labelpanel.UI_In.Children)
			{
				if (o is MTabLabel)
				{
					var tl = (MTabLabel)o;
					if (tl.Content == this.SelectedItem)
					{
						tl.RenameStart();
						return;
					}
				}
			}

			// Reached only when no label in the panel's children matched; the panel is told to
			// navigate to SelectedIndex with centre alignment.
			labelpanel.Navigate = new MVirStackNavigate()
			{
				E = Enum_MVirStackNavigate.HorizontalAlignmentCenter,
				X = SelectedIndex,
				Y = 0
			};
		}
		public void RenameEnd()
		{
			_RenameEnd(SelectedItem);
		}
		/// <summary>
		/// Takes the item explicitly because, on a selection change, the label to close belongs to
		/// the previously selected item rather than the current one.
		/// </summary>
		private void _RenameEnd(object _selecteditem)
		{
			if (!IsRenaming) return;
			if (labelpanel == null) return;

			foreach(var o in labelpanel.UI_In.Children)
			{
				if (o is MTabLabel)
				{
					var tl = (MTabLabel)o;
					if (tl.Content == _selecteditem)
					{
						tl.RenameEnd();
						break;
					}
				}
			}
			// Cleared and navigation reset even when no matching label was found.
			IsRenaming = false;
			labelpanel.Navigate = null;
		}
		internal bool TryRenameEnd(object obj, string text)
		{
			if (!IsRenaming) return false;
			// A null callback accepts any text; a false result leaves IsRenaming set and is
			// returned to the caller.
			var result = rename_callback?.Invoke(obj, text) ?? true;
			if (result) IsRenaming = false;
			return result;
		}
		internal bool TryRenameCancel(object obj)
		{
			// Returns true whenever a rename is in progress and does not clear IsRenaming itself.
			if (!IsRenaming) return false;
			return true;
		}

		public void ScrollIntoView()
		{
			if (SelectedIndex < 0) return;
			if (labelpanel == null) return;
			// Returns when X + 1 <= SelectedIndex < X + VW - 1; for example with X = 3 and VW = 5
			// only indexes 4 to 6 return early.
			if (labelpanel.X + 1 <= SelectedIndex && SelectedIndex < labelpanel.X + labelpanel.VW - 1) return;

			// In the same example, index 3 or lower navigates with left alignment to the selected
			// index, and index 7 or higher with right alignment.
			if (SelectedIndex < labelpanel.X + 1)
			{
				labelpanel.Navigate = new MVirStackNavigate()
				{
					E = Enum_MVirStackNavigate.HorizontalAlignmentLeft,
					X = SelectedIndex
				};
			}
			else
			{
				labelpanel.Navigate = new MVirStackNavigate()
				{
					E = Enum_MVirStackNavigate.HorizontalAlignmentRight,
					X = SelectedIndex
				};
			}
		}

		public void UpdateTabStripPlacementOfGrid()
		{
			// Any exception, such as from grid definitions that OnApplyTemplate could not cache,
			// is swallowed and skips the remaining steps, including invalidation.
			try
			{
				switch (TabStripPlacement)
				{
					// Top: buttons in the top-left cell, labels to their right, content across
					// both columns of the star-sized second row.
					case Dock.Top:
						grid_row0.Height = new GridLength(1, GridUnitType.Auto);
						grid_row1.Height = new GridLength(1, GridUnitType.Star);
						grid_column0.Width = new GridLength(1, GridUnitType.Auto);
						grid_column1.Width = new GridLength(1, GridUnitType.Star);
						if (contentborder != null)
						{
							Grid.SetRow(contentborder, 1);
							Grid.SetColumn(contentborder, 0);
							Grid.SetColumnSpan(contentborder, 2);
						}
						if (buttonpanel != null)
						{
							Grid.SetRow(buttonpanel, 0);
							Grid.SetColumn(buttonpanel, 0);
							if (buttonpanel is StackPanel)
								((StackPanel)buttonpanel).Orientation = Orientation.Horizontal;
						}
						if (labelpanel != null)
						{
							Grid.SetRow(labelpanel, 0);
							Grid.SetColumn(labelpanel, 1);
						}
						break;
					// Bottom mirrors Top: the first row takes the star height for content, and the
					// buttons and labels move to the second row.
					case Dock.Bottom:
						grid_row0.Height = new GridLength(1, GridUnitType.Star);
						grid_row1.Height = new GridLength(1, GridUnitType.Auto);
						grid_column0.Width = new GridLength(1, GridUnitType.Auto);
						grid_column1.Width = new GridLength(1, GridUnitType.Star);
						if (contentborder != null)
						{
							Grid.SetRow(contentborder, 0);
							Grid.SetColumn(contentborder, 0);
							Grid.SetColumnSpan(contentborder, 2);
						}
						if (buttonpanel != null)
						{
							Grid.SetRow(buttonpanel, 1);
							Grid.SetColumn(buttonpanel, 0);
							if (buttonpanel is StackPanel)
								((StackPanel)buttonpanel).Orientation = Orientation.Horizontal;
						}
						if (labelpanel != null)
						{
							Grid.SetRow(labelpanel, 1);
							Grid.SetColumn(labelpanel, 1);
						}
						break;
					// Left: buttons stacked vertically top-left, labels below them in column 0,
					// content spanning both rows of the star-sized column 1.
					case Dock.Left:
						grid_row0.Height = new GridLength(1, GridUnitType.Auto);
						grid_row1.Height = new GridLength(1, GridUnitType.Star);
						grid_column0.Width = new GridLength(1, GridUnitType.Auto);
						grid_column1.Width = new GridLength(1, GridUnitType.Star);
						if (contentborder != null)
						{
							Grid.SetRow(contentborder, 0);
							Grid.SetColumn(contentborder, 1);
							Grid.SetRowSpan(contentborder, 2);
						}
						if (buttonpanel != null)
						{
							Grid.SetRow(buttonpanel, 0);
							Grid.SetColumn(buttonpanel, 0);
							if (buttonpanel is StackPanel)
								((StackPanel)buttonpanel).Orientation = Orientation.Vertical;
						}
						if (labelpanel != null)
						{
							Grid.SetRow(labelpanel, 1);
							Grid.SetColumn(labelpanel, 0);
						}
						break;
					// Right mirrors Left: the first column becomes the star-sized content column,
					// and the buttons and labels move to column 1.
					case Dock.Right:
						grid_row0.Height = new GridLength(1, GridUnitType.Auto);
						grid_row1.Height = new GridLength(1, GridUnitType.Star);
						grid_column0.Width = new GridLength(1, GridUnitType.Star);
						grid_column1.Width = new GridLength(1, GridUnitType.Auto);
						if (contentborder != null)
						{
							Grid.SetRow(contentborder, 0);
							Grid.SetColumn(contentborder, 0);
							Grid.SetRowSpan(contentborder, 2);
						}
						if (buttonpanel != null)
						{
							Grid.SetRow(buttonpanel, 0);
							Grid.SetColumn(buttonpanel, 1);
							if (buttonpanel is StackPanel)
								((StackPanel)buttonpanel).Orientation = Orientation.Vertical;
						}
						if (labelpanel != null)
						{
							Grid.SetRow(labelpanel, 1);
							Grid.SetColumn(labelpanel, 1);
						}
						break;
				}
				// Forces the grid to lay out again with the new sizes and cells.
				primarycontainer.InvalidateMeasure();
				primarycontainer.InvalidateArrange();
			}
			catch (Exception)
			{
			}
		}

		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnGotKeyboardFocus(e);
		}
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			// The theme handler is attached when the control becomes visible and detached
			// otherwise, so it is held only while the control is shown.
			if (e.Property == UIElement.IsVisibleProperty)
			{
				if(!((bool)e.OldValue) && (bool)e.NewValue)
				{
					MUITheme.Changed += OnThemeChanged;
				}
				else
				{
					MUITheme.Changed -= OnThemeChanged;
				}
				this.InvalidateVisual();
			}
			// After a selection change, common content is recomputed; an open rename is ended on
			// the old item passed in OldValue, since SelectedItem already holds the new one.
			if (e.Property == Selector.SelectedItemProperty)
			{
				UpdateCommon();

				if (IsRenaming)
					_RenameEnd(e.OldValue);
			}
			if (e.Property == TabStripPlacementProperty && primarycontainer is Grid)
				UpdateTabStripPlacementOfGrid();
		}

		private void OnThemeChanged(object sender, EventArgs e)
		{
			this.InvalidateVisual();
		}
		private void OnCommonCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			UpdateCommon();
		}
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnItemsChanged(e);
			// The scanner is null until a template with a label panel has been applied.
			scanner?.IvChanged();
			// Selects the first item whenever items exist but nothing is selected, including after
			// the selected item is removed.
			if (SelectedItem == null && Items.Count > 0)
				SelectedItem = Items[0];
		}

		private void OnButtonClick(object sender, RoutedEventArgs e)
		{
			if (!(sender is RepeatButton)) return;
			var bn = (RepeatButton)sender;
			if (!(bn.Tag is Enum_MTabButton)) return;
			// Each case sets a navigation target: page left aligns index 0 left, page right aligns
			// the last index right, and the scroll cases step from the panel's X; for example with
			// X = 4, VW = 3 and 10 items, ScrollLeft targets 3 and ScrollRight targets 7.
			switch ((Enum_MTabButton)bn.Tag)
			{
				default: return;
				case Enum_MTabButton.PageLeft:
					labelpanel.Navigate = new MVirStackNavigate()
					{
						E = Enum_MVirStackNavigate.HorizontalAlignmentLeft,
						X = 0
					};
					return;
				case Enum_MTabButton.PageRight:
					labelpanel.Navigate = new MVirStackNavigate()
					{
						E = Enum_MVirStackNavigate.HorizontalAlignmentRight,
						X = Items.Count - 1
					};
					return;
				case Enum_MTabButton.ScrollLeft:
					labelpanel.Navigate = new MVirStackNavigate()
					{
						E = Enum_MVirStackNavigate.HorizontalAlignmentLeft,
						X = Math.Max(labelpanel.X - 1, 0)
					};
					return;
				case Enum_MTabButton.ScrollRight:
					labelpanel.Navigate = new MVirStackNavigate()
					{
						E = Enum_MVirStackNavigate.HorizontalAlignmentRight,
						X = Math.Min(labelpanel.X + labelpanel.VW, Items.Count - 1)
					};
					return;
			}
		}
		private void OnLabelPanelMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Both scroll buttons must exist because the wheel reuses their click handling,
			// passing the button as sender.
			if (bn_sr == null || bn_sl == null) return;

			// A negative delta, produced when the wheel turns toward the user, scrolls right; a
			// positive delta scrolls left.
			OnButtonClick(e.Delta < 0 ? bn_sr : bn_sl, e);
		}
	}
}
