/*
 * Draws each key point of the enclosing MTendencyBox's core as a 4x4 white square with a dark
 * one-unit border, centred where the box maps that point. On load the control finds the box and
 * binds Items one-way to the box's Core.KeyPoints; on unload it clears both. Replacing Items, or
 * changing a list that raises collection-change notifications, invalidates the visual unless the
 * box is frozen, and OnRender then redraws every point.
 */
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using System.Collections.Specialized;

namespace Draverio.Common.UI.Tendencies
{
	internal class MTendencyKeyPointView : System.Windows.Controls.Control
	{
		/// <summary>
		/// These brushes and the pen are static, so they are shared by every instance, and changing
		/// them affects all views on their next render.
		/// </summary>
		public static System.Windows.Media.Brush KeyPoint_Background = System.Windows.Media.Brushes.White;
		public static System.Windows.Media.Brush KeyPoint_BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 32, 32, 32));
		public static System.Windows.Media.Pen KeyPoint_Pen = new System.Windows.Media.Pen(KeyPoint_BorderBrush, 1.0);

		public static readonly DependencyProperty ItemsProperty =
		DependencyProperty.Register(
			  "Items"
			, typeof(IList<MTendencyKeyPoint>)
			, typeof(MTendencyKeyPointView)
			, new PropertyMetadata(null, OnPropertyChanged_Items));
		public IList<MTendencyKeyPoint> Items
		{
			get { return (IList<MTendencyKeyPoint>)GetValue(ItemsProperty); }
			set { SetValue(ItemsProperty, value); }
		}
		private static void OnPropertyChanged_Items(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MTendencyKeyPointView) ((MTendencyKeyPointView)d).OnItemsChanged(e);
		}
		protected virtual void OnItemsChanged(DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue is INotifyCollectionChanged) ((INotifyCollectionChanged)e.OldValue).CollectionChanged -= OnItemsChanged;
			// Moving the handler from the old list to the new one means only the current list
			// triggers redraws.
			if (e.NewValue is INotifyCollectionChanged) ((INotifyCollectionChanged)e.NewValue).CollectionChanged += OnItemsChanged;
			if (box != null && !box.IsFreezed) InvalidateVisual();
		}
		MTendencyBox box;
		public MTendencyKeyPointView()
		{
			VerticalAlignment = VerticalAlignment.Stretch;
			HorizontalAlignment = HorizontalAlignment.Stretch;

			Loaded += OnLoaded;
			Unloaded += OnUnloaded;
		}
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			box = this.FindAncestor<MTendencyBox>();
			// The binding is created only after the box is found, because the box is its source.
			Binding bind_Items = new Binding("Core.KeyPoints") { Source = box, Mode = BindingMode.OneWay };
			System.Windows.Data.BindingOperations.SetBinding(this, ItemsProperty, bind_Items);
			InvalidateVisual();
		}
		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			box = null;
			System.Windows.Data.BindingOperations.ClearBinding(this, ItemsProperty);
		}
		private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (box != null && !box.IsFreezed) InvalidateVisual();
		}
		protected override void OnRender(DrawingContext ctx)
		{
			base.OnRender(ctx);
			if (box == null) return;
			if (Items == null) return;
			foreach (MTendencyKeyPoint item in Items)
			{
				Point p = box.GetPoint(item.Point.X, item.Point.Y);
				// Example: a point mapped to (10,20) draws the square from (8,18) to (12,22).
				ctx.DrawRectangle(KeyPoint_Background, KeyPoint_Pen, new Rect(p.X - 2.0, p.Y - 2.0, 4.0, 4.0));
			}
		}
		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			base.OnRenderSizeChanged(sizeInfo);
			// Redraw because the mapped positions depend on the control's size.
			InvalidateVisual();
		}
	}
}
