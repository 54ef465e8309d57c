/*
 * Declares a list row, marked as not recommended, that holds child visual objects together with a
 * Plc_Address string and an IValMoniItem.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 表项（不推荐使用）。
	/// </summary>
	public interface IUDVListItem : IUDVObject, IQObserveList<IUDVObject>
	{
		string Plc_Address { get; set; }
		IValMoniItem Plc_MoniItem { get; set; }
	}
}
