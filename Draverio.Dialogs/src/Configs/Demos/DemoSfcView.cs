/*
 * Holds the fonts, brushes and unit sizes a demo diagram view draws with, each as a WPF dependency
 * property so it can be bound and styled. Update reads every value from an IAppConfig by usage and
 * status, then derives the unit height and width from the unit font's size, so it has to run after
 * construction and again whenever the configuration changes. Each property's static change
 * callback checks the target type and forwards to a protected virtual hook; all hooks are empty
 * here and exist only for subclasses to override.
 */
using Draverio.Common.Configs;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Draverio.Dialogs.Configs.Demos
{
    /// <summary>
    /// DemoSfcView.xaml 的交互逻辑
    /// </summary>
    public partial class DemoSfcView : UserControl
    {
        #region DependencyObjects

        /// <summary>
        /// Width of one unit cell; stays at its default of 100 until Update recomputes it from
        /// UnitHeight.
        /// </summary>
        public static readonly DependencyProperty UnitWidthProperty =
            DependencyProperty.Register(nameof(UnitWidth), typeof(double), typeof(DemoSfcView),
                new PropertyMetadata(100.0, OnPropertyChanged_UnitWidth));

        public double UnitWidth
        {
            get { return (double)GetValue(UnitWidthProperty); }
            set { SetValue(UnitWidthProperty, value); }
        }
        /// <summary>
        /// Shared callback shape used by every property below: the static method receives the
        /// owning object, and the type check keeps it from calling the hook on anything that is not
        /// a DemoSfcView.
        /// </summary>
        private static void OnPropertyChanged_UnitWidth(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoSfcView) { (d as DemoSfcView).OnUnitWidthChanged(e); } }
        /// <summary>
        /// Empty hook, called after UnitWidth changes; override it to react to the new value in
        /// e.NewValue.
        /// </summary>
        protected virtual void OnUnitWidthChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// Height of one unit cell; defaults to 20, but Update never sets it below 32.
        /// </summary>
        public static readonly DependencyProperty UnitHeightProperty =
            DependencyProperty.Register(nameof(UnitHeight), typeof(double), typeof(DemoSfcView),
                new PropertyMetadata(20.0, OnPropertyChanged_UnitHeight));

        public double UnitHeight
        {
            get { return (double)GetValue(UnitHeightProperty); }
            set { SetValue(UnitHeightProperty, value); }
        }
        private static void OnPropertyChanged_UnitHeight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoSfcView) { (d as DemoSfcView).OnUnitHeightChanged(e); } }
        protected virtual void OnUnitHeightChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// Font for unit text; null until Update assigns it, and Update itself reads its FontSize,
        /// so the configuration must supply a font for this usage.
        /// </summary>
        public static readonly DependencyProperty UnitFontProperty =
            DependencyProperty.Register(nameof(UnitFont), typeof(FontUnit), typeof(DemoSfcView),
                new PropertyMetadata(null, OnPropertyChanged_UnitFont));

        public FontUnit UnitFont
        {
            get { return (FontUnit)GetValue(UnitFontProperty); }
            set { SetValue(UnitFontProperty, value); }
        }
        private static void OnPropertyChanged_UnitFont(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoSfcView) { (d as DemoSfcView).OnUnitFontChanged(e); } }
        protected virtual void OnUnitFontChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// Font for comments; Update fills it from the same SfcUnit entry as UnitFont.
        /// </summary>
        public static readonly DependencyProperty CommentFontProperty =
            DependencyProperty.Register(nameof(CommentFont), typeof(FontUnit), typeof(DemoSfcView),
                new PropertyMetadata(null, OnPropertyChanged_CommentFont));

        public FontUnit CommentFont
        {
            get { return (FontUnit)GetValue(CommentFontProperty); }
            set { SetValue(CommentFontProperty, value); }
        }
        private static void OnPropertyChanged_CommentFont(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoSfcView) { (d as DemoSfcView).OnCommentFontChanged(e); } }
        protected virtual void OnCommentFontChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// Brush for titles, taken from the LadView_Title color rather than an SfcView color.
        /// </summary>
        public static readonly DependencyProperty TitleBrushProperty =
            DependencyProperty.Register(nameof(TitleBrush), typeof(Brush), typeof(DemoSfcView),
                new PropertyMetadata(null, OnPropertyChanged_TitleBrush));

        public Brush TitleBrush
        {
            get { return (Brush)GetValue(TitleBrushProperty); }
            set { SetValue(TitleBrushProperty, value); }
        }
        private static void OnPropertyChanged_TitleBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoSfcView) { (d as DemoSfcView).OnTitleBrushChanged(e); } }
        protected virtual void OnTitleBrushChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// Brush for lines, taken from the border color of the SfcView usage while the control's
        /// own Background takes that usage's background color.
        /// </summary>
        public static readonly DependencyProperty LineBrushProperty =
            DependencyProperty.Register(nameof(LineBrush), typeof(Brush), typeof(DemoSfcView),
                new PropertyMetadata(null, OnPropertyChanged_LineBrush));

        public Brush LineBrush
        {
            get { return (Brush)GetValue(LineBrushProperty); }
            set { SetValue(LineBrushProperty, value); }
        }
        private static void OnPropertyChanged_LineBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoSfcView) { (d as DemoSfcView).OnLineBrushChanged(e); } }
        protected virtual void OnLineBrushChanged(DependencyPropertyChangedEventArgs e) { }


        /// <summary>
        /// Background brush for items in a multiple selection.
        /// </summary>
        public static readonly DependencyProperty MultiSelectedBrushProperty =
            DependencyProperty.Register(nameof(MultiSelectedBrush), typeof(Brush), typeof(DemoSfcView),
                new PropertyMetadata(null, OnPropertyChanged_MultiSelectedBrush));

        public Brush MultiSelectedBrush
        {
            get { return (Brush)GetValue(MultiSelectedBrushProperty); }
            set { SetValue(MultiSelectedBrushProperty, value); }
        }
        private static void OnPropertyChanged_MultiSelectedBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoSfcView) { (d as DemoSfcView).OnMultiSelectedBrushChanged(e); } }
        protected virtual void OnMultiSelectedBrushChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// Border brush for items in a multiple selection, paired with MultiSelectedBrush.
        /// </summary>
        public static readonly DependencyProperty MultiSelectedLineBrushProperty =
            DependencyProperty.Register(nameof(MultiSelectedLineBrush), typeof(Brush), typeof(DemoSfcView),
                new PropertyMetadata(null, OnPropertyChanged_MultiSelectedLineBrush));

        public Brush MultiSelectedLineBrush
        {
            get { return (Brush)GetValue(MultiSelectedLineBrushProperty); }
            set { SetValue(MultiSelectedLineBrushProperty, value); }
        }
        private static void OnPropertyChanged_MultiSelectedLineBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoSfcView) { (d as DemoSfcView).OnMultiSelectedLineBrushChanged(e); } }
        protected virtual void OnMultiSelectedLineBrushChanged(DependencyPropertyChangedEventArgs e) { }

        public static readonly DependencyProperty MultiSelectedUnitFontProperty =
            DependencyProperty.Register(nameof(MultiSelectedUnitFont), typeof(FontUnit), typeof(DemoSfcView),
                new PropertyMetadata(null, OnPropertyChanged_MultiSelectedUnitFont));

        public FontUnit MultiSelectedUnitFont
        {
            get { return (FontUnit)GetValue(MultiSelectedUnitFontProperty); }
            set { SetValue(MultiSelectedUnitFontProperty, value); }
        }
        /// <summary>
        /// Forwards to OnMultiSelectedFontUnitChanged, whose name orders the words differently from
        /// the property, so an override must use that name.
        /// </summary>
        private static void OnPropertyChanged_MultiSelectedUnitFont(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoSfcView) { (d as DemoSfcView).OnMultiSelectedFontUnitChanged(e); } }
        protected virtual void OnMultiSelectedFontUnitChanged(DependencyPropertyChangedEventArgs e) { }
        #endregion

        public DemoSfcView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies every setting from cfg into this control's properties, then sizes the units;
        /// fonts and colors go first because the size step reads UnitFont.
        /// </summary>
        public void Update(IAppConfig cfg)
        {
            UnitFont = cfg.GetFont(Enum_FontUsage.SfcUnit);
            CommentFont = cfg.GetFont(Enum_FontUsage.SfcUnit);
            // The null-conditional access means a color missing from the configuration sets the
            // brush to null instead of throwing; the font lookups have no such guard.
            Background = cfg.GetColor(Enum_ColorUsage.SfcView, Enum_ColorStatus.Background)?.Brush;
            TitleBrush = cfg.GetColor(Enum_ColorUsage.LadView_Title, Enum_ColorStatus.Background)?.Brush;
            LineBrush = cfg.GetColor(Enum_ColorUsage.SfcView, Enum_ColorStatus.Border)?.Brush;
            MultiSelectedBrush = cfg.GetColor(Enum_ColorUsage.SfcView_MultiSelected, Enum_ColorStatus.Background)?.Brush;
            MultiSelectedLineBrush = cfg.GetColor(Enum_ColorUsage.SfcView_MultiSelected, Enum_ColorStatus.Border)?.Brush;
            // The only font here fetched with an explicit status, Enum_FontStatus.Selected.
            MultiSelectedUnitFont = cfg.GetFont(Enum_FontUsage.SfcUnit, Enum_FontStatus.Selected);

            // Pads the font size by 4 and enforces a floor of 32: font size 12 gives max(32, 16) =
            // 32, font size 40 gives 44.
            UnitHeight = Math.Max(32, UnitFont.FontSize + 4);
            // Keeps width at 80/32 = 2.5 times the height: height 32 gives width 80, height 44
            // gives 110.
            UnitWidth = UnitHeight * 80 / 32;
        }
    }
}
