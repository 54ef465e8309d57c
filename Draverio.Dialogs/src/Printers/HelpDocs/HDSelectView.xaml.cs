/*
 * A user control that shows a checkable tree for choosing help-document entries. Assigning Tree
 * rebuilds the contents of the displayed UI_Tree from it. Two buttons set the check state on the
 * displayed tree's root Core object at once.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Mains;
using Draverio.Common.Mains.HelpTrees;

namespace Draverio.Dialogs.Printers.HelpDocs
{
    public partial class HDSelectView : UserControl
    {
        #region 构造

        /// <summary>
        /// 构造函数
        /// </summary>
        public HDSelectView()
        {
            this.InitializeComponent();
        }
        #endregion

        #region 属性

        /// <summary>
        /// 获取或设置层序结构
        /// </summary>
        public IHelpTreeItem Tree { get { return (IHelpTreeItem)GetValue(TreeProperty); } set { SetValue(TreeProperty, value); } }
        /// <summary>
        /// 层序结构
        /// </summary>
        public static readonly DependencyProperty TreeProperty = DependencyProperty.Register("Tree", typeof(IHelpTreeItem), typeof(HDSelectView), new PropertyMetadata(null, OnPropertyChanged_Tree));
        /// <summary>
        /// Forwards WPF's static change notification to the instance's rebuild method.
        /// </summary>
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HDSelectView)
            {
                ((HDSelectView)d).OnTreeChanged(e);
            }
        }
        /// <summary>
        /// The rebuild runs in a fixed order. UI_Tree is frozen, its Core is emptied so nodes from
        /// the previous Tree don't remain, the new Tree fills it through Setup, and then UI_Tree is
        /// unfrozen. A null Tree leaves the view empty.
        /// </summary>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UI_Tree.IsFreeze = true;
            this.UI_Tree.Core.Clear();
            this.Tree?.Setup(this.UI_Tree.Core);
            this.UI_Tree.IsFreeze = false;
        }
        #endregion

        #region 按钮

        /// <summary>
        /// 点击"全部选中"按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BN_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Sets IsChecked to true on the root Core of the displayed tree.
            this.UI_Tree.Core.IsChecked = true;
        }
        /// <summary>
        /// 点击"清除选中"按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BN_Clear_Click(object sender, RoutedEventArgs e)
        {
            // Sets IsChecked to false on the same root Core.
            this.UI_Tree.Core.IsChecked = false;
        }
        #endregion
    }
}
