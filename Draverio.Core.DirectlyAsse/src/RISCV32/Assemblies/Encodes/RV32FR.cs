/*
 * Encodes floating-point register-to-register operations as 32-bit RISC-V words that share opcode
 * 0b1010011, with the operation chosen by funct7 and funct3. The constructor maps each supported
 * enum value to those two fields. Support checks that the operands are all registers of the right
 * kind and count. Write places them in rd, rs1 and rs2 and emits the word. The two-operand square
 * roots fill only rd and rs1, while every other operation fills all three register fields.
 */
namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes {
	using Draverio.Core;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.IO;

	using Imms = System.Collections.Generic.List<System.UInt32>;
	using Args = System.Collections.Generic.List<DARV32DetailItem>;

	using Enum_DARV32Inst = Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Enum_DARV32Inst;

	/// <summary>
	/// 編碼器 / 標準指令(支持リンケージ)
	/// </summary>
	public class RV32FR : RV32EncodeBase {

		/// <summary>
		/// True only for the enum values listed in the constructor. Any other value leaves every
		/// field at its default and makes Support reject everything.
		/// </summary>
		private bool valid;
		private Int32 funct7;
		private Int32 funct3;
		/// <summary>
		/// Set true for the arithmetic cases and false for the comparison, min/max and classify
		/// cases. The sign-injection cases never assign it, so it keeps its default false. Only
		/// Support reads it.
		/// </summary>
		private bool funct3_rm;
		private Int32 opcode;

		/// <summary>
		/// 構造函數
		/// </summary>
		/// <param name="_einst">枚挙指令</param>
		public RV32FR(Enum_DARV32Inst _einst) : base(_einst) {
			this.opcode = 0b1010011;
			switch (this.EInst) {
				// In the arithmetic cases, funct3 0b111 is the RISC-V dynamic rounding-mode value
				// for the rm field. Comparisons, sign injection, min/max and classify use funct3
				// to pick the operation instead. Every D variant differs from its single-precision
				// partner only in bit 0 of funct7.
				case Enum_DARV32Inst.ADD  : this.valid = true; this.funct3 = 0b111;                 this.funct3_rm = true; this.funct7 = 0b0000000; break;
				case Enum_DARV32Inst.FADDD: this.valid = true; this.funct3 = 0b111;                 this.funct3_rm = true; this.funct7 = 0b0000001; break;
				case Enum_DARV32Inst.SUB  : this.valid = true; this.funct3 = 0b111;                 this.funct3_rm = true; this.funct7 = 0b0000100; break;
				case Enum_DARV32Inst.FSUBD: this.valid = true; this.funct3 = 0b111;                 this.funct3_rm = true; this.funct7 = 0b0000101; break;
				case Enum_DARV32Inst.MUL  : this.valid = true; this.funct3 = 0b111;                 this.funct3_rm = true; this.funct7 = 0b0001000; break;
				case Enum_DARV32Inst.FMULD: this.valid = true; this.funct3 = 0b111;                 this.funct3_rm = true; this.funct7 = 0b0001001; break;
				case Enum_DARV32Inst.DIV  : this.valid = true; this.funct3 = 0b111;                 this.funct3_rm = true; this.funct7 = 0b0001100; break;
				// FSQRT and FSQRTD take two registers and leave rs2 at zero.
				case Enum_DARV32Inst.FSQRT: this.valid = true; this.funct3 = 0b111;                 this.funct3_rm = true; this.funct7 = 0b0101100; break;
				case Enum_DARV32Inst.FDIVD: this.valid = true; this.funct3 = 0b111;                 this.funct3_rm = true; this.funct7 = 0b0001101; break;
				case Enum_DARV32Inst.FSQRTD:this.valid = true; this.funct3 = 0b111;                 this.funct3_rm = true; this.funct7 = 0b0101101; break;
				// EQ, LT and LE are the only cases for which Support accepts an X register as the
				// destination.
				case Enum_DARV32Inst.EQ   : this.valid = true; this.funct3 = 0b010;                 this.funct3_rm = false;this.funct7 = 0b1010000; break;
				case Enum_DARV32Inst.LT   : this.valid = true; this.funct3 = 0b001;                 this.funct3_rm = false;this.funct7 = 0b1010000; break;
				case Enum_DARV32Inst.LE   : this.valid = true; this.funct3 = 0b000;                 this.funct3_rm = false;this.funct7 = 0b1010000; break;
				case Enum_DARV32Inst.FEQD : this.valid = true; this.funct3 = 0b010;                 this.funct3_rm = false;this.funct7 = 0b1010001; break;
				case Enum_DARV32Inst.FLTD : this.valid = true; this.funct3 = 0b001;                 this.funct3_rm = false;this.funct7 = 0b1010001; break;
				case Enum_DARV32Inst.FLED : this.valid = true; this.funct3 = 0b000;                 this.funct3_rm = false;this.funct7 = 0b1010001; break;
				case Enum_DARV32Inst.FSGNJ: this.valid = true; this.funct3 = 0b000;                 this.funct7 = 0b0010000; break;
				case Enum_DARV32Inst.FSGNJN:this.valid = true; this.funct3 = 0b001;                 this.funct7 = 0b0010000; break;
				case Enum_DARV32Inst.FSGNJX:this.valid = true; this.funct3 = 0b010;                 this.funct7 = 0b0010000; break;
				case Enum_DARV32Inst.FSGNJD:this.valid = true; this.funct3 = 0b000;                 this.funct7 = 0b0010001; break;
				case Enum_DARV32Inst.FSGNJND:this.valid = true;this.funct3 = 0b001;                 this.funct7 = 0b0010001; break;
				case Enum_DARV32Inst.FSGNJXD:this.valid = true;this.funct3 = 0b010;                 this.funct7 = 0b0010001; break;
				case Enum_DARV32Inst.FMIN : this.valid = true; this.funct3 = 0b000;                 this.funct3_rm = false;this.funct7 = 0b0010100; break;
				case Enum_DARV32Inst.FMIND: this.valid = true; this.funct3 = 0b000;                 this.funct3_rm = false;this.funct7 = 0b0010101; break;
				case Enum_DARV32Inst.FMAX : this.valid = true; this.funct3 = 0b001;                 this.funct3_rm = false;this.funct7 = 0b0010100; break;
				case Enum_DARV32Inst.FMAXD: this.valid = true; this.funct3 = 0b001;                 this.funct3_rm = false;this.funct7 = 0b0010101; break;
				// Like every other case except the square roots, these are accepted only with
				// three registers, and Write fills rs2 from the third.
				case Enum_DARV32Inst.FCLASS:this.valid = true; this.funct3 = 0b001;                 this.funct3_rm = false;this.funct7 = 0b1110000; break;
				case Enum_DARV32Inst.FCLASSD:this.valid = true;this.funct3 = 0b001;                 this.funct3_rm = false;this.funct7 = 0b1110001; break;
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
			// FSQRT and FSQRTD take rd and rs1 only; every other operation needs exactly three
			// operands.
			if (this.EInst == Enum_DARV32Inst.FSQRT || this.EInst == Enum_DARV32Inst.FSQRTD) {
				if (inst.Details.Count != 2) return false;
			} else {
				if (inst.Details.Count != 3) return false;
			}
			// Each operand must be a register. The first is the destination and the rest are
			// sources, which must be F registers.
			foreach (DARV32DetailItem item in inst.Details) {
				if (item as DARV32Reg == null) return false;
				DARV32Reg area_reg = (DARV32Reg)item;
				// The operand that compares equal to Details[0] is treated as rd. EQ, LT and LE
				// need an X register there; every other case needs an F register.
				if (item == inst.Details[0]) {	// rd
					switch (this.EInst) {
					case Enum_DARV32Inst.EQ:
					case Enum_DARV32Inst.LT:
					case Enum_DARV32Inst.LE:
						if (area_reg.E != Enum_RV32Register.X) return false;
						break;
					default:
						if (area_reg.E != Enum_RV32Register.F) return false;
						break;
					}
				} else {
					if (area_reg.E != Enum_RV32Register.F) return false;
				}
				if (inst.Details.Count > 2 && item == inst.Details[2]) {	// rm(rm是非零才有效)
					switch (this.EInst) {
					case Enum_DARV32Inst.FSQRT:
					case Enum_DARV32Inst.FDIVD:
						// For FDIVD, whose funct3_rm is set, a third register with index 0 is
						// rejected.
						if (area_reg.Index == 0 && this.funct3_rm == true) return false;
						break;
					default:
						break;
					}
				}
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
			area_data = Fill(area_data, this.funct7, 25, 31);
			if (this.EInst == Enum_DARV32Inst.FSQRT || this.EInst == Enum_DARV32Inst.FSQRTD) {
				// Here only Details[0] and Details[1] exist; they go to rd (bits 7–11) and rs1
				// (bits 15–19).
				DARV32Reg area_rd = (DARV32Reg)inst.Details[0];
				DARV32Reg area_rs1 = (DARV32Reg)inst.Details[1];
				area_data = Fill(area_data, area_rd.Index, 7, 11);
				area_data = Fill(area_data, area_rs1.Index, 15, 19);
			} else {
				// Operand i goes to rd, rs1 or rs2 in turn. For ADD f1, f2, f3 the word is 0x53 |
				// 7<<12 | 1<<7 | 2<<15 | 3<<20 = 0x003170D3.
				for (int i = 0; i < 3; i++) {
					DARV32Reg area_temp_reg = (DARV32Reg)inst.Details[i];
					switch (i) {
					case 0: area_data = Fill(area_data, area_temp_reg.Index, 7, 11); continue;
					case 1: area_data = Fill(area_data, area_temp_reg.Index, 15, 19); continue;
					case 2: area_data = Fill(area_data, area_temp_reg.Index, 20, 24); continue;
					default: continue;
					}
				}
			}
			// The word is kept in inst.Data even when s is null, so a caller can encode without
			// emitting bytes.
			inst.Data = area_data;
			if (s != null) {
				for (int i = 0; i < 4; i++) {
					// Bytes are emitted least significant first, so 0x003170D3 goes out as D3 70
					// 31 00.
					s.WriteByte((byte)(area_data >> i * 8));
				}
			}
			return true;
		}

	}
}
