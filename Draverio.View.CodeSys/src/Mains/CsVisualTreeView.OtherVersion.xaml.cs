/**
    工业编程器展示树图
*/
using System.Windows.Controls;
using Draverio.Dock;
using System.Windows;
using Draverio.Common.Properties;
using System.Windows.Media;

namespace Draverio.View.CodeSys.Mains
{
    /// <summary>
    /// CsVisualTreeView.xaml 的交互逻辑
    /// </summary>
    public partial class CsVisualTreeView : UserControl, IMDockContent
    {
        #region 构造函数
        /// <summary>
        /// The constructor only loads the XAML layout. Unlike the toolbox, this control builds
        /// nothing in code and exposes no dependency properties.
        /// </summary>
        public CsVisualTreeView()
        {
            // 界面初始化
            InitializeComponent();
        }
        #endregion

        #region [interface] IMDockContent
        /// <summary>
        /// The dock header text comes from the shared resource string, and the null Icon gives the
        /// dock tab no image.
        /// </summary>
        object IMDockContent.Header { get => Draverio.Common.Properties.Resources.Window_CodeSys_Visualize; }

        ImageSource IMDockContent.Icon => null;
        #endregion
    }
}
