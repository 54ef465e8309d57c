/*
 * Draws a small 16 by 8 marker box beside the output point of the net's first object, and hides it
 * when the net's chain ends in a unit whose base logic is SET or RET. OnRender walks from Core[0]
 * through from-links and through WHILE and FOR sequences to find the object that decides, then
 * paints with the shared frozen brushes. IsSelected swaps in the selected fill and pen, and the
 * mouse enter and leave overrides repaint so the hover overlay follows the pointer.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Monitors;
using Draverio.Common.Programs.CodeSys.LDs;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Ink;
using System.Security.Policy;
using ICSharpCode.AvalonEdit.Document;
using Draverio.Common.Programs;
using Draverio.Common;

namespace Draverio.View.CodeSys
{
	/// <summary>
	/// 空ボタン
	/// </summary>
	public class PouNetOutputEmptyButton : Control
	{
		public static Brush Fill_Default = Brushes.Transparent;
		public static Pen Pen_Default = new Pen( new SolidColorBrush( Color.FromArgb( 255, 128, 128, 128 ) ), 0.75);
		public static Brush Fill_Selected = new SolidColorBrush( Color.FromArgb( 255, 224, 160, 160 ) );
		public static Pen Pen_Selected = new Pen( new SolidColorBrush( Color.FromArgb( 255, 96, 96, 96 ) ), 1.5 );
		public static Brush Fill_MouseOver = new SolidColorBrush( Color.FromArgb( 128, 192, 192, 192 ) );


		/// <summary>
		/// Freezing makes the shared brushes and pens read-only, so every instance can use them
		/// without change tracking.
		/// </summary>
		static PouNetOutputEmptyButton()
		{
			Fill_Default.Freeze();
			Pen_Default.Freeze();
			Fill_Selected.Freeze();
			Pen_Selected.Freeze();
			Fill_MouseOver.Freeze();
		}

		#region プロパティ

		public static readonly DependencyProperty CoreProperty
			= DependencyProperty.Register( "Core", typeof( IPouNet ), typeof( PouNetOutputEmptyButton ), new PropertyMetadata( null, OnPropertyChanged_Core ) );

		public IPouNet Core
		{
			get { return (IPouNet)GetValue( CoreProperty ); }
			set { SetValue( CoreProperty, value ); }
		}

		private static void OnPropertyChanged_Core( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if ( d is PouNetOutputEmptyButton )
				( (PouNetOutputEmptyButton)d ).OnCoreChanged( e );
		}

		/// <summary>
		/// A change of net only needs a repaint, because all drawing reads Core inside OnRender.
		/// </summary>
		protected virtual void OnCoreChanged( DependencyPropertyChangedEventArgs e )
		{
			this.InvalidateVisual();
		}

		public static readonly DependencyProperty IsSelectedProperty
			= DependencyProperty.Register( "IsSelected", typeof( bool ), typeof( PouNetOutputEmptyButton ), new PropertyMetadata( false, OnPropertyChanged_IsSelected ) );

		public bool IsSelected
		{
			get { return (bool)GetValue( IsSelectedProperty ); }
			set { SetValue( IsSelectedProperty, value ); }
		}

		private static void OnPropertyChanged_IsSelected( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if ( d is PouNetOutputEmptyButton )
				( (PouNetOutputEmptyButton)d ).OnIsSelectedChanged( e );
		}

		protected virtual void OnIsSelectedChanged( DependencyPropertyChangedEventArgs e )
		{
			this.InvalidateVisual();
		}

		#endregion
		protected override void OnRender( DrawingContext ctx )
		{
			base.OnRender( ctx );

			if ( this.Core == null )
				return;

			var obj = this.Core[ 0 ];
			if ( obj == null )
				return;

			// The marker position always comes from the first object's view, even when the walk
			// below moves obj elsewhere.
			var view = obj.View;
			if ( view == null )
				return;

			bool display = true;

			// The walk goes on until an object decides: a unit settles visibility, while an IF
			// sequence or any other kind stops it with the marker shown.
			while ( obj != null )
			{

				if ( obj is IPouUnit )
				{
					var unit = ( obj as IPouUnit );

					if ( unit.LDBaseLogic.E == Enum_LDBaseLogic.SET )
						display = false;
					else if ( unit.LDBaseLogic.E == Enum_LDBaseLogic.RET )
						display = false;

					break;
				}

				else if ( obj is IPouFrom )
				{
					var from = ( obj as IPouFrom );

					// A from-link jumps to its target and then climbs to the topmost parent, so
					// the walk goes on from the root of the target's tree.
					obj = from.To;

					while ( obj.Parent != null )
						obj = obj.Parent;
				}

				else if ( obj is IPouSequ )
				{
					var sequ = ( obj as IPouSequ );

					if ( sequ.E == Enum_PouObj.IF )
						break;

					else if ( sequ.E == Enum_PouObj.WHILE )
					{
						// A WHILE sequence continues with its last element.
						obj = sequ[ sequ.Count - 1 ];
					}
					else if ( sequ.E == Enum_PouObj.FOR )
					{
						// A FOR sequence continues with its element at index 1.
						obj = sequ[ 1 ];
					}
					else
						break;
				}
				else break;
			}


			if ( display )
			{
				double w = 16;
				double h = 8;
				// The box is centred 16 units to the right of the output point: with OutputPoint
				// (100, 50), x = 100 + 16 - 8 = 108 and y = 50 - 4 = 46, which gives Rect(108, 46,
				// 16, 8).
				var x = view.OutputPoint.X + 16 - w / 2;
				var y = view.OutputPoint.Y - h / 2;

				var r = new Rect( x, y, w, h );
				var f = Fill_Default;
				var p = Pen_Default;

				if ( this.IsSelected )
				{
					f = Fill_Selected;
					p = Pen_Selected;
				}

				ctx.DrawRectangle( f, p, r );

				// The hover fill is half transparent and drawn on top without a pen, so it tints
				// whichever fill and outline were drawn first.
				if ( this.IsMouseOver )
				{
					f = Fill_MouseOver;
					ctx.DrawRectangle( f, null, r );
				}
			}
		}

		/// <summary>
		/// Invalidating on enter and leave makes OnRender read IsMouseOver again, which adds or
		/// removes the hover overlay.
		/// </summary>
		protected override void OnMouseEnter( System.Windows.Input.MouseEventArgs e )
		{
			base.OnMouseEnter( e );
			this.InvalidateVisual();
		}

		protected override void OnMouseLeave( System.Windows.Input.MouseEventArgs e )
		{
			base.OnMouseLeave( e );
			this.InvalidateVisual();
		}
	}
}
