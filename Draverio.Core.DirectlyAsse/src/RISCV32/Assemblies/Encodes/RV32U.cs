/*
 * Encodes LUI and AUIPC: an X destination register and an immediate whose low 20 bits go into the
 * top 20 bits of the word. Support checks the register kind and the immediate range. Write
 * combines the opcode, register and immediate, stores the word in inst.Data and, when a stream is
 * given, writes it.
 */
using System;
using System.Linq;
using System.IO;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
	/// <summary>
	/// R32编码组织。
	/// </summary>
	public class RV32U : RV32EncodeBase
	{
		private Boolean valid;
		private Int32 opcode;

		/// <summary>
		/// 初始化实例。
		/// </summary>
		public RV32U( Enum_DARV32Inst _einst )
			: base( _einst )
		{
			// The opcode is chosen per case here; any other value leaves valid false and opcode 0.
			switch ( this.EInst )
			{
			case Enum_DARV32Inst.LUI: this.valid = true; this.opcode = 0x37; break;
			case Enum_DARV32Inst.AUIPC: this.valid = true; this.opcode = 0x17; break;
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
			for ( Int32 i = 0; i < 2; i++ )
			{
				if ( i == 1 )
				{
					if ( !( inst.Details[i] is DARV32Imm ) )
						return false;
					// The range check covers bits 0 to 19, the same span that Write copies.
					if ( !CheckImme( ( ( DARV32Imm ) inst.Details[i] ).Value, 0, 19 ) )
						return false;
				}
				else
				{
					if ( !( inst.Details[i] is DARV32Reg ) )
						return false;
					DARV32Reg reg = ( DARV32Reg ) inst.Details[i];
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
			for ( Int32 i = 0; i < 2; i++ )
			{
				if ( i == 1 )
				{
					DARV32Imm imm = ( DARV32Imm ) inst.Details[i];
					// Immediate bits 0–19 land in word bits 12–31, which is a left shift by 12;
					// e.g. 0x12345 becomes 0x12345000 before the register and opcode are added.
					u32Data = FillImme( u32Data, ( UInt32 ) imm.Value, 0, 19, 12, 31 );
				}
				else
				{
					DARV32Reg reg = ( DARV32Reg ) inst.Details[i];
					u32Data = Fill( u32Data, reg.Index, 7, 11 );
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
