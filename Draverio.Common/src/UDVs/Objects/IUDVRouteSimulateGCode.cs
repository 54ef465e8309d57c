/*
 * Declares a route simulation source that also exposes a read-only IGFile CodeFile.
 */
using Draverio.Common.Mains;
using Draverio.Common.MotionControls;
using Draverio.Common.MotionControls.GCode;
using Draverio.UDVs.Interfaces;
using System.Windows.Media.Media3D;

namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVRouteSimulateGCode : IUDVRouteSimulated
	{
		IGFile CodeFile { get; }
	}

}
