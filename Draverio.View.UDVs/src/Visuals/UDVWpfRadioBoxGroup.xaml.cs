/*
 * Shows an IUDVRadioBoxGroup as a StackPanel of MRadioBox children, one for each item, with each
 * child's DataContext set to an IUDVSelectorItem. Reset rebuilds the panel: it grows or shrinks
 * the children to match the item count, sets the panel orientation, assigns items in forward or
 * reversed order, and then refreshes checked states and templates. Collection and Orientation
 * changes call Reset, Template changes only restyle the children, and selection changes
 * re-evaluate each item's Assert on the dispatcher. When a child is checked, its position is
 * mapped back to an item index, reversed for BottomToTop and RightToLeft, and passed to
 * Core.Select.
 */
using Draverio.Common.UI;
using Draverio.Common.UDVs.Objects;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Visuals
{
    public partial class UDVWpfRadioBoxGroup : StackPanel, IDisposable
    {
        /// <summary>
        /// The metadata callback makes every assignment to Core, including null, rebuild the panel
        /// through OnCoreChanged.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(IUDVRadioBoxGroup), typeof(UDVWpfRadioBoxGroup), new PropertyMetadata(null, OnPropertyChanged_Core));

        private UDVWpfRoot root;
        /// <summary>
        /// Taken from the first radio button ever created, before UpdateTemplate can replace its
        /// template, and reused whenever the model has no template.
        /// </summary>
        private ControlTemplate radiodefaulttemplate;

        public IUDVRadioBoxGroup Core
        {
            get { return (IUDVRadioBoxGroup)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // All four events are detached from the old model so that it can no longer trigger
            // Reset or selection updates.
            if(e.OldValue is IUDVRadioBoxGroup old)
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
            // Reset also runs when the new value is null, which removes all children.
            Reset();
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is UDVWpfRadioBoxGroup src)
                src.OnCoreChanged(e);
        }


        public UDVWpfRadioBoxGroup(UDVWpfRoot _root)
        {
            this.root = _root;
            InitializeComponent();

            // IsEnabled follows the root one-way, so the whole group is enabled or disabled
            // together.
            this.SetBinding(IsEnabledProperty, new System.Windows.Data.Binding()
            {
                Source = this.root,
                Path = new PropertyPath("IsEnabled"),
                Mode = System.Windows.Data.BindingMode.OneWay,
            });
        }

        public void Dispose()
        {
            this.Core = null;
            this.root = null;
            // Clears the IsEnabled binding set in the constructor, after Core is set to null.
            System.Windows.Data.BindingOperations.ClearAllBindings(this);
        }

        protected void Reset()
        {
            IUDVRadioBoxGroup c = this.Core;
            if(c == null)
            {
                // With no model, each child loses its bindings, Checked handler and item before
                // the panel is emptied.
                foreach (MRadioBox item in this.Children)
                {
                    System.Windows.Data.BindingOperations.ClearAllBindings(item);
                    item.Checked -= this.OnRadioButtonChecked;
                    item.DataContext = null;
                }
                this.Children.Clear();
                return;
            }

            // Existing children are reused and only the missing ones are created; for example, 2
            // children with 5 items creates 3 new buttons.
            while (this.Children.Count < c.Count)
            {
                MRadioBox rb = new MRadioBox();
                // These bindings have no Source, so they resolve against the DataContext, which is
                // the item assigned later in Reset.
                rb.SetBinding(MRadioBox.ContentProperty, new System.Windows.Data.Binding()
                {
                    Path = new PropertyPath("Text"),
                    Mode = System.Windows.Data.BindingMode.OneWay
                });
                rb.SetBinding(MRadioBox.MarginProperty, new System.Windows.Data.Binding()
                {
                    Path = new PropertyPath("Selector.ItemLayout.Margin"),
                    Mode = System.Windows.Data.BindingMode.OneWay
                });
                rb.SetBinding(MRadioBox.HorizontalAlignmentProperty, new System.Windows.Data.Binding()
                {
                    Path = new PropertyPath("Selector.ItemLayout.HorizontalAlignment"),
                    Mode = System.Windows.Data.BindingMode.OneWay
                });
                rb.SetBinding(MRadioBox.VerticalAlignmentProperty, new System.Windows.Data.Binding()
                {
                    Path = new PropertyPath("Selector.ItemLayout.VerticalAlignment"),
                    Mode = System.Windows.Data.BindingMode.OneWay
                });
                rb.SetBinding(MRadioBox.StyleProperty, new System.Windows.Data.Binding()
                {
                    Path = new PropertyPath("Selector.Style"),
                    Mode = System.Windows.Data.BindingMode.OneWay
                });
                if (this.radiodefaulttemplate == null)
                    this.radiodefaulttemplate = rb.Template;
                rb.Checked += OnRadioButtonChecked;
                this.Children.Add(rb);
            }
            // Extra children are removed from the end; for example, 5 children with 2 items
            // removes the buttons at positions 4, 3 and 2.
            while (this.Children.Count > c.Count)
            {
                MRadioBox rb = this.Children[this.Children.Count - 1] as MRadioBox;
                System.Windows.Data.BindingOperations.ClearAllBindings(rb);
                rb.Checked -= this.OnRadioButtonChecked;
                rb.DataContext = null;
                this.Children.RemoveAt(this.Children.Count - 1);
            }
            

            // Only LeftToRight and RightToLeft stack horizontally; every other value, including an
            // unknown one, stacks vertically.
            switch (c.Orientation)
            {
                case Enum_UDVRadioBoxGroupOrientation.LeftToRight:
                case Enum_UDVRadioBoxGroupOrientation.RightToLeft:
                    {
                        
                        this.Orientation = Orientation.Horizontal;
                        break;
                    }
                case Enum_UDVRadioBoxGroupOrientation.BottomToTop:
                case Enum_UDVRadioBoxGroupOrientation.TopToBottom:
                default:
                    {
                        this.Orientation = Orientation.Vertical;
                        break;
                    }
            }
            // LeftToRight and TopToBottom place item i at child i; every other value, including an
            // unknown one, uses the reversed mapping.
            switch (c.Orientation)
            {
                case Enum_UDVRadioBoxGroupOrientation.LeftToRight:
                case Enum_UDVRadioBoxGroupOrientation.TopToBottom:
                    {
                        for (int i = 0; i < c.Count; ++i)
                        {
                            IUDVSelectorItem ck = c[i];
                            MRadioBox rb = this.Children[i] as MRadioBox;
                            rb.DataContext = ck;
                        }
                        break;
                    }
                case Enum_UDVRadioBoxGroupOrientation.BottomToTop:
                case Enum_UDVRadioBoxGroupOrientation.RightToLeft:
                default:
                    {
                        // Item i goes to child Count - i - 1; with 3 items, item 0 lands at child
                        // 2 and item 2 at child 0, so the last item is shown first.
                        for (int i = c.Count - 1; i >= 0; --i)
                        {
                            IUDVSelectorItem ck = c[i];
                            MRadioBox rb = this.Children[c.Count - i - 1] as MRadioBox;
                            rb.DataContext = ck;
                        }
                        break;
                    }
            }
            // Checked states are set after every DataContext is assigned; templates are applied
            // last.
            this.UpdateSelection();
            this.UpdateTemplate();
        }
        public void UpdateSelection()
        {
            foreach(MRadioBox e in this.Children)
            {
                IUDVSelectorItem item = e.DataContext as IUDVSelectorItem;
                // A child is checked only when its item exists and Assert returns true. Setting
                // IsChecked to true raises Checked, which reaches OnRadioButtonChecked and calls
                // Core.Select for that item.
                e.IsChecked = item != null && item.Assert();
            }
        }
        public void UpdateTemplate()
        {
            foreach (MRadioBox e in this.Children)
                e.Template = Core?.Template?.Template ?? this.radiodefaulttemplate;
        }


        private void OnCorePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
        }
        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is IUDVRadioBoxGroup box)) return;
            switch (e.PropertyName)
            {
                // Orientation decides both the stacking direction and the order of items, so it
                // needs a full Reset.
                case nameof(IUDVRadioBoxGroup.Orientation):
                    {
                        Reset();
                        break;
                    }
                case nameof(IUDVRadioBoxGroup.Template):
                    {
                        UpdateTemplate();
                        break;
                    }
            }
        }
        private void OnCoreCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Every collection change, whatever its action, rebuilds the panel.
            Reset();
        }
        private void OnCoreSelectionChanged(object sender, EventArgs e)
        {
            // Dispatcher.Invoke runs the refresh on the panel's thread and waits for it to finish.
            Dispatcher.Invoke(new Action(() => { UpdateSelection(); }));
        }
        
        private void OnRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            // A sender that is not one of this panel's children gives -1 and is ignored.
            int index = this.Children.IndexOf(sender as UIElement);
            if (index < 0) return;
            // Only Checked is handled, so unchecking a button never notifies the model. When Core
            // is null, no case matches and Select is skipped.
            switch (Core?.Orientation)
            {
                case Enum_UDVRadioBoxGroupOrientation.BottomToTop:
                case Enum_UDVRadioBoxGroupOrientation.RightToLeft:
                    {
                        // This inverts Reset's reversed mapping; with 4 children, child 0 selects
                        // item 3 and child 3 selects item 0.
                        index = this.Children.Count - index - 1;
                        break;
                    }
            }
            this.Core?.Select(index);
        }
    }
}
