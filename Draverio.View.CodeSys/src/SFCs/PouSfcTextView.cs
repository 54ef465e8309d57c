/*
 * Paints the caption text of every judge zone in an SFC object tree, starting at Root. Render
 * walks the tree recursively, adding each child's view offset to a running origin, so text lands
 * where that nested layout places it. Only assigning a new Root triggers a redraw here.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.SFCs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using static System.Windows.WPFExtends;

namespace Draverio.View.CodeSys.SFCs
{
	/// <summary>
	///文字ビュー
	/// </summary>
	public class PouSfcTextView : Control
	{

		//依存関係プロパティ
		public static readonly System.Windows.DependencyProperty RootProperty = System.Windows.DependencyProperty.Register( "Root" , typeof( Draverio.Common.Programs.CodeSys.SFCs.IPouSfcObj ) , typeof( PouSfcTextView ) , new System.Windows.PropertyMetadata( default( Draverio.Common.Programs.CodeSys.SFCs.IPouSfcObj ) , OnPropertyChanged_Root ) );

		//プロパティ
		public Draverio.Common.Programs.CodeSys.SFCs.IPouSfcObj Root
		{
			get
			{
				return (Draverio.Common.Programs.CodeSys.SFCs.IPouSfcObj)GetValue( RootProperty );
			}
			set
			{
				SetValue( RootProperty , value );
			}
		}
		private static void OnPropertyChanged_Root( System.Windows.DependencyObject d , DependencyPropertyChangedEventArgs e )
		{
			if ( d is PouSfcTextView )
			{
				((PouSfcTextView)d).OnRootChanged( e );
			}
		}
		protected virtual void OnRootChanged( DependencyPropertyChangedEventArgs e )
		{
			InvalidateVisual();
		}

		/// <summary>
		/// Draws this object's zone texts at p plus each zone's Rect offset, then recurses into
		/// children. Sequences recurse into their items and units into their actions.
		/// </summary>
		private void Render( DrawingContext ctx , Point p , IPouSfcObj obj )
		{
			if ( obj.View is PouSfcViewObject )
			{
				foreach ( PouSfcJudgeZone i in ((PouSfcViewObject)obj.View).JudgeZones )
				{
					if ( i.Text != null )
					{
						Point q = p;
						q.X += i.Rect.X;
						q.Y += i.Rect.Y;
						ctx.DrawText( i.Text , q );
					}
				}
			}
			if ( obj is IPouSfcSequ )
			{
				IPouSfcSequ d = (IPouSfcSequ)obj;
				for ( int i = 0 ; i < d.Count ; i++ )
				{
					IPouSfcObj o = d[ i ];
					if ( o != null )
					{
						IPouSfcViewObject v = o.View;
						if ( v != null )
						{
							// A child's origin is its parent's origin plus its own view offset. A
							// parent at (10,20) with a child view at (0,40) recurses at (10,60).
							Render( ctx , new Point( p.X + v.Rect.X , p.Y + v.Rect.Y ) , o );
						}
					}
				}
			}
			else if ( obj is IPouSfcUnit )
			{
				IPouSfcUnit d = (IPouSfcUnit)obj;
				for ( int i = 0 ; i < d.Count ; i++ )
				{
					IPouSfcAction o = d[ i ];
					if ( o != null )
					{
						IPouSfcViewObject v = o.View;
						if ( v != null )
						{
							Render( ctx , new Point( p.X + v.Rect.X , p.Y + v.Rect.Y ) , o );
						}
					}
				}
			}
		}
		protected override void OnRender( DrawingContext ctx )
		{
			base.OnRender( ctx );
			if ( Root == null ) return;
			// The walk starts at the top-left corner of this control.
			Render( ctx , new Point( 0.0 , 0.0 ) , Root );
		}
	}
}
