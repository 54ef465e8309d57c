/*
 * Builds a WPF panel for one wizard page item and, recursively, for its child items. It picks
 * controls by the item's kind E and binds them one way or two way to paths under "Data" on the
 * item's Parent. Setting PageItem runs Initialize, which first returns every control it owns to
 * static per-type free lists and clears all bindings, then takes controls from those lists again
 * and configures them. For the group kinds the entry list arrives through the ItemsSource binding,
 * whose change callback runs UpdateGroup to resize a row of check or radio boxes. The boxes'
 * Checked and Unchecked handlers then write the chosen entry back into SelectedItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Draverio.Common;
using Draverio.Common.Extentions;
using Draverio.Common.UI;
using Draverio.Common.Wizard;

namespace Draverio.Wizard
{
    /// <summary>
    /// A StackPanel whose orientation and children are rebuilt from PageItem. The fields at the end
    /// track each pooled control it has taken, so that Initialize can give every one back before
    /// the next build.
    /// </summary>
    public class WizardPageItemView : StackPanel
    {
        /// <summary>
        /// The free lists are static, so all views share them. Each is used as a stack: the Create
        /// methods take from the end and the Dispose methods append.
        /// </summary>
        static readonly List<WizardPageItemView> FreeList = new List<WizardPageItemView>();
        static readonly List<MButton> FreeButtons = new List<MButton>();
        static readonly List<MTextBlock> FreeTextBlocks = new List<MTextBlock>();
        static readonly List<MTextBox> FreeTextBoxs = new List<MTextBox>();
        static readonly List<MComboBox> FreeComboBoxs = new List<MComboBox>();
        static readonly List<MValueBox> FreeValueBoxs = new List<MValueBox>();
        static readonly List<MDataGrid> FreeDataGrids = new List<MDataGrid>();
        static readonly List<MCheckBox> FreeCheckBoxs = new List<MCheckBox>();
        static readonly List<MRadioBox> FreeRadioBoxs = new List<MRadioBox>();
        /// <summary>
        /// Each change to PageItem rebuilds the view. WPF runs the change callback only when the
        /// new value differs from the old one, so assigning the same item again does not rebuild.
        /// </summary>
        public static readonly DependencyProperty PageItemProperty = DependencyProperty.Register("PageItem", typeof(WizardPageItem), typeof (WizardPageItemView), new PropertyMetadata(null, OnPropertyChanged_PageItem));
        /// <summary>
        /// A new collection reference runs UpdateGroup. Only the group kinds fill it through a
        /// binding; Initialize otherwise leaves it as an empty array.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(WizardPageItemView), new PropertyMetadata(null, OnPropertyChanged_ItemsSource));
        /// <summary>
        /// Holds the chosen entry for the group kinds. It is bound two way to the item's DataName
        /// path, so a click reaches the data.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(WizardPageItemView), new PropertyMetadata(null, OnPropertyChanged_SelectedItem));

        /// <summary>
        /// Pops the most recently freed view, or makes a new one when the pool is empty. For
        /// example, with three views pooled it returns the one at index 2 and leaves two. A reused
        /// view keeps its old Margin and alignment, which is why callers set those again.
        /// </summary>
        public static WizardPageItemView Create()
        {
            if(FreeList.CountOrDefault() > 0)
            {
                WizardPageItemView result = FreeList.LastOrDefault();
                FreeList.RemoveAt(FreeList.CountOrDefault() - 1);
                return result;
            }
            return new WizardPageItemView();
        }
        /// <summary>
        /// Same stack pattern as Create. A reused button keeps every property it was last given, so
        /// callers must reset whatever they rely on.
        /// </summary>
        protected static MButton CreateButton()
        {
            if(FreeButtons.CountOrDefault() > 0)
            {
                MButton result = FreeButtons.LastOrDefault();
                FreeButtons.RemoveAt(FreeButtons.CountOrDefault() - 1);
                return result;
            }
            return new MButton();
        }
        /// <summary>
        /// A reused text block keeps its old Text, margin and font, and Initialize overwrites each
        /// of these before showing it.
        /// </summary>
        protected static MTextBlock CreateTextBlock()
        {
            if(FreeTextBlocks.CountOrDefault() > 0)
            {
                MTextBlock result = FreeTextBlocks.LastOrDefault();
                FreeTextBlocks.RemoveAt(FreeTextBlocks.CountOrDefault() - 1);
                return result;
            }
            return new MTextBlock();
        }
        /// <summary>
        /// A reused text box keeps its width and margin; its Text binding was already cleared when
        /// it was pooled.
        /// </summary>
        protected static MTextBox CreateTextBox()
        {
            if(FreeTextBoxs.CountOrDefault() > 0)
            {
                MTextBox result = FreeTextBoxs.LastOrDefault();
                FreeTextBoxs.RemoveAt(FreeTextBoxs.CountOrDefault() - 1);
                return result;
            }
            return new MTextBox();
        }
        protected static MComboBox CreateComboBox()
        {
            if(FreeComboBoxs.CountOrDefault() > 0)
            {
                MComboBox result = FreeComboBoxs.LastOrDefault();
                FreeComboBoxs.RemoveAt(FreeComboBoxs.CountOrDefault() - 1);
                return result;
            }
            return new MComboBox();
        }
        /// <summary>
        /// A reused value box keeps its OnlyInt flag and Width from its last use.
        /// </summary>
        protected static MValueBox CreateValueBox()
        {
            if(FreeValueBoxs.CountOrDefault() > 0)
            {
                MValueBox result = FreeValueBoxs.LastOrDefault();
                FreeValueBoxs.RemoveAt(FreeValueBoxs.CountOrDefault() - 1);
                return result;
            }
            return new MValueBox();
        }
        protected static MDataGrid CreateDataGrid()
        {
            if(FreeDataGrids.CountOrDefault() > 0)
            {
                MDataGrid result = FreeDataGrids.LastOrDefault();
                FreeDataGrids.RemoveAt(FreeDataGrids.CountOrDefault() - 1);
                return result;
            }
            return new MDataGrid();
        }
        protected static MCheckBox CreateCheckBox()
        {
            if(FreeCheckBoxs.CountOrDefault() > 0)
            {
                MCheckBox result = FreeCheckBoxs.LastOrDefault();
                FreeCheckBoxs.RemoveAt(FreeCheckBoxs.CountOrDefault() - 1);
                return result;
            }
            return new MCheckBox();
        }
        protected static MRadioBox CreateRadioBox()
        {
            if(FreeRadioBoxs.CountOrDefault() > 0)
            {
                MRadioBox result = FreeRadioBoxs.LastOrDefault();
                FreeRadioBoxs.RemoveAt(FreeRadioBoxs.CountOrDefault() - 1);
                return result;
            }
            return new MRadioBox();
        }
        /// <summary>
        /// Setting PageItem to null first makes the view run Initialize, which pools its own
        /// controls and child views and clears its bindings; only then is the empty view stacked
        /// for reuse. The view is not removed from its parent panel here. For child views, the
        /// parent's Initialize does that by clearing Children afterwards.
        /// </summary>
        public static void Dispose(WizardPageItemView itemview)
        {
            itemview.PageItem = null;
            FreeList.Add(itemview);
        }
        /// <summary>
        /// No binding is cleared for buttons, text blocks or data grids; the shown code sets their
        /// properties directly rather than binding them.
        /// </summary>
        protected static void Dispose(MButton button)
        {
            FreeButtons.Add(button);
        }
        protected static void Dispose(MTextBlock textblock)
        {
            FreeTextBlocks.Add(textblock);
        }
        /// <summary>
        /// Clearing the Text binding detaches the pooled box from the old item's data, so a later
        /// reuse does not write into it.
        /// </summary>
        protected static void Dispose(MTextBox textbox)
        {
            BindingOperations.ClearBinding(textbox, TextBox.TextProperty);
            FreeTextBoxs.Add(textbox);
        }
        /// <summary>
        /// Clears both bindings Initialize may set on a combo box, SelectedItem and ItemsSource.
        /// </summary>
        protected static void Dispose(MComboBox combobox)
        {
            BindingOperations.ClearBinding(combobox, ComboBox.SelectedItemProperty);
            BindingOperations.ClearBinding(combobox, ComboBox.ItemsSourceProperty);
            FreeComboBoxs.Add(combobox);
        }
        /// <summary>
        /// Clears every property Initialize may bind on a value box before stacking it: both the
        /// ValueI and ValueD value paths, and the minimum, maximum and NBase limits.
        /// </summary>
        protected static void Dispose(MValueBox valuebox)
        {
            BindingOperations.ClearBinding(valuebox, MValueBox.ValueIProperty);
            BindingOperations.ClearBinding(valuebox, MValueBox.ValueDProperty);
            BindingOperations.ClearBinding(valuebox, MValueBox.MininumProperty);
            BindingOperations.ClearBinding(valuebox, MValueBox.MaxinumProperty);
            BindingOperations.ClearBinding(valuebox, MValueBox.NBaseProperty);
            FreeValueBoxs.Add(valuebox);
        }
        protected static void Dispose(MDataGrid datagrid)
        {
            FreeDataGrids.Add(datagrid);
        }
        /// <summary>
        /// Only the IsChecked binding is cleared here. The Checked and Unchecked handlers are
        /// removed by the caller, OnPageItemChanged or UpdateGroup.
        /// </summary>
        protected static void Dispose(MCheckBox checkbox)
        {
            BindingOperations.ClearBinding(checkbox, ToggleButton.IsCheckedProperty);
            FreeCheckBoxs.Add(checkbox);
        }
        /// <summary>
        /// Radio counterpart of the check box Dispose, with the same split of duties.
        /// </summary>
        protected static void Dispose(MRadioBox radiobox)
        {
            BindingOperations.ClearBinding(radiobox, ToggleButton.IsCheckedProperty);
            FreeRadioBoxs.Add(radiobox);
        }
        /// <summary>
        /// Starts with empty tracking lists; the panel shows nothing until PageItem is set.
        /// </summary>
        public WizardPageItemView()
        {
            this.texts = new List<MTextBlock>();
            this.views = new List<WizardPageItemView>();
            this.checks = new List<MCheckBox>();
            this.radios = new List<MRadioBox>();
            this.items = new List<object>();
        }
        public WizardPageItem PageItem { get => (WizardPageItem)GetValue(PageItemProperty); set => SetValue(PageItemProperty, value); }
        /// <summary>
        /// Forwards the change to the instance, where the old handlers are removed before the
        /// rebuild.
        /// </summary>
        static void OnPropertyChanged_PageItem(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is WizardPageItemView)
            {
                ((WizardPageItemView)d).OnPageItemChanged(e);
            }
        }
        /// <summary>
        /// Detaches the group handlers from the boxes built for the old item before Initialize
        /// pools them, so a reused box does not keep raising events into this view. The kind pairs
        /// match UpdateGroup: GroupCheck and MultiChoice use check boxes, Group and MultiOption use
        /// radio boxes. Single Choice and Option boxes never get these handlers, so nothing is
        /// removed for them.
        /// </summary>
        protected void OnPageItemChanged(DependencyPropertyChangedEventArgs e)
        {
            if(e.OldValue is WizardPageItem)
            {
                WizardPageItem old = (WizardPageItem)e.OldValue;
                if(old.E == Enum_WizardPageItem.GroupCheck || old.E == Enum_WizardPageItem.MultiChoice)
                {
                    foreach(MCheckBox check in this.checks)
                    {
                        check.Checked -= OnCheckBoxChecked;
                        check.Unchecked -= OnCheckBoxUnchecked;
                    }
                }
                if(old.E == Enum_WizardPageItem.Group || old.E == Enum_WizardPageItem.MultiOption)
                {
                    foreach(MRadioBox radio in this.radios)
                    {
                        radio.Checked -= OnRadioBoxChecked;
                        radio.Unchecked -= OnRadioBoxUnchecked;
                    }
                }
            };
            // Also runs when the new value is null, which tears the view down and leaves it empty.
            this.Initialize();
        }
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        static void OnPropertyChanged_ItemsSource(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is WizardPageItemView)
            {
                ((WizardPageItemView)d).OnItemsSourceChanged(e);
            }
        }
        /// <summary>
        /// Every new list rebuilds the group boxes; a change to SelectedItem alone does not.
        /// </summary>
        protected void OnItemsSourceChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UpdateGroup();
        }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        static void OnPropertyChanged_SelectedItem(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is WizardPageItemView)
            {
                ((WizardPageItemView)d).OnSelectedItemChanged(e);
            }
        }
        /// <summary>
        /// Does nothing. A SelectedItem change coming from the data therefore does not alter which
        /// boxes are checked; IsChecked is set only in UpdateGroup.
        /// </summary>
        protected void OnSelectedItemChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Rebuilds the view in two phases. The first returns every owned control and child view to
        /// its pool and clears this view's bindings, leaving an empty panel. The second, skipped
        /// when PageItem is null, picks a layout from the item's position and kind, creates and
        /// binds controls, adds one child view per child item, and finally binds visibility and
        /// enablement. Bindings take the item's Parent as source, with paths under "Data" named by
        /// DataName or by GetArg slots 7 to 12.
        /// </summary>
        protected void Initialize()
        {
            if(this.button != null)
            {
                // The click handler is removed before pooling so a reused button does not call
                // back into this view.
                this.button.Click -= this.OnButtonClick;
                WizardPageItemView.Dispose(this.button);
                this.button = null;
            }
            if(this.textbox != null)
            {
                WizardPageItemView.Dispose(this.textbox);
                this.textbox = null;
            }
            if(this.combobox != null)
            {
                WizardPageItemView.Dispose(this.combobox);
                this.combobox = null;
            }
            if(this.valuebox != null)
            {
                WizardPageItemView.Dispose(this.valuebox);
                this.valuebox = null;
            }
            if(this.valuehigh != null)
            {
                WizardPageItemView.Dispose(this.valuehigh);
                this.valuehigh = null;
            }
            if(this.datagrid != null)
            {
                WizardPageItemView.Dispose(this.datagrid);
                this.datagrid = null;
            }
            // Pooling clears each box's IsChecked binding. Initialize is reached through
            // OnPageItemChanged, which has already removed the group handlers.
            foreach(MCheckBox check in this.checks)
            {
                WizardPageItemView.Dispose(check);
            }
            foreach(MRadioBox radio in this.radios)
            {
                WizardPageItemView.Dispose(radio);
            }
            foreach(MTextBlock text in this.texts)
            {
                WizardPageItemView.Dispose(text);
            }
            // Each Dispose sets the child's PageItem to null, which runs the child's own
            // Initialize, so the whole subtree goes back to the pools depth first.
            foreach(WizardPageItemView view in this.views)
            {
                WizardPageItemView.Dispose(view);
            }
            this.texts.Clear();
            this.views.Clear();
            this.items.Clear();
            this.checks.Clear();
            this.radios.Clear();
            // The controls must leave this panel before any pooled one is reused, because adding a
            // WPF element that still has a parent to another panel throws. Child views removed
            // here were already stacked in FreeList by the loop above.
            this.Children.Clear();
            // Clearing the view's own bindings stops the old item's data from driving this view's
            // visibility, enablement, entry list or selection.
            BindingOperations.ClearBinding(this, UIElement.VisibilityProperty);
            BindingOperations.ClearBinding(this, UIElement.IsEnabledProperty);
            BindingOperations.ClearBinding(this, WizardPageItemView.ItemsSourceProperty);
            BindingOperations.ClearBinding(this, WizardPageItemView.SelectedItemProperty);
            // These resets come after the bindings are gone, so they are not pushed into the old
            // data. The empty array is a new reference, so its change callback runs UpdateGroup;
            // with the box lists already cleared, that creates nothing.
            this.SelectedItem = null;
            this.ItemsSource = new object[]{ };
            // A null PageItem stops here, leaving an empty panel with no bindings. This is the
            // state Dispose leaves a pooled view in.
            if(this.PageItem == null)
            {
                return;
            }
            // An item without a Parent is drawn as a header: a bold 14-point name and an indented
            // 12-point text, each shown only when not empty. Its kind is not consulted, so it gets
            // no input control. Its children and its GetArg(7) and GetArg(8) bindings are still
            // handled below.
            if(this.PageItem.Parent == null)
            {
                this.Orientation = Orientation.Vertical;
                if(!string.IsNullOrEmpty(this.PageItem.ShowName))
                {
                    // Every property is set again on the pooled block, because it may still carry
                    // values from a different use.
                    MTextBlock textname = WizardPageItemView.CreateTextBlock();
                    textname.Margin = new Thickness(2);
                    textname.MinWidth = 0;
                    textname.HorizontalAlignment = HorizontalAlignment.Left;
                    textname.VerticalAlignment = VerticalAlignment.Center;
                    textname.Text = this.PageItem.ShowName;
                    textname.FontSize = 14;
                    textname.FontWeight = FontWeights.Bold;
                    this.texts.Add(textname);
                    this.Children.Add(textname);
                }
                if(!string.IsNullOrEmpty(this.PageItem.ShowText))
                {
                    MTextBlock texttext = WizardPageItemView.CreateTextBlock();
                    texttext.Margin = new Thickness(8, 2, 2, 2);
                    texttext.MinWidth = 0;
                    texttext.HorizontalAlignment = HorizontalAlignment.Left;
                    texttext.VerticalAlignment = VerticalAlignment.Center;
                    texttext.Text = this.PageItem.ShowText;
                    texttext.FontSize = 12;
                    texttext.FontWeight = FontWeights.Normal;
                    this.texts.Add(texttext);
                    this.Children.Add(texttext);
                }
            }
            else if(this.PageItem.E == Enum_WizardPageItem.Text)
            {
                // A Text item is one plain 12-point line with no margin; the block is created even
                // when ShowText is empty.
                this.Orientation = Orientation.Vertical;
                MTextBlock texttext = WizardPageItemView.CreateTextBlock();
                texttext.Margin = new Thickness(0);
                texttext.MinWidth = 0;
                texttext.HorizontalAlignment = HorizontalAlignment.Left;
                texttext.VerticalAlignment = VerticalAlignment.Center;
                texttext.Text = this.PageItem.ShowText;
                texttext.FontSize = 12;
                texttext.FontWeight = FontWeights.Normal;
                this.texts.Add(texttext);
                this.Children.Add(texttext);
            }
            else if(this.PageItem.E == Enum_WizardPageItem.TextBox || this.PageItem.E == Enum_WizardPageItem.Selecter || this.PageItem.E == Enum_WizardPageItem.ValueInt || this.PageItem.E == Enum_WizardPageItem.ValueDouble || this.PageItem.E == Enum_WizardPageItem.ValueIntRange || this.PageItem.E == Enum_WizardPageItem.ValueDoubleRange)
            {
                // Input kinds lay out in a row: an optional name label with a minimum width of
                // 120, then the input control, then an optional trailing ShowText. Names shorter
                // than that width all start their controls at the same offset.
                this.Orientation = Orientation.Horizontal;
                if(!string.IsNullOrEmpty(this.PageItem.ShowName))
                {
                    MTextBlock textname = WizardPageItemView.CreateTextBlock();
                    textname.Margin = new Thickness(2, 2, 8, 2);
                    textname.MinWidth = 120;
                    textname.HorizontalAlignment = HorizontalAlignment.Left;
                    textname.VerticalAlignment = VerticalAlignment.Center;
                    textname.Text = this.PageItem.ShowName;
                    textname.FontSize = 12;
                    textname.FontWeight = FontWeights.Normal;
                    this.texts.Add(textname);
                    this.Children.Add(textname);
                }
                if(this.PageItem.E == Enum_WizardPageItem.TextBox)
                {
                    this.textbox = WizardPageItemView.CreateTextBox();
                    this.textbox.Margin = new Thickness(2, 2, 4, 2);
                    this.textbox.Width = 120;
                    this.textbox.HorizontalAlignment = HorizontalAlignment.Left;
                    this.textbox.VerticalAlignment = VerticalAlignment.Center;
                    this.Children.Add(this.textbox);
                    // Without a DataName the text box is shown but not bound.
                    if(!string.IsNullOrEmpty(this.PageItem.DataName))
                    {
                        // The two-way binding writes typed text into the Parent's data, at the
                        // path PathCombine builds from "Data" and the DataName.
                        Binding binding = new Binding(WizardPageItem.PathCombine("Data", this.PageItem.DataName)){ Source = this.PageItem.Parent, Mode = BindingMode.TwoWay };
                        BindingOperations.SetBinding(this.textbox, TextBox.TextProperty, binding);
                    }
                }
                else if(this.PageItem.E == Enum_WizardPageItem.Selecter)
                {
                    this.combobox = WizardPageItemView.CreateComboBox();
                    this.combobox.Margin = new Thickness(2, 2, 4, 2);
                    this.combobox.Width = 120;
                    this.combobox.HorizontalAlignment = HorizontalAlignment.Left;
                    this.combobox.VerticalAlignment = VerticalAlignment.Center;
                    this.Children.Add(this.combobox);
                    if(!string.IsNullOrEmpty(this.PageItem.DataName))
                    {
                        Binding binding = new Binding(WizardPageItem.PathCombine("Data", this.PageItem.DataName)){ Source = this.PageItem.Parent, Mode = BindingMode.TwoWay };
                        BindingOperations.SetBinding(this.combobox, Selector.SelectedItemProperty, binding);
                    }
                    // GetArg(9) names the path holding the choices. It is bound one way because
                    // the box only reads that list.
                    if(!string.IsNullOrEmpty(this.PageItem.GetArg(9)))
                    {
                        Binding binding = new Binding(WizardPageItem.PathCombine("Data", this.PageItem.GetArg(9))){ Source = this.PageItem.Parent, Mode = BindingMode.OneWay };
                        BindingOperations.SetBinding(this.combobox, ComboBox.ItemsSourceProperty, binding);
                    }
                }
                else if(this.PageItem.E == Enum_WizardPageItem.ValueInt || this.PageItem.E == Enum_WizardPageItem.ValueDouble || this.PageItem.E == Enum_WizardPageItem.ValueIntRange || this.PageItem.E == Enum_WizardPageItem.ValueDoubleRange)
                {
                    this.valuebox = WizardPageItemView.CreateValueBox();
                    this.valuebox.Margin = new Thickness(2, 2, 4, 2);
                    this.valuebox.Width = 120;
                    this.valuebox.Height = 24;
                    this.valuebox.HorizontalAlignment = HorizontalAlignment.Left;
                    this.valuebox.VerticalAlignment = VerticalAlignment.Center;
                    this.Children.Add(this.valuebox);
                    if(!string.IsNullOrEmpty(this.PageItem.DataName))
                    {
                        Binding binding = new Binding(WizardPageItem.PathCombine("Data", this.PageItem.DataName)){ Source = this.PageItem.Parent, Mode = BindingMode.TwoWay };
                        // ValueInt and ValueIntRange turn OnlyInt on and bind ValueI; the double
                        // kinds turn it off and bind ValueD.
                        if(this.PageItem.E == Enum_WizardPageItem.ValueInt || this.PageItem.E == Enum_WizardPageItem.ValueIntRange)
                        {
                            this.valuebox.OnlyInt = true;
                            BindingOperations.SetBinding(this.valuebox, MValueBox.ValueIProperty, binding);
                        }
                        else
                        {
                            this.valuebox.OnlyInt = false;
                            BindingOperations.SetBinding(this.valuebox, MValueBox.ValueDProperty, binding);
                        }
                    }
                    // A range adds a "~" label and a second value box, and both boxes are set to
                    // width 60. The low box holds DataName and the high box holds GetArg(9), and
                    // each limits the other: the low box's maximum follows the high value, and the
                    // high box's minimum follows the low value. For example, with low 2 and high
                    // 8, the low box may go up to 8 and the high box down to 2.
                    if(this.PageItem.E == Enum_WizardPageItem.ValueIntRange || this.PageItem.E == Enum_WizardPageItem.ValueDoubleRange)
                    {
                        MTextBlock textto = WizardPageItemView.CreateTextBlock();
                        textto.Margin = new Thickness(2);
                        textto.MinWidth = 0;
                        textto.HorizontalAlignment = HorizontalAlignment.Left;
                        textto.VerticalAlignment = VerticalAlignment.Center;
                        textto.Text = "~";
                        textto.FontSize = 12;
                        textto.FontWeight = FontWeights.Normal;
                        this.texts.Add(textto);
                        this.Children.Add(textto);
                        this.valuehigh = WizardPageItemView.CreateValueBox();
                        this.valuebox.Width = 60;
                        this.valuehigh.Width = 60;
                        this.valuehigh.HorizontalAlignment = HorizontalAlignment.Left;
                        this.valuehigh.VerticalAlignment = VerticalAlignment.Center;
                        this.Children.Add(this.valuehigh);
                        {
                            // The high box's value is bound two way to the GetArg(9) path, and its
                            // OnlyInt follows the same integer-or-double rule as the low box.
                            Binding binding = new Binding(WizardPageItem.PathCombine("Data", this.PageItem.GetArg(9))){ Source = this.PageItem.Parent, Mode = BindingMode.TwoWay };
                            if(this.PageItem.E == Enum_WizardPageItem.ValueIntRange)
                            {
                                this.valuehigh.OnlyInt = true;
                                BindingOperations.SetBinding(this.valuehigh, MValueBox.ValueIProperty, binding);
                            }
                            else
                            {
                                this.valuehigh.OnlyInt = false;
                                BindingOperations.SetBinding(this.valuehigh, MValueBox.ValueDProperty, binding);
                            }
                        }
                        if(!string.IsNullOrEmpty(this.PageItem.GetArg(9)))
                        {
                            Binding binding = new Binding(WizardPageItem.PathCombine("Data", this.PageItem.GetArg(9))){ Source = this.PageItem.Parent, Mode = BindingMode.OneWay };
                            BindingOperations.SetBinding(this.valuebox, MValueBox.MaxinumProperty, binding);
                        }
                        if(!string.IsNullOrEmpty(this.PageItem.DataName))
                        {
                            Binding binding = new Binding(WizardPageItem.PathCombine("Data", this.PageItem.DataName)){ Source = this.PageItem.Parent, Mode = BindingMode.OneWay };
                            BindingOperations.SetBinding(this.valuehigh, MValueBox.MininumProperty, binding);
                        }
                        // In a range, GetArg(11) caps the high box. GetArg(10) further down always
                        // sets the minimum of the low or only box, and GetArg(12) feeds NBase on
                        // every value box.
                        if(!string.IsNullOrEmpty(this.PageItem.GetArg(11)))
                        {
                            Binding binding = new Binding(WizardPageItem.PathCombine("Data", this.PageItem.GetArg(11))){ Source = this.PageItem.Parent, Mode = BindingMode.OneWay };
                            BindingOperations.SetBinding(this.valuehigh, MValueBox.MaxinumProperty, binding);
                        }
                        if(!string.IsNullOrEmpty(this.PageItem.GetArg(12)))
                        {
                            Binding binding = new Binding(WizardPageItem.PathCombine("Data", this.PageItem.GetArg(12))){ Source = this.PageItem.Parent, Mode = BindingMode.OneWay };
                            BindingOperations.SetBinding(this.valuehigh, MValueBox.NBaseProperty, binding);
                        }
                    }
                    else
                    {
                        // Without a range, the single box takes its maximum from GetArg(11).
                        if(!string.IsNullOrEmpty(this.PageItem.GetArg(11)))
                        {
                            Binding binding = new Binding(WizardPageItem.PathCombine("Data", this.PageItem.GetArg(11))){ Source = this.PageItem.Parent, Mode = BindingMode.OneWay };
                            BindingOperations.SetBinding(this.valuebox, MValueBox.MaxinumProperty, binding);
                        }
                    }
                    if(!string.IsNullOrEmpty(this.PageItem.GetArg(10)))
                    {
                        Binding binding = new Binding(WizardPageItem.PathCombine("Data", this.PageItem.GetArg(10))){ Source = this.PageItem.Parent, Mode = BindingMode.OneWay };
                        BindingOperations.SetBinding(this.valuebox, MValueBox.MininumProperty, binding);
                    }
                    if(!string.IsNullOrEmpty(this.PageItem.GetArg(12)))
                    {
                        Binding binding = new Binding(WizardPageItem.PathCombine("Data", this.PageItem.GetArg(12))){ Source = this.PageItem.Parent, Mode = BindingMode.OneWay };
                        BindingOperations.SetBinding(this.valuebox, MValueBox.NBaseProperty, binding);
                    }
                }
                // For every input kind, the trailing ShowText follows the control.
                if(!string.IsNullOrEmpty(this.PageItem.ShowText))
                {
                    MTextBlock texttext = WizardPageItemView.CreateTextBlock();
                    texttext.Margin = new Thickness(2);
                    texttext.MinWidth = 0;
                    texttext.HorizontalAlignment = HorizontalAlignment.Left;
                    texttext.VerticalAlignment = VerticalAlignment.Center;
                    texttext.Text = this.PageItem.ShowText;
                    texttext.FontSize = 12;
                    texttext.FontWeight = FontWeights.Normal;
                    this.texts.Add(texttext);
                    this.Children.Add(texttext);
                }
            }
            else if(this.PageItem.E == Enum_WizardPageItem.Choice)
            {
                // A Choice item is one radio box captioned with ShowName and bound two way to
                // DataName through IsChecked. With IsThreeState false, user clicks toggle only
                // between checked and unchecked.
                this.Orientation = Orientation.Horizontal;
                MRadioBox radio = WizardPageItemView.CreateRadioBox();
                radio.Margin = new Thickness(2, 2, 32, 0);
                radio.MinWidth = 200;
                radio.HorizontalAlignment = HorizontalAlignment.Left;
                radio.VerticalAlignment = VerticalAlignment.Center;
                radio.Content = this.PageItem.ShowName;
                radio.IsThreeState = false;
                this.radios.Add(radio);
                this.Children.Add(radio);
                if(!string.IsNullOrEmpty(this.PageItem.DataName))
                {
                    Binding binding = new Binding(WizardPageItem.PathCombine("Data", this.PageItem.DataName)){ Source = this.PageItem.Parent, Mode = BindingMode.TwoWay };
                    BindingOperations.SetBinding(radio, ToggleButton.IsCheckedProperty, binding);
                }
            }
            else if(this.PageItem.E == Enum_WizardPageItem.Option)
            {
                // An Option item is the check box counterpart of Choice, with the same minimum
                // width of 200 and the same kind of binding.
                this.Orientation = Orientation.Horizontal;
                MCheckBox check = WizardPageItemView.CreateCheckBox();
                check.Margin = new Thickness(2, 2, 32, 2);
                check.MinWidth = 200;
                check.HorizontalAlignment = HorizontalAlignment.Left;
                check.VerticalAlignment = VerticalAlignment.Center;
                check.Content = this.PageItem.ShowName;
                check.IsThreeState = false;
                this.checks.Add(check);
                this.Children.Add(check);
                if(!string.IsNullOrEmpty(this.PageItem.DataName))
                {
                    Binding binding = new Binding(WizardPageItem.PathCombine("Data", this.PageItem.DataName)){ Source = this.PageItem.Parent, Mode = BindingMode.TwoWay };
                    BindingOperations.SetBinding(check, ToggleButton.IsCheckedProperty, binding);
                }
            }
            else if(this.PageItem.E == Enum_WizardPageItem.Group || this.PageItem.E == Enum_WizardPageItem.GroupCheck || this.PageItem.E == Enum_WizardPageItem.MultiChoice || this.PageItem.E == Enum_WizardPageItem.MultiOption)
            {
                // Group and GroupCheck stack their boxes vertically, while MultiChoice and
                // MultiOption lay them in a row. No boxes are made here; they come from
                // UpdateGroup once the ItemsSource binding delivers the list.
                if(this.PageItem.E == Enum_WizardPageItem.Group || this.PageItem.E == Enum_WizardPageItem.GroupCheck)
                {
                    this.Orientation = Orientation.Vertical;
                }
                else
                {
                    this.Orientation = Orientation.Horizontal;
                }
                // The SelectedItem binding is set before the ItemsSource binding. When UpdateGroup
                // then runs on the incoming list, it can compare each entry with the bound
                // selection.
                if(!string.IsNullOrEmpty(this.PageItem.DataName))
                {
                    Binding binding = new Binding(WizardPageItem.PathCombine("Data", this.PageItem.DataName)){ Source = this.PageItem.Parent, Mode = BindingMode.TwoWay };
                    BindingOperations.SetBinding(this, WizardPageItemView.SelectedItemProperty, binding);
                }
                if(!string.IsNullOrEmpty(this.PageItem.GetArg(9)))
                {
                    Binding binding = new Binding(WizardPageItem.PathCombine("Data", this.PageItem.GetArg(9))){ Source = this.PageItem.Parent, Mode = BindingMode.OneWay };
                    BindingOperations.SetBinding(this, WizardPageItemView.ItemsSourceProperty, binding);
                }
            }
            else if(this.PageItem.E == Enum_WizardPageItem.Horizental)
            {
                // Horizental and Vertical items are containers only: they set the direction and
                // rely on the child views added below.
                this.Orientation = Orientation.Horizontal;
            }
            else if(this.PageItem.E == Enum_WizardPageItem.Vertical)
            {
                this.Orientation = Orientation.Vertical;
            }
            // Every kind, the header included, gets one pooled child view per child item, indented
            // 8 on the left. Setting PageItem on the child builds it recursively before it is
            // added to this panel.
            foreach(WizardPageItem child in this.PageItem.Children)
            {
                WizardPageItemView view = WizardPageItemView.Create();
                view.Margin = new Thickness(8, 2, 2, 2);
                view.HorizontalAlignment = HorizontalAlignment.Left;
                view.VerticalAlignment = VerticalAlignment.Center;
                view.PageItem = child;
                this.views.Add(view);
                this.Children.Add(view);
            }
            // The value at the GetArg(7) path is passed through the FalseCollapsed converter to
            // drive Visibility, and GetArg(8) binds IsEnabled directly. Both are one way and apply
            // to the whole view, children included.
            if(!string.IsNullOrEmpty(this.PageItem.GetArg(7)))
            {
                Binding binding = new Binding(WizardPageItem.PathCombine("Data", this.PageItem.GetArg(7))){ Source = this.PageItem.Parent, Mode = BindingMode.OneWay, Converter = new Common.Converters.Controls.FalseCollapsed() };
                BindingOperations.SetBinding(this, UIElement.VisibilityProperty, binding);
            }
            if(!string.IsNullOrEmpty(this.PageItem.GetArg(8)))
            {
                Binding binding = new Binding(WizardPageItem.PathCombine("Data", this.PageItem.GetArg(8))){ Source = this.PageItem.Parent, Mode = BindingMode.OneWay };
                BindingOperations.SetBinding(this, UIElement.IsEnabledProperty, binding);
            }
        }
        /// <summary>
        /// Matches the group boxes to the current entry list. Excess boxes are taken from the end,
        /// unhooked, removed from the panel and pooled; missing ones are created, hooked and
        /// appended. Every box is then recaptioned with its entry and checked only if that entry is
        /// the SelectedItem. For example, with five boxes and three entries, the last two are
        /// pooled and the first three are reused in order. Other kinds leave the lists untouched.
        /// </summary>
        protected void UpdateGroup()
        {
            // A null ItemsSource counts as an empty list, which removes all boxes.
            this.items = this.ItemsSource?.Cast<object>()?.ToList() ?? new List<object>();
            if(this.PageItem?.E == Enum_WizardPageItem.MultiChoice || this.PageItem?.E == Enum_WizardPageItem.GroupCheck)
            {
                while(this.checks.CountOrDefault() > this.items.CountOrDefault())
                {
                    MCheckBox check = this.checks.LastOrDefault();
                    check.Checked -= this.OnCheckBoxChecked;
                    check.Unchecked -= this.OnCheckBoxUnchecked;
                    // The box leaves the panel before it is pooled, so it can be given to another
                    // panel later.
                    this.Children.Remove(check);
                    WizardPageItemView.Dispose(check);
                    this.checks.RemoveAt(this.checks.CountOrDefault() - 1);
                }
                while(this.checks.CountOrDefault() < this.items.CountOrDefault())
                {
                    MCheckBox check = WizardPageItemView.CreateCheckBox();
                    check.Checked += OnCheckBoxChecked;
                    check.Unchecked += OnCheckBoxUnchecked;
                    this.checks.Add(check);
                    this.Children.Add(check);
                }
                for(int i = 0; i < this.items.CountOrDefault(); i++)
                {
                    MCheckBox check = this.checks[i];
                    object item = this.items[i];
                    check.Margin = new Thickness(2, 2, 16, 2);
                    check.MinWidth = 0;
                    check.HorizontalAlignment = HorizontalAlignment.Left;
                    check.VerticalAlignment = VerticalAlignment.Center;
                    check.Content = item;
                    // Object == compares references, so an entry matches only when it is the same
                    // instance as SelectedItem; two boxed numbers of equal value do not match. The
                    // Checked or Unchecked events this raises leave SelectedItem as it is, since a
                    // box is checked only when its entry already is the selection.
                    check.IsChecked = (this.SelectedItem == item);
                }
            }
            else if(this.PageItem?.E == Enum_WizardPageItem.MultiOption || this.PageItem?.E == Enum_WizardPageItem.Group)
            {
                while(this.radios.CountOrDefault() > this.items.CountOrDefault())
                {
                    MRadioBox radio = this.radios.LastOrDefault();
                    radio.Checked -= this.OnRadioBoxChecked;
                    radio.Unchecked -= this.OnRadioBoxUnchecked;
                    this.Children.Remove(radio);
                    WizardPageItemView.Dispose(radio);
                    this.radios.RemoveAt(this.radios.CountOrDefault() - 1);
                }
                while(this.radios.CountOrDefault() < this.items.CountOrDefault())
                {
                    MRadioBox radio = WizardPageItemView.CreateRadioBox();
                    radio.Checked += OnRadioBoxChecked;
                    radio.Unchecked += OnRadioBoxUnchecked;
                    this.radios.Add(radio);
                    this.Children.Add(radio);
                }
                for(int i = 0; i < this.items.CountOrDefault(); i++)
                {
                    MRadioBox radio = this.radios[i];
                    object item = this.items[i];
                    radio.Margin = new Thickness(2, 2, 16, 2);
                    radio.MinWidth = 0;
                    radio.HorizontalAlignment = HorizontalAlignment.Left;
                    radio.VerticalAlignment = VerticalAlignment.Center;
                    radio.Content = item;
                    radio.IsChecked = (this.SelectedItem == item);
                }
            }
        }
        /// <summary>
        /// A checked box makes its entry the selection. Other boxes are left as they are.
        /// </summary>
        void OnCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            if(!(sender is MCheckBox))
            {
                return;
            }
            MCheckBox check = (MCheckBox)sender;
            this.SelectedItem = check.Content;
        }
        /// <summary>
        /// Unchecking clears the selection only when this box's entry is the current one (compared
        /// by reference), so unchecking some other box keeps it.
        /// </summary>
        void OnCheckBoxUnchecked(object sender, RoutedEventArgs e)
        {
            if(!(sender is MCheckBox))
            {
                return;
            }
            MCheckBox check = (MCheckBox)sender;
            if(this.SelectedItem == check.Content)
            {
                this.SelectedItem = null;
            }
        }
        /// <summary>
        /// Radio counterpart: a checked radio box makes its entry the selection.
        /// </summary>
        void OnRadioBoxChecked(object sender, RoutedEventArgs e)
        {
            if(!(sender is MRadioBox))
            {
                return;
            }
            MRadioBox radio = (MRadioBox)sender;
            this.SelectedItem = radio.Content;
        }
        /// <summary>
        /// Same rule as for check boxes, with the same reference comparison.
        /// </summary>
        void OnRadioBoxUnchecked(object sender, RoutedEventArgs e)
        {
            if(!(sender is MRadioBox))
            {
                return;
            }
            MRadioBox radio = (MRadioBox)sender;
            if(this.SelectedItem == radio.Content)
            {
                this.SelectedItem = null;
            }
        }
        private MButton button;
        private MTextBox textbox;
        private MComboBox combobox;
        /// <summary>
        /// The low or only value box, and the upper box that exists only for the range kinds.
        /// </summary>
        private MValueBox valuebox, valuehigh;
        private MDataGrid datagrid;
        /// <summary>
        /// Boxes owned by this view: one for a Choice or Option item, or one per entry for a group,
        /// in entry order.
        /// </summary>
        private List<MCheckBox> checks;
        private List<MRadioBox> radios;
        /// <summary>
        /// Every text block made in the last build, kept only so it can be pooled.
        /// </summary>
        private List<MTextBlock> texts;
        /// <summary>
        /// Child views, pooled on each rebuild.
        /// </summary>
        private List<WizardPageItemView> views;
        /// <summary>
        /// The entries last read from ItemsSource, index-aligned with checks or radios.
        /// </summary>
        private List<object> items;
        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
        }
    }
}
