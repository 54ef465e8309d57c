/*
 * Hosts the children of an IUDVStackPanel data context in a WPF StackPanel or WrapPanel, chosen by
 * the context's IsWrapped flag, and keeps that panel's children in step with the context. Setting
 * DataContext moves the property and collection subscriptions from the old context to the new one,
 * rebuilds the panel through Reset, then calls Update to copy Orientation onto whichever cached
 * panels exist. Child controls come from the root's GetOrCreate. Collection changes are applied by
 * index instead of by a full rebuild. After Dispose clears root, Reset, OnPropertyChanged and
 * OnCollectionChanged return early.
 */
using Draverio.Common.Collection;
using Draverio.Common.UDVs.Objects;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Visuals
{
    public class UDVWpfStackPanel : UserControl, IDisposable
    {
        /// <summary>
        /// Supplies the child controls through GetOrCreate; it is null after Dispose.
        /// </summary>
        private UDVWpfRoot root;
        /// <summary>
        /// GetPanel creates both panels on first use and reuses them across rebuilds.
        /// </summary>
        private StackPanel stackpanel;
        private WrapPanel wrappanel;

        public UDVWpfStackPanel(UDVWpfRoot _root)
        {
            root = _root;
        }

        public void Dispose()
        {
            DataContext = null;
            root = null;
        }

        /// <summary>
        /// Without a stack-panel context this falls back to a plain StackPanel. A new WrapPanel
        /// takes the context's Orientation only when it is created, and later changes reach it
        /// through Update.
        /// </summary>
        public Panel GetPanel()
        {
            IUDVStackPanel s = DataContext as IUDVStackPanel;
            if (s == null)
            {
                return stackpanel ??
                    (stackpanel = new StackPanel());
            }
            // IsWrapped is checked on every call, so toggling it swaps Content between the two
            // cached panels; Reset empties the one left unused.
            if (s.IsWrapped)
            {
                return wrappanel ??
                    (wrappanel = new WrapPanel()
                    {
                        Orientation = s.Orientation
                    });
            }
            return stackpanel ??
                (stackpanel = new StackPanel());
        }

        public void Reset()
        {
            if (root == null)
            {
                return;
            }
            Panel p = GetPanel();
            Panel old = Content as Panel;
            // The children of the panel being swapped out are cleared first, because a WPF element
            // can have only one parent and the same child controls are about to be added to the
            // new panel.
            if (old != null && old != p)
            {
                old.Children.Clear();
            }
            Content = p;
            p.Children.Clear();
            IUDVStackPanel s = DataContext as IUDVStackPanel;
            if (s == null)
            {
                return;
            }
            // Children are rebuilt in collection order, so panel index i matches context index i.
            // The index-based edits in OnCollectionChanged rely on this.
            for (int i = 0; i < s.Count; i++)
            {
                IUDVObject u = s[i];
                UDVWpfControl c = root.GetOrCreate(u);
                p.Children.Add(c);
            }
        }

        public void Update()
        {
            IUDVStackPanel s = DataContext as IUDVStackPanel;
            if (s == null)
            {
                return;
            }
            if (stackpanel != null)
            {
                stackpanel.Orientation = s.Orientation;
            }
            if (wrappanel != null)
            {
                wrappanel.Orientation = s.Orientation;
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (root == null)
            {
                return;
            }
            if (e.Property == DataContextProperty)
            {
                if (e.OldValue is IUDVStackPanel)
                {
                    IUDVStackPanel s = (IUDVStackPanel)e.OldValue;
                    s.PropertyChanged -= OnCorePropertyChanged;
                    s.CollectionChanged -= OnCollectionChanged;
                }
                if (e.NewValue is IUDVStackPanel)
                {
                    IUDVStackPanel s = (IUDVStackPanel)e.NewValue;
                    s.PropertyChanged += OnCorePropertyChanged;
                    s.CollectionChanged += OnCollectionChanged;
                }
                Reset();
                Update();
            }
        }

        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // After IsWrapped changes, Content still holds the other cached panel. The mismatch
            // triggers a full rebuild before the orientation is synced.
            if (Content != GetPanel())
            {
                Reset();
            }
            Update();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (root == null)
            {
                return;
            }
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                Reset();
                return;
            }
            Panel p = GetPanel();
            Content = p;
            if (e.OldItems != null)
            {
                // Each removal shifts the later children down by one. Removing at the same
                // OldStartingIndex once per old item therefore deletes the whole contiguous block.
                foreach (IUDVObject o in e.OldItems)
                {
                    p.Children.RemoveAt(e.OldStartingIndex);
                }
            }
            if (e.NewItems != null)
            {
                // Inserting in reverse at a fixed index keeps the new items in their order. For
                // NewItems [A, B] at index 2, B is inserted at 2, then A at 2, leaving A at 2 and
                // B at 3.
                for (int i = e.NewItems.Count - 1; i >= 0; i--)
                {
                    IUDVObject o = e.NewItems[i] as IUDVObject;
                    UDVWpfControl c = root.GetOrCreate(o);
                    p.Children.Insert(e.NewStartingIndex, c);
                }
            }
        }
    }
}
