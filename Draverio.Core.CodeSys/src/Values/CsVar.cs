/*
 * Models one variable declared in a POU: its section kind and owner are fixed at construction, and
 * its name, type, initial value, C naming and storage flags can be changed, each change notifying
 * listeners through IvProp. The two storage tests sort variables between static storage and the
 * POU's local table. IsLocalStored calls IsStaticStored first, so the retain and persistent flags
 * outrank the section kind. A variable whose kind is in neither switch list is neither static nor
 * local.
 */
namespace Draverio.Core.CodeSys.Values
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using Draverio.Common.Programs.CodeSys;
    using Draverio.Common.Programs.CodeSys.Monitors;
    using Draverio.Common.Programs.CodeSys.Values;

    /// <summary>
    /// A variable declared in a POU: its section, name, type, initial value and the place the C
    /// code gives it. Every setter raises PropertyChanged.
    /// </summary>
    public class CsVar : ICsVar
    {
        /// <summary>
        /// The section kind is set only by the constructor, so E never changes after construction,
        /// and the storage tests depend on it and the two flags alone.
        /// </summary>
        private Enum_CsVar e;
        private Pou ownerpou;
        private string name;
        private ICsDataType datatype;
        private string initial;
        /// <summary>
        /// Created empty in the constructor, so InitialMembers is never null. Callers fill the
        /// returned list directly, and adding to it raises no PropertyChanged.
        /// </summary>
        private List<string> initialmembers;
        private int memoryoffset;
        private string cname;
        private string ctype;
        private bool isconstant;
        private bool isretain;
        private bool ispersistant;
        private ICsMonitorObject monitor;

        public CsVar(Enum_CsVar _e, Pou _ownerpou)
        {
            this.e = _e;
            this.ownerpou = _ownerpou;
            this.initialmembers = new List<string>();
        }

        public Enum_CsVar E { get { return this.e; } }
        public IPou OwnerPou { get { return this.ownerpou; } }
        public string Name { get { return this.name; } set { this.name = value; this.IvProp("Name"); } }
        public ICsDataType DataType { get { return this.datatype; } set { this.datatype = value; this.IvProp("DataType"); } }
        public string Initial { get { return this.initial; } set { this.initial = value; this.IvProp("Initial"); } }
        public IList<string> InitialMembers { get { return this.initialmembers; } }
        public int MemoryOffset { get { return this.memoryoffset; } set { this.memoryoffset = value; this.IvProp("MemoryOffset"); } }
        public string CName { get { return this.cname; } set { this.cname = value; this.IvProp("CName"); } }
        public string CType { get { return this.ctype; } set { this.ctype = value; this.IvProp("CType"); } }
        public bool IsConstant { get { return this.isconstant; } set { this.isconstant = value; this.IvProp("IsConstant"); } }
        public bool IsRetain { get { return this.isretain; } set { this.isretain = value; this.IvProp("IsRetain"); } }
        public bool IsPersistant { get { return this.ispersistant; } set { this.ispersistant = value; this.IvProp("IsPersistant"); } }

        /// <summary>
        /// The monitor object bound while the POU is online; null otherwise.
        /// </summary>
        public ICsMonitorObject Monitor { get { return this.monitor; } set { this.monitor = value; this.IvProp("Monitor"); } }

        /// <summary>
        /// Globals, statics, externals, instances and retained or persistent variables keep their
        /// value between calls, in the static storage.
        /// </summary>
        public bool IsStaticStored()
        {
            // The flags win over the kind. For example, a Local with IsRetain set returns true
            // here, so IsLocalStored returns false for it.
            if (this.isretain || this.ispersistant) { return true; }
            switch (this.e)
            {
                case Enum_CsVar.Global:
                case Enum_CsVar.Static:
                case Enum_CsVar.External:
                case Enum_CsVar.Instance:
                case Enum_CsVar.Retain:
                case Enum_CsVar.Persistant:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Inputs, outputs, in-outs, locals and temporaries live in the POU's local table.
        /// </summary>
        public bool IsLocalStored()
        {
            // Tested first so that a retained or persistent In, Out or Local counts as static
            // only, never as both static and local.
            if (this.IsStaticStored()) { return false; }
            switch (this.e)
            {
                case Enum_CsVar.In:
                case Enum_CsVar.Out:
                case Enum_CsVar.InOut:
                case Enum_CsVar.Local:
                case Enum_CsVar.Temp:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns the name field, which stays null until Name is first set.
        /// </summary>
        public override string ToString() { return this.name; }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            // With no subscriber the null-conditional call does nothing. Otherwise the handlers
            // run inside the setter, after the new value has been stored.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion
    }
}
