/*
 * Decides which variable values an export includes. IsAll accepts every non-null value. Otherwise
 * the value's base type, taken as an integer, indexes listofenum, and that slot heads a singly
 * linked chain of ExportValFilterItem joined through Next. The value passes if any item in the
 * chain accepts it. An item accepts a value when its base type matches and either the item's IsAll
 * is set or the value's index lies in [Start, Start + Count).
 */
using Draverio.Common.Dialogs.Exports.Configs;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Draverio.Dialogs.Projects.Exports.Configs
{
    /// <summary>
    /// 过滤变量值
    /// </summary>
    public class ExportValFilter : IExportValFilter, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// 是否是全部
        /// </summary>
        private bool isall;

        /// <summary>
        /// 数据项组
        /// </summary>
        private List<ExportValFilterItem> list;

        /// <summary>
        /// 枚举数组
        /// </summary>
        private List<ExportValFilterItem> listofenum;
        
        /// <summary>
        /// IsAll starts false and both lists start empty, so a new filter passes no value.
        /// </summary>
        public ExportValFilter()
        {
            list = new List<ExportValFilterItem>();
            listofenum = new List<ExportValFilterItem>();

            isall = false;
        }

        /// <summary>
        /// Empties and drops both lists. The items in them are not disposed.
        /// </summary>
        public void Dispose()
        {
            list?.Clear();
            listofenum?.Clear();
            list = null;
            listofenum = null;
        }

        /// <summary>
        /// 是否是全部
        /// </summary>
        public bool IsAll
        {
            get { return isall; }
            set { isall = value; }
        }

        /// <summary>
        /// 数据项组
        /// </summary>
        public IList<ExportValFilterItem> List
        {
            get { return list; }
        }

        /// <summary>
        /// 枚举数组
        /// </summary>
        public IList<ExportValFilterItem> ListOfEnum
        {
            get { return listofenum; }
        }

        /// <summary>
        /// 测试是否过滤
        /// </summary>
        /// <param name="vi">变量值</param>
        /// <returns>是否被过滤</returns>
        public bool Assert(IValInfo vi)
        {
            // A null value never passes, even when IsAll is set.
            if (vi == null) return false;
            if (isall) return true;

            // For example, if vi.Bas.E converts to 2, only the chain at listofenum[2] is
            // consulted.
            int i = (int)vi.Bas.E;
            // A negative index or one past the end passes nothing, so listofenum needs a slot for
            // every base-type value up to the highest one that should be able to pass.
            if (i < 0 || i >= listofenum.Count()) return false;
            // A null slot ends the loop at once and the value is rejected. Otherwise the walk
            // stops at the first item that accepts.
            for (ExportValFilterItem f = listofenum[i]; f != null; f = f.Next)
            {
                if (f.Assert(vi)) return true;
            }

            return false;
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name only when a handler is attached.
        /// </summary>
        protected void IvProp(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }

    /// <summary>
    /// 过滤数据项
    /// </summary>
    public class ExportValFilterItem
    {
        /// <summary>
        /// 是否是全部
        /// </summary>
        private bool isall;

        /// <summary>
        /// 基本类型
        /// </summary>
        private IValBaseType bas;

        /// <summary>
        /// 起始索引
        /// </summary>
        private int start;

        /// <summary>
        /// 数量
        /// </summary>
        private int count;

        /// <summary>
        /// 下一项
        /// </summary>
        private ExportValFilterItem next;

        /// <summary>
        /// Start and Count default to 0, so a new item with IsAll false accepts no index until
        /// Count is set.
        /// </summary>
        public ExportValFilterItem(ExportValFilter _parent, IValBaseType _bas)
        {
            parent = _parent;
            bas = _bas;
        }

        /// <summary>
        /// 上级
        /// </summary>
        private ExportValFilter parent;

        public ExportValFilter Parent { get { return parent; } }

        /// <summary>
        /// 是否是全部
        /// </summary>
        public bool IsAll
        {
            get { return isall; }
            set { isall = value; }
        }

        /// <summary>
        /// 基本类型
        /// </summary>
        public IValBaseType Bas
        {
            get { return bas; }
            set { bas = value; }
        }

        /// <summary>
        /// 起始索引
        /// </summary>
        public int Start
        {
            get { return start; }
            set { start = value; }
        }

        /// <summary>
        /// 数量
        /// </summary>
        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        /// <summary>
        /// 下一项
        /// </summary>
        public ExportValFilterItem Next
        {
            get { return next; }
            set { next = value; }
        }

        /// <summary>
        /// 测试是否过滤
        /// </summary>
        /// <param name="vi">变量值</param>
        /// <returns>是否被过滤</returns>
        public bool Assert(IValInfo vi)
        {
            // An item with no base type rejects every value.
            if (vi == null || bas == null) return false;

            // The base type must match before IsAll is checked, so IsAll accepts every index of
            // this one base type only.
            if (vi.Bas.E != bas.E) return false;
            if (isall) return true;

            // The range is half-open. For example, Start 10 and Count 5 accept Idx 10 through 14
            // and reject 15.
            if (vi.Idx < start || vi.Idx >= (start + count)) return false;
            return true;
        }
    }
}
