/*
 * A named, observable list of element items with a comment, a frozen flag and IvReset. It raises
 * both property and collection change notifications.
 */
using System;
using System.Collections.Specialized;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Devices;
namespace Draverio.Common.Programs.Values
{
	public interface IValElemList : IDisposable, System.ComponentModel.INotifyPropertyChanged, IQObserveList<IValElemItem>, IQList<IValElemItem>, System.Collections.Specialized.INotifyCollectionChanged
	{
		IValElemSystem Parent { get; }
		IValSystem ValSys { get; }
		string Name { get; set; }
		string Comment { get; set; }
		bool IsFrozen { get; set; }
		void IvReset();
	}
}
