/*
 * Shows the Data of each item in an IUDVOscillioscope DataContext as a path in the UI_Tend
 * tendency box, through the shared MQuickTendencyBoxCore. Assigning a DataContext moves the
 * collection subscription to the new source and rebuilds Paths with Reset. Incremental collection
 * changes then add or remove paths, and their PropertyChanged subscriptions, in step. When an
 * item's data reports a "Dimension" change, UpdateDimension recomputes the maximum viewport on the
 * dispatcher thread. The visible viewport follows the new maximum only on the axes where it was
 * already showing the full range.
 */
using Draverio.Common.Collection;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UI;
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// UDVWpfOscilloscope.xaml の相互作用ロジック
    /// </summary>
    /// <since>2.0.0.0</since>
    public partial class UDVWpfOscilloscope : UserControl, IDisposable
    {
        // [フィールド]
        private UDVWpfRoot root; // 2.0.0.0
        /// <summary>
        /// The core is owned by this control. Its Paths list holds exactly the Data objects this
        /// control is subscribed to.
        /// </summary>
        private MQuickTendencyBoxCore tendcore; // 2.0.0.0
        /// <summary>
        /// hasfloat and dimension hold the results of the most recent UpdateDimension pass.
        /// </summary>
        private bool hasfloat; // 2.0.0.0
        private Rect dimension; // 2.0.0.0





        // [コンストラクタ]
        public UDVWpfOscilloscope(UDVWpfRoot _root)
        {
            root = _root;
            // The core is created before InitializeComponent, but it can only be assigned
            // afterwards, because UI_Tend exists only once InitializeComponent has run.
            tendcore = new MQuickTendencyBoxCore();
            InitializeComponent();
            UI_Tend.Core = tendcore;
        }





        // [メソッド]


        public void Dispose() // 2.0.0.0
        {
            // Clearing DataContext runs OnPropertyChanged. That unsubscribes from the oscilloscope
            // and calls Reset, which detaches every item and empties Paths.
            DataContext = null;
            root = null;
        }



        protected void Reset() // 2.0.0.0
        {
            // Handlers are removed before Paths is cleared, so data objects no longer shown cannot
            // trigger UpdateDimension.
            foreach (var path in this.tendcore.Paths)
            {
                path.PropertyChanged -= OnItemDataPropertyChanged;
            }
            this.tendcore.Paths.Clear();
            IUDVOscillioscope osc = DataContext as IUDVOscillioscope;
            if (osc == null)
                return;
            // Reset only rebuilds the paths. The viewport is recomputed later, when an item
            // reports a Dimension change.
            for (int i = 0; i < osc.Count; i++)
            {
                var item = osc[i];
                item.Data.PropertyChanged += OnItemDataPropertyChanged;
                this.tendcore.Paths.Add(item.Data);
            }
        }




        protected void UpdateDimension() // 2.0.0.0
        {
            // Dispatcher.Invoke runs the body synchronously on the control's dispatcher thread, so
            // UI_Tend is only touched there, whichever thread raised the change.
            this.Dispatcher.Invoke(
                () =>
                {
                    IUDVOscillioscope osc = DataContext as IUDVOscillioscope;
                    if (osc == null)
                        return;

                    hasfloat = false;
                    // The starting range is x from 0 to 10000 and y from -1 to 1. Each item can
                    // only enlarge it.
                    dimension = new Rect(0, -1, 10000, 2);
                    // 横幅は、それぞれの要素について、ぴったり横幅が収まる10000の倍数でとどめておく。
                    for (int i = 0; i < osc.Count; i++)
                    {
                        var data = osc[i];
                        if (data is IUDVOscilloscopeItem<float> || data is IUDVOscilloscopeItem<double>)
                        {
                            hasfloat = true;
                        }
                        // The width is rounded up to the next multiple of 10000 above Right. For
                        // example, Right=23456 gives (2+1)*10000=30000. Right=20000 also gives
                        // 30000.
                        dimension.Width = Math.Max(dimension.Width, ((int)(data.Data.Dimension.Right / 10000) + 1) * 10000);
                        // The vertical range doubles around zero until it covers the item. For
                        // example, data spanning y from -3 to 1.5 goes from (-1, height 2) to (-2,
                        // 4) and then to (-4, 8), which is the range -4 to 4.
                        while (dimension.Y > data.Data.Dimension.Y || dimension.Bottom < data.Data.Dimension.Bottom)
                        {
                            dimension.Y *= 2;
                            dimension.Height *= 2;
                        }
                    }

                    Rect logv = UI_Tend.LogicalViewport;
                    Rect lastmax = UI_Tend.MaxinumViewport;
                    // An axis counts as automatic when the visible viewport exactly matches the
                    // previous maximum, that is, when the user had not zoomed on that axis.
                    bool auto_x = logv.X == lastmax.X && logv.Width == lastmax.Width;
                    bool auto_y = logv.Y == lastmax.Y && logv.Height == lastmax.Height;

                    // 初期化を省略
                    lastmax = dimension;

                    // 縦横方向にそれぞれ自動調整に設定していた場合、
                    // MaxinumViewportが変更されれば、LogicalViewportも自動的に拡大されるが、
                    // それを防ぐために、手動で設定しなおしたLogicalViewportを設定する。
                    // LogicalViewportに対して再代入が行われることはない。
                    if (auto_x)
                    {
                        // If the user had zoomed in on x, auto_x is false and the zoomed x range
                        // in logv is kept unchanged.
                        logv.X = lastmax.X;
                        logv.Width = lastmax.Width;
                    }
                    if (auto_y)
                    {
                        logv.Y = lastmax.Y;
                        logv.Height = lastmax.Height;
                    }


                    // Float or double items get two fractional digits on the vertical axis and a
                    // minimum viewport height of float.Epsilon, which allows far deeper vertical
                    // zoom than the height of 1 used for integer data.
                    UI_Tend.VerticalFloatTail = hasfloat ? 2 : 0;
                    UI_Tend.HorizontalFloatTail = 0;
                    UI_Tend.MininumViewport = hasfloat ? new Rect(0, 0, 100, float.Epsilon) : new Rect(0, 0, 100, 1);
                    // MaxinumViewport is set before LogicalViewport, so the viewport computed
                    // above replaces whatever the tendency box derived from the new maximum.
                    UI_Tend.MaxinumViewport = dimension;
                    UI_Tend.LogicalViewport = logv;
                }
            );
        }




        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == DataContextProperty)
            {
                // 2.0.0.0
                if (e.OldValue is IUDVOscillioscope)
                    ((IUDVOscillioscope)e.OldValue).CollectionChanged -= OnOscilloscopeCollectionChanged;
                if (e.NewValue is IUDVOscillioscope)
                    ((IUDVOscillioscope)e.NewValue).CollectionChanged += OnOscilloscopeCollectionChanged;
                Reset();
            }
        }


        private void OnOscilloscopeCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        { // 2.0.0.0
            // A Reset notification carries no item lists, so the paths are rebuilt from the
            // current collection.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                Reset();
                return;
            }
            // Removals are processed before additions, so a Replace detaches the old data before
            // the new data is attached.
            if (e.OldItems != null)
            {
                foreach (IUDVOscilloscopeItem path in e.OldItems)
                {
                    path.Data.PropertyChanged -= OnItemDataPropertyChanged;
                    this.tendcore.Paths.Remove(path.Data);
                }
            }
            if (e.NewItems != null)
            {
                foreach (IUDVOscilloscopeItem path in e.NewItems)
                {
                    path.Data.PropertyChanged += OnItemDataPropertyChanged;
                    this.tendcore.Paths.Add(path.Data);
                }
            }

        }

        private void OnItemDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {  // 2.0.0.0
            // Only a Dimension change affects the viewport. Other property changes are handled
            // inside the tendency box itself.
            if (e.PropertyName.Equals("Dimension"))
                UpdateDimension();
        }
    }
}
