/*
 * A DALoadMemory variant that decides the IsSi path from LoadRegister instead of Register. Both
 * inherited sizing methods then use their fixed sizes whenever LoadRegister qualifies.
 * LoadRegister stays null until assigned.
 */
using Draverio.Core.DirectlyAsse.Ladders;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
	/// <summary>
	/// LDR r5,[r6]的变体
	/// </summary>
	public class DALoadMemorySi : DALoadMemory
	{
		public DALoadMemorySi(string _registor, uint _address, Enum_DAThumb_Size _enumsize = Enum_DAThumb_Size.Default, Enum_DAThumb_Condition _enumcond = Enum_DAThumb_Condition.None)
			: base(_registor, _address, _enumsize, _enumcond)
		{
		}
		private string loadregister;
		public string LoadRegister { get { return loadregister; } set { loadregister = value; } }

		public override bool IsWithSi()
		{
			return IsSi(loadregister);
		}
	}
}
