/*
 * Serializable B-spline record holding knots, control points, fit points, a display mode byte, a
 * periodic flag byte and a closed flag; SpdReader turns it into a CADBSpline.
 */
using Draverio;
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;

namespace Draverio.Core.CAD.IO.Spds
{
    /// <summary>
    /// B样条线
    /// </summary>
    [Serializable]
    public struct SpdSpline : ISpdShapeInfo
    {
        private float[] _knots;
        private PointF[] _controlPoints;
        private PointF[] _fitPoints;
        /// <summary>
        /// SpdWriter sets 0x00 when the CAD spline's points are fit points, stored in _fitPoints
        /// with _controlPoints left empty, and 0x01 the other way round.
        /// </summary>
        private byte _showMode;
        private byte _paramFlag; //是否是周期性样条曲线
        private bool _isClosure;

        private float _length;
        private VectorF _startDir;

        /// <summary>
        /// Each sequence is copied into an array, so the record doesn't follow later changes to the
        /// inputs.
        /// </summary>
        public SpdSpline(IEnumerable<PointF> controlPoints, IEnumerable<PointF> fitPoints, IEnumerable<float> knots,byte showMode,byte paramFlag, bool isClosure)
        {
            _controlPoints = controlPoints.ToArray();
            _fitPoints = fitPoints.ToArray();
            _knots = knots.ToArray();
            _showMode = showMode;
            _paramFlag = paramFlag;
            _isClosure = isClosure;
            _length = 0;
            _startDir = new VectorF();
        }


        public SpdShapeType Type { get { return SpdShapeType.Spline; } }
        public float[] Knots { get { return _knots; } }
        public PointF[] ControlPoints { get { return _controlPoints; } }
        public PointF[] FitPoints { get { return _fitPoints; } }
        public byte ShowMode { get { return _showMode; } set { _showMode = value; } }
        public byte ParamFlag { get { return _paramFlag; } set { _paramFlag = value; } }
        public bool IsClosure { get { return _isClosure; } }
    }
}
