/*
 * Moves a block of rows in a bound list to a new position when a row drag completes. The list is
 * split into the dragged rows and the rest, then rebuilt as the rest before the target, the
 * dragged rows, and the rest after it, with the grid frozen meanwhile. A start row at or past the
 * end instead inserts one creator item at TargetY. A negative start, a target inside the block or
 * a target beyond the remaining rows leaves the list unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Common.UI.DataGrids
{
    public class MDataGridMoveRunner<T> : System.IDisposable
    {
        private MDataGrid datagrid;
        private Func<T> creator;
        private IList<T> list;

        public MDataGridMoveRunner(MDataGrid _datagrid, IList<T> _list, Func<T> _creator)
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
        public void Execute(MDataGridMoveEventArgs e)
        {
            if (this.datagrid != null) this.datagrid.IsFreeze = true;

            // 在文档末端增加一项,此处不应有多个项被同时创建
            if (e.Row >= this.list.Count)
            {
                if (this.creator == null)
                {
                    if (this.datagrid != null) this.datagrid.IsFreeze = false;
                    return;
                }
                
                var one = this.creator.Invoke();
                if (one == null)
                {
                    if (this.datagrid != null) this.datagrid.IsFreeze = false;
                    return;
                }

                this.list.Insert(e.TargetY, one);
                if (this.datagrid != null) this.datagrid.IsFreeze = false;
                return;
            }

            if (e.Row < 0)
            {
                if (this.datagrid != null) this.datagrid.IsFreeze = false;
                return;
            }

            var l1 = new List<T>();
            var l2 = new List<T>();
            var targety = e.TargetY;
            // Dropping inside the dragged block would not change the order, so nothing is done.
            if (targety >= e.Row && targety < e.Row + e.RowCount)
            {
                if (this.datagrid != null) this.datagrid.IsFreeze = false;
                return;
            }

            // A target below the block is shifted up by the block size because it indexes the list
            // without the block: Row 1, RowCount 2 and TargetY 5 give targety 3, placing the block
            // just before the old row 5.
            if (targety >= e.Row + e.RowCount)
                targety -= e.RowCount;

            for (var mi = 0; mi < this.list.Count; mi++)
            {
                if (mi >= e.Row && mi < e.Row + e.RowCount)
                    l2.Add(this.list[mi]);
                else
                    l1.Add(this.list[mi]);
            }

            // A value equal to l1.Count is allowed and places the block at the end.
            if (targety > l1.Count())
            {
                if (this.datagrid != null) this.datagrid.IsFreeze = false;
                return;
            }

            this.list.Clear();
            for (var mi = 0; mi < targety; mi++)
                this.list.Add(l1[mi]);
            for (var mi = 0; mi < l2.Count(); mi++)
                this.list.Add(l2[mi]);
            for (var mi = targety; mi < l1.Count(); mi++)
                this.list.Add(l1[mi]);

            if (this.datagrid != null) this.datagrid.IsFreeze = false;
        }
    }
}
