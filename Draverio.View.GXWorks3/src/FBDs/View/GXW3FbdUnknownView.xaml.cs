/*
 * Shows any FBD object on a canvas, sizing and placing it from the object's cell coordinates when
 * it is rectangular. Setting Core, directly or through the object-view interface, runs Update,
 * which hides the view for a null object and otherwise makes it visible.
 */
using Draverio.Common.UI;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.UI.Fonts;
using Draverio.View.GXWorks3.FBDs.Core;
using Draverio.View.GXWorks3.FBDs.Core.Objects;

namespace Draverio.View.GXWorks3.FBDs.View
{
	public partial class GXW3FbdUnknownView : UserControl, IGXW3FbdObjectView
	{
		public GXW3FbdUnknownView()
		{
			InitializeComponent();
		}

		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(GXW3FbdObject), typeof(GXW3FbdUnknownView), new PropertyMetadata(null, OnPropertyChanged_Core));
		public GXW3FbdObject Core { get => (GXW3FbdObject)GetValue(CoreProperty); set => SetValue(CoreProperty, value); }

		/// <summary>
		/// Passes the value through without a type test, so an object of any kind can be shown
		/// here, not only one subclass.
		/// </summary>
		GXW3FbdObject IGXW3FbdObjectView.Core { get => Core; set => Core = value; }

		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is GXW3FbdUnknownView sender)
			{
				sender.OnCoreChanged(e);
			}
		}

		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			this.Update();
		}

		public void Update()
		{
			var coreValue = this.Core;
			// A null core collapses the placeholder so it leaves no empty gray frame.
			if (coreValue == null)
			{
				this.Visibility = Visibility.Collapsed;
				return;
			}
			// Only rectangular objects get a size and position; other kinds become visible with
			// whatever size they had before.
			if(coreValue is GXW3FbdRectObject rect)
			{
				this.Width = GXW3FbdView.UnitWidth * rect.Width;
				this.Height = GXW3FbdView.UnitHeight * rect.Height;
				// Cell coordinates scale to canvas pixels; for example, X=3 with a unit width of
				// 20 gives a left edge of 60, so the view must be a direct child of a Canvas.
				this.SetValue(Canvas.LeftProperty, GXW3FbdView.UnitWidth * rect.X);
				this.SetValue(Canvas.TopProperty, GXW3FbdView.UnitHeight * rect.Y);
			}
			this.Visibility = Visibility.Visible;
		}
	}
}
