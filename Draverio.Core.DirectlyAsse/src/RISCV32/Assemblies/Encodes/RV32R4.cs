/*
 * Encodes four-register floating-point fused operations into a 32-bit word. The constructor
 * chooses the opcode and funct2, and funct3 is 7 for each supported case. Support requires exactly
 * four F registers. Write puts the four register indices in bits 7–11, 15–19, 20–24 and 27–31,
 * stores the word in inst.Data and, when a stream is given, writes it.
 */
using System;
using System.Linq;
using System.IO;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
	/// <summary>
	/// R32编码组织。
	/// </summary>
	public class RV32R4 : RV32EncodeBase
	{
		private Boolean valid;
		/// <summary>
		/// Is 0 for the names without a trailing D and 1 for those ending in D; Write places it in
		/// bits 25–26.
		/// </summary>
		private Int32 funct2;
		private Int32 funct3;
		private Boolean funct3_rm;
		private Int32 opcode;

		/// <summary>
		/// 初始化实例。
		/// </summary>
		public RV32R4( Enum_DARV32Inst _einst )
			: base( _einst )
		{
			// No default opcode is set, so an unsupported value keeps opcode 0 and valid false.
			switch ( this.EInst )
			{
			case Enum_DARV32Inst.FMADD:
				this.valid = true;
				this.opcode = 0x43;
				this.funct3 = 7;
				this.funct3_rm = true;
				this.funct2 = 0;
				break;
			case Enum_DARV32Inst.FMADDD:
				this.valid = true;
				this.opcode = 0x43;
				this.funct3 = 7;
				this.funct3_rm = true;
				this.funct2 = 1;
				break;

			case Enum_DARV32Inst.FMSUB:
				this.valid = true;
				this.opcode = 0x47;
				this.funct3 = 7;
				this.funct3_rm = true;
				this.funct2 = 0;
				break;
			case Enum_DARV32Inst.FMSUBD:
				this.valid = true;
				this.opcode = 0x47;
				this.funct3 = 7;
				this.funct3_rm = true;
				this.funct2 = 1;
				break;

			case Enum_DARV32Inst.FNMADD:
				this.valid = true;
				this.opcode = 0x4f;
				this.funct3 = 7;
				this.funct3_rm = true;
				this.funct2 = 0;
				break;
			case Enum_DARV32Inst.FNMADDD:
				this.valid = true;
				this.opcode = 0x4f;
				this.funct3 = 7;
				this.funct3_rm = true;
				this.funct2 = 1;
				break;

			case Enum_DARV32Inst.FNMSUB:
				this.valid = true;
				this.opcode = 0x4b;
				this.funct3 = 7;
				this.funct3_rm = true;
				this.funct2 = 0;
				break;
			case Enum_DARV32Inst.FNMSUBD:
				this.valid = true;
				this.opcode = 0x4b;
				this.funct3 = 7;
				this.funct3_rm = true;
				this.funct2 = 1;
				break;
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
			if ( inst.Details.Count != 4 )
				return false;
			// Any returns true as soon as one operand is not an F register, and that rejects the
			// whole instruction; e.g. three F registers and one X register fail.
			if ( inst.Details.Any( _det =>
				{
					if ( !( _det is DARV32Reg ) )
						return true;
					if ( ( _det as DARV32Reg ).E != Enum_RV32Register.F )
						return true;
					return false;
				} ) )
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
			UInt32 u32Data = 0;
			u32Data = Fill( u32Data, this.opcode, 0, 6 );
			// Every supported case sets funct3 to 7, so bits 12–14 are all set.
			u32Data = Fill( u32Data, this.funct3, 12, 14 );
			u32Data = Fill( u32Data, this.funct2, 25, 26 );
			// Operand order maps to fields: the first goes to 7–11, the second to 15–19, the third
			// to 20–24 and the fourth to 27–31.
			for ( Int32 i = 0; i < inst.Details.Count; i++ )
			{
				// This cast assumes Support passed; a non-register operand throws.
				DARV32Reg reg = ( DARV32Reg ) inst.Details[i];
				switch ( i )
				{
				case 0: u32Data = Fill( u32Data, reg.Index, 7, 11 ); break;
				case 1: u32Data = Fill( u32Data, reg.Index, 15, 19 ); break;
				case 2: u32Data = Fill( u32Data, reg.Index, 20, 24 ); break;
				case 3: u32Data = Fill( u32Data, reg.Index, 27, 31 ); break;
				default:
					break;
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
