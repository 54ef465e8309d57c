/*
 * Declares one Modbus table: an observable, disposable, binary-serializable list of IModbusItem
 * rows held by an IModbusSystem. A ladder network (Virtual) backs it, and it has a name, a comment
 * and a read-only KeyId. Its password is an MD5String alongside a UsePassword flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.IO;

using Draverio.Common.Collection;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.Modbuses
{
	/// <summary>系統図状態遷移機械</summary>
	public interface IModbus
		: IList<IModbusItem>, IDisposable
		, INotifyPropertyChanging, INotifyPropertyChanged, INotifyCollectionChanged, IBinaryObject

	{
		IModbusSystem Parent { get; }
		/// <summary>回路図文法の抽象機器である。</summary>
		ILadNet Virtual { get; }
		string Name { get; set; }
		string Comment { get; set; }
		int KeyId { get; }
		bool UsePassword { get; set; }
		MD5String Password { get; set; }
	}
}
