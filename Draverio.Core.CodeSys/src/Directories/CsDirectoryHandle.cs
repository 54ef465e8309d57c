/*
 * Represents one node of a directory tree, holding a parent link, a list of child handles, its own
 * Guid, two further parent Guids and an arbitrary data payload. Every property setter raises
 * PropertyChanging before it stores the new value and PropertyChanged after. Setting Parent does
 * not add the node to that parent's Items, and adding to Items does not set Parent, so callers
 * keep both sides consistent. The indexer returns null instead of throwing when the index is out
 * of range.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.Directories;

namespace Draverio.Core.CodeSys.Directories
{
    public class CsDirectoryHandle : ICsDirectoryHandle, IQList<ICsDirectoryHandle>, INotifyPropertyChanging, INotifyPropertyChanged
    {
        public CsDirectoryHandle()
        {
            // Values set here go straight into the fields, so construction raises no change
            // events.
            parent = null;
            guid = new Guid();
            items = new List<CsDirectoryHandle>();
        }

        private CsDirectoryHandle parent;

        public CsDirectoryHandle Parent
        {
            get { return parent; }
            set { _SetParent(value);  }
        }
        ICsDirectoryHandle ICsDirectoryHandle.Parent
        {
            get { return Parent; }
            set { Parent = (CsDirectoryHandle)value; }
        }

        private Guid guid;

        public Guid Guid
        {
            get { return guid; }
            set { _SetGuid(value); }
        }

        private Guid logicparentguid;

        public Guid LogicParentGuid
        {
            get { return logicparentguid; }
            set { _SetLogicParentGuid(value); }
        }

        private Guid faceparentguid;

        public Guid FaceParentGuid
        {
            get { return faceparentguid; }
            set { _SetFaceParentGuid(value); }
        }

        private object data;

        public object Data
        {
            get { return data; }
            set { _SetData(value);  }
        }

        private List<CsDirectoryHandle> items;

        /// <summary>
        /// Exposes the live list. Adding or removing children raises no property events and leaves
        /// the children's Parent unchanged.
        /// </summary>
        public IList<CsDirectoryHandle> Items
        {
            get { return items; }
        }

        public int Count
        {
            get { return items.Count(); }
        }

        /// <summary>
        /// For example, with three children, ids 0 to 2 return a child and -1 or 3 return null.
        /// </summary>
        public ICsDirectoryHandle this[int id]
        {
            get { return id >= Count || id < 0 ? null : items[id]; }
        }

        /// <summary>
        /// The changing event fires while the old value is still stored, and the changed event
        /// fires after the new one is in place. This holds even when the value is the same.
        /// </summary>
        protected void _SetParent(CsDirectoryHandle value)
        {
            IvProp0("Parent");
            parent = value;
            IvProp1("Parent");
        }

        protected void _SetGuid(Guid value)
        {
            IvProp0("Guid");
            guid = value;
            IvProp1("Guid");
        }

        protected void _SetLogicParentGuid(Guid value)
        {
            IvProp0("LogicParentGuid");
            logicparentguid = value;
            IvProp1("LogicParentGuid");
        }

        protected void _SetFaceParentGuid(Guid value)
        {
            IvProp0("FaceParentGuid");
            faceparentguid = value;
            IvProp1("FaceParentGuid");
        }

        protected void _SetData(object value)
        {
            IvProp0("Data");
            data = value;
            IvProp1("Data");
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Both events are raised with this node as the sender and the property name as a string.
        /// </summary>
        protected void IvProp0(string name)
        {
            if (PropertyChanging != null)
                PropertyChanging.Invoke(this, new PropertyChangingEventArgs(name));
        }

        protected void IvProp1(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
