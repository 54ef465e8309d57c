/*
 * An initial value with its Expr that also carries a read-only SkipCount.
 */
using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.STs
{
	public interface IStInitialArraySkip : IStInitialValue, IStObject, INotifyPropertyChanged
	{
		int SkipCount { get; }
	}
}
