/*
 * Code-behind for a tooltip user control; its constructor only loads the XAML.
 */
using Draverio.UDVs.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI.Commands
{
    /// <summary>
    /// 按鈕滑鼠提示視窗
    /// </summary>
    public partial class MUICommandToolTip : UserControl
    {
        public MUICommandToolTip()
        {
            this.InitializeComponent();
        }
    }
}
