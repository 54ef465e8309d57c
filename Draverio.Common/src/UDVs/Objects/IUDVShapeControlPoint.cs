/*
 * Extends a point with its owning shape, an Enum_UDVShapeControlPoint kind E and an integer ID.
 */
using System.Windows;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 虚控制点。
	/// </summary>
	public interface IUDVShapeControlPoint : IUDVPoint
	{
		IUDVShape Shape { get; }
		Enum_UDVShapeControlPoint E { get; }
		int ID { get; }
	}

}
