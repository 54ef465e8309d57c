/*
 * Holds the style of a function block diagram preview as dependency properties: unit size, title,
 * unit and comment fonts, and title, line and multi-selection brushes. Update(cfg) reads each
 * value from an IAppConfig and derives the unit height and width from the unit font size. Each
 * property has a static change callback that forwards to a protected virtual hook, and all hooks
 * here are empty, so a change does nothing beyond storing the value unless a subclass overrides
 * the hook.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common.Configs;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;

namespace Draverio.Dialogs.Configs.Demos
{
    /// <summary>
    /// DemoFbdView.xaml 的交互逻辑
    /// </summary>
    public partial class DemoFbdView : UserControl
    {
        public DemoFbdView()
        {
            this.InitializeComponent();
            return;
        }

        #region DependencyProperty

        /// <summary>
        /// Width of one diagram unit, 100.0 until Update(cfg) derives it from UnitHeight.
        /// </summary>
        public static readonly DependencyProperty UnitWidthProperty = DependencyProperty.Register("UnitWidth", typeof(double), typeof(DemoFbdView), new PropertyMetadata(100.0, OnPropertyChanged_UnitWidth));
        public double UnitWidth
        {
            // Values live in the dependency property store, so bindings, styles and animations can
            // supply them, not only this setter.
            get { return (double)this.GetValue(UnitWidthProperty); }
            set { this.SetValue(UnitWidthProperty, value); }
        }
        /// <summary>
        /// Shared pattern for every callback in this class: the sender is checked to be a
        /// DemoFbdView before its hook is called, so other types are ignored.
        /// </summary>
        private static void OnPropertyChanged_UnitWidth(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoFbdView) ((DemoFbdView)d).OnUnitWidthChanged(e); return; }
        /// <summary>
        /// Empty hook; override it to react to a new UnitWidth, with e.OldValue and e.NewValue
        /// giving both values.
        /// </summary>
        protected virtual void OnUnitWidthChanged(DependencyPropertyChangedEventArgs e)
        { return; }

        /// <summary>
        /// Height of one unit, 20.0 by default and reset by Update(cfg) to the unit font size plus
        /// 4.
        /// </summary>
        public static readonly DependencyProperty UnitHeightProperty = DependencyProperty.Register("UnitHeight", typeof(double), typeof(DemoFbdView), new PropertyMetadata(20.0, OnPropertyChanged_UnitHeight));
        public double UnitHeight
        {
            get { return (double)this.GetValue(UnitHeightProperty); }
            set { this.SetValue(UnitHeightProperty, value); }
        }
        private static void OnPropertyChanged_UnitHeight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoFbdView) ((DemoFbdView)d).OnUnitHeightChanged(e); return; }
        /// <summary>
        /// Empty like every hook in this class; UnitHeight is set before UnitWidth in Update(cfg),
        /// so an override of both hooks sees the height change first.
        /// </summary>
        protected virtual void OnUnitHeightChanged(DependencyPropertyChangedEventArgs e)
        { return; }

        /// <summary>
        /// Font for the diagram title; null until Update(cfg) assigns the font registered for the
        /// LadTitle usage.
        /// </summary>
        public static readonly DependencyProperty TitleFontProperty = DependencyProperty.Register("TitleFont", typeof(FontUnit), typeof(DemoFbdView), new PropertyMetadata(null, OnPropertyChanged_TitleFont));
        public FontUnit TitleFont
        {
            get { return (FontUnit)this.GetValue(TitleFontProperty); }
            set { this.SetValue(TitleFontProperty, value); }
        }
        private static void OnPropertyChanged_TitleFont(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoFbdView) ((DemoFbdView)d).OnTitleFontChanged(e); return; }
        protected virtual void OnTitleFontChanged(DependencyPropertyChangedEventArgs e)
        { return; }

        /// <summary>
        /// Font for unit text; Update(cfg) reads its FontSize to size units, so it must be non-null
        /// at that point.
        /// </summary>
        public static readonly DependencyProperty UnitFontProperty = DependencyProperty.Register("UnitFont", typeof(FontUnit), typeof(DemoFbdView), new PropertyMetadata(null, OnPropertyChanged_UnitFont));
        public FontUnit UnitFont
        {
            get { return (FontUnit)this.GetValue(UnitFontProperty); }
            set { this.SetValue(UnitFontProperty, value); }
        }
        private static void OnPropertyChanged_UnitFont(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoFbdView) ((DemoFbdView)d).OnUnitFontChanged(e); return; }
        protected virtual void OnUnitFontChanged(DependencyPropertyChangedEventArgs e)
        { return; }

        /// <summary>
        /// Font for comment text, taken from the FbdComment usage; default null.
        /// </summary>
        public static readonly DependencyProperty CommentFontProperty = DependencyProperty.Register("CommentFont", typeof(FontUnit), typeof(DemoFbdView), new PropertyMetadata(null, OnPropertyChanged_CommentFont));
        public FontUnit CommentFont
        {
            get { return (FontUnit)this.GetValue(CommentFontProperty); }
            set { this.SetValue(CommentFontProperty, value); }
        }
        private static void OnPropertyChanged_CommentFont(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoFbdView) ((DemoFbdView)d).OnCommentFontChanged(e); return; }
        protected virtual void OnCommentFontChanged(DependencyPropertyChangedEventArgs e)
        { return; }

        /// <summary>
        /// Brush for the title area, from the LadView_Title background color.
        /// </summary>
        public static readonly DependencyProperty TitleBrushProperty = DependencyProperty.Register("TitleBrush", typeof(Brush), typeof(DemoFbdView), new PropertyMetadata(null, OnPropertyChanged_TitleBrush));
        public Brush TitleBrush
        {
            get { return (Brush)this.GetValue(TitleBrushProperty); }
            set { this.SetValue(TitleBrushProperty, value); }
        }
        private static void OnPropertyChanged_TitleBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoFbdView) ((DemoFbdView)d).OnTitleBrushChanged(e); return; }
        protected virtual void OnTitleBrushChanged(DependencyPropertyChangedEventArgs e)
        { return; }

        /// <summary>
        /// Brush for diagram lines, from the LadView foreground color; the LadView background goes
        /// to the control's own Background.
        /// </summary>
        public static readonly DependencyProperty LineBrushProperty = DependencyProperty.Register("LineBrush", typeof(Brush), typeof(DemoFbdView), new PropertyMetadata(null, OnPropertyChanged_LineBrush));
        public Brush LineBrush
        {
            get { return (Brush)this.GetValue(LineBrushProperty); }
            set { this.SetValue(LineBrushProperty, value); }
        }
        private static void OnPropertyChanged_LineBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoFbdView) ((DemoFbdView)d).OnLineBrushChanged(e); return; }
        protected virtual void OnLineBrushChanged(DependencyPropertyChangedEventArgs e)
        { return; }

        /// <summary>
        /// Fill used for multi-selected units, from the LadView_MultiSelected background color.
        /// </summary>
        public static readonly DependencyProperty MultiSelectedBrushProperty = DependencyProperty.Register("MultiSelectedBrush", typeof(Brush), typeof(DemoFbdView), new PropertyMetadata(null, OnPropertyChanged_MultiSelectedBrush));
        public Brush MultiSelectedBrush
        {
            get { return (Brush)this.GetValue(MultiSelectedBrushProperty); }
            set { this.SetValue(MultiSelectedBrushProperty, value); }
        }
        private static void OnPropertyChanged_MultiSelectedBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoFbdView) ((DemoFbdView)d).OnMultiSelectedBrushChanged(e); return; }
        protected virtual void OnMultiSelectedBrushChanged(DependencyPropertyChangedEventArgs e)
        { return; }

        /// <summary>
        /// Line brush for multi-selected units, from the LadView_MultiSelected foreground color.
        /// </summary>
        public static readonly DependencyProperty MultiSelectedLineBrushProperty = DependencyProperty.Register("MultiSelectedLineBrush", typeof(Brush), typeof(DemoFbdView), new PropertyMetadata(null, OnPropertyChanged_MultiSelectedLineBrush));
        public Brush MultiSelectedLineBrush
        {
            get { return (Brush)this.GetValue(MultiSelectedLineBrushProperty); }
            set { this.SetValue(MultiSelectedLineBrushProperty, value); }
        }
        private static void OnPropertyChanged_MultiSelectedLineBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoFbdView) ((DemoFbdView)d).OnMultiSelectedLineBrushChanged(e); return; }
        protected virtual void OnMultiSelectedLineBrushChanged(DependencyPropertyChangedEventArgs e)
        { return; }

        /// <summary>
        /// Unit font in the selected state; its callback forwards to
        /// OnMultiSelectedFontUnitChanged.
        /// </summary>
        public static readonly DependencyProperty MultiSelectedUnitFontProperty = DependencyProperty.Register("MultiSelectedUnitFont", typeof(FontUnit), typeof(DemoFbdView), new PropertyMetadata(null, OnPropertyChanged_MultiSelectedUnitFont));
        public FontUnit MultiSelectedUnitFont
        {
            get { return (FontUnit)this.GetValue(MultiSelectedUnitFontProperty); }
            set { this.SetValue(MultiSelectedUnitFontProperty, value); }
        }
        private static void OnPropertyChanged_MultiSelectedUnitFont(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is DemoFbdView) ((DemoFbdView)d).OnMultiSelectedFontUnitChanged(e); return; }
        /// <summary>
        /// Empty hook for MultiSelectedUnitFont; overriding it is the way to react to
        /// selected-state font changes.
        /// </summary>
        protected virtual void OnMultiSelectedFontUnitChanged(DependencyPropertyChangedEventArgs e)
        { return; }

        #endregion

        #region Function

        /// <summary>
        /// Assigns every style property from cfg; a color lookup that returns null yields a null
        /// brush through ?., while fonts are stored as returned. Each assignment raises its change
        /// callback when the value differs.
        /// </summary>
        public void Update(IAppConfig cfg)
        {
            this.TitleFont = cfg.GetFont(Enum_FontUsage.LadTitle);
            this.UnitFont = cfg.GetFont(Enum_FontUsage.FbdUnit);
            this.CommentFont = cfg.GetFont(Enum_FontUsage.FbdComment);
            this.Background = cfg.GetColor(Enum_ColorUsage.LadView, Enum_ColorStatus.Background)?.Brush;
            this.TitleBrush = cfg.GetColor(Enum_ColorUsage.LadView_Title, Enum_ColorStatus.Background)?.Brush;
            this.LineBrush = cfg.GetColor(Enum_ColorUsage.LadView, Enum_ColorStatus.Foreground)?.Brush;
            this.MultiSelectedBrush = cfg.GetColor(Enum_ColorUsage.LadView_MultiSelected, Enum_ColorStatus.Background)?.Brush;
            this.MultiSelectedLineBrush = cfg.GetColor(Enum_ColorUsage.LadView_MultiSelected, Enum_ColorStatus.Foreground)?.Brush;
            this.MultiSelectedUnitFont = cfg.GetFont(Enum_FontUsage.FbdUnit, Enum_FontStatus.Selected);
            // Needs a non-null FbdUnit font, or this throws NullReferenceException. Example: font
            // size 12 gives UnitHeight 16 and UnitWidth 16 / 0.18 ≈ 88.9, so width stays about
            // 5.56 times height.
            this.UnitHeight = this.UnitFont.FontSize + 4;
            this.UnitWidth = (this.UnitHeight) / 0.18;
            return;
        }

        #endregion
    }
}
