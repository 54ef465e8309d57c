/*
 * A Button whose look and content come from its paired XAML, loaded by InitializeComponent.
 */
using System.Windows.Controls;

namespace Draverio.Common.UI.Windows
{
    /// <summary>
    /// CloseButton.xaml 的交互逻辑
    /// </summary>
    public partial class CloseButton: Button
    {
        public CloseButton()
        {
            InitializeComponent();
        }
    }
}
