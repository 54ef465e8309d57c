using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Collection;
using Draverio.Common.Compile;
using Draverio.Common.Files;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.LDs;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.STLs;
using Draverio.Core.CodeSys.Compile;
using Draverio.Core.CodeSys.LDs;
using Draverio.Core.CodeSys.STs.Expressions;
using Draverio.Core.CodeSys.Values;

namespace Draverio.Core.CodeSys
{
    /// <summary>
    /// One LD/FBD element with arguments: a contact (nod, Contact, EXPRESSION), a coil (com, Coil,
    /// To, with Set, Reset or Negative attributes) or a block (Exec, Block, Equal) that calls an
    /// operator or a POU, with or without EN/ENO. Its items are the PouArg pins, inputs first.
    /// </summary>
    public class PouUnit : PouObj, IPouUnit
    {
        private List<PouObj> items = new List<PouObj>();
        private string name = string.Empty;
        private string blockname = string.Empty;
        private ICsVar block;
        private IPou callpou;
        private ICsOperator oper;
        private bool iswithen;
        private IPouObj inputchild;
        private IPouObj outputchild;
        private LDBaseLogic ldbaselogic = new LDBaseLogic();

        public PouUnit()
            : base(Enum_PouObj.Unit)
        {
        }

        #region attributes
        public IList<PouObj> Items { get { return this.items; } }
        public int Count { get { return this.items.Count; } }

        /// <summary>
        /// Returns null for an id outside the list instead of throwing.
        /// </summary>
        public PouObj this[int id]
        {
            get
            {
                if (id < 0 || id >= this.items.Count) { return null; }
                return this.items[id];
            }
        }
        IPouObj IQList<IPouObj>.this[int id] { get { return this[id]; } }

        public string Name { get { return this.name; } set { this.name = value; this.IvProp("Name"); this.InvalidateView(); } }
        public string BlockName { get { return this.blockname; } set { this.blockname = value; this.IvProp("BlockName"); } }
        public ICsVar Block { get { return this.block; } set { this.block = value; this.IvProp("Block"); } }
        /// <summary>
        /// Setting the called POU or the operator gives the unit its pins.
        /// </summary>
        public IPou CallPou { get { return this.callpou; } set { this.callpou = value; this._FitPins(); this.IvProp("CallPou"); } }
        public ICsOperator Operator { get { return this.oper; } set { this.oper = value; this._FitPins(); this.IvProp("Operator"); } }
        public bool IsWithEN { get { return this.iswithen; } set { this.iswithen = value; this.IvProp("IsWithEN"); } }
        public IPouObj InputChild { get { return this.inputchild; } set { this.inputchild = value; this.IvProp("InputChild"); } }
        public IPouObj OutputChild { get { return this.outputchild; } set { this.outputchild = value; this.IvProp("OutputChild"); } }
        public LDBaseLogic LDBaseLogic { get { return this.ldbaselogic; } }
        ILDBaseLogic IPouUnit.LDBaseLogic { get { return this.ldbaselogic; } }

        protected bool IsContact
        {
            get
            {
                Enum_LDBaseLogic e = this.ldbaselogic.E;
                return e == Enum_LDBaseLogic.nod || e == Enum_LDBaseLogic.Contact || e == Enum_LDBaseLogic.EXPRESSION;
            }
        }
        protected bool IsCoil
        {
            get
            {
                Enum_LDBaseLogic e = this.ldbaselogic.E;
                return e == Enum_LDBaseLogic.com || e == Enum_LDBaseLogic.Coil || e == Enum_LDBaseLogic.To;
            }
        }
        protected bool IsNegative { get { return (this.ldbaselogic.Attributes & (Enum_LDBaseLogicAttributes.Negative | Enum_LDBaseLogicAttributes.I)) != 0; } }

        protected IEnumerable<PouArg> Inputs { get { return this.items.OfType<PouArg>().Where(arg => arg.IsInput && !arg.IsEN); } }
        protected IEnumerable<PouArg> Outputs { get { return this.items.OfType<PouArg>().Where(arg => arg.IsOutput && !arg.IsENO); } }
        #endregion

        #region items
        public int IndexOf(IPouObj obj)
        {
            if (!(obj is PouObj)) { return -1; }
            return this.items.IndexOf((PouObj)obj);
        }

        public void Insert(int index, PouObj obj)
        {
            if (index < 0 || index > this.items.Count || obj == null) { return; }
            obj.Parent = this;
            this.items.Insert(index, obj);
            this.InvalidateView();
        }

        /// <summary>
        /// Adds input pins, after the last input, until the unit has count of them.
        /// </summary>
        public void FillInput(int count)
        {
            while (this.items.OfType<PouArg>().Count(arg => arg.IsInput) < count)
            {
                int index = this.items.FindLastIndex(item => item is PouArg && ((PouArg)item).IsInput) + 1;
                this.Insert(index, new PouArg() { IsInput = true });
            }
        }

        /// <summary>
        /// Adds output pins at the end until the unit has count of them.
        /// </summary>
        public void FillOutput(int count)
        {
            while (this.items.OfType<PouArg>().Count(arg => arg.IsOutput) < count)
            {
                this.Insert(this.items.Count, new PouArg() { IsOutput = true });
            }
        }

        /// <summary>
        /// Gives the unit one pin for each input and output variable of the called POU, or the
        /// operator's count of pins (EN and ENO besides), each pin bound to its variable.
        /// Returns the first BOOL input after the EN pin, the slot that takes the logic a new
        /// block wraps; null when there is none.
        /// </summary>
        public IPouArg ExtendBoolInputWithoutFirst()
        {
            this._FitPins();
            return this.Inputs.FirstOrDefault(arg => arg.Variable == null || arg.Variable.DataType == null || arg.Variable.DataType.IsBoolean());
        }

        /// <summary>
        /// Adds or drops pins at the end of the inputs and of the outputs until they match the
        /// called POU's variables or the operator's counts; a unit that calls nothing keeps its
        /// pins.
        /// </summary>
        private void _FitPins()
        {
            int en = this.iswithen ? 1 : 0;
            if (this.callpou != null)
            {
                List<ICsVar> invars = this.callpou.Variables.Where(v => v.E == Enum_CsVar.In).ToList();
                List<ICsVar> outvars = this.callpou.Variables.Where(v => v.E == Enum_CsVar.Out).ToList();
                this._FitPins(invars.Count + en, outvars.Count + en);
                List<PouArg> ins = this.Inputs.ToList();
                List<PouArg> outs = this.Outputs.ToList();
                for (int i = 0; i < invars.Count && i < ins.Count; i++) { ins[i].Variable = invars[i]; }
                for (int i = 0; i < outvars.Count && i < outs.Count; i++) { outs[i].Variable = outvars[i]; }
            }
            else if (this.oper != null)
            {
                this._FitPins(this.oper.InputCount + en, this.oper.OutputCount + en);
            }
        }

        private void _FitPins(int inputs, int outputs)
        {
            this.FillInput(inputs);
            this.FillOutput(outputs);
            while (this.items.OfType<PouArg>().Count(arg => arg.IsInput) > inputs)
            {
                this._RemovePin(this.items.FindLastIndex(item => item is PouArg && ((PouArg)item).IsInput));
            }
            while (this.items.OfType<PouArg>().Count(arg => arg.IsOutput) > outputs)
            {
                this._RemovePin(this.items.FindLastIndex(item => item is PouArg && ((PouArg)item).IsOutput));
            }
        }

        private void _RemovePin(int index)
        {
            PouObj pin = this.items[index];
            if (pin == this.inputchild) { this.inputchild = null; }
            if (pin == this.outputchild) { this.outputchild = null; }
            pin.Parent = null;
            this.items.RemoveAt(index);
            this.InvalidateView();
        }
        #endregion

        #region structure
        /// <summary>
        /// Pins are cloned and attached to the copy, which keeps the links to the same pins by
        /// index; the parent and network are shared with the source.
        /// </summary>
        public override PouObj DeepClone()
        {
            PouUnit unit = this.NewOfSameKind();
            unit.parent = this.parent;
            unit.network = this.network;
            unit.fromtolevel = this.fromtolevel;
            unit.name = this.name;
            unit.blockname = this.blockname;
            unit.block = this.block;
            unit.callpou = this.callpou;
            unit.oper = this.oper;
            unit.iswithen = this.iswithen;
            unit.ldbaselogic.E = this.ldbaselogic.E;
            unit.ldbaselogic.Attributes = this.ldbaselogic.Attributes;
            foreach (PouObj item in this.items)
            {
                unit.Insert(unit.Count, item.DeepClone());
            }
            unit.inputchild = unit[this.IndexOf(this.inputchild)];
            unit.outputchild = unit[this.IndexOf(this.outputchild)];
            return unit;
        }

        protected virtual PouUnit NewOfSameKind() { return this is PouAssign ? new PouAssign() : new PouUnit(); }

        /// <summary>
        /// A unit joins its neighbours through its connected input and output pins.
        /// </summary>
        public override IPouObj GetAttachLeft() { return this.items.OfType<PouArg>().FirstOrDefault(arg => arg.IsConnectedInput) ?? (IPouObj)this; }
        public override IPouObj GetAttachRight() { return this.items.OfType<PouArg>().FirstOrDefault(arg => arg.IsConnectedOutput) ?? (IPouObj)this; }

        public override void InvalidateViewDownward()
        {
            base.InvalidateViewDownward();
            foreach (PouObj item in this.items) { item.InvalidateViewDownward(); }
        }
        public override void NameApply()
        {
            base.NameApply();
            foreach (PouObj item in this.items) { item.NameApply(); }
        }
        public override void RematchFromTo()
        {
            base.RematchFromTo();
            foreach (PouObj item in this.items) { item.RematchFromTo(); }
        }
        #endregion

        #region check
        /// <summary>
        /// Contacts and coils take BOOL; a block's result is the operator's conversion target,
        /// else the type of its first input. Inputs are checked first, then each output pin
        /// takes the result (ENO the incoming value) as the value it writes.
        /// </summary>
        public override void Check(IList<ICsError> errors)
        {
            base.Check(errors);
            ICsDataType booltype = new CsDataType(Enum_CsDataType.BOOL);
            ICsDataType incoming = this.InputType ?? booltype;
            foreach (PouArg arg in this.items.OfType<PouArg>().Where(arg => arg.IsInput))
            {
                arg.InputType = arg.IsEN || arg.IsConnectedInput ? incoming : null;
                arg.Check(errors);
            }
            ICsDataType result;
            if (this.IsContact) { result = booltype; }
            else if (this.IsCoil) { result = incoming; }
            else if (this.oper?.Type?.ConvertTo != null) { result = this.oper.Type.ConvertTo; }
            else { result = this.Inputs.FirstOrDefault()?.OutputType ?? incoming; }
            foreach (PouArg arg in this.items.OfType<PouArg>().Where(arg => arg.IsOutput))
            {
                arg.InputType = arg.IsENO ? incoming : (arg.Variable?.DataType ?? result);
                arg.Check(errors);
            }
            this.OutputType = this.IsContact || this.IsCoil || this.iswithen ? (this.IsContact ? booltype : incoming) : result;
        }

        /// <summary>
        /// A block that calls nothing is reported on its name.
        /// </summary>
        public override void CheckInputMissed(IList<ICsError> errors)
        {
            base.CheckInputMissed(errors);
            if (this.IsContact || this.IsCoil || this.e == Enum_PouObj.Assign) { return; }
            if (this.callpou == null && this.oper == null)
            {
                PouCaret caret = new PouCaret(Enum_PouCaret.OnNameArgNum, this.Network, this);
                errors.Add(new PouCaretError(Enum_CsError.IlligalDataType, Draverio.Common.Properties.Resources.Message_UnsupportedDataType, caret));
            }
        }
        #endregion

        #region monitor
        public override void InitializeMonitor()
        {
            foreach (PouObj item in this.items) { item.InitializeMonitor(); }
        }
        public override void DisposeMonitor()
        {
            foreach (PouObj item in this.items) { item.DisposeMonitor(); }
        }

        /// <summary>
        /// A contact passes its input when its pin is on (off for a negative contact); a coil
        /// passes its input; a block with EN passes EN as ENO, and one without shows its first
        /// output.
        /// </summary>
        public override void AnalogMonitor()
        {
            foreach (PouArg arg in this.items.OfType<PouArg>())
            {
                arg.InputValue = arg.IsEN || arg.IsConnectedInput ? this.InputValue : null;
                arg.AnalogMonitor();
            }
            if (this.IsContact)
            {
                bool on = ToBool(this.Inputs.FirstOrDefault()?.OutputValue) ^ this.IsNegative;
                bool power = this.InputValue == null || ToBool(this.InputValue);
                this.OutputValue = power && on;
            }
            else if (this.IsCoil || this.iswithen)
            {
                this.OutputValue = this.InputValue;
            }
            else
            {
                this.OutputValue = this.Outputs.FirstOrDefault()?.OutputValue;
            }
        }
        #endregion

        #region file
        protected override FileHeaderTypes GetHeaderType()
        {
            return FileHeaderTypes.CodeSys_PouSequence;
        }

        public override void Save(FileHeader_CodeSys_PouObject hd)
        {
            base.Save(hd);
            if (!(hd is FileHeader_CodeSys_PouSequence)) { return; }
            FileHeader_CodeSys_PouSequence hdseq = (FileHeader_CodeSys_PouSequence)hd;
            LocatedFileHeader[] itemhds = this.items.Select(item => item.LocatedFileHeader()).ToArray();
            hdseq.dwItemsCount = itemhds.Length;
            hdseq.lpItems = itemhds.FirstOrDefault()?.LPHeader ?? -1;
            for (int i = 0; i < itemhds.Length; i++)
            {
                this.items[i].Save((FileHeader_CodeSys_PouObject)itemhds[i].Header);
            }
        }

        public override void Load(FileHeader_CodeSys_PouObject hd)
        {
            base.Load(hd);
            if (!(hd is FileHeader_CodeSys_PouSequence)) { return; }
            FileHeader_CodeSys_PouSequence hdseq = (FileHeader_CodeSys_PouSequence)hd;
            int lpitem = hdseq.lpItems;
            this.items.Clear();
            for (int i = 0; i < hdseq.dwItemsCount; i++)
            {
                FileHeader_CodeSys_PouObject hditem = (FileHeader_CodeSys_PouObject)FileFormat.GetHeader(lpitem, FileHeaderTypes.CodeSys_PouObject);
                this.items.Add(PouObj.LoadFile(lpitem, null, this));
                lpitem += hditem.HeaderSize;
            }
        }
        #endregion

        #region compile
        /// <summary>
        /// A rising or falling contact keeps its last value in one global bit.
        /// </summary>
        internal override void InitGtxFinal(CsCGlobalContext gtx)
        {
            if (this.IsContact && (this.ldbaselogic.Attributes & (Enum_LDBaseLogicAttributes.P | Enum_LDBaseLogicAttributes.N)) != 0)
            {
                gtx.BitCount++;
            }
            foreach (PouObj item in this.items) { item.InitGtxFinal(gtx); }
        }

        private static IStOper LogicOper(Enum_StlLogicType stackaction)
        {
            return new StOper(stackaction == Enum_StlLogicType.OR ? Enum_StOper.OR : Enum_StOper.AND);
        }

        private static bool Opens(Enum_StlLogicType stackaction)
        {
            return stackaction != Enum_StlLogicType.AND && stackaction != Enum_StlLogicType.OR;
        }

        /// <summary>
        /// Lays out the same pushes and pops as _ToCFinalStack, so the stack is sized for it.
        /// </summary>
        internal override void _InitLtxFinalStack(CsCLocalContext ltx, Enum_StlLogicType stackaction, Enum_StlLogicType stackback)
        {
            if (this.IsContact)
            {
                PouArg arg = this.Inputs.FirstOrDefault();
                if (arg == null) { return; }
                arg._InitLtxFinalPushStack(ltx);
                if (!Opens(stackaction)) { ltx.StackPop(); }
            }
            else if (this.IsCoil)
            {
                if (Opens(stackaction)) { this._Push(ltx, new CsDataType(Enum_CsDataType.BOOL)); }
            }
            else
            {
                if (Opens(stackaction) && this.iswithen) { this._Push(ltx, new CsDataType(Enum_CsDataType.BOOL)); }
                this._InitLtxFinalBody(ltx);
                if (Opens(stackaction) && !this.iswithen) { this._Push(ltx, this.OutputType ?? new CsDataType(Enum_CsDataType.BOOL)); }
            }
        }

        internal override void _InitLtxFinalOperator(CsCLocalContext ltx, IStOper stoper)
        {
            this._InitLtxFinalStack(ltx, Enum_StlLogicType.Push, Enum_StlLogicType.NONE);
            ltx.StackPop();
        }

        private void _Push(CsCLocalContext ltx, ICsDataType type)
        {
            ltx.StackPush(type);
            ltx.StackCount = Math.Max(ltx.StackCount, ltx.StackIndex);
        }

        private void _InitLtxFinalBody(CsCLocalContext ltx)
        {
            List<PouArg> ins = this.Inputs.ToList();
            if (this.oper != null || this.e == Enum_PouObj.Assign)
            {
                if (ins.Count == 0) { return; }
                ins[0]._InitLtxFinalPushStack(ltx);
                for (int i = 1; i < ins.Count; i++)
                {
                    ins[i]._InitLtxFinalPushStack(ltx);
                    ltx.StackPop();
                }
                ltx.StackPop();
            }
            else if (this.callpou != null)
            {
                foreach (PouArg arg in ins)
                {
                    arg._InitLtxFinalPushStack(ltx);
                    ltx.StackPop();
                }
                foreach (PouArg arg in this.Outputs)
                {
                    this._Push(ltx, arg.Variable?.DataType ?? new CsDataType(Enum_CsDataType.BOOL));
                    ltx.StackPop();
                }
            }
        }

        /// <summary>
        /// Push and Stack open a slot with this element's value; AND and OR fold it into the
        /// value of the chain on the stack top. A contact is its pin's value, a coil writes the
        /// chain's value into its pin, and a block runs its operator or POU on its pins, under
        /// EN when it has one.
        /// </summary>
        internal override string _ToCFinalStack(CsCCodeBuilder cb, Enum_StlLogicType stackaction, Enum_StlLogicType stackback)
        {
            if (this.IsContact)
            {
                PouArg arg = this.Inputs.FirstOrDefault();
                if (arg == null) { return cb.GetStackTop(); }
                arg._ToCFinalPushStack(cb);
                this._ToCFinalEdge(cb);
                if (this.IsNegative)
                {
                    cb.StackWrite("!" + cb.GetStackTop());
                }
                if (!Opens(stackaction))
                {
                    string rexpr = cb.GetStackTop();
                    ICsDataType rtype = cb.Ltx.GetStackTopDataType();
                    cb.StackPop();
                    cb.StackOperator(LogicOper(stackaction), rtype, rexpr);
                }
                return cb.GetStackTop();
            }
            else if (this.IsCoil)
            {
                if (Opens(stackaction))
                {
                    cb.StackPush(new CsDataType(Enum_CsDataType.BOOL));
                    cb.StackWrite("1");
                }
                this._ToCFinalCoil(cb);
                return cb.GetStackTop();
            }
            else
            {
                string en = Opens(stackaction) ? "1" : cb.GetStackTop();
                if (this.iswithen)
                {
                    if (Opens(stackaction))
                    {
                        cb.StackPush(new CsDataType(Enum_CsDataType.BOOL));
                        cb.StackWrite(en);
                    }
                    cb.Enter(Enum_ICLevelContext.ICBlock, en);
                    this._ToCFinalBody(cb);
                    cb.Leave();
                    return cb.GetStackTop();
                }
                string result = this._ToCFinalBody(cb);
                if (result != null)
                {
                    if (Opens(stackaction))
                    {
                        cb.StackPush(this.OutputType ?? new CsDataType(Enum_CsDataType.BOOL));
                    }
                    cb.StackWrite(result);
                }
                return cb.GetStackTop();
            }
        }

        /// <summary>
        /// Held by an output pin, the unit takes the pin's value as its incoming value.
        /// </summary>
        internal override void _InitLtxFinalReadStack(CsCLocalContext ltx)
        {
            this._InitLtxFinalStack(ltx, Enum_StlLogicType.AND, Enum_StlLogicType.NONE);
        }
        internal override string _ToCFinalReadStack(CsCCodeBuilder cb)
        {
            return this._ToCFinalStack(cb, Enum_StlLogicType.AND, Enum_StlLogicType.NONE);
        }

        internal override string _ToCFinalOperator(CsCCodeBuilder cb, IStOper stoper)
        {
            this._ToCFinalStack(cb, Enum_StlLogicType.Push, Enum_StlLogicType.NONE);
            string rexpr = cb.GetStackTop();
            ICsDataType rtype = cb.Ltx.GetStackTopDataType();
            cb.StackPop();
            cb.StackOperator(stoper, rtype, rexpr);
            return cb.GetStackTop();
        }

        /// <summary>
        /// P and N contacts are true only on the scan where their value rises or falls.
        /// </summary>
        private void _ToCFinalEdge(CsCCodeBuilder cb)
        {
            bool rising = (this.ldbaselogic.Attributes & Enum_LDBaseLogicAttributes.P) != 0;
            bool falling = (this.ldbaselogic.Attributes & Enum_LDBaseLogicAttributes.N) != 0;
            if (!rising && !falling) { return; }
            string bit = cb.GetGlobalBit(0);
            string value = cb.GetStackTop();
            cb.WriteLine("_signal = ({0});", value);
            cb.StackWrite(rising ? string.Format("!{0}&&_signal", bit) : string.Format("{0}&&!_signal", bit));
            cb.WriteLine("{0}=_signal;", bit);
            cb.Gtx.BitIndex++;
        }

        /// <summary>
        /// Writes the stack top into the coil's variable: as it is, negated, or only when true
        /// (Set writes 1, Reset writes 0).
        /// </summary>
        private void _ToCFinalCoil(CsCCodeBuilder cb)
        {
            PouArg arg = this.Inputs.FirstOrDefault();
            StExpr expr = arg?.StObject as StExpr;
            if (expr == null) { return; }
            expr.GenCNameAndOffset(cb.Ltx.LocalPou);
            string target = expr.ToCExpr();
            string top = cb.GetStackTop();
            Enum_LDBaseLogicAttributes attr = this.ldbaselogic.Attributes;
            if ((attr & Enum_LDBaseLogicAttributes.S) != 0)
            {
                cb.WriteLine("if ({0}) {1} = 1;", top, target);
            }
            else if ((attr & Enum_LDBaseLogicAttributes.R) != 0)
            {
                cb.WriteLine("if ({0}) {1} = 0;", top, target);
            }
            else if (this.IsNegative)
            {
                cb.WriteLine("{0} = (!{1});", target, top);
            }
            else
            {
                cb.StackRead(target);
            }
        }

        /// <summary>
        /// An operator (or an assignment) folds its inputs left to right and writes the result
        /// to every output pin; a POU call writes the inputs into its input variables, calls it
        /// and reads the outputs back. Returns the C name that holds the first result, or null.
        /// </summary>
        private string _ToCFinalBody(CsCCodeBuilder cb)
        {
            List<PouArg> ins = this.Inputs.ToList();
            string result = null;
            if (this.oper != null || this.e == Enum_PouObj.Assign)
            {
                if (ins.Count == 0) { return null; }
                ins[0]._ToCFinalPushStack(cb);
                if (this.oper?.Type?.ConvertTo != null)
                {
                    cb.StackConversion(this.oper.Type.ConvertTo);
                }
                if (this.oper != null)
                {
                    StOper stoper = new StOper(this.oper.Type.ConvertToStOperator());
                    for (int i = 1; i < ins.Count; i++)
                    {
                        ins[i]._ToCFinalOperator(cb, stoper);
                    }
                }
                foreach (PouArg arg in this.Outputs)
                {
                    arg._ToCFinalReadStack(cb);
                }
                result = cb.GetStackTop();
                cb.StackPop();
            }
            else if (this.callpou != null)
            {
                foreach (PouArg arg in ins)
                {
                    arg._ToCFinalPushStack(cb);
                    if (arg.Variable?.CName != null) { cb.StackRead(arg.Variable.CName); }
                    cb.StackPop();
                }
                cb.Call(this.callpou.CName);
                foreach (PouArg arg in this.Outputs)
                {
                    cb.StackPush(arg.Variable?.DataType ?? new CsDataType(Enum_CsDataType.BOOL));
                    if (arg.Variable?.CName != null) { cb.StackWrite(arg.Variable.CName); }
                    arg._ToCFinalReadStack(cb);
                    result = result ?? cb.GetStackTop();
                    cb.StackPop();
                }
            }
            return result;
        }
        #endregion
    }
}
