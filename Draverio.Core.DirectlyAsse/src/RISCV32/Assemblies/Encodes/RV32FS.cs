/*
 * Encodes floating-point stores (FSW and FSD) in the RISC-V S format, with opcode 0b0100111 and
 * funct3 0b010 or 0b011. Support accepts an F register to store, followed by an address operand
 * made of an X base register and an immediate offset that passes CheckImme over bits 0 to 11.
 * Write puts the F register in rs2 and the base in rs1. It splits the offset between bits 7–11 and
 * 25–31, then stores and emits the word.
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
	public class RV32FS : RV32EncodeBase {

		/// <summary>
		/// True only for FSW and FSD. Any other enum value makes Support reject every instruction.
		/// </summary>
		private bool valid;
		private Int32 funct3;
		private Int32 opcode;

		/// <summary>
		/// 構造函數
		/// </summary>
		/// <param name="_einst">枚挙指令</param>
		public RV32FS(Enum_DARV32Inst _einst) : base(_einst) {
			this.opcode = 0b0100111;
			switch (this.EInst) {
				case Enum_DARV32Inst.FSW : this.valid = true; this.funct3 = 0b010; break;
				case Enum_DARV32Inst.FSD : this.valid = true; this.funct3 = 0b011; break;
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
			if (inst.Details.Count != 2) return false;
			foreach (DARV32DetailItem item in inst.Details) {
				// Operands are told apart by comparing each one with the last. Any item that is
				// not the last must be an F register, and the last must be the base-plus-offset
				// address.
				if (item != inst.Details.LastOrDefault()) {	// 被存放
					if (item as DARV32Reg == null) return false;
					if (((DARV32Reg)item).E != Enum_RV32Register.F) return false;
				} else {										// 存放地
					if (item as DARV32AAO == null) return false;
					DARV32AAO itemaao = (DARV32AAO)item;
					if (itemaao.Bas as DARV32Reg == null) return false;
					if (itemaao.Ofs as DARV32Imm == null ) return false;
					DARV32Reg itembas = (DARV32Reg)itemaao.Bas;
					DARV32Imm itemofs = (DARV32Imm)itemaao.Ofs;
					if (itembas.E != Enum_RV32Register.X) return false;
					// Only an X base register and an offset within the 12 bits that Write encodes
					// are accepted.
					if (CheckImme(itemofs.Value, 0, 11) == false) return false;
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
			for (int i = 0; i < 2; i++) {
				if (i == 1) {
					DARV32AAO itemaao = (DARV32AAO)inst.Details[i];
					DARV32Reg itembas = (DARV32Reg)itemaao.Bas;
					DARV32Imm itemofs = (DARV32Imm)itemaao.Ofs;
					area_data = Fill(area_data, itembas.Index, 15, 19);
					// The offset's bits 0–4 go to word bits 7–11, and bits 5–11 go to 25–31. An
					// offset of 40 (0b101000) puts 8 in bits 7–11 and 1 in bit 25. A negative
					// offset is cast to uint, so its two's-complement bits fill the same fields.
					area_data = FillImme(area_data, (uint)itemofs.Value, 0, 4, 7, 11);
					area_data = FillImme(area_data, (uint)itemofs.Value, 5, 11, 25, 31);
				} else {
					DARV32Reg temp = (DARV32Reg)inst.Details[i];
					// Details[0], the register being stored, goes to the rs2 field, bits 20–24.
					area_data = Fill(area_data, temp.Index, 20, 24);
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
