/*
 * Draws a contact element of a function block diagram as a WPF control placed on a Canvas. Setting
 * Core fires the dependency-property callback, which calls Update. Update hides the view when
 * there is no contact. Otherwise it sizes and places the view from grid coordinates and applies
 * the scaled font and label. It then draws the wire stubs and the two vertical bars into UI_Path,
 * and the type-specific center marks into UI_Center.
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
	/// GXW3FbdContactView.xaml の相互作用ロジック
	/// </summary>
	public partial class GXW3FbdContactView : UserControl, IGXW3FbdObjectView
	{
		public GXW3FbdContactView()
		{
			InitializeComponent();
		} // GXW3FbdContactView

		#region DependencyProperty

		public static readonly DependencyProperty CoreProperty =
			DependencyProperty.Register( "Core",
			typeof( GXW3FbdContact ),
			typeof( GXW3FbdContactView ),
			new PropertyMetadata( null, OnPropertyChanged_Core ) );

		#endregion

		#region DP イベント処理

		private static void OnPropertyChanged_Core( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if( d is GXW3FbdContactView g )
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

		public GXW3FbdContact Core
		{
			get { return (GXW3FbdContact)this.GetValue( CoreProperty ); }
			set { this.SetValue( CoreProperty, value ); }
		} // Core

		GXW3FbdObject IGXW3FbdObjectView.Core
		{
			get { return this.Core; }
			// An object that is not a GXW3FbdContact becomes null here, and Update then hides the
			// view.
			set { this.Core = value as GXW3FbdContact; }
		} // IGXW3FbdObjectView.Core

		/// <summary>
		/// 表示情報を最新の状態に更新する<para/>
		/// </summary>
		public void Update()
		{
			GXW3FbdContact core = this.Core;
			if( core == null )
			{
				this.Visibility = Visibility.Hidden;
				return;
			} // if

			var fu = Common.App.FS[ Common.UI.Fonts.Enum_FontUsage.FbdUnit, Common.UI.Fonts.Enum_FontStatus.Normal ].Clone();

			PathGeometry g = new PathGeometry();

			var cp = core.GetConnectablePoints().FirstOrDefault();
			// The wire is centered in the row of the first connectable point, measured from the
			// element's top. For core.Y = 5 and cp.Y = 5, it lies at 0.5 × UnitHeight, the middle
			// of the first row.
			double y = ( cp.Y - core.Y + 0.5 ) * GXW3FbdView.UnitHeight;
			double ws = y - GXW3FbdView.ContactHeight / 2;
			double we = y + GXW3FbdView.ContactHeight / 2;

			double x0 = 0;
			double x1 = GXW3FbdView.UnitWidth * core.Width;
			double cx = ( x0 + x1 ) / 2.0;
			double lx = cx - GXW3FbdView.ContactWidth / 2.0;
			double rx = cx + GXW3FbdView.ContactWidth / 2.0;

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
				// The bars at lx and rx span ws to we, a height of ContactHeight centered on the
				// wire. The wire stubs end exactly where the bars stand.
				PathFigure pf = new PathFigure();
				pf.StartPoint = new Point( lx, ws );
				pf.Segments.Add( new LineSegment( new Point( lx, we ), true ) );
				g.Figures.Add( pf );
			}

			{
				PathFigure pf = new PathFigure();
				pf.StartPoint = new Point( rx, ws );
				pf.Segments.Add( new LineSegment( new Point( rx, we ), true ) );
				g.Figures.Add( pf );
			}

			this.UI_Path.Data = g;

			// The four switches are independent, so one type can collect marks from several of
			// them. LDIIM gets the diagonal and the center line. LDPI gets the diagonal, the
			// center line and the upper arrowhead. PLS gets the diagonal, the center line and the
			// lower arrowhead.
			g = new PathGeometry();
			switch( core.Type?.E )
			{
				case Common.Programs.Ladders.Enum_ILadUnitType.A:
				case Common.Programs.Ladders.Enum_ILadUnitType.LDIIM:
				case Common.Programs.Ladders.Enum_ILadUnitType.LDPI:
				case Common.Programs.Ladders.Enum_ILadUnitType.PLS:
				{
					PathFigure pf = new PathFigure();
					// The diagonal runs from the lower left to the upper right of the bar box,
					// inset 2 units at each end.
					pf.StartPoint = new Point( lx + 2, we - 2 );
					pf.Segments.Add( new LineSegment( new Point( rx - 2, ws + 2 ), true ) );
					g.Figures.Add( pf );
					break;
				}
			} // switch
			switch( core.Type?.E )
			{
				case Common.Programs.Ladders.Enum_ILadUnitType.LDIM:
				case Common.Programs.Ladders.Enum_ILadUnitType.LDIIM:
				{
					PathFigure pf = new PathFigure();
					// (lx + rx) / 2 equals cx because lx and rx sit symmetrically around it. The
					// line runs from ws + 2 to we - 2.
					pf.StartPoint = new Point( ( lx + rx ) / 2, ws + 2 );
					pf.Segments.Add( new LineSegment( new Point( ( lx + rx ) / 2, we - 2 ), true ) );
					g.Figures.Add( pf );
					break;
				}
			} // switch
			switch( core.Type?.E )
			{
				case Common.Programs.Ladders.Enum_ILadUnitType.LDP:
				case Common.Programs.Ladders.Enum_ILadUnitType.LDPI:
				{
					PathFigure pf = new PathFigure();
					pf.StartPoint = new Point( ( lx + rx ) / 2, ws + 2 );
					pf.Segments.Add( new LineSegment( new Point( ( lx + rx ) / 2, we - 2 ), true ) );
					g.Figures.Add( pf );
					pf = new PathFigure();
					// A caret whose tip is the top end of the center line, with arms spreading 4
					// units to each side and 4 units down.
					pf.StartPoint = new Point( ( lx + rx ) / 2 - 4, ws + 6 );
					pf.Segments.Add( new LineSegment( new Point( ( lx + rx ) / 2, ws + 2 ), true ) );
					pf.Segments.Add( new LineSegment( new Point( ( lx + rx ) / 2 + 4, ws + 6 ), true ) );
					g.Figures.Add( pf );
					break;
				}
			} // switch
			switch( core.Type?.E )
			{
				case Common.Programs.Ladders.Enum_ILadUnitType.LDF:
				case Common.Programs.Ladders.Enum_ILadUnitType.PLS:
				{
					PathFigure pf = new PathFigure();
					pf.StartPoint = new Point( ( lx + rx ) / 2, ws + 2 );
					pf.Segments.Add( new LineSegment( new Point( ( lx + rx ) / 2, we - 2 ), true ) );
					g.Figures.Add( pf );
					pf = new PathFigure();
					// Mirror of the upper arrowhead: the tip is the bottom end of the center line,
					// with arms reaching 4 units sideways and 4 units up.
					pf.StartPoint = new Point( ( lx + rx ) / 2 - 4, we - 6 );
					pf.Segments.Add( new LineSegment( new Point( ( lx + rx ) / 2, we - 2 ), true ) );
					pf.Segments.Add( new LineSegment( new Point( ( lx + rx ) / 2 + 4, we - 6 ), true ) );
					g.Figures.Add( pf );
					break;
				}
			} // switch

			// For a type matched by no case the geometry stays empty, which clears any mark left
			// from an earlier type.
			this.UI_Center.Data = g;

			this.Visibility = Visibility.Visible;
		} // Update

		#endregion

	} // class GXW3FbdContactView
} // namespace
