/*
 * Keeps a WPF Line in step with an IUDVLine model, and pairs it with a wider, transparent copy
 * that acts as the mouse target. Setting Core subscribes to the model and to its X0, X1, Y0 and Y1
 * objects, then calls CoreApply. Later change events at either level are marshalled to the UI
 * thread and end in CoreApply again. Dispose clears Core, which detaches the handlers through the
 * same callback.
 */
namespace Draverio.View.UDVs.Visuals
{
	using Common.UDVs.Objects;
	using Draverio.UDVs;
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Shapes;
	using Draverio.Common;
	using Draverio.Common.UDVs;
	using System.ComponentModel;

	public class UDVWpfLine : UserControl, IDisposable
	{
		UDVWpfRoot root;
		Grid grid;
		Line line = new Line();
		/// <summary>
		/// Has the same endpoints as line but is transparent and 4 units thicker, so clicks near
		/// the visible stroke still land on it. A Transparent brush stays hit-testable where a null
		/// brush would not.
		/// </summary>
		Line mousehitline = new Line();

		public UDVWpfLine(UDVWpfRoot _root)
		{
			this.root = _root;
			this.grid = new Grid();
			this.grid.Children.Add(this.mousehitline);
			this.grid.Children.Add(this.line);
			this.Content = this.grid;
		}

		public void Dispose()
		{
			// Clearing Core runs OnCoreChanged with a null new value, which unsubscribes from the
			// model and its coordinate objects so their events no longer reference this view.
			this.Core = null;
			this.root = null;
		}

		#region Core

		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IUDVLine), typeof(UDVWpfLine), new PropertyMetadata(null, OnPropertyChanged_Core));

		public IUDVLine Core
		{
			get
			{
				return (IUDVLine)GetValue(CoreProperty);
			}
			set
			{
				SetValue(CoreProperty, value);
			}
		}
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVWpfLine udvwpfline)
				udvwpfline.OnCoreChanged(e);
		}

		/// <summary>
		/// Unsubscribes from the old model before subscribing to the new one, skipping null
		/// coordinate objects on both sides. CoreApply runs even when the new value is null; then
		/// only the hit line is refreshed from the line's current values.
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue is IUDVLine oldValue)
			{
				oldValue.PropertyChanging -= this.OnCorePropertyChanging;
				oldValue.PropertyChanged -= this.OnCorePropertyChanged;
				if (oldValue.X0 != null)
					oldValue.X0.PropertyChanged -= this.OnX0Changed;
				if (oldValue.X1 != null)
					oldValue.X1.PropertyChanged -= this.OnX1Changed;
				if (oldValue.Y0 != null)
					oldValue.Y0.PropertyChanged -= this.OnY0Changed;
				if (oldValue.Y1 != null)
					oldValue.Y1.PropertyChanged -= this.OnY1Changed;
			}

			if (e.NewValue is IUDVLine newValue)
			{
				newValue.PropertyChanging += this.OnCorePropertyChanging;
				newValue.PropertyChanged += this.OnCorePropertyChanged;
				if (newValue.X0 != null)
					newValue.X0.PropertyChanged += this.OnX0Changed;
				if (newValue.X1 != null)
					newValue.X1.PropertyChanged += this.OnX1Changed;
				if (newValue.Y0 != null)
					newValue.Y0.PropertyChanged += this.OnY0Changed;
				if (newValue.Y1 != null)
					newValue.Y1.PropertyChanged += this.OnY1Changed;
			}

			this.CoreApply();
		}

		#endregion

		public Line Line
		{
			get
			{
				return line;
			}
		}

		public Line MouseHitLine
		{
			get
			{
				return mousehitline;
			}
		}

		/// <summary>
		/// Passes the line to the core's Apply, then copies the endpoints onto the hit line. For
		/// example, a stroke of 2 gives a hit stroke of 6, which is 2 extra units on each side.
		/// </summary>
		public void CoreApply()
		{
			this.Core?.Apply(this.line);
			mousehitline.X1 = line.X1;
			mousehitline.X2 = line.X2;
			mousehitline.Y1 = line.Y1;
			mousehitline.Y2 = line.Y2;
			mousehitline.Stroke = Brushes.Transparent;
			mousehitline.StrokeThickness = line.StrokeThickness + 4;
		}

		/// <summary>
		/// Runs before a coordinate object is replaced and removes the handler from the outgoing
		/// object while the property still returns it.
		/// </summary>
		private void OnCorePropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			if (!(sender is IUDVLine core))
				return;

			switch (e.PropertyName)
			{
				case nameof(core.X0):
					{
						if (core.X0 != null)
							core.X0.PropertyChanged -= this.OnX0Changed;
						break;
					}
				case nameof(core.X1):
					{
						if (core.X1 != null)
							core.X1.PropertyChanged -= this.OnX1Changed;
						break;
					}
				case nameof(core.Y0):
					{
						if (core.Y0 != null)
							core.Y0.PropertyChanged -= this.OnY0Changed;
						break;
					}
				case nameof(core.Y1):
					{
						if (core.Y1 != null)
							core.Y1.PropertyChanged -= this.OnY1Changed;
						break;
					}
			}
		}
		/// <summary>
		/// The first switch subscribes to the replacement coordinate object. The second redraws for
		/// appearance or position properties through Dispatcher.Invoke, which runs CoreApply
		/// synchronously on the UI thread that owns the shapes.
		/// </summary>
		private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!(sender is IUDVLine core))
				return;

			switch (e.PropertyName)
			{
				case nameof(core.X0):
					{
						if (core.X0 != null)
							core.X0.PropertyChanged += this.OnX0Changed;
						break;
					}
				case nameof(core.X1):
					{
						if (core.X1 != null)
							core.X1.PropertyChanged += this.OnX1Changed;
						break;
					}
				case nameof(core.Y0):
					{
						if (core.Y0 != null)
							core.Y0.PropertyChanged += this.OnY0Changed;
						break;
					}
				case nameof(core.Y1):
					{
						if (core.Y1 != null)
							core.Y1.PropertyChanged += this.OnY1Changed;
						break;
					}
			}

			switch (e.PropertyName)
			{
				case nameof(core.Foreground):
				case nameof(core.StrokeThickness):
				case nameof(core.StrokeStyle):
				case nameof(core.Opacity):
				case nameof(core.X0):
				case nameof(core.X1):
				case nameof(core.Y0):
				case nameof(core.Y1):
					{
						this.Dispatcher.Invoke(this.CoreApply);
						break;
					}
			}
		}

		/// <summary>
		/// Fires when a value inside a coordinate object changes, not when the object itself is
		/// replaced.
		/// </summary>
		void OnX0Changed(object sender, PropertyChangedEventArgs e)
		{
			this.Dispatcher.Invoke(this.CoreApply);
		}
		void OnY0Changed(object sender, PropertyChangedEventArgs e)
		{
			this.Dispatcher.Invoke(this.CoreApply);
		}
		void OnX1Changed(object sender, PropertyChangedEventArgs e)
		{
			this.Dispatcher.Invoke(this.CoreApply);
		}
		void OnY1Changed(object sender, PropertyChangedEventArgs e)
		{
			this.Dispatcher.Invoke(this.CoreApply);
		}
	}
}
