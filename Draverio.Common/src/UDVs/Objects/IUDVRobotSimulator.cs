/*
 * Declares a robot simulator view with two IUDVRobotSimulated slots, SimulatedTargeted and
 * Simulated, a read-only G-code watcher, a 2D switch and flags for showing and debugging G-code.
 */
using Draverio.Common.Mains;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Interfaces;
using Draverio.UDVs.Interfaces.Robots;
using System.Windows;
using System.Windows.Media.Media3D;

namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVRobotSimulator : IUDVObject
	{
		#region simulated
		IUDVRobotSimulated SimulatedTargeted { get; set; }
		#endregion
		#region simulated
		IUDVRobotSimulated Simulated { get; set; }
		#endregion
		#region g code watcher
		IUDVGCodeWatcher GCodeWatcher { get; }
		#endregion
		bool Is2D { get; set; }
		bool CanShowGCode { get; set; }
		bool CanDebugGCode { get; set; }
	}
}
