/*
 * Wraps an Enum_ISDOModbusRW value so that RWList can offer Read and Write.
 */
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Collection;

using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.Modbuses
{
	public interface ISDOModbusRW
	{
		Enum_ISDOModbusRW E { get; }
	}
}
