/*
 * Draws a translucent, dashed-outline rectangle over whatever the SFC caret of the bound POU
 * currently covers, as an overlay that ignores hit testing. Setting Core moves the PropertyChanged
 * subscription from the old POU to the new one, and any "SfcCaret" change then triggers a redraw.
 * OnLoaded records the nearest PouSfcView ancestor, and rendering stays blank while that ancestor
 * is unset. OnRender collects view objects or judge zones for the caret, maps each to layout
 * coordinates with GetLocation, and draws the union of those rectangles.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.SFCs;
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.WPFExtends;

namespace Draverio.View.CodeSys.SFCs
{
	/// <summary>
	///カーソル
	/// </summary>
	public class PouSfcCaretView : Control
	{
		/// <summary>
		/// Hit testing is switched off so the overlay never takes mouse input from the diagram
		/// beneath it.
		/// </summary>
		public PouSfcCaretView()
		{
			Loaded   += OnLoaded;
			Unloaded += OnUnloaded;
			IsHitTestVisible = false;
		}

		//変数
		private PouSfcView parent;

		//依存関係プロパティ
		public static readonly System.Windows.DependencyProperty CoreProperty = System.Windows.DependencyProperty.Register( "Core" , typeof( Draverio.Common.Programs.CodeSys.IPou ) , typeof( PouSfcCaretView ) , new System.Windows.PropertyMetadata( default( Draverio.Common.Programs.CodeSys.IPou ) , OnPropertyChanged_Core ) );
		/// <summary>
		/// Shared fill and dashed pen for every caret instance; the 1.0/1.0 dash array gives
		/// alternating one-unit dashes and gaps.
		/// </summary>
		public static readonly Brush SelectionBrush = new SolidColorBrush( Color.FromArgb( 0x60 , 0x60 , 0x40 , 0x40 ) );
		public static readonly Pen SelectionPen = new Pen( Brushes.DimGray , 1.0 ) { DashCap = PenLineCap.Flat , DashStyle = new DashStyle( new double[] { 1.0 , 1.0 } , 0 ) };

		//プロパティ
		public Draverio.Common.Programs.CodeSys.IPou Core
		{
			get
			{
				return (Draverio.Common.Programs.CodeSys.IPou)GetValue( CoreProperty );
			}
			set
			{
				SetValue( CoreProperty , value );
			}
		}
		private static void OnPropertyChanged_Core( System.Windows.DependencyObject d , DependencyPropertyChangedEventArgs e )
		{
			if ( d is PouSfcCaretView )
			{
				((PouSfcCaretView)d).OnCoreChanged( e );
			}
		}
		/// <summary>
		/// Moving the handler from the old POU to the new one keeps a replaced POU from still
		/// triggering redraws on this view.
		/// </summary>
		protected virtual void OnCoreChanged( DependencyPropertyChangedEventArgs e )
		{
			if ( e.OldValue is IPou ) ((IPou)e.OldValue).PropertyChanged -= OnCorePropertyChanged;
			if ( e.NewValue is IPou ) ((IPou)e.NewValue).PropertyChanged += OnCorePropertyChanged;
		}

		//イベント
		private void OnLoaded( object sender , RoutedEventArgs e )
		{
			// OnRender draws nothing while parent is null, so the caret only appears once it is
			// loaded under a PouSfcView.
			parent = this.FindAncestor<PouSfcView>();
			InvalidateVisual();
		}
		private void OnUnloaded( object sender , RoutedEventArgs e )
		{
			parent = null;
		}

		/// <summary>
		///描画
		/// </summary>
		/// <param name="ctx"></param>
		protected override void OnRender( DrawingContext ctx )
		{
			base.OnRender( ctx );
			if ( parent == null ) return;
			if ( Core == null ) return;
			if ( Core.SfcCaret == null ) return;
			// first records whether any rectangle has been seeded yet. new Rect() sits at (0,0)
			// with zero size, so a Union onto it would stretch the caret to the origin.
			bool first=false;
			Rect rect = new Rect();
			List<PouSfcViewObject> objs = new List<PouSfcViewObject>();
			List<PouSfcJudgeZone> judges = new List<PouSfcJudgeZone>();
			// A sequence range takes priority over Obj. SequStart 2 with SequCount 3 visits
			// indices 2, 3 and 4, and skips any null entry or view.
			if ( Core.SfcCaret.Sequ != null )
			{
				//リストの場合
				for ( int i = (int)Core.SfcCaret.SequStart ; i < Core.SfcCaret.SequStart + Core.SfcCaret.SequCount ; i++ )
				{
					PouSfcViewObject v = Core.SfcCaret.Sequ[ i ]?.View as PouSfcViewObject;
					if ( v != null ) objs.Add( v );
				}
			}
			else if ( Core.SfcCaret.Obj != null && Core.SfcCaret.E==Enum_PouSfcCaret.RightStep )
			{
				PouSfcViewObject v = Core.SfcCaret.Obj.View as PouSfcViewObject;
				if ( v != null )
				{
					judges.Add( v.JudgeZones.FirstOrDefault( _judge => _judge.E==Enum_PouSfcJudgeZone.RightStep && _judge.Obj==Core.SfcCaret.Obj ) );
				}
			}
			else if ( Core.SfcCaret.Obj != null && Core.SfcCaret.E == Enum_PouSfcCaret.LeftStep )
			{
				PouSfcViewObject v = Core.SfcCaret.Obj.View as PouSfcViewObject;
				if ( v != null )
				{
					judges.Add( v.JudgeZones.FirstOrDefault( _judge => _judge.E == Enum_PouSfcJudgeZone.LeftStep && _judge.Obj == Core.SfcCaret.Obj ) );
				}
			}
			else if ( Core.SfcCaret.Obj != null )
			{
				//オブジェクトの場合
				PouSfcViewObject v = Core.SfcCaret.Obj.View as PouSfcViewObject;
				if ( v != null )
				{
					judges.Add( v.JudgeZones.FirstOrDefault( _judge => _judge.E==Enum_PouSfcJudgeZone.Normal && _judge.Obj==Core.SfcCaret.Obj ) );
				}
				// For actions, transitions and jumps, the matching Normal zone in the parent's
				// view is added too, so both zones fall inside the outline.
				if ( Core.SfcCaret.Obj.E == Enum_PouSfcObj.Action || Core.SfcCaret.Obj.E == Enum_PouSfcObj.Transition || Core.SfcCaret.Obj.E == Enum_PouSfcObj.Jump )
				{
					v = Core.SfcCaret.Obj.Parent?.View as PouSfcViewObject;
					if ( v != null )
					{
						judges.Add( v.JudgeZones.FirstOrDefault( _judge => _judge.E == Enum_PouSfcJudgeZone.Normal && _judge.Obj == Core.SfcCaret.Obj ) );
					}
				}
			}
			objs = objs.Where( _view => _view != null ).ToList();
			// FirstOrDefault yields null when no zone matches, and those nulls are dropped here
			// before the union.
			judges = judges.Where( _judge => _judge != null ).ToList();
			foreach ( PouSfcViewObject p in objs )
			{
				if ( !first )
				{
					first = true;
					rect = p.GetLocation();
				}
				else
				{
					rect.Union( p.GetLocation() );
				}
			}
			foreach ( PouSfcJudgeZone p in judges )
			{
				if ( !first )
				{
					first = true;
					rect = p.GetLocation();
				}
				else
				{
					rect.Union( p.GetLocation() );
				}
			}
			// When nothing was collected, nothing is drawn, leaving the caret invisible.
			if ( first )
			{
				ctx.DrawRectangle( SelectionBrush , SelectionPen , rect );
			}
		}

		/// <summary>
		/// Only a change named "SfcCaret" repaints; other POU property changes are ignored.
		/// </summary>
		private void OnCorePropertyChanged( object sender , System.ComponentModel.PropertyChangedEventArgs e )
		{
			if ( e.PropertyName.Equals( "SfcCaret" ) )
			{
				InvalidateVisual();
			}
		}
	}
}
