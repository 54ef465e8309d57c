/*
 * Shows each series of an IUDVOscillioscope DataContext as a path in a tendency box core, and
 * keeps the box's viewport large enough to cover every series. Setting DataContext moves the
 * CollectionChanged subscription and calls Reset, which rebuilds the path list; later adds and
 * removes are mirrored item by item. Each series' Data also gets a PropertyChanged handler, and a
 * "Dimension" change recomputes the overall range in UpdateDimension. Dispose clears DataContext,
 * which runs the same unhook path.
 */
namespace Draverio.View.UDVs.Visuals
{
    using Draverio.Common.UDVs.Objects;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// UDVWpfOscilloscope.xaml 的交互逻辑
    /// </summary>
    public partial class UDVWpfOscilloscope : UserControl, IDisposable
    {
        #region Define

        private UDVWpfRoot root;

        /// <summary>
        /// Made in the constructor and handed to UI_Tend; its Paths list mirrors the Data of the
        /// oscilloscope's items.
        /// </summary>
        private Draverio.Common.UI.MQuickTendencyBoxCore tendcore;

        /// <summary>
        /// Set by UpdateDimension when any item is a float or double series.
        /// </summary>
        private bool hasfloat;

        /// <summary>
        /// Combined range of all series, rebuilt from scratch on every UpdateDimension.
        /// </summary>
        private Rect dimension;

        #endregion
        #region Init

        /// <summary>
        /// The core must exist before it is assigned, and UI_Tend exists only after
        /// InitializeComponent, so these steps must stay in this order.
        /// </summary>
        public UDVWpfOscilloscope(UDVWpfRoot _root)
        {
            this.root = _root;
            this.tendcore = new Common.UI.MQuickTendencyBoxCore();
            InitializeComponent();

            this.UI_Tend.Core = this.tendcore;
        }

        #endregion
        #region Method Core

        /// <summary>
        /// Setting DataContext to null fires OnPropertyChanged, which unsubscribes from the
        /// collection, and then Reset detaches and clears every path.
        /// </summary>
        public void Dispose()
        {
            DataContext = null;
            root = null;
        }

        /// <summary>
        /// Handlers come off the old paths before the list is cleared, so no removed path keeps
        /// calling back into this control. With no oscilloscope DataContext the list stays empty.
        /// Reset does not call UpdateDimension itself.
        /// </summary>
        protected void Reset()
        {
            foreach (var path in this.tendcore.Paths)
            {
                path.PropertyChanged -= OnItemDataPropertyChanged;
            }
            this.tendcore.Paths.Clear();

            var data = DataContext as IUDVOscillioscope;
            if (data == null)
            {
                return;
            }

            for (int i = 0; i < data.Count; i++)
            {
                var item = data[i];
                item.Data.PropertyChanged += OnItemDataPropertyChanged;
                this.tendcore.Paths.Add(item.Data);
            }
        }

        protected void UpdateDimension()
        {
            // Runs synchronously on the control's dispatcher, so a PropertyChanged raised on
            // another thread can still reach UI_Tend; the caller waits for it to finish.
            Dispatcher.Invoke(() =>
            {
                var data = DataContext as IUDVOscillioscope;
                if (data == null)
                {
                    return;
                }

                this.hasfloat = false;
                // Starting range: X from 0 to 10000, Y from -1 to 1.
                this.dimension = new Rect(0, -1, 10000, 2);

                for (int i = 0; i < data.Count; i++)
                {
                    var item = data[i];
                    if (item is IUDVOscilloscopeItem<float> || item is IUDVOscilloscopeItem<double>)
                    {
                        this.hasfloat = true;
                    }

                    // Rounds the series' right edge up to the next multiple of 10000: Right 23456
                    // gives 30000, and an exact 20000 also gives 30000.
                    this.dimension.Width = Math.Max(this.dimension.Width, ((int)(item.Data.Dimension.Right / 10000) + 1) * 10000);
                    // Doubles the Y range around 0 until it holds the series. For a series
                    // spanning -3 to 3 it goes -1..1, then -2..2, then -4..4, so the range stays
                    // symmetric about 0 and only grows.
                    while (this.dimension.Y > item.Data.Dimension.Y || this.dimension.Bottom < item.Data.Dimension.Bottom)
                    {
                        this.dimension.Y *= 2;
                        this.dimension.Height *= 2;
                    }
                }

                var lview = this.UI_Tend.LogicalViewport;
                var oldmax = this.UI_Tend.MaxinumViewport;
                // An axis counts as fully zoomed out when the logical viewport matches the old
                // maximum on that axis, and only such axes follow the new maximum, so a zoomed-in
                // view keeps its place. Rect is a value type, so lview is a copy that is written
                // back at the end.
                var lviewx = lview.X == oldmax.X && lview.Width == oldmax.Width;
                var lviewy = lview.Y == oldmax.Y && lview.Height == oldmax.Height;

                oldmax = this.dimension;
                if (lviewx)
                {
                    lview.X = oldmax.X;
                    lview.Width = oldmax.Width;
                }
                if (lviewy)
                {
                    lview.Y = oldmax.Y;
                    lview.Height = oldmax.Height;
                }

                // Float series get a VerticalFloatTail of 2 and a minimum viewport height of
                // float.Epsilon; integer-only data gets 0 and 1.
                this.UI_Tend.VerticalFloatTail = this.hasfloat ? 2 : 0;
                this.UI_Tend.HorizontalFloatTail = 0;
                this.UI_Tend.MininumViewport = this.hasfloat ? new Rect(0, 0, 100, float.Epsilon) : new Rect(0, 0, 100, 1);
                this.UI_Tend.MaxinumViewport = this.dimension;
                this.UI_Tend.LogicalViewport = lview;
            });
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == FrameworkElement.DataContextProperty)
            {
                if (e.OldValue is IUDVOscillioscope)
                {
                    ((IUDVOscillioscope)e.OldValue).CollectionChanged -= OnOscilloscopeCollectionChanged;
                }
                if (e.NewValue is IUDVOscillioscope)
                {
                    ((IUDVOscillioscope)e.NewValue).CollectionChanged += OnOscilloscopeCollectionChanged;
                }
                this.Reset();
            }
        }

        #endregion
        #region Method Core

        private void OnOscilloscopeCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Reset action carries no item lists, so the whole path list is rebuilt from
            // DataContext.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                Reset();
                return;
            }

            // Other actions remove OldItems first and then add NewItems, so Replace and Move work
            // as a removal plus an addition. New paths are appended to the end of Paths.
            if (e.OldItems != null)
            {
                foreach (IUDVOscilloscopeItem item in e.OldItems)
                {
                    item.Data.PropertyChanged -= OnItemDataPropertyChanged;
                    this.tendcore.Paths.Remove(item.Data);
                }
            }

            if (e.NewItems != null)
            {
                foreach (IUDVOscilloscopeItem item in e.NewItems)
                {
                    item.Data.PropertyChanged += OnItemDataPropertyChanged;
                    this.tendcore.Paths.Add(item.Data);
                }
            }

        }

        private void OnItemDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a Dimension change recalculates the range; other property changes are ignored
            // here.
            if (e.PropertyName.Equals("Dimension"))
            {
                UpdateDimension();
            }
        }

        #endregion
    }
}
