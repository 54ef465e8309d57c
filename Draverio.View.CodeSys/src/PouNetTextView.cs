/*
 * Paints the text layer of a net: each top-level object in Core is drawn at its view's top-left,
 * and Render recurses through sequences, units and the Ex of arguments, adding each child's view
 * offset to its parent's origin. For each view with judge zones it draws the zone's prepared text.
 * EX_TEXT zones that hold an argument get a framed value box instead, whose background and text
 * come from the argument and its monitor. Changes to Core or IsMonitor only schedule a repaint.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.UI.Fonts;
using Draverio.Common;
using Draverio.Common.Programs.CodeSys.LDs;

namespace Draverio.View.CodeSys
{
	/// <summary>
	/// テキスト表示
	/// </summary>
	public class PouNetTextView : Control
	{
		public static Brush Background_MonitorValue = new SolidColorBrush( Color.FromArgb( 255, 255, 255, 240 ) );
		public static Brush Background_Boolean_False = Brushes.Black;
		public static Brush Background_Boolean_True = Brushes.DarkGreen;
		public static Brush Foreground_MonitorValue = new SolidColorBrush( Color.FromArgb( 255, 64, 64, 64 ) );
		public static Brush Foreground_Boolean_False = Brushes.White;
		public static Brush Foreground_Boolean_True = Brushes.White;
		
		public static Pen Pen_MonitorValue = new Pen( Foreground_MonitorValue, 1.0 );
		
		/// <summary>
		/// Frozen brushes and pens are read-only and shared by every instance; Pen_MonitorValue is
		/// built from Foreground_MonitorValue before that brush is frozen.
		/// </summary>
		static PouNetTextView()
		{
			Background_MonitorValue.Freeze();
			Background_Boolean_False.Freeze();
			Background_Boolean_True.Freeze();
			Foreground_MonitorValue.Freeze();
			Foreground_Boolean_False.Freeze();
			Foreground_Boolean_True.Freeze();
			Pen_MonitorValue.Freeze();
		}

		#region プロパティ

		public static readonly DependencyProperty CoreProperty
			= DependencyProperty.Register( "Core", typeof( IPouNet ), typeof( PouNetTextView ), new PropertyMetadata( null, OnPropertyChanged_Core ) );

		public IPouNet Core
		{
			get { return (IPouNet)GetValue( CoreProperty ); }
			set { SetValue( CoreProperty, value ); }
		}

		private static void OnPropertyChanged_Core( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if ( d is PouNetTextView )
				( (PouNetTextView)d ).OnCoreChanged( e );
		}

		protected virtual void OnCoreChanged( DependencyPropertyChangedEventArgs e )
		{
			this.InvalidateVisual();
		}

		public static readonly DependencyProperty IsMonitorProperty
			= DependencyProperty.Register( "IsMonitor", typeof( bool ), typeof( PouNetTextView ), new PropertyMetadata( false, OnPropertyChanged_IsMonitor ) );

		public bool IsMonitor
		{
			get { return (bool)GetValue( IsMonitorProperty ); }
			set { SetValue( IsMonitorProperty, value ); }
		}

		private static void OnPropertyChanged_IsMonitor( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if ( d is PouNetTextView )
				( (PouNetTextView)d ).OnIsMonitorChanged( e );
		}

		protected virtual void OnIsMonitorChanged( DependencyPropertyChangedEventArgs e )
		{
			this.InvalidateVisual();
		}

		#endregion
		#region 補助

		/// <summary>
		/// Builds a FormattedText from the font's size, its foreground and a copy of its typeface,
		/// using the shared resource culture; null text gives null.
		/// </summary>
		private FormattedText GetFormattedText( string text, FontUnit font )
		{
			if ( text == null )
				return null;
			var t = new Typeface(
				font.Typeface.FontFamily,
				font.Typeface.Style,
				font.Typeface.Weight,
				font.Typeface.Stretch );

			return new FormattedText(
				text,
				Draverio.Common.Properties.Resources.Culture,
				FlowDirection.LeftToRight,
				t,
				font.FontSize,
				font.Foreground
			);
		}

		#endregion
		#region 描画

		/// <summary>
		/// Draws obj with its origin at p. Zone rectangles and child view rectangles are offsets
		/// from p, so nesting adds them up: a child at (10, 4) under p (100, 20) is drawn from
		/// (110, 24).
		/// </summary>
		private void Render( DrawingContext ctx, Point p, IPouObj obj )
		{
			if ( obj.View is PouViewObject )
			{
				var ps = obj.View as PouViewObject;

				foreach ( var zone in ps.JudgeZones )
				{
					if ( zone.Text != null )
					{
						var start = p;
						start.X += zone.Rect.X;
						start.Y += zone.Rect.Y;

						var text = zone.Text;

						if ( zone.E == Enum_PouJudgeZone.EX_TEXT )
						{
							if ( zone.Obj is IPouArg )
							{
								var font = App.FS[ Enum_FontUsage.DataView, Enum_FontStatus.Normal ];
								var arg = (IPouArg)zone.Obj;

								Brush backgroundBrush = Background_MonitorValue;
								Pen backgroundPen = Pen_MonitorValue;

								// Boolean arguments get a green or a black box. Under a unit whose
								// logic is not RET, the colour follows whether the monitored value
								// equals "TRUE" in any case; otherwise it follows whether the
								// argument's own integer is positive.
								if ( zone.Obj.OutputType?.IsBoolean() == true )
								{
									if ( zone.Obj.Parent is IPouUnit &&
										 ( zone.Obj.Parent as IPouUnit ).LDBaseLogic.E != Enum_LDBaseLogic.RET )
									{
										var m = arg.Monitor;

										backgroundBrush = (
											m?.Variable?.Monitor?.PrepareValue?.Equals( "TRUE", StringComparison.CurrentCultureIgnoreCase ) == true )
											? Background_Boolean_True : Background_Boolean_False;
									}
									else
									{
										backgroundBrush = ( zone.Obj.GetInt() > 0 )
											? Background_Boolean_True : Background_Boolean_False;
									}

								}

								ctx.DrawRectangle( backgroundBrush, backgroundPen, new Rect( start, zone.Rect.Size ) );

								var txt = ( arg ).GetValueString();
								// Under a unit whose logic is not RET only the monitored value is
								// shown, so the argument's own value string is blanked.
								if ( zone.Obj.Parent is IPouUnit &&
									 ( zone.Obj.Parent as IPouUnit ).LDBaseLogic.E != Enum_LDBaseLogic.RET )
									txt = string.Empty;

								var v = arg.Monitor?.Variable?.Monitor?.PrepareValue;
								// A non-empty monitored value is appended in angle brackets: value
								// string "5" and monitored "7" give "5<7>", or just "<7>" when the
								// value string was blanked above.
								if ( !string.IsNullOrEmpty( v ) )
								{
									txt = $"{txt}<{arg.Monitor.Variable.Monitor.PrepareValue}>";
								}


								text = GetFormattedText( txt, font );
								// Centring with the zone width as the maximum width wraps longer
								// text inside the box.
								text.TextAlignment = TextAlignment.Center;
								text.MaxTextWidth = zone.Rect.Width;

								// Both boolean backgrounds are dark, so their text is switched to
								// white.
								if ( zone.Obj.OutputType?.IsBoolean() == true )
								{
									text.SetForegroundBrush( Brushes.White );
								}
							}
						}
						ctx.DrawText( text, start );
					}
				}
			}

			// Children without a view are skipped, because the view's rectangle supplies the
			// offset.
			if ( obj is IPouSequ )
			{
				var sequ = (IPouSequ)obj;

				for ( int i = 0; i < sequ.Count; i++ )
				{
					var subObj = sequ[ i ];
					if ( subObj == null )
						continue;

					var view = subObj.View;
					if ( view == null )
						continue;

					this.Render( ctx, new Point( p.X + view.Rect.X, p.Y + view.Rect.Y ), subObj );
				}
			}

			if ( obj is IPouUnit )
			{
				var unit = (IPouUnit)obj;

				for ( int i = 0; i < unit.Count; i++ )
				{
					var subObj = unit[ i ];
					if ( subObj == null )
						continue;

					var view = subObj.View;
					if ( view == null )
						continue;

					this.Render( ctx, new Point( p.X + view.Rect.X, p.Y + view.Rect.Y ), subObj );
				}
			}

			// An argument's Ex expression is drawn at its own view offset from the argument's
			// origin.
			if ( obj is IPouArg )
			{
				var arg = (IPouArg)obj;

				if ( arg.Ex?.View != null )
				{
					this.Render( ctx, new Point( p.X + arg.Ex.View.Rect.X, p.Y + arg.Ex.View.Rect.Y ), arg.Ex );
				}
			}
		}

		protected override void OnRender( DrawingContext ctx )
		{
			base.OnRender( ctx );

			if ( this.Core == null )
				return;

			// Null entries and entries without a view are skipped; each remaining object starts
			// from its view's top-left.
			for ( int i = 0; i < this.Core.Count; i++ )
			{
				var obj = this.Core[ i ];
				if ( obj == null || obj.View == null )
					continue;

				Render( ctx, obj.View.Rect.TopLeft, obj );
			}
		}

		#endregion
	}

}
