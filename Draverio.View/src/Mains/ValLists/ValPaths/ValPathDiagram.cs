/*
 * Shows a set of value paths as a trend chart, draws BOOL-typed items as separate wave strips
 * instead, and shows a hover tooltip that reads each line's value at the mouse time. The public
 * Items collection drives it all. Its change handler sends each item either to the chart's core or
 * to the Bools collection. The Bools change handler then creates, fills and collapses wave boxes
 * by index. UpdateDimension recomputes the overall data extent, rounds and widens it, and pushes
 * new viewports to the chart on the UI thread. When a timeline is set, its UI core is shown and
 * its item-to-path map is checked before each item's own Data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Data;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;

namespace Draverio.View.Mains.ValLists.ValPaths
{
    /// <summary>
    /// ValPathDiagram.xaml 的交互逻辑
    /// </summary>
    public partial class ValPathDiagram : UserControl
    {
        /// <summary>
        /// Handlers are attached before InitializeComponent. The chart gets the control's own core
        /// until a timeline supplies another.
        /// </summary>
        public ValPathDiagram()
        {
            items = new ObservableCollection<IValPathItem>();
            bools = new ObservableCollection<IValPathItem>();
            core = new MQuickTendencyBoxCore();
            items.CollectionChanged += OnItemsChanged;
            bools.CollectionChanged += OnBoolsChanged;
            this.InitializeComponent();
            UI_Tend.Core = core;
            UI_Tend.HorizontalFormatProvider = new ValPathTimeFormatProvider();
        }

        public ObservableCollection<IValPathItem> Items => this.items;
        /// <summary>
        /// Bools is kept in step with Items by the change handlers below, not filled by callers.
        /// </summary>
        public ObservableCollection<IValPathItem> Bools => this.bools;
        public MQuickTendencyBoxCore Core => this.core;
        public IValPathTimeline Timeline
        {
            get => this.timeline;
            set => this._SetTimeline(value);
        }
        /// <summary>
        /// Switches the chart to the timeline's UI core, or back to the control's own core when
        /// null. It then repoints each visible wave box to the path for its BOOL item and
        /// recomputes the extent.
        /// </summary>
        protected void _SetTimeline(IValPathTimeline value)
        {
            this.timeline = value;
            this.UI_Tend.Core = this.timeline?.UICore ?? this.core;
            for (int i = 0; i < this.bools.Count(); i++)
                if (this.DP_Main.Children[i] is MQuickBoolWaveBox ibox)
                {
                    MQuickTendencyPath path = this.bools[i].Data;
                    // TryGetValue sets path to null on a miss, so the item's own Data is put back
                    // in that case.
                    if (this.timeline != null && this.timeline.Item2Paths.TryGetValue(this.bools[i], out path) == false)
                        path = this.bools[i].Data;
                    ibox.Core = path;
                    ibox.Visibility = Visibility.Visible;
                }
            this.UpdateDimension();
        }
        /// <summary>
        /// Horizontally the extent is the union of all path ranges. Vertically it is a range
        /// centred on zero that doubles until it covers every non-BOOL path.
        /// </summary>
        protected void UpdateDimension()
        {
            bool first = true;
            this.havefloat = false;
            // This default survives only when no path is found. Y stays at -Height/2 through the
            // doubling, so the vertical range stays symmetric around zero.
            this.dimension = new Rect(0, -1, 10000, 2);
            foreach (IValPathItem item in this.items.Concat(this.bools))
            {
                if (item.DataType?.E == Enum_IValDataType.FLOAT)
                    this.havefloat = true;
                MQuickTendencyPath mqtp = item.Data;
                // With a timeline, only items present in its map count here. Unlike the wave boxes
                // and tooltip, an unmapped item does not fall back to its own Data.
                if (this.timeline != null && !this.timeline.Item2Paths.TryGetValue(item, out mqtp))
                    mqtp = null;
                if (mqtp != null)
                {
                    // The first path found replaces the default horizontal range, and later ones
                    // widen it to the outermost left and right edges.
                    if (first)
                    {
                        this.dimension.X = mqtp.Dimension.X;
                        this.dimension.Width = mqtp.Dimension.Width;
                        first = false;
                    }
                    else
                    {
                        double x1 = this.dimension.X, x2 = this.dimension.Right;
                        double i1 = Math.Min(x1, mqtp.Dimension.X), i2 = Math.Max(x2, mqtp.Dimension.Right);
                        this.dimension.X = i1;
                        this.dimension.Width = i2 - i1;
                    }
                    // BOOL items affect only the horizontal range. Example: a path spanning Y -3
                    // to 5 grows the range from -1..1 through -2..2 and -4..4 to -8..8.
                    if (item.DataType == null || item.DataType.E != Enum_IValDataType.BOOL)
                        while (this.dimension.Y > mqtp.Dimension.Y || this.dimension.Bottom < mqtp.Dimension.Bottom)
                        {
                            this.dimension.Y *= 2;
                            this.dimension.Height *= 2;
                        }
                }
            }
            {
                double l = this.dimension.X;
                double r = this.dimension.Right;
                // Width is rounded up to the next multiple of 10000 strictly above it. Example:
                // 25000 becomes 30000, an exact 20000 also becomes 30000, and 0 becomes 10000.
                r = l + (Math.Floor((r - l) / 10000) + 1) * 10000;
                this.dimension.X = l;
                this.dimension.Width = r - l;
                // The viewport work is marshalled onto the control's dispatcher thread, and the
                // caller waits for it to finish.
                this.Dispatcher.Invoke(() =>
                {
                    Rect light = this.UI_Tend.LogicalViewport;
                    Rect maxinum = this.UI_Tend.MaxinumViewport;
                    // An edge counts as pinned when the visible viewport lies within 2% of the old
                    // maximum's size from that edge, or beyond it. Example: old maximum 0..30000
                    // and visible right edge 29500 gives 500/30000 ≈ 0.017, so the right edge
                    // follows the new maximum and the newest data stays in view.
                    bool lock_X = (light.X - maxinum.X) / maxinum.Width <= 0.02;
                    bool lock_Right = (maxinum.X + maxinum.Width - light.X - light.Width) / maxinum.Width <= 0.02;
                    bool lock_Y = (light.Y - maxinum.Y) / maxinum.Height <= 0.02;
                    bool lock_Bottom = (maxinum.Y + maxinum.Height - light.Y - light.Height) / maxinum.Height <= 0.02;

                    // The pinned checks are all taken against the old maximum before it is
                    // replaced. X is moved before Width is recalculated, so the width is measured
                    // from the new left edge; Y and Height work the same way.
                    maxinum = this.dimension;
                    if (lock_X)
                        light.X = maxinum.X;
                    if (lock_Right)
                        light.Width = Math.Max(0, maxinum.X + maxinum.Width - light.X);
                    if (lock_Y)
                        light.Y = maxinum.Y;
                    if (lock_Bottom)
                        light.Height = Math.Max(0, maxinum.Y + maxinum.Height - light.Y);

                    // When any item is FLOAT, the vertical tail becomes 2 and the minimum viewport
                    // height float.Epsilon; otherwise they are 0 and 1.
                    this.UI_Tend.VerticalFloatTail = this.havefloat ? 2 : 0;
                    this.UI_Tend.HorizontalFloatTail = 0;
                    this.UI_Tend.MininumViewport = this.havefloat ? new Rect(0, 0, 100, float.Epsilon) : new Rect(0, 0, 100, 1);
                    this.UI_Tend.MaxinumViewport = this.dimension;
                    this.UI_Tend.LogicalViewport = light;
                });
            }
        }
        /// <summary>
        /// Rebuilds the split of Items from scratch. It detaches the data handler from every path
        /// in the old core, then builds a new core of non-BOOL paths. Refilling Bools rebuilds the
        /// wave boxes through OnBoolsChanged. The chart shows the returned core only while no
        /// timeline is set.
        /// </summary>
        public MQuickTendencyBoxCore NewCore()
        {
            foreach (var path in core.Paths)
                path.PropertyChanged -= OnPathDataPropertyChanged;
            core.Paths.Clear();
            core = new MQuickTendencyBoxCore();
            bools.Clear();
            foreach (var item in items)
            {
                item.Data.PropertyChanged += OnPathDataPropertyChanged;
                if (item.DataType?.E == Enum_IValDataType.BOOL)
                    bools.Add(item);
                else
                    core.Paths.Add(item.Data);
            }
            this.UI_Tend.Core = this.timeline?.UICore ?? this.core;
            return core;
        }
        protected void UpdateToolTip(Point mp)
        {
            // Maps the mouse X to a horizontal chart value as a fraction of the padded plot width,
            // scaled to the logical viewport. Example: width 1000, 50 padding each side and mouse
            // X 500 give 450/900 = 0.5. A viewport starting at 2000 with width 10000 then gives
            // 7000, held in y1.
            double x1 = mp.X - this.UI_Tend.Padding.Left, y1 = UI_Tend.LogicalViewport.Left + x1 / (UI_Tend.ActualWidth - UI_Tend.Padding.Left - UI_Tend.Padding.Right) * UI_Tend.LogicalViewport.Width;
            this.UI_ToolTip.Timeline = y1;
            this.UI_ToolTip.ToplineMessage = this.GetTimeMessage(y1);
            // Keeps one tooltip row per path in the displayed core. Row i shows the path at index
            // i of the displayed core.
            while (this.UI_ToolTip.Items.Count < this.UI_Tend.Core.Paths.Count)
                this.UI_ToolTip.Items.Add(new ValPathToolTipItem());
            while (this.UI_ToolTip.Items.Count > this.UI_Tend.Core.Paths.Count)
                this.UI_ToolTip.Items.RemoveAt(this.UI_ToolTip.Items.Count - 1);
            // BOOL items are looped over too. This control never adds their paths to the displayed
            // core, so IndexOf gives -1 and they get no row.
            foreach (var item in this.items)
            {
                double fmin = 0, fmax = 0;
                MQuickTendencyPath path = item.Data;
                if (this.timeline != null && !this.timeline.Item2Paths.TryGetValue(item, out path))
                    path = item.Data;
                if (path != null && this.UI_Tend.Core != null)
                {
                    int id = this.UI_Tend.Core.Paths.IndexOf(path);
                    if (id >= 0 && id < this.UI_ToolTip.Items.Count)
                    {
                        var uitem = this.UI_ToolTip.Items[id];
                        // The value shown is the midpoint of the path's min and max at exactly
                        // that position. With no data there, the row shows "???" and keeps its
                        // earlier name, position and colour.
                        if (path.GetMinAndMax(y1, y1, out fmin, out fmax) == false)
                        {
                            uitem.ValueText = "???";
                            continue;
                        }
                        double fval = (fmin + fmax) / 2;
                        uitem.Y = fval;
                        uitem.Name = item.Name;
                        uitem.ValueText = this.GetToolTipValueText(fval, path.GetPointDataType(y1));
                        uitem.Foreground = path.Foreground;
                    }
                }
            }
        }
        protected void CloseToolTip()
        {
            // NaN clears the tooltip position, and the next mouse entry or move sets a real value
            // again.
            UI_ToolTip.Timeline = double.NaN;
        }
        /// <summary>
        /// Formats a millisecond value, clamped to 0 and truncated to whole ms, in the largest unit
        /// that fits. Example: 3725000 ms is under a day, so it reads 1 hour, 2 minutes, 5 seconds.
        /// Below a minute, seconds keep their fraction.
        /// </summary>
        protected string GetTimeMessage(double f64)
        {
            ulong time = (ulong)Math.Max(0, f64);
            if (time < 60000)
                return string.Format(Common.Properties.Resources.Format_AtTime_0Second, time / 1000.0);
            else if (time < 3600000)
                return string.Format(Common.Properties.Resources.Format_AtTime_0Minute_1Second, time / 60000, time % 60000 / 1000);
            else if (time < 86400000)
                return string.Format(Common.Properties.Resources.Format_AtTime_0Hour_1Minute_2Second, time / 3600000, time % 3600000 / 60000, time % 60000 / 1000);
            else
                return string.Format(Common.Properties.Resources.Format_AtTime_0Day_1Hour_2Minute_3Second, time / 86400000, time % 86400000 / 3600000, time % 3600000 / 60000, time % 60000 / 1000);
        }
        /// <summary>
        /// FLOAT values show three decimals. Other types are rounded with Math.Round's default
        /// round-half-to-even rule, so 2.5 shows as 2. The type's text follows in parentheses.
        /// </summary>
        protected string GetToolTipValueText(double f64, IValDataType datatype)
        {
            if (datatype?.E == Enum_IValDataType.FLOAT)
                return string.Format(@"{0:f3}({1})", f64, datatype.ToString());
            else
                return string.Format(@"{0}({1})", Math.Round(f64).ToString(), datatype.ToString());
        }
        /// <summary>
        /// Keeps core, Bools and the timeline's UI core in step with Items. Adding an item to Bools
        /// or removing it from there also updates the wave boxes through OnBoolsChanged.
        /// </summary>
        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Reset carries no old items, so the derived collections are cleared wholesale and the
            // method returns before the extent is recomputed.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                this.core.Paths.Clear();
                this.bools.Clear();
                if (this.timeline != null)
                    this.timeline.UICore.Paths.Clear();
                return;
            }
            // Removal follows the item's current DataType. That matches where the item sits,
            // because OnPathPropertyChanged moves it whenever DataType changes. Only mapped
            // non-BOOL paths are kept in the timeline's UI core.
            if (e.OldItems != null)
                foreach (var item in e.OldItems.Cast<IValPathItem>())
                {
                    item.PropertyChanged -= OnPathPropertyChanged;
                    item.Data.PropertyChanged -= OnPathDataPropertyChanged;
                    if (item.DataType?.E == Enum_IValDataType.BOOL)
                        bools.Remove(item);
                    else
                        core.Paths.Remove(item.Data);
                    if (timeline != null && timeline.Item2Paths.ContainsKey(item))
                        if (item.DataType?.E != Enum_IValDataType.BOOL)
                            timeline.UICore.Paths.Remove(timeline.Item2Paths[item]);
                }
            if (e.NewItems != null)
                foreach (IValPathItem item in e.NewItems)
                {
                    item.PropertyChanged += OnPathPropertyChanged;
                    item.Data.PropertyChanged += OnPathDataPropertyChanged;
                    if (item.DataType?.E == Enum_IValDataType.BOOL)
                        bools.Add(item);
                    else
                        core.Paths.Add(item.Data);
                    if (timeline != null && timeline.Item2Paths.ContainsKey(item))
                        if (item.DataType?.E != Enum_IValDataType.BOOL)
                            timeline.UICore.Paths.Add(timeline.Item2Paths[item]);
                }
            UpdateDimension();
        }
        /// <summary>
        /// The code treats every child of DP_Main but the last as a wave box, with box i showing
        /// Bools entry i. Boxes are created as needed but never removed; extra ones are emptied and
        /// collapsed instead.
        /// </summary>
        private void OnBoolsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            while (DP_Main.Children.Count - 1 < this.bools.Count())
            {
                MQuickBoolWaveBox ibox = new MQuickBoolWaveBox();
                ibox.HorizontalAlignment = HorizontalAlignment.Stretch;
                ibox.VerticalAlignment = VerticalAlignment.Bottom;
                ibox.Width = double.NaN;
                ibox.Height = 60;
                ibox.SetValue(DockPanel.DockProperty, System.Windows.Controls.Dock.Bottom);
                // One-way bindings make each box follow the chart's viewports and axis formatting,
                // so it scrolls and zooms along with the chart.
                ibox.SetBinding(MQuickBoolWaveBox.LogicalViewportProperty, new Binding("LogicalViewport") { Source = this.UI_Tend, Mode = BindingMode.OneWay });
                ibox.SetBinding(MQuickBoolWaveBox.MininumViewportProperty, new Binding("MininumViewport") { Source = this.UI_Tend, Mode = BindingMode.OneWay });
                ibox.SetBinding(MQuickBoolWaveBox.MaxinumViewportProperty, new Binding("MaxinumViewport") { Source = this.UI_Tend, Mode = BindingMode.OneWay });
                ibox.SetBinding(MQuickBoolWaveBox.HorizontalFormatProviderProperty, new Binding("HorizontalFormatProvider") { Source = this.UI_Tend, Mode = BindingMode.OneWay });
                // Inserting at 0 keeps the boxes ahead of the one remaining child, which the index
                // arithmetic above relies on.
                DP_Main.Children.Insert(0, ibox);
            }
            for (int i = 0; i < this.bools.Count(); i++)
                if (this.DP_Main.Children[i] is MQuickBoolWaveBox ibox)
                {
                    MQuickTendencyPath path = this.bools[i].Data;
                    if (this.timeline != null && this.timeline.Item2Paths.TryGetValue(this.bools[i], out path) == false)
                        path = this.bools[i].Data;
                    ibox.Core = path;
                    ibox.Visibility = Visibility.Visible;
                }
            for (int i = this.bools.Count(); i < DP_Main.Children.Count - 1; i++)
                if (this.DP_Main.Children[i] is MQuickBoolWaveBox ibox)
                {
                    ibox.Core = null;
                    ibox.Visibility = Visibility.Collapsed;
                }
        }
        /// <summary>
        /// When an item's DataType changes, this moves the item between the core and Bools, so it
        /// is drawn either as a trend line or as a wave box.
        /// </summary>
        private void OnPathPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ((sender is IValPathItem) == false)
                return;
            IValPathItem item = (IValPathItem)sender;
            if (e.PropertyName.Equals(nameof(item.DataType)))
                if (item.DataType?.E == Enum_IValDataType.BOOL)
                {
                    if (core.Paths.Contains(item.Data))
                        core.Paths.Remove(item.Data);
                    bools.Add(item);
                }
                else
                {
                    if (core.Paths.Contains(item.Data) == false)
                        core.Paths.Add(item.Data);
                    if (bools.Contains(item))
                        bools.Remove(item);
                }
        }
        /// <summary>
        /// Only a change to a path's Dimension triggers recomputing the extent.
        /// </summary>
        private void OnPathDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(MQuickTendencyPath.Dimension)))
                this.UpdateDimension();
        }
        private void GD_Main_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.UpdateToolTip(e.GetPosition(this.UI_Tend));
        }
        private void GD_Main_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.CloseToolTip();
        }
        private void GD_Main_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.UpdateToolTip(e.GetPosition(this.UI_Tend));
        }

        private ObservableCollection<IValPathItem> items;
        /// <summary>
        /// Holds the BOOL items of Items in the order added; index i matches wave box i.
        /// </summary>
        private ObservableCollection<IValPathItem> bools;
        /// <summary>
        /// Holds the non-BOOL paths; the chart shows it only while timeline is null.
        /// </summary>
        private MQuickTendencyBoxCore core;
        private IValPathTimeline timeline;
        /// <summary>
        /// Set during UpdateDimension when any item is FLOAT; dimension below is the last maximum
        /// viewport it computed.
        /// </summary>
        private bool havefloat;
        private Rect dimension;
    }
}
