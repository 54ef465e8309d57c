/*
 * A context value with used, comment and used-comment counts.
 */
using Draverio.Common.Collection;
namespace Draverio.Common.Programs.Values
{
  public interface IValInfoSequ : IContextValue
	{
		int Used_Count { get; set; }
		int Cmts_Count { get; set; }
		int Used_Cmts_Count { get; set; }
	}
}
