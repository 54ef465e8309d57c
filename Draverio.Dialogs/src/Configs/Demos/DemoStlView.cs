/*
 * Provides a configurable demo view with a title font and no line brushes, plus two value
 * converters that turn a single size into a half-height margin. Update pulls fonts and colors from
 * an IAppConfig, then derives UnitHeight from the unit font and UnitWidth from UnitHeight, so the
 * unit sizes keep their defaults of 20 and 100 until it runs. Property change callbacks forward to
 * empty protected virtual hooks that subclasses can override.
 */
using Draverio.Common.Configs;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Draverio.Dialogs.Configs.Demos
{
    /// <summary>
    /// Turns a double into a margin whose bottom is half the value, with fixed left 12, top -1 and
    /// right 0; the attribute declares this double-to-Thickness direction.
    /// </summary>
    [ValueConversion(typeof(double), typeof(Thickness))]
    class DownHalfConverter : IValueConverter
    {
        #region IValueConverter
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything that is not a double, including null, yields an all-zero Thickness; for 32
            // the result is Thickness(12, -1, 0, 16).
            if (!(value is double)) { return default(Thickness); }
            return new Thickness(12, -1, 0, (double)value / 2);
        }
        /// <summary>
        /// Recovers the value by doubling Bottom, so bottom 16 returns 32; the other three sides
        /// are ignored, and a non-Thickness input returns 0.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is Thickness)) { return (double)0; }
            return ((Thickness)value).Bottom * 2;
        }
        #endregion

    }
    /// <summary>
    /// Mirror of DownHalfConverter: half the value goes on top and -1 on the bottom, again with
    /// left 12.
    /// </summary>
    [ValueConversion(typeof(double), typeof(Thickness))]
    class UpHalfConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is double)) { return default(Thickness); }
            // For 32 this gives Thickness(12, 16, 0, -1); a non-double value gives an all-zero
            // Thickness.
            return new Thickness(12, (double)value / 2, 0, -1);
        }
        /// <summary>
        /// Doubles Top to recover the value, so top 16 returns 32; a non-Thickness input returns 0.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is Thickness)) { return (double)0; }
            return ((Thickness)value).Top * 2;
        }
    }
    /// <summary>
    /// DemoStlView.xaml 的交互逻辑
    /// </summary>
    public partial class DemoStlView : UserControl
    {
        #region DependencyObjects

        /// <summary>
        /// Width of one unit; defaults to 100 until Update derives it as UnitHeight / 0.18.
        /// </summary>
        public static readonly DependencyProperty UnitWidthProperty =
            DependencyProperty.Register(nameof(UnitWidth), typeof(double), typeof(DemoStlView),
                new PropertyMetadata(100.0, OnPropertyChanged_UnitWidth));

        public double UnitWidth
        {
            get { return (double)GetValue(UnitWidthProperty); }
            set { SetValue(UnitWidthProperty, value); }
        }
        /// <summary>
        /// Same forwarding shape as every callback here: the type check keeps the instance hook
        /// from running on any other object.
        /// </summary>
        private static void OnPropertyChanged_UnitWidth(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoStlView) { (d as DemoStlView).OnUnitWidthChanged(e); } }
        protected virtual void OnUnitWidthChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// Height of one unit; defaults to 20, and Update sets it to the unit font size plus 4 with
        /// no lower bound.
        /// </summary>
        public static readonly DependencyProperty UnitHeightProperty =
            DependencyProperty.Register(nameof(UnitHeight), typeof(double), typeof(DemoStlView),
                new PropertyMetadata(20.0, OnPropertyChanged_UnitHeight));

        public double UnitHeight
        {
            get { return (double)GetValue(UnitHeightProperty); }
            set { SetValue(UnitHeightProperty, value); }
        }
        private static void OnPropertyChanged_UnitHeight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoStlView) { (d as DemoStlView).OnUnitHeightChanged(e); } }
        protected virtual void OnUnitHeightChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// Font for titles, filled by Update from the LadTitle font usage.
        /// </summary>
        public static readonly DependencyProperty TitleFontProperty =
            DependencyProperty.Register(nameof(TitleFont), typeof(FontUnit), typeof(DemoStlView),
                new PropertyMetadata(null, OnPropertyChanged_TitleFont));

        public FontUnit TitleFont
        {
            get { return (FontUnit)GetValue(TitleFontProperty); }
            set { SetValue(TitleFontProperty, value); }
        }
        private static void OnPropertyChanged_TitleFont(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoStlView) { (d as DemoStlView).OnTitleFontChanged(e); } }
        protected virtual void OnTitleFontChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// Font for unit text; Update reads its FontSize right after assigning it, so the
        /// configuration must return a font for StlUnit.
        /// </summary>
        public static readonly DependencyProperty UnitFontProperty =
            DependencyProperty.Register(nameof(UnitFont), typeof(FontUnit), typeof(DemoStlView),
                new PropertyMetadata(null, OnPropertyChanged_UnitFont));

        public FontUnit UnitFont
        {
            get { return (FontUnit)GetValue(UnitFontProperty); }
            set { SetValue(UnitFontProperty, value); }
        }
        private static void OnPropertyChanged_UnitFont(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoStlView) { (d as DemoStlView).OnUnitFontChanged(e); } }
        protected virtual void OnUnitFontChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// Font for comments, filled from its own StlComment usage.
        /// </summary>
        public static readonly DependencyProperty CommentFontProperty =
            DependencyProperty.Register(nameof(CommentFont), typeof(FontUnit), typeof(DemoStlView),
                new PropertyMetadata(null, OnPropertyChanged_CommentFont));

        public FontUnit CommentFont
        {
            get { return (FontUnit)GetValue(CommentFontProperty); }
            set { SetValue(CommentFontProperty, value); }
        }
        private static void OnPropertyChanged_CommentFont(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoStlView) { (d as DemoStlView).OnCommentFontChanged(e); } }
        protected virtual void OnCommentFontChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// Brush for titles, from the LadView_Title background color.
        /// </summary>
        public static readonly DependencyProperty TitleBrushProperty =
            DependencyProperty.Register(nameof(TitleBrush), typeof(Brush), typeof(DemoStlView),
                new PropertyMetadata(null, OnPropertyChanged_TitleBrush));

        public Brush TitleBrush
        {
            get { return (Brush)GetValue(TitleBrushProperty); }
            set { SetValue(TitleBrushProperty, value); }
        }
        private static void OnPropertyChanged_TitleBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoStlView) { (d as DemoStlView).OnTitleBrushChanged(e); } }
        protected virtual void OnTitleBrushChanged(DependencyPropertyChangedEventArgs e) { } 

        /// <summary>
        /// Background brush for items in a multiple selection, from the LadView_MultiSelected
        /// color.
        /// </summary>
        public static readonly DependencyProperty MultiSelectedBrushProperty =
            DependencyProperty.Register(nameof(MultiSelectedBrush), typeof(Brush), typeof(DemoStlView),
                new PropertyMetadata(null, OnPropertyChanged_MultiSelectedBrush));

        public Brush MultiSelectedBrush
        {
            get { return (Brush)GetValue(MultiSelectedBrushProperty); }
            set { SetValue(MultiSelectedBrushProperty, value); }
        }
        private static void OnPropertyChanged_MultiSelectedBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoStlView) { (d as DemoStlView).OnMultiSelectedBrushChanged(e); } }
        protected virtual void OnMultiSelectedBrushChanged(DependencyPropertyChangedEventArgs e) { }

        public static readonly DependencyProperty MultiSelectedUnitFontProperty =
            DependencyProperty.Register(nameof(MultiSelectedUnitFont), typeof(FontUnit), typeof(DemoStlView),
                new PropertyMetadata(null, OnPropertyChanged_MultiSelectedUnitFont));

        public FontUnit MultiSelectedUnitFont
        {
            get { return (FontUnit)GetValue(MultiSelectedUnitFontProperty); }
            set { SetValue(MultiSelectedUnitFontProperty, value); }
        }
        /// <summary>
        /// Forwards to OnMultiSelectedFontUnitChanged; the hook's word order differs from the
        /// property name, which matters when overriding.
        /// </summary>
        private static void OnPropertyChanged_MultiSelectedUnitFont(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoStlView) { (d as DemoStlView).OnMultiSelectedFontUnitChanged(e); } }
        protected virtual void OnMultiSelectedFontUnitChanged(DependencyPropertyChangedEventArgs e) { }

        #endregion

        public DemoStlView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Applies cfg in order: the three fonts, then the colors, then the selected font, and
        /// finally the unit sizes, which depend on UnitFont being set first.
        /// </summary>
        public void Update(IAppConfig cfg)
        {
            TitleFont = cfg.GetFont(Enum_FontUsage.LadTitle);
            UnitFont = cfg.GetFont(Enum_FontUsage.StlUnit);
            CommentFont = cfg.GetFont(Enum_FontUsage.StlComment);

            // The control's own Background takes the LadView background color; a missing color
            // leaves a null brush because of the null-conditional access.
            Background = cfg.GetColor(Enum_ColorUsage.LadView, Enum_ColorStatus.Background)?.Brush;
            TitleBrush = cfg.GetColor(Enum_ColorUsage.LadView_Title, Enum_ColorStatus.Background)?.Brush;
            MultiSelectedBrush = cfg.GetColor(Enum_ColorUsage.LadView_MultiSelected, Enum_ColorStatus.Background)?.Brush;
            // Fetched with Enum_FontStatus.Selected, the only font here requested with an explicit
            // status.
            MultiSelectedUnitFont = cfg.GetFont(Enum_FontUsage.StlUnit, Enum_FontStatus.Selected);

            // Unlike DemoSfcView there is no minimum: font size 12 gives a height of 16.
            UnitHeight = UnitFont.FontSize + 4;
            // Width is height divided by 0.18, about 5.56 times the height: height 16 gives about
            // 88.9 and height 24 gives about 133.3.
            UnitWidth = UnitHeight / 0.18;
        }
    }
}
