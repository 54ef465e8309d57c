/*
 * Declares a conversion to text with NumberBase, NumberLess and AccuracyAfterDot settings; the
 * generic form fixes it as a conversion from T to string.
 */
using Draverio.Common.Programs.Values;

namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVToString : IUDVConvert
	{
		#region is hex
		int NumberBase { get; set; }
		#endregion
		#region align
		int NumberLess { get; set; }
		#endregion
		#region accuracy after dot
		int AccuracyAfterDot { get; set; }
		#endregion
	}

	/// <summary>
	/// 类型为 T 的源转换为文本。
	/// </summary>
	public interface IUDVToString<T> : IUDVToString, IUDVConvert<T, string>
	{
	}
}
