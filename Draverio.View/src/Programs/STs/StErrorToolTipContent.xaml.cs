/*
 * Shows an error message in a tooltip with an optional fix link: pointing at the UI_Fixing element
 * underlines it in blue, moving away removes the underline, and a left click raises Fixing.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml.Serialization;

using Draverio.Common;
using Draverio.Common.Programs.STs;

namespace Draverio.View.Programs.STs {
    /// <summary>
    /// StErrorToolTipContent.xaml 的交互逻辑
    /// </summary>
    public partial class StErrorToolTipContent : UserControl {
        /// <summary>
        /// Defaults to an empty string, so an unset message shows no text.
        /// </summary>
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register("Message", typeof(string), typeof(StErrorToolTipContent), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Defaults to false.
        /// </summary>
        public static readonly DependencyProperty CanFixingProperty = DependencyProperty.Register("CanFixing", typeof(bool), typeof(StErrorToolTipContent), new PropertyMetadata(false));

        public StErrorToolTipContent() {
            this.InitializeComponent();
        }

        public string Message { get { return (string)this.GetValue(MessageProperty); } set { this.SetValue(MessageProperty, value); } }

        public bool CanFixing { get { return (bool)this.GetValue(CanFixingProperty); } set { this.SetValue(CanFixingProperty, value); } }

        public event RoutedEventHandler Fixing;

        private void UI_Fixing_MouseEnter(object sender, MouseEventArgs e) {
            this.UI_Fixing.Decoration = Common.UI.Enum_MTextDecoration.BlueUnderline;
        }

        private void UI_Fixing_MouseLeave(object sender, MouseEventArgs e) {
            this.UI_Fixing.Decoration = Common.UI.Enum_MTextDecoration.None;
        }

        private void UI_Fixing_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // The mouse-button arguments are passed on as the routed event arguments; with no
            // handler attached, the click does nothing.
            this.Fixing?.Invoke(this, e);
        }
    }
}
