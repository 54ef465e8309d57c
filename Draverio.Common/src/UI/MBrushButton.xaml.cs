/*
 * A button that holds a Brush and lets the user edit it when clicked. With IsSolidColorOnly false,
 * the current brush goes by reference to App.MC.SettingBrush and whatever comes back is stored.
 * Otherwise a Windows Forms ColorDialog opens, seeded with the current solid colour. If the user
 * confirms, the picked colour replaces Brush as a new SolidColorBrush. Custom colours are loaded
 * from App.RS and written back after the dialog closes. Subclasses react to changes of either
 * property by overriding the two virtual hooks.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Common.UI
{
    /// <summary>
    /// MBrushButton.xaml 的交互逻辑
    /// </summary>
    public partial class MBrushButton : Button
    {
        public MBrushButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to Brushes.Black, and every change is routed through the static callback to the
        /// instance hook OnBrushChanged.
        /// </summary>
        public static readonly DependencyProperty BrushProperty =
            DependencyProperty.Register(nameof(Brush), typeof(Brush), typeof(MBrushButton),
                new PropertyMetadata(Brushes.Black, OnPropertyChanged_Brush));

        public Brush Brush
        {
            get => (Brush)GetValue(BrushProperty);
            set => SetValue(BrushProperty, value);
        }

        private static void OnPropertyChanged_Brush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MBrushButton mb)
            {
                mb.OnBrushChanged(e);
            }
        }

        /// <summary>
        /// Empty by default; overriding it is how a subclass sees brush edits made by OnClick.
        /// </summary>
        protected virtual void OnBrushChanged(DependencyPropertyChangedEventArgs e) {
        }
        /// <summary>
        /// Defaults to false, so a click goes through App.MC.SettingBrush unless this is set.
        /// </summary>
        public static readonly DependencyProperty IsSolidColorOnlyProperty =
            DependencyProperty.Register(nameof(IsSolidColorOnly), typeof(bool), typeof(MBrushButton),
                new PropertyMetadata(false, OnPropertyChanged_IsSolidColorOnly));

        public bool IsSolidColorOnly
        {
            get => (bool)GetValue(IsSolidColorOnlyProperty);
            set => SetValue(IsSolidColorOnlyProperty, value);
        }

        private static void OnPropertyChanged_IsSolidColorOnly(DependencyObject d, 
            DependencyPropertyChangedEventArgs e)
        {
            if (d is MBrushButton ib)
            {
                ib.OnIsSolidColorOnlyChanged(e);
            }
        }

        protected virtual void OnIsSolidColorOnlyChanged(DependencyPropertyChangedEventArgs e) {
        }

        protected override void OnClick()
        {
            // Runs first, so Click handlers and any command still see the brush as it was before
            // the edit.
            base.OnClick();

            if (IsSolidColorOnly == false)
            {
                // A dependency property cannot be passed by ref, so the brush is copied to a
                // local, edited and then assigned back.
                Brush brush = Brush;
                App.MC.SettingBrush(ref brush);
                Brush = brush;
            }
            else
            {
                // Fallback for a brush that is not a SolidColorBrush, such as a gradient: the
                // dialog starts at opaque black.
                System.Drawing.Color initialColor = System.Drawing.Color.FromArgb(255, 0, 0, 0);

                if (Brush is SolidColorBrush brush)
                {
                    initialColor = System.Drawing.Color.FromArgb(brush.Color.A, brush.Color.R, brush.Color.G, brush.Color.B);
                }

                using (System.Windows.Forms.ColorDialog p = new System.Windows.Forms.ColorDialog())
                {
                    p.Color = initialColor;
                    if (App.RS.CustomColors != null)
                    {
                        p.CustomColors = App.RS.CustomColors;
                    }
                    // On Cancel, Brush is left unchanged.
                    if (p.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        Brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(p.Color.A, p.Color.R, p.Color.G, p.Color.B));
                    }
                    // Custom colours are saved even when the dialog was cancelled.
                    if (p.CustomColors != null)
                    {
                        App.RS.CustomColors = p.CustomColors;
                    }
                }
            }
        }
    }
}
