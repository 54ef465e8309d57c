/*
 * A ListBox with a toolbar of select-all, unselect-all and invert-selection buttons taken from its
 * template. It defaults to multiple selection. Items come either from the constructor or
 * UpdateItemSource, which keep a private list copy bound as ItemsSource, or are added to Items
 * directly. OnApplyTemplate must run before the toolbar works, since it finds the three buttons
 * and wires them, or disables them in single mode. Dispose unhooks those handlers and clears the
 * private list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI
{
    public class MCheckBoxList : ListBox, IDisposable
    {
        public static readonly DependencyProperty ShowToolBarProperty =
            DependencyProperty.Register(nameof(ShowToolBar), typeof(bool), typeof(MCheckBoxList), new PropertyMetadata(true));

        public bool ShowToolBar
        {
            get => (bool)GetValue(ShowToolBarProperty);
            set => SetValue(ShowToolBarProperty, value);
        }

        /// <summary>
        /// A private copy of the items. Inverting the selection works against this list, or
        /// against Items when the items did not come from a constructor or UpdateItemSource.
        /// </summary>
        private List<object> _source;

        static MCheckBoxList()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MCheckBoxList), new FrameworkPropertyMetadata(typeof(MCheckBoxList)));
        }

        public MCheckBoxList() : this(true) { }

        public MCheckBoxList(bool isMuti = true)
        {
            // True gives Multiple, where each click toggles an item without Ctrl; false gives
            // Single.
            SelectionMode = isMuti ? SelectionMode.Multiple : SelectionMode.Single;
        }

        public MCheckBoxList(IEnumerable<object> items, bool isMuti = true)
        {
            SelectionMode = isMuti ? SelectionMode.Multiple : SelectionMode.Single;
            // ToList copies the sequence, so later changes to the caller's collection do not reach
            // the list; a null items throws here.
            _source = items.ToList();
            ItemsSource = _source;
        }

        public void UpdateItemSource(IEnumerable<object> items)
        {
            // ItemsSource is cleared before the new copy is bound; null items leaves the list
            // empty and _source null, so ReverseSelect falls back to Items.
            ItemsSource = null;
            _source = items != null ? items.ToList() : null;
            ItemsSource = _source;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template must contain all three named parts as Buttons; otherwise the cast or
            // the wiring below throws.
            _selectAll = (Button)Template.FindName("PART_SelectAll", this);
            _unselect = (Button)Template.FindName("PART_UnselectAll", this);
            _reverseSelect = (Button)Template.FindName("PART_ReverseSelect", this);

            // SelectionMode is read only here, so changing it after the template is applied does
            // not rewire or re-enable the buttons.
            if (SelectionMode != SelectionMode.Single)
            {
                _selectAll.Click += OnSelectAll;
                _unselect.Click += OnUnselectAll;
                _reverseSelect.Click += OnReverseSelect;
            }
            else
            {
                _selectAll.IsEnabled = false;
                _unselect.IsEnabled = false;
                _reverseSelect.IsEnabled = false;
            }
        }

        private void OnReverseSelect(object sender, RoutedEventArgs e)
        {
            ReverseSelect();
        }

        private void OnUnselectAll(object sender, RoutedEventArgs e)
        {
            UnselectAll();
        }

        private void OnSelectAll(object sender, RoutedEventArgs e)
        {
            SelectAll();
        }

        public void ReverseSelect()
        {
            // Example: items A, B, C with B selected gives A and C, which SetSelectedItems makes
            // the whole new selection; Except also collapses duplicate items.
            SetSelectedItems((_source ?? Items.Cast<object>().ToList()).Except(SelectedItems.Cast<object>()));
        }

        public void SetItems(IEnumerable<object> items)
        {
            // Replaces the whole selection with the given items; the item list itself is
            // unchanged.
            SetSelectedItems(items);
        }

        public void UnSelectedItem(object item)
        {
            SelectedItems.Remove(item);
        }

        public void SelectItems(IEnumerable<object> items)
        {
            // Adds to the current selection, unlike SetItems, which replaces it.
            foreach (var item in items)
            {
                SelectedItems.Add(item);
            }
        }

        public void Dispose()
        {
            // Handlers were attached only outside Single mode, and the null checks cover Dispose
            // before any template was applied.
            if (SelectionMode != SelectionMode.Single)
            {
                if (_selectAll != null)
                {
                    _selectAll.Click -= OnSelectAll;
                }
                if (_unselect != null)
                {
                    _unselect.Click -= OnUnselectAll;
                }
                if (_reverseSelect != null)
                {
                    _reverseSelect.Click -= OnReverseSelect;
                }
            }
            // Clearing the copy also empties the list that is still bound as ItemsSource.
            _source?.Clear();
        }

        private Button _selectAll;
        private Button _unselect;
        private Button _reverseSelect;
    }
}
