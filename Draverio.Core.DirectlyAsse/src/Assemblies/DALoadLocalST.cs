/*
 * An LDR over DAOperLocalST for a structured-text block variable, with register, variable, local
 * offset and Spi passed through unchanged.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using Draverio.Core.DirectlyAsse.Ladders;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
	public class DALoadLocalST : DAOperLocalST
	{
		public DALoadLocalST(string _register, IStBlockVariable _local, int _localoffset, int _spi) :
			base(_register, _local, _localoffset, _spi, Enum_DAThumb.LDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None)
		{
		}
	}
}
