/*
 * Encodes CSRRW, CSRRS and CSRRC in their register-source form: a destination X register, an
 * immediate and a source X register. Support requires exactly three operands, with registers at
 * positions 0 and 2 and an immediate in the middle. Write puts the destination in bits 7–11, the
 * source in bits 15–19 and the immediate in bits 20–31. It then stores the word in inst.Data and,
 * when a stream is given, writes it.
 */
using System;
using System.Linq;
using System.IO;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
	/// <summary>
	/// R32编码组织。
	/// </summary>
	public class RV32SYS : RV32EncodeBase
	{
		private Boolean valid;
		private Int32 funct3;
		private Int32 opcode;

		/// <summary>
		/// 初始化实例。
		/// </summary>
		public RV32SYS( Enum_DARV32Inst _einst )
			: base( _einst )
		{
			this.opcode = 0x73;
			switch ( this.EInst )
			{
			// RV32SYSI accepts the same enum values with funct3 5–7; the two encoders differ in
			// whether the third operand is a register or an immediate.
			case Enum_DARV32Inst.CSRRW: this.valid = true; this.funct3 = 1; break;
			case Enum_DARV32Inst.CSRRS: this.valid = true; this.funct3 = 2; break;
			case Enum_DARV32Inst.CSRRC: this.valid = true; this.funct3 = 3; break;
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
			if ( inst.Details.Count != 3 )
				return false;
			if ( !( inst.Details[0] is DARV32Reg ) )
				return false;
			if ( !( inst.Details[2] is DARV32Reg ) )
				return false;
			DARV32Reg reg1 = ( DARV32Reg ) inst.Details[0];
			DARV32Reg reg2 = ( DARV32Reg ) inst.Details[2];
			if ( reg1.E != Enum_RV32Register.X )
				return false;
			if ( reg2.E != Enum_RV32Register.X )
				return false;
			// The middle operand is cast to UInt32 before the check, so a negative value becomes a
			// large unsigned one.
			if ( inst.Details[1] is DARV32Imm )
			{
				if ( !CheckUImme( ( UInt32 ) ( ( DARV32Imm ) inst.Details[1] ).Value, 0, 11 ) )
					return false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// 对指令进行写入。
		/// </summary>
		/// <param name="inst">指令。</param>
		/// <param name="s">输出流。</param>
		public override Boolean Write( DARV32Inst inst, Stream s )
		{
			DARV32Reg reg_obj = ( DARV32Reg ) inst.Details[0];
			DARV32Reg reg_csr = ( DARV32Reg ) inst.Details[2];
			UInt32 u32Data = 0;
			u32Data = Fill( u32Data, this.opcode, 0, 6 );
			u32Data = Fill( u32Data, this.funct3, 12, 14 );
			u32Data = Fill( u32Data, reg_csr.Index, 15, 19 );
			u32Data = Fill( u32Data, reg_obj.Index, 7, 11 );
			// This test always holds after Support. Example: details [x5, 12, x6] give bits 7–11 =
			// 5, bits 15–19 = 6 and bits 20–31 = 12.
			if ( inst.Details[1] is DARV32Imm )
			{
				DARV32Imm imm = ( DARV32Imm ) inst.Details[1];
				u32Data = Fill( u32Data, imm.Value, 20, 31 );
			}
			inst.Data = u32Data;
			if ( s != null )
				for ( Int32 i = 0; i < 4; i++ )
					s.WriteByte( ( Byte ) ( u32Data >> ( i * 8 ) ) );
			return true;
		}
	}
}
