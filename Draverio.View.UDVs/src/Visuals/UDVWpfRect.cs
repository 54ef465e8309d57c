/*
 * Keeps a WPF Rectangle in step with an IUDVRect model. It subscribes to the model's property
 * change events and calls its Apply on the same Rectangle, which the caller reads through Rect and
 * places itself.
 */
namespace Draverio.View.UDVs.Visuals
{
	using Common.UDVs.Objects;
	using Draverio.UDVs;
	using System;
	using System.Windows;
	using System.Windows.Shapes;
	using Draverio.Common.UDVs;
	using System.ComponentModel;

	public class UDVWpfRect : DependencyObject, IDisposable
	{
		private UDVWpfRoot root;
		private Rectangle rect = new Rectangle();

		public UDVWpfRect(UDVWpfRoot _root)
		{
			this.root = _root;
		}

		public void Dispose()
		{
			this.Core = null;
			this.root = null;
		}

		#region Core

		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IUDVRect), typeof(UDVWpfRect), new PropertyMetadata(null, OnPropertyChanged_Core));

		public IUDVRect Core
		{
			get
			{
				return (IUDVRect)GetValue(CoreProperty);
			}
			set
			{
				SetValue(CoreProperty, value);
			}
		}

		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVWpfRect rect)
				rect.OnCoreChanged(e);
		}

		/// <summary>
		/// Applies once when a model is set. Clearing Core, as Dispose does, only detaches the
		/// handlers and leaves the rectangle as last drawn.
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue is IUDVRect oldValue)
			{
				oldValue.PropertyChanging -= this.OnCorePropertyChanging;
				oldValue.PropertyChanged -= this.OnCorePropertyChanged;
			}

			if (e.NewValue is IUDVRect newValue)
			{
				newValue.PropertyChanging += this.OnCorePropertyChanging;
				newValue.PropertyChanged += this.OnCorePropertyChanged;

				newValue.Apply(this.rect);
			}
		}

		#endregion

		public Rectangle Rect
		{
			get
			{
				return rect;
			}
		}

		private void OnCorePropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			if (!(sender is IUDVRect core))
				return;

		}
		/// <summary>
		/// Redraws for the listed style and corner-radius properties, synchronously on the UI
		/// thread; any other property name is ignored. The model used is the sender, not Core.
		/// </summary>
		private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!(sender is IUDVRect core))
				return;

			switch (e.PropertyName)
			{
				case nameof(core.Foreground):
				case nameof(core.Background):
				case nameof(core.StrokeThickness):
				case nameof(core.StrokeStyle):
				case nameof(core.Opacity):
				case nameof(core.RadiusX):
				case nameof(core.RadiusY):
					{
						this.Dispatcher.Invoke(() =>
						{
							core.Apply(this.rect);
						});
						break;
					}
			}
		}
	}
}
