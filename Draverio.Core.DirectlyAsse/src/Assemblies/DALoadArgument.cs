/*
 * Loads a ladder argument into a register as an LDR, passing register, argument and Spi to
 * DAOperArgument. It adds two auxiliary registers and a Store, which its note says selects the
 * mask to load when the argument is a mask. The constructor sets none of these three, so they stay
 * null until assigned.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.DirectlyAsse.Ladders;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
	/// <summary>
	/// 读取参数
	/// </summary>
	public class DALoadArgument : DAOperArgument
	{
		public DALoadArgument(string _register, ILadArgVal _argument, int _spi) :
			base(_register, _argument, _spi, Enum_DAThumb.LDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None)
		{
		}

		/// <summary>
		/// 辅助寄存器
		/// </summary>
		public string AuxRegister { get { return auxregister; } set { auxregister = value; } }
		
		/// <summary>
		/// 第二辅助寄存器
		/// </summary>
		public string AuxRegister2 { get { return auxregister2; } set { auxregister2 = value; } }

		private string auxregister;
		private string auxregister2;

		/// <summary>
		/// 载入对象
		/// 如果是掩码，就可以通过这个设定需要加载的掩码
		/// </summary>
		public IValStore Store { get { return store; } set { store = value; } }

		private IValStore store;
	}
}
