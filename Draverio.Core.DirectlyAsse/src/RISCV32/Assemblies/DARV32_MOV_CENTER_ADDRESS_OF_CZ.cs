/*
 * Represents one pseudo-instruction of kind UNDEFINED that loads TargetAddress into RD relative to
 * its own Address. It is expanded as an AUIPC followed by an ADD-kind instruction with operands
 * RD, RD and the low part. MakeDetails must run after Address and TargetAddress are set, and Subs
 * yields the two parts in that order.
 */
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies {
    /// <summary>
    /// 扩充后的mv指令。
    /// 装载代码区的地址到寄存器里。
    /// 参数1 = 目标寄存器。
    /// 参数2 = 目标地址。
    /// Owner_Array指向构建数组（扩充指令）。
    /// 后面的指令有：
    /// auipc rd,0
    /// addi rd,rd,0
    /// </summary>
    public class DARV32_MOV_CENTER_ADDRESS_OF_CZ : DARV32Inst, IDARV32InstList {
        public DARV32_MOV_CENTER_ADDRESS_OF_CZ() : base(Enum_DARV32Inst.UNDEFINED) {
            auipc = new DARV32Inst(Enum_DARV32Inst.AUIPC);

            addi = new DARV32Inst(Enum_DARV32Inst.ADD);
        }
        public string RD { get { return rd; } set { rd = value; } }
        public uint TargetAddress { get { return targetaddress; } set { targetaddress = value; } }

        private string rd;
        private uint targetaddress;

        private DARV32Inst auipc, addi;
        /// <summary>让指令失效，以便以native_virt重新表达。</summary>
        public void Invalidate() {
            Valid = false;
            auipc.Valid = false;
            addi.Valid = false;
        }
        public override void MakeDetails() {
            base.MakeDetails();

            // The offset is split into an upper part and a lower part kept within -2048..2047.
            // Offset 0x1800 first gives 0x1000 and 2048; since 2048 exceeds 2047 it becomes 0x2000
            // and -2048, emitted as #2 and #-2048.
            uint offset = (TargetAddress - Address);
            int lui_imm = (int)((long)(offset) & 0xffff_f000u);
            int addi_imm = (int)offset - lui_imm;
            if (addi_imm > 2047) {
                lui_imm += 0x1000;
                addi_imm -= 0x1000;
            }

            auipc.Operands.Clear();
            auipc.Operands.Add(RD);
            auipc.Operands.Add("#" + (lui_imm>>12).ToString());
            auipc.MakeDetails();

            addi.Operands.Clear();
            addi.Operands.Add(RD);
            addi.Operands.Add(RD);
            addi.Operands.Add("#" + addi_imm.ToString());
            addi.MakeDetails();
        }

        public IEnumerable<DARV32Inst> Subs() {
            yield return auipc;
            yield return addi;
        }
    }
}
