/*
 * Lays out the visuals of a panel model (IUDVPanel) as children of a WPF Canvas, keeping Children
 * in the same order as the panel's items. Setting DataContext to a panel subscribes to its
 * CollectionChanged event and rebuilds the children. Later adds, removes and resets are mirrored
 * step by step, with root.GetOrCreate supplying the element for each item. After Dispose the root
 * is null, so every handler returns early.
 */
using Draverio.Common.Collection;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Interfaces;
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Visuals
{
    public class UDVWpfCanvas : Canvas, IDisposable
    {
        UDVWpfRoot root;
        public UDVWpfCanvas(UDVWpfRoot _root)
        {
            this.root = _root;
        }
        public void Dispose()
        {
            // DataContext is cleared before root so that OnPropertyChanged still runs and
            // unsubscribes from the panel.
            DataContext = null;
            this.root = null;
        }

        /// <summary>
        /// Sizes the canvas to the union of its children's bounds, treating an unset Left or Top
        /// (NaN) as 0, with a minimum of 16 by 16. For example, a child at Left 10 with desired
        /// width 30 gives a width of 40.
        /// </summary>
        protected override Size MeasureOverride(Size sz)
        {
            var s = new Size(0, 0);
            foreach (UIElement element in Children)
            {
                var x = Canvas.GetLeft(element);
                var y = Canvas.GetTop(element);
                if (double.IsNaN(x)) { x = 0; }
                if (double.IsNaN(y)) { y = 0; }

                element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                s.Width = Math.Max(s.Width, x + element.DesiredSize.Width);
                s.Height = Math.Max(s.Height, y + element.DesiredSize.Height);
            }
            return new Size(Math.Max(16, s.Width), Math.Max(16, s.Height));
        }

        /// <summary>
        /// Rebuilds Children from scratch in panel order; the canvas is left empty when DataContext
        /// is not a panel.
        /// </summary>
        public void Reset()
        {
            if (root == null) { return; }
            this.Children.Clear();

            var panel = DataContext as IUDVPanel;
            if (DataContext == null || panel == null) { return; }

            for (int i = 0; i < panel.Count; i++)
            {
                var c = panel[i];
                var element = root.GetOrCreate(c);
                this.Children.Add(element);
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (root == null) { return; }

            if (e.Property == DataContextProperty)
            {
                if (e.OldValue is IUDVPanel)
                {
                    ((IUDVPanel)e.OldValue).CollectionChanged -= OnCollectionChanged;
                }

                if (e.NewValue is IUDVPanel)
                {
                    ((IUDVPanel)e.NewValue).CollectionChanged += OnCollectionChanged;
                }

                Reset();
            }
        }
        
        /// <summary>
        /// Treats removed or added items as one contiguous block. Removing at OldStartingIndex
        /// repeatedly drops the whole block, because each removal shifts the next item into the
        /// same index.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (root == null) { return; }

            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                Reset();
                return;
            }

            if (e.OldItems != null)
            {
                foreach (IUDVObject oldobj in e.OldItems)
                {
                    this.Children.RemoveAt(e.OldStartingIndex);
                }
            }
            if (e.NewItems != null)
            {
                // Inserting in reverse at one index keeps the original order: adding A and B at
                // index 2 inserts B, then A, leaving A at 2 and B at 3.
                for (int i = e.NewItems.Count - 1; i >= 0; i--)
                {
                    var newobj = e.NewItems[i] as IUDVObject;
                    var element = root.GetOrCreate(newobj);
                    this.Children.Insert(e.NewStartingIndex, element);
                }
            }
        }
    }
}
