/*
 * One element item for a value, with parent list, value system, linked IValInfo, address and label
 * errors, user data types, address, label, comment and a WPF background brush. IValInfo has the
 * matching ElemItem, DataTypeFromUser and DataTypeListFromUser members.
 */
using System;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Devices;
namespace Draverio.Common.Programs.Values
{
	public interface IValElemItem : IDisposable, System.ComponentModel.INotifyPropertyChanged, Mains.Monitor.IMonitorViewportElement
	{
		IValElemList Parent { get; set; }
		IValSystem ValSys { get; }
		IValInfo Info { get; set; }
		IValError AddressError { get; set; }
		IValError LabelError { get; set; }
		IValDataType DataTypeFromUser { get; set; }
		System.Collections.Generic.IList<IValDataType> DataTypeListFromUser { get; }
		string Address { get; set; }
		string Label { get; set; }
		string Comment { get; set; }
		System.Windows.Media.Brush Background { get; }
	}
}
