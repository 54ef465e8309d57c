/*
 * Declares an editor view over an IModbusSystem that tracks the selected table, checks and runs
 * IMCommand requests, and scrolls an item to the centre.
 */
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Collection;

using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.Modbuses
{
	public interface IModbusView
		: System.Windows.IInputElement

	{
		IModbusSystem Core { get; }
		/// <summary>選択領域</summary>
		IModbus SelectedItem { get; set; }
		bool IvCanExecute(IMCommand cmd);
		void IvExecute(IMCommand cmd);
		/// <summary>指定したアイテムをスクロールして目立たせる。</summary>
		void ScrollCenterAndSelect(IModbusItem item);
	}
}
