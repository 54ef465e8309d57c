/*
 * Presents the memory usage produced by an IMemoryAccessmentBuilder. The dialog listens to the
 * builder's Notify event, asks Check whether a result is ready, and either stores the result in
 * Core or shows a waiting or error message. Setting Core rebuilds two legend grids of
 * MemoryItemView entries, one for flash and one for user RAM, three per row. MemoryBar draws an
 * item list as coloured segments of a capacity-wide bar with a used/total caption. Legend swatches
 * and bar segments both pick their colour from ItemBrushList by the item's position, so an entry
 * and its segment match when both enumerate the same sequence in order.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.Accessments;
using Draverio.Common.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Dialogs.Projects.Accessments
{
    public partial class MemoryAccessmentDialog : UserControl, IDialog
    {
        /// <summary>
        /// Thresholds are in binary units: 1023 gives "1023 Bytes", 1536 gives "1.50 KBs", and
        /// 3145728 gives "3.00 MBs". Every int at or above 1048576 is shown in MBs.
        /// </summary>
        public static string GetByteText(int bytes)
        {
            if (bytes < 1024)
            {
                return string.Format("{0} Bytes", bytes);
            }
            else if (bytes < 1024 * 1024)
            {
                return string.Format("{0:f2} KBs", bytes / 1024.0);
            }
            else
            {
                return string.Format("{0:f2} MBs", bytes / 1024.0 / 1024.0);
            }
        }

        public MemoryAccessmentDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The title is looked up from App.LS under Dialog.MemoryAccessment each time it is read.
        /// </summary>
        public object Title { get { return App.LS["Dialog.MemoryAccessment"]; } }

        #region Core

        public IMemoryAccessment Core
        {
            get { return (IMemoryAccessment)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IMemoryAccessment), typeof(MemoryAccessmentDialog), new PropertyMetadata(null, OnPropertyChanged_Core));

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MemoryAccessmentDialog)
            {
                ((MemoryAccessmentDialog)d).OnCoreChanged(e);
            }
        }

        /// <summary>
        /// GD_Core is Hidden rather than Collapsed, so it keeps its layout space. When Core is
        /// null, the old legend entries are left in the grids.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            GD_Core.Visibility = (Core == null ? Visibility.Hidden : Visibility.Visible);
            if (Core == null)
            {
                return;
            }
            // Each legend grid keeps its first child and loses every later one, so repeated
            // results do not pile up entries.
            while (GD_Flash.Children.Count > 1)
            {
                GD_Flash.Children.RemoveAt(GD_Flash.Children.Count - 1);
            }
            while (GD_UserRam.Children.Count > 1)
            {
                GD_UserRam.Children.RemoveAt(GD_UserRam.Children.Count - 1);
            }

            // Entries are placed row-major, three to a row; index 4 lands in row 1, column 1.
            int index = 0;
            foreach (var item in Core.FlashUseds)
            {
                var mi = new MemoryItemView(index, item);
                Grid.SetRow(mi, index / 3);
                Grid.SetColumn(mi, index % 3);
                GD_Flash.Children.Add(mi);
                index += 1;
            }

            // The index restarts at zero so user RAM entries take colours and grid cells from the
            // beginning again.
            index = 0;
            foreach (var item in Core.UserRamUseds)
            {
                var mi = new MemoryItemView(index, item);
                Grid.SetRow(mi, index / 3);
                Grid.SetColumn(mi, index % 3);
                GD_UserRam.Children.Add(mi);
                index += 1;
            }
        }

        #endregion Core

        #region Builder

        public IMemoryAccessmentBuilder Builder
        {
            get { return (IMemoryAccessmentBuilder)GetValue(BuilderProperty); }
            set { SetValue(BuilderProperty, value); }
        }

        public static readonly DependencyProperty BuilderProperty = DependencyProperty.Register("Builder", typeof(IMemoryAccessmentBuilder), typeof(MemoryAccessmentDialog), new PropertyMetadata(null, OnPropertyChanged_Builder));

        private static void OnPropertyChanged_Builder(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MemoryAccessmentDialog)
            {
                ((MemoryAccessmentDialog)d).OnBuilderChanged(e);
            }
        }

        /// <summary>
        /// The handler is removed from the old builder before it is added to the new one, so only
        /// the current builder's Notify reaches UpdateCore. Clearing Builder leaves Core and
        /// Message as they were, because UpdateCore returns at once.
        /// </summary>
        protected virtual void OnBuilderChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IMemoryAccessmentBuilder) {
                ((IMemoryAccessmentBuilder)e.OldValue).Notify -= OnBuilderNotified;
            }
            if (e.NewValue is IMemoryAccessmentBuilder)
            {
                ((IMemoryAccessmentBuilder)e.NewValue).Notify += OnBuilderNotified;
            }
            UpdateCore();
        }

        private void OnBuilderNotified(object sender, EventArgs e)
        {
            UpdateCore();
        }

        #endregion Builder

        #region Message

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register("Message", typeof(string), typeof(MemoryAccessmentDialog), new PropertyMetadata(string.Empty, OnPropertyChanged_Message));

        private static void OnPropertyChanged_Message(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MemoryAccessmentDialog)
            {
                ((MemoryAccessmentDialog)d).OnMessageChanged(e);
            }
        }

        /// <summary>
        /// Message defaults to an empty string, so this runs only once Message is actually changed.
        /// A null or empty message collapses GD_Message.
        /// </summary>
        protected virtual void OnMessageChanged(DependencyPropertyChangedEventArgs e)
        {
            GD_Message.Visibility = (string.IsNullOrEmpty(Message) ? Visibility.Collapsed : Visibility.Visible);
        }

        #endregion Message

        /// <summary>
        /// Check is tri-state. Null means pending and shows the waiting resource text. True loads
        /// Get into Core and clears the message. False clears Core and shows the builder's
        /// ErrorMessage. WPF skips the change callback when a property is set to an equal value, so
        /// a notification that yields the same Core object does not rebuild the legend.
        /// </summary>
        public void UpdateCore()
        {
            if (Builder == null)
            {
                return;
            }
            var check = Builder.Check();
            if (!check.HasValue)
            {
                Core = null;
                Message = Draverio.Common.Properties.Resources.Message_WaitForMemoryAccessment;
            }
            else if (check.Value != false)
            {
                Core = Builder.Get();
                Message = string.Empty;
            }
            else
            {
                Core = null;
                Message = Builder.ErrorMessage;
            }
        }

        /// <summary>
        /// There are eight brushes, indexed by item position in both MemoryItemView and MemoryBar,
        /// so item 0 has the first colour in both places.
        /// </summary>
        public static Brush[] ItemBrushList = new Brush[]
        {
            new SolidColorBrush(Color.FromArgb(255, 17, 99, 133)),
            new SolidColorBrush(Color.FromArgb(255, 21, 132, 123)),
            new SolidColorBrush(Color.FromArgb(255, 94, 132, 21)),
            new SolidColorBrush(Color.FromArgb(255, 132, 66, 21)),
            new SolidColorBrush(Color.FromArgb(255, 132, 21, 118)),
            new SolidColorBrush(Color.FromArgb(255, 76, 21, 132)),
            new SolidColorBrush(Color.FromArgb(255, 21, 45, 132)),
            new SolidColorBrush(Color.FromArgb(255, 96, 96, 96)),
        };

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        /// <summary>
        /// Both handlers re-raise the button's routed event args with this dialog as sender, and do
        /// nothing when no handler is attached.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            if (Yes != null) Yes(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            if (No != null) No(this, e);
        }
    }

    /// <summary>
    /// One legend entry in a horizontal row: a 20 by 16 swatch coloured from ItemBrushList at the
    /// item's position, then the item's name, then its size as formatted by GetByteText.
    /// </summary>
    public class MemoryItemView : StackPanel
    {
        private int index;
        private IMemoryUsed item;
        private Border bd_brush;
        private MTextBlock tl_name;
        private MTextBlock tl_size;

        public MemoryItemView(int _index, IMemoryUsed _item)
        {
            Orientation = Orientation.Horizontal;
            index = _index;
            item = _item;

            bd_brush = new Border
            {
                Width = 20.0, Height = 16.0,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(4.0),
                Background = MemoryAccessmentDialog.ItemBrushList[index],
                BorderBrush = Brushes.Black,
                BorderThickness = new Thickness(1.0),
                SnapsToDevicePixels = true
            };
            tl_name = new MTextBlock
            {
                Margin = new Thickness(2.0, 2.0, 8.0, 2.0),
                Text = item.Name
            };
            tl_size = new MTextBlock
            {
                Margin = new Thickness(2.0),
                Text = MemoryAccessmentDialog.GetByteText(item.ByteCount)
            };

            Children.Add(bd_brush);
            Children.Add(tl_name);
            Children.Add(tl_size);
        }
    }

    public class MemoryBar : Control
    {
        #region Items

        public System.Collections.Generic.IEnumerable<IMemoryUsed> Items
        {
            get { return (System.Collections.Generic.IEnumerable<IMemoryUsed>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(System.Collections.Generic.IEnumerable<IMemoryUsed>), typeof(MemoryBar), new PropertyMetadata(null, OnPropertyChanged_Items));

        private static void OnPropertyChanged_Items(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MemoryBar)
            {
                ((MemoryBar)d).OnItemsChanged(e);
            }
        }

        protected virtual void OnItemsChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        #endregion Items

        #region Capacity

        public int Capacity
        {
            get { return (int)GetValue(CapacityProperty); }
            set { SetValue(CapacityProperty, value); }
        }

        public static readonly DependencyProperty CapacityProperty = DependencyProperty.Register("Capacity", typeof(int), typeof(MemoryBar), new PropertyMetadata(0, OnPropertyChanged_Capacity));

        private static void OnPropertyChanged_Capacity(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MemoryBar)
            {
                ((MemoryBar)d).OnCapacityChanged(e);
            }
        }

        protected virtual void OnCapacityChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        #endregion Capacity

        /// <summary>
        /// Every draw starts from scratch using the current Items, Capacity and ActualWidth. Items
        /// and Capacity changes and size changes all invalidate, so the bar follows any of them.
        /// </summary>
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            var rw = ActualWidth;
            var rh = ActualHeight;
            var x = 24.0;
            var y = 16.0;
            // The bar is inset 24 on each side, sits 16 from the top and is 24 tall. Its width
            // never drops below 40, so on a very narrow control the bar extends past the right
            // edge.
            var w = Math.Max(40, rw - x * 2.0);
            var h = 24.0;

            // Nothing is drawn, not even the outline, while Items is null or Capacity is zero or
            // below; this keeps the divisions below from dividing by zero.
            if (Items != null && Capacity > 0)
            {
                int index = 0;
                int used = 0;
                foreach (var cue in Items)
                {
                    // Multiplying by the double w first keeps the scaling in floating point. With
                    // w 400 and Capacity 1000, an item at ByteStart 250 with ByteCount 100 is
                    // drawn from x 124 with width 40.
                    var ux = x + w * cue.ByteStart / Capacity;
                    var uw = w * cue.ByteCount / Capacity;
                    // The brush index advances even for items that are not drawn, keeping colours
                    // aligned with the legend positions.
                    var uk = MemoryAccessmentDialog.ItemBrushList[index++];

                    if (uw > 0)
                    {
                        ctx.DrawRectangle(uk, null, new Rect(ux, y, uw, h));
                    }
                    // used sums every ByteCount as given, so overlapping items are counted once
                    // each.
                    used += cue.ByteCount;
                }
                // The outline is drawn after the fills so it stays on top of the segment edges.
                ctx.DrawRectangle(null, new Pen(Brushes.Black, 1.0), new Rect(x, y, w, h));

                var txt = new FormattedText(
                    string.Format(Draverio.Common.Properties.Resources.Format_UsedMemoryOfTotal_0Used_1Total, MemoryAccessmentDialog.GetByteText(used), MemoryAccessmentDialog.GetByteText(Capacity)),
                    System.Threading.Thread.CurrentThread.CurrentUICulture,
                    FlowDirection.LeftToRight,
                    new Typeface(new FontFamily(), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal),
                    12,
                    Brushes.Black
                );
                // The caption is right-aligned within the bar's width and placed 8 below the bar.
                txt.MaxTextWidth = w;
                txt.TextAlignment = TextAlignment.Right;
                ctx.DrawText(txt, new Point(x, y + h + 8.0));
            }
        }

        /// <summary>
        /// Segment positions depend on ActualWidth, so any size change forces a full redraw.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            InvalidateVisual();
        }
    }
}
