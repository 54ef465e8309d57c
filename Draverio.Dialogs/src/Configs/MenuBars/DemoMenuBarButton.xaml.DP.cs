/*
 * Turns the button's Status into its look: brushes for the top border pair BD_0/BD_0_In and the
 * bottom pair BD_1/BD_1_In, the caption colour and the opacity. Status is set by Update in the
 * other partial file, which reads enabled state, keyboard focus, mouse position and the left
 * button. The brushes and foregrounds are shared statics filled by ApplyColor and ApplyConfig. So
 * a theme change shows on a button only once its Status changes again.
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
        #region ライト

        /// [プロパティの値から]状態変化
        protected virtual void OnStatusChanged(DependencyPropertyChangedEventArgs e)
        {
            // The statics are read only when Status changes, so brushes replaced later show only
            // after the next status change.
            this.BD_ToggleDown.BorderBrush = BorderBrush_ToggleDown;
            this.BD_ToggleDown.Background = Background_ToggleDown;
            // The first switch paints only the top pair. For example, MouseOverBottom gives the
            // top pair a hover outline with a transparent fill.
            switch (Status)
            {
                // Keyboard focus is drawn like hovering the top half.
                case Enum_DemoMenuBarButtonStatus.MouseOver:
                case Enum_DemoMenuBarButtonStatus.MouseOverTop:
                case Enum_DemoMenuBarButtonStatus.MainFocus:
                    this.BD_0.BorderBrush = BorderBrush_MouseOver;
                    this.BD_0.Background = Background_MouseOver;
                    // The white inner outline over the light fill makes the raised hover
                    // highlight.
                    this.BD_0_In.BorderBrush = Brushes.White;
                    this.BD_0_In.Background = Light_MouseOver;
                    break;
                case Enum_DemoMenuBarButtonStatus.MouseDown:
                case Enum_DemoMenuBarButtonStatus.MouseDownTop:
                    this.BD_0.BorderBrush = BorderBrush_MouseDown;
                    this.BD_0.Background = Background_MouseDown;
                    // Pressed drops the inner white outline, so the top half looks sunk rather
                    // than raised.
                    this.BD_0_In.BorderBrush = null;
                    this.BD_0_In.Background = Light_MouseDown;
                    break;
                // Hovering the bottom half still outlines and lights the top half, but leaves its
                // fill transparent.
                case Enum_DemoMenuBarButtonStatus.MouseOverBottom:
                case Enum_DemoMenuBarButtonStatus.MouseDownBottom:
                    this.BD_0.BorderBrush = BorderBrush_MouseOver;
                    this.BD_0.Background = Brushes.Transparent;
                    this.BD_0_In.BorderBrush = Brushes.White;
                    this.BD_0_In.Background = Light_MouseOver;
                    break;
                // Default and Disabled both land here and clear every brush on the top pair.
                default:
                    this.BD_0.BorderBrush = null;
                    // Transparent rather than null keeps BD_0 hit-testable in WPF, and Update
                    // depends on BD_0.IsMouseOver to find the top half.
                    this.BD_0.Background = Brushes.Transparent;
                    this.BD_0_In.BorderBrush = null;
                    this.BD_0_In.Background = null;
                    break;
            }
            // The second switch paints only the bottom pair. Whole-button MouseOver and MouseDown
            // fall to default here, since BD_0 then spans both rows and covers the bottom one.
            switch (Status)
            {
                case Enum_DemoMenuBarButtonStatus.MouseOverBottom:
                    this.BD_1.BorderBrush = BorderBrush_MouseOver;
                    this.BD_1.Background = Background_MouseOver;
                    this.BD_1_In.BorderBrush = Brushes.White;
                    this.BD_1_In.Background = Light_MouseOver;
                    break;
                case Enum_DemoMenuBarButtonStatus.MouseDownBottom:
                    // The bottom half uses the same pressed brushes as the top half, so either
                    // half looks alike when pressed.
                    this.BD_1.BorderBrush = BorderBrush_MouseDown;
                    this.BD_1.Background = Background_MouseDown;
                    this.BD_1_In.BorderBrush = null;
                    this.BD_1_In.Background = Light_MouseDown;
                    break;
                // Mirror of the bottom case: the top half is active, and the bottom is outlined
                // but unfilled.
                case Enum_DemoMenuBarButtonStatus.MouseOverTop:
                case Enum_DemoMenuBarButtonStatus.MouseDownTop:
                    this.BD_1.BorderBrush = BorderBrush_MouseOver;
                    this.BD_1.Background = Brushes.Transparent;
                    this.BD_1_In.BorderBrush = Brushes.White;
                    this.BD_1_In.Background = Light_MouseOver;
                    break;
                default:
                    this.BD_1.BorderBrush = null;
                    // As with BD_0, the transparent fill keeps BD_1 taking hits, so bottom-half
                    // hover can still be detected.
                    this.BD_1.Background = Brushes.Transparent;
                    this.BD_1_In.BorderBrush = null;
                    this.BD_1_In.Background = null;
                    break;
            }
            // Focus and top-half states keep the default caption colour; the caption sits in row
            // 1.
            switch (Status)
            {
                // For example, MouseOverBottom gets Foreground_MouseOver, while MouseOverTop falls
                // to the default colour.
                case Enum_DemoMenuBarButtonStatus.MouseOver:
                case Enum_DemoMenuBarButtonStatus.MouseOverBottom:
                    this.UI_Header.Foreground = Foreground_MouseOver;
                    break;
                case Enum_DemoMenuBarButtonStatus.MouseDown:
                case Enum_DemoMenuBarButtonStatus.MouseDownBottom:
                    this.UI_Header.Foreground = Foreground_MouseDown;
                    break;
                default:
                    this.UI_Header.Foreground = Foreground_Default;
                    break;
            }
            // The whole control is drawn at 30% opacity when disabled.
            if (Status == Enum_DemoMenuBarButtonStatus.Disabled)
            {
                // Opacity also fades the icon, arrow and caption. Update sets Disabled before it
                // checks any mouse state, so a disabled button never shows hover brushes.
                this.Opacity = 0.3;
            }
            else
            {
                // Resetting to full opacity on every other status undoes the dimming once the
                // button is enabled again.
                this.Opacity = 1.0;
            }
        }

        /// [プロパティの値から]☑
        protected virtual void OnIsCheckedChanged(DependencyPropertyChangedEventArgs e) { }

        #endregion
    }
}
