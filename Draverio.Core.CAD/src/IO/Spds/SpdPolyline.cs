/*
 * Serializable chain of points with a closed flag, which SpdWriter builds from sequences made only
 * of lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Maths.Geometries;

namespace Draverio.Core.CAD.IO.Spds
{
    /// <summary>
    /// 折线
    /// </summary>
    [Serializable]
    public struct SpdPolyline : ISpdShapeInfo
    {
        /// <summary>
        /// A closed chain doesn't repeat its first point: the lines A→B, B→C, C→A give A, B, C, the
        /// same points as the open chain A→B, B→C.
        /// </summary>
        private List<PointF> _points;
        private bool _isClosure;

        private float _length;

        public SpdPolyline(IEnumerable<PointF> points, bool isClosure)
        {
            _points = points.ToList();
            _isClosure = isClosure;
            _length = 0;
        }

        public SpdShapeType Type { get { return SpdShapeType.PolyLine; } }

        public List<PointF> Points { get { return _points; } }
        public bool IsClosure { get { return _isClosure; } }
    }
}
