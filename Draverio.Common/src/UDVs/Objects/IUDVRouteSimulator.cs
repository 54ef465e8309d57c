/*
 * Declares a route simulator view. As with the robot simulator, it holds targeted and current
 * simulated sources, a read-only G-code watcher, a 2D switch and G-code show and debug flags. It
 * also exposes read-only knife and material settings.
 */
using Draverio.Common.Converters;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UI;
using Draverio.UDVs.Interfaces;
using System.Windows;
using System.Windows.Media.Media3D;

namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVRouteSimulator : IUDVObject
	{
		#region simulated
		IUDVRouteSimulated SimulatedTargeted { get; set; }
		#endregion
		#region simulated
		IUDVRouteSimulated Simulated { get; set; }
		#endregion
		#region g code watcher
		IUDVGCodeWatcher GCodeWatcher { get; }
		#endregion
		bool Is2D { get; set; }
		bool CanShowGCode { get; set; }
		bool CanDebugGCode { get; set; }
		IUDVRouteKnife Knife { get; }
		IUDVRouteMaterial Material { get; }
	}

}
