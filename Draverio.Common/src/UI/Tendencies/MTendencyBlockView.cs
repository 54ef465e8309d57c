/*
 * Draws one MTendencyBlock as an open polyline inside an enclosing MTendencyBox, which maps data
 * coordinates to screen points and supplies the line pens. The box is found on load and dropped on
 * unload; while it is missing or frozen, no path work is done. Setting Core moves the Changed
 * subscription to the new block. Each block event is marshalled to the UI thread and applied to
 * the single figure, either incrementally or by a full rebuild. The polyline starts at the
 * previous block's last point and ends at the next block's first point when those exist, so
 * adjacent blocks join up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI.Tendencies
{
	internal class MTendencyBlockView : UserControl
	{
		public static readonly DependencyProperty CoreProperty =
		DependencyProperty.Register(
			  "Core"
			, typeof(MTendencyBlock)
			, typeof(MTendencyBlockView)
			, new PropertyMetadata(null, OnPropertyChanged_Core));
		internal MTendencyBlock Core
		{
			get { return (MTendencyBlock)GetValue(CoreProperty); }
			set { SetValue(CoreProperty, value); }
		}
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MTendencyBlockView) ((MTendencyBlockView)d).OnCoreChanged(e);
		}
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			// Unsubscribing from the old block stops it from editing this view's path after Core
			// is replaced.
			if (e.OldValue is MTendencyBlock) ((MTendencyBlock)e.OldValue).Changed -= OnCoreChanged;
			if (e.NewValue is MTendencyBlock) ((MTendencyBlock)e.NewValue).Changed += OnCoreChanged;
			if (box != null && !box.IsFreezed)
			{
				PathUpdatePen();
				PathReset();
			}
		}
		private MTendencyBox box;
		public MTendencyBlockView()
		{
			VerticalAlignment = VerticalAlignment.Stretch;
			HorizontalAlignment = HorizontalAlignment.Stretch;
			Content = path = new System.Windows.Shapes.Path();
			path.Data = pathgeo = new System.Windows.Media.PathGeometry();
			Loaded += OnLoaded;
			Unloaded += OnUnloaded;
		}
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			box = this.FindAncestor<MTendencyBox>();
			if (box != null && !box.IsFreezed)
			{
				PathUpdatePen();
				PathReset();
			}
		}
		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			box = null;
		}
		private void OnCoreChanged(object sender, MTendencyBlockEventArgs e)
		{
			// Invoke runs the update on the UI thread and waits for it, so events raised from
			// other threads are applied one at a time, in the order they were raised.
			Dispatcher.Invoke(() =>
			{
				if (box == null) return;
				if (box.IsFreezed) return;
				switch (e.E)
				{
					case Enum_MTendencyBlockEvent.Reset:
						PathReset();
						break;
					case Enum_MTendencyBlockEvent.Insert:
						PathInsert(e.I);
						break;
					case Enum_MTendencyBlockEvent.Remove:
						PathRemove(e.I);
						break;
					case Enum_MTendencyBlockEvent.Replace:
						PathReplace(e.I);
						break;
				}
			});
		}
		private System.Windows.Shapes.Path path;
		private System.Windows.Media.PathGeometry pathgeo;
		public void PathUpdatePen()
		{
			// Core.Pen is an index into box.LinePens; an index out of range leaves the current
			// stroke unchanged. Both callers here call this only once box is set.
			if (Core != null && Core.Pen >= 0 && Core.Pen < box.LinePens.Count())
			{
				System.Windows.Media.Pen pen = box.LinePens[Core.Pen];
				path.Stroke = pen.Brush;
				path.StrokeThickness = pen.Thickness;
			}
		}

		public void PathReset()
		{
			// The figures are cleared first, so a missing Core or box leaves an empty path rather
			// than a stale one.
			pathgeo.Figures.Clear();
			if (Core == null) return;
			if (box == null) return;

			List<Point> A = new List<Point>();
			MTendencyPoint? P = Core.Prev?.Points?.LastOrDefault();
			MTendencyPoint? N = Core.Next?.Points?.FirstOrDefault();
			if (P != null) A.Add(box.GetPoint(P.Value.X, P.Value.Y));
			foreach (MTendencyPoint pt in Core.Points) A.Add(box.GetPoint(pt.X, pt.Y));
			if (N != null) A.Add(box.GetPoint(N.Value.X, N.Value.Y));
			if (A.Count() < 1) return;
			// Example: one previous point, two block points and no next point give three screen
			// points; the figure starts at the first and gets two line segments. With a single
			// point, GetRange(1, 0) yields no segments.
			System.Windows.Media.PathFigure fig = new System.Windows.Media.PathFigure(A.FirstOrDefault(), A.GetRange(1, A.Count() - 1).Select(pt => new System.Windows.Media.LineSegment(pt, true)), false);
			pathgeo.Figures.Add(fig);
		}

		protected void PathInsert(int id)
		{
			if (Core == null) return;
			if (box == null) return;
			if (id < 0 || id >= Core.Points.Count()) return;
			MTendencyPoint? P = Core.Prev?.Points?.LastOrDefault();
			System.Windows.Media.PathFigure fig = pathgeo.Figures.FirstOrDefault();
			MTendencyPoint pt = Core.Points[id];
			if (fig == null) return;
			// When the figure starts at the previous block's point, that start point is not a
			// segment, so block point i is segment i when there is a previous point and segment
			// i-1 otherwise. For example, with a previous point, block point 0 maps to segment 0.
			if (P == null) id--;
			// An index equal to the segment count is accepted and appends at the end.
			if (id < 0 || id > fig.Segments.Count()) return;
			fig.Segments.Insert(id, new System.Windows.Media.LineSegment(box.GetPoint(pt.X, pt.Y), true));
		}

		protected void PathRemove(int id)
		{
			if (Core == null) return;
			if (box == null) return;
			MTendencyPoint? P = Core.Prev?.Points?.LastOrDefault();
			System.Windows.Media.PathFigure fig = pathgeo.Figures.FirstOrDefault();
			if (fig == null) return;
			// Same index shift as in insertion; remove is not checked against the block's points
			// because the point may already be gone. Without a previous point, block point 0 is
			// the figure's start, so the path is rebuilt.
			if (P == null) id--;
			if (id < 0) { PathReset(); return; }
			if (id >= fig.Segments.Count()) return;
			fig.Segments.RemoveAt(id);
		}

		protected void PathReplace(int id)
		{
			if (Core == null) return;
			if (box == null) return;
			if (id < 0 || id >= Core.Points.Count()) return;
			MTendencyPoint? P = Core.Prev?.Points?.LastOrDefault();
			System.Windows.Media.PathFigure fig = pathgeo.Figures.FirstOrDefault();
			MTendencyPoint pt = Core.Points[id];
			if (fig == null) return;
			// The same shift as in insertion applies. A negative result means the figure's start
			// point changed, and the start is not a segment, so the path is rebuilt.
			if (P == null) id--;
			if (id < 0) { PathReset(); return; }
			if (id >= fig.Segments.Count()) return;
			fig.Segments[id] = new System.Windows.Media.LineSegment(box.GetPoint(pt.X, pt.Y), true);
		}
	}
}
