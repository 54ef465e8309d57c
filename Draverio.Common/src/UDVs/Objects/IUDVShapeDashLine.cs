/*
 * Declares a dash line between two read-only points, P0 and P1.
 */
namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 虚拟虚线UDV对象。
	/// </summary>
	public interface IUDVShapeDashLine
	{
		IUDVPoint P0 { get; }
		IUDVPoint P1 { get; }
	}

}
