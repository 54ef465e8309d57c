/*
 * Shows each page of an IUDVPagesPanel data context as a UDVWpfTabItem. Each tab item is created
 * new, with the page as its DataContext and the panel as its PagesSource. Setting DataContext
 * moves the collection subscription from the old panel to the new one and rebuilds all tabs, and
 * later collection changes are applied by index. Style is bound to Core.Style on the control
 * itself. The template starts as the DefaultTemplate resource, which UpdateTemplate can replace
 * with the panel's own template.
 */
using Draverio.Common.Collection;
using Draverio.Common.UDVs.Objects;
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Draverio.View.UDVs.Visuals
{
    public partial class UDVWpfTabControl : TabControl, IDisposable
    {
        private UDVWpfRoot root;

        public UDVWpfTabControl(UDVWpfRoot _root)
        {
            root = _root;
            InitializeComponent();
            // Source = this makes the path resolve against the control itself rather than its
            // DataContext.
            SetBinding(StyleProperty, new Binding("Core.Style")
            {
                Mode = BindingMode.OneWay,
                Source = this
            });
            Template = FindResource("DefaultTemplate") as ControlTemplate;
        }

        public void Dispose()
        {
            DataContext = null;
            root = null;
        }

        public void Reset()
        {
            if (root == null)
            {
                return;
            }
            // Existing tabs have PagesSource and DataContext cleared before they are removed, so
            // they let go of the old pages and panel.
            foreach (UDVWpfTabItem i in Items)
            {
                i.PagesSource = null;
                i.DataContext = null;
            }
            Items.Clear();
            IUDVPagesPanel p = DataContext as IUDVPagesPanel;
            if (p == null)
            {
                return;
            }
            for (int i = 0; i < p.Count; i++)
            {
                IUDVObject o = p[i];
                UDVWpfTabItem t = new UDVWpfTabItem(root);
                t.DataContext = o;
                t.PagesSource = p;
                Items.Add(t);
            }
        }

        /// <summary>
        /// This falls back to DefaultTemplate when there is no pages-panel context, or when the
        /// context has no template set.
        /// </summary>
        public void UpdateTemplate()
        {
            Template = (DataContext as IUDVPagesPanel)?.Template?.Template
                ?? FindResource("DefaultTemplate") as ControlTemplate;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (root == null)
            {
                return;
            }
            if(e.Property == DataContextProperty)
            {
                if(e.OldValue is IUDVPagesPanel)
                {
                    IUDVPagesPanel p = (IUDVPagesPanel)e.OldValue;
                    p.CollectionChanged -= OnCollectionChanged;
                }
                if (e.NewValue is IUDVPagesPanel)
                {
                    IUDVPagesPanel p = (IUDVPagesPanel)e.NewValue;
                    p.CollectionChanged += OnCollectionChanged;
                }
                Reset();
            }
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
            IUDVPagesPanel p = DataContext as IUDVPagesPanel;
            if (p == null)
            {
                return;
            }
            if (e.OldItems != null)
            {
                foreach (IUDVObject o in e.OldItems)
                {
                    // Each tab is taken and removed at the same index once per old item, because
                    // each removal shifts the next tab into that slot.
                    UDVWpfTabItem t = Items[e.OldStartingIndex] as UDVWpfTabItem;
                    t.PagesSource = null;
                    t.DataContext = null;
                    Items.RemoveAt(e.OldStartingIndex);
                }
            }
            if (e.NewItems != null)
            {
                // Inserting in reverse order at a fixed NewStartingIndex keeps the new tabs in the
                // same order as the pages in the collection.
                for (int i = e.NewItems.Count - 1; i >= 0; i--)
                {
                    IUDVObject o = e.NewItems[i] as IUDVObject;
                    UDVWpfTabItem t = new UDVWpfTabItem(root);
                    t.DataContext = o;
                    t.PagesSource = p;
                    Items.Insert(e.NewStartingIndex, t);
                }
            }
        }
    }
}
