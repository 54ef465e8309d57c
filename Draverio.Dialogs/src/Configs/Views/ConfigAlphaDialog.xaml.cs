/*
 * Edits the alpha of a solid brush on a 0–10 scale, keeping the Brush and AlphaPercentage
 * dependency properties in step in both directions. Setting Brush recomputes AlphaPercentage from
 * the colour's alpha byte. Setting AlphaPercentage replaces Brush with a new brush that has the
 * same RGB and the scaled alpha. Two flags stop each change handler from re-entering the other.
 * The Yes and No buttons raise the matching events, with the dialog as sender.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Dialogs.Configs.Views
{
    using Common.Dialogs;

    public partial class ConfigAlphaDialog : UserControl, IDialog
    {
        /// <summary>
        /// Each flag is true only while its handler is writing the other property, so the other
        /// handler returns early instead of writing back.
        /// </summary>
        bool _brush_changing = false;
        bool _alphaprecentage_changing = false;

        public ConfigAlphaDialog()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty BrushProperty = DependencyProperty.Register("Brush", typeof(SolidColorBrush), typeof(ConfigAlphaDialog), new PropertyMetadata(Brushes.Black, OnPropertyChanged_Brush));
        public SolidColorBrush Brush
        {
            get
            {
                return (SolidColorBrush)GetValue(BrushProperty);
            }
            set
            {
                SetValue(BrushProperty, value);
            }
        }
        static void OnPropertyChanged_Brush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigAlphaDialog)
                (d as ConfigAlphaDialog).OnBrushChanged(e);
        }
        protected virtual void OnBrushChanged(DependencyPropertyChangedEventArgs e)
        {
            // This skips the recompute when the brush was just rebuilt from AlphaPercentage, which
            // would otherwise feed the value back through the byte cast.
            if (_alphaprecentage_changing)
                return;
            if (Brush == null)
                return;

            _brush_changing = true;
            // Maps alpha 0–255 onto 0–10: A = 255 gives 10, and A = 128 gives 1280 / 255 ≈ 5.02.
            AlphaPercentage = ((Brush.Color.A * 10d) / 255d);
            _brush_changing = false;
        }

        /// <summary>
        /// The default of 10 is the top of the scale, which matches the default black brush's alpha
        /// of 255.
        /// </summary>
        public static readonly DependencyProperty AlphaPrecentageProperty = DependencyProperty.Register("AlphaPrecentage", typeof(double), typeof(ConfigAlphaDialog), new PropertyMetadata((double)10, OnPropertyChanged_AlphaPrecentage));
        public double AlphaPercentage
        {
            get
            {
                return (double)GetValue(AlphaPrecentageProperty);
            }
            set
            {
                SetValue(AlphaPrecentageProperty, value);
            }
        }
        static void OnPropertyChanged_AlphaPrecentage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigAlphaDialog)
                (d as ConfigAlphaDialog).OnAlphaPrecentageChanged(e);
        }
        protected virtual void OnAlphaPrecentageChanged(DependencyPropertyChangedEventArgs e)
        {
            if (_brush_changing)
                return;

            _alphaprecentage_changing = true;
            
            // The byte cast truncates: 5 gives 1275 / 10 = 127.5, stored as 127, and 10 gives 255.
            Brush = new SolidColorBrush(Color.FromArgb(
                (byte)((AlphaPercentage *255d)/ 10d),
                Brush.Color.R,
                Brush.Color.G,
                Brush.Color.B
                ));

            _alphaprecentage_changing = false;
        }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        public object Title
        {
            get
            {
                return Common.App.LS["Dialog.AppSetting.Alpha"];
            }
        }

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            if (Yes != null)
                Yes(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            if (No != null)
                No(this, e);
        }
    }
}
