/*
 * Provides a dockable view for the CodeSys visualization panel that only loads its XAML and
 * supplies a dock tab title from the localized resources, with no icon.
 */
namespace Draverio.View.CodeSys.Mains
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Draverio.Dock;
    using Draverio.Common;
    using Draverio.Common.Programs.CodeSys;
    using Draverio.Common.UI.Colors;
    using Draverio.Common.UI.TreeViews;

    /// <summary>
    /// CsVisualTreeView.xaml 的交互逻辑
    /// </summary>
    public partial class CsVisualTreeView : UserControl, IMDockContent
    {
        #region IMDockContent 成员
        Object IMDockContent.Header { get { return Common.Properties.Resources.Window_CodeSys_Visualize; } }
        ImageSource IMDockContent.Icon { get { return null; } }
        #endregion

        public CsVisualTreeView()
        {
            this.InitializeComponent();
        }
    }
}
