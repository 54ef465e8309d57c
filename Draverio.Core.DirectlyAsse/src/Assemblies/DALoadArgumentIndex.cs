/*
 * An LDR-based argument operation with a settable Store and a Delta that its note adds to the load
 * target address to give the real one. For example, target 0x100 with Delta 4 gives 0x104. Delta
 * starts at 0 and Store at null.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.DirectlyAsse.Ladders;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
	public class DALoadArgumentIndex : DAOperArgument
	{
		public DALoadArgumentIndex(string _register, ILadArgVal _argument, int _spi) :
			base(_register, _argument, _spi, Enum_DAThumb.LDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None)
		{
		}
		private IValStore store;
		/// <summary>
		/// 载入对象
		/// </summary>
		public IValStore Store { get { return store; } set { store = value; } }
		private int delta;
		/// <summary>
		/// 加载目标的真实地址=加载目标地址+Delta
		/// </summary>
		public int Delta { get { return delta; } set { delta = value; } }
	}
}
