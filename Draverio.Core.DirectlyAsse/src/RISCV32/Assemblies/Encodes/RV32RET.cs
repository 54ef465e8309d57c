/*
 * Encodes RET as one fixed 32-bit word. Support only checks that the instance was built for RET
 * and that the instruction's enum matches. Write stores the constant in inst.Data and, when a
 * stream is given, writes its four bytes lowest first.
 */
using System;
using System.IO;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
	/// <summary>
	/// RV32RET编码组织。
	/// </summary>
	public class RV32RET : RV32EncodeBase
	{
		private Boolean valid;

		/// <summary>
		/// 初始化编码组织。
		/// </summary>
		/// <param name="_einst">DARV32指令枚举类型。</param>
		public RV32RET( Enum_DARV32Inst _einst )
			: base( _einst )
		{
			if ( this.EInst == Enum_DARV32Inst.RET )
				this.valid = true;
		}

		/// <summary>
		/// 获取是否有效。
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
		/// 获取是否支持该指令。
		/// </summary>
		public override Boolean Support( DARV32Inst inst )
		{
			if ( !this.valid )
				return false;
			if ( inst?.E != this.EInst )
				return false;
			return true;
		}

		/// <summary>
		/// 对指令进行写入。
		/// </summary>
		public override Boolean Write( DARV32Inst inst, Stream s )
		{
			// The word does not depend on inst.Details, so any operand list that passed Support
			// gives the same bytes.
			UInt32 u32Data = 0x00008067;
			inst.Data = u32Data;
			if ( s != null )
				for ( Int32 i = 0; i < 4; i++ )
					s.WriteByte( ( Byte ) ( u32Data >> ( i * 8 ) ) );
			return true;
		}
	}
}
