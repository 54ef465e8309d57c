/*
 * Hosts a window whose constructor only loads its XAML-defined content through
 * InitializeComponent, adding no behaviour of its own.
 */
using Draverio.Common.Dialogs;
using System.Windows.Controls;

namespace Draverio.Test.MarkDowns
{
    using MarkDown.Core;
    using MarkDown.View;
    using MarkDown.View.Booster;

    /// <summary>
    /// MDVTestDialog.xaml 的交互逻辑
    /// </summary>
    public partial class MDVTestDialog : System.Windows.Window
    {
        public MDVTestDialog()
        {
            InitializeComponent();
        }
    }
}
