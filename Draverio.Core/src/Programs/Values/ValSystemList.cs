/*
 * Presents a SegTree<uint, IValInfo> as a read-only indexed list, filtered by two static flags
 * shared by every instance. With neither flag set, counting, indexing and enumeration go straight
 * to the tree. With a flag set, only entries that are commented, used, or both are visible.
 * Counting and indexing then descend the tree using per-segment totals from ValInfoSequ contexts,
 * while IndexOf and enumeration filter entry by entry. Change events from the tree are re-raised
 * as this list's own, turned into Reset while a filter is active, and every mutating member does
 * nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using Draverio.Common.Collection;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Programs.Values
{
    /// <summary>
    /// Both generic and non-generic IList are implemented; the non-generic members type-check their
    /// argument and forward to the generic ones.
    /// </summary>
    public class ValSystemList :
        IList<IValInfo>, IList,
        INotifyCollectionChanged, IDisposable
    {
        /// <summary>
        /// 是否只显示使用过的
        /// 默认为否
        /// </summary>
        public static bool ShowUsedOnly;

        /// <summary>
        /// 是否只显示设置过注解的
        /// 默认为否
        /// </summary>
        public static bool ShowCommentedOnly;

        /// <summary>
        /// 核心 实际上的本体
        /// </summary>
        SegTree<uint, IValInfo> core;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_core">核心 实际上的本体</param>
        public ValSystemList(SegTree<uint, IValInfo> _core)
        {
            core = _core;
            // A null core is accepted: Count is then 0, the indexer returns null, IndexOf returns
            // -1 and CopyTo does nothing.
            if (core != null)
            {
                // These handlers keep this list reachable from the tree until Dispose removes
                // them.
                core.CollectionChanged += OnCollectionChanged;
                core.ContextValueChanged += OnContextValueChanged;
            }
        }

        /// <summary>
        /// 析构函数 释放资源
        /// </summary>
        public void Dispose()
        {
            if (core != null)
            {
                core.ContextValueChanged -= OnContextValueChanged;
                core.CollectionChanged -= OnCollectionChanged;
            }
            // Clearing core makes a second Dispose skip unsubscribing and leaves the list in the
            // null-core state described in the constructor.
            core = null;
        }

        /// <summary>
        /// 核心 实际上的本体
        /// </summary>
        public SegTree<uint, IValInfo> Core { get { return core; } }

        /// <summary>
        /// 获取仅显示指定上下文所表示的区段的有用长度
        /// </summary>
        /// <param name="vi">仅显示指定上下文所表示的区段</param>
        /// <returns>有用长度</returns>
        protected int GetWantCount(IValInfo vi)
        {
            // 分情况 检查是否显示项目
            if (ShowCommentedOnly && ShowUsedOnly)
            {
                // A single entry counts 1 only if it passes every active flag. For example, with
                // both flags set, an entry that has a comment but no LadVals counts 0.
                if (string.IsNullOrEmpty(vi.Comment) || vi.LadVals.Count <= 0) { return 0; }
                else { return 1; }
            }
            else if (ShowCommentedOnly)
            {
                if (string.IsNullOrEmpty(vi.Comment)) { return 0; }
                else { return 1; }
            }
            else if (ShowUsedOnly)
            {
                if (vi.LadVals.Count <= 0) { return 0; }
                else { return 1; }
            }
            else
            { return 0; }
        }

        /// <summary>
        /// 检查是否显示项目
        /// </summary>
        /// <param name="sequ">仅显示指定上下文所表示的区段</param>
        /// <returns>有用长度</returns>
        protected int GetWantCount(ValInfoSequ sequ)
        {
            // 分情况 检查是否显示项目
            if (ShowCommentedOnly && ShowUsedOnly)
            {
                // A segment context carries precomputed totals for its range, so a whole subtree
                // is counted without visiting its entries.
                return sequ.Used_Cmts_Count;
            }
            else if (ShowCommentedOnly)
            {
                return sequ.Cmts_Count;
            }
            else if (ShowUsedOnly)
            {
                return sequ.Used_Count;
            }
            else
            { return 0; }
        }
        /// <summary>
        /// 获取仅显示指定上下文所表示的区段的有用长度
        /// </summary>
        /// <param name="ctx">仅显示指定上下文所表示的区段</param>
        /// <returns>有用长度</returns>
        protected int GetWantCount(IContextValue ctx)
        {
            // 分情况调用
            if (ctx is ValInfoSequ)
            { return GetWantCount((ValInfoSequ)ctx); }
            else if (ctx is IValInfo)
            { return GetWantCount((IValInfo)ctx); }
            else
            { return 0; }
        }

        /// <summary>
        /// 属性 个数
        /// </summary>
        public int Count
        {
            get
            {
                // 检查参数
                if (core == null) { return 0; }

                // 分情况 检查是否显示项目
                if (ShowCommentedOnly || ShowUsedOnly)
                {
                    // The root context's count is the number of visible entries in the whole tree.
                    return GetWantCount(core.GetRootContext());
                }
                else
                { return core.Count; }
            }
        }

        /// <summary>
        /// 是否只读的
        /// </summary>
        public bool IsReadOnly { get { return true; } }
        /// <summary>
        /// 是否固定大小
        /// </summary>
        bool IList.IsFixedSize => true;
        /// <summary>
        /// 同步对象 IList中 返回null
        /// </summary>
        object ICollection.SyncRoot => null;
        /// <summary>
        /// 是否可同步 IList中 返回false
        /// </summary>
        bool ICollection.IsSynchronized => false;

        /// <summary>
        /// 设置 获取或设置指定下标的值
        /// </summary>
        object IList.this[int index] { get { return this[index]; } set { } }
        /// <summary>
        /// 索引器（获取） 获取或设置指定下标的值
        /// </summary>
        /// <param name="index">指定下标</param>
        /// <returns>指定下标的值</returns>
        public IValInfo this[int index]
        {
            get
            {
                // 检查参数
                if (core == null) { return null; }

                // 按显示项目分情况
                if (ShowCommentedOnly || ShowUsedOnly)
                {
                    // 根据上下文方法获取
                    return core.GetValueWithContextMethods(
                        (_ctx_this, _ctx_left, _ctx_right) =>
                        {
                            // The first delegate receives a node's context and its children's
                            // contexts and returns a direction. It gives 0 with no children, -1
                            // with only a left child and 1 with only a right child. With both
                            // children it gives -1 if index is below the left child's visible
                            // count and 1 otherwise.
                            if (_ctx_left == null && _ctx_right == null)
                            { return 0; }
                            else if (_ctx_left != null && _ctx_right == null)
                            { return -1; }
                            else if (_ctx_left != null && _ctx_right != null)
                            {
                                // Example: if the left child shows 5 entries, index 3 gives -1 and
                                // index 7 gives 1. The third delegate below subtracts the left
                                // child's count, turning 7 into 2. index is the indexer's own
                                // parameter, captured and changed here, so each call starts from
                                // the caller's value.
                                if (index < GetWantCount(_ctx_left))
                                { return -1; }
                                else
                                { return 1; }
                            }
                            else
                            { return 1; }
                        },
                        null,
                        (_ctx_this, _ctx_left, _ctx_right) =>
                        { index -= GetWantCount(_ctx_left); });
                }
                else
                {
                    // 直接使用索引查询返回
                    return ((IQList<IValInfo>)core)[index];
                }
            }
            // Assignments are ignored, consistent with IsReadOnly returning true.
            set { }
        }

        /// <summary>
        /// 获取指定值在集合中的下标
        /// </summary>
        /// <param name="item">指定值</param>
        /// <returns>指定值在集合中的下标</returns>
        public int IndexOf(IValInfo item)
        {
            // 检查参数
            if (item == null) { return -1; }
            if (core == null) { return -1; }

            // 获取区间树结点 返回位置
            if (ShowCommentedOnly || ShowUsedOnly)
            {
                // With a filter active, the position is found by walking the filtered enumeration,
                // so the cost grows with the number of entries.
                int i = 0;
                foreach (IValInfo _vi in this)
                {
                    // Entries match by Idx compared as uint, not by reference, so a different
                    // IValInfo with the same Idx still yields that position.
                    if ((uint)_vi.Idx == (uint)item.Idx) { return i; }
                    i++;
                }
                return -1;
            }
            // Without a filter, the tree locates the node by key, and any exception from GetNode
            // or IndexOf is reported as -1.
            try
            { return core.IndexOf(core.GetNode((uint)item.Idx)); }
            catch (Exception)
            { return -1; }
        }
        /// <summary>
        /// 获取指定值在集合中的下标
        /// </summary>
        /// <param name="item">指定值</param>
        /// <returns>指定值在集合中的下标</returns>
        int IList.IndexOf(object item)
        {
            // Values that are not IValInfo, including null, give -1.
            if (!(item is IValInfo)) { return -1; }
            return IndexOf((IValInfo)item);
        }

        /// <summary>
        /// 在指定下标插入指定值
        /// </summary>
        /// <param name="index">指定下标</param>
        /// <param name="item">指定值</param>
        public void Insert(int index, IValInfo item) { }
        /// <summary>
        /// 在指定下标插入指定值
        /// </summary>
        /// <param name="index">指定下标</param>
        /// <param name="item">指定值</param>
        void IList.Insert(int index, object item)
        {
            // This forwards to the generic Insert, which does nothing; arguments of other types
            // are ignored.
            if (item is IValInfo)
            { this.Insert(index, (IValInfo)item); }
        }
        /// <summary>
        /// 在指定下标移除值
        /// </summary>
        /// <param name="index">指定下标</param>
        public void RemoveAt(int index) { }

        /// <summary>
        /// 添加指定值
        /// </summary>
        /// <param name="item">指定值</param>
        public void Add(IValInfo item) { }

        /// <summary>
        /// 清空值集合
        /// </summary>
        public void Clear() { }

        /// <summary>
        /// 判断指定值是否在集合中
        /// </summary>
        /// <param name="item">指定值</param>
        /// <returns>如果在集合中 返回true 否则 返回false</returns>
        public bool Contains(IValInfo item) { return IndexOf(item) >= 0; }

        /// <summary>
        /// 将值集合复制到指定数组
        /// </summary>
        /// <param name="array">指定数组</param>
        /// <param name="arrayIndex">将值集合复制到指定数组的下标</param>
        public void CopyTo(IValInfo[] array, int arrayIndex)
        {
            // 检查参数
            if (core == null) { return; }

            int a;
            // a walks the destination slots and a - arrayIndex is the source position, so
            // arrayIndex 2 puts this[0] into array[2]. Copying stops when the array is full or
            // core.Count items have been copied.
            for (a = arrayIndex; a < array.Length && a - arrayIndex < core.Count; a++)
            { array[a] = this[a - arrayIndex]; }
        }

        /// <summary>
        /// 移除指定值
        /// </summary>
        /// <param name="item">指定值</param>
        /// <returns>总是返回false</returns>
        public bool Remove(IValInfo item) { return false; }

        /// <summary>
        /// 获取遍历器 用于遍历该列表
        /// </summary>
        /// <returns>用于遍历该列表的遍历器</returns>
        public IEnumerator<IValInfo> GetEnumerator()
        {
            // 分情况处理
            if (ShowCommentedOnly || ShowUsedOnly)
            {
                // 因为无法获取上下文 所以只能过滤遍历
                return (from _vi in (IEnumerable<KeyValuePair<uint, IValInfo>>)core where _vi.Value != null && GetWantCount(_vi.Value) > 0 select _vi.Value).GetEnumerator();
            }
            else
            {
                // 因为这两个操作完全符合遍历结果 所以直接调用下层的遍历器即可
                return new QListEnum<IValInfo>(core);
            }
        }
        /// <summary>
        /// 获取遍历器 用于遍历该列表
        /// </summary>
        /// <returns>用于遍历该列表的遍历器</returns>
        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
        /// <summary>
        /// 添加指定值
        /// </summary>
        /// <param name="value">指定值</param>
        /// <returns>添加的值的下标 或 -1 表示添加失败</returns>
        int IList.Add(object value) { return -1; }
        /// <summary>
        /// 判断指定值是否在集合中
        /// </summary>
        /// <param name="value">指定值</param>
        /// <returns>如果在集合中 返回true 否则 返回false</returns>
        bool IList.Contains(object value)
        {
            if (!(value is IValInfo)) { return false; }
            return Contains((IValInfo)value);
        }
        /// <summary>
        /// 移除指定值
        /// </summary>
        /// <param name="value">指定值</param>
        void IList.Remove(object value) { }
        /// <summary>
        /// 将值集合复制到指定数组
        /// </summary>
        /// <param name="array">指定数组</param>
        /// <param name="index">将值集合复制到指定数组的下标</param>
        void ICollection.CopyTo(Array array, int index)
        {
            int a;
            for (a = index; a < array.Length; a++)
            {
                // this.Count honours the filter flags and is evaluated again on every pass.
                if (a - index >= this.Count) { break; }
                array.SetValue(this[a - index], a);
            }
        }

        /// <summary>
        /// 数据集改变事件
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        /// <summary>
        /// 处理数据集改变事件<para/>
        /// 注意当设置不支持的项的时候
        /// 将扩展到 集合重置事件 此时只需要重绘界面即可
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">事件参数</param>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // While filtering, the positions in the tree's event do not match positions in this
            // list, so a Reset is sent instead of forwarding e.
            try
            { CollectionChanged?.Invoke(this, (ShowCommentedOnly || ShowUsedOnly) ? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset) : e); }
            catch (NotSupportedException)
            {
                // If a handler rejects the arguments with NotSupportedException, a Reset is raised
                // instead, and any exception from that retry is swallowed.
                try
                {
                    // 触发数据集重置事件
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
                catch (Exception) { }
            }
        }
        /// <summary>
        /// 处理上下文值 改变事件
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">事件参数</param>
        private void OnContextValueChanged(object sender, EventArgs e)
        {
            // 分情况处理
            if (ShowCommentedOnly || ShowUsedOnly)
            {
                // A context change can alter which entries pass the filter, so it is announced as
                // a Reset, but only while a flag is set; otherwise it raises nothing.
                try
                {
                    // 触发数据集重置事件
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
                catch (Exception) { }
            }
        }
    }
}
