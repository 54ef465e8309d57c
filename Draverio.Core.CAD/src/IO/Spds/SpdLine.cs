/*
 * Serializable straight line from Start to End, set directly through its public fields, as
 * SpdWriter does with an object initializer.
 */
using System;
using Draverio.Common.Maths.Geometries;

namespace Draverio.Core.CAD.IO.Spds
{
    /// <summary>
    /// 直线
    /// </summary>
    [Serializable]
    public struct SpdLine : ISpdShapeInfo
    {
        public PointF Start;
        public PointF End;

        private float _length;

        public SpdShapeType Type { get { return SpdShapeType.Line; } }
    }
}
