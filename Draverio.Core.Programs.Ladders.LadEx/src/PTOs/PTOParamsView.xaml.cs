/*
 * Shows a PTOParams object as a tendency chart with two direction radio buttons and keeps both in
 * step with it. Setting Core moves the TendenciesChanged subscription from the old object to the
 * new one, rebuilds the chart's path list from the three visibility flags, checks the radio button
 * that matches Direction and refits the viewport. Toggling a flag adds or removes only that flag's
 * series, and UpdateTendencies fits the viewport to one visible series chosen in the order pulse,
 * frequency, acceleration. The two format providers label the chart axes, and the vertical one
 * reads the parent's acceleration flag to decide whether to round.
 */
using Draverio.Common;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;
using Draverio.Common.UI.Themes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Draverio.Core.Programs.Ladders.LadExs.PTOs
{
    /// <summary>
    /// PTOParamsView.xaml の相互作用ロジック
    /// </summary>
    public partial class PTOParamsView : UserControl, ILadExView
    {
        public PTOParamsView()
        {
            InitializeComponent();

            // The chart core is created first so its Paths list exists before any later Core or
            // flag change tries to add to it.
            UI_Tend.Core = new MQuickTendencyBoxCore();
            UI_Tend.HorizontalFormatProvider = new PTOTendencyHorizontalFormatProvider(this);
            UI_Tend.VerticalFormatProvider = new PTOTendencyVerticalFormatProvider(this);
            // The chart background is black on a dark theme and white otherwise; a null current
            // theme counts as light.
            UI_Tend.Background = MUITheme.Now?.IsBackgroundDark ?? false ? Brushes.Black : Brushes.White;

            // Frequency is the series shown by default. Core is still null at this point, so the
            // flag handler only records the value, and the series is added once a Core is set.
            IsFreqVisibled = true;
        }


        public PTOParams Core
        {
            get { return (PTOParams)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(PTOParams), typeof(PTOParamsView), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PTOParamsView r)
            {
                r.OnCoreChanged(e);
            }
        }
        /// <summary>
        /// Moving the subscription from the old object to the new one means only the current Core
        /// can trigger refits, and a replaced object no longer calls back into this view.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is PTOParams old)
            {
                old.TendenciesChanged -= Core_TendenciesChanged;
            }

            if (e.NewValue is PTOParams @new)
            {
                @new.TendenciesChanged += Core_TendenciesChanged;
            }

            // The list is rebuilt from scratch rather than patched, so series from the previous
            // Core never remain. A null Core leaves the chart empty.
            UI_Tend.Core.Paths.Clear();
            if (Core != null)
            {
                if (IsPulseVisibled && Core.Data_Number != null)
                {
                    UI_Tend.Core.Paths.Add(Core.Data_Number);
                }
                if (IsFreqVisibled && Core.Data_Freq != null)
                {
                    UI_Tend.Core.Paths.Add(Core.Data_Freq);
                }
                if (IsAccelVisibled && Core.Data_Accel != null)
                {
                    UI_Tend.Core.Paths.Add(Core.Data_Accel);
                }


                // Only directions 0 and 1 map to a radio button; any other value leaves both
                // buttons as they were.
                switch (Core.Direction)
                {
                    case 0:
                        RB_Dir_0.IsChecked = true;
                        break;
                    case 1:
                        RB_Dir_1.IsChecked = true;
                        break;
                }
            }

            UpdateTendencies();
        }
        /// <summary>
        /// Lets generic ladder code reach Core through ILadExView. The cast throws if the value is
        /// not a PTOParams, while null passes through and clears the view.
        /// </summary>
        ILadEx ILadExView.Core
        {
            get
            {
                return Core;
            }
            set
            {
                Core = (PTOParams)value;
            }
        }
        /// <summary>
        /// Refits the viewport whenever the current Core reports that its tendency data changed.
        /// </summary>
        private void Core_TendenciesChanged(object sender, EventArgs e)
        {
            UpdateTendencies();
        }



        public bool IsPulseVisibled
        {
            get { return (bool)GetValue(IsPulseVisibledProperty); }
            set { SetValue(IsPulseVisibledProperty, value); }
        }
        public static readonly DependencyProperty IsPulseVisibledProperty =
            DependencyProperty.Register("IsPulseVisibled", typeof(bool), typeof(PTOParamsView), new PropertyMetadata(false, OnPropertyChanged_IsPulseVisibled));
        private static void OnPropertyChanged_IsPulseVisibled(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PTOParamsView r)
            {
                r.OnIsPulseVisibledChanged(e);
            }
        }
        /// <summary>
        /// If there is no Core or no pulse data, the flag is only recorded. OnCoreChanged then
        /// picks the series up when it rebuilds the list.
        /// </summary>
        protected virtual void OnIsPulseVisibledChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Core?.Data_Number == null) return;

            if (IsPulseVisibled)
            {
                UI_Tend.Core.Paths.Add(Core.Data_Number);
            }
            else
            {
                UI_Tend.Core.Paths.Remove(Core.Data_Number);
            }

            UpdateTendencies();
        }


        public bool IsFreqVisibled
        {
            get { return (bool)GetValue(IsFreqVisibledProperty); }
            set { SetValue(IsFreqVisibledProperty, value); }
        }
        public static readonly DependencyProperty IsFreqVisibledProperty =
            DependencyProperty.Register("IsFreqVisibled", typeof(bool), typeof(PTOParamsView), new PropertyMetadata(false, OnPropertyChanged_IsFreqVisibled));
        private static void OnPropertyChanged_IsFreqVisibled(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PTOParamsView r)
            {
                r.OnIsFreqVisibledChanged(e);
            }
        }
        /// <summary>
        /// Same pattern as the pulse flag, applied to the frequency series.
        /// </summary>
        protected virtual void OnIsFreqVisibledChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Core?.Data_Freq == null) return;

            if (IsFreqVisibled)
            {
                UI_Tend.Core.Paths.Add(Core.Data_Freq);
            }
            else
            {
                UI_Tend.Core.Paths.Remove(Core.Data_Freq);
            }

            UpdateTendencies();
        }

        public bool IsAccelVisibled
        {
            get { return (bool)GetValue(IsAccelVisibledProperty); }
            set { SetValue(IsAccelVisibledProperty, value); }
        }
        public static readonly DependencyProperty IsAccelVisibledProperty =
            DependencyProperty.Register("IsAccelVisibled", typeof(bool), typeof(PTOParamsView), new PropertyMetadata(false, OnPropertyChanged_IsAccelVisibled));
        private static void OnPropertyChanged_IsAccelVisibled(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PTOParamsView r)
            {
                r.OnIsAccelVisibledChanged(e);
            }
        }
        /// <summary>
        /// Same pattern as the pulse flag, applied to the acceleration series.
        /// </summary>
        protected virtual void OnIsAccelVisibledChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Core?.Data_Accel == null) return;

            if (IsAccelVisibled)
            {
                UI_Tend.Core.Paths.Add(Core.Data_Accel);
            }
            else
            {
                UI_Tend.Core.Paths.Remove(Core.Data_Accel);
            }

            UpdateTendencies();
        }


        /// <summary>
        /// The viewport follows a single series chosen by priority (pulse, then frequency, then
        /// acceleration), even when several are visible. With none visible, or with the chosen
        /// series null, the viewport stays unchanged.
        /// </summary>
        protected void UpdateTendencies()
        {
            if (Core == null) return;

            MQuickTendencyPath path = null;

            if (IsPulseVisibled)
            {
                path = Core.Data_Number;
            }
            else if (IsFreqVisibled)
            {
                path = Core.Data_Freq;
            }
            else if (IsAccelVisibled)
            {
                path = Core.Data_Accel;
            }


            if (path == null) return;


            // The x range runs from the series' first point to its last point.
            var xMin = path.FirstOrDefault().X;
            var xMax = path.LastOrDefault().X;

            double yMin = 0;
            double yMax = 0;

            path.GetMinAndMax(xMin, xMax, out yMin, out yMax);

            // Pads the y range on each side by 10% of its height. For example, yMin 0 and yMax 100
            // give a viewport from -10 to 110. A flat series gets no padding and a viewport of
            // zero height.
            var yEx = yMax - yMin;
            yMin -= yEx * 0.1;
            yMax += yEx * 0.1;


            var viewport = new Rect(xMin, yMin, xMax - xMin, yMax - yMin);

            // The same fitted rectangle is assigned to both MaxinumViewport and LogicalViewport.
            UI_Tend.MaxinumViewport = viewport;
            UI_Tend.LogicalViewport = viewport;
        }



        /// <summary>
        /// Every time the view becomes visible, the theme colors are applied again, so a theme
        /// change made while the view was hidden shows on the next display. Series are drawn white
        /// on black or black on white so they contrast with the background.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == IsVisibleProperty)
            {
                if (IsVisible)
                {
                    // テーマの設定
                    UI_Tend.Background = MUITheme.Now?.IsBackgroundDark ?? false ? Brushes.Black : Brushes.White;

                    if (Core != null)
                    {
                        if (Core.Data_Number != null)
                        {
                            Core.Data_Number.Foreground = MUITheme.Now?.IsBackgroundDark ?? false ? Brushes.White : Brushes.Black;
                        }
                        if (Core.Data_Freq != null)
                        {
                            Core.Data_Freq.Foreground = MUITheme.Now?.IsBackgroundDark ?? false ? Brushes.White : Brushes.Black;
                        }
                        if (Core.Data_Accel != null)
                        {
                            Core.Data_Accel.Foreground = MUITheme.Now?.IsBackgroundDark ?? false ? Brushes.White : Brushes.Black;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Writes the chosen direction into Core. With no Core set, the click changes nothing in
        /// the model.
        /// </summary>
        private void RB_Dir_0_Checked(object sender, RoutedEventArgs e)
        {
            if (Core == null) return;

            Core.Direction = 0;
        }

        private void RB_Dir_1_Checked(object sender, RoutedEventArgs e)
        {
            if (Core == null) return;

            Core.Direction = 1;
        }
    }

    /// <summary>
    /// Horizontal axis labels are rounded to whole numbers. Math.Round rounds halves to even by
    /// default, so 12.5 shows as 12 and 13.5 shows as 14.
    /// </summary>
    public class PTOTendencyHorizontalFormatProvider : IMTendencyBoxFormatProvider
    {
        private PTOParamsView parent;
        public PTOTendencyHorizontalFormatProvider(PTOParamsView _parent)
        {
            parent = _parent;
        }
        public PTOParamsView Parent
        {
            get { return parent; }
        }
        public string GetFormat(double value)
        {
            return Math.Round(value).ToString();
        }
    }

    public class PTOTendencyVerticalFormatProvider : IMTendencyBoxFormatProvider
    {
        private PTOParamsView parent;
        public PTOTendencyVerticalFormatProvider(PTOParamsView _parent)
        {
            parent = _parent;
        }
        public PTOParamsView Parent
        {
            get { return parent; }
        }
        /// <summary>
        /// Acceleration labels keep their fractional digits, while pulse and frequency labels are
        /// rounded. The choice follows IsAccelVisibled even when another series is also visible and
        /// drives the viewport, and a null parent gives unrounded text.
        /// </summary>
        public string GetFormat(double value)
        {
            if (parent == null) { return value.ToString(); }
            if (parent.IsAccelVisibled)
            {
                return value.ToString();
            }
            else
            {
                return Math.Round(value).ToString();
            }
        }
    }
}
