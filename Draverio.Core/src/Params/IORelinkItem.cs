/*
 * Models one relink entry that maps an input or output channel, given by its source address, onto
 * another channel of the same kind. The target is chosen from the sibling items held by the owning
 * IORelinkParams: X items pick from its Xs list and Y items from its Ys list. Assigning TargetItem
 * keeps the target address in step with the chosen item and raises change notifications so bound
 * views refresh. Load copies a mapping made in a different params object by finding the equivalent
 * sibling here.
 */
using Draverio.Common.Params;
using Draverio.Common.Programs.Values;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Params
{
    public class IORelinkItem
        : IIORelinkItem, System.ComponentModel.INotifyPropertyChanged
    {
        private IORelinkParams parent;
        private IValBaseType iobase;
        private int sourceaddress;
        private int targetaddress;
        /// <summary>
        /// Starts as this item, so a new entry maps the channel onto itself; only the TargetItem
        /// setter changes it afterwards.
        /// </summary>
        private IIORelinkItem targetitem;

        public IORelinkItem(IORelinkParams _parent, IValBaseType _iobase, int _sourceaddress, int _targetaddress)
        {
            parent = _parent;
            iobase = _iobase;
            sourceaddress = _sourceaddress;
            targetaddress = _targetaddress;
            // The constructor writes the fields directly, so no change notification is raised
            // during construction; IORelinkParams passes the same index for both addresses, so
            // source and target agree at the start.
            targetitem = this;
        }

        override public string ToString()
        {
            return Source;
        }

        public IORelinkParams Parent { get { return parent; } }
        IIORelinkParams IIORelinkItem.Parent { get { return Parent; } }
        public IValBaseType IOBase { get { return iobase; } }
        public int SourceAddress { get { return sourceaddress; } }
        public int TargetAddress { get { return targetaddress; } }
        /// <summary>
        /// The base's text followed by the address text from SXY.ToSource; ToString returns this
        /// value, so it is what a list or combo box shows for the item.
        /// </summary>
        public string Source { get { return string.Format("{0}{1}", iobase, Common.Converters.Objects.QConverters.SXY.ToSource(sourceaddress)); } }
        public string Target { get { return string.Format("{0}{1}", iobase, Common.Converters.Objects.QConverters.SXY.ToSource(targetaddress)); } }
        /// <summary>
        /// Built anew on every read, so it can be used as the choices for TargetItem without
        /// copying; an item whose base is neither X nor Y gets an empty list.
        /// </summary>
        public IList<IIORelinkItem> TargetList { get { return _GetTargetList(); } }
        public IIORelinkItem TargetItem { get { return targetitem; }set { _SetTargetItem(value); } }

        protected IList<IIORelinkItem> _GetTargetList()
        {
            if(iobase.E == Enum_IValBaseType.X)
            {
                return parent.Xs.Cast<IIORelinkItem>().ToList();
            }

            if(iobase.E == Enum_IValBaseType.Y)
            {
                return parent.Ys.Cast<IIORelinkItem>().ToList();
            }

            return new List<IIORelinkItem>();
        }

        protected void _SetTargetItem(IIORelinkItem value)
        {
            targetitem = value;
            // A null value falls back to this item's own source address, so clearing the target
            // reads as a self-mapping while TargetItem itself stays null; for source 5, setting
            // null gives TargetAddress 5.
            targetaddress = targetitem?.SourceAddress ?? sourceaddress;
            // Target is raised too because its text is derived from targetaddress, which has just
            // changed.
            IvProp("TargetItem");
            IvProp("TargetAddress");
            IvProp("Target");
        }

        public void Load(IIORelinkItem that)
        {
            // Matches by base and source address because that's items belong to another params
            // object; with no match the target is null, which resets the channel to itself.
            // A null that.TargetItem also resets the channel to itself.
            TargetItem = that.TargetItem == null ? null : TargetList.FirstOrDefault(_target => _target.IOBase == that.TargetItem.IOBase && _target.SourceAddress == that.TargetItem.SourceAddress);
        }

        #region INotifyPropertyChanged

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name)); }

        #endregion
    }
}
