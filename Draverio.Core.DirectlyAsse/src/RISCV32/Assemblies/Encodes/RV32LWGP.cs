/*
 * Encodes loads addressed from the X register with index 3 into a single 32-bit word that carries
 * no base-register field. The constructor gives LW, LH and LHU opcode 0b0101011, gives LB and LBU
 * opcode 0b0001011, and sets a funct3 for each case. Support requires an X destination and an
 * address whose base is X index 3, with a wider offset than a standard load. Write spreads that
 * offset over bits 15–31 around rd and funct3, stores the word in inst.Data and writes it out.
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
	public class RV32LWGP : RV32EncodeBase {

		/// <summary>
		/// True only for the five load forms in the constructor. Any other enum value makes Support
		/// reject every instruction.
		/// </summary>
		private bool valid;
		private Int32 opcode;
		private Int32 funct3;

		/// <summary>
		/// 構造函數
		/// </summary>
		/// <param name="_einst">枚挙指令</param>
		public RV32LWGP(Enum_DARV32Inst _einst) : base(_einst) {
			this.opcode = 0b0101011;
			switch (this.EInst) {
			case Enum_DARV32Inst.LW : this.valid = true; this.funct3 = 0b010; break;
			case Enum_DARV32Inst.LH : this.valid = true; this.funct3 = 0b001; break;
			case Enum_DARV32Inst.LB : this.valid = true; this.opcode = 0b0001011; this.funct3 = 0b000; break;
			case Enum_DARV32Inst.LHU: this.valid = true; this.funct3 = 0b101; break;
			case Enum_DARV32Inst.LBU: this.valid = true; this.opcode = 0b0001011; this.funct3 = 0b010; break;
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
			if (inst.Details.Count != 2) return false;
			if (inst.Details[0] as DARV32Reg == null) return false;                 // 寄存器
			if (inst.Details[1] as DARV32AAO == null) return false;                 // 偏移值
			DARV32Reg rd = (DARV32Reg)inst.Details[0];
			DARV32AAO which = (DARV32AAO)inst.Details[1];
			if (which.Bas as DARV32Reg == null) return false;
			if (which.Ofs as DARV32Imm == null) return false;
			DARV32Reg bas = (DARV32Reg)which.Bas;
			DARV32Imm ofs = (DARV32Imm)which.Ofs;
			if (rd.E != Enum_RV32Register.X) return false;
			if (bas.E != Enum_RV32Register.X) return false;
			// The base must be index 3. Write never encodes the base, so no other base register
			// could be represented.
			if (bas.Index != 3) return false;
			switch (this.EInst) {
			case Enum_DARV32Inst.LB:
			case Enum_DARV32Inst.LH:
			case Enum_DARV32Inst.LBU:
			case Enum_DARV32Inst.LHU:
				// The byte and halfword forms check the offset over bits 1–17, and LW checks it
				// over bits 2–18; these are the bits Write encodes for each.
				if (CheckImme(ofs.Value, 1, 17) == false) return false;
				break;
			default:
				if (CheckImme(ofs.Value, 2, 18) == false) return false;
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
			DARV32Reg rd = (DARV32Reg)inst.Details[0];
			DARV32Imm ofs = (DARV32Imm)((DARV32AAO)inst.Details[1]).Ofs;
			uint area_data = 0;
			area_data = Fill(area_data, this.opcode, 0, 6);
			area_data = Fill(area_data, this.funct3, 12, 14);
			// LW drops offset bits 0–1 and keeps bits 2–18: bit 18 goes to 31, bits 2–10 to 22–30,
			// bit 17 to 21, bit 11 to 20, bits 12–14 to 17–19, and bits 15–16 stay in place. LW
			// x5, 8(x3) gives 0x2B | 5<<7 | 2<<12 | 1<<23 = 0x008022AB.
			if (this.EInst == Enum_DARV32Inst.LW) {
				uint v = (uint)ofs.Value;
				area_data = FillImme(area_data, v, 18, 18, 31, 31);
				area_data = FillImme(area_data, v,  2, 10, 22, 30);
				area_data = FillImme(area_data, v, 17, 17, 21, 21);
				area_data = FillImme(area_data, v, 11, 11, 20, 20);
				area_data = FillImme(area_data, v, 12, 14, 17, 19);
				area_data = FillImme(area_data, v, 15, 16, 15, 16);
			} else {
				// The other forms keep offset bits 1–17 in the same way, with bit 17 in word bit
				// 31 and bits 1–10 in 21–30. Offset bits 12–16 occupy the place a standard load
				// uses for rs1.
				uint v = (uint)ofs.Value;
				area_data = FillImme(area_data, v, 17, 17, 31, 31);
				area_data = FillImme(area_data, v,  1, 10, 21, 30);
				area_data = FillImme(area_data, v, 11, 11, 20, 20);
				area_data = FillImme(area_data, v, 12, 14, 17, 19);
				area_data = FillImme(area_data, v, 15, 16, 15, 16);
			}
			// rd takes bits 7–11, which no offset bit uses, so filling it last overwrites nothing.
			area_data = Fill(area_data, rd.Index, 7, 11);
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
