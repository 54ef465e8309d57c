/*
 * Declares the project's observable list of SDO Modbus tables with save, load, clear, create and
 * remove; unlike IModbusSystem's, Create takes only a name.
 */
using System;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Collection;

using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Programs.Modbuses
{
	public interface ISDOModbusSystem
		: IQObserveList<ISDOModbus>, IDisposable

	{
		IProject Parent { get; }
		/// <summary>回路図文法の抽象機器である。</summary>
		ILad Virtual { get; }
		void Save(ICommProjectData data);
		void Load(ICommProjectData data);
		void Clear();
		ISDOModbus Create(string name);
		void Remove(ISDOModbus modbus);
	}
}
