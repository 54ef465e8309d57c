/*
 * Declares one SDO Modbus table: a bindable, disposable, binary-serializable list of
 * ISDOModbusItem rows owned by an ISDOModbusSystem and backed by a ladder network. It has a name
 * and an MD5String password with its UsePassword flag, and unlike in IModbus, its KeyId has a
 * setter.
 */
using Enum_ILadUnitType = Draverio.Common.Programs.Ladders.Enum_ILadUnitType;

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.ComponentModel;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Programs.Modbuses
{
	public interface ISDOModbus
		: IList<ISDOModbusItem>, INotifyPropertyChanged, INotifyCollectionChanged, IDisposable, IBinaryObject

	{
		ISDOModbusSystem Parent { get; }
		/// <summary>回路図文法の抽象機器である。</summary>
		ILadNet Virtual { get; }
		string Name { get; set; }
		int KeyId { get; set; }
		bool UsePassword { get; set; }
		MD5String Password { get; set; }

	}
}
