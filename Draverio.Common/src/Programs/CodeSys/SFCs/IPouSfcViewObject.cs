/*
 * Drawing side of an SFC object: geometry, bounds and input and output points for Core, hit
 * testing that returns a judge zone, and location lookups for itself or a child.
 */
using System.Windows;
using System.Windows.Media;

namespace Draverio.Common.Programs.CodeSys.SFCs
{

    public interface IPouSfcViewObject
    {
        IPouSfcObj Core { get; }

        Geometry Geometry { get; }

        Rect Rect { get; }

        Point InputPoint { get; }

        Point OutputPoint { get; }

        void Reset();

        void TransformGeometry();

        IPouSfcJudgeZone Hit(Point p);

        Rect GetLocation();

        Rect GetLocation(IPouSfcObj obj);

    }

}
