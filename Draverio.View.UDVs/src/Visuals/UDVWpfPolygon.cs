/*
 * Keeps a WPF Polygon in step with an IUDVPolygon model by subscribing to the model and to its CX,
 * CY and Radius objects. Unlike the line view, this is a plain DependencyObject that hosts
 * nothing, so the caller places the Polygon exposed by the property. Each relevant change is
 * marshalled synchronously to the UI thread and ends in the model's Apply on the same Polygon
 * instance.
 */
namespace Draverio.View.UDVs.Visuals
{
	using Common.UDVs.Objects;
	using Draverio.UDVs;
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Shapes;
	using Draverio.Common;
	using Draverio.Common.UDVs;
	using System.ComponentModel;

	public class UDVWpfPolygon : DependencyObject, IDisposable
	{
		UDVWpfRoot root;
		Polygon polygon = new Polygon();

		public UDVWpfPolygon(UDVWpfRoot _root)
		{
			this.root = _root;
		}

		public void Dispose()
		{
			this.Core = null;
			this.root = null;
		}

		#region Core

		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IUDVPolygon), typeof(UDVWpfPolygon), new PropertyMetadata(null, OnPropertyChanged_Core));

		public IUDVPolygon Core
		{
			get
			{
				return (IUDVPolygon)GetValue(CoreProperty);
			}
			set
			{
				SetValue(CoreProperty, value);
			}
		}
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVWpfPolygon udvwpfpolygon)
				udvwpfpolygon.OnCoreChanged(e);
		}
		
		/// <summary>
		/// Apply runs only when the new model is non-null. Clearing Core, as Dispose does, detaches
		/// the handlers but leaves the polygon showing its last shape.
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue is IUDVPolygon oldValue)
			{
				oldValue.PropertyChanging -= this.OnCorePropertyChanging;
				oldValue.PropertyChanged -= this.OnCorePropertyChanged;
				if (oldValue.CX != null)
					oldValue.CX.PropertyChanged -= this.OnCXChanged;
				if (oldValue.CY != null)
					oldValue.CY.PropertyChanged -= this.OnCYChanged;
				if (oldValue.Radius != null)
					oldValue.Radius.PropertyChanged -= this.OnRadiusChanged;
			}

			if (e.NewValue is IUDVPolygon newValue)
			{
				newValue.PropertyChanging += this.OnCorePropertyChanging;
				newValue.PropertyChanged += this.OnCorePropertyChanged;
				if (newValue.CX != null)
					newValue.CX.PropertyChanged += this.OnCXChanged;
				if (newValue.CY != null)
					newValue.CY.PropertyChanged += this.OnCYChanged;
				if (newValue.Radius != null)
					newValue.Radius.PropertyChanged += this.OnRadiusChanged;

				newValue.Apply(this.polygon);
			}
		}

		#endregion

		public Polygon Polygon
		{
			get
			{
				return polygon;
			}
		}

		/// <summary>
		/// Detaches from a CX, CY or Radius object before the model replaces it;
		/// OnCorePropertyChanged then attaches to the replacement.
		/// </summary>
		private void OnCorePropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			if (!(sender is IUDVPolygon core))
				return;

			switch (e.PropertyName)
			{
				case nameof(core.CX):
					{
						if (core.CX != null)
							core.CX.PropertyChanged -= this.OnCXChanged;
						break;
					}
				case nameof(core.CY):
					{
						if (core.CY != null)
							core.CY.PropertyChanged -= this.OnCYChanged;
						break;
					}
				case nameof(core.Radius):
					{
						if (core.Radius != null)
							core.Radius.PropertyChanged -= this.OnRadiusChanged;
						break;
					}
			}
		}
		/// <summary>
		/// EdgeNumber and Background trigger a redraw here, along with the stroke and geometry
		/// properties; other property names are ignored. The lambda applies from the sender, not
		/// from Core.
		/// </summary>
		private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!(sender is IUDVPolygon core))
				return;

			switch (e.PropertyName)
			{
				case nameof(core.CX):
					{
						if (core.CX != null)
							core.CX.PropertyChanged += this.OnCXChanged;
						break;
					}
				case nameof(core.CY):
					{
						if (core.CY != null)
							core.CY.PropertyChanged += this.OnCYChanged;
						break;
					}
				case nameof(core.Radius):
					{
						if (core.Radius != null)
							core.Radius.PropertyChanged += this.OnRadiusChanged;
						break;
					}
			}

			switch (e.PropertyName)
			{
				case nameof(core.Foreground):
				case nameof(core.Background):
				case nameof(core.StrokeThickness):
				case nameof(core.StrokeStyle):
				case nameof(core.Opacity):
				case nameof(core.EdgeNumber):
				case nameof(core.CX):
				case nameof(core.CY):
				case nameof(core.Radius):
					{
						this.Dispatcher.Invoke(() =>
						{
							core.Apply(this.polygon);
						});
						break;
					}
			}
		}

		/// <summary>
		/// Reads Core when the delegate runs, so a cleared Core makes this a no-op.
		/// </summary>
		void OnCXChanged(object sender, PropertyChangedEventArgs e)
		{
			this.Dispatcher.Invoke(() =>
			{
				this.Core?.Apply(this.polygon);
			});
		}
		void OnCYChanged(object sender, PropertyChangedEventArgs e)
		{
			this.Dispatcher.Invoke(() =>
			{
				this.Core?.Apply(this.polygon);
			});
		}
		void OnRadiusChanged(object sender, PropertyChangedEventArgs e)
		{
			this.Dispatcher.Invoke(() =>
			{
				this.Core?.Apply(this.polygon);
			});
		}
	}
}
