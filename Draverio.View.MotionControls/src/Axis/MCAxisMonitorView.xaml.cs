/*
 * WPF control that shows one ladder axis monitor, held in the Core dependency property, and sends
 * commands to it. Each button combines the monitor's ControlMask with one bit and writes the
 * result to the controller's store through MC.ComRunner. The curve-type combo box mirrors the
 * monitor's curve list and selection, and user selections are written back to the monitor. The
 * converter at the end rounds float values to two decimals for display.
 */
using Draverio.Common.MotionControls.LadderAxis;
using Draverio.Common.Programs.Ladders;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Draverio.View.MotionControls.Axis
{
	using static Draverio.Common.App;

	/// <summary>
	/// MCAxisMonitorView.xaml の相互作用ロジック
	/// </summary>
	public partial class MCAxisMonitorView : UserControl
	{
		/// <summary>
		/// Set only while OnCoreChanged refills the combo box, so the selection it sets is not
		/// written back to the monitor.
		/// </summary>
		private bool _ignore_curvetype_selectionchanged;

		/// <summary>コア</summary>
		public ILadderAxisMonitor Core
		{
			get { return (ILadderAxisMonitor)GetValue( CoreProperty ); }
			set { SetValue( CoreProperty, value ); }
		}
		/// <summary>
		/// The change callback forwards to OnCoreChanged only when the owner is an
		/// MCAxisMonitorView.
		/// </summary>
		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register
		(
			"Core",
			typeof( ILadderAxisMonitor ),
			typeof( MCAxisMonitorView ),
			new PropertyMetadata
			(
				null,
				(DependencyObject d, DependencyPropertyChangedEventArgs e) => { if( d is MCAxisMonitorView ) ((MCAxisMonitorView)d).OnCoreChanged( e ); }
			)
		);
		/// <summary>
		/// Called after every Core change: the curve list and selection follow the new monitor
		/// without writing a curve back to it.
		/// </summary>
		protected virtual void OnCoreChanged( DependencyPropertyChangedEventArgs e )
		{
			_ignore_curvetype_selectionchanged = true;
			// ItemsSource is set before SelectedItem so the selection can match an item in the new
			// list; a null Core clears both.
			CB_CurveType.ItemsSource = Core?.CurveTypeList;
			CB_CurveType.SelectedItem = Core?.CurveType;
			_ignore_curvetype_selectionchanged = false;
		}

		public MCAxisMonitorView()
		{
			InitializeComponent();
		}

		private void BN_ServoDebug_Click( object sender, RoutedEventArgs e )
		{
			// Each button handler returns silently unless the monitor, its controller and the
			// store all exist.
			if( Core?.Controller?.Store == null ) return;

			// XOR toggles bit 0x001, so a mask of 0x001 is written as 0x000 and a mask of 0x000 as
			// 0x001; the other handlers only set their bit.
			MC.ComRunner.Write( Core.Controller.Store, Core.ControlMask ^ 0x001u );
		}

		private void BN_Setting_Click( object sender, RoutedEventArgs e )
		{
			if( Core?.Controller?.Store == null ) return;

			// OR keeps the other bits, so a mask of 0x001 is written as 0x011; ControlMask itself
			// is not changed here.
			MC.ComRunner.Write( Core.Controller.Store, Core.ControlMask | 0x010u );
		}

		private void BN_Homing_Click( object sender, RoutedEventArgs e )
		{
			if( Core?.Controller?.Store == null ) return;

			MC.ComRunner.Write( Core.Controller.Store, Core.ControlMask | 0x020u );
		}

		private void BN_JogPos_Click( object sender, RoutedEventArgs e )
		{
			if( Core?.Controller?.Store == null ) return;

			MC.ComRunner.Write( Core.Controller.Store, Core.ControlMask | 0x040u );
		}

		private void BN_JogNeg_Click( object sender, RoutedEventArgs e )
		{
			if( Core?.Controller?.Store == null ) return;

			MC.ComRunner.Write( Core.Controller.Store, Core.ControlMask | 0x080u );
		}

		private void BN_LetEnable_Click( object sender, RoutedEventArgs e )
		{
			if( Core?.Controller?.Store == null ) return;

			MC.ComRunner.Write( Core.Controller.Store, Core.ControlMask | 0x002u );
		}

		private void BN_Reset_Click( object sender, RoutedEventArgs e )
		{
			if( Core?.Controller?.Store == null ) return;

			MC.ComRunner.Write( Core.Controller.Store, Core.ControlMask | 0x004u );
		}

		private void BN_Stop_Click( object sender, RoutedEventArgs e )
		{
			if( Core?.Controller?.Store == null ) return;

			MC.ComRunner.Write( Core.Controller.Store, Core.ControlMask | 0x008u );
		}

		private void BN_CtrlStart_Click( object sender, RoutedEventArgs e )
		{
			if( Core?.Controller?.Store == null ) return;

			MC.ComRunner.Write( Core.Controller.Store, Core.ControlMask | 0x100u );
		}

		private void BN_CtrlStop_Click( object sender, RoutedEventArgs e )
		{
			if( Core?.Controller?.Store == null ) return;

			MC.ComRunner.Write( Core.Controller.Store, Core.ControlMask | 0x200u );
		}

		private void CB_CurveType_SelectionChanged( object sender, SelectionChangedEventArgs e )
		{
			if( _ignore_curvetype_selectionchanged ) return;
			if( Core == null ) return;
			// A selection that is not an ICurveType, or no selection, is written as null.
			Core.CurveType = CB_CurveType.SelectedItem as ICurveType;
		}
	}


	[ValueConversion( typeof( float ), typeof( double ) )]
	public class Float2DoubleDot2: IValueConverter
	{
		public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			// Math.Round rounds midpoints to even: 1.2345f becomes 123.45, then 123, then 1.23,
			// while 0.125f gives 12.5, then 12, then 0.12. A non-float value shows as 0.
			return value is float ? Math.Round( ( (float)value ) * 100d ) / 100d : 0d;
		}
		public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			// A value that is not a double is returned as 0f.
			return value is double ? (float)( Math.Round( ( (double)value ) * 100d ) / 100d ) : 0f;
		}
	}

}
