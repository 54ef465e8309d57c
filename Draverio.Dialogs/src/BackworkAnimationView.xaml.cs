/*
 * Builds the control from its XAML and starts it hidden, so it appears only once IsOpen becomes
 * true.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;

namespace Draverio.Dialogs {
    /// <summary>
    /// BackworkAnimationView.xaml 的交互逻辑.
    /// </summary>
    public partial class BackworkAnimationView : UserControl {

        /// <summary>
        /// 初始化 Draverio.Dialogs.BackworkAnimationView
        /// </summary>
        public BackworkAnimationView() {
            InitializeComponent();
            base.Visibility = Visibility.Hidden;
        }
    }
}
