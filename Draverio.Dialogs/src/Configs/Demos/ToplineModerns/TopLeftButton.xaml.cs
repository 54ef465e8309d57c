/*
 * A button that, once its template is applied, finds two template images and sets PART_Image to
 * one of two bitmaps, depending on whether the current theme reports a dark background.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Draverio.Dialogs.Configs.Demos.ToplineModerns
{
    /// <summary>
    /// TopLeftButton.xaml 的交互逻辑
    /// </summary>
    public partial class TopLeftButton : Button
    {
        /// <summary>
        /// Both fields stay null until OnApplyTemplate runs, and each stays null if the template
        /// lacks that part or the part is not an Image.
        /// </summary>
        private Image ball;
        private Image icon;

        public TopLeftButton()
        {
            InitializeComponent();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this.icon = this.GetTemplateChild("PART_AppIcon") as Image;
            this.ball = this.GetTemplateChild("PART_Image") as Image;

            this.ApplyConfig();
        }

        public void ApplyConfig()
        {
            if (this.ball != null)
            {
                // A null MUITheme.Now makes this comparison false, so the light image is used when
                // no theme is set.
                if (Common.UI.Themes.MUITheme.Now?.IsBackgroundDark == true)
                {
                    var i = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/MenuBars/DarkBall.png"));
                    i.Freeze();
                    this.ball.Source = i;
                }
                else
                {
                    var i = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/MenuBars/Ball.png"));
                    i.Freeze();
                    this.ball.Source = i;
                }
            }
        }
    }
}
