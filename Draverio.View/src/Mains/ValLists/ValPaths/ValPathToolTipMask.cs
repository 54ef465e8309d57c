/*
 * A control that draws, over a plot, a vertical marker at the logical x position Timeline. When it
 * has items, it also draws a rounded box listing "name = value" lines with color swatches next to
 * the marker. Redraws are throttled: property changes only set a flag through Update, and a 20 ms
 * DispatcherTimer, which exists only while the control is visible, calls InvalidateVisual when the
 * flag is set. It hooks PropertyChanged on each item and CollectionChanged on the Items
 * collection, using a set so each item is hooked at most once. ValPathToolTipItem is the notifying
 * model for one line.
 */
using Draverio.Common.UI.Themes;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Draverio.View.Mains.ValLists.ValPaths
{
    public class ValPathToolTipMask : Control
    {
        /// <summary>
        /// The _Light set is used unless MUITheme.Now reports a dark background, in which case the
        /// _Dark set is used.
        /// </summary>
        public static Brush Background_Light = new SolidColorBrush(Color.FromArgb(255, 64, 64, 64));
        public static Brush Foreground_Light = new SolidColorBrush(Color.FromArgb(255, 252, 252, 252));
        public static Brush TimelineStroke_Light = new SolidColorBrush(Color.FromArgb(255, 0, 192, 0));

        public static Brush Background_Dark = new SolidColorBrush(Color.FromArgb(255, 240, 248, 255));
        public static Brush Foreground_Dark = new SolidColorBrush(Color.FromArgb(255, 64, 64, 64));
        public static Brush TimelineStroke_Dark = new SolidColorBrush(Color.FromArgb(255, 192, 255, 192));

        static ValPathToolTipMask()
        {
            // Frozen brushes cannot be modified and can be shared by every instance and thread.
            Background_Light.Freeze();
            Foreground_Light.Freeze();
            TimelineStroke_Light.Freeze();

            Background_Dark.Freeze();
            Foreground_Dark.Freeze();
            TimelineStroke_Dark.Freeze();
        }

        /// <summary>
        /// Items whose PropertyChanged is currently hooked, so handlers can be removed exactly and
        /// duplicates skipped.
        /// </summary>
        private HashSet<ValPathToolTipItem> listeneditems = new HashSet<ValPathToolTipItem>();

        public ValPathToolTipMask()
        {
            // Setting Items here goes through the ItemsProperty branch of OnPropertyChanged, which
            // hooks the new collection's CollectionChanged. The setter is protected, so callers
            // change this collection rather than replace it.
            Items = new System.Collections.ObjectModel.ObservableCollection<ValPathToolTipItem>();
        }

        /// <summary>
        /// Maps logical coordinates onto the padded area: X and Width map horizontally, and Y and
        /// Height map vertically with Y at the bottom edge.
        /// </summary>
        public static readonly DependencyProperty LogicalViewportProperty =
            DependencyProperty.Register("LogicalViewport", typeof(Rect), typeof(ValPathToolTipMask), new PropertyMetadata(new Rect(0.0, 0.0, 100.0, 100.0)));

        /// <summary>
        /// NaN, the default, means nothing is drawn.
        /// </summary>
        public static readonly DependencyProperty TimelineProperty =
            DependencyProperty.Register("Timeline", typeof(double), typeof(ValPathToolTipMask), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty ToplineMessageProperty =
            DependencyProperty.Register("ToplineMessage", typeof(string), typeof(ValPathToolTipMask), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register("Items", typeof(IList<ValPathToolTipItem>), typeof(ValPathToolTipMask), new PropertyMetadata(null));

        public Rect LogicalViewport
        {
            get { return (Rect)GetValue(LogicalViewportProperty); }
            set { SetValue(LogicalViewportProperty, value); }
        }

        public double Timeline
        {
            get { return (double)GetValue(TimelineProperty); }
            set { SetValue(TimelineProperty, value); }
        }

        public string ToplineMessage
        {
            get { return (string)GetValue(ToplineMessageProperty); }
            set { SetValue(ToplineMessageProperty, value); }
        }

        public IList<ValPathToolTipItem> Items
        {
            get { return (IList<ValPathToolTipItem>)GetValue(ItemsProperty); }
            protected set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// Only requests a redraw on the next timer tick; it is ignored while Timeline is NaN.
        /// </summary>
        public void Update()
        {
            if (double.IsNaN(Timeline))
            {
                return;
            }

            timer2update = true;
        }

        private DispatcherTimer timer;
        /// <summary>
        /// Set by Update and cleared by OnTimer, so any number of changes within one 20 ms tick
        /// cause a single InvalidateVisual.
        /// </summary>
        private bool timer2update;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == IsVisibleProperty)
            {
                if (IsVisible)
                {
                    // A new timer is created on each show and discarded on hide, so no ticks run
                    // while the control is hidden.
                    if (timer == null)
                    {
                        timer = new DispatcherTimer();

                        timer.Interval = TimeSpan.FromMilliseconds(20.0);
                        timer.Tick += OnTimer;
                        timer.Start();
                    }
                }
                else
                {
                    if (timer != null)
                    {
                        timer.Stop();
                        timer = null;
                    }
                }
                return;
            }

            // These properties all affect layout or drawing, so each change requests a redraw.
            if (e.Property == ValPathToolTipMask.PaddingProperty || e.Property == ValPathToolTipMask.LogicalViewportProperty || e.Property == ValPathToolTipMask.TimelineProperty || e.Property == ValPathToolTipMask.ToplineMessageProperty || e.Property == ValPathToolTipMask.FontFamilyProperty || e.Property == ValPathToolTipMask.FontWeightProperty || e.Property == ValPathToolTipMask.FontStyleProperty || e.Property == ValPathToolTipMask.FontStretchProperty)
            {
                // A Timeline change always redraws, so the marker is also cleared when it becomes NaN.
                if (e.Property == ValPathToolTipMask.TimelineProperty)
                {
                    timer2update = true;
                }
                Update();
                return;
            }

            if (e.Property == ValPathToolTipMask.ItemsProperty)
            {
                // Unhooks every tracked item before hooking the new collection's items, so items
                // of a replaced list stop triggering redraws.
                foreach (var item in listeneditems)
                {
                    item.PropertyChanged -= OnItemPropertyChanged;
                }

                listeneditems.Clear();

                if (e.NewValue is IList<ValPathToolTipItem>)
                {
                    foreach (var nitem in (IList<ValPathToolTipItem>)e.NewValue)
                    {
                        // The set ensures an item listed twice gets only one handler.
                        if (listeneditems.Contains(nitem))
                        {
                            continue;
                        }
                        listeneditems.Add(nitem);

                        nitem.PropertyChanged += OnItemPropertyChanged;
                    }
                }

                // Moves the CollectionChanged subscription from the old collection to the new one.
                if (e.OldValue is INotifyCollectionChanged)
                {
                    ((INotifyCollectionChanged)e.OldValue).CollectionChanged -= OnItemsCollectionChanged;
                }

                if (e.NewValue is INotifyCollectionChanged)
                {
                    ((INotifyCollectionChanged)e.NewValue).CollectionChanged += OnItemsCollectionChanged;
                }

                Update();
                return;
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Keeps the item hooks in step with the collection, then requests a redraw.
        /// </summary>
        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Reset events carry no old items, so every hook is dropped and the current contents
            // of the collection are scanned again.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (var item in listeneditems)
                {
                    item.PropertyChanged -= OnItemPropertyChanged;
                }

                listeneditems.Clear();

                if (sender is IEnumerable<ValPathToolTipItem>)
                {
                    foreach (var nitem in (IEnumerable<ValPathToolTipItem>)sender)
                    {
                        if (listeneditems.Add(nitem))
                        {
                            nitem.PropertyChanged += OnItemPropertyChanged;
                        }
                    }
                }
            }

            // Covers Remove and Replace: only items that are being tracked are unhooked.
            if (e.OldItems != null)
            {
                foreach (ValPathToolTipItem entry in e.OldItems)
                {
                    if (listeneditems.Contains(entry))
                    {
                        listeneditems.Remove(entry);
                        entry.PropertyChanged -= OnItemPropertyChanged;
                    }
                }
            }

            // Covers Add and Replace; items already tracked are skipped.
            if (e.NewItems != null)
            {
                foreach (ValPathToolTipItem entry in e.NewItems)
                {
                    if (listeneditems.Contains(entry))
                    {
                        continue;
                    }

                    listeneditems.Add(entry);
                    entry.PropertyChanged += OnItemPropertyChanged;
                }
            }

            Update();
        }

        /// <summary>
        /// Runs every 20 ms while visible but invalidates only when a redraw was requested.
        /// </summary>
        private void OnTimer(object sender, EventArgs e)
        {
            if (!timer2update)
            {
                return;
            }

            timer2update = false;
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            if (double.IsNaN(Timeline))
            {
                return;
            }

            Rect rect;

            try
            {
                // Rect throws on a negative width or height, for example when the padding exceeds
                // the actual size; in that case nothing is drawn.
                rect = new Rect(Padding.Left, Padding.Top, ActualWidth - Padding.Left - Padding.Right, ActualHeight - Padding.Top - Padding.Bottom);
            }
            catch (Exception)
            {
                return;
            }

            // Maps Timeline into pixels. With viewport X 0 and Width 100, and rect Left 10 and
            // Width 200, a Timeline of 25 gives 10 + 200 × 25 / 100 = 60. The result is NaN for a
            // zero-width viewport when Timeline equals X.
            var tl = rect.Left + (rect.Width * (Timeline - LogicalViewport.X) / LogicalViewport.Width);
            if (double.IsNaN(tl)) { return; }

            Brush background = Background_Light;
            Brush foreground = Foreground_Light;
            Brush timelinestroke = TimelineStroke_Light;

            if (MUITheme.Now?.IsBackgroundDark ?? false)
            {
                background = Background_Dark;
                foreground = Foreground_Dark;
                timelinestroke = TimelineStroke_Dark;
            }

            ctx.DrawLine(new Pen(timelinestroke, 1), new Point(tl, rect.Y), new Point(tl, rect.Bottom));

            // The box is only drawn when there are items; otherwise only the marker line is drawn.
            if (Items != null && Items.Count() > 0)
            {
                var typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);

                List<FormattedText> ftlines = new List<FormattedText>();
                List<Brush> linefg = new List<Brush>();

                var fttopline = new FormattedText(ToplineMessage, Draverio.Common.Properties.Resources.Culture, FlowDirection.LeftToRight, typeface, FontSize, foreground);

                // throughheight becomes the box width and throughbegin the box height; maxy is the
                // highest item Y and anchors the box vertically.
                double maxy = double.MinValue;
                double zlenble;
                double throughbegin = 0;
                double throughheight = 0;

                foreach (var entry in Items)
                {
                    var ftitem = new FormattedText(string.Format("{0} = {1}", entry.Name, entry.ValueText), Draverio.Common.Properties.Resources.Culture, FlowDirection.LeftToRight, typeface, FontSize, foreground);

                    maxy = Math.Max(maxy, entry.Y);
                    // The widest line plus 8 sets the width, and each line adds its height plus 4
                    // to the height.
                    throughheight = Math.Max(throughheight, ftitem.Width + 8);
                    throughbegin += (ftitem.Height + 4);

                    ftlines.Add(ftitem);
                    linefg.Add(entry.Foreground);
                }

                // The extra 40 in width leaves room for the 28-pixel swatch and margins; the
                // height gets an 8-pixel margin and the top line.
                throughheight += 40;
                throughbegin += 8;
                throughbegin += (fttopline.Height + 4);

                // Logical Y grows upward, so it is measured from the bottom and then clamped into
                // the rect. With rect Top 0 and Height 100, viewport Y 0 and Height 10, a maxy of
                // 7 gives 100 − 100 × 0.7 = 30.
                zlenble = rect.Bottom - (rect.Height * (maxy - LogicalViewport.Y) / LogicalViewport.Height);
                zlenble = Math.Max(zlenble, rect.Top);
                zlenble = Math.Min(zlenble, rect.Bottom);

                // If the box would pass the right or bottom edge, it flips to the left of the
                // marker or above the anchor.
                if (tl + throughheight > rect.Right) { tl -= throughheight; }
                if (zlenble + throughbegin > rect.Bottom) { zlenble -= throughbegin; }

                // An outer filled shape and an inner shape inset by 2 with a 2-pixel border in the
                // text color.
                ctx.DrawRoundedRectangle(background, null, new Rect(tl, zlenble, throughheight, throughbegin), 6, 6);
                ctx.DrawRoundedRectangle(background, new Pen(foreground, 2), new Rect(tl + 2, zlenble + 2, throughheight - 4, throughbegin - 4), 4, 4);

                // Content starts 8 pixels inside the box.
                tl += 8;
                zlenble += 8;

                ctx.DrawText(fttopline, new Point(tl + 4, zlenble + 2));
                zlenble += (fttopline.Height + 4);

                for (int i = 0; i < ftlines.Count(); i++)
                {
                    // A swatch is drawn only for items that have a Foreground, but the text always
                    // starts at +32, so the lines stay aligned.
                    if (linefg[i] != null)
                    {
                        ctx.DrawRectangle(linefg[i], new Pen(foreground, 1), new Rect(tl + 2, zlenble, 28, 12));
                    }

                    ctx.DrawText(ftlines[i], new Point(tl + 32, zlenble + 2));
                    zlenble += (ftlines[i].Height + 4);
                }
            }
        }
    }

    /// <summary>
    /// Each line is a value name, its text and an optional swatch brush, with Y in the mask's
    /// logical units. The mask redraws on every change notification from it.
    /// </summary>
    public class ValPathToolTipItem : INotifyPropertyChanged
    {
        private double y;
        private string name;
        private string valuetext;
        private Brush foreground;

        public double Y
        {
            get { return y; }
            set { _SetY(value); }
        }

        public string Name
        {
            get { return name; }
            set { _SetName(value); }
        }

        public string ValueText
        {
            get { return valuetext; }
            set { _SetValueText(value); }
        }

        public Brush Foreground
        {
            get { return foreground; }
            set { _SetForeground(value); }
        }

        protected void _SetY(double value)
        {
            // Setters raise PropertyChanged only when the value differs; brushes are compared by
            // reference.
            if (y == value) { return; }
            y = value;
            IvProp(nameof(Y));
        }

        protected void _SetName(string value)
        {
            if (name == value) { return; }
            name = value;
            IvProp(nameof(Name));
        }

        protected void _SetValueText(string value)
        {
            if (valuetext == value) { return; }
            valuetext = value;
            IvProp(nameof(ValueText));
        }

        protected void _SetForeground(Brush value)
        {
            if (foreground == value) { return; }
            foreground = value;
            IvProp(nameof(Foreground));
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
