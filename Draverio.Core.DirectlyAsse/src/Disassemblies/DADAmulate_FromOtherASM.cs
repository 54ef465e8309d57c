/*
 * Delegates every emulation step to an IDADAmulate_OtherASM, handing it the entry's DataContext
 * when that is an IDADEntry_OtherASM. None of these overrides reads or writes the base class's
 * registers or stack.
 */
using Draverio.Common.Compile.DirectlyAsse;
using Draverio.Core.DirectlyAsse.Ladders;
using Draverio.Core.Programs.Ladders;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.Disassemblies
{
    public class DADAmulate_FromOtherASM : DADAmulate
    {
        private IDADAmulate_OtherASM otherasm;

        public DADAmulate_FromOtherASM(IDADAmulate_OtherASM _otherasm) { this.otherasm = _otherasm; }

        public IDADAmulate_OtherASM OtherASM { get { return this.otherasm; } }

        /// <summary>
        /// Clones only the delegate; the copy's base registers and stack start fresh.
        /// </summary>
        public override DADAmulate Clone()
        {
            return new DADAmulate_FromOtherASM(this.OtherASM.Clone());
        }

        public override void MoveTo(DADEntry entry, int index)
        {
            IDADEntry_OtherASM entry2 = entry.DataContext as IDADEntry_OtherASM;
            if (entry2 == null) { return; }
            this.OtherASM.MoveTo(entry2, index);
        }

        /// <summary>
        /// An entry whose DataContext is not an IDADEntry_OtherASM yields an empty action list
        /// here, and BuildOne reports false in the same case.
        /// </summary>
        public override List<DADAmulateAction> Amulate(DADEntry entry, int start, int count)
        {
            IDADEntry_OtherASM entry2 = entry.DataContext as IDADEntry_OtherASM;
            if (entry2 == null) { return new List<DADAmulateAction>(); } 
            return this.OtherASM.Amulate(entry2, start, count);
        }

        public bool BuildOne(DALadDisasmUnit dasm_unit, DADMemoryStream ms, DADEntry entry, LadNet net, IList<DADAmulateAction> actions)
        {
            IDADEntry_OtherASM entry2 = entry.DataContext as IDADEntry_OtherASM;
            if (entry2 == null) { return false; }
            return this.OtherASM.BuildOne(dasm_unit, ms, entry2, net, actions);
        }
    }
}
