/*
 * Declares a selector item for one bit, given both as an IUDVValue<bool> UDVBit and as a Bit
 * string, with a SetMode picked from the read-only SetModeList.
 */
using System.Collections.Generic;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 选择项比特版。
	/// </summary>
	public interface IUDVSelectorBitItem : IUDVSelectorItem
	{
		#region udv bit
		IUDVValue<bool> UDVBit { get; set; }
		#endregion
		#region bit
		string Bit { get; set; }
		#endregion
		#region set mode
		UDVSelectorBitSetMode SetMode { get; set; }
		#endregion
		#region set mode list
		IList<UDVSelectorBitSetMode> SetModeList { get; }
		#endregion
	}
}
