/*
 * Encodes SW, SH and SB whose address is x3 plus an offset into one 32-bit word. The constructor
 * sets the opcode and funct3 for each width, and SB uses a different opcode. Support checks the
 * operand shape, the x3 base and an offset range for each width. Write picks one of two offset bit
 * layouts by instruction, adds the source register, stores the word in inst.Data and, when a
 * stream is given, writes it. Unlike RV32SBGP_ODD, the offset is encoded as given, without
 * subtracting one.
 */
using System;
using System.Linq;
using System.IO;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
	/// <summary>
	/// RV32SWGP编码组织。
	/// </summary>
	public class RV32SWGP : RV32EncodeBase
	{
		private Boolean valid;
		private Int32 opcode;
		private Int32 funct3;

		/// <summary>
		/// 初始化编码组织。
		/// </summary>
		/// <param name="_einst">DARV32指令枚举类型。</param>
		public RV32SWGP( Enum_DARV32Inst _einst )
			: base( _einst )
		{
			this.opcode = 0x2b;
			switch ( this.EInst )
			{
			case Enum_DARV32Inst.SW:
				this.valid = true;
				this.funct3 = 4;
				break;
			case Enum_DARV32Inst.SH:
				this.valid = true;
				this.funct3 = 0;
				break;
			case Enum_DARV32Inst.SB:
				this.valid = true;
				// SB overrides the 0x2b opcode set above and uses 0x0b, the same opcode as the
				// other x3-relative byte encoders.
				this.opcode = 0x0b;
				this.funct3 = 3;
				break;
			default:
				break;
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
			if ( gp.Index != 3 )
				return false;
			// The check arguments differ by width: SW passes 2 and 18, and SH and SB pass 1 and
			// 17. These match the lowest and highest offset bits that Write copies for each width.
			switch ( inst.E )
			{
			case Enum_DARV32Inst.SW:
				if ( !CheckImme( imm.Value, 2, 18 ) )
					return false;
				break;
			case Enum_DARV32Inst.SH:
				if ( !CheckImme( imm.Value, 1, 17 ) )
					return false;
				break;
			case Enum_DARV32Inst.SB:
				if ( !CheckImme( imm.Value, 1, 17 ) )
					return false;
				break;
			default:
				return false;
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
			DARV32Reg reg_obj = ( DARV32Reg ) inst.Details[0];
			DARV32AAO _aao = ( DARV32AAO ) inst.Details[1];
			DARV32Imm imm = ( DARV32Imm ) _aao.Ofs;
			UInt32 u32Data = 0;
			u32Data = Fill( u32Data, this.opcode, 0, 6 );
			u32Data = Fill( u32Data, this.funct3, 12, 14 );
			// Branches on this.EInst, which equals inst.E once Support has passed.
			if ( this.EInst == Enum_DARV32Inst.SW )
			{
				UInt32 imm_v = ( UInt32 ) imm.Value;
				// In the SW layout, offset bits 2–4 go to 9–11 and bit 17 goes to bit 8, so offset
				// bits 0–1 are not encoded; e.g. offset 8 sets only word bit 10 among the offset
				// fields.
				u32Data = FillImme( u32Data, imm_v, 18, 18, 31, 31 );
				u32Data = FillImme( u32Data, imm_v, 5, 10, 25, 30 );
				u32Data = FillImme( u32Data, imm_v, 12, 14, 17, 19 );
				u32Data = FillImme( u32Data, imm_v, 15, 16, 15, 16 );
				u32Data = FillImme( u32Data, imm_v, 2, 4, 9, 11 );
				u32Data = FillImme( u32Data, imm_v, 17, 17, 8, 8 );
				u32Data = FillImme( u32Data, imm_v, 11, 11, 7, 7 );
			}
			else
			{
				UInt32 imm_v = ( UInt32 ) imm.Value;
				// The SH and SB layout is the same as in RV32SBGP_ODD: bits 1–4 go to 8–11 and bit
				// 11 goes to bit 7, so bit 0 is not encoded.
				u32Data = FillImme( u32Data, imm_v, 17, 17, 31, 31 );
				u32Data = FillImme( u32Data, imm_v, 5, 10, 25, 30 );
				u32Data = FillImme( u32Data, imm_v, 12, 14, 17, 19 );
				u32Data = FillImme( u32Data, imm_v, 15, 16, 15, 16 );
				u32Data = FillImme( u32Data, imm_v, 1, 4, 8, 11 );
				u32Data = FillImme( u32Data, imm_v, 11, 11, 7, 7 );
			}
			// The source register goes to bits 20–24; the x3 base is not encoded.
			u32Data = Fill( u32Data, reg_obj.Index, 20, 24 );
			inst.Data = u32Data;
			if ( s != null )
				for ( Int32 i = 0; i < 4; i++ )
					s.WriteByte( ( Byte ) ( u32Data >> ( i * 8 ) ) );
			return true;
		}
	}
}
