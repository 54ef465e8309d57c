/*
 * Encodes the MOV form that moves an F register's bits into an X register as one 32-bit RISC-V
 * word, with opcode 0b1010011, funct3 0b000 and funct7 0b1110000. The constructor sets these
 * fields for MOV only. Support accepts an X register followed by an F register. Write packs the
 * word, keeps it in inst.Data and writes it to the stream when one is given. Write relies on
 * Support having passed, because it casts the operands directly.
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
	public class RV32FMVXW : RV32EncodeBase {

		/// <summary>
		/// True only for MOV. Otherwise it stays false, so Valid and Support reject every
		/// instruction.
		/// </summary>
		private bool valid;
		private Int32 funct7;
		private Int32 funct3;
		private Int32 opcode;

		/// <summary>
		/// 構造函數
		/// </summary>
		/// <param name="_einst">枚挙指令</param>
		public RV32FMVXW(Enum_DARV32Inst _einst) : base(_einst) {
			this.opcode = 0b1010011;
			switch (this.EInst) {
			case Enum_DARV32Inst.MOV  : this.valid = true; this.funct3 = 0b000;                 this.funct7 = 0b1110000; break;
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
			// A null inst yields a null E, which never matches EInst, so Details is never read for
			// it.
			if (inst?.E != this.EInst) return false;
			if (inst.Details.Count != 2) return false;
			if (true) {
				if (inst.Details[0] as DARV32Reg == null) return false;
				if (inst.Details[1] as DARV32Reg == null) return false;
				// Whatever the local names say, Details[0] must be the X register and Details[1]
				// the F register. Write puts Details[0] in the rd field and Details[1] in rs1.
				DARV32Reg rs1 = inst.Details[0] as DARV32Reg;
				DARV32Reg rd = inst.Details[1] as DARV32Reg;
				if (rs1.E != Enum_RV32Register.X) return false;
				if (rd.E != Enum_RV32Register.F) return false;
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
			if (true) {
				DARV32Reg rd = inst.Details[0] as DARV32Reg;
				DARV32Reg rs1 = inst.Details[1] as DARV32Reg;
				// For x5 and f3 the word is 0xE0000053 | 5<<7 | 3<<15 = 0xE00182D3.
				area_data = Fill(area_data, rd.Index, 7, 11);
				area_data = Fill(area_data, rs1.Index, 15, 19);
			}
			inst.Data = area_data;
			if (s != null) {
				for (int i = 0; i < 4; i++) {
					// Bytes are written low byte first, so 0xE00182D3 is written as D3 82 01 E0.
					s.WriteByte((byte)(area_data >> i * 8));
				}
			}
			return true;
		}

	}
}
