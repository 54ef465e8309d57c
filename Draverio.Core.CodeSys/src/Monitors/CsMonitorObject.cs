using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Memories;
using Draverio.Common.Programs.CodeSys.Monitors;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Core.CodeSys.Monitors
{
    /// <summary>
    /// One monitored item: a POU (whose variables become its children), a variable, a constant or
    /// an ST expression. It finds its memory from the memory entry of the POU that holds it,
    /// reads its value through one viewport element, and tells when the value changes.
    /// </summary>
    public class CsMonitorObject : ICsMonitorObject
    {
        private CsMonitorObject parent;
        private object relativecontext;
        private IStExpr bindingexpression;
        private CsMonitorRelative monitorrelative;
        private ICsMemoryEntry memoryentry;
        private object value;
        private string preparevalue;
        private bool isdynamicexpanded;
        private List<CsMonitorObject> children = new List<CsMonitorObject>();
        private CsMonitorViewportElement viewport;

        #region attributes
        public CsMonitorObject Parent { get { return this.parent; } set { this.parent = value; } }
        ICsMonitorObject ICsMonitorObject.Parent { get { return this.parent; } }

        /// <summary>
        /// What is monitored: an IPou, an ICsVar, an IStConst, an IStName or an IStExpr.
        /// </summary>
        public object RelativeContext { get { return this.relativecontext; } set { this.relativecontext = value; this.IvProp("RelativeContext"); } }

        public IPou Pou { get { return this.relativecontext as IPou ?? this.Variable?.OwnerPou; } }
        public ICsVar Variable { get { return this.relativecontext as ICsVar ?? (this.relativecontext as IStName)?.Variable; } }
        public IStExpr Expression { get { return this.relativecontext as IStExpr; } }
        public IStExpr BindingExpression { get { return this.bindingexpression; } set { this.bindingexpression = value; this.IvProp("BindingExpression"); } }
        public CsMonitorRelative MonitorRelative { get { return this.monitorrelative; } set { this.monitorrelative = value; } }
        ICsMonitorRelative ICsMonitorObject.MonitorRelative { get { return this.monitorrelative; } }
        public ICsMemoryEntry MemoryEntry { get { return this.memoryentry; } set { this.memoryentry = value; this.viewport = null; this.IvProp("MemoryEntry"); } }

        public ICsDataType DataType
        {
            get
            {
                if (this.Variable != null) { return this.Variable.DataType; }
                if (this.relativecontext is IStConst) { return ((IStConst)this.relativecontext).DataType; }
                return this.Expression?.Type?.DataType;
            }
        }

        public object Value
        {
            get { return this.value; }
            set
            {
                bool changed = !Equals(this.value, value);
                this.value = value;
                this.IvChanged();
                if (changed) { this.ValueInvalidated?.Invoke(this, EventArgs.Empty); }
            }
        }

        public string ShowValue
        {
            get
            {
                if (this.relativecontext is IStConst) { return ((IStConst)this.relativecontext).Text; }
                if (this.value is float) { return ((float)this.value).ToString(CultureInfo.InvariantCulture); }
                if (this.value is bool) { return (bool)this.value ? "TRUE" : "FALSE"; }
                return this.value?.ToString() ?? string.Empty;
            }
        }

        public string PrepareValue { get { return this.preparevalue; } set { this.preparevalue = value; this.IvProp("PrepareValue"); } }
        public bool IsDynamicExpanded { get { return this.isdynamicexpanded; } }

        public int Count { get { return this.children.Count; } }
        public ICsMonitorObject this[int id]
        {
            get
            {
                if (id < 0 || id >= this.children.Count) { return null; }
                return this.children[id];
            }
        }
        #endregion

        #region expand
        /// <summary>
        /// Nothing is laid out ahead: the children of a POU come with DynamicExpand.
        /// </summary>
        public void StaticExpand() { }

        /// <summary>
        /// A POU gets one child for each of its variables, made once.
        /// </summary>
        public IList<ICsMonitorObject> DynamicExpand()
        {
            if (!this.isdynamicexpanded)
            {
                IPou pou = this.relativecontext as IPou;
                if (pou != null)
                {
                    foreach (ICsVar var in pou.Variables)
                    {
                        this.children.Add(new CsMonitorObject() { parent = this, relativecontext = var });
                    }
                }
                this.isdynamicexpanded = true;
            }
            return this.children.Cast<ICsMonitorObject>().ToList();
        }

        public int CountToDynamicExpand()
        {
            if (this.isdynamicexpanded) { return 0; }
            return (this.relativecontext as IPou)?.Variables.Count ?? 0;
        }
        #endregion

        #region memory
        /// <summary>
        /// A variable held in the instance memory of the watched POU lies at its offset from
        /// that POU's entry. Constants and the retain, persistent, static and stack variables
        /// live elsewhere and get no entry, so they show no value. A POU takes the entry itself,
        /// and its children are placed from it.
        /// </summary>
        public void LocateMemoryEntry(IPou localpou, ICsMemoryEntry localpou_mementry, ICsMemoryMap mmap)
        {
            ICsVar var = this.Variable;
            if (this.relativecontext is IPou)
            {
                this.MemoryEntry = localpou_mementry;
            }
            else if (var != null && localpou_mementry != null && var.OwnerPou == localpou
                && !var.IsConstant && !var.IsRetain && !var.IsPersistant && !var.IsStaticStored() && !var.IsLocalStored())
            {
                ICsMemoryEntry entry = localpou_mementry.Clone();
                entry.Offset = localpou_mementry.Offset + var.MemoryOffset;
                this.MemoryEntry = entry;
            }
            foreach (CsMonitorObject child in this.children)
            {
                child.LocateMemoryEntry(localpou, this.memoryentry, mmap);
            }
        }

        /// <summary>
        /// One element covers the bytes of a located variable; a constant, an unlocated item and
        /// a POU have none.
        /// </summary>
        public IEnumerable<ICsMonitorViewportElement> GetViewportElements()
        {
            if (this.memoryentry == null || this.Variable == null || this.DataType == null) { yield break; }
            if (this.viewport == null)
            {
                this.viewport = new CsMonitorViewportElement(this, this.memoryentry.Offset, Math.Max(1, this.DataType.MemoryOccupied));
            }
            yield return this.viewport;
        }

        /// <summary>
        /// Reads the value from the store of the viewport element, as the data type says.
        /// </summary>
        public void AcquireValue()
        {
            CsMonitorViewportElement element = this.GetViewportElements().FirstOrDefault() as CsMonitorViewportElement;
            if (element?.Store == null) { return; }
            ICsDataType type = this.DataType;
            if (type.IsBoolean()) { this.Value = element.Store.GetInt() != 0; }
            else if (type.IsReal()) { this.Value = element.Store.GetFloat(); }
            else { this.Value = element.Store.GetInt(); }
        }

        public void IvChanged()
        {
            this.IvProp("Value");
            this.IvProp("ShowValue");
        }

        /// <summary>
        /// Takes the prepared text as the value when it reads as the item's type; false when it
        /// does not.
        /// </summary>
        public bool WritePrepareValue()
        {
            string text = this.preparevalue?.Trim();
            if (string.IsNullOrEmpty(text)) { return false; }
            ICsDataType type = this.DataType;
            if (type != null && type.IsBoolean())
            {
                if (text.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || text == "1") { this.Value = true; }
                else if (text.Equals("FALSE", StringComparison.OrdinalIgnoreCase) || text == "0") { this.Value = false; }
                else { return false; }
            }
            else if (type != null && type.IsReal())
            {
                float f;
                if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) { return false; }
                this.Value = f;
            }
            else
            {
                int i;
                if (!int.TryParse(text, out i)) { return false; }
                this.Value = i;
            }
            this.PrepareValue = null;
            return true;
        }

        public int GetInt() { return this.value is bool ? ((bool)this.value ? 1 : 0) : Convert.ToInt32(this.value ?? 0); }
        public long GetLong() { return this.value is bool ? ((bool)this.value ? 1 : 0) : Convert.ToInt64(this.value ?? 0); }
        public float GetFloat() { return this.value is bool ? ((bool)this.value ? 1 : 0) : Convert.ToSingle(this.value ?? 0); }
        public double GetDouble() { return this.value is bool ? ((bool)this.value ? 1 : 0) : Convert.ToDouble(this.value ?? 0); }
        #endregion

        public event EventHandler ValueInvalidated;
        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
