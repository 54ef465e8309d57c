/*
 * A separate type with the same construction as DALoadLocalST: an LDR with default size and no
 * condition, built from register, block variable, local offset and Spi.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using Draverio.Core.DirectlyAsse.Ladders;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
	public class DALoadLocalSTAddress : DAOperLocalST
	{
		public DALoadLocalSTAddress(string _register, IStBlockVariable _local, int _localoffset, int _spi) :
			base(_register, _local, _localoffset, _spi, Enum_DAThumb.LDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None)
		{
		}
	}
}
