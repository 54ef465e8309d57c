/*
 * Reads a ladder local variable into a register: an LDR with default size and no condition, with
 * register, local and Spi passed straight to DAOperLocal.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Core.DirectlyAsse.Ladders;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
	/// <summary>
	/// 读取局部变量
	/// </summary>
	public class DALoadLocal : DAOperLocal
	{
		public DALoadLocal(string _register, ILadLocalVal _local, int _spi) :
			base(_register, _local, _spi, Enum_DAThumb.LDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None)
		{
		}
	}
}
