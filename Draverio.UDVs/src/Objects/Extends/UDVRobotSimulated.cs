/*
 * Wraps a robot plugin. The constructor passes a new Robot to the plugin's GetRobot and keeps
 * whatever it returns, and both the plugin and that result are then exposed read-only. IvProp
 * raises PropertyChanged for a given property name.
 */
using System.ComponentModel;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Interfaces;
using Draverio.UDVs.Interfaces.Robots;
using Draverio.UDVs.Robots;

namespace Draverio.UDVs.Objects.Extends
{
    public class UDVRobotSimulated : IUDVRobotSimulated, INotifyPropertyChanged
    {
        private IPluginRobot pluginrobot;

        private IRobot robot;

        public UDVRobotSimulated(IPluginRobot _pluginrobot)
        {
            Robot robot2 = new Robot();
            pluginrobot = _pluginrobot;
            // If no plugin is passed, GetRobot is never called and Robot stays null.
            robot = ((pluginrobot != null) ? pluginrobot.GetRobot(robot2) : null);
        }

        public IPluginRobot PluginRobot { get { return pluginrobot; } }

        public IRobot Robot
        {
            get
            {
                return robot;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
