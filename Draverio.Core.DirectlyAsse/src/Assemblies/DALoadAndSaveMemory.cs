/*
 * A load-and-store pair on one memory address, built on DAOperMemory with LDR as its instruction
 * and separate load and save registers. Its size depends on whether either register passes IsSi.
 * If so, the size is a fixed 10, or 8 when the base register is already known. Otherwise it is the
 * sum of per-register sizes from GetOccupiedSizeIO.
 */
using Draverio.Core.DirectlyAsse.Ladders;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
	/// <summary>
	/// 读写原点SI组合 LDR + STR
	/// </summary>
	public class DALoadAndSaveMemory : DAOperMemory
	{
		public DALoadAndSaveMemory(string _registor, uint _address, Enum_DAThumb_Size _enumsize = Enum_DAThumb_Size.Default, Enum_DAThumb_Condition _enumcond = Enum_DAThumb_Condition.None)
			: base(_registor, _address, Enum_DAThumb.LDR, _enumsize, _enumcond)
		{
		}
		private string loadregister;
		/// <summary>
		/// 载入寄存器
		/// </summary>
		public string LoadRegister { get { return loadregister; } set { loadregister = value; } }

		private string saveregister;
		/// <summary>
		/// 存储寄存器
		/// </summary>
		public string SaveRegister { get { return saveregister; } set { saveregister = value; } }

		public override bool IsWithSi()
		{
			// Either register alone is enough to take the fixed-size path; both start null until
			// assigned.
			return IsSi(loadregister) || IsSi(saveregister);
		}
		/// <summary>
		/// 取得乘员大小
		/// </summary>
		/// <returns></returns>
		public override int GetOccupiedSize()
		{
			if (IsWithSi()) return 10;
			// With no known base, 2 is added on top of both accesses, each measured against
			// Register. The overload below measures both against rb and adds nothing.
			return 2
				+ GetOccupiedSizeIO(LoadRegister, Register)
				+ GetOccupiedSizeIO(SaveRegister, Register);
		}
		/// <summary>
		/// 取得乘员大小（已知基址）
		/// </summary>
		/// <param name="rb"></param>
		/// <returns></returns>
		public override int GetOccupiedSizeWithBaseAddressAs(string rb)
		{
			if (IsWithSi()) return 8;
			return GetOccupiedSizeIO(LoadRegister, rb)
				+ GetOccupiedSizeIO(SaveRegister, rb);
		}
	}
}
