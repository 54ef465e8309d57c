/*
 * Identifies a material shape by a read-only Enum_UDVRouteMaterialShape value E.
 */
namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVRouteMaterialShape
	{
		Enum_UDVRouteMaterialShape E { get; }
	}

}
