/*
 * Renders one row of a property tree for the MPropTreeItem held in DataContext, as a two-column
 * grid with a name cell and a value cell, or, for Children items, a full-width group header with
 * an expand button. Setting DataContext links the item's View back to this control and runs
 * Update. UpdateBinding lays out the row and binds its text to the item's Data. UpdateSelect then
 * colours the row from the root's brush list and, while the row is selected and the tree holds
 * focus, moves one of the static editors into the value cell. The static editors are single
 * instances shared by every row, so each is detached from its previous row before being placed,
 * and its bindings are cleared when its row stops editing.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Draverio.UDVs;
using Draverio.Common.Properties;

namespace Draverio.Common.UI.PropTrees
{
    /// <summary>
    /// 属性树 - 节点视图体(只用于视图)
    /// </summary>
    public class MPropTreeItemView : UserControl
    {
        /// <summary>
        /// Fallback brushes used by UpdateSelect whenever the root is missing or GetBrushListItem
        /// returns null; they are public static fields, so a change here affects every row.
        /// </summary>
        public static Brush Background_GroupTitle = new SolidColorBrush(Color.FromArgb(255, 216, 216, 216));
        public static Brush Foreground_GroupTitle = new SolidColorBrush(Color.FromArgb(255, 000, 000, 000));
        public static Brush Background_CellNormal = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
        public static Brush Foreground_CellNormal = new SolidColorBrush(Color.FromArgb(255, 000, 000, 000));
        public static Brush BorderBrush_CellNormal = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
        public static Brush Background_CellMouseOver = new SolidColorBrush(Color.FromArgb(255, 224, 224, 255));
        public static Brush Foreground_CellMouseOver = new SolidColorBrush(Color.FromArgb(255, 000, 000, 000));
        public static Brush BorderBrush_CellMouseOver = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
        public static Brush Background_CellSelectedFocus = new SolidColorBrush(Color.FromArgb(255, 101, 100, 138));
        public static Brush Foreground_CellSelectedFocus = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
        public static Brush BorderBrush_CellSelectedFocus = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
        public static Brush Background_CellSelectedUnfocus = new SolidColorBrush(Color.FromArgb(255, 112, 112, 112));
        public static Brush Foreground_CellSelectedUnfocus = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
        public static Brush BorderBrush_CellSelectedUnfocus = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
        /// <summary>
        /// A single TextBox shared by every row; NaN width and height mean automatic sizing, so
        /// together with Stretch it fills the value cell of whichever row currently hosts it.
        /// </summary>
        private static TextBox Common_TextBox 
            = new TextBox() { Width = double.NaN, Height = double.NaN, VerticalAlignment = VerticalAlignment.Stretch, HorizontalAlignment = HorizontalAlignment.Stretch };
        private static ComboBox Common_ComboBox 
            = new ComboBox() { Width = double.NaN, Height = double.NaN, VerticalAlignment = VerticalAlignment.Stretch, HorizontalAlignment = HorizontalAlignment.Stretch };
        /// <summary>
        /// The same shared-instance rule applies to the value box, check box and "..." button
        /// below: at any moment each can sit in at most one row's visual tree.
        /// </summary>
        private static MValueBox Common_ValueBox
            = new MValueBox() { Width = double.NaN, Height = double.NaN, VerticalAlignment = VerticalAlignment.Stretch, HorizontalAlignment = HorizontalAlignment.Stretch };
        private static CheckBox Common_CheckBox
            = new CheckBox() { VerticalAlignment = VerticalAlignment.Stretch, HorizontalAlignment = HorizontalAlignment.Left };
        private static MButton Common_MoreButton
            = new MButton() { HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Stretch, Height = double.NaN, Content = "..." };

        /// <summary>
        /// bd_0 and tl_0 form the name cell in column 0, and bd_1 and tl_1 form the value cell in
        /// column 1; bn_expand takes tl_0's place inside bd_0 on group rows.
        /// </summary>
        private Grid ui_grid;
        private ColumnDefinition cd_0;
        private ColumnDefinition cd_1;
        private Border bd_0;
        private Border bd_1;
        private TextBlock tl_0;
        private TextBlock tl_1;
        private MPropTreeExpandButton bn_expand;

        /// <summary>
        /// Each shared editor takes keyboard focus as soon as it is loaded, so placing it into a
        /// selected row puts the caret in it without a further click.
        /// </summary>
        static MPropTreeItemView()
        {
            Common_TextBox.Loaded += Common_TextBox_Loaded;
            Common_ComboBox.Loaded += Common_ComboBox_Loaded;
            Common_ValueBox.Loaded += Common_ValueBox_Loaded;
            Common_CheckBox.Loaded += Common_CheckBox_Loaded;
        }
        /// <summary>
        /// Loaded fires again each time the shared control is moved into a new loaded tree, so
        /// focus follows the editor from row to row.
        /// </summary>
        private static void Common_CheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(Common_CheckBox);
        }
        private static void Common_ValueBox_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(Common_ValueBox);
        }
        private static void Common_ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(Common_ComboBox);
        }
        private static void Common_TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(Common_TextBox);
        }

        public MPropTreeItemView()
        {
            Initialize();
        }

        /// <summary>
        /// Null when DataContext is empty or holds anything other than an MPropTreeItem; every
        /// update method checks for this first.
        /// </summary>
        public MPropTreeItem Core
        {
            get { return DataContext as MPropTreeItem; }
        }

        /// <summary>
        /// Builds the fixed element tree once; later updates only change column placement,
        /// children, borders and bindings.
        /// </summary>
        protected void Initialize()
        {
            ui_grid = new Grid();
            cd_0 = new ColumnDefinition();
            cd_1 = new ColumnDefinition();
            bd_0 = new Border();
            bd_1 = new Border();
            tl_0 = new TextBlock();
            tl_1 = new TextBlock();
            bn_expand = new MPropTreeExpandButton();

            tl_0.VerticalAlignment = VerticalAlignment.Center;
            tl_0.HorizontalAlignment = HorizontalAlignment.Left;
            tl_0.Margin = new Thickness(2);

            tl_1.VerticalAlignment = VerticalAlignment.Center;
            tl_1.HorizontalAlignment = HorizontalAlignment.Left;
            tl_1.Margin = new Thickness(2);

            bd_0.VerticalAlignment = VerticalAlignment.Stretch;
            bd_0.HorizontalAlignment = HorizontalAlignment.Stretch;
            bd_1.VerticalAlignment = VerticalAlignment.Stretch;
            bd_1.HorizontalAlignment = HorizontalAlignment.Stretch;

            bd_0.Child = tl_0;
            bd_1.Child = tl_1;

            Grid.SetColumn(bd_0, 0);
            Grid.SetColumn(bd_1, 1);

            Grid.SetIsSharedSizeScope(ui_grid, true);
            cd_0.SharedSizeGroup = "MPropTreeName";
            // The name column sizes to its content but is at least 160 wide; the value column
            // takes the remaining width with a minimum of 200.
            cd_0.Width = new GridLength(1, GridUnitType.Auto);
            cd_0.MinWidth = 160;
            cd_1.Width = new GridLength(1, GridUnitType.Star);
            cd_1.MinWidth = 200;

            ui_grid.ColumnDefinitions.Add(cd_0);
            ui_grid.ColumnDefinitions.Add(cd_1);

            ui_grid.Children.Add(bd_0);
            ui_grid.Children.Add(bd_1);

            Content = ui_grid;
        }

        /// <summary>
        /// 刷新数据时调用
        /// </summary>
        public void Update()
        {
            // UpdateSelect decides editor placement and brushes inside the layout UpdateBinding
            // sets (for example bd_1 back in column 1 for non-group rows), so the binding pass
            // runs first.
            UpdateBinding();
            UpdateSelect();
        }

        /// <summary>
        /// 只刷新Binding属性时调用
        /// </summary>
        public void UpdateBinding()
        {
            // When the row has no item, the text blocks lose their data and bindings so they stop
            // reflecting a previously shown item; layout and brushes stay as they were.
            var core = Core;
            if (core == null)
            {
                tl_0.DataContext = null;
                tl_1.DataContext = null;
                BindingOperations.ClearBinding(tl_0, TextBlock.TextProperty);
                BindingOperations.ClearBinding(tl_1, TextBlock.TextProperty);
                return;
            }
            // Group rows stack both borders across both columns, with bd_0 holding the expand
            // button and bd_1 holding tl_1 as the title.
            if (core.Type == MPropType.Children)
            {
                Grid.SetColumn(bd_0, 0);
                Grid.SetColumn(bd_1, 0);
                Grid.SetColumnSpan(bd_0, 2);
                Grid.SetColumnSpan(bd_1, 2);

                bd_0.BorderThickness = new Thickness(0);
                bd_1.BorderThickness = new Thickness(0);

                bd_0.Child = bn_expand;

                // Each level indents by 20: at Level 0 the button starts at 4 and the title at 28,
                // at Level 2 at 44 and 68, so the title always sits 24 past the button's start.
                bn_expand.Margin = new Thickness(4 + core.Level * 20, 0, 4, 0);
                tl_1.Margin = new Thickness(28 + core.Level * 20, 0, 0, 0);

                // The title text is looked up by the item's Name in the resource table; if no
                // entry matches, GetString returns null and the title shows empty.
                tl_1.Text = Draverio.Common.Properties.Resources.ResourceManager.GetString(core.Name);

                tl_0.DataContext = core.Data;
                tl_1.DataContext = core.Data;
                // A NameBinding replaces the resource text set on tl_0; ClearBinding only clears
                // the value when a binding is present, so the plain resource text survives when
                // there is none.
                if (core.NameBinding != null)
                    BindingOperations.SetBinding(tl_0, TextBlock.TextProperty, core.NameBinding);
                else
                    BindingOperations.ClearBinding(tl_0, TextBlock.TextProperty);
                BindingOperations.ClearBinding(tl_1, TextBlock.TextProperty);
            }
            else
            {
                // Non-group rows restore the two-column layout, since the same view may have shown
                // a group header before being given this item.
                Grid.SetColumn(bd_0, 0);
                Grid.SetColumn(bd_1, 1);
                Grid.SetColumnSpan(bd_0, 1);
                Grid.SetColumnSpan(bd_1, 1);

                // Borders are drawn left, right and bottom on the name cell but only right and
                // bottom on the value cell, so neighbouring cells and rows share single grid
                // lines.
                bd_0.BorderThickness = new Thickness(1, 0, 1, 1);
                bd_1.BorderThickness = new Thickness(0, 0, 1, 1);

                // Putting tl_0 back undoes the expand button a group row may have left in bd_0.
                bd_0.Child = tl_0;

                tl_0.Text = Draverio.Common.Properties.Resources.ResourceManager.GetString(core.Name);

                tl_0.DataContext = core.Data;
                tl_1.DataContext = core.Data;
                if (core.NameBinding != null)
                    BindingOperations.SetBinding(tl_0, TextBlock.TextProperty, core.NameBinding);
                else
                    BindingOperations.ClearBinding(tl_0, TextBlock.TextProperty);
                // The value cell shows a read-only string form of the item's Binding; without one,
                // ClearValue also removes any local text such as a group title left from an
                // earlier item.
                if (core.Binding != null)
                    BindingOperations.SetBinding(tl_1, TextBlock.TextProperty, BindingToString(core.Binding));
                else
                    tl_1.ClearValue(TextBlock.TextProperty);
            }
        }

        /// <summary>
        /// 只刷新Select属性时调用
        /// </summary>
        public void UpdateSelect()
        {
            // Brushes are chosen in priority order: group header, selected with the tree focused,
            // selected without focus, mouse over, then normal. The value cell keeps the normal
            // brushes in every non-group state, so only the name cell shows the highlight.
            var core = Core;
            if(core == null)
            {
                return;
            }
            var root = core.Root;
            if (core.Type == MPropType.Children)
            {
                // Index pairs with fallbacks: 12 and 13 are group background and foreground; in
                // the branches below 0–2 are normal background, foreground and border, 3–5
                // selected-focused, 6–8 selected-unfocused and 9–11 mouse-over.
                bd_0.Background = root?.GetBrushListItem(12) ?? Background_GroupTitle;
                bd_1.Background = Brushes.Transparent;

                bd_0.BorderBrush = null;
                bd_1.BorderBrush = null;

                tl_1.Foreground = root?.GetBrushListItem(13) ?? Foreground_GroupTitle;
            }
            else if (core.IsSelected && root?.IsKeyboardFocused == true)
            {
                bd_0.Background = root?.GetBrushListItem(3) ?? Background_CellSelectedFocus;
                bd_1.Background = root?.GetBrushListItem(0) ?? Background_CellNormal;

                bd_0.BorderBrush = root?.GetBrushListItem(5) ?? BorderBrush_CellSelectedFocus;
                bd_1.BorderBrush = root?.GetBrushListItem(5) ?? BorderBrush_CellSelectedFocus;

                tl_0.Foreground = root?.GetBrushListItem(4) ?? Foreground_CellSelectedFocus;
                tl_1.Foreground = root?.GetBrushListItem(1) ?? Foreground_CellNormal;
            }
            else if(core.IsSelected)
            {
                bd_0.Background = root?.GetBrushListItem(6) ?? Background_CellSelectedUnfocus;
                bd_1.Background = root?.GetBrushListItem(0) ?? Background_CellNormal;

                bd_0.BorderBrush = root?.GetBrushListItem(8) ?? BorderBrush_CellSelectedUnfocus;
                bd_1.BorderBrush = root?.GetBrushListItem(8) ?? BorderBrush_CellSelectedUnfocus;

                tl_0.Foreground = root?.GetBrushListItem(7) ?? Foreground_CellSelectedUnfocus;
                tl_1.Foreground = root?.GetBrushListItem(1) ?? Foreground_CellNormal;
            }
            else if(IsMouseOver)
            {
                bd_0.Background = root?.GetBrushListItem(9) ?? Background_CellMouseOver;
                bd_1.Background = root?.GetBrushListItem(0) ?? Background_CellNormal;

                bd_0.BorderBrush = root?.GetBrushListItem(11) ?? BorderBrush_CellMouseOver;
                bd_1.BorderBrush = root?.GetBrushListItem(11) ?? BorderBrush_CellMouseOver;

                tl_0.Foreground = root?.GetBrushListItem(10) ?? Foreground_CellMouseOver;
                tl_1.Foreground = root?.GetBrushListItem(1) ?? Foreground_CellNormal;
            }
            else
            {
                bd_0.Background = root?.GetBrushListItem(0) ?? Background_CellNormal;
                bd_1.Background = root?.GetBrushListItem(0) ?? Background_CellNormal;

                bd_0.BorderBrush = root?.GetBrushListItem(2) ?? BorderBrush_CellNormal;
                bd_1.BorderBrush = root?.GetBrushListItem(2) ?? BorderBrush_CellNormal;

                tl_0.Foreground = root?.GetBrushListItem(1) ?? Foreground_CellNormal;
                tl_1.Foreground = root?.GetBrushListItem(1) ?? Foreground_CellNormal;
            }

            // The editor stays in place either while the root itself has focus or while focus sits
            // anywhere inside the root, such as in the editor that took focus on Loaded; without
            // the second test the editor would be removed as soon as it received focus.
            if (core.IsSelected && (
                root?.IsKeyboardFocused == true || 
                (Keyboard.PrimaryDevice.FocusedElement is DependencyObject && root != null && root.IsAncestorOf(Keyboard.PrimaryDevice.FocusedElement as DependencyObject))))
            {
                switch (core.Type)
                {
                    case MPropType.Text:
                        {
                            // A WPF element can have only one logical parent, so the shared editor
                            // is first detached from whatever row held it before being made this
                            // row's child.
                            WPFExtends.ClearParent(Common_TextBox);
                            bd_1.Child = Common_TextBox;

                            // The editor's DataContext becomes the item's Data so that the item's
                            // relative binding paths resolve against it, just as they do for the
                            // text blocks.
                            Common_TextBox.DataContext = core.Data;
                            if (core.Binding != null)
                                BindingOperations.SetBinding(Common_TextBox, TextBox.TextProperty, core.Binding);
                            else
                                BindingOperations.ClearBinding(Common_TextBox, TextBox.TextProperty);
                        }break;
                    case MPropType.SelectedItem:
                        {
                            WPFExtends.ClearParent(Common_ComboBox);
                            bd_1.Child = Common_ComboBox;

                            Common_ComboBox.DataContext = core.Data;
                            if (core.Binding != null)
                                BindingOperations.SetBinding(Common_ComboBox,  Selector.SelectedItemProperty, core.Binding);
                            else
                                BindingOperations.ClearBinding(Common_ComboBox,  Selector.SelectedItemProperty);
                            if (core.ItemsSourceBinding != null)
                                BindingOperations.SetBinding(Common_ComboBox,  ItemsControl.ItemsSourceProperty, core.ItemsSourceBinding);
                            else
                                BindingOperations.ClearBinding(Common_ComboBox,  ItemsControl.ItemsSourceProperty);
                        }break;
                    case MPropType.CheckBox:
                        {
                            WPFExtends.ClearParent(Common_CheckBox);
                            bd_1.Child = Common_CheckBox;

                            Common_CheckBox.DataContext = core.Data;
                            if (core.Binding != null)
                                BindingOperations.SetBinding(Common_CheckBox, ToggleButton.IsCheckedProperty, core.Binding);
                            else
                                BindingOperations.ClearBinding(Common_CheckBox, ToggleButton.IsCheckedProperty);
                        }break;
                    // The "..." button is layered directly onto the grid in column 1 instead of
                    // replacing tl_1, so the value text stays visible and the right-aligned button
                    // sits on top of it.
                    case MPropType.More:
                        {
                            WPFExtends.ClearParent(Common_MoreButton);
                            
                            Grid.SetColumn(Common_MoreButton, 1);
                            ui_grid.Children.Add(Common_MoreButton);
                        }break;
                    case MPropType.ValueI:
                    case MPropType.ValueD:
                    {
                        WPFExtends.ClearParent(Common_ValueBox);
                        bd_1.Child = Common_ValueBox;
                        Common_ValueBox.DataContext = core.Data;

                        // Plain limits and step are copied from the item first, and any binding
                        // set next takes over the corresponding property.
                        Common_ValueBox.Mininum = core.Mininum; Common_ValueBox.Maxinum = core.Maxinum; Common_ValueBox.Step = core.Step; Common_ValueBox.NBase = core.NBase;
                        if (core.MininumBinding != null)
                            BindingOperations.SetBinding(Common_ValueBox, MValueBox.MininumProperty, core.MininumBinding);
                        else
                            BindingOperations.ClearBinding(Common_ValueBox, MValueBox.MininumProperty);
                        if (core.MaxinumBinding != null)
                            BindingOperations.SetBinding(Common_ValueBox, MValueBox.MaxinumProperty, core.MaxinumBinding);
                        else
                            BindingOperations.ClearBinding(Common_ValueBox, MValueBox.MaxinumProperty);
                        if (core.StepBinding != null)
                            BindingOperations.SetBinding(Common_ValueBox, MValueBox.StepProperty, core.StepBinding);
                        else
                            BindingOperations.ClearBinding(Common_ValueBox, MValueBox.StepProperty);
                        if (core.NBaseBinding != null)
                            BindingOperations.SetBinding(Common_ValueBox, MValueBox.NBaseProperty, core.NBaseBinding);
                        else
                            BindingOperations.ClearBinding(Common_ValueBox, MValueBox.NBaseProperty);

                        if(core.Binding != null)
                        {
                            // OnlyInt follows the item type, and the binding on the other value
                            // property is cleared so the shared box does not keep a link to an
                            // item of the other kind edited earlier.
                            if (core.Type == MPropType.ValueI)
                            {
                                Common_ValueBox.OnlyInt = true;
                                BindingOperations.SetBinding(Common_ValueBox, MValueBox.ValueIProperty, core.Binding);
                                BindingOperations.ClearBinding(Common_ValueBox, MValueBox.ValueDProperty);
                            }
                            else
                            {
                                Common_ValueBox.OnlyInt = false;
                                BindingOperations.SetBinding(Common_ValueBox, MValueBox.ValueDProperty, core.Binding);
                                BindingOperations.ClearBinding(Common_ValueBox, MValueBox.ValueIProperty);
                            }
                        }
                    }break;
                }
            }
            else
            {
                // Bindings are released only when this row currently hosts the shared editor; if
                // another row has taken it, that row's bindings must be left alone.
                if (bd_1.Child as TextBox == Common_TextBox)
                {
                    BindingOperations.ClearBinding(Common_TextBox, TextBox.TextProperty);
                }
                if (bd_1.Child as ComboBox == Common_ComboBox)
                {
                    BindingOperations.ClearBinding(Common_ComboBox, Selector.SelectedItemProperty);
                    BindingOperations.ClearBinding(Common_ComboBox, ItemsControl.ItemsSourceProperty);
                }
                if (bd_1.Child as CheckBox == Common_CheckBox)
                {
                    BindingOperations.ClearBinding(Common_CheckBox, ToggleButton.IsCheckedProperty);
                }
                if (bd_1.Child as MValueBox == Common_ValueBox)
                {
                    BindingOperations.ClearBinding(Common_ValueBox, MValueBox.MininumProperty);
                    BindingOperations.ClearBinding(Common_ValueBox, MValueBox.MaxinumProperty);
                    BindingOperations.ClearBinding(Common_ValueBox, MValueBox.StepProperty);
                    BindingOperations.ClearBinding(Common_ValueBox, MValueBox.NBaseProperty);
                    BindingOperations.ClearBinding(Common_ValueBox, MValueBox.ValueDProperty);
                    BindingOperations.ClearBinding(Common_ValueBox, MValueBox.ValueIProperty);
                }
                // The "..." button is removed only when it sits in this row's grid, for the same
                // reason.
                if (Common_MoreButton.Parent == ui_grid)
                {
                    WPFExtends.ClearParent(Common_MoreButton);
                }
                // Restores the display text block, which also detaches any shared editor still
                // held by bd_1.
                bd_1.Child = tl_1;
            }
        }

        /// <summary>
        /// The value cell only displays data, so the binding is made OneWay and gets an
        /// ObjectToString converter; changes are made on the result of Clone rather than on the
        /// item's own binding.
        /// </summary>
        protected Binding BindingToString(Binding binding)
        {
            binding = binding.Clone();
            binding.Mode = BindingMode.OneWay;
            binding.Converter = new ObjectToString();
            return binding;
        }
        /// <summary>
        /// On a DataContext change the old item drops its link to this view and the new item points
        /// to it, so each item refers only to the view currently displaying it, before the row is
        /// refreshed.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == DataContextProperty)
            {
                if (e.OldValue is MPropTreeItem)
                    ((MPropTreeItem)e.OldValue).View = null;
                if (e.NewValue is MPropTreeItem)
                    ((MPropTreeItem)e.NewValue).View = this;
                Update();
            }
        }

        /// <summary>
        /// Clicking anywhere in the row selects its item through the root and moves keyboard focus
        /// to the root, which UpdateSelect requires before it shows an editor; rows without an item
        /// or root ignore the click.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            var core = Core; if (core == null) return;
            var root = core.Root; if (root == null) return;

            root.SelectedItem = core;
            Keyboard.Focus(root);
        }
    }
}
