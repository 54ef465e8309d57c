/*
 * Declares a simulated robot that notifies changes and exposes its IPluginRobot and IRobot, both
 * read-only.
 */
using Draverio.Common.Mains;
using Draverio.UDVs.Interfaces;
using Draverio.UDVs.Interfaces.Robots;
using System.ComponentModel;

namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVRobotSimulated : INotifyPropertyChanged
	{
		IPluginRobot PluginRobot { get; }
		IRobot Robot { get; }
	}

}
