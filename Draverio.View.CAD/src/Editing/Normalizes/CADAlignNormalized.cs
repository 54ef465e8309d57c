/*
 * Immutable record of a start point, an end point and two flags named SameX and SameY. The
 * constructor stores all four values and the read-only properties return them unchanged.
 */
using Draverio.Common.Maths.Geometries;
using Draverio.GL;

namespace Draverio.View.CAD.Editing.Normalizes
{
    public class CADAlignNormalized
    {
        private PointF start;
        private PointF end;
        private bool samex;
        private bool samey;

        public CADAlignNormalized(PointF _start, PointF _end, 
            bool _samex, bool _samey)
        {
            start = _start;
            end = _end;
            samex = _samex;
            samey = _samey;
        }

        public PointF Start
        {
            get { return start; }
        }

        public PointF End
        {
            get { return end; }
        }

        public bool SameX
        {
            get { return samex; }
        }

        public bool SameY
        {
            get { return samey; }
        }

    }
}
