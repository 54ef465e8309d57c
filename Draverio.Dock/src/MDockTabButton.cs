using System.Windows;
using System.Windows.Controls.Primitives;

namespace Draverio.Dock
{
    /// <summary>
    /// 标签栏中代表一个树的按钮（显示内容的表头）
    /// </summary>
    public class MDockTabButton : ToggleButton
    {
        private MDockTree tree;

        public MDockTabButton()
        {
            // Keyboard focus stays in the docked content, so the frame keeps its focus state.
            Focusable = false;
            Padding = new Thickness(6, 0, 6, 0);
        }

        /// <summary>
        /// 代表的树；设置时把自身登记为树的 TabButton
        /// </summary>
        public MDockTree Tree
        {
            get { return tree; }
            set
            {
                if (tree != null && tree.TabButton == this) tree.TabButton = null;
                tree = value;
                if (tree != null) tree.TabButton = this;
                Content = (tree?.Content as IMDockContent)?.Header;
                Visibility = tree != null && tree.IsVisible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// IsChecked follows the tab bar's selection only, never a click of its own.
        /// </summary>
        protected override void OnToggle()
        {
        }
    }
}
