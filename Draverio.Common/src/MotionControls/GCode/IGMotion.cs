/*
 * A timed move from P0 to P1 over Time0 to Time1, tied to a source text row; GetPoint samples the
 * position at a time.
 */
using System;
using System.Windows.Media.Media3D;
using Point3D = System.Windows.Media.Media3D.Point3D;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGMotion : IDisposable
    {
        int GCodeTextRow { get; }

        double Time0 { get; }
        double Time1 { get; }

        IGPosition P0 { get; }
        IGPosition P1 { get; }

        Rect3D GetBoundary();
        IGPosition GetPoint(double time);
    }
}
