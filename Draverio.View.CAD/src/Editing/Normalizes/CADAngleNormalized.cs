/*
 * Immutable pair of a start point and a float angle, fixed by the constructor and exposed through
 * read-only properties.
 */
using Draverio.Common.Maths.Geometries;
using Draverio.GL;

namespace Draverio.View.CAD.Editing.Normalizes
{
    public class CADAngleNormalized
    {
        private PointF start;
        private float angle;

        public CADAngleNormalized(PointF _start, float _angle)
        {
            start = _start;
            angle = _angle;
        }

        public PointF Start
        {
            get { return start; }
        }

        public float Angle
        {
            get { return angle; }
        }
    }
}
