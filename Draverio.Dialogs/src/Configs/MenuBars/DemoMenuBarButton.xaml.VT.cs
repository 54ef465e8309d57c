/*
 * Holds class-wide brushes for the button's border, background, glow and text in its toggled,
 * hover and pressed looks, and seeds them in the static constructor. Being static, each brush is
 * shared by every button instance. ApplyColor and ApplyConfig replace some of them with theme and
 * font colours, so these values apply until those run.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common.UI;
using Draverio.Common.UI.Fonts;

namespace Draverio.Dialogs.Configs.MenuBars
{
    public partial class DemoMenuBarButton : UserControl
    {
        #region 色

        /// 菜单栏项切换按下状态边线颜色集
        public static Brush BorderBrush_ToggleDown;
        /// 菜单栏项切换按下状态背景颜色集
        public static Brush Background_ToggleDown;
        /// 菜单栏项目舔舐状態境線色集
        public static Brush BorderBrush_MouseOver;
        /// 菜单栏项目舔舐状態背景色集
        public static Brush Background_MouseOver;
        /// 菜单栏项目舔舐状態光彩集
        public static Brush Light_MouseOver;
        /// 菜单栏项目压下状態境線色集
        public static Brush BorderBrush_MouseDown;
        /// 菜单栏项目压下状態背景色集
        public static Brush Background_MouseDown;
        /// 菜单栏项目压下状態光彩集
        public static Brush Light_MouseDown;
        /// 菜单栏项目正常状态色集
        public static Brush Foreground_Default;
        /// 菜单栏项目舔舐状態色集
        public static Brush Foreground_MouseOver;
        /// 菜单栏项目压下状態色集
        public static Brush Foreground_MouseDown;

        /// 色初期化
        static DemoMenuBarButton()
        {
            // FromArgb takes alpha first, so these solid colours are partly transparent, with
            // alpha 160 and 64 out of 255.
            BorderBrush_ToggleDown = new SolidColorBrush(Color.FromArgb(160, 64, 64, 64));
            Background_ToggleDown = new SolidColorBrush(Color.FromArgb(64, 99, 97, 46));

            // StartPoint (0,0) to EndPoint (0,1) in the brush's default relative units runs top to
            // bottom, so each stop offset is a fraction of the element's height. ApplyColor
            // rebuilds this brush with the same five offsets from theme colours.
            LinearGradientBrush bordermouseover = new LinearGradientBrush(new GradientStopCollection
            {
                new GradientStop(Color.FromArgb(255, 221, 207, 155), 0.0),
                new GradientStop(Color.FromArgb(255, 207, 187, 137), 0.25),
                new GradientStop(Color.FromArgb(255, 193, 168, 119), 0.50),
                new GradientStop(Color.FromArgb(255, 197, 176, 128), 0.75),
                new GradientStop(Color.FromArgb(255, 221, 215, 188), 1.0),
            });
            bordermouseover.StartPoint = new Point(0.0, 0.0);
            bordermouseover.EndPoint = new Point(0.0, 1.0);
            BorderBrush_MouseOver = bordermouseover;

            // Two stops share offset 0.35, which gives a hard colour step at 35% of the height
            // instead of a blend. ApplyColor keeps the same offsets for Background_MouseOver.
            LinearGradientBrush backmouseover = new LinearGradientBrush(new GradientStopCollection
            {
                new GradientStop(Color.FromArgb(255, 255, 252, 219), 0.0),
                new GradientStop(Color.FromArgb(255, 255, 231, 144), 0.35),
                new GradientStop(Color.FromArgb(255, 255, 215, 80), 0.35),
                new GradientStop(Color.FromArgb(255, 255, 226, 130), 1.0),
            });
            backmouseover.StartPoint = new Point(0.0, 0.0);
            backmouseover.EndPoint = new Point(0.0, 1.0);
            Background_MouseOver = backmouseover;

            // A radial glow centred in the element: alpha falls from 96 at the centre to 0 at 0.6
            // of the radius. With RadiusX 1.0 and RadiusY 2.0 in relative units, the ellipse is
            // wider and far taller than the element, so only the inner part of the fade falls
            // inside it.
            RadialGradientBrush lightmouseover = new RadialGradientBrush(new GradientStopCollection
            {
                new GradientStop(Color.FromArgb(96, 240, 240, 240), 0.0),
                new GradientStop(Color.FromArgb(0, 240, 240, 240), 0.6),
            });
            lightmouseover.RadiusX = 1.0;
            lightmouseover.RadiusY = 2.0;
            Light_MouseOver = lightmouseover;

            // Alpha goes from 255 at the top to 0 at the bottom, so the pressed border fades out
            // downwards. ApplyColor keeps this fade and swaps only the RGB.
            BorderBrush_MouseDown = new LinearGradientBrush(new GradientStopCollection
            {
                new GradientStop(Color.FromArgb(255, 139, 118, 84), 0.0),
                new GradientStop(Color.FromArgb(0, 139, 118, 84), 1.0),
            })
            {
                StartPoint = new Point(0.0, 0.0),
                EndPoint = new Point(0.0, 1.0)
            };

            // Six stops with a hard step at 0.35, the same layout ApplyColor uses when it rebuilds
            // Background_MouseDown.
            LinearGradientBrush backmousedown = new LinearGradientBrush(new GradientStopCollection
            {
                new GradientStop(Color.FromArgb(255, 177, 144, 93), 0.0),
                new GradientStop(Color.FromArgb(255, 238, 180, 105), 0.08),
                new GradientStop(Color.FromArgb(255, 254, 180, 107), 0.15),
                new GradientStop(Color.FromArgb(255, 253, 165, 97), 0.35),
                new GradientStop(Color.FromArgb(255, 252, 145, 61), 0.35),
                new GradientStop(Color.FromArgb(255, 248, 180, 95), 1.0),
            });
            backmousedown.StartPoint = new Point(0.0, 0.0);
            backmousedown.EndPoint = new Point(0.0, 1.0);
            Background_MouseDown = backmousedown;

            // The same glow as the hover one, built as a separate brush instance.
            RadialGradientBrush lightmousedown = new RadialGradientBrush(new GradientStopCollection
            {
                new GradientStop(Color.FromArgb(96, 240, 240, 240), 0.0),
                new GradientStop(Color.FromArgb(0, 240, 240, 240), 0.6),
            });
            lightmousedown.RadiusX = 1.0;
            lightmousedown.RadiusY = 2.0;
            Light_MouseDown = lightmousedown;

            // Black until ApplyConfig replaces them with the menu bar fonts' foregrounds.
            Foreground_Default = Brushes.Black;
            Foreground_MouseOver = Brushes.Black;
            Foreground_MouseDown = Brushes.Black;
        }

        #endregion
    }
}
