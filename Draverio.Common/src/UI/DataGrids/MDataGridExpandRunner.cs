/*
 * Applies extend-by-drag operations to a bound list. Both Execute overloads treat a column's
 * source rows as a series when the first row allows increase, there are at least two rows, and
 * SameDelta holds for each later row. A series is continued from the first two rows; otherwise the
 * source rows repeat cyclically. The dragging overload only sets preview text, while the drop
 * overload grows the list through the creator and writes values with the grid frozen.
 */
using System;
using System.Collections.Generic;

namespace Draverio.Common.UI.DataGrids
{
    /// <summary>
    /// 拉动单元格向下扩张时运行的管理类
    /// </summary>
    /// <typeparam name="T">与之绑定的原始数据类型</typeparam>
    public class MDataGridExpandRunner<T> : System.IDisposable
        where T : IMDataGridExpanableItem
    {
        private MDataGrid datagrid;
        private Func<T> creator;
        private IList<T> list;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_datagrid">与之关联的<see cref="UI.DataGrids.MDataGrid"/></param>
        /// <param name="_list">原始数据列</param>
        /// <param name="_creator">以顺序的列表复制出数据时,生成新数据的方式</param>
        public MDataGridExpandRunner(MDataGrid _datagrid, IList<T> _list, Func<T> _creator)
        {
            this.datagrid = _datagrid;
            this.list = _list;
            this.creator = _creator;
        }

        public void Dispose()
        {
            this.datagrid = null;
            this.list = null;
            this.creator = null;
        }

        /// <summary>
        /// 执行之前记录的命令
        /// </summary>
        /// <param name="e"></param>
        public void Execute(MDataGridExpandDraggingEventArgs e)
        {
            if (this.list[e.Start].CanIncreace(e.Column) && e.Count > 1)
            {
                var start = this.list[e.Start];
                var next1 = this.list[e.Start + 1];

                var same = true;
                // With Count 2 the loop body never runs, so any two rows that allow increase count
                // as a series.
                for (var mi_loop = e.Start + 2; mi_loop < e.Start + e.Count; mi_loop++)
                {
                    if (!this.list[mi_loop].SameDelta(e.Column, this.list[mi_loop - 1], start, next1))
                        same = false;
                    if (!same) break;
                }

                if (same)
                {
                    // The last source row produces the preview, with the first two rows as the
                    // pattern and Expand passed through.
                    e.Text = this.list[e.Start + e.Count - 1].GetText(e.Column, this.list[e.Start + e.Count - 1], start, next1, e.Expand);
                    return;
                }
            }

            // The cyclic fallback picks the source row the cell would copy: with Start 4, Count 3
            // and Expand 5, index is 4 + 4 % 3 = 5.
            var index = e.Start + (e.Expand - 1) % e.Count;
            e.Text = this.list[index].GetText(e.Column);
        }

        /// <summary>
        /// 执行之前记录的命令
        /// </summary>
        /// <param name="e"></param>
        public void Execute(MDataGridExpandDropEventArgs e)
        {
            if (e.Expand <= 0) return;

            if (this.datagrid != null) this.datagrid.IsFreeze = true;
            // Appends creator items until the list holds Start + Count + Expand rows; with no
            // creator, the call ends without writing any values.
            while (this.list.Count < e.Start + e.Count + e.Expand)
            {
                if (this.creator == null)
                {
                    if (this.datagrid != null) this.datagrid.IsFreeze = false;
                    return;
                }

                var one = this.creator.Invoke();
                var index = this.list.Count;
                this.list.Add(one);
                // Growth stops if Add did not lengthen the list, which would otherwise loop
                // forever; the bounds checks below then skip missing rows.
                if (this.list.Count == index) break;
            }

            for (var mi = e.ColumnStart; mi < e.ColumnStart + e.ColumnCount; mi++)
            {
                if (this.list[e.Start].CanIncreace(mi) && e.Count > 1)
                {
                    var start = this.list[e.Start];
                    var next1 = this.list[e.Start + 1];

                    var same = true;
                    for (var mi_loop = e.Start + 2; mi_loop < e.Start + e.Count; mi_loop++)
                    {
                        if (!this.list[mi_loop].SameDelta(mi, this.list[mi_loop - 1], start, next1))
                            same = false;
                        if (!same) break;
                    }

                    if (same)
                    {
                        for (var ri = e.Start + e.Count; ri < this.list.Count && ri < e.Start + e.Count + e.Expand; ri++)
                            this.list[ri].MoveDelta(mi, this.list[ri - 1], start, next1);
                        continue;
                    }
                }

                for (var ri = e.Start + e.Count; ri < this.list.Count && ri < e.Start + e.Count + e.Expand; ri++)
                {
                    // Row ri copies the source row at the same offset modulo Count: with Start 2,
                    // Count 3 and ri 7, the index is 2 + 5 % 3 = 4.
                    var index = e.Start + (ri - e.Start) % e.Count;
                    this.list[ri].Move(mi, this.list[index]);
                }
            }

            if (this.datagrid != null) this.datagrid.IsFreeze = false;
        }
    }
}
