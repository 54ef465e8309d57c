/*
 * Loads SymbolAddress into RD as two instructions. When Use_AUIPC is set it uses AUIPC plus an
 * ADD-kind instruction relative to this instruction's Address; otherwise it uses LUI plus that
 * ADD-kind instruction as an absolute address. MakeDetails splits the value into an upper part and
 * a signed lower part in -2048..2047 and writes the operands. Subs yields the upper instruction
 * chosen by Use_AUIPC, then the add. A SymbolAddress of 0 is treated as unresolved.
 */
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies {
    /// <summary>
    /// 扩充后的mv指令。
    /// 装载一个地址到寄存器里。
    /// 参数1 = 目标寄存器。
    /// 参数2 = 目标地址，使用全局标签。
    /// Owner_Array指向构建数组（扩充指令）。
    /// 后面的指令有：
    /// auipc rd,0
    /// addi rd,rd,0
    /// </summary>
    public class DARV32_MOV_EXTERNAL_SYMBOL : DARV32Inst, IDARV32InstList {
        public DARV32_MOV_EXTERNAL_SYMBOL() : base(Enum_DARV32Inst.MOV) {

            lui = new DARV32Inst(Enum_DARV32Inst.LUI);
            auipc = new DARV32Inst(Enum_DARV32Inst.AUIPC);
            add = new DARV32Inst(Enum_DARV32Inst.ADD);
            auipc.Not_RV32C = true;
            lui.Not_RV32C = true;
            add.Not_RV32C = true;
        }

        public string RD { get { return rd; } set { rd = value; } }
        public string SymbolName { get { return symbolname; } set { symbolname = value; } }
        public uint SymbolAddress { get { return symboladdress; } set { symboladdress = value; } }
        public bool Use_AUIPC { get { return use_auipc; } set { use_auipc = value; } }

        private string rd;
        private string symbolname;
        private uint symboladdress;
        private bool use_auipc;

        private DARV32Inst lui, auipc, add;

        public override DARV32Inst Clone() {
            DARV32_MOV_EXTERNAL_SYMBOL that = new DARV32_MOV_EXTERNAL_SYMBOL();
            that.Load(this);
            return that;
        }
        /// <summary>
        /// Copies the four settings from a source of the same type; the parts are rebuilt by
        /// MakeDetails.
        /// </summary>
        public override void Load(DARV32Inst _that) {
            base.Load(_that);
            if (_that is DARV32_MOV_EXTERNAL_SYMBOL) {
                DARV32_MOV_EXTERNAL_SYMBOL that = (DARV32_MOV_EXTERNAL_SYMBOL)_that;
                this.rd = that.rd;
                this.symbolname = that.symbolname;
                this.symboladdress = that.symboladdress;
                this.use_auipc = that.use_auipc;
            }
        }
        /// <summary>让指令失效，以便以native_virt重新表达。</summary>
        public void Invalidate() {
            Valid = false;
            lui.Valid = false;
            add.Valid = false;
            auipc.Valid = false;
        }
        public override void MakeDetails() {
            base.MakeDetails();
            if (symboladdress != 0u) {
                if (use_auipc) {
                    // PC-relative split: imm 0x1800 gives low 0x800 = 2048 and high 1. Since 2048
                    // > 2047 the pair becomes high 2 and low -2048, and 2*4096 - 2048 = 0x1800.
                    // For imm -16 the low part is 4080 and the arithmetic shift gives -1,
                    // corrected to 0 and -16.
                    int imm = (int)(symboladdress - Address);
                    int imm_display = imm & 0xfff;
                    imm >>= 12;
                    if (imm_display > 2047) {
                        imm += 0x1;
                        imm_display -= 0x1000;
                    }
                    auipc.Operands.Clear();
                    auipc.Operands.Add(RD);
                    auipc.Operands.Add("#" + (imm).ToString());
                    auipc.MakeDetails();

                    add.Operands.Clear();
                    add.Operands.Add(RD);
                    // The add receives only RD and the immediate, both here and in the LUI branch.
                    add.Operands.Add(string.Format("#{0}", imm_display));
                    add.MakeDetails();
                }
                else {
                    // Absolute split: 0x12345FFF gives 0x12345000 and 4095, which is corrected to
                    // 0x12346000 and -1, so LUI gets #74566 and the add gets #-1.
                    uint for_lui = symboladdress & 0xffff_f000u;
                    int for_add = (int)(symboladdress - for_lui);
                    if (for_add > 2047) {
                        for_lui += 0x1000;
                        for_add -= 0x1000;
                    }

                    lui.Operands.Clear();
                    lui.Operands.Add(RD);
                    lui.Operands.Add("#" + ((int)for_lui >> 12).ToString());
                    lui.MakeDetails();

                    add.Operands.Clear();
                    add.Operands.Add(RD);
                    add.Operands.Add(string.Format("#{0}", for_add));
                    add.MakeDetails();
                }
            }
            else {
                // With no address known, every part gets a marker operand, so whichever parts Subs
                // yields show the missing symbol.
                lui.Operands.Clear();
                lui.Operands.Add(RD);
                lui.Operands.Add("#!!!NULL_Symbol!!!");
                lui.MakeDetails();

                add.Operands.Clear();
                add.Operands.Add(RD);
                add.Operands.Add("#!!!NULL_Symbol!!!");
                add.MakeDetails();

                auipc.Operands.Clear();
                auipc.Operands.Add(RD);
                auipc.Operands.Add("#!!!NULL_Symbol!!!");
                auipc.MakeDetails();
            }
        }

        public IEnumerable<DARV32Inst> Subs() {
            if (use_auipc) {
                yield return auipc;
            }
            else {
                yield return lui;
            }
            yield return add;
        }
    }
}
