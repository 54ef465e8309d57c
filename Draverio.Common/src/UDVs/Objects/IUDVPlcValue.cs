using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Mains.Monitor;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// Plc值。
	/// </summary>
	public interface IUDVPlcValue : IUDVValue, IMonitorViewportElement
	{
		/// <summary>
		/// Plc值。
		/// </summary>
		ILadVal PlcValue { get; }
		/// <summary>
		/// Controller data type used to read and write PlcValue.
		/// </summary>
		IValDataType DataType { get; set; }
	}

	/// <summary>
	/// 类型为 T 的 Plc值。
	/// </summary>
	public interface IUDVPlcValue<T> : IUDVPlcValue, IUDVValue<T>
	{
	}

}
