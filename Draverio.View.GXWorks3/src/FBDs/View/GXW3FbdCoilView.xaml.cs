/*
 * Draws one coil element of a function block diagram as a WPF control placed on a Canvas. Setting
 * Core fires the dependency-property callback, which calls Update. Update hides the control when
 * there is no coil. Otherwise it sizes and places the control from the model's grid coordinates,
 * sets the label, and rebuilds the wire, arc and center-mark geometries.
 */
using Draverio.View.GXWorks3.FBDs.Core;
using Draverio.View.GXWorks3.FBDs.Core.Objects;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.GXWorks3.FBDs.View
{
	/// <summary>
	/// GXW3FbdCoilView.xaml の相互作用ロジック
	/// </summary>
	public partial class GXW3FbdCoilView : UserControl, IGXW3FbdObjectView
	{
		public GXW3FbdCoilView()
		{
			InitializeComponent();
		} // GXW3FbdCoilView

		#region DependencyProperty

		/// <summary>
		/// PropertyMetadata hooks up OnPropertyChanged_Coil, so each new Core value redraws the
		/// view. WPF skips the callback when the same object is assigned again, so edits inside the
		/// model need a direct Update call.
		/// </summary>
		public static readonly DependencyProperty CoreProperty =
			DependencyProperty.Register( "Core",
			typeof( GXW3FbdCoil ),
			typeof( GXW3FbdCoilView ),
			new PropertyMetadata( null, OnPropertyChanged_Coil ) );

		#endregion

		#region DP イベント処理

		private static void OnPropertyChanged_Coil( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if( d is GXW3FbdCoilView g )
			{
				g.OnCoreChanged( e );
			} // if
		} // OnPropertyChanged_

		protected virtual void OnCoreChanged( DependencyPropertyChangedEventArgs e )
		{
			this.Update();
		} // OnCoreChanged

		#endregion

		#region IGXW3FbdObjectView

		public GXW3FbdCoil Core
		{
			get { return (GXW3FbdCoil)this.GetValue( CoreProperty ); }
			set { this.SetValue( CoreProperty, value ); }
		} // Core

		GXW3FbdObject IGXW3FbdObjectView.Core
		{
			get { return this.Core; }
			// A GXW3FbdObject that is not a GXW3FbdCoil becomes null here, and Update then hides
			// the view.
			set { this.Core = value as GXW3FbdCoil; }
		} // IGXW3FbdObjectView.Core

		/// <summary>
		/// 表示情報を最新の状態に更新する<para/>
		/// </summary>
		public void Update()
		{
			GXW3FbdCoil core = this.Core;
			if( core == null )
			{
				this.Visibility = Visibility.Hidden;
				return;
			} // if

			var fu = Common.App.FS[ Common.UI.Fonts.Enum_FontUsage.FbdUnit, Common.UI.Fonts.Enum_FontStatus.Normal ].Clone();

			PathGeometry g = new PathGeometry();

			var cp = core.GetConnectablePoints().FirstOrDefault();
			// The wire runs through the middle of the row that holds the first connectable point,
			// measured from the element's top. With core.Y = 3 and cp.Y = 4, the wire sits at 1.5
			// × UnitHeight.
			double y = ( cp.Y - core.Y + 0.5 ) * GXW3FbdView.UnitHeight;
			double ws = y - GXW3FbdView.CoilHeight / 2;
			double we = y + GXW3FbdView.CoilHeight / 2;

			double x0 = 0;
			double x1 = GXW3FbdView.UnitWidth * core.Width;
			double cx = ( x0 + x1 ) / 2.0;
			double lx = cx - GXW3FbdView.CoilWidth / 2.0;
			double rx = cx + GXW3FbdView.CoilWidth / 2.0;

			this.Width = x1 - x0;
			this.Height = GXW3FbdView.UnitHeight * core.Height;
			Canvas.SetLeft( this, GXW3FbdView.UnitWidth * core.X );
			Canvas.SetTop( this, GXW3FbdView.UnitHeight * core.Y );

			fu.FontSize *= GXW3FbdView.Scale;
			fu.Apply( this.TL_Text );
			this.TL_Text.Text = core.Text;

			{
				PathFigure pf = new PathFigure();
				pf.StartPoint = new Point( x0, y );
				pf.Segments.Add( new LineSegment( new Point( lx, y ), true ) );
				g.Figures.Add( pf );
			}

			{
				PathFigure pf = new PathFigure();
				pf.StartPoint = new Point( rx, y );
				pf.Segments.Add( new LineSegment( new Point( x1, y ), true ) );
				g.Figures.Add( pf );
			}

			{
				// Two clockwise arcs between the points CoilHeight above and below the wire, with
				// radii CoilWidth and 2 × CoilHeight, close into one lens-shaped figure around cx.
				PathFigure pf = new PathFigure();
				pf.StartPoint = new Point( cx, y - GXW3FbdView.CoilHeight );
				pf.Segments.Add(
					new ArcSegment(
						new Point( cx, y + GXW3FbdView.CoilHeight ),
						new Size( GXW3FbdView.CoilWidth, GXW3FbdView.CoilHeight * 2 ),
						0.0,
						isLargeArc: false,
						sweepDirection: SweepDirection.Clockwise,
						isStroked: true ) );
				pf.Segments.Add(
					new ArcSegment(
						new Point( cx, y - GXW3FbdView.CoilHeight ),
						new Size( GXW3FbdView.CoilWidth, GXW3FbdView.CoilHeight * 2 ),
						0.0,
						isLargeArc: false,
						sweepDirection: SweepDirection.Clockwise,
						isStroked: true ) );
				g.Figures.Add( pf );
			}

			// The clip keeps only the band from ws to we, which is CoilHeight high and centered on
			// the wire, so only the middle of each arc shows.
			this.UI_Path.Clip = new RectangleGeometry( new Rect( x0, ws, x1 - x0, we - ws ) );
			this.UI_Path.Data = g;

			// A new geometry is built on every call, so any type without a case leaves the center
			// empty and clears an earlier Coil_S mark.
			g = new PathGeometry();
			switch( core.Type?.E )
			{
				case Common.Programs.Ladders.Enum_ILadUnitType.Coil_S:
				{
					PathFigure pf = new PathFigure();
					pf.StartPoint = new Point( lx + 2, we - 2 );
					pf.Segments.Add( new LineSegment( new Point( rx - 2, ws + 2 ), true ) );
					g.Figures.Add( pf );
					break;
				}
			} // switch

			this.UI_Center.Data = g;

			this.Visibility = Visibility.Visible;
		} // Update

		#endregion
	} // class GXW3FbdCoilView
} // namespace
