using System.Windows;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 直线。
	/// </summary>
	public interface IUDVLine : IUDVShape
	{
		/// <summary>
		/// 直线的起点横坐标。
		/// </summary>
		IUDVValue<float> X0 { get; set; }
		/// <summary>
		/// 直线的终点横坐标。
		/// </summary>
		IUDVValue<float> X1 { get; set; }
		/// <summary>
		/// 直线的起点纵坐标。
		/// </summary>
		IUDVValue<float> Y0 { get; set; }
		/// <summary>
		/// 直线的终点纵坐标。
		/// </summary>
		IUDVValue<float> Y1 { get; set; }
	}

}
