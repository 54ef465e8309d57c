/*
 * Holds, as dependency properties on one object, the brushes and font settings that ladder ruler
 * visuals bind to. Each property starts from a static default taken from LadRulerItem or
 * LadRulerH, or from a literal, and keeps it until ApplyConfig copies values from the application
 * tables App.FS and App.RS. Bound controls observe these dependency properties, so a later
 * ApplyConfig call changes what they show without touching their bindings. The per-property change
 * callbacks are empty, so this class does not react to changes itself.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using BrushGradient = System.Windows.Media.LinearGradientBrush;

namespace Draverio.View.Programs.Ladders.Rulers
{
    /// <summary>
    /// 画刷样式配置，用于外部变量绑定，切换界面，而不用重新绑定控件属性
    /// </summary>
    public class LadRulerVisualStyle : DependencyObject
    {
        #region Background

        /// <summary>
        /// A PropertyMetadata default is evaluated once at registration, and that same object is
        /// the default for every instance. LadRulerItem.Background_Default is therefore read when
        /// this type's static fields are initialized.
        /// </summary>
        public static readonly DependencyProperty BackgroundDefaultProperty = DependencyProperty.Register("BackgroundDefault", typeof(Brush), typeof(LadRulerVisualStyle), new PropertyMetadata(LadRulerItem.Background_Default, OnPropertyChanged_BackgroundDefault));
        public Brush BackgroundDefault { get => (Brush)GetValue(BackgroundDefaultProperty); set => SetValue(BackgroundDefaultProperty, value); }
        /// <summary>
        /// This callback is empty, so changes reach consumers only through bindings and other
        /// dependency property listeners. The same holds for every callback in this class.
        /// </summary>
        static void OnPropertyChanged_BackgroundDefault(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The hover and pressed backgrounds start from the matching LadRulerItem statics.
        /// </summary>
        public static readonly DependencyProperty BackgroundMouseOverProperty = DependencyProperty.Register("BackgroundMouseOver", typeof(Brush), typeof(LadRulerVisualStyle), new PropertyMetadata(LadRulerItem.Background_MouseOver, OnPropertyChanged_BackgroundMouseOver));
        public Brush BackgroundMouseOver { get => (Brush)GetValue(BackgroundMouseOverProperty); set => SetValue(BackgroundMouseOverProperty, value); }
        static void OnPropertyChanged_BackgroundMouseOver(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty BackgroundMouseDownProperty = DependencyProperty.Register("BackgroundMouseDown", typeof(Brush), typeof(LadRulerVisualStyle), new PropertyMetadata(LadRulerItem.Background_MouseDown, OnPropertyChanged_BackgroundMouseDown));
        public Brush BackgroundMouseDown { get => (Brush)GetValue(BackgroundMouseDownProperty); set => SetValue(BackgroundMouseDownProperty, value); }
        static void OnPropertyChanged_BackgroundMouseDown(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region Foreground

        /// <summary>
        /// ApplyConfig sets ForegroundDefault only when the Default font entry exists. It sets the
        /// hover and pressed foregrounds even when their entries are missing, and then they become
        /// null.
        /// </summary>
        public static readonly DependencyProperty ForegroundDefaultProperty = DependencyProperty.Register("ForegroundDefault", typeof(Brush), typeof(LadRulerVisualStyle), new PropertyMetadata(LadRulerItem.Foreground_Default, OnPropertyChanged_ForegroundDefault));
        public Brush ForegroundDefault { get => (Brush)GetValue(ForegroundDefaultProperty); set => SetValue(ForegroundDefaultProperty, value); }
        static void OnPropertyChanged_ForegroundDefault(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty ForegroundMouseOverProperty = DependencyProperty.Register("ForegroundMouseOver", typeof(Brush), typeof(LadRulerVisualStyle), new PropertyMetadata(LadRulerItem.Foreground_MouseOver, OnPropertyChanged_ForegroundMouseOver));
        public Brush ForegroundMouseOver { get => (Brush)GetValue(ForegroundMouseOverProperty); set => SetValue(ForegroundMouseOverProperty, value); }
        static void OnPropertyChanged_ForegroundMouseOver(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty ForegroundMouseDownProperty = DependencyProperty.Register("ForegroundMouseDown", typeof(Brush), typeof(LadRulerVisualStyle), new PropertyMetadata(LadRulerItem.Foreground_MouseDown, OnPropertyChanged_ForegroundMouseDown));
        public Brush ForegroundMouseDown { get => (Brush)GetValue(ForegroundMouseDownProperty); set => SetValue(ForegroundMouseDownProperty, value); }
        static void OnPropertyChanged_ForegroundMouseDown(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region Expand

        /// <summary>
        /// The expand button's normal and hover backgrounds start from LadRulerItem's Expand
        /// statics.
        /// </summary>
        public static readonly DependencyProperty BackgroundExpandDefaultProperty = DependencyProperty.Register("BackgroundExpandDefault", typeof(Brush), typeof(LadRulerVisualStyle), new PropertyMetadata(LadRulerItem.Background_Expand_Default, OnPropertyChanged_BackgroundExpandDefault));
        public Brush BackgroundExpandDefault { get => (Brush)GetValue(BackgroundExpandDefaultProperty); set => SetValue(BackgroundExpandDefaultProperty, value); }
        static void OnPropertyChanged_BackgroundExpandDefault(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty BackgroundExpandMouseOverProperty = DependencyProperty.Register("BackgroundExpandMouseOver", typeof(Brush), typeof(LadRulerVisualStyle), new PropertyMetadata(LadRulerItem.Background_Expand_MouseOver, OnPropertyChanged_BackgroundExpandMouseOver));
        public Brush BackgroundExpandMouseOver { get => (Brush)GetValue(BackgroundExpandMouseOverProperty); set => SetValue(BackgroundExpandMouseOverProperty, value); }
        static void OnPropertyChanged_BackgroundExpandMouseOver(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region Struct

        /// <summary>
        /// StructBrushDefault and BorderBrushDefault both start from
        /// LadRulerItem.StructBrush_Default, so they show the same brush until ApplyConfig assigns
        /// them separately.
        /// </summary>
        public static readonly DependencyProperty StructBrushDefaultProperty = DependencyProperty.Register("StructBrushDefault", typeof(Brush), typeof(LadRulerVisualStyle), new PropertyMetadata(LadRulerItem.StructBrush_Default, OnPropertyChanged_StructBrushDefault));
        public Brush StructBrushDefault { get => (Brush)GetValue(StructBrushDefaultProperty); set => SetValue(StructBrushDefaultProperty, value); }
        static void OnPropertyChanged_StructBrushDefault(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty BorderBrushDefaultProperty = DependencyProperty.Register("BorderBrushDefault", typeof(Brush), typeof(LadRulerVisualStyle), new PropertyMetadata(LadRulerItem.StructBrush_Default, OnPropertyChanged_BorderBrushDefault));
        public Brush BorderBrushDefault { get => (Brush)GetValue(BorderBrushDefaultProperty); set => SetValue(BorderBrushDefaultProperty, value); }
        static void OnPropertyChanged_BorderBrushDefault(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// This default is taken from LadRulerH, not from LadRulerItem.
        /// </summary>
        public static readonly DependencyProperty DashBrushDefaultProperty = DependencyProperty.Register("DashBrushDefault", typeof(Brush), typeof(LadRulerVisualStyle), new PropertyMetadata(LadRulerH.Brush_Dash, OnPropertyChanged_DashBrushDefault));
        public Brush DashBrushDefault { get => (Brush)GetValue(DashBrushDefaultProperty); set => SetValue(DashBrushDefaultProperty, value); }
        static void OnPropertyChanged_DashBrushDefault(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region Font
        /// <summary>
        /// The literal must be a double. A default whose type differs from the registered property
        /// type, such as the int 12, makes Register throw.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register("FontSize", typeof(double), typeof(LadRulerVisualStyle), new PropertyMetadata(12.0, OnPropertyChanged_FontSize));
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        static void OnPropertyChanged_FontSize(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// This FontFamily object is created once at registration and is shared as the default by
        /// every instance.
        /// </summary>
        public static readonly DependencyProperty FontFamilyProperty = DependencyProperty.Register("FontFamily", typeof(FontFamily), typeof(LadRulerVisualStyle), new PropertyMetadata(new FontFamily("微软雅黑"), OnPropertyChanged_FontFamily));
        public FontFamily FontFamily { get => (FontFamily)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        static void OnPropertyChanged_FontFamily(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// FontStyle, FontWeight and FontStretch all start at Normal. ApplyConfig overwrites them
        /// together with the size and family, and only when the Default font entry exists.
        /// </summary>
        public static readonly DependencyProperty FontStyleProperty = DependencyProperty.Register("FontStyle", typeof(FontStyle), typeof(LadRulerVisualStyle), new PropertyMetadata(FontStyles.Normal, OnPropertyChanged_FontStyle));
        public FontStyle FontStyle { get => (FontStyle)GetValue(FontStyleProperty); set => SetValue(FontStyleProperty, value); }
        static void OnPropertyChanged_FontStyle(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty FontWeightProperty = DependencyProperty.Register("FontWeight", typeof(FontWeight), typeof(LadRulerVisualStyle), new PropertyMetadata(FontWeights.Normal, OnPropertyChanged_FontWeight));
        public FontWeight FontWeight { get => (FontWeight)GetValue(FontWeightProperty); set => SetValue(FontWeightProperty, value); }
        static void OnPropertyChanged_FontWeight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty FontStretchProperty = DependencyProperty.Register("FontStretch", typeof(FontStretch), typeof(LadRulerVisualStyle), new PropertyMetadata(FontStretches.Normal, OnPropertyChanged_FontStretch));
        public FontStretch FontStretch { get => (FontStretch)GetValue(FontStretchProperty); set => SetValue(FontStretchProperty, value); }
        static void OnPropertyChanged_FontStretch(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Reads each font and color entry by usage and status and writes it into the matching
        /// property. Every call overwrites the values from the previous one. Since SetValue on a
        /// DependencyObject checks thread access, this must run on the thread that created the
        /// object.
        /// </summary>
        public void ApplyConfig()
        {
            // If this entry is missing, the five font properties and ForegroundDefault keep their
            // current values.
            var font = Draverio.Common.App.FS[Draverio.Common.UI.Fonts.Enum_FontUsage.LadRuler, Draverio.Common.UI.Fonts.Enum_FontStatus.Default];
            if (font != null)
            {
                FontSize = font.FontSize;
                FontFamily = font.Family;
                FontStyle = font.Style;
                FontWeight = font.Weight;
                FontStretch = font.Stretch;
                ForegroundDefault = font.Foreground;
            }
            // Unlike the block above, a missing entry here sets the property to null through the
            // null-conditional. SetValue stores null as the local value rather than returning to
            // the registered default, so the hover foreground becomes null instead of
            // LadRulerItem.Foreground_MouseOver.
            font = Draverio.Common.App.FS[Draverio.Common.UI.Fonts.Enum_FontUsage.LadRuler, Draverio.Common.UI.Fonts.Enum_FontStatus.MouseOver];
            ForegroundMouseOver = font?.Foreground;
            font = Draverio.Common.App.FS[Draverio.Common.UI.Fonts.Enum_FontUsage.LadRuler, Draverio.Common.UI.Fonts.Enum_FontStatus.MouseDown];
            ForegroundMouseDown = font?.Foreground;

            // The expand button takes its brushes from LadView_Ruler_Expand entries. The border and
            // the ruler's hover and pressed backgrounds take theirs from LadView_Ruler entries, and
            // the dash brush from LadView_Excel_Dash.
            var color = Draverio.Common.App.RS[Draverio.Common.UI.Colors.Enum_ColorUsage.LadView_Ruler_Expand, Draverio.Common.UI.Colors.Enum_ColorStatus.Normal];
            // The same null rule applies to each color entry below: a missing entry stores null,
            // not the registered default.
            BackgroundExpandDefault = color?.Brush;
            color = Draverio.Common.App.RS[Draverio.Common.UI.Colors.Enum_ColorUsage.LadView_Ruler_Expand, Draverio.Common.UI.Colors.Enum_ColorStatus.MouseOver];
            BackgroundExpandMouseOver = color?.Brush;
            color = Draverio.Common.App.RS[Draverio.Common.UI.Colors.Enum_ColorUsage.LadView_Ruler_Expand, Draverio.Common.UI.Colors.Enum_ColorStatus.Border];
            StructBrushDefault = color?.Brush;
            color = Draverio.Common.App.RS[Draverio.Common.UI.Colors.Enum_ColorUsage.LadView_Ruler, Draverio.Common.UI.Colors.Enum_ColorStatus.Border];
            BorderBrushDefault = color?.Brush;
            color = Draverio.Common.App.RS[Draverio.Common.UI.Colors.Enum_ColorUsage.LadView_Ruler, Draverio.Common.UI.Colors.Enum_ColorStatus.MouseOver];
            BackgroundMouseOver = color?.Brush;
            color = Draverio.Common.App.RS[Draverio.Common.UI.Colors.Enum_ColorUsage.LadView_Ruler, Draverio.Common.UI.Colors.Enum_ColorStatus.MouseDown];
            BackgroundMouseDown = color?.Brush;
            color = Draverio.Common.App.RS[Draverio.Common.UI.Colors.Enum_ColorUsage.LadView_Excel_Dash, Draverio.Common.UI.Colors.Enum_ColorStatus.Default];
            DashBrushDefault = color?.Brush;

            // The default background is built as a three-stop gradient from the Disable, Selected
            // and Used entries of LadView_Ruler.
            var colors = new List<SolidColorBrush>();
            var grads = new GradientStopCollection();
            // The as cast turns both a missing entry and any brush that is not a SolidColorBrush
            // into null. Only a solid brush supplies the single Color that a gradient stop needs.
            colors.Add(Draverio.Common.App.RS[Draverio.Common.UI.Colors.Enum_ColorUsage.LadView_Ruler, Draverio.Common.UI.Colors.Enum_ColorStatus.Disable]?.Brush as SolidColorBrush);
            colors.Add(Draverio.Common.App.RS[Draverio.Common.UI.Colors.Enum_ColorUsage.LadView_Ruler, Draverio.Common.UI.Colors.Enum_ColorStatus.Selected]?.Brush as SolidColorBrush);
            colors.Add(Draverio.Common.App.RS[Draverio.Common.UI.Colors.Enum_ColorUsage.LadView_Ruler, Draverio.Common.UI.Colors.Enum_ColorStatus.Used]?.Brush as SolidColorBrush);
            // If any of the three is null, BackgroundDefault is left unchanged, keeping either the
            // registered default or the gradient from an earlier call. The stop collection built
            // above then goes unused.
            if (colors[0] != null && colors[1] != null && colors[2] != null)
            {
                grads.Add(new GradientStop(colors[0].Color, 0));
                grads.Add(new GradientStop(colors[1].Color, 0.5));
                grads.Add(new GradientStop(colors[2].Color, 1));
                // The points are relative to the element's bounds, so the gradient runs top to
                // bottom. On a ruler 20 units tall, Disable sits at y 0, Selected at y 10 and Used at
                // y 20.
                BackgroundDefault = new BrushGradient(grads) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
            }
        }
    }
}
