/*
 * Encodes LB and LBU, whose address is register x3 plus an offset, into one 32-bit word with
 * opcode 0x0b. The constructor picks funct3 from the instruction enum and sets valid. Support
 * checks the operand shape, the base register and the offset range. Write expects Support to have
 * passed; it packs the fields, stores the word in inst.Data and, when a stream is given, writes it
 * out.
 */
using System;
using System.Linq;
using System.IO;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
	/// <summary>
	/// R32P编码组织。
	/// </summary>
	public class RV32LBGP_ODD : RV32EncodeBase
	{
		/// <summary>
		/// Stays false for any enum value other than LB and LBU, so Valid and Support reject those
		/// instances.
		/// </summary>
		private Boolean valid;
		private Int32 opcode;
		private Int32 funct3;

		/// <summary>
		/// 初始化实例。
		/// </summary>
		/// <param name="_einst">DARV32指令枚举型元素。</param>
		public RV32LBGP_ODD( Enum_DARV32Inst _einst )
			: base( _einst )
		{
			this.opcode = 0x0b;
			switch ( this.EInst )
			{
			case Enum_DARV32Inst.LB:
				this.valid = true;
				this.funct3 = 4;
				break;
			case Enum_DARV32Inst.LBU:
				this.valid = true;
				this.funct3 = 6;
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// 验证组织是否有效。
		/// </summary>
		public override bool Valid()
		{
			return this.valid;
		}

		/// <summary>
		/// 获取字节数。
		/// </summary>
		public override int BytesCount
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
			// Only x3 is accepted as the base, and Write puts no base register field into the
			// word.
			if ( gp.Index != 3 )
				return false;
			switch ( inst.E )
			{
			case Enum_DARV32Inst.LB:
			case Enum_DARV32Inst.LBU:
				// The range check runs on the offset minus one, the same value Write encodes; e.g.
				// an offset of 3 is checked and encoded as 2.
				if ( !CheckImme( imm.Value - 1, 1, 17 ) )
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
			// These casts assume Support returned true; any other operand shape throws
			// InvalidCastException.
			DARV32Reg reg_obj = ( DARV32Reg ) inst.Details[0];
			DARV32AAO _aao = ( DARV32AAO ) inst.Details[1];
			DARV32Imm imm = ( DARV32Imm ) _aao.Ofs;
			UInt32 u32Data = 0;
			u32Data = Fill( u32Data, this.opcode, 0, 6 );
			u32Data = Fill( u32Data, this.funct3, 12, 14 );
			// None of the calls below copies bit 0 of imm_v, because every source range starts at
			// bit 1 or above; e.g. offset 3 gives imm_v 2, whose bit 1 lands in word bit 21.
			UInt32 imm_v = ( UInt32 ) ( imm.Value - 1 );
			u32Data = FillImme( u32Data, imm_v, 17, 17, 31, 31 );
			u32Data = FillImme( u32Data, imm_v, 1, 10, 21, 30 );
			u32Data = FillImme( u32Data, imm_v, 11, 11, 20, 20 );
			u32Data = FillImme( u32Data, imm_v, 12, 14, 17, 19 );
			u32Data = FillImme( u32Data, imm_v, 15, 16, 15, 16 );
			u32Data = Fill( u32Data, reg_obj.Index, 7, 11 );
			inst.Data = u32Data;
			// With a null stream only inst.Data is set; otherwise the four bytes are written
			// lowest byte first.
			if ( s != null )
				for ( Int32 i = 0; i < 4; i++ )
					s.WriteByte( ( Byte ) ( u32Data >> ( i * 8 ) ) );
			return true;
		}
	}
}
