/*
 * Declares one row of a Modbus table: its parent IModbus, an id, and the ladder unit it stands for
 * (Virtual). It holds ladder cells for the port, addresses, count and trigger bit. Its function
 * code and trigger mode are each chosen from its own list. The row can expand in a data grid and
 * be disposed.
 */
using Enum_ILadUnitType = Draverio.Common.Programs.Ladders.Enum_ILadUnitType;

using System;
using System.Collections.Generic;
using System.ComponentModel;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.IO;
using Draverio.Common.UI.DataGrids;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Values;

using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.Modbuses
{
	public interface IModbusItem
		: IDisposable, INotifyPropertyChanged, IMDataGridExpanableItem

	{
		IModbus Parent { get; }
		int ID { get; }
		/// <summary>回路図文法の抽象機器である。</summary>
		ILadUnit Virtual { get; }
		/// <summary>通信ポートである。</summary>
		ILadVal SlavePort { get; }
		IModbusCode HandleCode { get; set; }
		IList<IModbusCode> HandleCodeList { get; }
		/// <summary>自局先頭アドレスである。</summary>
		ILadVal SlaveAddress { get; }
		/// <summary>自局アドレス数である。</summary>
		ILadVal SlaveCount { get; }
		/// <summary>対局アドレス数である。</summary>
		ILadVal MasteAddress { get; }
		string Comment { get; set; }
		IModbusTriggerMode TriggerMode { get; set; }
		IList<IModbusTriggerMode> TriggerModeList { get; }
		/// <summary>トリガービットである。</summary>
		ILadVal TriggerBit { get; }
	}
}
