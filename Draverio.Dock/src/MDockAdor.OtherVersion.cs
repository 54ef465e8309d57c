/*
 * A WPF user control that frames one dock tree's content with a title bar (icon, header and three
 * buttons) and a context menu, and that can sit on a Canvas as a movable, resizable floating
 * object. Assigning Tree unhooks the old tree and content, hooks the Post event and the new
 * content's events, then refreshes visibility, title layout and buttons. From then on, tree events
 * arriving in OnTreeReceive keep focus, float state and auto-hide direction in step.
 * OnApplyTemplate creates the three buttons and the menu, so button updates do nothing before it
 * runs. Dispose clears Tree first so its handlers are detached before the menu and buttons are
 * released.
 */
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.Resizes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shell;

namespace Draverio.Dock
{
	/// <summary>
	/// MDockAdor.xaml 的交互逻辑
	/// </summary>
	public partial class MDockAdor :
		UserControl, IMResizeObject, IMDockAdor, IDisposable
	{
		/// <summary>
		/// Semi-transparent white gradient running top to bottom, from (0,0) to (0,1), with alpha
		/// falling from 200 to 96.
		/// </summary>
		public static Brush TitleBrush_Default = new LinearGradientBrush(new GradientStopCollection()
		{
			new GradientStop(Color.FromArgb(200, 255, 255, 255), 0),
			new GradientStop(Color.FromArgb(176, 255, 255, 255), 0.4),
			new GradientStop(Color.FromArgb(128, 255, 255, 255), 0.6),
			new GradientStop(Color.FromArgb(96, 255, 255, 255), 1)
		}) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
		/// <summary>
		/// Same four-stop gradient as the plain title brush, tinted blue (128,128,255).
		/// </summary>
		public static Brush TitleActiveBrush_Default = new LinearGradientBrush(new GradientStopCollection()
		{
			new GradientStop(Color.FromArgb(200, 128, 128, 255), 0),
			new GradientStop(Color.FromArgb(176, 128, 128, 255), 0.4),
			new GradientStop(Color.FromArgb(128, 128, 128, 255), 0.6),
			new GradientStop(Color.FromArgb(96, 128, 128, 255), 1)
		}) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };

		/// <summary>
		/// Template parts cached in OnApplyTemplate; UpdateCollapsed null-checks each one because
		/// it can run from OnTreeChanged before they are set.
		/// </summary>
		private RowDefinition rd_titlegriddef;
		private Border ui_titleback;
		private StackPanel ui_title;
		private StackPanel ui_titlebuttons;
		/// <summary>
		/// Filled with exactly three buttons by OnApplyTemplate; UpdateButtons treats index 0 as
		/// the menu button, index 1 as the state-dependent button and index 2 as close.
		/// </summary>
		private List<MDockAdorButton> buttons;
		private ContextMenu ctxmenu;

		public MDockAdor()
		{
			// Created before InitializeComponent so the list is never null when UpdateButtons or
			// ReleaseButtons read it.
			this.buttons = new List<MDockAdorButton>();
			this.InitializeComponent();
			this.VerticalAlignment = VerticalAlignment.Stretch;
			this.HorizontalAlignment = HorizontalAlignment.Stretch;
			// Runs after InitializeComponent because it writes the named parts PART_Light,
			// PART_Border, PART_TitleBack and PART_Header, which that call assigns.
			this.UpdateVisual();
		
		}
		public void Dispose()
		{
			// Setting Tree to null goes through OnTreeChanged, which unhooks Post and the content
			// handlers and clears the old tree's Ador back-reference.
			this.Tree = null;
			this.ReleaseCommands();
			this.ReleaseButtons();
		}

		#region 属性
		/// <summary>底层容器</summary>
		public MDockTree Tree
		{
			get { return (MDockTree)this.GetValue(TreeProperty); }
			set { this.SetValue(TreeProperty, value); }
		}
		public static readonly DependencyProperty TreeProperty =
			DependencyProperty.Register(
			"Tree", typeof(MDockTree), typeof(MDockAdor), new PropertyMetadata(null, OnPropertyChanged_Tree));
		private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDockAdor)
			{
				((MDockAdor)d).OnTreeChanged(e);
			}
		}
		/// <summary>
		/// Old and new values arrive in e, so handlers are removed from the exact tree and content
		/// they were added to. Every path then ends with the same refresh sequence.
		/// </summary>
		protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue is MDockTree)
			{
				MDockTree _tree = (MDockTree)e.OldValue;
				_tree.Post -= this.OnTreeReceive;
				_tree.Ador = null;
				if (_tree.Content is INotifyPropertyChanged)
				{ ((INotifyPropertyChanged)_tree.Content).PropertyChanged -= this.OnContentPropertyChanged; }
				if (_tree.Content is FrameworkElement) { ((FrameworkElement)_tree.Content).IsVisibleChanged -= this.OnContentIsVisibleChanged; }
			}
			
			if (e.NewValue is MDockTree)
			{
				MDockTree _tree = (MDockTree)e.NewValue;
				_tree.Post += this.OnTreeReceive;
				_tree.Ador = this;

				if (_tree.Content is INotifyPropertyChanged)
				{ ((INotifyPropertyChanged)_tree.Content).PropertyChanged += this.OnContentPropertyChanged; }
				if (_tree.Content is FrameworkElement) { ((FrameworkElement)this.Tree.Content).IsVisibleChanged += this.OnContentIsVisibleChanged; }
			}
			// Goes through the IMResizeObject setters so their clamping applies; for example, a
			// FloatPos.Y of 10 is stored as 32.
			if (this.Tree != null)
			{
				((IMResizeObject)this).X = this.Tree.FloatPos.X;
				((IMResizeObject)this).Y = this.Tree.FloatPos.Y;
			}
			// Changing IsDockFocus re-runs UpdateVisual through OnPropertyChanged. With no tree it
			// falls back to false.
			this.IsDockFocus = this.Tree?.IsFocused ?? false;
			this.UpdateBase();
			this.UpdateCollapsed();
			this.UpdateButtons();
			this.InvalidateVisual();
		}


		/// <summary>头部图标</summary>
		public ImageSource Icon
		{
			get { return (ImageSource)this.GetValue(IconProperty); }
			set { this.SetValue(IconProperty, value); }
		}
		public static readonly DependencyProperty IconProperty =
			DependencyProperty.Register(
			"Icon", typeof(ImageSource), typeof(MDockAdor), new PropertyMetadata(null, OnPropertyChanged_Icon));
		private static void OnPropertyChanged_Icon(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDockAdor)
			{
				((MDockAdor)d).OnIconChanged(e);
			}
		}
		protected virtual void OnIconChanged(DependencyPropertyChangedEventArgs e) { }
		
		/// <summary>头部文字</summary>
		public object Header
		{
			get { return this.GetValue(HeaderProperty); }
			set { this.SetValue(HeaderProperty, value); }
		}
		public static readonly DependencyProperty HeaderProperty =
			DependencyProperty.Register(
			"Header", typeof(object), typeof(MDockAdor), new PropertyMetadata(string.Empty, OnPropertyChanged_Header));
		private static void OnPropertyChanged_Header(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDockAdor)
			{
				((MDockAdor)d).OnHeaderChanged(e);
			}
		}
		protected virtual void OnHeaderChanged(DependencyPropertyChangedEventArgs e) { }


		/// <summary>是否停靠焦点</summary>
		public bool IsDockFocus
		{
			get { return (bool)this.GetValue(IsDockFocusProperty); }
			private set { this.SetValue(IsDockFocusProperty, value); }
		}
		/// <summary>
		/// Written only inside this class: by OnTreeChanged and by an IsFocused PropChanged event
		/// in OnTreeReceive.
		/// </summary>
		public static readonly DependencyProperty IsDockFocusProperty =
			DependencyProperty.Register(
			"IsDockFocus", typeof(bool), typeof(MDockAdor), new PropertyMetadata(false, OnPropertyChanged_IsDockFocus));
		private static void OnPropertyChanged_IsDockFocus(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDockAdor)
			{
				((MDockAdor)d).OnIsDockFocusChanged(e);
			}
		}
		protected virtual void OnIsDockFocusChanged(DependencyPropertyChangedEventArgs e) { }

		/// <summary>是否不停靠</summary>
		public bool IsFloat
		{
			get { return (bool)this.GetValue(IsFloatProperty); }
			private set { this.SetValue(IsFloatProperty, value); }
		}
		/// <summary>
		/// Set only in OnTreeReceive when the tree's E changes, taking the value of IsSingleFloat.
		/// </summary>
		public static readonly DependencyProperty IsFloatProperty =
			DependencyProperty.Register(
			"IsFloat", typeof(bool), typeof(MDockAdor), new PropertyMetadata(false, OnPropertyChanged_IsFloat));
		private static void OnPropertyChanged_IsFloat(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDockAdor)
			{
				((MDockAdor)d).OnIsFloatChanged(e);
			}
		}
		protected virtual void OnIsFloatChanged(DependencyPropertyChangedEventArgs e) { }


		/// <summary>自动隐藏</summary>
		public Enum_MDock AutoHideDirection
		{
			get { return (Enum_MDock)this.GetValue(AutoHideDirectionProperty); }
			private set { this.SetValue(AutoHideDirectionProperty, value); }
		}
		/// <summary>
		/// The default Content value falls into UpdateVisual's final branch. The value is written
		/// only while the tree is auto-hidden and is not reset when auto-hide ends.
		/// </summary>
		public static readonly DependencyProperty AutoHideDirectionProperty =
			DependencyProperty.Register(
			"AutoHideDirection", typeof(Enum_MDock), typeof(MDockAdor), new PropertyMetadata(Enum_MDock.Content, OnPropertyChanged_AutoHideDirection));
		private static void OnPropertyChanged_AutoHideDirection(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MDockAdor)
			{
				((MDockAdor)d).OnAutoHideDirectionChanged(e);
			}
		}
		protected virtual void OnAutoHideDirectionChanged(DependencyPropertyChangedEventArgs e) { }
		#endregion
		#region 命令
		/// <summary>
		/// Called from OnApplyTemplate. It builds a menu whose four items are bound, in order, to
		/// the float, pinned, auto-hide and close commands obtained from App.MC. Setting
		/// PlacementTarget to this control lets OnLostKeyboardFocus recognize the menu as belonging
		/// here. The menu is non-focusable.
		/// </summary>
		protected void InitializeCommands()
		{
			//初始化菜单
			this.ctxmenu = new ContextMenu();
			this.ctxmenu.Opened += this.CtxMenu_Opened;
			this.ctxmenu.Closed += this.CtxMenu_Closed;
			this.ctxmenu.PlacementTarget = this;
			this.ctxmenu.Focusable = false;
			ICommand command1 = App.MC.GetCommand(Enum_MUICommand.MDock_AdorMenu_Float);
			MenuItem item1 = new MenuItem() { Command = command1 };
			this.ctxmenu.Items.Add(item1);
			ICommand command2 = App.MC.GetCommand(Enum_MUICommand.MDock_AdorMenu_Pinned);
			MenuItem item2 = new MenuItem() { Command = command2 };
			this.ctxmenu.Items.Add(item2);
			ICommand command3 = App.MC.GetCommand(Enum_MUICommand.MDock_AdorMenu_AutoHide);
			MenuItem item3 = new MenuItem() { Command = command3 };
			this.ctxmenu.Items.Add(item3);
			ICommand command4 = App.MC.GetCommand(Enum_MUICommand.MDock_AdorMenu_Close);
			MenuItem item4 = new MenuItem() { Command = command4 };
			this.ctxmenu.Items.Add(item4);
		}
		/// <summary>
		/// Clears each item's Command before removing the items. Nulling the field makes a second
		/// call a no-op and makes the Menu button do nothing afterwards.
		/// </summary>
		protected void ReleaseCommands()
		{
			if (this.ctxmenu != null)
			{
				foreach (MenuItem item in this.ctxmenu.Items)
				{
					item.Command = null;
				}
				this.ctxmenu.Opened -= this.CtxMenu_Opened;
				this.ctxmenu.Closed -= this.CtxMenu_Closed;
				this.ctxmenu.PlacementTarget = null;
				this.ctxmenu.Items.Clear();
				this.ctxmenu = null;
			}
		}
		#endregion
		#region 绘制
		/// <summary>
		/// Icon and Header are copied only from IMDockContent content. Visibility rules: inside a
		/// tab bar the control is visible only when its tree is the selected tab and is visible; an
		/// auto-hidden tree is always shown; otherwise it follows the tree's IsVisible; with no
		/// tree it is collapsed.
		/// </summary>
		public void UpdateBase()
		{
			IMDockContent content = this.Tree?.Content is IMDockContent ? (IMDockContent)this.Tree.Content : null;
			this.Icon = content != null ? content.Icon : null;
			this.Header = content != null ? content.Header : null;
			this.PART_BorderContainer.Content = this.Tree?.Content;
			if (this.Tree?.TabBar != null)
			{
				this.Visibility = this.Tree.TabBar.SelectedItem == this.Tree && this.Tree.IsVisible ? Visibility.Visible : Visibility.Collapsed;
			}
			else
			if (this.Tree?.IsAutoHide ?? false)
			{
				this.Visibility = Visibility.Visible;
			}
			else
			if(this.Tree!=null)
			{ this.Visibility = this.Tree.IsVisible ? Visibility.Visible : Visibility.Collapsed; }
			else
			{ this.Visibility = Visibility.Collapsed; }
		}
		protected void UpdateFocus()
		{
			if (this.Tree == null) { return; }
		}
		/// <summary>
		/// Collapses the title row to 0 px and hides the title parts, or restores a 20 px row. With
		/// no tree, the current layout is left unchanged.
		/// </summary>
		protected void UpdateCollapsed()
		{
			if (this.Tree != null)
			{
				if (this.Tree.IsAdornatorCollapsed)
				{
					if (this.rd_titlegriddef != null)
					{ this.rd_titlegriddef.Height = new GridLength(0, GridUnitType.Pixel); }
					if (this.ui_title != null)
					{ this.ui_title.Visibility = Visibility.Collapsed; }
					if (this.ui_titleback != null)
					{ this.ui_titleback.Visibility = Visibility.Collapsed; }
					if (this.ui_titlebuttons != null)
					{ this.ui_titlebuttons.Visibility = Visibility.Collapsed; }
				}
				else
				{
					if (this.rd_titlegriddef != null)
					{ this.rd_titlegriddef.Height = new GridLength(20, GridUnitType.Pixel); }
					if (this.ui_title != null)
					{ this.ui_title.Visibility = Visibility.Visible; }
					if (this.ui_titleback != null)
					{ this.ui_titleback.Visibility = Visibility.Visible; }
					if (this.ui_titlebuttons != null)
					{ this.ui_titlebuttons.Visibility = Visibility.Visible; }
				}
			}
		}
		/// <summary>
		/// Floating uses no margin and no border. Each auto-hide direction gives 5 px margin on the
		/// side opposite that edge and 2 px on the others; for example, Left gives (2,2,5,2). Other
		/// states get a uniform 2 px margin with the light panel collapsed. Colours depend only on
		/// IsDockFocus.
		/// </summary>
		protected void UpdateVisual()
		{
			if (this.IsFloat)
			{
				this.PART_Light.Visibility = Visibility.Visible;
				this.PART_Border.Margin = new Thickness(0);
				this.BorderThickness = new Thickness(0);
			}
			else if (this.AutoHideDirection == Enum_MDock.Left)
			{
				this.PART_Light.Visibility = Visibility.Visible;
				this.PART_Border.Margin = new Thickness(2, 2, 5, 2);
				this.BorderThickness = new Thickness(1.5);
			}
			else if (this.AutoHideDirection == Enum_MDock.Right)
			{
				this.PART_Light.Visibility = Visibility.Visible;
				this.PART_Border.Margin = new Thickness(5, 2, 2, 2);
				this.BorderThickness = new Thickness(1.5);
			}
			else if (this.AutoHideDirection == Enum_MDock.Up)
			{
				this.PART_Light.Visibility = Visibility.Visible;
				this.PART_Border.Margin = new Thickness(2, 2, 2, 5);
				this.BorderThickness = new Thickness(1.5);
			}
			else if (this.AutoHideDirection == Enum_MDock.Down)
			{
				this.PART_Light.Visibility = Visibility.Visible;
				this.PART_Border.Margin = new Thickness(2, 5, 2, 2);
				this.BorderThickness = new Thickness(1.5);
			}
			else
			{
				this.PART_Light.Visibility = Visibility.Collapsed;
				this.PART_Border.Margin = new Thickness(2);
				this.BorderThickness = new Thickness(1.5);
			}
			if (this.IsDockFocus)
			{
				this.Background = new SolidColorBrush(Color.FromArgb(255, 192, 192, 255));
				this.PART_Light.Background = new SolidColorBrush(Color.FromArgb(128, 192, 192, 255));
				// The title brushes come from the shared global style, not from the static
				// defaults declared above.
				this.PART_TitleBack.Background = MDockPanel.GlobalVisualStyle.AdornatorTitleActiveBrush;
				this.PART_Header.Foreground = MDockPanel.GlobalVisualStyle.AdornatorActiveForeground;
			}
			else
			{
				this.Background = new SolidColorBrush(Color.FromArgb(255, 160, 160, 160));
				this.PART_Light.Background = new SolidColorBrush(Color.FromArgb(128, 255, 255, 255));
				this.PART_TitleBack.Background = MDockPanel.GlobalVisualStyle.AdornatorTitleBrush;
				this.PART_Header.Foreground = MDockPanel.GlobalVisualStyle.AdornatorForeground;
			}
		}
		#endregion
		#region 按钮
		/// <summary>
		/// Returns early until OnApplyTemplate has made the buttons. Example: a docked tree shows
		/// Menu, AutoHide, Close; an auto-hidden one shows Pinned in the middle. A tree floating
		/// alone shows Maximize, and a floating tree that is not single shows no middle button.
		/// </summary>
		protected void UpdateButtons()
		{
			if (this.buttons.Count() < 3) { return; }
			if (this.Tree == null)
			{
				buttons[2].E = Enum_MDockAdorButton.None;
				buttons[1].E = Enum_MDockAdorButton.None;
				buttons[0].E = Enum_MDockAdorButton.None;
				return;
			}
			buttons[2].E = Enum_MDockAdorButton.Close;
			buttons[0].E = Enum_MDockAdorButton.Menu;
			if (this.Tree.IsFloat())
			{
				if (this.Tree.IsSingleFloat())
				{ buttons[1].E = Enum_MDockAdorButton.Maximize; }
				else
				{ buttons[1].E = Enum_MDockAdorButton.None; }
			}
			else
			if (this.Tree.IsAutoHide)
			{ buttons[1].E = Enum_MDockAdorButton.Pinned; }
			else
			{ buttons[1].E = Enum_MDockAdorButton.AutoHide; }
		}
		/// <summary>
		/// Undoes each per-button hookup made in OnApplyTemplate and empties the list, which turns
		/// later UpdateButtons calls into no-ops.
		/// </summary>
		internal void ReleaseButtons()
		{
			foreach (MDockAdorButton button in this.buttons)
			{
				button.PreviewMouseDown -= this.OnButtonPreviousMouseDown;
				button.Click -= this.OnButtonClick;
				BindingOperations.ClearBinding(button, MDockAdorButton.IsDockFocusProperty);
				WindowChrome.SetIsHitTestVisibleInChrome(button, false);
			}
			this.buttons.Clear();
		}
		#endregion
		#region 标准方法
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			this.rd_titlegriddef = this.PART_TitleGridDef;
			this.ui_titleback = this.PART_TitleBack;
			this.ui_title = this.PART_Title;
			this.ui_titlebuttons = this.PART_TitleButtons;
			// Buttons are added only when the panel exists and is empty, so applying the template
			// again does not add a second set.
			if (this.ui_titlebuttons != null && this.ui_titlebuttons.Children.Count == 0)
			{
				for (int i = 0; i < 3; i++)
				{
					MDockAdorButton button = new MDockAdorButton();
					// One-way binding keeps each button's IsDockFocus equal to this control's
					// value.
					Binding myBinding = new Binding("IsDockFocus") { Source = this, Mode = BindingMode.OneWay };
					BindingOperations.SetBinding(button, MDockAdorButton.IsDockFocusProperty, myBinding);
					button.PreviewMouseDown += this.OnButtonPreviousMouseDown;
					button.Click += this.OnButtonClick;
					// Lets the buttons receive mouse input when they lie inside a WindowChrome
					// caption area.
					WindowChrome.SetIsHitTestVisibleInChrome(button, true);
					buttons.Add(button);
					this.ui_titlebuttons.Children.Add(button);
				}
			}
			this.InitializeCommands();
			this.UpdateCollapsed();
			this.UpdateButtons();
		}
		#endregion
		#region 接口
		double IMResizeObject.ActualWidth { get { return this.ActualWidth; } }
		double IMResizeObject.ActualHeight { get { return this.ActualHeight; } }
		/// <summary>
		/// Getter and setter use Canvas.Left and Canvas.Top, so this position only takes effect
		/// when the parent is a Canvas.
		/// </summary>
		double IMResizeObject.X
		{
			get { return Canvas.GetLeft(this); }
			// Keeps at least 20 px on screen horizontally. With width 300 and a main window 1000
			// wide, 1200 becomes 980 and -500 becomes -280. Math.Max is applied last, so the lower
			// bound wins if the two bounds cross.
			set { Canvas.SetLeft(this, Math.Max(Math.Min(value, App.MW.ActualWidth - 20), -this.ActualWidth + 20)); }
		}
		double IMResizeObject.Y
		{
			get { return Canvas.GetTop(this); }
			// Top is kept between 32 and 20 px above the main window's bottom; for example, -5
			// becomes 32.
			set { Canvas.SetTop(this, Math.Max(Math.Min(value, App.MW.ActualHeight - 20), 32)); }
		}
		Cursor IMResizeObject.Cursor { get { return this.Cursor; } set { this.Cursor = value; } }
		double IMResizeObject.ResizeThickness { get { return MDockPanel.FloatResizeThickness; } }
		double IMResizeObject.ToplineHeight { get { return MDockPanel.DragThickness; } }
		bool IMDockAdor.IsVisible { get { return this.IsVisible; } }
		Visibility IMDockAdor.Visibility { get { return this.Visibility; } set { this.Visibility = value; } }
		#endregion
		#region 响应
		private void CtxMenu_Opened(object sender, RoutedEventArgs e)
		{
		}
		/// <summary>
		/// Closing the menu ends the tree's auto-show. OnLostKeyboardFocus skips this while the
		/// menu is open, so auto-show is cleared here instead.
		/// </summary>
		private void CtxMenu_Closed(object sender, RoutedEventArgs e)
		{
			if (this.Tree != null)
			{ this.Tree.IsAutoShow = false; }
		}

		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnGotKeyboardFocus(e);
			// GotKeyboardFocus bubbles, so focus landing on any descendant, including hosted
			// content, marks the tree focused.
			if (this.Tree != null) { this.Tree.IsFocused = true; }
		}
		/// <summary>
		/// Focus leaving normally ends auto-show. It is kept when focus moves to a descendant, to a
		/// ComboBoxItem whose owning ComboBox is inside this control, to a ContextMenu placed on a
		/// descendant, or to a MenuItem from an MTreeView.
		/// </summary>
		protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnLostKeyboardFocus(e);
			try
			{
				if (e.NewFocus is DependencyObject)
				{
					if (this.IsAncestorOf((DependencyObject)e.NewFocus))
					{ return; }
					ComboBoxItem combobox_item = WPFExtends.FindAncestor<ComboBoxItem>((DependencyObject)e.NewFocus);
					ComboBox combobox = null;
					if (combobox_item != null)
					{
						Type type = combobox_item.GetType();
						// The owning ComboBox is read by reflection: this fetches the
						// DeclaredProperties of the item's runtime type, then the ParentComboBox
						// value. Any exception in these checks is swallowed and falls through to
						// the default handling below.
						combobox = (type.GetType().GetProperty("DeclaredProperties").GetValue(type) as IEnumerable<PropertyInfo>)
							   .FirstOrDefault(_prop => _prop.Name.Equals("ParentComboBox"))
							   .GetValue(combobox_item) as ComboBox;
					}
					if (combobox != null && this.IsAncestorOf(combobox))
					{ return; }
				}
				if (e.NewFocus is ContextMenu)
				{
					var pt = (e.NewFocus as ContextMenu).PlacementTarget;
					if (pt != null && this.IsAncestorOf(pt))
					{ return; }
				}
				if (e.NewFocus is MenuItem &&
					e.OldFocus is MTreeView)
				{ return; }
			}
			catch (Exception) { }
			// While this control's own menu is open, auto-show is left on; CtxMenu_Closed clears
			// it later.
			if (this.ctxmenu != null && this.ctxmenu.IsOpen) { return; }
			if (this.Tree != null)
			{ this.Tree.IsAutoShow = false; }
		}
		/// <summary>
		/// The single point where changes to the three visual properties trigger UpdateVisual.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			if (e.Property == IsFloatProperty ||
				e.Property == AutoHideDirectionProperty ||
				e.Property == IsDockFocusProperty)
			{ this.UpdateVisual(); }
		}
		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			base.OnRenderSizeChanged(sizeInfo);
			if (this.Tree == null) { return; }
			// A floating tree with Count 0 is measured and arranged to the new render size of this
			// control.
			if (this.Tree.E == Enum_MDock.Float && this.Tree.Count == 0)
			{
				this.Tree.Measure(sizeInfo.NewSize);
				this.Tree.Arrange(new Rect(sizeInfo.NewSize));
			}
		}
		/// <summary>
		/// Keeps Icon and Header in step when the content raises PropertyChanged for those names;
		/// all other names are ignored.
		/// </summary>
		private void OnContentPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!(sender is IMDockContent)) { return; }
			IMDockContent content = (IMDockContent)sender;
			switch (e.PropertyName)
			{
				case "Icon":
					this.Icon = content != null ? content.Icon : null;
					break;
				case "Header":
					this.Header = content != null ? content.Header : null;
					break;
			}
		}
		/// <summary>
		/// Acts only on a false-to-true visibility change. Focus goes to this control's own
		/// Content, not to PART_BorderContainer's content.
		/// </summary>
		private void OnContentIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.Property == IsVisibleProperty && (bool)e.OldValue == false && (bool)e.NewValue == true)
			{
				if (this.Content is IInputElement)
				{
					IInputElement ele = (IInputElement)this.Content;
					ele.Focus();
					Keyboard.Focus(ele);
				}
			}
		}
		private void OnTreeReceive(object sender, MDockEventArgs e)
		{
			// Events for any tree other than the current one are ignored.
			if (e.Tree != this.Tree) { return; }
			//属性变更事件
			if (e.E == Enum_MDockEvent.PropChanging)
			{
				// Handlers are removed while the old content is still in place. Without this, the
				// old content would keep raising events into this control after being replaced.
				if (e.PropName.Equals("Content"))
				{
					if (this.Tree.Content is INotifyPropertyChanged)
					{ ((INotifyPropertyChanged)this.Tree.Content).PropertyChanged -= this.OnContentPropertyChanged; }
					if (this.Tree.Content is FrameworkElement) { ((FrameworkElement)this.Tree.Content).IsVisibleChanged -= this.OnContentIsVisibleChanged; }
				}
			}
			else
			if (e.E == Enum_MDockEvent.PropChanged)
			{
				if (e.PropName.Equals("Content"))
				{
					if (this.Tree.Content is INotifyPropertyChanged)
					{ ((INotifyPropertyChanged)this.Tree.Content).PropertyChanged += this.OnContentPropertyChanged; }
					if (this.Tree.Content is FrameworkElement) { ((FrameworkElement)this.Tree.Content).IsVisibleChanged += this.OnContentIsVisibleChanged; }
					// Icon and Header are not refreshed here; UpdateBase and
					// OnContentPropertyChanged set them.
					this.PART_BorderContainer.Content = this.Tree?.Content;
				}
				else
				if (e.PropName.Equals("IsVisible") || e.PropName.Equals("IsAutoHide") || e.PropName.Equals("IsAutoShow"))
				{
					// Visibility and button kinds both depend on these three flags, so both are
					// recomputed. The auto-hide direction is taken from the tree's E.
					this.UpdateBase();
					this.UpdateButtons();
					if (this.Tree.IsAutoHide)
					{ this.AutoHideDirection = this.Tree.E; }
				}
				else
				if (e.PropName.Equals("IsFocused"))
				{ this.IsDockFocus = this.Tree.IsFocused; }
				else
				if (e.PropName.Equals("E"))
				{
					this.IsFloat = this.Tree.IsSingleFloat();
					if (this.Tree.IsAutoHide)
					{ this.AutoHideDirection = this.Tree.E; }
				}
					
			}
		}
		/// <summary>
		/// A tunnelling event, so focus moves to the hosted content before the button handles the
		/// press. That content's focus then bubbles up to OnGotKeyboardFocus and marks the tree
		/// focused.
		/// </summary>
		private void OnButtonPreviousMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (this.PART_BorderContainer.Content is IInputElement)
			{
				IInputElement ele = (IInputElement)this.PART_BorderContainer.Content;
				ele.Focus();
				Keyboard.Focus(ele);
			}
		}
		/// <summary>
		/// Focus is moved to the content before the command is dispatched. Close, Pinned and
		/// AutoHide run the same commands as the menu items through MDockPanel.RootPanel; Menu
		/// opens the context menu. Any other button kind does nothing here.
		/// </summary>
		private void OnButtonClick(object sender, RoutedEventArgs e)
		{
			if (!(sender is MDockAdorButton)) { return; }
			MDockAdorButton button = (MDockAdorButton)sender;
			if (this.PART_BorderContainer.Content is IInputElement)
			{
				IInputElement ele = (IInputElement)this.PART_BorderContainer.Content;
				ele.Focus();
				Keyboard.Focus(ele);
			}
			switch (button.E)
			{
				case Enum_MDockAdorButton.Close:
					MDockPanel.RootPanel.Execute(App.MC.GetCommand(Enum_MUICommand.MDock_AdorMenu_Close));
					break;
				case Enum_MDockAdorButton.Menu:
					if (this.ctxmenu != null)
					{ this.ctxmenu.IsOpen = true; }

					break;
				case Enum_MDockAdorButton.Pinned:
					MDockPanel.RootPanel.Execute(App.MC.GetCommand(Enum_MUICommand.MDock_AdorMenu_Pinned));
					break;
				case Enum_MDockAdorButton.AutoHide:
					MDockPanel.RootPanel.Execute(App.MC.GetCommand(Enum_MUICommand.MDock_AdorMenu_AutoHide));
					break;
			}
		}
		#endregion
	}
}
