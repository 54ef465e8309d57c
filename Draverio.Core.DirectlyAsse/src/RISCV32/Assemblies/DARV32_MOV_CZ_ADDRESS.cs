/*
 * Loads the address of a constant area into RD in one of three ways, chosen by CZ_LocateMode. It
 * can use AUIPC plus an ADD-kind instruction relative to this instruction's Address, or a single
 * ADD-kind instruction from register CZ_Addr_RS with offset CZ_Addr. When the location is
 * undecided, it uses a MOV-kind placeholder naming CZ_Symbol. MakeDetails fills the operands of
 * the parts for the current mode and Subs yields exactly those parts, so the mode must not change
 * between the two calls.
 */
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies {
    /// <summary>
    /// 扩充后的mv指令。
    /// 装载常量区的地址到寄存器里。
    /// 参数1 = 目标寄存器。
    /// 参数2 = 目标地址，使用全局标签。
    /// Owner_Array指向构建数组（扩充指令）。
    /// 后面的指令有：
    /// auipc rd,0
    /// addi rd,rd,0
    /// </summary>
    public class DARV32_MOV_CZ_ADDRESS : DARV32Inst, IDARV32InstList {
        /// <summary>如果是MOV_FUNC_ADDRESS</summary>
        public DARV32_MOV_CZ_ADDRESS(Enum_DARV32Inst _e) : base(_e) {
            // The three parts are created once and reused; each MakeDetails call rewrites their
            // operands.
            native_virt = new DARV32Inst(Enum_DARV32Inst.MOV);

            auipc = new DARV32Inst(Enum_DARV32Inst.AUIPC);
            addi = new DARV32Inst(Enum_DARV32Inst.ADD);
        }

        /// <summary>
        /// 目标寄存器名称。
        /// </summary>
        public string RD { get { return rd; } set { rd = value; } }
        /// <summary >
        /// 定位常数数组地址的方法。
        /// 已经选择后将无法更改！
        /// </summary>
        public HowToLocateCZ CZ_LocateMode { get { return cz_locatemode; } set { cz_locatemode = value; } }
        /// <summary >
        /// 如果用Undetermined方法，指定CZ的jal符号。
        /// </summary>
        public string CZ_Symbol { get { return cz_symbol; } set { cz_symbol = value; } }
        /// <summary >
        /// 如果用AUIPC_ADDI方法，指定CZ地址。
        /// </summary>
        public int CZ_Addr { get { return cz_addr; } set { cz_addr = value; } }
        /// <summary >
        /// 如果用RegInAliveRegion_ADDI方法，指定相对寄存器名称。
        /// </summary>
        public string CZ_Addr_RS { get { return cz_addr_rs; } set { cz_addr_rs = value; } }

        private string rd;
        private HowToLocateCZ cz_locatemode;
        private string cz_symbol;
        private int cz_addr;
        private string cz_addr_rs;

        private DARV32Inst native_virt, auipc, addi;

        public enum HowToLocateCZ {
            Undetermined,
            AUIPC_ADDI,
            RegInAliveRegion_ADDI,
        }

        public override DARV32Inst Clone() {
            // Clone keeps this.E, so the copy has the same instruction kind.
            DARV32_MOV_CZ_ADDRESS that = new DARV32_MOV_CZ_ADDRESS(this.E);
            that.Load(this);
            return that;
        }
        /// <summary>
        /// Copies the locating settings. The part instructions are not copied; the next MakeDetails
        /// rebuilds them.
        /// </summary>
        public override void Load(DARV32Inst _that) {
            base.Load(_that);
            if (_that is DARV32_MOV_CZ_ADDRESS) {
                DARV32_MOV_CZ_ADDRESS that = (DARV32_MOV_CZ_ADDRESS)_that;
                this.rd = that.rd;
                this.cz_locatemode = that.cz_locatemode;
                this.cz_symbol = that.cz_symbol;
                this.cz_addr = that.cz_addr;
                this.cz_addr_rs = that.cz_addr_rs;
            }
        }

        /// <summary>让指令失效，以便以native_virt重新表达。</summary>
        public void Invalidate() {
            // Marks the wrapper and all three parts invalid, whichever mode is active.
            Valid = false;
            auipc.Valid = false;
            addi.Valid = false;
            native_virt.Valid = false;
        }
        public override void MakeDetails() {
            base.MakeDetails();
            switch (CZ_LocateMode) {
                case HowToLocateCZ.AUIPC_ADDI:
                    // In this mode CZ_Addr is an absolute address, turned into an offset from this
                    // instruction. Example: ofs -16 masks to -4096 with lower part 4080; since
                    // 4080 exceeds 2047 the parts become 0 and -16.
                    int ofs = (int)(CZ_Addr - Address);

                    int auipc_imm = (int)(ofs & 0xffff_f000u);
                    int addi_imm = ofs - auipc_imm;
                    if (addi_imm > 2047) {
                        auipc_imm += 0x1000;
                        addi_imm -= 0x1000;
                    }

                    auipc.Operands.Clear();
                    auipc.Operands.Add(RD);
                    // The upper part is emitted shifted down by 12, as the AUIPC immediate.
                    auipc.Operands.Add("#" + (auipc_imm>>12).ToString());
                    auipc.MakeDetails();

                    addi.Operands.Clear();
                    addi.Operands.Add(RD);
                    addi.Operands.Add(RD);
                    addi.Operands.Add("#" + addi_imm.ToString());
                    addi.MakeDetails();
                    break;
                // Here CZ_Addr is a displacement from CZ_Addr_RS rather than an address. An empty
                // register name is written as a visible marker operand.
                case HowToLocateCZ.RegInAliveRegion_ADDI:
                    addi.Operands.Clear();
                    addi.Operands.Add(RD);
                    addi.Operands.Add(string.IsNullOrEmpty(CZ_Addr_RS) ? "!!!NULL_CZ_Addr_RS!!!" : CZ_Addr_RS);
                    addi.Operands.Add("#" + CZ_Addr.ToString());
                    addi.MakeDetails();
                    break;
                // The undecided form writes a MOV of the symbol, with a marker operand when
                // CZ_Symbol is empty.
                case HowToLocateCZ.Undetermined:
                    native_virt.Operands.Clear();
                    native_virt.Operands.Add(RD);
                    native_virt.Operands.Add(string.IsNullOrEmpty(CZ_Symbol) ? ".!!!NULL_CZ_Symbol!!!" : CZ_Symbol);
                    native_virt.MakeDetails();
                    break;
            }
        }

        public IEnumerable<DARV32Inst> Subs() {
            // Yields the same parts that MakeDetails filled for the mode; any other mode yields
            // nothing.
            switch (CZ_LocateMode) {
                case HowToLocateCZ.AUIPC_ADDI:
                    yield return auipc;
                    yield return addi;
                    break;
                case HowToLocateCZ.RegInAliveRegion_ADDI:
                    yield return addi;
                    break;
                case HowToLocateCZ.Undetermined:
                    yield return native_virt;
                    break;
            }
        }
    }
}
