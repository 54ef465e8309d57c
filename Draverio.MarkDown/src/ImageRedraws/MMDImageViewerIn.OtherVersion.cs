using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.MarkDown.ImageRedraws {
	/// <summary>
	/// Provides the control to present an image.
	/// </summary>
	public class MMDImageViewerIn : Control {

		/// <summary>
		/// Source.
		/// </summary>
		public ImageSource Source  {
			get { return (ImageSource)GetValue (SourceProperty); }
			set { SetValue (SourceProperty, value); }
		}
		// PropertyChanged.
		private static void OnPropertyChanged_Source (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MMDImageViewerIn)
				((MMDImageViewerIn)d).OnSourceChanged (e);
		}
		// When source changed.
		protected virtual void OnSourceChanged (DependencyPropertyChangedEventArgs e) {
			// Size depends on the source, so measure is invalidated along with the visual.
			this.InvalidateMeasure ();
			this.InvalidateArrange ();
			this.InvalidateVisual ();
		}
		// DependencyProperty for property Source.
		public static DependencyProperty SourceProperty = DependencyProperty.Register ("Source", typeof (ImageSource), typeof (MMDImageViewerIn),
			new PropertyMetadata (null, OnPropertyChanged_Source));

		/// <summary>
		/// Scale.
		/// </summary>
		public double Scale  {
			get { return (double)GetValue (ScaleProperty); }
			set { SetValue (ScaleProperty, value); }
		}
		// PropertyChanged.
		private static void OnPropertyChanged_Scale (DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is MMDImageViewerIn)
				((MMDImageViewerIn)d).OnScaleChanged (e);
		}
		// When scale changed.
		protected virtual void OnScaleChanged (DependencyPropertyChangedEventArgs e) {
			this.InvalidateMeasure ();
			this.InvalidateArrange ();
			this.InvalidateVisual ();
		}
		// DependencyProperty for property Scale.
		public static DependencyProperty ScaleProperty = DependencyProperty.Register ("Scale", typeof (double), typeof (MMDImageViewerIn),
			new PropertyMetadata (1.0, OnPropertyChanged_Scale));

		/// <summary>
		/// Measures all.
		/// </summary>
		/// <param name="sz"></param>
		/// <returns></returns>
		protected override Size MeasureOverride (Size sz) {
			// With no image a 32 by 32 placeholder size keeps the control from collapsing to zero.
			if (Source == null)
				return new Size (32.0, 32.0);
			// Layout size is the image size times Scale; a 400 by 300 image at scale 1.5 asks for
			// 600 by 450, and the scroll viewer scrolls over it.
			return new Size (Source.Width * Scale, Source.Height * Scale);
		}
		/// <summary>
		/// Arranges all.
		/// </summary>
		/// <param name="sz"></param>
		/// <returns></returns>
		protected override Size ArrangeOverride (Size sz) {
			return base.ArrangeOverride (sz);
		}
		/// <summary>
		/// On render.
		/// </summary>
		/// <param name="ctx"></param>
		protected override void OnRender (DrawingContext ctx) {
			base.OnRender (ctx);
			if (Source == null)
				return;
			// The image is drawn from the top left at the scaled size, matching the measured size
			// so the stamp canvas overlays it at the same origin.
			ctx.DrawImage (Source, new Rect (0.0, 0.0, Source.Width * Scale, Source.Height * Scale));
		}
	}
}
