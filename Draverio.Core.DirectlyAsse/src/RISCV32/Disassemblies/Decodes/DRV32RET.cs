/*
 * Recognises one fixed 32-bit word as RET and yields an instruction with no operands.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    public class DRV32RET : RV32DecodeBase
    {
        bool valid;

        public DRV32RET(Enum_DARV32Inst _einst) : base(_einst)
        {
            if (EInst == Enum_DARV32Inst.RET)
            {
                valid = true;
            }
        }

        public override int BytesCount { get { return 4; } }

        /// <summary>
        /// There are no branches, so InsertDecoding puts this decoder straight into the root node's
        /// list. The tree tries that list only after every child path returns null.
        /// </summary>
        public override IEnumerable<RV32DecodeBranch> DecodeBranchs { get { return new RV32DecodeBranch[0]; } }

        public override bool Valid() { return valid; }

        public override bool Support(uint data)
        {
            // Only the exact word 0x8067 matches.
            return (data == 0x8067);
        }

        public override DARV32Inst Decode(uint data)
        {
            return new DARV32Inst(EInst);
        }
    }
}
