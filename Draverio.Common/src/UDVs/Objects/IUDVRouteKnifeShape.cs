/*
 * Identifies a knife shape by a read-only Enum_UDVRouteKnifeShape value E.
 */
namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVRouteKnifeShape
	{
		Enum_UDVRouteKnifeShape E { get; }
	}

}
