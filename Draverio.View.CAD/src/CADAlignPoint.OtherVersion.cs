/*
 * Holds one coordinate, the X or the Y, read from a CAD object's start or end point, so these
 * entries can be ordered by that value. The float-only constructor makes an entry with no object
 * and kind FindingKey. CompareTo orders by value first, so such a key sorts before any
 * object-backed entry with the same value.
 */
namespace Draverio.View.CAD
{

    using System;

    using Common.CAD.Shapes;
    using Common.Maths.Geometries;

    public class CADAlignPoint : IDisposable, IComparable<CADAlignPoint>
    {

        private Enum_CADAlignPoint e;
        private ICADObject obj;
        private float value;
        /// <summary>
        /// True==Y, False==X
        /// </summary>
        private bool isy;

        /// <summary>
        /// With kind FindingKey, GetPoint takes its default branch and never touches the null
        /// object.
        /// </summary>
        public CADAlignPoint(float _value) {
            this.obj = null;
            this.e = Enum_CADAlignPoint.FindingKey;
            this.isy = false;
            this.value = _value;
        }

        /// <summary>
        /// The value is read once here, so later moves of the object do not change it. The object
        /// must be non-null when the kind is StartPoint or EndPoint, because GetPoint dereferences
        /// it.
        /// </summary>
        public CADAlignPoint(ICADObject _obj, Enum_CADAlignPoint _e, bool _isy) {
            this.obj = _obj;
            this.e = _e;
            this.isy = _isy;
            PointF p = GetPoint();
            this.value = isy ? p.Y : p.X;
        }

        public void Dispose() {
            obj = null;
        }

        /// <summary>
        /// Ties on value are broken by object. For example, a key of 5 with no object against an
        /// entry of 5 with an object returns -1. Two entries of 5 that both have objects fall
        /// through to the objects' own CompareTo.
        /// </summary>
        public int CompareTo(CADAlignPoint other) {
            if(other == null) {
                return 1;
            }
            int v = value.CompareTo(other.value);
            if(v != 0) {
                return v;
            }
            if(obj == null && other.obj == null) {
                return 0;
            }
            if(obj == null && other.obj != null) {
                return -1;
            }
            if(obj != null && other.obj == null) {
                return 1;
            }
            return obj.CompareTo(other.obj);
        }

        #region Property

        public Enum_CADAlignPoint E {
            get {
                return this.e;
            }
        }

        public ICADObject Object {
            get {
                return this.obj;
            }
        }

        public float Value
        {
            get
            {
                return this.value;
            }
        }

        public bool IsY
		{
            get {
                return this.isy;
            }
		}

        #endregion

        #region Method

        /// <summary>
        /// Any kind other than StartPoint or EndPoint yields the default PointF.
        /// </summary>
        public PointF GetPoint() {
            switch (e) {
                case Enum_CADAlignPoint.StartPoint:
                    return obj.StartPoint;
                case Enum_CADAlignPoint.EndPoint:
                    return obj.EndPoint;
                default:
                    return default(PointF);
            }
        }

        #endregion

    }
}
