/*
 * Lets a settings dialog preview the look of the Lad view by holding, as dependency properties,
 * the fonts, brushes, cell size and dash outline used by its XAML markup. Update fills every
 * property from an IAppConfig in one pass. Each property's static change callback forwards to an
 * empty protected virtual hook, so a subclass can react to a change by overriding that hook. Order
 * inside Update matters: UnitHeight is derived from UnitFont, UnitWidth from UnitHeight, and
 * DashGeometry from both. Those lines must therefore stay after the font assignment.
 */
using Draverio.Common.Configs;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Dialogs.Configs.Demos
{
    /// <summary>
    /// DemoLadView.xaml 的交互逻辑
    /// </summary>
    public partial class DemoLadView : UserControl
    {
        public DemoLadView()
        {
            // Loads the XAML part of the control; until it runs, the named elements of the markup
            // do not exist.
            InitializeComponent();
        }

        #region Dependency Properties
        /// <summary>
        /// Width of one cell, in device-independent units. It is 100 until Update replaces it with
        /// UnitHeight / 0.18.
        /// </summary>
        public static readonly DependencyProperty UnitWidthProperty = DependencyProperty.Register("UnitWidth", typeof(double), typeof(DemoLadView),
            new PropertyMetadata(100.0, OnPropertyChanged_UnitWidth));
        public double UnitWidth
        {
            get { return (double)this.GetValue(UnitWidthProperty); }
            set { this.SetValue(UnitWidthProperty, value); }
        }
        /// <summary>
        /// Property callbacks are static, so the changed object is type-checked, cast and handed to
        /// its instance hook. Any other DependencyObject is ignored. Every callback below follows
        /// the same pattern.
        /// </summary>
        private static void OnPropertyChanged_UnitWidth(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoLadView)
                ((DemoLadView)d).OnUnitWidthChanged(e);
        }
        /// <summary>
        /// Empty here; it runs after the new value is stored, so an override can read the property
        /// directly or use e.OldValue and e.NewValue.
        /// </summary>
        protected virtual void OnUnitWidthChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Height of one cell. It is 20 until Update sets it to the unit font size plus 4.
        /// </summary>
        public static readonly DependencyProperty UnitHeightProperty = DependencyProperty.Register("UnitHeight", typeof(double), typeof(DemoLadView),
            new PropertyMetadata(20.0, OnPropertyChanged_UnitHeight));
        public double UnitHeight
        {
            get { return (double)this.GetValue(UnitHeightProperty); }
            set { this.SetValue(UnitHeightProperty, value); }
        }
        private static void OnPropertyChanged_UnitHeight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoLadView)
                ((DemoLadView)d).OnUnitHeightChanged(e);
        }
        protected virtual void OnUnitHeightChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The three font properties default to null and stay null until Update assigns fonts from
        /// the configuration.
        /// </summary>
        public static readonly DependencyProperty TitleFontProperty = DependencyProperty.Register("TitleFont", typeof(FontUnit), typeof(DemoLadView),
            new PropertyMetadata(null, OnPropertyChanged_TitleFont));
        public FontUnit TitleFont
        {
            get { return (FontUnit)this.GetValue(TitleFontProperty); }
            set { this.SetValue(TitleFontProperty, value); }
        }
        private static void OnPropertyChanged_TitleFont(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoLadView)
                ((DemoLadView)d).OnTitleFontChanged(e);
        }
        protected virtual void OnTitleFontChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty UnitFontProperty = DependencyProperty.Register("UnitFont", typeof(FontUnit), typeof(DemoLadView),
            new PropertyMetadata(null, OnPropertyChanged_UnitFont));
        public FontUnit UnitFont
        {
            get { return (FontUnit)this.GetValue(UnitFontProperty); }
            set { this.SetValue(UnitFontProperty, value); }
        }
        private static void OnPropertyChanged_UnitFont(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoLadView)
                ((DemoLadView)d).OnUnitFontChanged(e);
        }
        protected virtual void OnUnitFontChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty CommentFontProperty = DependencyProperty.Register("CommentFont", typeof(FontUnit), typeof(DemoLadView),
            new PropertyMetadata(null, OnPropertyChanged_CommentFont));
        public FontUnit CommentFont
        {
            get { return (FontUnit)this.GetValue(CommentFontProperty); }
            set { this.SetValue(CommentFontProperty, value); }
        }
        private static void OnPropertyChanged_CommentFont(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoLadView)
                ((DemoLadView)d).OnCommentFontChanged(e);
        }
        protected virtual void OnCommentFontChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The brush properties default to null, which leaves whatever uses them unpainted until
        /// Update runs.
        /// </summary>
        public static readonly DependencyProperty TitleBrushProperty = DependencyProperty.Register("TitleBrush", typeof(Brush), typeof(DemoLadView),
            new PropertyMetadata(null, OnPropertyChanged_TitleBrush));
        public Brush TitleBrush
        {
            get { return (Brush)this.GetValue(TitleBrushProperty); }
            set { this.SetValue(TitleBrushProperty, value); }
        }
        private static void OnPropertyChanged_TitleBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoLadView)
                ((DemoLadView)d).OnTitleBrushChanged(e);
        }
        protected virtual void OnTitleBrushChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty LineBrushProperty = DependencyProperty.Register("LineBrush", typeof(Brush), typeof(DemoLadView),
            new PropertyMetadata(null, OnPropertyChanged_LineBrush));
        public Brush LineBrush
        {
            get { return (Brush)this.GetValue(LineBrushProperty); }
            set { this.SetValue(LineBrushProperty, value); }
        }
        private static void OnPropertyChanged_LineBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoLadView)
                ((DemoLadView)d).OnLineBrushChanged(e);
        }
        protected virtual void OnLineBrushChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty MultiSelectedBrushProperty = DependencyProperty.Register("MultiSelectedBrush", typeof(Brush), typeof(DemoLadView),
            new PropertyMetadata(null, OnPropertyChanged_MultiSelectedBrush));
        public Brush MultiSelectedBrush
        {
            get { return (Brush)this.GetValue(MultiSelectedBrushProperty); }
            set { this.SetValue(MultiSelectedBrushProperty, value); }
        }
        private static void OnPropertyChanged_MultiSelectedBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoLadView)
                ((DemoLadView)d).OnMultiSelectedBrushChanged(e);
        }
        protected virtual void OnMultiSelectedBrushChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty MultiSelectedLineBrushProperty = DependencyProperty.Register("MultiSelectedLineBrush", typeof(Brush), typeof(DemoLadView),
            new PropertyMetadata(null, OnPropertyChanged_MultiSelectedLineBrush));
        public Brush MultiSelectedLineBrush
        {
            get { return (Brush)this.GetValue(MultiSelectedLineBrushProperty); }
            set { this.SetValue(MultiSelectedLineBrushProperty, value); }
        }
        private static void OnPropertyChanged_MultiSelectedLineBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoLadView)
                ((DemoLadView)d).OnMultiSelectedLineBrushChanged(e);
        }
        protected virtual void OnMultiSelectedLineBrushChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The callback of this property forwards to OnMultiSelectedFontUnitChanged; the hook name
        /// has its words in a different order from the property name, so an override must use that
        /// name.
        /// </summary>
        public static readonly DependencyProperty MultiSelectedUnitFontProperty = DependencyProperty.Register("MultiSelectedUnitFont", typeof(FontUnit), typeof(DemoLadView),
            new PropertyMetadata(null, OnPropertyChanged_MultiSelectedUnitFont));
        public FontUnit MultiSelectedUnitFont
        {
            get { return (FontUnit)this.GetValue(MultiSelectedUnitFontProperty); }
            set { this.SetValue(MultiSelectedUnitFontProperty, value); }
        }
        private static void OnPropertyChanged_MultiSelectedUnitFont(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoLadView)
                ((DemoLadView)d).OnMultiSelectedFontUnitChanged(e);
        }
        protected virtual void OnMultiSelectedFontUnitChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty DashBrushProperty = DependencyProperty.Register("DashBrush", typeof(Brush), typeof(DemoLadView),
            new PropertyMetadata(null, OnPropertyChanged_DashBrush));
        public Brush DashBrush
        {
            get { return (Brush)this.GetValue(DashBrushProperty); }
            set { this.SetValue(DashBrushProperty, value); }
        }
        private static void OnPropertyChanged_DashBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoLadView)
                ((DemoLadView)d).OnDashBrushChanged(e);
        }
        protected virtual void OnDashBrushChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Built only inside Update from the cell size at that moment. Setting UnitWidth or
        /// UnitHeight later does not rebuild it, because their hooks are empty.
        /// </summary>
        public static readonly DependencyProperty DashGeometryProperty = DependencyProperty.Register("DashGeometry", typeof(Geometry), typeof(DemoLadView),
            new PropertyMetadata(null, OnPropertyChanged_DashGeometry));
        public Geometry DashGeometry
        {
            get { return (Geometry)this.GetValue(DashGeometryProperty); }
            set { this.SetValue(DashGeometryProperty, value); }
        }
        private static void OnPropertyChanged_DashGeometry(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoLadView)
                ((DemoLadView)d).OnDashGeometryChanged(e);
        }
        protected virtual void OnDashGeometryChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Each color lookup uses ?. so a missing color entry leaves that brush null instead of
        /// throwing; fonts are stored exactly as GetFont returns them.
        /// </summary>
        public void Update(IAppConfig cfg)
        {
            this.TitleFont = cfg.GetFont(Enum_FontUsage.LadTitle);
            this.UnitFont = cfg.GetFont(Enum_FontUsage.LadUnit);
            this.CommentFont = cfg.GetFont(Enum_FontUsage.LadComment);
            // Background is the inherited Control property, not one declared in this class.
            this.Background = cfg.GetColor(Enum_ColorUsage.LadView, Enum_ColorStatus.Background)?.Brush;
            this.TitleBrush = cfg.GetColor(Enum_ColorUsage.LadView_Title, Enum_ColorStatus.Background)?.Brush;
            // Lines use the Foreground entry of the same LadView usage whose Background entry
            // fills the control.
            this.LineBrush = cfg.GetColor(Enum_ColorUsage.LadView, Enum_ColorStatus.Foreground)?.Brush;
            this.MultiSelectedBrush = cfg.GetColor(Enum_ColorUsage.LadView_MultiSelected, Enum_ColorStatus.Background)?.Brush;
            this.MultiSelectedLineBrush = cfg.GetColor(Enum_ColorUsage.LadView_MultiSelected, Enum_ColorStatus.Foreground)?.Brush;
            // Same LadUnit usage as UnitFont, but the Selected variant.
            this.MultiSelectedUnitFont = cfg.GetFont(Enum_FontUsage.LadUnit, Enum_FontStatus.Selected);
            // UnitFont is read back right after it is set, so GetFont must return a font here.
            // Example: a 12-point unit font gives a height of 16.
            this.UnitHeight = UnitFont.FontSize + 4;
            // Fixes the cell ratio at about 5.56 : 1. With a height of 16 the width becomes 16 /
            // 0.18 ≈ 88.9.
            this.UnitWidth = UnitHeight / 0.18;
            this.DashBrush = cfg.GetColor(Enum_ColorUsage.LadView_Excel_Dash, Enum_ColorStatus.Default)?.Brush;
            // Must stay last, because GetDashGeometry reads the UnitWidth and UnitHeight just
            // computed.
            this.DashGeometry = GetDashGeometry();
        }

        /// <summary>
        /// Draws five separate straight lines on a grid of cells of UnitWidth W by UnitHeight H.
        /// Three are vertical, at x = W, 2W and 4W, each from y = 0 to 4H. Two are horizontal, at y
        /// = 3H and 4H, each from x = 0 to 4W. There is no vertical line at x = 0 or 3W. With H =
        /// 16 and W ≈ 88.9, the verticals fall at 88.9, 177.8 and 355.6 and reach down to 64. The
        /// horizontals lie at 48 and 64 and span 355.6.
        /// </summary>
        private Geometry GetDashGeometry()
        {
            PathGeometry ret = new PathGeometry();
            // Each line gets its own PathFigure, so the lines stay unconnected. The true argument
            // of LineSegment makes the segment stroked.
            PathFigure f = new PathFigure();
            f.StartPoint = new Point(UnitWidth, 0);
            f.Segments.Add(new LineSegment(new Point(UnitWidth, UnitHeight * 4), true));
            ret.Figures.Add(f);

            f = new PathFigure();
            f.StartPoint = new Point(UnitWidth * 2, 0);
            f.Segments.Add(new LineSegment(new Point(UnitWidth * 2, UnitHeight * 4), true));
            ret.Figures.Add(f);

            f = new PathFigure();
            f.StartPoint = new Point(UnitWidth * 4, 0);
            f.Segments.Add(new LineSegment(new Point(UnitWidth * 4, UnitHeight * 4), true));
            ret.Figures.Add(f);

            f = new PathFigure();
            f.StartPoint = new Point(0, UnitHeight * 3);
            f.Segments.Add(new LineSegment(new Point(UnitWidth * 4, UnitHeight * 3), true));
            ret.Figures.Add(f);

            f = new PathFigure();
            f.StartPoint = new Point(0, UnitHeight * 4);
            f.Segments.Add(new LineSegment(new Point(UnitWidth * 4, UnitHeight * 4), true));
            ret.Figures.Add(f);

            return ret;
        }
    }
}
