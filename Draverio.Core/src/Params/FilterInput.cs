/*
 * Holds the filter time index for one input of a FilterParams, raising a change notification on
 * each property write; FilterParams keeps one of these per entry of G_InputEntries.
 */
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Programs.Values;
using System.ComponentModel;

namespace Draverio.Core.Params
{
    public class FilterInput : IFilterInput
    {
        #region 构造

        public FilterInput(FilterParams _parent, int _id)
        {
            // Goes through the setters, so Parent and ID notifications fire during construction,
            // before any handler can be attached.
            this.Parent = _parent;
            this.ID = _id;
        }

        public void Dispose()
        {
            // Only detaches the parent, which raises a Parent notification; handlers attached to
            // PropertyChanged stay attached.
            this.Parent = null;
        }

        public override string ToString()
        {
            if (id < 0 || id >= FilterParams.G_InputEntries.Length) return null;
            return FilterParams.G_InputEntries[id];
        }

        #endregion

        #region 属性

        // 父类。
        private FilterParams parent;
        public FilterParams Parent { get => parent; set => _SetParent(value); }
        IFilterParams IFilterInput.Parent { get => Parent; set => Parent = (FilterParams)value; }

        // 索引。
        private int id;
        public int ID { get => id; set => _SetID(value); }

        // 过滤时间。
        private int timeindex;
        /// <summary>
        /// Index into FilterParams.G_InputTimes, where 0 is the "0" entry. Save0 sends it to the
        /// device as 2 raised to this index, or as 0 for index 0.
        /// </summary>
        public int TimeIndex { get => timeindex; set => _SetTimeIndex(value); }

        // (内部)。
        protected void _SetParent(FilterParams value) { parent = value; IvProp("Parent"); }
        protected void _SetID(int value) { id = value; IvProp("ID"); }
        protected void _SetTimeIndex(int value) { timeindex = value; IvProp("TimeIndex"); }

        #endregion

        #region 通知

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// (内部)
        /// </summary>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
