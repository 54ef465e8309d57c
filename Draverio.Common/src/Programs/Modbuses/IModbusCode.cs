/*
 * Ties a Modbus operation enum to its saved index, a ladder unit type and a byte code.
 */
using System.Windows.Controls;

using Draverio.Common.Collection;

using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.Modbuses
{
	public interface IModbusCode
	{
		Enum_ModbusCode E { get; }
		int SavedIndex { get; }
		Enum_ILadUnitType VirtualUnitType { get; }
		byte HandleCode { get; }
	}
}
