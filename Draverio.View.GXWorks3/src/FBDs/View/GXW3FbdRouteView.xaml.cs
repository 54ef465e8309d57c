using Draverio.Common.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common.UI.Fonts;
using Draverio.View.GXWorks3.FBDs.Core;
using Draverio.View.GXWorks3.FBDs.Core.Objects;

namespace Draverio.View.GXWorks3.FBDs.View
{
	public partial class GXW3FbdRouteView : UserControl, IGXW3FbdObjectView
	{
		public GXW3FbdRouteView()
		{
			InitializeComponent();
		}

		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(GXW3FbdRoute), typeof(GXW3FbdRouteView), new PropertyMetadata(null, OnPropertyChanged_Core));
		public GXW3FbdRoute Core { get => (GXW3FbdRoute)GetValue(CoreProperty); set => SetValue(CoreProperty, value); }

		GXW3FbdObject IGXW3FbdObjectView.Core { get => Core; set => Core = value as GXW3FbdRoute; }

		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is GXW3FbdRouteView sender)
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
			// A null core still assigns an empty geometry, so the path is cleared rather than
			// kept.
			var geometry = new PathGeometry();
			var coreValue = this.Core;
			if (coreValue != null)
			{
				var figure = new PathFigure();
				// The flag sets the axis of the first step; the loop alternates it after each step.
				var v = coreValue.IsVerticalFirst;
				int x_value = coreValue.X0;
				int y_value = coreValue.Y0;
				figure.StartPoint = GXW3FbdView.GetPoint(x_value, y_value);
				// Each entry is a signed step from the previous point. For example, a start of
				// (2,3), horizontal, with steps 4 and -1 goes to (6,3) and then (6,2).
				foreach (var p in coreValue.Paths)
				{
					if (v)
					{
						y_value += p;
					}
					else
					{
						x_value += p;
					}
					figure.Segments.Add(new LineSegment(GXW3FbdView.GetPoint(x_value, y_value), true));
					v = !v;
				}
				geometry.Figures.Add(figure);
			}
			UI_Path.Data = geometry;
		}
	}
}
