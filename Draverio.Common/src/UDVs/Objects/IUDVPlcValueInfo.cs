using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.UDVs.Objects;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// Plc值信息。
	/// </summary>
	public interface IUDVPlcValueInfo : IUDVValue
	{
		/// <summary>
		/// 值信息。
		/// </summary>
		Enum_UDVPlcValueInfo E { get; set; }
		/// <summary>
		/// 监视项。
		/// </summary>
		IValMoniItem MoniItem { get; set; }
	}
}
