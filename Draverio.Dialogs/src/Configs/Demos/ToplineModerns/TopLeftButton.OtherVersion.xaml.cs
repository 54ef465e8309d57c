/*
 * Defines a Button whose template image part is switched by ApplyConfig between a dark and a light
 * ball picture, depending on the current theme. OnApplyTemplate looks up the template parts and
 * then applies the picture once.
 */
using Draverio.Common.UI.Themes;
using Draverio.Core.Commons;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Configs.Demos.ToplineModerns
{
    /// <summary>
    /// TopLeftButton.xaml 的交互逻辑
    /// </summary>
    public partial class TopLeftButton : Button
    {
        private System.Windows.Controls.Image ball;
        private System.Windows.Controls.Image icon;

        public TopLeftButton() : base()
        {
            InitializeComponent();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            icon = GetTemplateChild("PART_AppIcon") as Image;
            ball = GetTemplateChild("PART_Image") as Image;
            ApplyConfig();
        }

        public void ApplyConfig()
        {
            // ball is null until the template has been applied, or when the template has no
            // PART_Image, so calling ApplyConfig earlier does nothing.
            if (ball != null)
            {
                // A null MUITheme.Now is treated as a light background.
                if (MUITheme.Now?.IsBackgroundDark ?? false)
                {
                    var bi = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/MenuBars/DarkBall.png"));
                    ball.Source = bi;
                }
                else
                {
                    var bi = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/MenuBars/Ball.png"));
                    ball.Source = bi;
                }
            }
        }
    }
}
