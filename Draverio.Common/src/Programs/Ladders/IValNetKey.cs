/*
 * Bindable network entry reached through ILadVal.NetKey, holding a label, address, comment and
 * settable reference count.
 */
using System.ComponentModel;
using System.Windows;

using Draverio.Common.Programs.Values;

namespace Draverio.Common.Programs.Ladders
{
	public interface IValNetKey : INotifyPropertyChanging, INotifyPropertyChanged
	{
		ILadNet Parent { get; }
		IValInfo Info { get; set;}
		string Label { get; set; }
		string Address { get; set; }
		string Comment { get; set; }
		int RefCount { get; set; }
	}
}
