/*
 * Declares an observable list of styles, edited through Add, Remove and Clear, with an IsEnabled
 * switch for the whole selector.
 */
using System.ComponentModel;
using Draverio.Common.Collection;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// UDV样式选择器。
	/// </summary>
	public interface IUDVStyleSelector : IQObserveList<IUDVStyle>, INotifyPropertyChanged
	{
		#region is enabled
		bool IsEnabled { get; set; }
		#endregion
		void Add(IUDVStyle style);
		void Remove(IUDVStyle style);
		void Clear();
	}
}
