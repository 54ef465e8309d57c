/*
 * An action seen while emulating RISC-V 32 code: a call, jump, save, load or other kind. Each
 * action carries a list of operand values, a list of VFP values, a related register, and the
 * instruction where it happened. ToDADAction turns it into the disassembler's action type. It maps
 * the kind through ToDADActionEnum, and it converts the register and each value through their own
 * cached ToDADRegister and ToDADValue methods. Each action instance is converted only once.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;

namespace Draverio.Core.DirectlyAsse.RISCV32.Amulates
{
    public class DARV32AmulateAction
    {
        /// <summary>
        /// A new action starts with an empty call name, empty value lists and no related register.
        /// VarName and HappenInst stay null until they are set.
        /// </summary>
        public DARV32AmulateAction(Enum_DARV32AmulateAction _e)
        {
            this.e = _e;
            this.callname = string.Empty;
            this.items = new List<DARV32AmulateValue>();
            this.vfps = new List<DARV32AmulateValue>();
            this.relativeregister = null;
        }

        private Enum_DARV32AmulateAction e;
        private string callname;
        private string varname;

        private DARV32Inst happeninst;
        private List<DARV32AmulateValue> items;
        private List<DARV32AmulateValue> vfps;
        private DARV32AmulateRegister relativeregister;
        //
        // 属性
        //

        public Enum_DARV32AmulateAction E { get { return this.e; } }

        public string CallName { get { return this.callname; } set { this.callname = value; } }
        public string VarName { get { return this.varname; } set { this.varname = value; } }

        public DARV32Inst HappenInst { get { return this.happeninst; } set { this.happeninst = value; } }
        public IList<DARV32AmulateValue> Items { get { return this.items; } }
        public List<DARV32AmulateValue> VFPs { get { return this.vfps; } }
        public DARV32AmulateRegister RelativeRegister { get { return this.relativeregister; } set { this.relativeregister = value; } }

        //
        // 转换成反汇编结果
        //
        private static ConditionalWeakTable<DARV32AmulateAction, DADAmulateAction> _Instance2DADs = new ConditionalWeakTable<DARV32AmulateAction, DADAmulateAction>();
        /// <summary>
        /// Only Call, Jump, Save and Load have direct counterparts, and every other kind becomes
        /// External.
        /// </summary>
        public virtual Enum_DADAmulateAction ToDADActionEnum()
        {
            switch (this.E)
            {
            case Enum_DARV32AmulateAction.Call: return Enum_DADAmulateAction.Call;
            case Enum_DARV32AmulateAction.Jump: return Enum_DADAmulateAction.Jump;
            case Enum_DARV32AmulateAction.Save: return Enum_DADAmulateAction.Save;
            case Enum_DARV32AmulateAction.Load: return Enum_DADAmulateAction.Load;
            default: return Enum_DADAmulateAction.External;
            }
        }
        public virtual DADAmulateAction ToDADAction()
        {
            DADAmulateAction result = null;
            // The cache is keyed by reference and holds its keys weakly, so an entry goes away
            // once its action is no longer reachable. The first call fixes the result, so later
            // changes to CallName, Items, VFPs or RelativeRegister do not reach the converted
            // action.
            if (DARV32AmulateAction._Instance2DADs.TryGetValue(this, out result)) { return result; }
            // The new result is created and stored inside the Add call. DataContext then links it
            // back to this source action.
            DARV32AmulateAction._Instance2DADs.Add(this, result = new DADAmulateAction(this.ToDADActionEnum()));
            result.DataContext = this;
            result.CallName = this.CallName;
            result.Items.Clear();
            result.VFPs.Clear();
            // A null register converts to null, and null entries in the lists stay null, so each
            // converted entry keeps the same index as its source. VarName and HappenInst are not
            // carried over.
            result.RelativeRegister = this.RelativeRegister?.ToDADRegister();
            foreach (var item in this.Items) { result.Items.Add(item?.ToDADValue()); }
            foreach (var vfp in this.VFPs) { result.VFPs.Add(vfp?.ToDADValue()); }
            return result;
        }
    }
}
