/*
 * Declares a polygon shape set by an int EdgeNumber and float values CX, CY, Radius and Angle.
 */
using System.Windows;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 多边形。
	/// </summary>
	public interface IUDVPolygon : IUDVShape
	{
		int EdgeNumber { get; set; }
		IUDVValue<float> CX { get; set; }
		IUDVValue<float> CY { get; set; }
		IUDVValue<float> Radius { get; set; }
		IUDVValue<float> Angle { get; set; }
	}

}
