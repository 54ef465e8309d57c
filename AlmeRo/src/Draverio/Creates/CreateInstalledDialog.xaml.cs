/*
 * Code-behind for a UserControl whose constructor only loads its XAML layout.
 */
using Draverio.Common;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Creates
{
    /// <summary>
    /// CreateInstalledDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CreateInstalledDialog : UserControl
    {
        public CreateInstalledDialog()
        {
            InitializeComponent();
        }
    }
}
