/*
 * Declares a named trigger that pairs a bool Condition value with an IUDVObject Value and reports
 * changes before and after they happen.
 */
using System.Windows;
using System.ComponentModel;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// UDV触发器。
	/// </summary>
	public interface IUDVTrigger : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region name
		string Name { get; set; }
		#endregion
		#region condition
		IUDVValue<bool> Condition { get; set; }
		#endregion
		#region value
		IUDVObject Value { get; set; }
		#endregion
	}
}
