/*
 * Declares a PLC string value that adds a settable MaxinumCapacity.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// Plc字符串值。
	/// </summary>
	public interface IUDVPlcString : IUDVPlcValue<string>
	{
		#region maxinum capacity
		int MaxinumCapacity { get; set; }
		#endregion
	}
}
