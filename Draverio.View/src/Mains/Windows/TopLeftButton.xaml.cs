/*
 * A button whose template image PART_Image is switched between a dark-theme picture and a default
 * picture, based on the current MUITheme, each time the template is applied or ApplyConfig is
 * called.
 */
using Draverio.Common.UI.Themes;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Draverio.View.Mains.Windows
{
    /// <summary>
    /// TopLeftButton.xaml 的交互逻辑
    /// </summary>
    public partial class TopLeftButton : Button
    {
        #region private

        private Image icon;

        private Image ball;

        #endregion

        #region constructor

        public TopLeftButton()
        {
            InitializeComponent();
        }

        #endregion

        #region public method

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as casts give null when a part is missing or is not an Image, and ApplyConfig
            // then does nothing.
            this.icon = this.GetTemplateChild("PART_AppIcon") as Image;
            this.ball = this.GetTemplateChild("PART_Image") as Image;
            this.ApplyConfig();
        }

        /// <summary>
        /// Reads MUITheme.Now on every call, so calling it again after a theme change picks the
        /// matching picture.
        /// </summary>
        public void ApplyConfig()
        {
            if (this.ball != null)
            {
                BitmapImage image;
                // A missing theme counts as light, so the default picture is used.
                if (MUITheme.Now?.IsBackgroundDark ?? false)
                {
                    image = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/MenuBars/DarkBall.png", UriKind.Absolute));
                    image.Freeze();
                    this.ball.Source = image;
                    return;
                }

                image = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/MenuBars/Ball.png", UriKind.Absolute));
                image.Freeze();
                this.ball.Source = image;
            }
        }

        #endregion
    }
}
