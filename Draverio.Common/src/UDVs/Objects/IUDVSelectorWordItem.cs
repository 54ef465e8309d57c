/*
 * Declares a selector item that carries an integer set value, both as an IUDVValue<int> and as a
 * string.
 */
using Draverio.Common.Programs.Values;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 选择项整型版。
	/// </summary>
	public interface IUDVSelectorWordItem : IUDVSelectorItem
	{
		#region udv set value
		IUDVValue<int> UDVSetValue { get; set; }
		#endregion
		#region set value
		string SetValue { get; set; }
		#endregion
	}
}
