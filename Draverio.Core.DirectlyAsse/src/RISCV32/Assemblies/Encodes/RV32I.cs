/*
 * Encodes RISC-V I-format instructions: register–immediate arithmetic and shifts under opcode
 * 0b0010011, loads under 0b0000011, and JALR under 0b1100111, each told apart by funct3. Loads and
 * JALR take a register and an address built from a base register and a 12-bit offset. The other
 * operations take rd, an optional rs1 and an immediate. Support checks those shapes and the
 * immediate ranges. Write, which relies on that check, packs the fields, stores the word in
 * inst.Data and writes it to the stream if one is given.
 */
namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes {
	using Draverio.Core;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.IO;

	using Imms = System.Collections.Generic.List<System.UInt32>;
	using Args = System.Collections.Generic.List<DARV32DetailItem>;

	using Enum_RV32Register = Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Enum_RV32Register;
	using Enum_DARV32Inst = Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Enum_DARV32Inst;

	/// <summary>
	/// 編碼器 / 標準指令(支持リンケージ)
	/// </summary>
	public class RV32I : RV32EncodeBase {

		private bool valid;
		private Int32 funct3;
		private Int32 opcode;
		/// <summary>
		/// Non-null only for SLL, SRL and SRA. It marks a shift, whose amount is checked as
		/// unsigned over bits 0–5, and supplies the value written to bits 26–31; SRA's 0b010000
		/// sets bit 30.
		/// </summary>
		private int? imme_flag;

		/// <summary>
		/// 構造函數
		/// </summary>
		/// <param name="_einst">枚挙指令</param>
		public RV32I(Enum_DARV32Inst _einst) : base(_einst) {
			// This is the opcode for the arithmetic and shift cases; the load and JALR cases
			// overwrite it.
			this.opcode = 0b0010011;
			switch (this.EInst) {
				case Enum_DARV32Inst.ADD: this.valid = true; this.funct3 = 0b000; break;
				case Enum_DARV32Inst.XOR: this.valid = true; this.funct3 = 0b100; break;
				case Enum_DARV32Inst.OR: this.valid = true; this.funct3 = 0b110; break;
				case Enum_DARV32Inst.AND: this.valid = true; this.funct3 = 0b111; break;
				case Enum_DARV32Inst.SLL: this.valid = true; this.funct3 = 0b001; this.imme_flag = 0b000000; break;
				case Enum_DARV32Inst.SRL: this.valid = true; this.funct3 = 0b101; this.imme_flag = 0b000000; break;
				case Enum_DARV32Inst.SRA: this.valid = true; this.funct3 = 0b101; this.imme_flag = 0b010000; break;
				case Enum_DARV32Inst.SLT: this.valid = true; this.funct3 = 0b010; break;
				case Enum_DARV32Inst.SLTU: this.valid = true; this.funct3 = 0b011; break;
				case Enum_DARV32Inst.LB: this.valid = true; this.opcode = 0b0000011; this.funct3 = 0b000; break;
				case Enum_DARV32Inst.LH: this.valid = true; this.opcode = 0b0000011; this.funct3 = 0b001; break;
				case Enum_DARV32Inst.LW: this.valid = true; this.opcode = 0b0000011; this.funct3 = 0b010; break;
				case Enum_DARV32Inst.LBU: this.valid = true; this.opcode = 0b0000011; this.funct3 = 0b100; break;
				case Enum_DARV32Inst.LHU: this.valid = true; this.opcode = 0b0000011; this.funct3 = 0b101; break;
				case Enum_DARV32Inst.JALR: this.valid = true; this.opcode = 0b1100111; this.funct3 = 0b000; break;
				default: break;
			}
		}

		/// <summary>
		/// 轉化後字節數量
		/// </summary>
		public override int BytesCount {
			get { return 4; }
		}

		/// <summary>
		/// 指令支持情況檢查函數
		/// </summary>
		/// <returns>檢查通過或不過的結果</returns>
		public override bool Valid() {
			return this.valid;
		}

		/// <summary>
		/// 標準指令支持情況檢查函數
		/// </summary>
		/// <param name="inst">指令數據</param>
		/// <returns>檢查通過與否</returns>
		public override bool Support(DARV32Inst inst) {
			if (this.valid == false) return false;
			if (inst?.E != this.EInst) return false;
			switch (this.EInst) {
			case Enum_DARV32Inst.LB:
			case Enum_DARV32Inst.LH:
			case Enum_DARV32Inst.LW:
			case Enum_DARV32Inst.LBU:
			case Enum_DARV32Inst.LHU:
			case Enum_DARV32Inst.JALR:
				// Loads and JALR need exactly two operands: a destination X register followed by
				// the address operand.
				if (inst.Details.Count != 2) return false;
				foreach (DARV32DetailItem item in inst.Details) {
					if (item != inst.Details.LastOrDefault()) {	// 存放地
						if (item as DARV32Reg == null) return false;
						if (((DARV32Reg)item).E != Enum_RV32Register.X) return false;
					} else {										// 被存放
						if (item as DARV32AAO == null) return false;
						DARV32AAO itemaao = (DARV32AAO)item;
						if (itemaao.Bas as DARV32Reg == null) return false;
						if (itemaao.Ofs as DARV32Imm == null) return false;
						DARV32Reg itembas = (DARV32Reg)itemaao.Bas;
						DARV32Imm itemofs = (DARV32Imm)itemaao.Ofs;
						if (itembas.E != Enum_RV32Register.X) return false;
						// The base must be an X register, and the offset must fit the 12 bits that
						// Write places in bits 20–31.
						if (CheckImme(itemofs.Value, 0, 11) == false) return false;
					}
				}
				break;
			default:
				// Two operands mean rd and immediate; three mean rd, rs1 and immediate. Every
				// operand before the last must be an X register.
				if (inst.Details.Count != 3 && inst.Details.Count != 2) return false;
				foreach (DARV32DetailItem item in inst.Details) {
					if (item != inst.Details.LastOrDefault()) {	// 寄存器
						if (item as DARV32Reg == null) return false;
						if (((DARV32Reg)item).E != Enum_RV32Register.X) return false;
					} else {										// 立即数
						if (item as DARV32Imm == null) return false;
						DARV32Imm itemimm = (DARV32Imm)item;
						// Shifts take an unsigned amount within bits 0–5. The other operations
						// take a signed value within bits 0–11.
						if (this.imme_flag != null) {
							if (CheckUImme((uint)itemimm.Value, 0, 5) == false) return false;
						} else { 
							if (CheckImme(itemimm.Value, 0, 11) == false) return false;
						}
					}
				}
				break;
			}
			return true;
		}

		/// <summary>
		/// 標準指令寫入函數
		/// </summary>
		/// <param name="inst">指令數據</param>
		/// <param name="s">數據流</param>
		/// <returns>寫入成功或不成功</returns>
		public override bool Write(DARV32Inst inst, Stream s) {
			uint area_data = 0;
			area_data = Fill(area_data, this.opcode, 0, 6);
			area_data = Fill(area_data, this.funct3, 12, 14);
			switch (this.EInst) {
			case Enum_DARV32Inst.LB:
			case Enum_DARV32Inst.LH:
			case Enum_DARV32Inst.LW:
			case Enum_DARV32Inst.LBU:
			case Enum_DARV32Inst.LHU:
			case Enum_DARV32Inst.JALR:
				for (int i = 0; i < 2; i++) {
					if (i == 1) {   // aao
						DARV32AAO itemaao = (DARV32AAO)inst.Details[i];
						DARV32Reg itembas = (DARV32Reg)itemaao.Bas;
						DARV32Imm itemofs = (DARV32Imm)itemaao.Ofs;
						area_data = Fill(area_data, itembas.Index, 15, 19);
						// The whole 12-bit offset goes, unsplit, into bits 20–31, with the base in
						// rs1.
						area_data = FillImme(area_data, (uint)itemofs.Value, 0, 11, 20, 31);
					} else {        // reg
						DARV32Reg itemreg = (DARV32Reg)inst.Details[i];
						area_data = Fill(area_data, itemreg.Index, 7, 11);
					}
				}
				break;
			default:
				for (int i = 0; i < inst.Details.Count; i++) {
					if (i == inst.Details.Count - 1) {  // rs or rsimm
						DARV32Imm itemimm = (DARV32Imm)inst.Details[i];
						if (this.imme_flag != null) {
							// The shift amount fills bits 20–25 and imme_flag fills bits 26–31.
							// SRA x1, x2, 3 gives 0x13 | 1<<7 | 5<<12 | 2<<15 | 3<<20 | 1<<30 =
							// 0x40315093.
							area_data = FillImme(area_data, (uint)itemimm.Value, 0, 5, 20, 25);
							area_data = Fill(area_data, (int)this.imme_flag, 26, 31);
						} else {
							area_data = FillImme(area_data, (uint)itemimm.Value, 0, 11, 20, 31);
						}
					} else if (i == 1) {				// rs1
						DARV32Reg itemreg = (DARV32Reg)inst.Details[i];
						area_data = Fill(area_data, itemreg.Index, 15, 19);
					} else {							// rd
						DARV32Reg itemreg = (DARV32Reg)inst.Details[i];
						area_data = Fill(area_data, itemreg.Index, 7, 11);
						// With only two operands the destination doubles as rs1, so ADD x5, 7
						// encodes as x5 = x5 + 7.
						if (inst.Details.Count == 2) {
 							area_data = Fill(area_data, itemreg.Index, 15, 19);
						}
					}
				}
				break;
			}
			// The word is recorded on the instruction before any bytes are written, and it is kept
			// even when s is null.
			inst.Data = area_data;
			if (s != null) {
				for (int i = 0; i < 4; i++) {
					s.WriteByte((byte)(area_data >> i * 8));
				}
			}
			return true;
		}

	}
}
