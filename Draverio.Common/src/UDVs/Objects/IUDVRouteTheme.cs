/*
 * Declares a route simulation source identified by a read-only Enum_RouteTheme value E.
 */
using Draverio.Common.Files.CSVs;
using Draverio.Common.Mains;
using Draverio.Common.MotionControls;
using Draverio.Common.UI;
using Draverio.UDVs.Interfaces;
using System.Windows.Media.Media3D;

namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVRouteTheme : IUDVRouteSimulated
	{
		Enum_RouteTheme E { get; }
	}

}
