/*
 * Declares the handler signature for robot joint change events, taking the sender and the event
 * arguments.
 */
namespace Draverio.UDVs.Interfaces.Robots {
    public delegate void RobotJointChangedEventHandler(object sender, RobotJointChangedEventArgs e);
}
