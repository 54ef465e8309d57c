/*
 * Timer contract combining a boolean condition, an action and an integer span; it is disposable
 * and raises property-change notifications.
 */
using System;
using System.ComponentModel;

namespace Draverio.Common.UDVs.Objects.Timers
{
	public interface IUDVTimer : IUDVObject, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable
	{
		#region
		IUDVValue<bool> Condition { get; set; }
		IUDVAction Action { get; set; }
		int Span { get; set; }
		#endregion
	}
}
