/*
 * Plays the media named by a bound IUDVMedia object in a MediaElement, with play/pause, seek and
 * volume controls. Setting Core loads the object's Uri into UI_MediaElem. While the control is
 * visible, a 20 ms dispatcher timer copies the element's duration and position into the
 * NaturalDuration and Position dependency properties, whose change callbacks push seconds into the
 * UI_Thumb bar. IsPlaying and IsThumbDragging together decide through SwitchPlayAndPause whether
 * the element plays or pauses, and dragging the thumb seeks the element. Enablement follows the
 * owning UDVWpfRoot through a one-way binding.
 */
using Draverio.Common;
using Draverio.Common.UDVs.Objects;
using System;
using System.Windows;
using System.Windows.Data;

namespace Draverio.View.UDVs.Visuals
{
	/// <summary>
	/// Logica di interazione per UDVWpfMedia.xaml
	/// </summary>
	public partial class UDVWpfMedia : System.Windows.Controls.UserControl, IDisposable
	{
		/// <summary>
		/// Each property's change callback forwards to a virtual On...Changed method on the
		/// instance, so a subclass can override the reaction.
		/// </summary>
		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IUDVMedia), typeof(UDVWpfMedia), new PropertyMetadata(null, OnPropertyChanged_Core));
		public static readonly DependencyProperty NaturalDurationProperty = DependencyProperty.Register("NaturalDuration", typeof(Duration), typeof(UDVWpfMedia), new PropertyMetadata(default(Duration), OnPropertyChanged_NaturalDuration));
		public static readonly DependencyProperty PositionProperty = DependencyProperty.Register("Position", typeof(TimeSpan), typeof(UDVWpfMedia), new PropertyMetadata(default(TimeSpan), OnPropertyChanged_Position));
		public static readonly DependencyProperty IsPlayingProperty = DependencyProperty.Register("IsPlaying", typeof(bool), typeof(UDVWpfMedia), new PropertyMetadata(false, OnPropertyChanged_IsPlaying));
		public static readonly DependencyProperty IsThumbDraggingProperty = DependencyProperty.Register("IsThumbDragging", typeof(bool), typeof(UDVWpfMedia), new PropertyMetadata(false, OnPropertyChanged_IsThumbDragging));

		private UDVWpfRoot root;
		/// <summary>
		/// Exists only while the control is visible and is null otherwise.
		/// </summary>
		private System.Windows.Threading.DispatcherTimer timer;

		public UDVWpfMedia(UDVWpfRoot _root)
		{
			this.InitializeComponent();
			this.root = _root;
			// The root raises PropertyChanged when IsEnabled is set, so later changes reach this
			// control as well.
			this.SetBinding(IsEnabledProperty, new Binding("IsEnabled") { Source = this.root, Mode = BindingMode.OneWay });
		}
		public void Dispose()
		{
			// Setting Core to null runs OnCoreChanged, which clears the media source.
			this.Core = null;
			this.root = null;
		}

		public IUDVMedia Core
		{
			get { return (IUDVMedia)GetValue(CoreProperty); }
			set { SetValue(CoreProperty, value); }
		}
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVWpfMedia) ((UDVWpfMedia)d).OnCoreChanged(e);
		}
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			Uri src = null;
			if (this.Core != null)
			{
				// A null or malformed Uri string throws here. The exception is swallowed and src
				// stays null, so the element's source is cleared instead of the change failing.
				try { src = new Uri(this.Core.Uri); }
				catch (Exception) { }
			}
			this.UI_MediaElem.Source = src;
		}
		public Duration NaturalDuration
		{
			get { return (Duration)GetValue(NaturalDurationProperty); }
			set { SetValue(NaturalDurationProperty, value); }
		}
		private static void OnPropertyChanged_NaturalDuration(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVWpfMedia) ((UDVWpfMedia)d).OnNaturalDurationChanged(e);
		}
		protected virtual void OnNaturalDurationChanged(DependencyPropertyChangedEventArgs e)
		{
			// Before the media opens the duration may carry no TimeSpan, and the thumb's total is
			// then left as it was.
			if (!this.NaturalDuration.HasTimeSpan) return;
			this.UI_Thumb.TotalTime = this.NaturalDuration.TimeSpan.TotalSeconds;
		}
		public TimeSpan Position
		{
			get { return (TimeSpan)GetValue(PositionProperty); }
			set { SetValue(PositionProperty, value); }
		}
		private static void OnPropertyChanged_Position(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVWpfMedia) ((UDVWpfMedia)d).OnPositionChanged(e);
		}
		protected virtual void OnPositionChanged(DependencyPropertyChangedEventArgs e)
		{
			// The timer writes Position on every tick, but this callback runs only when the value
			// actually differs, so a paused element stops updating the thumb.
			this.UI_Thumb.CurrentTime = this.Position.TotalSeconds;
		}
		public bool IsPlaying
		{
			get { return (bool)GetValue(IsPlayingProperty); }
			set { SetValue(IsPlayingProperty, value); }
		}
		private static void OnPropertyChanged_IsPlaying(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVWpfMedia) ((UDVWpfMedia)d).OnIsPlayingChanged(e);
		}
		protected virtual void OnIsPlayingChanged(DependencyPropertyChangedEventArgs e)
		{
			this.SwitchPlayAndPause();
		}
		public bool IsThumbDragging
		{
			get { return (bool)GetValue(IsThumbDraggingProperty); }
			internal set { SetValue(IsThumbDraggingProperty, value); }
		}
		private static void OnPropertyChanged_IsThumbDragging(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UDVWpfMedia) ((UDVWpfMedia)d).OnIsThumbDraggingChanged(e);
		}
		protected virtual void OnIsThumbDraggingChanged(DependencyPropertyChangedEventArgs e)
		{
			this.SwitchPlayAndPause();
		}

		protected void SwitchPlayAndPause()
		{
			// Plays only when playback is requested and no drag is in progress. Grabbing the thumb
			// therefore pauses, and releasing it resumes if IsPlaying is still true.
			if (this.IsPlaying && !this.IsThumbDragging) this.UI_MediaElem.Play();
			else this.UI_MediaElem.Pause();
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			// Visibility drives polling: the timer is created when the control becomes visible and
			// handed back to App.MW when it is hidden, so no ticks run for a hidden control.
			if (e.Property == UIElement.IsVisibleProperty)
			{
				if (this.IsVisible)
				{
					// The null check keeps repeated visibility changes from creating a second
					// timer.
					if (this.timer == null)
					{
						this.timer = App.MW.CreateDispatcherTimer();
						this.timer.Interval = TimeSpan.FromMilliseconds(20);
						this.timer.Tick += this.OnTimerTick;
						this.timer.Start();
					}
				}
				else
				{
					if (this.timer != null)
					{
						// Unsubscribing before disposal keeps the handler from holding on to this
						// control through the timer.
						this.timer.Tick -= this.OnTimerTick;
						App.MW.DisposeDispatcherTimer(this.timer);
                        this.timer = null;
					}
				}
			}
		}
		private void OnTimerTick(object sender, EventArgs e)
		{
			this.NaturalDuration = this.UI_MediaElem.NaturalDuration;
			this.Position = this.UI_MediaElem.Position;
		}

		private void BN_Play_Click(object sender, RoutedEventArgs e)
		{
			// Only toggles the request; OnIsPlayingChanged then does the actual Play or Pause.
			this.IsPlaying = !this.IsPlaying;
		}

		private void BN_Volume_Click(object sender, RoutedEventArgs e)
		{
			// Aligns the volume panel's left edge with the button's X position, measured in
			// GD_MediaElem coordinates, then toggles the panel between Visible and Collapsed.
			var p = this.BN_Volume.TranslatePoint(new Point(0, 0), this.GD_MediaElem);
			this.UI_Volume.Margin = new Thickness(p.X, 0, 0, 0);
			if (this.UI_Volume.Visibility != Visibility.Visible) this.UI_Volume.Visibility = Visibility.Visible;
			else this.UI_Volume.Visibility = Visibility.Collapsed;
		}
		private void UI_Thumb_Dragged(object sender, UDVWpfMediaThumbBarDragEventArgs e)
		{
			if (!this.NaturalDuration.HasTimeSpan) return;
			// e.Value is used as a fraction of the total length: 0.25 on a 200 s clip seeks to 50
			// s, and the next timer tick reports the new position to the thumb.
			this.UI_MediaElem.Position = TimeSpan.FromMilliseconds(this.NaturalDuration.TimeSpan.TotalMilliseconds * e.Value);
		}
	}
}
