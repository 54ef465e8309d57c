/*
 * Code-behind for a Button subclass whose look is defined in its XAML part; the constructor only
 * loads that markup through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Threading;
using Draverio.Common;
using Draverio.Common.UI;

namespace Draverio.Dialogs.Configs.MenuBars
{
    /// <summary>
    /// DemoMenuAddButton.xaml 的交互逻辑
    /// </summary>
    public partial class DemoMenuAddButton : Button
    {
        public DemoMenuAddButton()
        {
            InitializeComponent();
        }
    }
}
