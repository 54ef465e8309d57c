/*
 * Gives the virtual stack its layout and data. There is one column with one row per list entry,
 * and every item is 300 by 26. GetItem returns the row record at a given index. The expanded state
 * lives in this provider, and changing it rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draverio.Common.UI.VirStacks;
using Draverio.Common.CAD.Routes;
using System.Windows;

namespace Draverio.View.CAD.Dialogs
{
    /// <summary>
    ///     虚拟栈资源
    /// </summary>
    public partial class CADManuActionItemProvider : IMVirStackItemProvider
    {
        #region 其他属性
        /// <summary>
        ///     窗口
        /// </summary>
        public CADManuActionManageDialog Dialog { get { return this.dialog; } }
        /// <summary>
        ///     X轴单元数量
        /// </summary>
        public int XCount { get { return 1; } }
        /// <summary>
        ///     Y轴单元数量
        /// </summary>
        public int YCount { get { return this.list.Count(); } }
        /// <summary>
        ///     Item宽度统一
        /// </summary>
        public bool IsItemWidthUniform { get { return true; } }
        /// <summary>
        ///     Item高度统一
        /// </summary>
        public bool IsItemHeightUniform { get { return true; } }
        /// <summary>
        ///     Item宽度
        /// </summary>
        public double ItemWidth { get { return 300; } }
        /// <summary>
        ///     Item高度
        /// </summary>
        public double ItemHeight { get { return 26; } }
        #endregion

        #region 接口方法
        /// <summary>
        ///     构建UIElement
        /// </summary>
        public UIElement CreateView()
        {
            // A fresh view is built whenever the stack asks; NotifyView and DisposeView leave it
            // unchanged.
            return new CADManuActionItemView();
        }
        /// <summary>
        ///     根据单元位置获得数据
        /// </summary>
        public object GetItem(int x, int y)
        {
            // x is ignored because there is one column; with 4 rows, y of -1 or 4 returns null.
            if (y < 0)
                return null;
            else if (y >= this.list.Count())
                return null;
            else
                return this.list[y];
        }
        /// <summary>
        ///     通知界面刷新
        /// </summary>
        public void NotifyView(UIElement ue, int x, int y)
        {
        }
        /// <summary>
        ///     销毁界面
        /// </summary>
        public void DisposeView(UIElement ue)
        {
        }
        #endregion

        #region 其他方法
        /// <summary>
        ///     Action是否展开
        /// </summary>
        public bool IsExpanded(ICADManuAction action)
        {
            // Expanded state is kept per action object in the provider, not on the row.
            return this.expands.Contains(action);
        }
        /// <summary>
        ///     Action设置展开
        /// </summary>
        public void ChangeExpand(ICADManuAction action)
        {
            // Toggles the state: calling it twice for the same action restores the previous state.
            if (this.expands.Contains(action))
                this.expands.Remove(action);
            else
                this.expands.Add(action);
            // The rebuild raises Changed, so the children appear or vanish at once.
            this.UpdateList();
        }
        #endregion
    }
}
