/*
 * Draws a translucent fill over the judge zone set as Hit, on a control that takes no hit tests so
 * mouse input reaches the elements beneath. On load it finds the nearest PouSfcView ancestor and
 * keeps it in parent, and on unload it clears it. OnRender draws only while both parent and Hit
 * are non-null. Setting Hit invalidates the visual, but setting Root only calls an empty
 * overridable hook.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.SFCs;
using Draverio.Common.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static System.Windows.WPFExtends;

namespace Draverio.View.CodeSys.SFCs
{
	/// <summary>
	///マウスビュー
	/// </summary>
	public class PouSfcMouseView : Control
	{
		/// <summary>
		/// Paints a highlight over the zone under the mouse and does not take hit tests itself.
		/// </summary>
		public PouSfcMouseView()
		{
			Loaded += OnLoaded;
			Unloaded += OnUnloaded;
			IsHitTestVisible = false;
		}

		//変数
		private PouSfcView parent;

		//依存関係プロパティ
		public static readonly Brush MouseOverBrush = new SolidColorBrush( Color.FromArgb( 0x80 , 0x80 , 0x80 , 0xFF ) );
		/// <summary>
		/// Root changes reach OnRootChanged, which does nothing here, so setting Root alone never
		/// causes a repaint.
		/// </summary>
		public static readonly System.Windows.DependencyProperty RootProperty = System.Windows.DependencyProperty.Register( "Root" , typeof( Draverio.Common.Programs.CodeSys.SFCs.IPouSfcObj ) , typeof( PouSfcMouseView ) , new System.Windows.PropertyMetadata( default( Draverio.Common.Programs.CodeSys.SFCs.IPouSfcObj ) , OnPropertyChanged_Root ) );
		public static readonly System.Windows.DependencyProperty HitProperty = System.Windows.DependencyProperty.Register( "Hit" , typeof( Draverio.Common.Programs.CodeSys.SFCs.IPouSfcJudgeZone ) , typeof( PouSfcMouseView ) , new System.Windows.PropertyMetadata( default( Draverio.Common.Programs.CodeSys.SFCs.IPouSfcJudgeZone ) , OnPropertyChanged_Hit ) );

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
			if ( d is PouSfcMouseView )
			{
				((PouSfcMouseView)d).OnRootChanged( e );
			}
		}
		protected virtual void OnRootChanged( DependencyPropertyChangedEventArgs e )
		{ }
		public IPouSfcJudgeZone Hit
		{
			get
			{
				return (IPouSfcJudgeZone)GetValue( HitProperty );
			}
			set
			{
				SetValue( HitProperty , value );
			}
		}
		private static void OnPropertyChanged_Hit( System.Windows.DependencyObject d , DependencyPropertyChangedEventArgs e )
		{
			if ( d is PouSfcMouseView )
			{
				((PouSfcMouseView)d).OnHitChanged( e );
			}
		}
		/// <summary>
		/// Each new Hit needs a repaint, since the highlight is drawn only in OnRender.
		/// </summary>
		protected virtual void OnHitChanged( DependencyPropertyChangedEventArgs e )
		{
			InvalidateVisual();
		}

		//イベント
		private void OnLoaded( object sender , RoutedEventArgs e )
		{
			// Here parent only serves as a presence check in OnRender, and none of its members are
			// read.
			parent = this.FindAncestor<PouSfcView>();
			// A Hit set before loading was not drawn while parent was null, so the control
			// repaints once parent is known.
			InvalidateVisual();
		}
		private void OnUnloaded( object sender , RoutedEventArgs e )
		{
			// With parent cleared, OnRender draws nothing until the next Loaded event sets it
			// again.
			parent = null;
		}
		/// <summary>
		/// No highlight is drawn until the control has been loaded under a chart view.
		/// </summary>
		protected override void OnRender( DrawingContext ctx )
		{
			base.OnRender( ctx );
			if ( parent == null ) return;
			if ( Hit == null ) return;
			// The zone's location is used as is, with no offset added, and it is filled without a
			// pen.
			Rect where = Hit.GetLocation();
			ctx.DrawRectangle( MouseOverBrush , null , where );
		}
	}
}
