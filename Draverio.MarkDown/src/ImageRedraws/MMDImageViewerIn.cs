/*
 * Draws an ImageSource at its own size multiplied by Scale, from the control's top-left corner.
 * The measured size follows the same product, so layout and drawing agree. With no source it
 * reserves 32×32 and draws nothing. A change to Source or Scale invalidates measure, arrange and
 * render so the next layout pass picks up the new size.
 */
#region Using Directives


using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

#endregion

namespace Draverio.MarkDown.ImageRedraws
{
	public class MMDImageViewerIn : Control
	{
		#region Props

		public static DependencyProperty SourceProperty = DependencyProperty.Register(
			"Source", typeof(ImageSource), typeof(MMDImageViewerIn), new PropertyMetadata(default(ImageSource), OnPropertyChanged_Source));
		public ImageSource Source
		{
			get { return (ImageSource)GetValue(SourceProperty); }
			set { SetValue(SourceProperty, value); }
		}
		private static void OnPropertyChanged_Source(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MMDImageViewerIn)
				((MMDImageViewerIn)d).OnSourceChanged(e);
		}
		protected virtual void OnSourceChanged(DependencyPropertyChangedEventArgs e)
		{
			InvalidateMeasure();
			InvalidateArrange();
			InvalidateVisual();
		}

		public static DependencyProperty ScaleProperty = DependencyProperty.Register(
			"Scale", typeof(double), typeof(MMDImageViewerIn), new PropertyMetadata(1.0, OnPropertyChanged_Scale));
		public double Scale
		{
			get { return (double)GetValue(ScaleProperty); }
			set { SetValue(ScaleProperty, value); }
		}
		private static void OnPropertyChanged_Scale(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MMDImageViewerIn)
				((MMDImageViewerIn)d).OnScaleChanged(e);
		}
		protected virtual void OnScaleChanged(DependencyPropertyChangedEventArgs e)
		{
			InvalidateMeasure();
			InvalidateArrange();
			InvalidateVisual();
		}

		#endregion

		#region Visual

		protected override Size MeasureOverride(Size sz)
		{
			if (Source == null) return (new Size(32, 32));
			// For example, a 300×200 source at Scale 1.5 measures 450×300.
			return (new Size(Source.Width * Scale, Source.Height * Scale));
		}

		protected override Size ArrangeOverride(Size sz)
		{
			return (base.ArrangeOverride(sz));
		}

		protected override void OnRender(DrawingContext ctx)
		{
			base.OnRender(ctx);// do not remove

			if (Source == null) return;

			ctx.DrawImage(
				Source,
				new Rect(0, 0, Source.Width * Scale, Source.Height * Scale));
		}

		#endregion
	}
}
