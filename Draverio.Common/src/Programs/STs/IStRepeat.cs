/*
 * A REPEAT node that holds one condition and a list of child objects.
 */
using System.ComponentModel;
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.STs
{
	public interface IStRepeat : IStObject, INotifyPropertyChanged, IQList<IStObject>
	{
		IStObject Condition { get; set; }
	}
}
