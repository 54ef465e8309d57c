/*
 * Translates value types and value instances into single-byte codes through extension methods.
 * GetHandleCode and GetWBCode look up each base type in a fixed switch table, and GetPartCode
 * singles out LW. The instance-level GetHandleCode checks the index first and then falls back to
 * the base-type table. Any type without a case yields 0x00.
 */
using Draverio.Common.Programs.Values;
using Draverio.Common.Params;

namespace Draverio.Comm.Extensions
{
	/// <summary>
	/// 值的一些扩展
	/// </summary>
	public static class IValBaseTypeExtensions_ForComm
	{
		/// <summary>
		/// 获取句柄的代码。
		/// </summary>
		/// <param name="bas">值的基本类型</param>
		/// <returns>代码</returns>
		public static byte GetHandleCode(this IValBaseType bas)
		{
			// Read-handle table: the byte for each type comes only from these cases, so changing
			// one changes the code every caller receives for that type.
			switch (bas.E)
			{
				case Enum_IValBaseType.FastBit: return 0x00;
				case Enum_IValBaseType.FastCoil: return 0x01;
				case Enum_IValBaseType.X: return 0x03;
				case Enum_IValBaseType.Y: return 0x02;
				case Enum_IValBaseType.FloatValueL: return 0x04;
				case Enum_IValBaseType.FloatValueM: return 0x05;
				case Enum_IValBaseType.M: return 0x09;
				case Enum_IValBaseType.MWord: return 0x10;
				case Enum_IValBaseType.LW: return 0x08;
				case Enum_IValBaseType.T: return 0x06;
				case Enum_IValBaseType.C: return 0x07;
				case Enum_IValBaseType.D: return 0x11;
				case Enum_IValBaseType.FastShort: return 0x12;
				case Enum_IValBaseType.SMCoil_Power: return 0x32;
				case Enum_IValBaseType.MMCoil_Power: return 0x14;
				case Enum_IValBaseType.MMArray_Power: return 0x15;
				case Enum_IValBaseType.OC_StringM: return 0x33;
				case Enum_IValBaseType.SMArray_Power: return 0x34;
				default: return 0x00;
			}
		}
		/// <summary>
		/// 获取写入的句柄代码。
		/// </summary>
		/// <param name="bas">值的基本类型</param>
		/// <returns>代码</returns>
		public static byte GetWBCode(this IValBaseType bas)
		{
			// Write-handle table: it has fewer cases than GetHandleCode, so SMCoil_Power,
			// MMCoil_Power, MMArray_Power, OC_StringM and SMArray_Power fall through to the
			// default 0x00.
			switch (bas.E)
			{
				case Enum_IValBaseType.FastBit: return 0x20;
				case Enum_IValBaseType.FastCoil: return 0x21;
				case Enum_IValBaseType.X: return 0x23;
				case Enum_IValBaseType.Y: return 0x22;
				case Enum_IValBaseType.FloatValueL: return 0x24;
				case Enum_IValBaseType.FloatValueM: return 0x25;
				case Enum_IValBaseType.M: return 0x19;
				case Enum_IValBaseType.MWord: return 0x1A;
				case Enum_IValBaseType.LW: return 0x18;
				case Enum_IValBaseType.T: return 0x16;
				case Enum_IValBaseType.C: return 0x17;
				case Enum_IValBaseType.D: return 0x1B;
				case Enum_IValBaseType.FastShort: return 0x1C;
				default: return 0x00;
			}
		}
		/// <summary>
		/// 获取部分的代码。
		/// </summary>
		/// <param name="bas">值的基本类型</param>
		/// <returns>代码</returns>
		public static byte GetPartCode(this IValBaseType bas)
		{
			// Only LW has a nonzero part code; every other type returns 0x00.
			if (bas.E == Enum_IValBaseType.LW) return 0x48;
			return 0x00;
		}

	}

	/// <summary>
	/// 值实例的一些扩展
	/// </summary>
	public static class IValInfoExtensions_ForComm
	{
		/// <summary>
		/// 获取句柄的代码。
		/// </summary>
		/// <param name="v">值的实例</param>
		/// <returns>代码</returns>
		public static byte GetHandleCode(this IValInfo v)
		{
			// D at index 200 or above gets its own code instead of the D code 0x11.
			if (v.Bas.E == Enum_IValBaseType.D && v.Idx >= 200) return 0x13; // 幽灵寄存器D200～D249
			// Example: a D value with Idx 199 takes this path and yields 0x11, while Idx 200
			// already returned 0x13 above.
			return v.Bas.GetHandleCode();
		}
		/// <summary>
		/// 获取索引
		/// </summary>
		/// <param name="v">值的实例</param>
		/// <returns>索引</returns>
		public static ushort GetHandleIndex(this IValInfo v)
		{
			// The cast keeps only the low 16 bits of Idx in the default unchecked context, so the
			// index must fit in 0 to 65535 to arrive unchanged.
			return (ushort)v.Idx;
		}
	}
}
