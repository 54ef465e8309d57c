/*
 * Holds a project's element lists: an All list, a Sys list, base lists found by id or base type,
 * and user lists found by id. Create returns a list, with or without a name, and Remove takes one
 * list. Frozener returns an IDisposable, so a caller can scope it in a using block.
 */
using System;
using System.Collections.Specialized;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
namespace Draverio.Common.Programs.Values
{
	public interface IValElemSystem : IQObserveList<IValElemList>, IQList<IValElemList>, INotifyCollectionChanged, IDisposable, System.ComponentModel.INotifyPropertyChanged
	{
		IProject Parent { get; }
		IValElemList All { get; }
		IValElemList Sys { get; }
		int BaseCount { get; }
		int UserCount { get; }
		IValElemList GetBase(int id);
		IValElemList GetUser(int id);
		IValElemList GetBase(IValBaseType bas);
		IValElemList Create();
		IValElemList Create(string name);
		IDisposable Frozener();
		void Remove(IValElemList list);
		void ShowAll();
		void IvLang();
	}
	public interface IValElemWindow : Mains.Monitor.IMonitorViewport
	{
		void MonitorPrepare();
		void MonitorFinalize();
	}
}
