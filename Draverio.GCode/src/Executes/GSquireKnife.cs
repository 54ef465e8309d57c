using Draverio.Common.MotionControls.GCode;
using System.Windows.Media.Media3D;

namespace Draverio.GCode.Executes
{
    /// <summary>
    /// The tool of a route simulation whose shape is a squire: its size and center.
    /// </summary>
    public class GSquireKnife : IGKnife
    {
        public Size3D Size { get; set; }
        public Point3D Center { get; set; }
    }
}
