/*
 * Encodes J and JAL in the RISC-V J format with opcode 0b1101111. Support accepts an immediate
 * jump offset, either alone or after an X destination register, and checks it over bits 1 to 20.
 * Write scatters the offset bits into the word and fills rd from the given register. When no
 * register is given, rd is 0 for J and, for JAL, the index mapped to "ra" in DARV32Inst.ABI_Names.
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
	public class RV32J : RV32EncodeBase {

		/// <summary>
		/// True only for J and JAL; any other enum value leaves opcode unset and Support rejecting
		/// everything.
		/// </summary>
		private bool valid;
		private Int32 opcode;

		/// <summary>
		/// 構造函數
		/// </summary>
		/// <param name="_einst">枚挙指令</param>
		public RV32J(Enum_DARV32Inst _einst) : base(_einst) {
			switch (this.EInst) {
			case Enum_DARV32Inst.J:
			case Enum_DARV32Inst.JAL: this.valid = true; this.opcode = 0b1101111; break;
			default: break;
			}
		}

		/// <summary>
		/// 指令支持情況檢查函數
		/// </summary>
		/// <returns>檢查通過或不過的結果</returns>
		public override bool Valid() {
			return this.valid;
		}

		/// <summary>
		/// 轉化後字節數量
		/// </summary>
		public override int BytesCount {
			get { return 4; }
		}

		/// <summary>
		/// 標準指令支持情況檢查函數
		/// </summary>
		/// <param name="inst">指令數據</param>
		/// <returns>檢查通過與否</returns>
		public override bool Support(DARV32Inst inst) {
			if (this.valid == false) return false;
			if (inst?.E != this.EInst) return false;
			// One operand means the offset alone; two mean a destination register, then the
			// offset.
			if (inst.Details.Count < 1) return false;
			if (inst.Details.Count > 2) return false;
			if (inst.Details.LastOrDefault() as DARV32Imm == null) return false;
			// Bit 0 of the offset is never encoded, so the range check starts at bit 1.
			if (CheckImme(((DARV32Imm)inst.Details.LastOrDefault()).Value, 1, 20) == false) return false;
			if (inst.Details.Count == 2) {
				if (inst.Details[0] as DARV32Reg == null) return false;
				if (((DARV32Reg)inst.Details[0]).E != Enum_RV32Register.X) return false;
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
			uint imme_value = (uint)((DARV32Imm)inst.Details.LastOrDefault()).Value;
			// Offset bit 20 goes to word bit 31, bits 1–10 to 21–30, bit 11 to 20, and bits 12–19
			// stay in place. An offset of 2048 sets only word bit 20, so J with that offset gives
			// 0x0010006F.
			area_data = FillImme(area_data, imme_value, 20, 20, 31, 31);
			area_data = FillImme(area_data, imme_value, 1, 10, 21, 30);
			area_data = FillImme(area_data, imme_value, 11, 11, 20, 20);
			area_data = FillImme(area_data, imme_value, 12, 19, 12, 19);
			if (inst.Details.Count == 2) {
				DARV32Reg rd = (DARV32Reg)inst.Details[0];
				area_data = Fill(area_data, rd.Index, 7, 11);	// 寄存器索引的零位相對是00000
			} else {
				// Without an explicit register, J writes rd as 0, so the return address is not
				// kept in any register.
				if (this.EInst == Enum_DARV32Inst.J) {
					int temp = 0;
					area_data = Fill(area_data, temp, 7, 11);	// 寄存器索引的零位相對是00000
				} else {
					// ABI_Names supplies the index of the return-address register, so a JAL given
					// only an offset links through it.
					int temp = DARV32Inst.ABI_Names["ra"];
					area_data = Fill(area_data, temp, 7, 11);
				}
			}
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
