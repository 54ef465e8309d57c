/*
 * Encodes SB, SH and SW stores written as register, offset(base) into one 32-bit word. The
 * constructor sets opcode 0x23 and a funct3 for each width. Support checks that the first operand
 * is an X register and that the second is an address with an X base and an immediate offset. Write
 * splits the offset across two fields, stores the word in inst.Data and, when a stream is given,
 * writes it.
 */
using System;
using System.Linq;
using System.IO;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
	/// <summary>
	/// R32编码组织。
	/// </summary>
	public class RV32S : RV32EncodeBase
	{
		private Boolean valid;
		private Int32 funct3;
		private Int32 opcode;

		/// <summary>
		/// 初始化实例。
		/// </summary>
		public RV32S( Enum_DARV32Inst _einst )
			: base( _einst )
		{
			this.opcode = 0x23;
			switch ( this.EInst )
			{
			case Enum_DARV32Inst.SB: this.valid = true; this.funct3 = 0; break;
			case Enum_DARV32Inst.SH: this.valid = true; this.funct3 = 1; break;
			case Enum_DARV32Inst.SW: this.valid = true; this.funct3 = 2; break;
			default:
				break;
			}
		}

		/// <summary>
		/// 获取字节数。
		/// </summary>
		public override Int32 BytesCount
		{
			get { return 4; }
		}

		/// <summary>
		/// 验证组织是否有效。
		/// </summary>
		public override Boolean Valid()
		{
			return this.valid;
		}

		/// <summary>
		/// 验证是否分析出该指令。
		/// </summary>
		/// <param name="inst">指令。</param>
		public override Boolean Support( DARV32Inst inst )
		{
			if ( !this.valid )
				return false;
			if ( inst?.E != this.EInst )
				return false;
			if ( inst.Details.Count != 2 )
				return false;
			foreach ( DARV32DetailItem det in inst.Details )
			{
				// The last detail is found by comparing with LastOrDefault, so with exactly two
				// details index 1 takes the address branch and index 0 the register branch.
				if ( det == inst.Details.LastOrDefault() )
				{
					if ( !( det is DARV32AAO ) )
						return false;
					DARV32AAO aao = ( DARV32AAO ) det;
					if ( !( aao.Bas is DARV32Reg ) )
						return false;
					if ( !( aao.Ofs is DARV32Imm ) )
						return false;
					DARV32Reg reg = ( DARV32Reg ) aao.Bas;
					DARV32Imm imm = ( DARV32Imm ) aao.Ofs;
					if ( reg.E != Enum_RV32Register.X )
						return false;
					// Any X register is accepted as the base here, unlike the encoders that
					// require x3.
					if ( !CheckImme( imm.Value, 0, 11 ) )
						return false;
				}
				else
				{
					if ( !( det is DARV32Reg ) )
						return false;
					DARV32Reg reg = ( DARV32Reg ) det;
					if ( reg.E != Enum_RV32Register.X )
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 对指令进行写入。
		/// </summary>
		/// <param name="inst">指令。</param>
		/// <param name="s">输出流。</param>
		public override Boolean Write( DARV32Inst inst, Stream s )
		{
			UInt32 u32Data = 0;
			u32Data = Fill( u32Data, this.opcode, 0, 6 );
			u32Data = Fill( u32Data, this.funct3, 12, 14 );
			// The loop bound is fixed at two and relies on Support having checked the count.
			for ( Int32 i = 0; i < 2; i++ )
			{
				if ( i == 1 )
				{
					DARV32AAO aao = ( DARV32AAO ) inst.Details[i];
					DARV32Reg reg = ( DARV32Reg ) aao.Bas;
					DARV32Imm imm = ( DARV32Imm ) aao.Ofs;
					u32Data = Fill( u32Data, reg.Index, 15, 19 );
					// Offset bits 0–4 go to word bits 7–11 and bits 5–11 go to bits 25–31; e.g.
					// offset 0x123 puts 3 in bits 7–11 and 9 in bits 25–31.
					u32Data = FillImme( u32Data, ( UInt32 ) imm.Value, 0, 4, 7, 11 );
					u32Data = FillImme( u32Data, ( UInt32 ) imm.Value, 5, 11, 25, 31 );
				}
				else
				{
					DARV32Reg reg = ( DARV32Reg ) inst.Details[i];
					// The stored register goes to bits 20–24, while the base register from index 1
					// goes to bits 15–19.
					u32Data = Fill( u32Data, reg.Index, 20, 24 );
				}
			}
			inst.Data = u32Data;
			if ( s != null )
				for ( Int32 i = 0; i < 4; i++ )
					s.WriteByte( ( Byte ) ( u32Data >> ( i * 8 ) ) );
			return true;
		}
	}
}
