/*
 * Encodes register-to-register instructions into a 32-bit word made of opcode, funct3, funct7 and
 * up to three X register indices. The constructor picks the opcode and function codes from the
 * enum, and Support accepts two or three X-register operands. Write relies on Support; it places
 * the registers, then stores the word in inst.Data and, if a stream is given, writes it. With two
 * operands, the first register fills both the destination field and the first source field.
 */
using System;
using System.Linq;
using System.IO;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
	/// <summary>
	/// R32编码组织。
	/// </summary>
	public class RV32R : RV32EncodeBase
	{
		private Boolean valid;
		private Int32 funct7;
		private Int32 funct3;
		private Int32 opcode;

		/// <summary>
		/// 初始化实例。
		/// </summary>
		public RV32R( Enum_DARV32Inst _einst )
			: base( _einst )
		{
			// This is the default opcode for the base integer cases; the FFZMISM, FFB, LEA, UMAX16
			// and MADDR32 cases overwrite it below.
			this.opcode = 0x33;
			switch ( this.EInst )
			{
			case Enum_DARV32Inst.ADD: this.valid = true; this.funct3 = 0; this.funct7 = 0x00; break;
			case Enum_DARV32Inst.SUB: this.valid = true; this.funct3 = 0; this.funct7 = 0x20; break;
			case Enum_DARV32Inst.MUL: this.valid = true; this.funct3 = 0; this.funct7 = 0x01; break;
			case Enum_DARV32Inst.DIV: this.valid = true; this.funct3 = 4; this.funct7 = 0x01; break;
			case Enum_DARV32Inst.REM: this.valid = true; this.funct3 = 6; this.funct7 = 0x01; break;
			case Enum_DARV32Inst.DIVU: this.valid = true; this.funct3 = 5; this.funct7 = 0x01; break;
			case Enum_DARV32Inst.XOR: this.valid = true; this.funct3 = 4; this.funct7 = 0x00; break;
			case Enum_DARV32Inst.OR: this.valid = true; this.funct3 = 6; this.funct7 = 0x00; break;
			case Enum_DARV32Inst.AND: this.valid = true; this.funct3 = 7; this.funct7 = 0x00; break;
			case Enum_DARV32Inst.SLL: this.valid = true; this.funct3 = 1; this.funct7 = 0x00; break;
			case Enum_DARV32Inst.SRL: this.valid = true; this.funct3 = 5; this.funct7 = 0x00; break;
			case Enum_DARV32Inst.SRA: this.valid = true; this.funct3 = 5; this.funct7 = 0x20; break;
			case Enum_DARV32Inst.SLT: this.valid = true; this.funct3 = 2; this.funct7 = 0x00; break;
			case Enum_DARV32Inst.SLTU: this.valid = true; this.funct3 = 3; this.funct7 = 0x00; break;

			case Enum_DARV32Inst.FFZMISM: this.valid = true; this.opcode = 0x5b; this.funct3 = 0; this.funct7 = 0x11; break;
			case Enum_DARV32Inst.FFB: this.valid = true; this.opcode = 0x5b; this.funct3 = 0; this.funct7 = 0x10; break;
			case Enum_DARV32Inst.LEA: this.valid = true; this.opcode = 0x5b; this.funct3 = 0; this.funct7 = 0x07; break;

			case Enum_DARV32Inst.UMAX16: this.valid = true; this.opcode = 0x7f; this.funct3 = 0; this.funct7 = 0x49; break;

			case Enum_DARV32Inst.MADDR32: this.valid = true; this.opcode = 0x7f; this.funct3 = 1; this.funct7 = 0x62; break;

			// These floating-point cases set nothing, so valid stays false and Support returns
			// false for them, as for any value not listed.
			case Enum_DARV32Inst.FADDD: break;
			case Enum_DARV32Inst.FSUBD: break;
			case Enum_DARV32Inst.FMULD: break;
			case Enum_DARV32Inst.FDIVD: break;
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
			// Two operands are accepted as a short form; Write then reuses the first register as a
			// source as well.
			if ( inst.Details.Count != 3 && inst.Details.Count != 2 )
				return false;
			// Every operand must be an X register, so immediates, memory operands or F registers
			// fail here.
			foreach ( DARV32DetailItem det in inst.Details )
			{
				if ( !( det is DARV32Reg ) )
					return false;
				if ( ( ( DARV32Reg ) det ).E != Enum_RV32Register.X )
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
			UInt32 u32Data = 0;
			u32Data = Fill( u32Data, this.opcode, 0, 6 );
			u32Data = Fill( u32Data, this.funct3, 12, 14 );
			u32Data = Fill( u32Data, this.funct7, 25, 31 );
			for ( Int32 i = 0; i < inst.Details.Count; i++ )
			{
				DARV32Reg reg = ( DARV32Reg ) inst.Details[i];
				switch ( i )
				{
				// Example: details [x5, x6] give bits 7–11 = 5, bits 15–19 = 5 and bits 20–24 = 6,
				// while details [x5, x6, x7] give 5, 6 and 7.
				case 0:
					u32Data = Fill( u32Data, reg.Index, 7, 11 );
					if ( inst.Details.Count == 2 )
						u32Data = Fill( u32Data, reg.Index, 15, 19 );
					break;
				// With two operands the second register is the last source, so bits 15–19 keep the
				// value set at index 0.
				case 1:
					if ( inst.Details.Count == 2 )
						u32Data = Fill( u32Data, reg.Index, 20, 24 );
					else
						u32Data = Fill( u32Data, reg.Index, 15, 19 );
					break;
				case 2:
					u32Data = Fill( u32Data, reg.Index, 20, 24 );
					break;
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
