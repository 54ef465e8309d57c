/*
 * Declares a selector: an observable item list with a SelectedIndex value. SetCount sets the
 * number of items, SetWordControl and SetBitControl switch the control mode, and Select picks an
 * index. SelectionChanged is raised on selection changes.
 */
using Draverio.Common.Programs.Values;
using System;
using System.Windows;
using Draverio.Common.Collection;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 选择器。
	/// </summary>
	public interface IUDVSelector : IUDVObject, IQObserveList<IUDVSelectorItem>
	{
		#region selected index
		IUDVValue<int> SelectedIndex { get; set; }
		#endregion

		void SetCount(int newcount);
		void SetWordControl();
		void SetBitControl();
		void Select(int index);
		event EventHandler SelectionChanged;
	}
}
