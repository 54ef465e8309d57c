/*
 * Declares one SDO Modbus row: a ladder unit (Virtual) with cells NodeId, SlaveAddress, SlaveCount
 * and MasteAddress, a read/write choice from RWList, and an id. The row can expand in a data grid.
 */
using Enum_ILadUnitType = Draverio.Common.Programs.Ladders.Enum_ILadUnitType;

using System;
using System.Collections.Generic;
using System.ComponentModel;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.DataGrids;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.Modbuses
{
	public interface ISDOModbusItem
		: INotifyPropertyChanged, IDisposable, IMDataGridExpanableItem

	{
		ISDOModbus Parent { get; }
		/// <summary>回路図文法の抽象機器である。</summary>
		ILadUnit Virtual { get; }
		ILadVal NodeId { get; }
		ILadVal SlaveAddress { get; }
		ILadVal SlaveCount { get; }
		ILadVal MasteAddress { get; }
		ISDOModbusRW RW { get; set; }
		IList<ISDOModbusRW> RWList { get; }
		int ID { get; }
	}
}
