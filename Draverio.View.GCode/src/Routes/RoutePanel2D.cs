/*
 * Provides an OpenGL canvas that, when loaded, stores its nearest RouteMediaPlayer ancestor and
 * clears that reference on unload. It also takes keyboard focus whenever the mouse enters or moves
 * over it, so key input reaches it without a click.
 */
using Draverio.GL;
using Draverio.Common.Maths.Geometries;
using Draverio.GL.Canvas;
using Draverio.GL.Spirits;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using static Draverio.GL.GLFunc;

namespace Draverio.View.GCode.Routes
{
	public class RoutePanel2D : GLCanvas
	{
		private RouteMediaPlayer replayer;

		public static PenF Pen_Coord = new PenF(1, Colors.White);
		public static PenF Pen_XY = new PenF(2, Colors.White);
		public static Color Color_Now = Colors.LightGreen;

		public RoutePanel2D()
		{
			Loaded += OnLoaded;
			Unloaded += OnUnloaded;
		}

		void OnLoaded(object sender, RoutedEventArgs e)
		{
			replayer = this.FindAncestor<RouteMediaPlayer>();
		}

		void OnUnloaded(object sender, RoutedEventArgs e)
		{
			replayer = null;
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			Keyboard.Focus(this);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Focus is requested again on every move, not only on enter, so focus that moved
			// elsewhere returns as soon as the pointer moves over the panel.
			Keyboard.Focus(this);
		}


	}
}
