/*
 * Serializable records for a full ellipse and for an elliptical arc: center, long and short radius
 * and rotation, plus start and end angle for the arc. SpdWriter builds SpdEllipse for a closed arc
 * that isn't kept square, and SpdEllipseArc for one that is neither closed nor kept square.
 * SpdReader hands both to CADArc.CreateFromSpd. Both are read-only once built.
 */
using Draverio;
using System;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.CAD.Shapes;

namespace Draverio.Core.CAD.IO.Spds
{
    /// <summary>
    /// 椭圆
    /// </summary>
    [Serializable]
    public struct SpdEllipse : ISpdShapeInfo
    {
        private PointF _center;
        private float _lr;
        private float _sr;
        private float _rotateAngle;

        private float _length;
        private VectorF _startDir;
        private PointF _start;

        /// <summary>
        /// A struct constructor must assign every field, so the length, start direction and start
        /// point, which take no parameter, get zero and default values.
        /// </summary>
        public SpdEllipse(PointF center, float lr, float sr, float rotateAngle)
        {
            _center = center;
            _lr = lr;
            _sr = sr;
            _rotateAngle = rotateAngle;
            _length = 0;
            _startDir = new VectorF();
            _start = new PointF();
        }

        public SpdShapeType Type { get { return SpdShapeType.Ellipse; } }

        public PointF Center { get { return _center; } }
        public float LR { get { return _lr; } }
        public float SR { get { return _sr; } }
        public float RotateAngle { get { return _rotateAngle; } }
        
    }
    /// <summary>
    /// 椭圆（与圆弧合并）
    /// </summary>
    [Serializable]
    public struct SpdEllipseArc : ISpdShapeInfo
    {
        /// <summary>
        /// BinaryFormatter stores these private fields by name, so renaming one stops saved files
        /// from reading back.
        /// </summary>
        private PointF _center;
        private float _lr;
        private float _sr;
        private float _startAngle;
        private float _endAngle;
        private float _rotateAngle;

        private float _length;
        private VectorF _startDir;
        private PointF _start;

        /// <summary>
        /// Angles are stored as given; nothing here normalises them or checks start against end.
        /// </summary>
        public SpdEllipseArc(PointF center, float lr, float sr, float startAngle, float endAngle, float rotateAngle)
        {
            _center = center;
            _lr = lr;
            _sr = sr;
            _startAngle = startAngle;
            _endAngle = endAngle;
            _rotateAngle = rotateAngle;
            _length = 0;
            _startDir = new VectorF();
            _start = new PointF();
        }

        public SpdShapeType Type { get { return SpdShapeType.EllipticalArc; } }

        public PointF Center { get { return _center; } }
        public float LR { get { return _lr; } }
        public float SR { get { return _sr; } }
        public float StartAngle { get { return _startAngle; } }
        public float EndAngle { get { return _endAngle; } }
        public float RotateAngle { get { return _rotateAngle; } }
        
    }
}
