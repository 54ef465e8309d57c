/*
 * Draws one route entry as a lightweight row. The header text from the routed object's
 * ToShowString is laid out once per DataContext change and used for both measuring and drawing.
 * The row is outlined in blue when its CAD object is in the active editor's selection, and in gold
 * on mouse hover. While visible it listens to the selection collection so the outline follows
 * selection changes. Mouse presses are forwarded to the enclosing CADRoutePanel, which is located
 * when the row is loaded.
 */
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Routes;
using Draverio.Common.CAD.Shapes;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.View.CAD.Routes
{
    public class CADRouteItemView : UserControl
    {
        /// <summary>
        /// Shared by every row; the provider also derives the row height from Header_FontSize.
        /// </summary>
        public static Typeface Header_Typeface = new Typeface(
            new FontFamily(),
            FontStyles.Normal,
            FontWeights.Normal,
            FontStretches.Normal);
        public static double Header_FontSize = 13;
        public static Brush Header_Foreground = Brushes.Black;
        public static Pen Pen_MouseOver = new Pen(Brushes.Gold, 1);
        public static Pen Pen_Selected = new Pen(new SolidColorBrush(Color.FromArgb(255, 0x00, 0x7a, 0xcc)), 1);
        FormattedText ft_header;

        CADRoutePanel panel;
        /// <summary>
        /// The selection collection that currently holds OnSelectionChanged, kept so the handler
        /// can later be removed from that same instance.
        /// </summary>
        INotifyCollectionChanged subscribedSelect;

        public CADRouteItemView() : base()
        {
            HorizontalAlignment = HorizontalAlignment.Stretch;
            VerticalAlignment = VerticalAlignment.Top;

            Loaded += (OnLoaded);
            Unloaded += (OnUnloaded);
        }



        public ICADRoutedObject Core => DataContext as ICADRoutedObject;
        public ICADObject CADObject => Core?.Object;




        protected override Size MeasureOverride(Size constraint)
        {
            if (ft_header == null) return base.MeasureOverride(constraint);

            // The size is the text plus padding. For example, text of 80 by 17 with padding
            // 4,2,4,2 gives 88 by 21.
            return new Size(ft_header.Width + Padding.Left + Padding.Right, ft_header.Height + Padding.Top + Padding.Bottom);
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == DataContextProperty)
            {
                if (Core != null)
                    ft_header = new FormattedText(Core.ToShowString(), Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, Header_Typeface, Header_FontSize, Header_Foreground);
                else
                    ft_header = null;

                InvalidateMeasure();
                InvalidateVisual();
            }
            if (e.Property == IsVisibleProperty)
            {
                // Any visibility change first drops the old subscription and subscribes again only
                // if now visible, so at most one subscription is held.
                if (subscribedSelect != null)
                {
                    subscribedSelect.CollectionChanged -= OnSelectionChanged;
                    subscribedSelect = null;
                }
                var editor = App.CADEditor.ActivedItem;
                if (editor != null && IsVisible)
                {
                    subscribedSelect = editor.Select;
                    subscribedSelect.CollectionChanged += OnSelectionChanged;
                }
                if (IsVisible) InvalidateVisual();
            }
            if (e.Property == IsMouseOverProperty)
            {
                InvalidateVisual();
            }
        }
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            var core = Core;
            var obj = core?.Object;

            if (core == null) return;

            var actwidth = ActualWidth;
            var actheight = ActualHeight;
            if (actwidth < 1 || actheight < 1) return;

            var editor = App.CADEditor.ActivedItem;
            // The active editor may have changed since the row became visible. The subscription is
            // moved to the current selection collection so the highlighting keeps tracking it.
            if (IsVisible && editor != null && editor.Select != null && !ReferenceEquals(subscribedSelect, editor.Select))
            {
                if (subscribedSelect != null) subscribedSelect.CollectionChanged -= OnSelectionChanged;
                subscribedSelect = editor.Select;
                subscribedSelect.CollectionChanged += OnSelectionChanged;
            }
            if (obj != null && editor != null && (editor.Select?.Contains(obj) == true))
            {
                ctx.DrawRectangle(Brushes.Transparent, Pen_Selected, new Rect(0, 0, actwidth, actheight));
            }
            else if (IsMouseOver)
            {
                ctx.DrawRectangle(Brushes.Transparent, Pen_MouseOver, new Rect(0, 0, actwidth, actheight));
            }
            else
            {
                // The transparent fill with no pen still covers the whole row, so mouse hit
                // testing works over the empty space and not only over the text.
                ctx.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, actwidth, actheight));
            }
            if (ft_header != null)
                ctx.DrawText(ft_header, new Point(Padding.Left, Padding.Top));
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            InvalidateVisual();
        }
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            var core = Core;
            if (core == null) return;
            // Presses that arrive before Loaded or after Unloaded have no panel and are ignored.
            if (panel == null) return;

            panel.IvMouseDown(core, e);
        }


        void OnLoaded(object sender, RoutedEventArgs e)
        {
            panel = this.FindAncestor<CADRoutePanel>();
        }
        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            panel = null;
        }

        void OnSelectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            InvalidateVisual();
        }
    }
}
