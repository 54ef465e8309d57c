using System.Windows;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 矩形。
	/// </summary>
	public interface IUDVRect : IUDVShape
	{
		/// <summary>
		/// 倒角横半径。
		/// </summary>
		double RadiusX { get; set; }
		/// <summary>
		/// 倒角纵半径。
		/// </summary>
		double RadiusY { get; set; }
	}

}
