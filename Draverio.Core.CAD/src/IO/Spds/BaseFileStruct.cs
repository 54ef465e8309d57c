/*
 * Serializable value types that each carry one shape's geometry for the .spd format. Each reports
 * a fixed SpdShapeType tag through Type, so a consumer can switch on the tag and then read the
 * matching fields. Fields are assigned only in the constructors and no property has a setter.
 */
using Draverio.Common.Maths.Geometries;
using Draverio.Core.CAD.Shapes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.CAD.IO.Spds
{
    /// <summary>
    /// Circle given by centre and radius; a default instance has radius 0 at the default point.
    /// </summary>
    [Serializable]
    public struct SpdCircle : ISpdShapeInfo
    {
        public SpdCircle(PointF center, float radius)
        {
            this._center = center;
            this._radius = radius;
        }

        #region Fields

        private PointF _center;
        private float _radius;

        #endregion

        #region Properties

        public SpdShapeType Type => SpdShapeType.Cicle;
        public PointF Center => this._center;
        public float Radius => this._radius;

        #endregion
    }

    /// <summary>
    /// Arc given by centre, radius and start and end angles; the constructor stores the angles as
    /// passed, with no normalisation or ordering.
    /// </summary>
    [Serializable]
    public struct SpdArc : ISpdShapeInfo
    {
        public SpdArc(PointF center, float radius, float startAngle, float endAngle)
        {
            this._center = center;
            this._radius = radius;
            this._startAngle = startAngle;
            this._endAngle = endAngle;
            this._length = 0;
            this._startDir = default(VectorF);
            this._start = default(PointF);
        }

        #region Fields

        private PointF _center;
        private float _radius;
        private float _startAngle;
        private float _endAngle;
        private float _length;

        private VectorF _startDir;
        private PointF _start;

        #endregion

        #region Properties

        public SpdShapeType Type => SpdShapeType.Arc;
        public PointF Center => this._center;
        public float Radius => this._radius;
        public float StartAngle => this._startAngle;
        public float EndAngle => this._endAngle;

        #endregion
    }

    [Serializable]
    public struct SpdBezier : ISpdShapeInfo
    {
        /// <summary>
        /// Copies the control points into a new list with ToList, so later changes to the source
        /// sequence are not seen; a null sequence throws ArgumentNullException. The degree is
        /// stored as given and is not checked against the number of points.
        /// </summary>
        public SpdBezier(int degree, IEnumerable<PointF> controlPoints)
        {
            this._degree = degree;
            _controlPoints = controlPoints.ToList();
            _length = 0;
        }

        #region Fields

        private int _degree;

        private List<PointF> _controlPoints;
        private float _length;

        #endregion

        #region Properties

        public SpdShapeType Type => SpdShapeType.Bezier;
        public int Degree => this._degree;
        /// <summary>
        /// Returns the stored list itself, so callers can change the points in place; on a
        /// default-constructed struct it is null.
        /// </summary>
        public IList<PointF> ControlPoints => this._controlPoints;

        #endregion
    }
}
