/*
 * Scrolls a ticker of alert messages sideways inside a clipped panel. UDVWpfAlertScrollIn runs a
 * 20 ms dispatcher timer while visible. Each tick trims or grows its UDVWpfAlertScrollItem
 * children to fit the model's Count and the panel width, advances Offset by the model's Velocity,
 * and, once the first item has scrolled fully out, resets Offset and steps StartIndex. It then
 * reassigns each child's AlertScroll and Core in order from StartIndex, and ArrangeOverride lays
 * the children end to end shifted by Offset. Each item keeps its text styled from the model's
 * TextTemplate by following that template's change events.
 */
namespace Draverio.View.UDVs.Visuals
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using Draverio.Common.UDVs.Objects;
    using System.Windows.Threading;
    using System.Windows.Media;
    using Draverio.Common;

    public partial class UDVWpfAlertScrollItem : UserControl
    {
        public UDVWpfAlertScrollItem()
        {
            this.InitializeComponent();
        }

        public IUDVAlertScroll AlertScroll
        {
            get => (IUDVAlertScroll)this.GetValue(UDVWpfAlertScrollItem.AlertScrollProperty);
            set => this.SetValue(UDVWpfAlertScrollItem.AlertScrollProperty, value);
        }
        public static readonly DependencyProperty AlertScrollProperty = DependencyProperty.Register(
            nameof(AlertScroll),
            typeof(IUDVAlertScroll),
            typeof(UDVWpfAlertScrollItem),
            new PropertyMetadata(null, new PropertyChangedCallback(UDVWpfAlertScrollItem.OnPropertyChanged_AlertScroll)));
        private static void OnPropertyChanged_AlertScroll(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfAlertScrollItem s)
            {
                s.OnAlertScrollChanged(e);
            }
        }
        /// <summary>
        /// Moves all three subscriptions from the old model to the new one, including the one on
        /// its TextTemplate, then restyles the text. Passing null as the new value, as the panel
        /// does when it removes an item, leaves the item with no subscriptions.
        /// </summary>
        protected virtual void OnAlertScrollChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IUDVAlertScroll oldValue)
            {
                var oldTextTemplate = oldValue.TextTemplate;
                oldValue.PropertyChanging -= this.OnAlertScrollPropertyChanging;
                oldValue.PropertyChanged -= this.OnAlertScrollPropertyChanged;
                if (oldTextTemplate != null)
                {
                    oldTextTemplate.PropertyChanged -= this.OnTextTemplatePropertyChanged;
                }
            }
            if (e.NewValue is IUDVAlertScroll newValue)
            {
                var newTextTemplate = newValue.TextTemplate;
                newValue.PropertyChanging += this.OnAlertScrollPropertyChanging;
                newValue.PropertyChanged += this.OnAlertScrollPropertyChanged;
                if (newTextTemplate != null)
                {
                    newTextTemplate.PropertyChanged += this.OnTextTemplatePropertyChanged;
                }
            }
            this.UpdateFontStyle();
        }

        public IUDVAlertScrollItem Core
        {
            get => (IUDVAlertScrollItem)this.GetValue(UDVWpfAlertScrollItem.CoreProperty);
            set => this.SetValue(UDVWpfAlertScrollItem.CoreProperty, value);
        }
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            nameof(Core),
            typeof(IUDVAlertScrollItem),
            typeof(UDVWpfAlertScrollItem),
            new PropertyMetadata(null, new PropertyChangedCallback(UDVWpfAlertScrollItem.OnPropertyChanged_Core)));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfAlertScrollItem s)
            {
                s.OnCoreChanged(e);
            }
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Copies the style of the model's TextTemplate onto TL_Message through MakeSameStyle. With
        /// no model or no template it returns, and TL_Message keeps whatever style it had.
        /// </summary>
        protected void UpdateFontStyle()
        {
            var textTemplate = this.AlertScroll?.TextTemplate;
            if (textTemplate == null)
            {
                return;
            }
            textTemplate.MakeSameStyle(this.TL_Message);
        }
        /// <summary>
        /// Runs before TextTemplate is replaced, while the property still returns the outgoing
        /// template, so the handler can be detached from it. OnAlertScrollPropertyChanged then
        /// attaches to the incoming one, keeping one subscription on whichever template is current.
        /// </summary>
        private void OnAlertScrollPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (!(sender is IUDVAlertScroll alertScroll))
            {
                return;
            }
            if (e.PropertyName == nameof(alertScroll.TextTemplate))
            {
                if (alertScroll.TextTemplate != null)
                {
                    alertScroll.TextTemplate.PropertyChanged -= this.OnTextTemplatePropertyChanged;
                }
            }
        }
        private void OnAlertScrollPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is IUDVAlertScroll alertScroll))
            {
                return;
            }
            if (e.PropertyName == nameof(alertScroll.TextTemplate))
            {
                if (alertScroll.TextTemplate != null)
                {
                    alertScroll.TextTemplate.PropertyChanged += this.OnTextTemplatePropertyChanged;
                }
            }

            // Any change on the model restyles, not only a TextTemplate change.
            this.UpdateFontStyle();
        }
        /// <summary>
        /// Edits inside the current template, not only replacing it, restyle the text.
        /// </summary>
        private void OnTextTemplatePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.UpdateFontStyle();
        }
    }
    public class UDVWpfAlertScrollIn : Panel
    {
        public IUDVAlertScroll Core
        {
            get => (IUDVAlertScroll)this.GetValue(UDVWpfAlertScrollIn.CoreProperty);
            set => this.SetValue(UDVWpfAlertScrollIn.CoreProperty, value);
        }
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            nameof(Core),
            typeof(IUDVAlertScroll),
            typeof(UDVWpfAlertScrollIn),
            new PropertyMetadata(null, new PropertyChangedCallback(UDVWpfAlertScrollIn.OnPropertyChanged_Core)));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfAlertScrollIn s)
            {
                s.OnCoreChanged(e);
            }
        }
        /// <summary>
        /// A new model starts at its first message with no scroll shift, so an index left over from
        /// the previous model is not carried over.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            this.StartIndex = 0;
            this.Offset = 0.0D;
        }
        public int StartIndex
        {
            get => (int)this.GetValue(UDVWpfAlertScrollIn.StartIndexProperty);
            set => this.SetValue(UDVWpfAlertScrollIn.StartIndexProperty, value);
        }
        public static readonly DependencyProperty StartIndexProperty = DependencyProperty.Register(
            nameof(StartIndex),
            typeof(int),
            typeof(UDVWpfAlertScrollIn),
            new PropertyMetadata(0, new PropertyChangedCallback(UDVWpfAlertScrollIn.OnPropertyChanged_StartIndex)));
        private static void OnPropertyChanged_StartIndex(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfAlertScrollIn s)
            {
                s.OnStartIndexChanged(e);
            }
        }
        protected virtual void OnStartIndexChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public double Offset
        {
            get => (double)this.GetValue(UDVWpfAlertScrollIn.OffsetProperty);
            set => this.SetValue(UDVWpfAlertScrollIn.OffsetProperty, value);
        }
        public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register(
            nameof(Offset),
            typeof(double),
            typeof(UDVWpfAlertScrollIn),
            new PropertyMetadata(0.0D, new PropertyChangedCallback(UDVWpfAlertScrollIn.OnPropertyChanged_Offset)));
        private static void OnPropertyChanged_Offset(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfAlertScrollIn s)
            {
                s.OnOffsetChanged(e);
            }
        }
        protected virtual void OnOffsetChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Every child is measured against the available size so its DesiredSize is current when
        /// ArrangeOverride reads it.
        /// </summary>
        protected override Size MeasureOverride(Size sz)
        {
            foreach (var item in this.items)
            {
                item.Measure(sz);
            }
            return base.MeasureOverride(sz);
        }
        /// <summary>
        /// Places the children in one row at their desired sizes with no gaps, with items[0]
        /// holding StartIndex's message. For ToLeft the row starts at x = -Offset and grows
        /// rightward: with Offset 30 and widths 100 and 80, the items span -30 to 70 and 70 to 150.
        /// Otherwise the row starts at the right edge plus Offset and grows leftward: with width
        /// 400, Offset 30 and the same widths, they span 330 to 430 and 250 to 330.
        /// </summary>
        protected override Size ArrangeOverride(Size sz)
        {
            var core = this.Core;
            if (core == null)
            {
                return base.ArrangeOverride(sz);
            }
            if (core.Direction == Enum_UDVAlertScrollDirection.ToLeft)
            {
                var pos = -this.Offset;
                foreach (var item in this.items)
                {
                    item.Arrange(new Rect(pos, 0.0D, item.DesiredSize.Width, item.DesiredSize.Height));

                    pos += item.DesiredSize.Width;
                }
            }
            else
            {
                var pos = sz.Width + this.Offset;
                foreach (var item in this.items)
                {
                    item.Arrange(new Rect(pos - item.DesiredSize.Width, 0.0D, item.DesiredSize.Width, item.DesiredSize.Height));

                    pos -= item.DesiredSize.Width;
                }
            }

            return base.ArrangeOverride(sz);
        }

        /// <summary>
        /// The timer exists only while the panel is visible. Becoming visible creates and starts it
        /// through App.MW. Becoming hidden detaches the handler, hands the timer back to App.MW for
        /// disposal and drops the reference.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == UIElement.IsVisibleProperty)
            {
                if (this.IsVisible)
                {
                    this.timer = App.MW.CreateDispatcherTimer();
                    this.timer.Interval = TimeSpan.FromMilliseconds(20.0D);
                    this.timer.Tick += this.OnTimerTick;
                    this.timer.Start();
                }
                else
                {
                    this.timer.Tick -= this.OnTimerTick;
                    App.MW.DisposeDispatcherTimer(this.timer);
                    this.timer = null;
                }
            }
        }

        private DispatcherTimer timer;
        /// <summary>
        /// Items are appended to this list and to Children together and trimmed from the end of
        /// both together, so the two stay in step.
        /// </summary>
        private List<UDVWpfAlertScrollItem> items = new List<UDVWpfAlertScrollItem>();

        private void OnTimerTick(object sender, EventArgs e)
        {
            var core = this.Core;
            if (core == null)
            {
                return;
            }

            #region リアクティブ

            // When the model shrinks, surplus items are dropped from the end, and clearing
            // AlertScroll first unhooks each item from the model's events. With Count 0 every item
            // is removed, which keeps the later modulo steps from dividing by zero.
            while (this.items.Count() > core.Count)
            {
                var item = this.items.LastOrDefault();
                item.AlertScroll = null;
                item.Core = null;
                this.items.RemoveAt(this.items.Count() - 1);
                this.Children.RemoveAt(this.Children.Count - 1);
            }

            #endregion
            #region スクロール

            // Widths are used only once every item has been arranged, so scrolling and growth wait
            // for a full layout pass after any change.
            if (this.items.FirstOrDefault(_item => !_item.IsArrangeValid) == null)
            {
                var sw = this.items.Sum(_item => _item.ActualWidth);

                #region アイテム追加

                // At most one item is added per tick, and only while the row, less the part
                // already scrolled off, leaves part of the panel empty. For example, with a 400
                // wide panel, items of 100 and 80 and Offset 30, 180 - 30 = 150 < 400, so a third
                // item is added.
                if (this.items.Count() < core.Count
                    && sw - this.Offset < this.ActualWidth)
                {
                    var item = new UDVWpfAlertScrollItem();
                    this.items.Add(item);
                    this.Children.Add(item);
                }

                #endregion
                #region スクロールの域かチェック

                if (this.items.Count() > 0)
                {
                    // Scrolling happens only when some messages have no item yet or the row is
                    // wider than the panel, so a short list that fits stays still.
                    if (this.items.Count() < core.Count
                        || sw > this.ActualWidth)
                    {
                        var index = this.StartIndex;
                        var offset = this.Offset;

                        #region 移動

                        // Each 20 ms tick moves the row by a tenth of Velocity; for Velocity 10
                        // that is 1 unit per tick, about 50 per second.
                        offset += core.Velocity * 0.1;

                        #endregion
                        #region アイテム切り替え

                        // Once the first item has moved fully out, the offset restarts at 0 and
                        // StartIndex moves one message on. The same controls then show the list
                        // shifted by one instead of being reordered.
                        if (offset >= this.items[0].ActualWidth)
                        {
                            offset = 0.0;

                            #region 次に表示するアイテムのインデックスに

                            switch (core.Order)
                            {
                                case Enum_UDVAlertScrollOrder.TimeIncrease:
                                    index++;
                                    index %= core.Count;
                                    break;
                                default:
                                    // Stepping backward adds Count before the modulo so the index
                                    // never goes negative: with Count 5, 0 becomes -1, then 4, and
                                    // stays 4 after the modulo.
                                    index--;
                                    index += core.Count;
                                    index %= core.Count;
                                    break;
                            }

                            #endregion
                        }

                        #endregion

                        this.Offset = offset;
                        this.StartIndex = index;
                    }
                }

                #endregion
            }

            #endregion
            #region 表示内容更新

            // The modulo brings StartIndex back in range when Count has shrunk since it was set;
            // for example, StartIndex 7 with Count 5 starts at message 2.
            var ndx = core.Count > 0 ? this.StartIndex % core.Count : 0;
            for (int i = 0; i < this.items.Count(); i++)
            {
                // ndx always lies in [0, Count) here, because the start index is wrapped into
                // range before the loop and each step below wraps by Count.
                var item = core[ndx];
                var target = this.items[i];

                // Setting a dependency property to the value it already holds raises no change
                // callback, so an item rewires and restyles only when its model actually changes.
                target.AlertScroll = core;
                target.Core = item;

                switch (core.Order)
                {
                    case Enum_UDVAlertScrollOrder.TimeIncrease:
                        ndx = (ndx + 1) % core.Count;
                        break;
                    default:
                        ndx = (ndx + core.Count - 1) % core.Count;
                        break;
                }
            }

            #endregion

            // Forces a new measure and arrange so the updated Offset and item contents are laid
            // out this tick.
            this.InvalidateMeasure();
            this.InvalidateArrange();
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // Clips to the panel's own bounds so items placed at negative x or past the right edge
            // are not drawn outside it.
            this.Clip = new RectangleGeometry(new Rect { Location = new Point(0.0, 0.0), Size = sizeInfo.NewSize });
        }
    }
}
