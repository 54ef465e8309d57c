/*
 * A TextBlock that renders an IUDVText core as one Run per item, with each run taking the item's
 * text and the styling copied by MakeSameStyle. Setting Core moves the CollectionChanged and
 * TextChanged handlers to the new core and rebuilds the runs, and either event rebuilds them again
 * later. IsEnabled follows the root, and Style and TextAlignment follow the core through one-way
 * bindings set in the constructor. After Dispose, root is null and Reset does nothing.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel.Design;
using System.Collections.Specialized;

using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Objects;

namespace Draverio.View.UDVs.Visuals
{
    public class UDVWpfText : TextBlock, IDisposable
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IUDVText), typeof(UDVWpfText), new PropertyMetadata(null, OnPropertyChanged_Core));
        public IUDVText Core { set { SetValue(CoreProperty, value); } get { return (IUDVText)GetValue(CoreProperty); } }
        static private void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is UDVWpfText) ((UDVWpfText)d).OnCoreChanged(e); }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IUDVText)
            {
                var oldValue = (IUDVText)e.OldValue;
                oldValue.CollectionChanged -= OnCollectionChanged;
                oldValue.TextChanged -= OnTextChanged;
            }
            if (e.NewValue is IUDVText)
            {
                var newValue = (IUDVText)e.NewValue;
                newValue.CollectionChanged += OnCollectionChanged;
                newValue.TextChanged += OnTextChanged;
            }

            Reset();
        }

        private UDVWpfRoot root;

        public UDVWpfText(UDVWpfRoot _root)
        {
            root = _root;
            // Binding to this with paths through Core makes Style and TextAlignment re-evaluate
            // whenever Core is replaced, without rewiring by hand.
            BindingOperations.SetBinding(this, IsEnabledProperty, new Binding("IsEnabled") { Source = root, Mode = BindingMode.OneWay });
            BindingOperations.SetBinding(this, StyleProperty, new Binding("Core.Style") { Source = this, Mode = BindingMode.OneWay });
            BindingOperations.SetBinding(this, TextAlignmentProperty, new Binding("Core.TextAlignment") { Source = this, Mode = BindingMode.OneWay });
        }
        public void Dispose()
        {
            // Clearing Core first runs OnCoreChanged while root is still set, so the handlers come
            // off and Reset empties the inlines. Only then is root dropped.
            Core = null;
            root = null;
        }

        public void Reset()
        {
            // Once root is null, Reset leaves the existing Inlines untouched.
            if (root == null)
                return;
            Inlines.Clear();
            var obj = Core;
            if (obj == null)
                return;
            // Every rebuild discards and recreates all runs in index order. For example, a core of
            // three items yields exactly three runs.
            for (int i = 0; i < obj.Count; i++)
            {
                var item = obj[i];
                var text = new Run();
                text.Text = item.GetText();
                item.MakeSameStyle(text);
                Inlines.Add(text);
            }
        }

        /// <summary>
        /// Copies the core's alignment directly and does nothing when there is no core.
        /// </summary>
        public void Update()
        {
            var obj = Core;
            if (obj == null)
                return;
            TextAlignment = obj.TextAlignment;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Reset();
        }
        private void OnTextChanged(object sender, EventArgs e)
        {
            // TextChanged notifications carrying collection-change arguments are skipped, which
            // leaves those changes to OnCollectionChanged.
            if (e is NotifyCollectionChangedEventArgs)
                return;
            Reset();
        }
    }
}
