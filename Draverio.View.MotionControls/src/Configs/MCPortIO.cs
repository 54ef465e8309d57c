/*
 * Marks a port as either input or output.
 */
using System.Windows;

namespace Draverio.View.MotionControls.Configs
{
    public enum MCPortIO
    {
        Input ,
        Output
    }
}
