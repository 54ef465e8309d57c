/*
 * Carries one event reported by DADAmulate.Amulate: its kind, the register it concerns, an
 * optional callee name, and ordered value lists whose meaning depends on the kind. For example, a
 * load holds the loaded value and then the address, and a call holds the target, the r0–r3
 * arguments and the stack words.
 */
using Draverio.Core.DirectlyAsse.Assemblies;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.Disassemblies
{
    public class DADAmulateAction
    {
        private Enum_DADAmulateAction e;
        private object datacontext;
        private string callname;
        private List<DADAmulateValue> items;
        private List<DADAmulateValue> vfps;
        private DADAmulateRegister relativeregister;

        public DADAmulateAction(Enum_DADAmulateAction _e)
        {
            this.e = _e;
            this.callname = string.Empty;
            this.items = new List<DADAmulateValue>();
            this.vfps = new List<DADAmulateValue>();
            this.relativeregister = null;
        }

        public Enum_DADAmulateAction E { get { return this.e; } }
        public object DataContext { get { return this.datacontext; } set { this.datacontext = value; } }
        public string CallName { get { return this.callname; } set { this.callname = value; } }
        public IList<DADAmulateValue> Items { get { return this.items; } }
        /// <summary>
        /// In the shown emulation only calls fill this list, with s0–s31 in order.
        /// </summary>
        public List<DADAmulateValue> VFPs { get { return this.vfps; } }
        public DADAmulateRegister RelativeRegister { get { return this.relativeregister; } set { this.relativeregister = value; } }
    }
}
