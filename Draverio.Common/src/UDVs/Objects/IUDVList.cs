/*
 * Declares a list object, marked as not recommended, that is an observable list of IUDVListItem
 * rows with a theme, a line-number switch and its own header list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Collection;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 表（不推荐使用）。
	/// </summary>
	public interface IUDVList : IUDVObject, IQObserveList<IUDVListItem>
	{
		/// <summary>
		/// 主题，0：灰色，表头和表项除当前行外、交错颜色，1：灰色，表头当前列，采样当前行，2：灰色，表头当前列、表头当前行、表头、当前表项，3：灰色，奇行或奇列为蓝色
		/// </summary>
		Enum_UDVListTheme Theme { get; set; }
		/// <summary>
		/// Headers has no setter, so callers change the returned list in place and cannot swap it
		/// for another.
		/// </summary>
		IList<IUDVListHeader> Headers { get; }
		/// <summary>
		/// 显示表序。
		/// </summary>
		bool ShowLineNumbers { get; set; }
	}
}
