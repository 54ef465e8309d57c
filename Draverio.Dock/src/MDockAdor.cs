/*
 * Hosts a dock tree's content in a framed panel with a title row, three toolbar buttons and a
 * context menu, and keeps the frame's look in step with the tree. Assigning Tree subscribes to the
 * tree's Post event and to the content's PropertyChanged and IsVisibleChanged events, and removes
 * those subscriptions from the previous tree. From then on OnTreeReceive and the content handlers
 * copy focus, float state, auto-hide direction, header, icon and visibility into this control. Any
 * change to IsFloat, AutoHideDirection or IsDockFocus goes through OnPropertyChanged to
 * UpdateVisual, which picks margins, border thickness and brushes. OnApplyTemplate caches the
 * title parts, creates the buttons and builds the menu, and Dispose undoes these links.
 */
using Draverio.Common;
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shell;
using System.Windows.Controls;
using Draverio.Common.UI.Resizes;
using System.ComponentModel;
using System.Linq;

namespace Draverio.Dock
{
    /// <summary> <see cref="MDockTree"/> 的容器。</summary>
    public partial class MDockAdor : UserControl, IMResizeObject, IMDockAdor, IDisposable
    {
        #region 属性

        /// <summary>
        /// Vertical gradient from (0,0) to (0,1): white whose alpha falls from 200 at the top
        /// through 176 and 128 to 96 at the bottom.
        /// </summary>
        public static Brush TitleBrush_Default          = new LinearGradientBrush(
            new GradientStopCollection {
                new GradientStop(Color.FromArgb(200, 255, 255, 255), 0),
                new GradientStop(Color.FromArgb(176, 255, 255, 255), 0.4),
                new GradientStop(Color.FromArgb(128, 255, 255, 255), 0.6),
                new GradientStop(Color.FromArgb(96, 255, 255, 255), 1),
            }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1), };
        /// <summary>
        /// The same four-stop vertical fade as TitleBrush_Default, tinted blue (128,128,255) for
        /// the active title.
        /// </summary>
        public static Brush TitleActiveBrush_Default    = new LinearGradientBrush(
            new GradientStopCollection {
                new GradientStop(Color.FromArgb(200, 128, 128, 255), 0),
                new GradientStop(Color.FromArgb(176, 128, 128, 255), 0.4),
                new GradientStop(Color.FromArgb(128, 128, 128, 255), 0.6),
                new GradientStop(Color.FromArgb(96, 128, 128, 255), 1),
            }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1), };

        /// <summary>
        /// Opaque frame background used by UpdateVisual while IsDockFocus is true; it is paired
        /// with the half-transparent LightPart_DockFocused on PART_Light.
        /// </summary>
        public static Brush Background_DockFocused      = new SolidColorBrush(Color.FromArgb(255, 192, 192, 255));
        public static Brush LightPart_DockFocused       = new SolidColorBrush(Color.FromArgb(128, 192, 192, 255));
        /// <summary>
        /// Grey frame background used while IsDockFocus is false; it is paired with the
        /// half-transparent white LightPart_DockUnfocused.
        /// </summary>
        public static Brush Background_DockUnfocused    = new SolidColorBrush(Color.FromArgb(255, 160, 160, 160));
        public static Brush LightPart_DockUnfocused     = new SolidColorBrush(Color.FromArgb(128, 255, 255, 255));
        

        /// <summary> 关联的树。</summary>
        public static readonly DependencyProperty TreeProperty              = DependencyProperty.Register(nameof(Tree), typeof(MDockTree), typeof(MDockAdor), new PropertyMetadata(null, new(OnPropertyChanged_Tree)));
        
        /// <summary> 所关联内容的视觉图标。</summary>
        public static readonly DependencyProperty IconProperty              = DependencyProperty.Register(nameof(Icon), typeof(ImageSource), typeof(MDockAdor), new PropertyMetadata(null, new(OnPropertyChanged_Icon)));

        /// <summary> 所关联内容的标识名。</summary>
        public static readonly DependencyProperty HeaderProperty            = DependencyProperty.Register(nameof(Header), typeof(object), typeof(MDockAdor), new PropertyMetadata(string.Empty, new(OnPropertyChanged_Header)));

        /// <summary> 是否具有焦点。</summary>
        public static readonly DependencyProperty IsDockFocusProperty       = DependencyProperty.Register(nameof(IsDockFocus), typeof(bool), typeof(MDockAdor), new PropertyMetadata(false, new(OnPropertyChanged_IsDockFocus)));

        /// <summary> 是否浮动状态。</summary>
        public static readonly DependencyProperty IsFloatProperty           = DependencyProperty.Register(nameof(IsFloat), typeof(bool), typeof(MDockAdor), new PropertyMetadata(false, new(OnPropertyChanged_IsFloat)));

        /// <summary> 自动隐藏的位置。</summary>
        public static readonly DependencyProperty AutoHideDirectionProperty = DependencyProperty.Register(nameof(AutoHideDirection), typeof(Enum_MDock), typeof(MDockAdor), new PropertyMetadata(Enum_MDock.Content, new(OnPropertyChanged_AutoHideDirection)));

        #endregion

        #region 变量
        

        #region Part 属性

        /// <summary>
        /// Cached in OnApplyTemplate and null before that, which is why UpdateCollapsed null-checks
        /// each part; UpdateCollapsed sets this row's height to 0 or 20 pixels.
        /// </summary>
        private RowDefinition           rd_titlegriddef;
        private Border                  ui_titleback;
        private StackPanel              ui_title;
        private StackPanel              ui_titlebuttons;
        /// <summary>
        /// Filled in OnApplyTemplate. UpdateButtons uses index 0 for the menu, index 1 for the
        /// state toggle and index 2 for close, and does nothing while the list has fewer than three
        /// items.
        /// </summary>
        private List<MDockAdorButton>   buttons;

        #endregion

        /// <summary>
        /// Built by InitializeCommands and set back to null by ReleaseCommands; the Menu button and
        /// OnLostKeyboardFocus both check it for null.
        /// </summary>
        private ContextMenu             ctxmenu;

        #endregion

        #region 构造器

        /// <summary>
        /// Freezing makes the shared static brushes unmodifiable, so every instance can use the
        /// same objects, including across threads.
        /// </summary>
        static MDockAdor()
        {
            TitleBrush_Default.Freeze();
            TitleActiveBrush_Default.Freeze();
            Background_DockFocused.Freeze();
            LightPart_DockFocused.Freeze();
            Background_DockUnfocused.Freeze();
            LightPart_DockUnfocused.Freeze();
        }

        /// <summary> 构造器。</summary>
        public MDockAdor()
        {
            // Created before InitializeComponent so that UpdateButtons and ReleaseButtons always
            // find a list, even if the template is never applied.
            buttons         = new();

            InitializeComponent();

            VerticalAlignment   = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Stretch;

            // Runs after InitializeComponent because it writes to the named PART_ elements. With
            // the default values (not floating, direction Content, unfocused) it takes the docked,
            // unfocused branch.
            UpdateVisual();
        }
        /// <summary> 释放资源。</summary>
        public void Dispose()
        {
            // Setting Tree to null runs OnTreeChanged. That removes the handlers on the old tree
            // and its content and clears the tree's Ador back-reference before the menu and
            // buttons are released.
            Tree = null;

            ReleaseCommands();
            ReleaseButtons();
        }

        #endregion

        #region 属性

        /// <summary> 关联的树。</summary>
        public MDockTree Tree 
        { 
            get => (MDockTree)GetValue(TreeProperty); 
            set => SetValue(TreeProperty, value); 
        }
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Sends the change to the virtual instance method, so derived classes can override
            // OnTreeChanged.
            if (d is MDockAdor ador) ador.OnTreeChanged(e);
        }
        /// <summary> 当 <see cref="Tree"/> 属性的值变更时被调用。</summary>
        /// <param name="e"> 事件参数。</param>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Undoes exactly what the new-tree branch below attached when this tree was assigned,
            // so the old tree and its content stop updating this frame.
            if (e.OldValue is MDockTree oldValue)
            {
                oldValue.Post -= OnTreeReceive;
                // Clears the back-reference so the old tree no longer points at this frame.
                oldValue.Ador = null;

                if (oldValue.Content is INotifyPropertyChanged npc) 
                    npc.PropertyChanged -= OnContentPropertyChanged;
                if (oldValue.Content is FrameworkElement fe) 
                    fe.IsVisibleChanged -= OnContentIsVisibleChanged;
            }
            if (e.NewValue is MDockTree newValue)
            {
                // The tree's Post events drive OnTreeReceive from here on, and Ador lets the tree
                // reach this frame.
                newValue.Post += OnTreeReceive;
                newValue.Ador = this;

                if (newValue.Content is INotifyPropertyChanged npc) 
                    npc.PropertyChanged += OnContentPropertyChanged;
                if (newValue.Content is FrameworkElement fe) 
                    fe.IsVisibleChanged += OnContentIsVisibleChanged;
            }

            // The stored float position goes through the IMResizeObject setters, so it is clamped
            // to the main window as it is applied.
            if (Tree != null)
            {
                ((IMResizeObject)this).X    = Tree.FloatPos.X;
                ((IMResizeObject)this).Y    = Tree.FloatPos.Y;
            }
            // With no tree the frame is never shown as focused or floating.
            IsDockFocus     = Tree?.IsFocused ?? false;
            IsFloat         = Tree?.IsSingleFloat() ?? false;

            // UpdateBase sets icon, header, hosted content and visibility; UpdateCollapsed sizes
            // the title row; UpdateButtons assigns the button roles for the new tree's state.
            UpdateBase();
            UpdateCollapsed();
            UpdateButtons();

            InvalidateVisual();
        }

        /// <summary> 所关联内容的视觉图标。</summary>
        public ImageSource Icon        { get => (ImageSource)GetValue(IconProperty); set => SetValue(IconProperty, value); }
        private static void OnPropertyChanged_Icon(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockAdor ador) ador.OnIconChanged(e);
        }
        /// <summary> 当 <see cref="Icon"/> 属性的值变更时被调用。</summary>
        /// <param name="e"> 事件参数。</param>
        protected virtual void OnIconChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary> 所关联内容的标识名。</summary>
        public object Header        { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        private static void OnPropertyChanged_Header(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockAdor ador) ador.OnHeaderChanged(e);
        }
        /// <summary> 当 <see cref="Header"/> 属性的值变更时被调用。</summary>
        /// <param name="e"> 事件参数。</param>
        protected virtual void OnHeaderChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary> 是否具有焦点。</summary>
        public bool IsDockFocus     { get => (bool)GetValue(IsDockFocusProperty); private set => SetValue(IsDockFocusProperty, value); }
        private static void OnPropertyChanged_IsDockFocus(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockAdor ador) ador.OnIsDockFocusChanged(e);
        }
        /// <summary> 当 <see cref="IsDockFocus"/> 属性的值变更时被调用。</summary>
        /// <param name="e"> 事件参数。</param>
        protected virtual void OnIsDockFocusChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary> 是否浮动状态。</summary>
        public bool IsFloat
        {
            get => (bool)GetValue(IsFloatProperty);
            private set => SetValue(IsFloatProperty, value);
        }
        private static void OnPropertyChanged_IsFloat(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockAdor ador) ador.OnIsFloatChanged(e);
        }
        /// <summary> 当 <see cref="IsFloat"/> 属性的值变更时被调用。</summary>
        /// <param name="e"> 事件参数。</param>
        protected virtual void OnIsFloatChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary> 自动隐藏的位置。</summary>
        public Enum_MDock AutoHideDirection
        {
            get => (Enum_MDock)GetValue(AutoHideDirectionProperty);
            private set => SetValue(AutoHideDirectionProperty, value);
        }
        private static void OnPropertyChanged_AutoHideDirection(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockAdor ador) ador.OnAutoHideDirectionChanged(e);
        }
        /// <summary> 当 <see cref="AutoHideDirection"/> 属性的值变更时被调用。</summary>
        /// <param name="e"> 事件参数。</param>
        protected virtual void OnAutoHideDirectionChanged(DependencyPropertyChangedEventArgs e) { }

        #endregion

        #region 函数

        #region 操作

        /// <summary> 初始化所有命令。</summary>
        protected void InitializeCommands()
        {
            // A new menu is built each time the template is applied. It holds four items in this
            // order: float, pinned, auto-hide and hide.
            ctxmenu = new ContextMenu();
            ctxmenu.Opened += CtxMenu_Opened;
            ctxmenu.Closed += CtxMenu_Closed;
                
            // Anchoring the menu to this frame also lets OnLostKeyboardFocus recognise it through
            // IsAncestorOf(PlacementTarget); Focusable false keeps the menu itself from taking
            // keyboard focus.
            ctxmenu.PlacementTarget = this;
            ctxmenu.Focusable = false;

            // Each item gets its command from App.MC.GetCommand; no header text is set here.
            ICommand cmd_single = App.MC.GetCommand(Enum_MUICommand.Dock_Float);
            MenuItem mi_single = new() { Command = cmd_single };
            ctxmenu.Items.Add(mi_single);

            ICommand cmd_float = App.MC.GetCommand(Enum_MUICommand.Dock_Pinned);
            MenuItem mi_float = new() { Command = cmd_float };
            ctxmenu.Items.Add(mi_float);

            ICommand cmd_hide = App.MC.GetCommand(Enum_MUICommand.Dock_AutoHide);
            MenuItem mi_hide = new() { Command = cmd_hide };
            ctxmenu.Items.Add(mi_hide);

            ICommand cmd_close = App.MC.GetCommand(Enum_MUICommand.Dock_Hide);
            MenuItem mi_close = new() { Command = cmd_close };
            ctxmenu.Items.Add(mi_close);
        }
        /// <summary> 释放所有命令。</summary>
        protected void ReleaseCommands()
        {
            // Safe to call more than once: after the first call ctxmenu is null and the block is
            // skipped.
            if (ctxmenu != null)
            {
                // The cast holds because InitializeCommands adds only MenuItem objects.
                foreach (var item in ctxmenu.Items)
                    ((MenuItem)item).Command = null;
                ctxmenu.Opened -= CtxMenu_Opened;
                ctxmenu.Closed -= CtxMenu_Closed;

                ctxmenu.PlacementTarget = null;
                ctxmenu.Items.Clear();
                ctxmenu = null;
            }
        }

        /// <summary> 更新组件。</summary>
        public void UpdateBase()
        {
            // Icon and Header become null when there is no tree or when its content does not
            // implement IMDockContent.
            IMDockContent imdc = Tree?.Content is IMDockContent ? (IMDockContent)Tree.Content : null;

            Icon = imdc != null ? imdc.Icon : null;
            Header = imdc != null ? imdc.Header : null;

            PART_BorderContainer.Content = Tree?.Content;

            // Inside a tab bar the frame is visible only if this tree is the selected tab and is
            // itself visible; in auto-hide it is always visible; otherwise it follows
            // Tree.IsVisible; with no tree it is collapsed. For example, a visible tree whose tab
            // bar has another tab selected is collapsed.
            if (Tree?.TabBar != null) this.Visibility = Tree.TabBar.SelectedItem == Tree && Tree.IsVisible ? Visibility.Visible : Visibility.Collapsed;
            else if (Tree?.IsAutoHide == true) this.Visibility = Visibility.Visible;
            else if (Tree != null) this.Visibility = Tree.IsVisible ? Visibility.Visible : Visibility.Collapsed;
            else this.Visibility = Visibility.Collapsed;                
        }

        /// <summary> 更新焦点状态。</summary>
        protected void UpdateFocus()
        {
            if (Tree == null) return;
        }

        /// <summary> 更新折叠状态。</summary>
        protected void UpdateCollapsed()
        {
            if (Tree == null) return;
            // A collapsed title sets the row to 0 pixels and hides the title, its background and
            // the buttons; otherwise the row is restored to 20 pixels and all three are shown.
            if (Tree.IsAdornatorCollapsed == true)
            {
                if (rd_titlegriddef != null) rd_titlegriddef.Height = new GridLength(0, GridUnitType.Pixel);
                if (ui_title != null) ui_title.Visibility = Visibility.Collapsed;
                if (ui_titleback != null) ui_titleback.Visibility = Visibility.Collapsed;
                if (ui_titlebuttons != null) ui_titlebuttons.Visibility = Visibility.Collapsed;
            }
            else
            {
                if (rd_titlegriddef != null) rd_titlegriddef.Height = new GridLength(20, GridUnitType.Pixel);
                if (ui_title != null) ui_title.Visibility = Visibility.Visible;
                if (ui_titleback != null) ui_titleback.Visibility = Visibility.Visible;
                if (ui_titlebuttons != null) ui_titlebuttons.Visibility = Visibility.Visible;
            }
        }

        /// <summary> 更新外观。</summary>
        protected void UpdateVisual()
        {
            // 判断窗口状态
            if (IsFloat == true)
            {
                // Floating: the light strip is shown, with no inner margin and no outer border.
                PART_Light.Visibility = Visibility.Visible;
                PART_Border.Margin = new Thickness(0);
                this.BorderThickness = new Thickness(0);
            }
            else if (AutoHideDirection == Enum_MDock.Left)
            {
                // In the auto-hide cases the 5-pixel margin is on the side opposite the named
                // edge. Left puts it on the right, Right on the left, Up at the bottom and Down at
                // the top.
                PART_Light.Visibility = Visibility.Visible; 
                PART_Border.Margin = new Thickness(2, 2, 5, 2);
                this.BorderThickness = new Thickness(1.5);
            }
            else if (AutoHideDirection == Enum_MDock.Right)
            {
                PART_Light.Visibility = Visibility.Visible;
                PART_Border.Margin = new Thickness(5, 2, 2, 2);
                this.BorderThickness = new Thickness(1.5);
            }
            else if (AutoHideDirection == Enum_MDock.Up)
            {
                PART_Light.Visibility = Visibility.Visible;
                PART_Border.Margin = new Thickness(2, 2, 2, 5);
                this.BorderThickness = new Thickness(1.5);
            }
            else if (AutoHideDirection == Enum_MDock.Down)
            {
                PART_Light.Visibility = Visibility.Visible;
                PART_Border.Margin = new Thickness(2, 5, 2, 2);
                this.BorderThickness = new Thickness(1.5);
            }
            else
            {
                // Any other direction, including the default Content, counts as docked: the light
                // strip is collapsed and the margin is a uniform 2.
                PART_Light.Visibility = Visibility.Collapsed;
                PART_Border.Margin = new Thickness(2);
                this.BorderThickness = new Thickness(1.5);
            }

            // The background and light-strip brushes are this class's statics, while the title
            // background and header foreground come from MDockPanel.GlobalVisualStyle.
            if (IsDockFocus == true)
            {
                this.Background = Background_DockFocused;
                PART_Light.Background = LightPart_DockFocused;
                PART_TitleBack.Background = MDockPanel.GlobalVisualStyle.AdornatorTitleActiveBrush;
                PART_Header.Foreground = MDockPanel.GlobalVisualStyle.AdornatorActiveForeground;
            }
            else
            {
                this.Background = Background_DockUnfocused;
                PART_Light.Background = LightPart_DockUnfocused;
                PART_TitleBack.Background = MDockPanel.GlobalVisualStyle.AdornatorTitleBrush;
                PART_Header.Foreground = MDockPanel.GlobalVisualStyle.AdornatorForeground;
            }
        }

        /// <summary> 更新工具栏按钮。</summary>
        protected void UpdateButtons()
        {
            // Returns until OnApplyTemplate has created all three buttons, so calls made from
            // OnTreeChanged before the template exists leave the buttons unset.
            if (buttons.Count() < 3) return;
            if (Tree == null)
            {
                // With no tree all three buttons get None.
                buttons[2].E = Enum_MDockAdorButton.None;                    
                buttons[1].E = Enum_MDockAdorButton.None;    
                buttons[0].E = Enum_MDockAdorButton.None;
            }
            else
            {
                buttons[2].E = Enum_MDockAdorButton.Close;      // 关闭
                buttons[0].E = Enum_MDockAdorButton.Menu;       // 菜单
                // Button 1 shows Maximize for a single floating tree and None for a float that
                // holds a group. It shows Pinned in auto-hide and AutoHide when docked.
                if (Tree.IsFloat())
                {
                    if (Tree.IsSingleFloat())
                        buttons[1].E = Enum_MDockAdorButton.Maximize;   // 最大化
                    else
                        buttons[1].E = Enum_MDockAdorButton.None;       // 无
                }
                else if (Tree.IsAutoHide)
                    buttons[1].E = Enum_MDockAdorButton.Pinned;         // 归位
                else
                    buttons[1].E = Enum_MDockAdorButton.AutoHide;       // 自动隐藏
            }
        }
        /// <summary> 释放所有按钮。</summary>
        internal void ReleaseButtons()
        {
            // Reverses each setting OnApplyTemplate made on a button: both handlers, the focus
            // binding and chrome hit-testing.
            foreach (var item in buttons)
            {
                item.PreviewMouseDown -= OnButtonPreviousMouseDown;
                item.Click -= OnButtonClick;
                BindingOperations.ClearBinding(item, MDockAdorButton.IsDockFocusProperty);
                WindowChrome.SetIsHitTestVisibleInChrome(item, false);
            }
            // Once the list is empty, UpdateButtons returns early.
            buttons.Clear();
        }

        #endregion

        #region 系统基类函数

        /// <summary> 应用模板。</summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Caches the template parts for UpdateCollapsed, which works with these fields.
            rd_titlegriddef = PART_TitleGridDef;
            ui_titleback = PART_TitleBack;
            ui_title = PART_Title;
            ui_titlebuttons = PART_TitleButtons;

            // Buttons are created only when the panel is empty, so applying the template again
            // does not add a second set.
            if (ui_titlebuttons != null && ui_titlebuttons.Children.Count == 0)
            {
                for (int i = 0; i < 3; ++i)
                {
                    MDockAdorButton button = new();
                    // Each button follows this frame's IsDockFocus through a one-way binding, so
                    // its look changes with focus.
                    Binding bi = new("IsDockFocus") { Source = this, Mode = BindingMode.OneWay };
                    BindingOperations.SetBinding(button, MDockAdorButton.IsDockFocusProperty, bi);
                    button.PreviewMouseDown += OnButtonPreviousMouseDown;
                    button.Click += OnButtonClick;
                    // Lets clicks reach the buttons when they sit inside a WindowChrome caption
                    // area, which would otherwise take the hit test.
                    WindowChrome.SetIsHitTestVisibleInChrome(button, true);
                    buttons.Add(button);
                    ui_titlebuttons.Children.Add(button);
                }
            }

            // Rebuilds the context menu each time the template is applied.
            InitializeCommands();

            // Re-applies title collapse and button roles now that the parts exist, because earlier
            // calls had no parts to update.
            UpdateCollapsed();
            UpdateButtons();
        }

        #endregion

        #endregion

        #region 事件处理器

        // IMResizeObject 
        double IMResizeObject.X { get => Canvas.GetLeft(this); set => Canvas.SetLeft(this, Math.Max(Math.Min(value, App.MW.ActualWidth - 20), - ActualWidth + 20)); }
        /// <summary>
        /// Y is clamped to between 32 and App.MW.ActualHeight − 20; with a height of 800, a value
        /// of 900 becomes 780 and a value of 10 becomes 32. X above is clamped to between
        /// −ActualWidth + 20 and App.MW.ActualWidth − 20, so at least 20 pixels of the frame stay
        /// inside horizontally.
        /// </summary>
        double IMResizeObject.Y { get => Canvas.GetTop(this); set => Canvas.SetTop(this, Math.Max(Math.Min(value, App.MW.ActualHeight - 20), 32)); }
        double IMResizeObject.ActualWidth { get => this.ActualWidth; }
        double IMResizeObject.ActualHeight { get => this.ActualHeight; }
        /// <summary>
        /// Resize thickness and top-line height come from MDockPanel statics shared by all frames.
        /// </summary>
        double IMResizeObject.ResizeThickness { get => MDockPanel.FloatResizeThickness; }
        double IMResizeObject.ToplineHeight { get => MDockPanel.DragThickness; }
        Cursor IMResizeObject.Cursor { get => this.Cursor; set => this.Cursor = value; }

        // IMDockAdor
        bool IMDockAdor.IsVisible { get => this.IsVisible; }
        Visibility IMDockAdor.Visibility { get => this.Visibility; set => this.Visibility = value; }

        private void CtxMenu_Opened(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Closing the menu ends auto-show. OnLostKeyboardFocus keeps auto-show while the menu is
        /// open and leaves this step to happen here.
        /// </summary>
        private void CtxMenu_Closed(object sender, RoutedEventArgs e)
        {
            if (Tree != null) Tree.IsAutoShow = false;
        }

        /// <summary> 当获得键盘焦点时被调用。</summary>
        /// <param name="e"> 事件参数。</param>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            // Only the tree is marked focused here; IsDockFocus follows later from the tree's
            // IsFocused through OnTreeReceive.
            if (Tree != null) Tree.IsFocused = true;
        }

        /// <summary> 当失去键盘焦点时被调用。</summary>
        /// <param name="e"> 事件参数。</param>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // Auto-show is kept in four cases: focus moves to an element inside this frame; it
            // moves to a ComboBox item whose ComboBox is inside; it moves to a context menu placed
            // on something inside; or a MenuItem takes focus from an MTreeView.
            base.OnLostKeyboardFocus(e);
            try
            {
                if (e.NewFocus is DependencyObject)
                {
                    if (this.IsAncestorOf((DependencyObject)e.NewFocus)) return;
                    var comboboxitem = WPFExtends.FindAncestor<ComboBoxItem>((DependencyObject)e.NewFocus);
                    ComboBox combobox = null;
                    if (comboboxitem != null)
                    {
                        // Finds the item's owning ComboBox by reading the non-public
                        // ParentComboBox property through the type's DeclaredProperties via
                        // reflection.
                        var p = comboboxitem.GetType();
                        combobox = (p.GetType().
                            GetProperty("DeclaredProperties").GetValue(p)
                            as IEnumerable<System.Reflection.PropertyInfo>)
                            .FirstOrDefault((_prop) => _prop.Name.Equals("ParentComboBox"))
                            .GetValue(comboboxitem) as ComboBox;
                    }
                    if (combobox != null && IsAncestorOf(combobox)) return;
                }
                if (e.NewFocus is ContextMenu)
                {
                    var menu = (ContextMenu)e.NewFocus;
                    if (menu.PlacementTarget != null && IsAncestorOf(menu.PlacementTarget)) return;
                }
                if (e.NewFocus is MenuItem && e.OldFocus is Draverio.Common.UI.MTreeView) return;
            }
            catch (Exception) { }

            // While this frame's own menu is open, focus moving to it does not hide the frame.
            if (ctxmenu != null && ctxmenu.IsOpen) return;
            if (Tree != null) Tree.IsAutoShow = false;
        }

        /// <summary> 当更改了依赖属性的值时被调用。</summary>
        /// <param name="e"> 事件参数。</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // These are the three properties UpdateVisual reads, so it runs again whenever any of
            // them changes.
            if (e.Property == IsFloatProperty || e.Property == AutoHideDirectionProperty || e.Property == IsDockFocusProperty) 
                UpdateVisual();
        }
        /// <summary> 当重新定义此元素呈现的大小时被调用。</summary>
        /// <param name="sizeInfo"> 事件参数。</param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            if (Tree == null) return;
            // For a floating tree with Count 0, the tree is measured and arranged directly at the
            // frame's new size.
            if (Tree.E == Enum_MDock.Float && Tree.Count == 0) 
            { 
                Tree.Measure(sizeInfo.NewSize); 
                Tree.Arrange(new Rect(sizeInfo.NewSize)); 
            }
        }

        /// <summary> 关联内容相关属性变更时被调用。</summary>
        private void OnContentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is IMDockContent imdc)
            {
                switch (e.PropertyName)
                {
                    // The labels expand to "Header" and "Icon", which match the IMDockContent
                    // property names that were raised.
                    case nameof(Header): Header = imdc != null ? imdc.Header : null; break;
                    case nameof(Icon): Icon = imdc != null ? imdc.Icon : null; break;

                }
            }
        }

        /// <summary> 关联内容显示状态变更事件。</summary>
        private void OnContentIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Acts only on a change from hidden to shown, and moves keyboard focus to the
            // hosted content.
            if (e.Property == UIElement.IsVisibleProperty && !(bool)e.OldValue && (bool)e.NewValue && PART_BorderContainer.Content is IInputElement element)
            {
                // Both the element's own focus and keyboard focus are set, so keyboard input goes
                // to the content as soon as it appears.
                element.Focus();
                Keyboard.Focus(element);
            }
        }

        /// <summary> 关联树收到事件时被调用。</summary>
        private void OnTreeReceive(object sender, MDockEventArgs e)
        {
            // Events from any other tree are ignored.
            if (e.Tree != Tree) return;
            if (e.E == Enum_MDockEvent.PropChanging)
            {
                // Before the content is replaced, handlers are removed from the outgoing content.
                // The matching PropChanged branch attaches them to the new content.
                if (e.PropName.Equals(nameof(Tree.Content)))
                {
                    if (Tree.Content is INotifyPropertyChanged npc) npc.PropertyChanged -= OnContentPropertyChanged;
                    if (Tree.Content is FrameworkElement fe) fe.IsVisibleChanged -= OnContentIsVisibleChanged;
                    return;
                }
            }
            else if (e.E == Enum_MDockEvent.PropChanged)
            {
                if (e.PropName.Equals(nameof(Tree.Content)))
                {
                    if (Tree.Content is INotifyPropertyChanged npc) npc.PropertyChanged += OnContentPropertyChanged;
                    if (Tree.Content is FrameworkElement fe) fe.IsVisibleChanged += OnContentIsVisibleChanged;

                    // Only the hosted content is swapped here; icon and header are not refreshed
                    // until the content raises its own property changes or UpdateBase runs.
                    PART_BorderContainer.Content = Tree?.Content;
                }
                else
                switch (e.PropName)
                {
                    // Setting IsDockFocus triggers UpdateVisual through OnPropertyChanged.
                    case nameof(Tree.IsFocused): IsDockFocus = Tree.IsFocused; break;

                    case nameof(Tree.IsVisible):
                    case nameof(Tree.IsAutoHide):
                    case nameof(Tree.IsAutoShow):

                        // Visibility and auto-hide changes recompute frame visibility and button
                        // roles. In auto-hide, the tree's E becomes the direction that
                        // UpdateVisual uses for margins.
                        UpdateBase();
                        UpdateButtons();
                        
                        if (Tree.IsAutoHide == true) AutoHideDirection = Tree.E;
                        break;

                    case nameof(Tree.E):
                        // IsFloat is true only for a single floating tree, so a float that holds a
                        // group keeps the docked look.
                        IsFloat = Tree.IsSingleFloat();
                        if (Tree.IsAutoHide == true) AutoHideDirection = Tree.E;
                        break;
                }
            }
        }

        /// <summary> 工具栏按钮预鼠标左键按下时被调用。 </summary>
        private void OnButtonPreviousMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Pressing a button first moves keyboard focus into the hosted content. That raises
            // OnGotKeyboardFocus and marks the tree focused before the Click handler runs a dock
            // command.
            if (PART_BorderContainer.Content is IInputElement element)
            {
                element.Focus();
                Keyboard.Focus(element);
            }
        }
        /// <summary> 工具栏按钮被点击时被调用。</summary>
        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            if (sender is not MDockAdorButton button) return;
            // Focus is set again on click for when the press left focus elsewhere.
            if (PART_BorderContainer.Content is IInputElement element)
            {
                element.Focus();
                Keyboard.Focus(element);
            }
            switch (button.E)
            {
                // Opens the menu from InitializeCommands; it does nothing after ReleaseCommands.
                case Enum_MDockAdorButton.Menu: if (ctxmenu != null) ctxmenu.IsOpen = true; break;
                // Close, Pinned and AutoHide each run their dock command through
                // MDockPanel.RootPanel.Execute; no tree is passed in.
                case Enum_MDockAdorButton.Close: MDockPanel.RootPanel.Execute(App.MC.GetCommand(Enum_MUICommand.Dock_Hide)); break;  
                case Enum_MDockAdorButton.Pinned: MDockPanel.RootPanel.Execute(App.MC.GetCommand(Enum_MUICommand.Dock_Pinned)); break;
                case Enum_MDockAdorButton.AutoHide: MDockPanel.RootPanel.Execute(App.MC.GetCommand(Enum_MUICommand.Dock_AutoHide)); break;
                // Maximize and Restore take no action in this handler.
                case Enum_MDockAdorButton.Maximize: 
                case Enum_MDockAdorButton.Restore: break;
            }
        }

        #endregion
    }
}
