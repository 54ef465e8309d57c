/*
 * An IF or CASE node that holds one condition and a list of child objects.
 */
using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.STs
{
	public interface IStIfCase : IStObject, INotifyPropertyChanged, IQList<IStObject>
	{
		IStObject Condition { get; set; }
	}
}
