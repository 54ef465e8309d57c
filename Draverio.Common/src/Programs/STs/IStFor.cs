/*
 * A FOR node with iterator, start, end and step parts and a down-to flag; the node is itself a
 * list of child objects.
 */
using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.STs
{
	public interface IStFor : IStObject, INotifyPropertyChanged, IQList<IStObject>
	{
		IStObject Iterator { get; set; }
		IStObject Start { get; set; }
		IStObject End { get; set; }
		IStObject Step { get; set; }
		bool IsDownTo { get; set; }
	}
}
