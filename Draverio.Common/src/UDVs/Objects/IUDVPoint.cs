
namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// UDV点。
	/// </summary>
	public interface IUDVPoint
	{
		/// <summary>
		/// 横坐标值。
		/// </summary>
		IUDVValue<float> X { get; set; }
		/// <summary>
		/// 纵坐标值。
		/// </summary>
		IUDVValue<float> Y { get; set; }
	}

}
