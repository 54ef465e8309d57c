/*
 * Loads from one memory address into Register as an LDR over DAOperMemory. Sizing mirrors
 * DALoadAndSaveMemory with a single access. When Register passes IsSi the size is a fixed 6, or 4
 * with a known base. Otherwise it is 2 plus one GetOccupiedSizeIO measured against Register, or
 * just that access measured against rb.
 */
using Draverio.Core.DirectlyAsse.Ladders;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
	/// <summary>
	/// 读取
	/// </summary>
	public class DALoadMemory : DAOperMemory
	{
		public DALoadMemory(string _registor, uint _address, Enum_DAThumb_Size _enumsize = Enum_DAThumb_Size.Default, Enum_DAThumb_Condition _enumcond = Enum_DAThumb_Condition.None)
			: base(_registor, _address, Enum_DAThumb.LDR, _enumsize, _enumcond)
		{
		}

		public override bool IsWithSi()
		{
			return IsSi(Register);
		}
		/// <summary>
		/// 取得乘员大小
		/// </summary>
		/// <returns></returns>
		public override int GetOccupiedSize()
		{
			if (IsWithSi()) return 6;
			// Register is both the accessed register and the base the access is measured against
			// when no base is known.
			return 2 + GetOccupiedSizeIO(Register, Register);
		}
		/// <summary>
		/// 取得乘员大小（已知基址）
		/// </summary>
		/// <param name="rb"></param>
		/// <returns></returns>
		public override int GetOccupiedSizeWithBaseAddressAs(string rb)
		{
			if (IsWithSi()) return 4;
			return GetOccupiedSizeIO(Register, rb);
		}
	}
}
