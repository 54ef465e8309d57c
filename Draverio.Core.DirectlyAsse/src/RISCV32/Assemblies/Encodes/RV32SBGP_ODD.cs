/*
 * Encodes SB whose address is x3 plus an offset into a 32-bit word with opcode 0x0b and funct3 7.
 * Support checks the operand shape, the x3 base and the range of the offset minus one. Write
 * encodes that same reduced offset across scattered bit fields and puts the source register in
 * bits 20–24. It then stores the word in inst.Data and, when a stream is given, writes it.
 */
using System;
using System.Linq;
using System.IO;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
	/// <summary>
	/// RV32SBGP_ODD编码组织。
	/// </summary>
	public class RV32SBGP_ODD : RV32EncodeBase
	{
		private Boolean valid;
		private Int32 opcode;
		private Int32 funct3;

		/// <summary>
		/// 初始化编码组织。
		/// </summary>
		/// <param name="_einst">DARV32指令枚举类型。</param>
		public RV32SBGP_ODD( Enum_DARV32Inst _einst )
			: base( _einst )
		{
			this.opcode = 0x0b;
			// Any instruction other than SB leaves valid false, so Support rejects it.
			if ( this.EInst == Enum_DARV32Inst.SB )
			{
				this.valid = true;
				this.funct3 = 7;
			}
		}

		/// <summary>
		/// 验证组织是否有效。
		/// </summary>
		public override Boolean Valid()
		{
			return this.valid;
		}

		/// <summary>
		/// 获取字节数。
		/// </summary>
		public override Int32 BytesCount
		{
			get { return 4; }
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
			if ( !( inst.Details[0] is DARV32Reg ) )
				return false;
			if ( !( inst.Details[1] is DARV32AAO ) )
				return false;
			DARV32Reg reg_obj = ( DARV32Reg ) inst.Details[0];
			DARV32AAO _aao = ( DARV32AAO ) inst.Details[1];
			if ( !( _aao.Bas is DARV32Reg ) )
				return false;
			if ( !( _aao.Ofs is DARV32Imm ) )
				return false;
			DARV32Reg gp = ( DARV32Reg ) _aao.Bas;
			DARV32Imm imm = ( DARV32Imm ) _aao.Ofs;
			if ( reg_obj.E != Enum_RV32Register.X )
				return false;
			if ( gp.E != Enum_RV32Register.X )
				return false;
			// Only x3 is accepted as the base, and Write encodes no base register field.
			if ( gp.Index != 3 )
				return false;
			if ( inst.E == Enum_DARV32Inst.SB )
			{
				// The check runs on the offset minus one, as Write encodes it; e.g. offset 33 is
				// checked as 32.
				if ( !CheckImme( imm.Value - 1, 1, 17 ) )
					return false;
			}
			else
				return false;
			return true;
		}

		/// <summary>
		/// 对指令进行写入。
		/// </summary>
		/// <param name="inst">指令。</param>
		/// <param name="s">输出流。</param>
		public override Boolean Write( DARV32Inst inst, Stream s )
		{
			DARV32Reg reg_obj = ( DARV32Reg ) inst.Details[0];
			DARV32AAO _aao = ( DARV32AAO ) inst.Details[1];
			DARV32Imm imm = ( DARV32Imm ) _aao.Ofs;
			UInt32 u32Data = 0;
			u32Data = Fill( u32Data, this.opcode, 0, 6 );
			u32Data = Fill( u32Data, this.funct3, 12, 14 );
			// No call below copies bit 0 of imm_v, because the lowest source range starts at bit
			// 1. Example: offset 33 gives imm_v 32, which has only bit 5 set, and that bit lands
			// in word bit 25.
			UInt32 imm_v = ( UInt32 ) ( imm.Value - 1 );
			u32Data = FillImme( u32Data, imm_v, 17, 17, 31, 31 );
			u32Data = FillImme( u32Data, imm_v, 5, 10, 25, 30 );
			u32Data = FillImme( u32Data, imm_v, 12, 14, 17, 19 );
			u32Data = FillImme( u32Data, imm_v, 15, 16, 15, 16 );
			u32Data = FillImme( u32Data, imm_v, 1, 4, 8, 11 );
			u32Data = FillImme( u32Data, imm_v, 11, 11, 7, 7 );
			u32Data = Fill( u32Data, reg_obj.Index, 20, 24 );
			inst.Data = u32Data;
			if ( s != null )
				for ( Int32 i = 0; i < 4; i++ )
					s.WriteByte( ( Byte ) ( u32Data >> ( i * 8 ) ) );
			return true;
		}
	}
}
