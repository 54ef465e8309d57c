/*
 * A distinct type from DALoadLocal with identical construction: an LDR over DAOperLocal taking
 * register, local and Spi.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Core.DirectlyAsse.Ladders;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
	public class DALoadLocalAddress : DAOperLocal
	{
		public DALoadLocalAddress(string _register, ILadLocalVal _local, int _spi) :
			base(_register, _local, _spi, Enum_DAThumb.LDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None)
		{
		}
	}
}
