/*
 * An LDR-based argument operation like DALoadArgument, with a settable Store and one auxiliary
 * register. The constructor fixes default size and no condition and leaves Store and AuxRegister
 * null until assigned.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.DirectlyAsse.Ladders;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
	public class DALoadArgumentAddress : DAOperArgument
	{
		public DALoadArgumentAddress(string _register, ILadArgVal _argument, int _spi) :
			base(_register, _argument, _spi, Enum_DAThumb.LDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None)
		{
		}
		private IValStore store;
		/// <summary>
		/// 载入对象
		/// </summary>
		public IValStore Store { get { return store; } set { store = value; } }
		private string auxregister;
		/// <summary>
		/// 辅助寄存器
		/// </summary>
		public string AuxRegister { get { return auxregister; } set { auxregister = value; } }
	}
}
