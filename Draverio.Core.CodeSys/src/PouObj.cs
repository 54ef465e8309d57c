namespace Draverio.Core.CodeSys
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Draverio.Common.Files;
    using Draverio.Common.Programs.CodeSys;
    using Draverio.Common.Programs.CodeSys.STs;
    using Draverio.Common.Programs.CodeSys.Values;
    using Draverio.Common.Programs.STLs;
    using Draverio.Core.CodeSys.Compile;

    /// <summary>
    /// Base of the elements of a LD/FBD network: its kind, the enclosing element and network, the
    /// data types and values that flow through it, and the hooks that subclasses override for
    /// checking, monitoring, saving and C generation. Every setter raises PropertyChanged.
    /// </summary>
    public class PouObj : IPouObj
    {
        protected Enum_PouObj e;
        protected PouObj parent;
        protected PouNet network;
        protected int fromtolevel;
        protected IPouViewObject view;
        protected ICsDataType inputtype;
        protected ICsDataType outputtype;
        protected object inputvalue;
        protected object outputvalue;

        /// <summary>
        /// Builds an element from the header at lp. The kind byte of the common header picks the
        /// class, then the same lp is read again as that class's header. The network is taken from
        /// the parent when none is given.
        /// </summary>
        public static PouObj LoadFile(int lp, PouNet network, PouObj parent)
        {
            FileHeader_CodeSys_PouObject hdobj = FileFormat.GetHeader(lp, FileHeaderTypes.CodeSys_PouObject) as FileHeader_CodeSys_PouObject;
            if (hdobj == null) { return null; }
            Enum_PouObj kind = (Enum_PouObj)hdobj.bValue0;
            PouObj obj;
            switch (kind)
            {
                case Enum_PouObj.PouArg: obj = new PouArg(); break;
                case Enum_PouObj.From: obj = new PouFrom(); break;
                case Enum_PouObj.To: obj = new PouTo(); break;
                case Enum_PouObj.Empty: obj = new PouEmpty(); break;
                case Enum_PouObj.Assign: obj = new PouAssign(); break;
                case Enum_PouObj.Unit: obj = new PouUnit(); break;
                // Every other kind groups elements: serial, concurrent, convert and the others.
                default: obj = new PouSequ(kind); break;
            }
            obj.parent = parent;
            obj.network = network ?? parent?.Network;
            obj.Load(FileFormat.GetHeader(lp, obj.GetHeaderType()) as FileHeader_CodeSys_PouObject);
            return obj;
        }

        public PouObj(Enum_PouObj _e)
        {
            this.e = _e;
        }

        #region attributes
        public Enum_PouObj E { get { return this.e; } }

        /// <summary>
        /// The nearest enclosing element; null at the top of a network.
        /// </summary>
        public PouObj Parent { get { return this.parent; } set { this.parent = value; this.IvProp("Parent"); } }
        IPouObj IPouObj.Parent { get { return this.Parent; } }

        /// <summary>
        /// The network this element is placed on; an element that holds none takes its parent's.
        /// </summary>
        public PouNet Network { get { return this.network ?? this.parent?.Network; } set { this.network = value; this.IvProp("Network"); } }
        IPouNet IPouObj.Network { get { return this.Network; } }

        public Enum_PouProgStyle ProgStyle { get { return this.Network?.ProgStyle ?? Enum_PouProgStyle.LD; } }

        public IPouViewObject View { get { return this.view; } set { this.view = value; this.IvProp("View"); } }

        /// <summary>
        /// The top of a network is level 0; a child of a child of it is level 2.
        /// </summary>
        public int Level { get { return this.parent == null ? 0 : this.parent.Level + 1; } }

        public int FromToLevel { get { return this.fromtolevel; } set { this.fromtolevel = value; this.IvProp("FromToLevel"); } }

        public ICsDataType InputType { get { return this.inputtype; } set { this.inputtype = value; this.IvProp("InputType"); } }
        public ICsDataType OutputType { get { return this.outputtype; } set { this.outputtype = value; this.IvProp("OutputType"); } }
        public object InputValue { get { return this.inputvalue; } set { this.inputvalue = value; this.IvProp("InputValue"); } }
        public object OutputValue { get { return this.outputvalue; } set { this.outputvalue = value; this.IvProp("OutputValue"); } }

        /// <summary>
        /// The EN and ENO values are the monitored input and output read as booleans.
        /// </summary>
        public bool EnBool { get { return ToBool(this.inputvalue); } }
        public bool EnoBool { get { return ToBool(this.outputvalue); } }
        #endregion

        #region structure
        /// <summary>
        /// Names the element for error lists: the POU, the network number counted from 1, and the
        /// element kind.
        /// </summary>
        public string ToLocationMessage()
        {
            PouNet net = this.Network;
            return string.Format("{0} ({1}) {2}", net?.Parent?.Name, (net?.ID ?? 0) + 1, this.e);
        }

        /// <summary>
        /// Drops the cached drawing of this element and of every element that encloses it, so the
        /// view draws them again.
        /// </summary>
        public void InvalidateView()
        {
            this.View = null;
            this.parent?.InvalidateView();
        }

        /// <summary>
        /// Drops the cached drawing of this element; groups override this to reach their items.
        /// </summary>
        public virtual void InvalidateViewDownward()
        {
            this.View = null;
        }

        /// <summary>
        /// A copy of the kind only; subclasses override this to copy their own data.
        /// </summary>
        public virtual PouObj DeepClone()
        {
            return new PouObj(this.e) { parent = this.parent, network = this.network, fromtolevel = this.fromtolevel };
        }
        IPouObj IPouObj.DeepClone() { return this.DeepClone(); }

        /// <summary>
        /// A single element is itself the part joined on either side; groups override these.
        /// </summary>
        public virtual IPouObj GetAttachLeft() { return this; }
        public virtual IPouObj GetAttachRight() { return this; }

        /// <summary>
        /// True when a drawing stands right before this element in a serial chain, or before the
        /// chain that holds it.
        /// </summary>
        public bool ConnectParentLeft()
        {
            if (!(this.parent is PouSequ)) { return false; }
            PouSequ sequ = (PouSequ)this.parent;
            if (sequ.E == Enum_PouObj.And && sequ.IndexOf(this) > 0) { return true; }
            return sequ.ConnectParentLeft();
        }

        /// <summary>
        /// True when a drawing stands right after this element in a serial chain, or after the
        /// chain that holds it.
        /// </summary>
        public bool ConnectParentRight()
        {
            if (!(this.parent is PouSequ)) { return false; }
            PouSequ sequ = (PouSequ)this.parent;
            if (sequ.E == Enum_PouObj.And && sequ.IndexOf(this) < sequ.Count - 1) { return true; }
            return sequ.ConnectParentRight();
        }

        /// <summary>
        /// Empty hooks: FROM and TO elements restore their links, arguments apply their names.
        /// </summary>
        public virtual void RematchFromTo() { }
        public virtual void NameApply() { }
        #endregion

        #region check
        public virtual void Check(IList<ICsError> errors) { }
        public virtual void CheckInputMissed(IList<ICsError> errors) { }
        public virtual void CheckOutputMissed(IList<ICsError> errors) { }
        #endregion

        #region monitor
        public virtual void InitializeMonitor() { }
        public virtual void DisposeMonitor() { }
        public virtual void AnalogMonitor() { }

        public int GetInt() { return Convert.ToInt32(this.outputvalue ?? 0); }
        public long GetLong() { return Convert.ToInt64(this.outputvalue ?? 0); }
        public float GetFloat() { return Convert.ToSingle(this.outputvalue ?? 0); }
        public double GetDouble() { return Convert.ToDouble(this.outputvalue ?? 0); }
        public string GetValueString() { return this.outputvalue?.ToString() ?? string.Empty; }

        protected static bool ToBool(object value)
        {
            if (value == null) { return false; }
            if (value is bool) { return (bool)value; }
            return Convert.ToInt64(value) != 0;
        }
        #endregion

        #region file
        protected virtual FileHeaderTypes GetHeaderType()
        {
            return FileHeaderTypes.CodeSys_PouSingle;
        }

        public LocatedFileHeader LocatedFileHeader()
        {
            return FileFormat.AllocHeader(this.GetHeaderType(), -1);
        }

        /// <summary>
        /// The kind is stored as one byte, so its values must fit in 0 to 255.
        /// </summary>
        public virtual void Save(FileHeader_CodeSys_PouObject hd)
        {
            hd.bValue0 = (byte)this.e;
        }

        public virtual void Load(FileHeader_CodeSys_PouObject hd)
        {
            this.e = (Enum_PouObj)hd.bValue0;
        }
        #endregion

        #region compile
        internal virtual void InitGtxFinal(CsCGlobalContext gtx) { }
        internal virtual void InitGtxSimu(CsCGlobalContext gtx) { this.InitGtxFinal(gtx); }

        /// <summary>
        /// A network's top element opens the stack with its own value, and the stack is taken
        /// back to its depth when the network ends, so every network starts from the same slot;
        /// the simulation build lays out the same stack.
        /// </summary>
        internal virtual void InitLtxFinal(CsCLocalContext ltx)
        {
            int depth = ltx.StackIndex;
            this._InitLtxFinalStack(ltx, Enum_StlLogicType.Push, Enum_StlLogicType.NONE);
            while (ltx.StackIndex > depth) { ltx.StackPop(); }
        }
        internal virtual void InitLtxSimu(CsCLocalContext ltx) { this.InitLtxFinal(ltx); }

        internal virtual void ToCFinal(CsCCodeBuilder cb)
        {
            int depth = cb.Ltx.StackIndex;
            this._ToCFinalStack(cb, Enum_StlLogicType.Push, Enum_StlLogicType.NONE);
            while (cb.Ltx.StackIndex > depth) { cb.StackPop(); }
        }
        internal virtual void ToCSimu(CsCCodeBuilder cb) { this.ToCFinal(cb); }

        /// <summary>
        /// An element with no logic of its own leaves the stack as it is.
        /// </summary>
        internal virtual void _InitLtxFinalStack(CsCLocalContext ltx, Enum_StlLogicType stackaction, Enum_StlLogicType stackback) { }
        internal virtual void _InitLtxFinalOperator(CsCLocalContext ltx, IStOper stoper) { }
        internal virtual void _InitLtxFinalPushStack(CsCLocalContext ltx) { this._InitLtxFinalStack(ltx, Enum_StlLogicType.Push, Enum_StlLogicType.NONE); }
        internal virtual void _InitLtxFinalReadStack(CsCLocalContext ltx) { }

        /// <summary>
        /// An element with no logic of its own writes nothing and yields the constant "1", the
        /// neutral value of a serial chain. An element held by a pin (its Ex) is pushed as it is
        /// at the head of a network.
        /// </summary>
        internal virtual string _ToCFinalStack(CsCCodeBuilder cb, Enum_StlLogicType stackaction, Enum_StlLogicType stackback) { return "1"; }
        internal virtual string _ToCFinalOperator(CsCCodeBuilder cb, IStOper stoper) { return cb.GetStackTop(); }
        internal virtual string _ToCFinalPushStack(CsCCodeBuilder cb) { return this._ToCFinalStack(cb, Enum_StlLogicType.Push, Enum_StlLogicType.NONE); }
        internal virtual string _ToCFinalReadStack(CsCCodeBuilder cb) { return cb.GetStackTop(); }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            // Raised on every set, even when the value is unchanged.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion
    }
}
