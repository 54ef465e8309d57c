/*
 * Holds the divide-factor index for one hardware filter slot of a FilterParams and raises
 * PropertyChanged on every property write. FilterParams creates one of these for each of the first
 * 16 input positions and copies DivideIndex to and from files, headers and device data.
 */
using Draverio.Common.Files;
using Draverio.Common.Params;
using System.ComponentModel;

namespace Draverio.Core.Params
{
    public class FilterHardware : IFilterHardware
    {
        #region 构造

        public FilterHardware(FilterParams _parent, int _id)
        {
            this.parent = _parent;
            this.id = _id;
        }

        public void Dispose()
        {
            this.parent = null;
        }

        public override string ToString()
        {
            // Names the slot after the input at the same position in FilterParams.G_InputEntries.
            // An ID outside that table yields null instead of throwing.
            if (id < 0 || id >= FilterParams.G_InputEntries.Length) return null;
            return FilterParams.G_InputEntries[id];
        }

        #endregion

        #region 属性

        // 父类。
        private FilterParams parent;
        public FilterParams Parent { get => parent; set => _SetParent(value); }
        /// <summary>
        /// Assigning through the interface casts to FilterParams, so any other IFilterParams
        /// implementation raises InvalidCastException; null passes through.
        /// </summary>
        IFilterParams IFilterHardware.Parent { get => Parent; set => Parent = (FilterParams)value; }

        // 索引。
        private int id;
        public int ID { get => id; set => _SetID(value); }

        // 分频系数。
        private int divideindex;
        /// <summary>
        /// Selects an entry of FilterParams.G_DivideFactors; the value is not range-checked here.
        /// </summary>
        public int DivideIndex { get => divideindex; set => _SetDivideIndex(value); }

        // (内部)。
        protected void _SetParent(FilterParams value) { parent = value; IvProp("Parent"); }
        protected void _SetID(int value) { id = value; IvProp("ID"); }
        protected void _SetDivideIndex(int value) { divideindex = value; IvProp("DivideIndex"); }
        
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
