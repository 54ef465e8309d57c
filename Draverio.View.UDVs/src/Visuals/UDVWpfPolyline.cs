/*
 * Keeps a WPF Polyline, plus a transparent, wider copy used for hit-testing, in step with an
 * IUDVPolyline model. Point changes arrive through the model's CollectionChanged event and style
 * changes through PropertyChanged. Both are marshalled to the UI thread and end in CoreApply,
 * which refreshes the visible polyline and then rebuilds the copy.
 */
namespace Draverio.View.UDVs.Visuals
{
	using System;
	using System.Collections.Specialized;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Shapes;
	using Draverio.Common.UDVs.Objects;
	using Draverio.UDVs;
	using Draverio.Common;
	using System.ComponentModel;
	using Common.UDVs;

	public class UDVWpfPolyline : UserControl, IDisposable
	{
		private UDVWpfRoot root;
		Grid grid;
		Polyline polyline = new Polyline();
		Polyline mousehitpolyline = new Polyline();

		public UDVWpfPolyline(UDVWpfRoot _root)
		{
			this.root = _root;
			this.grid = new Grid();
			this.grid.Children.Add(this.mousehitpolyline);
			this.grid.Children.Add(this.polyline);
			this.Content = this.grid;
		}

		public void Dispose()
		{
			this.Core = null;
			this.root = null;
		}

		#region Core

		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IUDVPolyline), typeof(UDVWpfPolyline), new PropertyMetadata(null, OnPropertyChanged_Core));
		public IUDVPolyline Core
		{
			get
			{
				return (IUDVPolyline)GetValue(CoreProperty);
			}
			set
			{
				SetValue(CoreProperty, value);
			}
		}
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVWpfPolyline udvpolyline)
				udvpolyline.OnCoreChanged(e);
		}

		/// <summary>
		/// Unlike the line view, CoreApply runs only when a new model is set, so clearing Core
		/// keeps the last drawn points.
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue is IUDVPolyline oldValue)
			{
				oldValue.PropertyChanging -= this.OnCorePropertyChanging;
				oldValue.PropertyChanged -= this.OnCorePropertyChanged;
				oldValue.CollectionChanged -= this.OnCoreCollectionChanged;
			}

			if (e.NewValue is IUDVPolyline newValue)
			{
				newValue.PropertyChanging += this.OnCorePropertyChanging;
				newValue.PropertyChanged += this.OnCorePropertyChanged;
				newValue.CollectionChanged += this.OnCoreCollectionChanged;

				this.CoreApply();
			}
		}

		#endregion

		public Polyline Polyline
		{
			get
			{
				return polyline;
			}
		}

		public Polyline MouseHitPolyline
		{
			get
			{
				return mousehitpolyline;
			}
		}

		/// <summary>
		/// The hit polyline gets its own copies of the points instead of sharing the collection, so
		/// each call rebuilds it completely. For example, three visible points give three copied
		/// points and a stroke 4 units wider.
		/// </summary>
		public void CoreApply()
		{
			this.Core?.Apply(this.polyline);
			this.mousehitpolyline.Points.Clear();
			foreach (Point item in this.polyline.Points)
				this.mousehitpolyline.Points.Add(item);
			this.mousehitpolyline.Stroke = Brushes.Transparent;
			this.mousehitpolyline.StrokeThickness = this.polyline.StrokeThickness + 4;
		}

		private void OnCorePropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			if (!(sender is IUDVFreePolygon core))
				return;

		}
		/// <summary>
		/// Only appearance properties are handled here; point changes come through
		/// OnCoreCollectionChanged.
		/// </summary>
		private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!(sender is IUDVPolyline core))
				return;

			switch (e.PropertyName)
			{
				case nameof(core.Foreground):
				case nameof(core.Background):
				case nameof(core.StrokeThickness):
				case nameof(core.StrokeStyle):
				case nameof(core.Opacity):
					{
						this.Dispatcher.Invoke(this.CoreApply);
						break;
					}
			}
		}

		/// <summary>
		/// Every collection change, whatever its kind, triggers a full reapply; the event arguments
		/// are not inspected.
		/// </summary>
		private void OnCoreCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.Dispatcher.Invoke(this.CoreApply);
		}
	}
}
