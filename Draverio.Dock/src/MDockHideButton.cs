using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Dock
{
    /// <summary>
    /// 自动隐藏栏中代表一个隐藏树的按钮；点击时自动显示或收起该树
    /// </summary>
    public class MDockHideButton : Button
    {
        private MDockTree tree;

        public MDockHideButton()
        {
            // Taking focus would make the shown frame lose it and hide again at once.
            Focusable = false;
            Padding = new Thickness(6, 0, 6, 0);
        }

        /// <summary>
        /// 代表的树；设置时把自身登记为树的 HideButton
        /// </summary>
        public MDockTree Tree
        {
            get { return tree; }
            set
            {
                if (tree != null && tree.HideButton == this) tree.HideButton = null;
                tree = value;
                if (tree != null) tree.HideButton = this;
                Content = (tree?.Content as IMDockContent)?.Header;
                // Side bars run vertically, so their text is turned a quarter.
                LayoutTransform = tree != null && (tree.E == Enum_MDock.Left || tree.E == Enum_MDock.Right) ? new RotateTransform(90) : Transform.Identity;
            }
        }

        protected override void OnClick()
        {
            base.OnClick();
            if (tree != null) tree.IsAutoShow = !tree.IsAutoShow;
        }
    }
}
