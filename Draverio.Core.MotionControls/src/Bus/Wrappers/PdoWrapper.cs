/*
 * Wraps one PDO of an EtherCAT slave: its index, name, sync manager number, excluded PDOs, and a
 * list of entry wrappers built from the description. Assigning Pdo replaces all of these at once
 * and disposes the old entries. BitSize and ByteSize are summed from the entries on each read and
 * are not stored. The owning slave and the sync manager wrapper are not serialized. OnDeserialized
 * rebuilds the entries with this PDO as owner and looks the sync manager up again in Parent by its
 * number.
 */
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.MotionControls.Bus.Wrappers;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Draverio.Core.MotionControls.Bus.Wrappers
{
    /// <summary>
    /// A PDO of an EtherCAT slave with its entries. By the CoE numbering, indices 0x1600-0x17FF
    /// are RxPDOs (master to slave) and 0x1A00-0x1BFF TxPDOs (slave to master).
    /// </summary>
    [Serializable]
    public class PdoWrapper : IPdoWrapper, ISerializable
    {
        private EtherCatSlave parent;
        private string moduletype;
        private HexDecValue index;
        private NameType name;
        private int? sm;
        private ISmWrapper smwrapper;
        private List<HexDecValue> excludes = new List<HexDecValue>();
        private List<IPdoEntryWrapper> entries = new List<IPdoEntryWrapper>();

        public PdoWrapper(EtherCatSlave _parent, IPdoType _pdo, ISmWrapper _sm, string _moduletype = null)
        {
            parent = _parent;
            moduletype = _moduletype;
            smwrapper = _sm;
            // Parent, module type and sync manager are set before Pdo, whose setter then builds
            // entries that receive this wrapper.
            Pdo = _pdo;
        }

        public void Dispose()
        {
            entries.ForEach(e => e.Dispose());
            entries.Clear();
            smwrapper = null;
            parent = null;
        }

        public EtherCatSlave Parent
        {
            get { return parent; }
            set { parent = value; IvProp(nameof(Parent)); }
        }
        IEtherCatSlave IPdoWrapper.Parent { get { return Parent; } }

        public string ModuleType { get { return moduletype; } }

        /// <summary>
        /// Takes index, name, sync manager, excludes and entries from the description.
        /// </summary>
        public IPdoType Pdo
        {
            set
            {
                // The index is assigned before the entries are created, because each new
                // PdoEntryWrapper reads IsTxPdo through this wrapper while building its
                // categories.
                index = value.Index;
                name = value.Name;
                sm = value.Sm;
                // Null Excludes or Entries in the description become empty lists.
                excludes = value.Excludes?.ToList() ?? new List<HexDecValue>();
                // Old entries are disposed before being replaced by a new list, so a reference to
                // the old Entries list no longer follows this wrapper.
                entries.ForEach(e => e.Dispose());
                entries = (value.Entries ?? new List<IEntryType>())
                    .Select(e => (IPdoEntryWrapper)new PdoEntryWrapper(this, e)).ToList();
                IvProp(nameof(Entries));
                IvProp(nameof(BitSize));
                IvProp(nameof(ByteSize));
            }
        }

        public IList<IPdoEntryWrapper> Entries { get { return entries; } }
        public IList<HexDecValue> Excludes { get { return excludes; } }
        public HexDecValue Index { get { return index; } }
        /// <summary>
        /// Recomputed on every read: entries of 16, 16 and 8 bits give 40 bits and ByteSize 5, and
        /// no entries give 0.
        /// </summary>
        public int BitSize { get { return entries.Sum(e => e.BitSize); } }
        public int ByteSize { get { return (BitSize + 7) / 8; } }
        public NameType Name { get { return name; } }
        public int? Sm { get { return sm; } }

        public ISmWrapper SmWrapper
        {
            get { return smwrapper; }
            set { smwrapper = value; IvProp(nameof(SmWrapper)); }
        }

        public bool IsRxPdo { get { return index.Value >= 0x1600 && index.Value <= 0x17FF; } }
        /// <summary>
        /// An index in neither range, such as 0x1800, makes both false, and its entries then count
        /// as outputs.
        /// </summary>
        public bool IsTxPdo { get { return index.Value >= 0x1A00 && index.Value <= 0x1BFF; } }

        #region Serializable
        private SerializationInfo _info;

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        protected PdoWrapper(SerializationInfo info, StreamingContext context)
        {
            this._info = info;
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ModuleType", moduletype);
            info.AddValue("Index", index.Value);
            info.AddValue("Name", name.Content);
            info.AddValue("Sm", sm, typeof(int?));
            info.AddValue("Excludes", excludes.Select(x => x.Value).ToArray(), typeof(uint[]));
            // Every entry must be a PdoEntryWrapper, because the cast throws for any other
            // implementation. Parent and SmWrapper are left out; only the sync manager number is
            // stored.
            info.AddValue("Entries", entries.Cast<PdoEntryWrapper>().ToList(), typeof(List<PdoEntryWrapper>));
        }

        /// <summary>
        /// Runs after Parent is set; the sync manager is found again by its number in the parent.
        /// </summary>
        public void OnDeserialized()
        {
            if (this._info == null) return;
            var info = this._info;
            // Cleared before reading, so repeated calls return at once.
            this._info = null;
            moduletype = info.GetString("ModuleType");
            index = info.GetUInt32("Index");
            name = new NameType { Content = info.GetString("Name") };
            sm = (int?)info.GetValue("Sm", typeof(int?));
            excludes = ((uint[])info.GetValue("Excludes", typeof(uint[]))).Select(x => (HexDecValue)x).ToList();
            var list = (List<PdoEntryWrapper>)info.GetValue("Entries", typeof(List<PdoEntryWrapper>));
            // Each entry gets this wrapper as Pdo before its own OnDeserialized, so it can tell
            // whether it is an input.
            list.ForEach(e => { e.Pdo = this; e.OnDeserialized(); });
            entries = list.Cast<IPdoEntryWrapper>().ToList();
            // Example: Sm 2 with four sync managers in the parent gives Sms[2]; a null Sm, a
            // missing parent or list, or a number past the end gives null. No notifications are
            // raised here.
            smwrapper = sm.HasValue && parent?.Sms != null && sm.Value < parent.Sms.Count ? parent.Sms[sm.Value] : null;
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string propname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }
    }
}
