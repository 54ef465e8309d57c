/*
 * Declares a simulated robot that also exposes a read-only IGFile CodeFile holding G-code.
 */
using Draverio.Common.Mains;
using Draverio.Common.MotionControls;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UI;
using Draverio.UDVs.Interfaces;
using Draverio.UDVs.Interfaces.Robots;
using System.Windows.Media.Media3D;

namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVRobotSimulateGCode : IUDVRobotSimulated
	{
		IGFile CodeFile { get; }
	}

}
