/*
 * Defines enumerations for add or remove robot change actions and for the three coordinate axes.
 */
using System.Windows;

namespace Draverio.UDVs.Interfaces.Robots {

    public enum RobotChangedAction { Add, Remove, }

    /// <summary>軸をあらわす列挙体</summary>
    public enum XYZ { X, Y, Z, }

}
