/*
 * Feeds a virtual stack a single column of FindResult rows. YCount is the list size, GetItem
 * returns the row at index y, and CreateView builds a FindResultView for each container the stack
 * asks for. NotifyView and DisposeView do nothing. Callers fill Items directly and then call
 * IvChanged so that Changed subscribers re-read the data. Nothing raises Changed automatically
 * when Items is modified.
 */
using Draverio.Common.UI.VirStacks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// 查找结果显示区域虚拟栈的表项数据提供器
    /// </summary>
    public class FindResultScanner : IMVirStackItemProvider
    {
        #region 构造

        /// <summary>
        /// Sets the item width through its ActualWidth. A null parent makes ItemWidth fall back to
        /// 80.
        /// </summary>
        private FrameworkElement parent;
        /// <summary>
        /// The backing list for Items. GetItem indexes into it directly.
        /// </summary>
        private List<FindResult> items;

        public FindResultScanner(FrameworkElement _parent)
        {
            this.parent = _parent;
            this.items = new List<FindResult>();
        }

        #endregion

        #region 属性

        public FrameworkElement Parent { get { return this.parent; } }

        public IList<FindResult> Items { get { return this.items; } }

        #endregion

        #region IMVirStackItemProvider 实现

        /// <summary>
        /// 获取项横数量
        /// </summary>
        public int XCount { get { return 1; } }

        /// <summary>
        /// 获取项竖数量
        /// </summary>
        public int YCount { get { return this.items.Count(); } }

        /// <summary>
        /// 获取项宽是否统一
        /// </summary>
        public bool IsItemWidthUniform { get { return true; } }

        /// <summary>
        /// 获取项高是否统一
        /// </summary>
        public bool IsItemHeightUniform { get { return false; } }

        /// <summary>
        /// 获取项宽
        /// </summary>
        public double ItemWidth { get { return this.parent == null ? 80 : this.parent.ActualWidth; } }

        /// <summary>
        /// 获取项高
        /// </summary>
        public double ItemHeight { get { return 32; } }

        /// <summary>
        /// 获取项上下文
        /// </summary>
        public object GetItem(int x, int y)
        {
            // Rejects out-of-range rows instead of throwing. For example, y = 3 with three items
            // returns null. x is ignored because there is only one column.
            if (y < 0 || y >= this.YCount) return null;
            return this.items[y];
        }

        /// <summary>
        /// 创建显示容器
        /// </summary>
        public UIElement CreateView() { return new FindResultView(); }

        /// <summary>
        /// 通知显示容器
        /// </summary>
        public void NotifyView(UIElement ue, int x, int y) { }

        /// <summary>
        /// 销毁显示容器
        /// </summary>
        public void DisposeView(UIElement ue) { }

        #endregion

        #region 项刷新

        /// <summary>
        /// 数据项发生变化
        /// </summary>
        public event MVirStackEventHandler Changed;

        /// <summary>
        /// 通知数据项发生变化
        /// </summary>
        public void IvChanged()
        {
            // No handler attached means nothing is raised. Each call sends a fresh, empty
            // MVirStackEventArgs.
            if (this.Changed != null)
                this.Changed(this, new MVirStackEventArgs());
        }

        #endregion
    }
}
