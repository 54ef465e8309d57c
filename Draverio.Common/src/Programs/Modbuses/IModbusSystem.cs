/*
 * Declares the project's observable list of IModbus tables. It saves to and loads from
 * ICommProjectData, clears, creates a table from a name and comment, removes a table, and shares a
 * HandleCodeList of function codes. IModbusTriggerMode pairs a mode enum with a saved index and a
 * byte.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Collection;
using Draverio.Common.IO;

using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.Modbuses
{
	public interface IModbusSystem
		: IQObserveList<IModbus>, IDisposable
	{
		IProject Parent { get; }
		/// <summary>回路図文法の抽象機器である。</summary>
		ILad Virtual { get; }
		IList<IModbusCode> HandleCodeList { get; }
		void Save(ICommProjectData data);
		void Load(ICommProjectData data);
		void Clear();
		IModbus Create(string name, string comment);
		void Remove(IModbus modbus);
		void SelectedOldPlc(bool value);
	}
	public interface IModbusTriggerMode
	{
		Enum_ModbusTriggerMode E { get; }
		int SavedIndex { get; }
		byte Mode { get; }
	}
}
