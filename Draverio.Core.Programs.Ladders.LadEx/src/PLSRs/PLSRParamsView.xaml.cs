/*
 * WPF view that plots PLSR parameter curves (pulse number, frequency, acceleration) in a trend
 * box. Three bool dependency properties decide which curves are in the box's path list. Changing
 * Core rebuilds that list and moves the TendenciesChanged subscription to the new core, while each
 * visibility change adds or removes one path. UpdateTendencies fits both viewports to one visible
 * curve, chosen in the order pulse, frequency, acceleration, and adds ten percent vertical
 * padding. Theme colors are applied again each time the view becomes visible.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;
using Draverio.Common.UI.Themes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Core.Programs.Ladders.LadExs.PLSRs
{
	/// <summary>
	/// PLSRParamsView.xaml 的交互逻辑
	/// </summary>
	public partial class PLSRParamsView : UserControl, ILadExView
	{
		/// <summary>
		/// Each property's metadata callback hands off to an instance method through a static
		/// forwarder.
		/// </summary>
		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
			"Core", typeof(PLSRParams), typeof(PLSRParamsView), new PropertyMetadata(null, OnPropertyChanged_Core));
		public static readonly DependencyProperty IsPulseVisibledProperty = DependencyProperty.Register(
			"IsPulseVisibled", typeof(bool), typeof(PLSRParamsView), new PropertyMetadata(false, OnPropertyChanged_IsPulseVisibled));
		public static readonly DependencyProperty IsFreqVisibledProperty = DependencyProperty.Register(
			"IsFreqVisibled", typeof(bool), typeof(PLSRParamsView), new PropertyMetadata(false, OnPropertyChanged_IsFreqVisibled));
		public static readonly DependencyProperty IsAccelVisibledProperty = DependencyProperty.Register(
			"IsAccelVisibled", typeof(bool), typeof(PLSRParamsView), new PropertyMetadata(false, OnPropertyChanged_IsAccelVisibled));

		public PLSRParamsView()
		{
			InitializeComponent();
			this.UI_Tend.Core = new MQuickTendencyBoxCore();
			this.UI_Tend.HorizontalFormatProvider = new PLSRTendencyHorizontalFormatProvider(this);
			this.UI_Tend.VerticalFormatProvider = new PLSRTendencyVerticalFormatProvider(this);
			this.UI_Tend.Background = MUITheme.Now?.IsBackgroundDark == true ? Brushes.Black : Brushes.White;
			// The frequency curve is on by default. Core is still null at this point, so the
			// callback returns early, and the path is added when Core is later set.
			this.IsFreqVisibled = true;
		}
		public PLSRParams Core
		{
			get { return (PLSRParams)this.GetValue(CoreProperty); }
			set { this.SetValue(CoreProperty, value); }
		}
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is PLSRParamsView)
				((PLSRParamsView)d).OnCoreChanged(e);
		}
		/// <summary>
		/// Unsubscribes from the old core and subscribes to the new one, so a replaced core no
		/// longer redraws this view. The path list is then rebuilt from the current flags.
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue is PLSRParams)
				((PLSRParams)e.OldValue).TendenciesChanged -= Core_TendenciesChanged;
			if (e.NewValue is PLSRParams)
				((PLSRParams)e.NewValue).TendenciesChanged += Core_TendenciesChanged;
			this.UI_Tend.Core.Paths.Clear();
			if (this.Core != null)
			{
				if (this.IsPulseVisibled && this.Core.Data_Number != null)
					this.UI_Tend.Core.Paths.Add(this.Core.Data_Number);
				if (this.IsFreqVisibled && this.Core.Data_Freq != null)
					this.UI_Tend.Core.Paths.Add(this.Core.Data_Freq);
				if (this.IsAccelVisibled && this.Core.Data_Accel != null)
					this.UI_Tend.Core.Paths.Add(this.Core.Data_Accel);
			}
			this.UpdateTendencies();
			this.InitChannels();
		}
		/// <summary>
		/// The explicit cast in the setter throws InvalidCastException for any ILadEx that is not a
		/// PLSRParams.
		/// </summary>
		ILadEx ILadExView.Core
		{
			get { return Core; }
			set { Core = (PLSRParams)value; }
		}
		private void Core_TendenciesChanged(object sender, EventArgs e)
		{
			this.UpdateTendencies();
		}
		public bool IsPulseVisibled
		{
			get { return (bool)this.GetValue(IsPulseVisibledProperty); }
			set { this.SetValue(IsPulseVisibledProperty, value); }
		}
		private static void OnPropertyChanged_IsPulseVisibled(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is PLSRParamsView)
				((PLSRParamsView)d).OnIsPulseVisibledChanged(e);
		}
		protected virtual void OnIsPulseVisibledChanged(DependencyPropertyChangedEventArgs e)
		{
			// Does nothing while there is no Core or no curve data. The path is picked up on the
			// next Core change.
			if (this.Core?.Data_Number == null)
				return;
			if (this.IsPulseVisibled == true)
				this.UI_Tend.Core.Paths.Add(this.Core.Data_Number);
			else
				this.UI_Tend.Core.Paths.Remove(this.Core.Data_Number);
			this.UpdateTendencies();
		}
		public bool IsFreqVisibled
		{
			get { return (bool)this.GetValue(IsFreqVisibledProperty); }
			set { this.SetValue(IsFreqVisibledProperty, value); }
		}
		private static void OnPropertyChanged_IsFreqVisibled(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is PLSRParamsView)
				((PLSRParamsView)d).OnIsFreqVisibledChanged(e);
		}
		protected virtual void OnIsFreqVisibledChanged(DependencyPropertyChangedEventArgs e)
		{
			if (this.Core?.Data_Freq == null)
				return;
			if (this.IsFreqVisibled == true)
				this.UI_Tend.Core.Paths.Add(this.Core.Data_Freq);
			else
				this.UI_Tend.Core.Paths.Remove(this.Core.Data_Freq);
			this.UpdateTendencies();
		}
		public bool IsAccelVisibled
		{
			get { return (bool)this.GetValue(IsAccelVisibledProperty); }
			set { this.SetValue(IsAccelVisibledProperty, value); }
		}
		private static void OnPropertyChanged_IsAccelVisibled(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is PLSRParamsView)
				((PLSRParamsView)d).OnIsAccelVisibledChanged(e);
		}
		protected virtual void OnIsAccelVisibledChanged(DependencyPropertyChangedEventArgs e)
		{
			if (this.Core?.Data_Accel == null)
				return;
			if (this.IsAccelVisibled == true)
				this.UI_Tend.Core.Paths.Add(this.Core.Data_Accel);
			else
				this.UI_Tend.Core.Paths.Remove(this.Core.Data_Accel);
			this.UpdateTendencies();
		}
		/// <summary>
		/// Fits the view to a single curve. Pulse wins over frequency, and frequency wins over
		/// acceleration; if no visible curve has data, the viewports are left unchanged.
		/// </summary>
		protected void UpdateTendencies()
		{
			if (this.Core == null)
				return;
			MQuickTendencyPath _path = null;
			if (this.IsPulseVisibled)
				_path = this.Core.Data_Number;
			else if (this.IsFreqVisibled)
				_path = this.Core.Data_Freq;
			else if (this.IsAccelVisibled)
				_path = this.Core.Data_Accel;
			if (_path == null)
				return;
			// The horizontal span runs from the X of the first point to the X of the last point.
			double _left = _path.FirstOrDefault().X;
			double _right = _path.LastOrDefault().X;
			double _min = 0, _max = 0;
			_path.GetMinAndMax(_left, _right, out _min, out _max);
			// Pads the vertical range by 10% of its span on each side. For example, min 0 and max
			// 100 become -10 and 110, a height of 120. A flat curve gets no padding and zero
			// height.
			double _p = _max - _min;
			_min -= 0.1 * _p;
			_max += 0.1 * _p;
			var _vp = new Rect(
				_left, _min, _right - _left, _max - _min);
			// Both viewports get the same rectangle, so the visible area resets to the full fitted
			// curve.
			this.UI_Tend.MaxinumViewport = _vp;
			this.UI_Tend.LogicalViewport = _vp;
		}
		protected void InitChannels()
		{
		}
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			// Each time the view becomes visible, it uses a black background with white curves on
			// a dark theme, and white with black otherwise.
			if (e.Property == UserControl.IsVisibleProperty && this.IsVisible)
			{
				this.UI_Tend.Background = MUITheme.Now?.IsBackgroundDark == true ? Brushes.Black : Brushes.White;
				if (this.Core != null)
				{
					if (this.Core.Data_Number != null)
						this.Core.Data_Number.Foreground = MUITheme.Now?.IsBackgroundDark == true ? Brushes.White : Brushes.Black;
					if (this.Core.Data_Freq != null)
						this.Core.Data_Freq.Foreground = MUITheme.Now?.IsBackgroundDark == true ? Brushes.White : Brushes.Black;
					if (this.Core.Data_Accel != null)
						this.Core.Data_Accel.Foreground = MUITheme.Now?.IsBackgroundDark == true ? Brushes.White : Brushes.Black;
				}
			}
		}
		private void Channel_Checked(object sender, RoutedEventArgs e)
		{
		}
		private void Channel_Unchecked(object sender, RoutedEventArgs e)
		{
		}
	}
}
