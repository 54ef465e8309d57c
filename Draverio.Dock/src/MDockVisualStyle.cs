/*
 * Holds the appearance settings for dock adorners (background darkness, title brushes, font
 * settings and foreground brushes) as WPF dependency properties, so they can be set from XAML,
 * styles or bindings. Every property follows the same pattern: a static DependencyProperty field
 * registered with a default value and a static change callback, a CLR wrapper that goes through
 * GetValue and SetValue, and a protected virtual hook. The static callback casts the sender and
 * forwards to the hook. All hooks are empty here, so a derived style class reacts to a change by
 * overriding the matching hook.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Draverio.Dock
{
    /// <summary>
    /// 容器显示类型
    /// </summary>
    public class MDockVisualStyle : DependencyObject
    {
        /// <summary>
        /// DependencyProperty
        /// </summary>
        public static readonly DependencyProperty IsBackgroundDarkProperty = DependencyProperty.Register("IsBackgroundDark", typeof(bool), typeof(MDockVisualStyle), new PropertyMetadata(false, OnPropertyChanged_IsBackgroundDark));

        /// <summary>
        /// Wrapper only; it must stay a plain GetValue/SetValue pass-through, because XAML and
        /// bindings set the value through the DependencyProperty directly and skip this property.
        /// Defaults to false.
        /// </summary>
        public bool IsBackgroundDark
        {
            get
            {
                return (bool)GetValue(IsBackgroundDarkProperty);
            }
            set
            {
                SetValue(IsBackgroundDarkProperty, value);
            }
        }
        /// <summary>
        /// Static because PropertyMetadata only accepts a static delegate. WPF calls it only when
        /// the effective value really changes, so assigning the same value twice runs no hook. If d
        /// is not an MDockVisualStyle, the change is ignored.
        /// </summary>
        private static void OnPropertyChanged_IsBackgroundDark(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockVisualStyle)
            {
                ((MDockVisualStyle)d).OnIsBackgroundDarkChanged(e);
            }
        }

        /// <summary>
        /// Empty extension point; e.OldValue and e.NewValue carry the boxed bool values before and
        /// after the change.
        /// </summary>
        protected virtual void OnIsBackgroundDarkChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// DependencyProperty
        /// </summary>
        public static readonly DependencyProperty AdornatorTitleBrushProperty = DependencyProperty.Register("AdornatorTitleBrush", typeof(Brush), typeof(MDockVisualStyle), new PropertyMetadata(MDockAdor.TitleBrush_Default, OnPropertyChanged_AdornatorTitleBrush));

        /// <summary>
        /// Its default comes from MDockAdor.TitleBrush_Default, read once when this type's static
        /// fields are initialized. That one brush object is then the default for every instance
        /// that does not set its own.
        /// </summary>
        public Brush AdornatorTitleBrush
        {
            get
            {
                return (Brush)GetValue(AdornatorTitleBrushProperty);
            }
            set
            {
                SetValue(AdornatorTitleBrushProperty, value);
            }
        }
        private static void OnPropertyChanged_AdornatorTitleBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockVisualStyle)
            {
                ((MDockVisualStyle)d).OnAdornatorTitleBrushChanged(e);
            }
        }

        /// <summary>
        /// Override in a derived class to react to a new title brush; the base class does nothing.
        /// </summary>
        protected virtual void OnAdornatorTitleBrushChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// DependencyProperty
        /// </summary>
        public static readonly DependencyProperty AdornatorTitleActiveBrushProperty = DependencyProperty.Register("AdornatorTitleActiveBrush", typeof(Brush), typeof(MDockVisualStyle), new PropertyMetadata(MDockAdor.TitleActiveBrush_Default, OnPropertyChanged_AdornatorTitleActiveBrush));

        /// <summary>
        /// Registered separately from AdornatorTitleBrush, so the title can use a different brush
        /// in its active state. Its default comes from MDockAdor.TitleActiveBrush_Default.
        /// </summary>
        public Brush AdornatorTitleActiveBrush
        {
            get
            {
                return (Brush)GetValue(AdornatorTitleActiveBrushProperty);
            }
            set
            {
                SetValue(AdornatorTitleActiveBrushProperty, value);
            }
        }
        private static void OnPropertyChanged_AdornatorTitleActiveBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockVisualStyle)
            {
                ((MDockVisualStyle)d).OnAdornatorTitleActiveBrushChanged(e);
            }
        }

        protected virtual void OnAdornatorTitleActiveBrushChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// DependencyProperty
        /// </summary>
        public static readonly DependencyProperty AdornatorFontSizeProperty = DependencyProperty.Register("AdornatorFontSize", typeof(double), typeof(MDockVisualStyle), new PropertyMetadata((double)12, OnPropertyChanged_AdornatorFontSize));

        /// <summary>
        /// The default is written as (double)12 because WPF requires the metadata default to be
        /// exactly the property type. A plain int 12 would make Register throw when this type is
        /// first initialized.
        /// </summary>
        public double AdornatorFontSize
        {
            get
            {
                // The unboxing cast is safe only because the property is registered as double, so
                // WPF rejects any value of another type at SetValue.
                return (double)GetValue(AdornatorFontSizeProperty);
            }
            set
            {
                SetValue(AdornatorFontSizeProperty, value);
            }
        }
        private static void OnPropertyChanged_AdornatorFontSize(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockVisualStyle)
            {
                ((MDockVisualStyle)d).OnAdornatorFontSizeChanged(e);
            }
        }

        protected virtual void OnAdornatorFontSizeChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// DependencyProperty
        /// </summary>
        public static readonly DependencyProperty AdornatorFontFamilyProperty = DependencyProperty.Register("AdornatorFontFamily", typeof(FontFamily), typeof(MDockVisualStyle), new PropertyMetadata(new FontFamily("微软雅黑"), OnPropertyChanged_AdornatorFontFamily));

        /// <summary>
        /// The FontFamily default is built once from the name string during static initialization
        /// and shared by every instance without its own value.
        /// </summary>
        public FontFamily AdornatorFontFamily
        {
            get
            {
                return (FontFamily)GetValue(AdornatorFontFamilyProperty);
            }
            set
            {
                SetValue(AdornatorFontFamilyProperty, value);
            }
        }
        private static void OnPropertyChanged_AdornatorFontFamily(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockVisualStyle)
            {
                ((MDockVisualStyle)d).OnAdornatorFontFamilyChanged(e);
            }
        }

        /// <summary>
        /// Hook for a new font family; the base class does nothing.
        /// </summary>
        protected virtual void OnAdornatorFontFamilyChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// DependencyProperty
        /// </summary>
        public static readonly DependencyProperty AdornatorFontStyleProperty = DependencyProperty.Register("AdornatorFontStyle", typeof(FontStyle), typeof(MDockVisualStyle), new PropertyMetadata(FontStyles.Normal, OnPropertyChanged_AdornatorFontStyle));

        /// <summary>
        /// Defaults to FontStyles.Normal. FontStyle is a struct, so GetValue returns a boxed copy,
        /// and changing it means assigning a new value through this setter.
        /// </summary>
        public FontStyle AdornatorFontStyle
        {
            get
            {
                return (FontStyle)GetValue(AdornatorFontStyleProperty);
            }
            set
            {
                SetValue(AdornatorFontStyleProperty, value);
            }
        }
        private static void OnPropertyChanged_AdornatorFontStyle(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockVisualStyle)
            {
                ((MDockVisualStyle)d).OnAdornatorFontStyleChanged(e);
            }
        }

        protected virtual void OnAdornatorFontStyleChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// DependencyProperty
        /// </summary>
        public static readonly DependencyProperty AdornatorFontWeightProperty = DependencyProperty.Register("AdornatorFontWeight", typeof(FontWeight), typeof(MDockVisualStyle), new PropertyMetadata(FontWeights.Normal, OnPropertyChanged_AdornatorFontWeight));

        /// <summary>
        /// Defaults to FontWeights.Normal. Like the other font properties, it is stored on its own,
        /// so each one raises its own hook on change.
        /// </summary>
        public FontWeight AdornatorFontWeight
        {
            get
            {
                return (FontWeight)GetValue(AdornatorFontWeightProperty);
            }
            set
            {
                SetValue(AdornatorFontWeightProperty, value);
            }
        }
        private static void OnPropertyChanged_AdornatorFontWeight(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockVisualStyle)
            {
                ((MDockVisualStyle)d).OnAdornatorFontWeightChanged(e);
            }
        }

        protected virtual void OnAdornatorFontWeightChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// DependencyProperty
        /// </summary>
        public static readonly DependencyProperty AdornatorFontStretchProperty = DependencyProperty.Register("AdornatorFontStretch", typeof(FontStretch), typeof(MDockVisualStyle), new PropertyMetadata(FontStretches.Normal, OnPropertyChanged_AdornatorFontStretch));

        /// <summary>
        /// Defaults to FontStretches.Normal.
        /// </summary>
        public FontStretch AdornatorFontStretch
        {
            get
            {
                return (FontStretch)GetValue(AdornatorFontStretchProperty);
            }
            set
            {
                SetValue(AdornatorFontStretchProperty, value);
            }
        }
        private static void OnPropertyChanged_AdornatorFontStretch(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockVisualStyle)
            {
                ((MDockVisualStyle)d).OnAdornatorFontStretchChanged(e);
            }
        }

        protected virtual void OnAdornatorFontStretchChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// DependencyProperty
        /// </summary>
        public static readonly DependencyProperty AdornatorForegroundProperty = DependencyProperty.Register("AdornatorForeground", typeof(Brush), typeof(MDockVisualStyle), new PropertyMetadata(Brushes.Black, OnPropertyChanged_AdornatorForeground));

        /// <summary>
        /// Defaults to Brushes.Black. Brushes hands out frozen brushes, so the default cannot be
        /// changed in place; assign a new Brush instead, which also runs the change callback.
        /// </summary>
        public Brush AdornatorForeground
        {
            get
            {
                return (Brush)GetValue(AdornatorForegroundProperty);
            }
            set
            {
                SetValue(AdornatorForegroundProperty, value);
            }
        }
        /// <summary>
        /// Same forwarding pattern as the other callbacks: cast the sender, then call the instance
        /// hook.
        /// </summary>
        private static void OnPropertyChanged_AdornatorForeground(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockVisualStyle)
            {
                ((MDockVisualStyle)d).OnAdornatorForegroundChanged(e);
            }
        }

        protected virtual void OnAdornatorForegroundChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// DependencyProperty
        /// </summary>
        public static readonly DependencyProperty AdornatorActiveForegroundProperty = DependencyProperty.Register("AdornatorActiveForeground", typeof(Brush), typeof(MDockVisualStyle), new PropertyMetadata(Brushes.White, OnPropertyChanged_AdornatorActiveForeground));

        /// <summary>
        /// Counterpart of AdornatorForeground for the active state, defaulting to Brushes.White. It
        /// pairs with AdornatorTitleActiveBrush the way AdornatorForeground pairs with
        /// AdornatorTitleBrush.
        /// </summary>
        public Brush AdornatorActiveForeground
        {
            get
            {
                return (Brush)GetValue(AdornatorActiveForegroundProperty);
            }
            set
            {
                SetValue(AdornatorActiveForegroundProperty, value);
            }
        }
        private static void OnPropertyChanged_AdornatorActiveForeground(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDockVisualStyle)
            {
                ((MDockVisualStyle)d).OnAdornatorActiveForegroundChanged(e);
            }
        }

        /// <summary>
        /// Last hook in the class; like the others it is empty, so nothing happens on change unless
        /// a derived class overrides it.
        /// </summary>
        protected virtual void OnAdornatorActiveForegroundChanged(DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
