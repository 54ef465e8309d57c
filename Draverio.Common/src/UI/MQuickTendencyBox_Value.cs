/*
 * Values for a tendency plot that fold into a y-range through IContextValue.Combine:
 * MQuickTendencyPoint holds one plotted point with an optional data type, and
 * MQuickTendencyPointContext holds the smallest and largest Y seen so far. Combining any mix of
 * the two yields a new context and leaves both inputs unchanged. X takes no part, and any other
 * IContextValue yields null.
 */
using System;
using System.Windows;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;

namespace Draverio.Common.UI
{
    class MQuickTendencyPoint : IContextValue
    {
        Point point;
        IValDataType datatype;

        public MQuickTendencyPoint() { point = new Point(); }
        public MQuickTendencyPoint(Point _point, IValDataType type)
        {
            _SetPoint(_point);
            DataType = type;
        }
        public MQuickTendencyPoint(Point _point)
        {
            _SetPoint(_point);
            DataType = null;
        }
        public override string ToString()
        {
            return string.Format("({0},{1})", X, Y);
        }

        public Point Point
        {
            get { return point; }
            set { _SetPoint(value); }
        }
        public double X { get { return point.X; } }
        public double Y { get { return point.Y; } }

        public IValDataType DataType { get { return datatype; } set { datatype = value; } }

        /// <summary>
        /// Both constructors and the Point setter store the value through this one method.
        /// </summary>
        void _SetPoint(Point value)
        {
            point = value;
        }

        public IContextValue Combine(IContextValue _that)
        {
            if (_that is MQuickTendencyPoint)
            {
                var that = (MQuickTendencyPoint)_that;
                // Two points give the range between their Y values, e.g. Y = 3 and Y = 7 give ymin
                // 3 and ymax 7.
                return new MQuickTendencyPointContext() { ymin = Math.Min(Y, that.Y), ymax = Math.Max(Y, that.Y) };
            }
            else if (_that is MQuickTendencyPointContext)
            {
                var that = (MQuickTendencyPointContext)_that;
                return new MQuickTendencyPointContext() { ymin = Math.Min(Y, that.ymin), ymax = Math.Max(Y, that.ymax) };
            }
            else return null;
        }
    }

    class MQuickTendencyPointContext : IContextValue
    {
        /// <summary>
        /// Both bounds stay 0 unless set in the object initializer, as the Combine methods do.
        /// </summary>
        internal double ymin, ymax;

        public IContextValue Combine(IContextValue _that)
        {
            if (_that is MQuickTendencyPoint)
            {
                var that = (MQuickTendencyPoint)_that;
                // Extends the range by one point: a range 3..7 combined with Y = 1 becomes 1..7.
                return new MQuickTendencyPointContext() { ymin = Math.Min(ymin, that.Y), ymax = Math.Max(ymax, that.Y) };
            }
            else if (_that is MQuickTendencyPointContext)
            {
                var that = (MQuickTendencyPointContext)_that;
                return new MQuickTendencyPointContext() { ymin = Math.Min(ymin, that.ymin), ymax = Math.Max(ymax, that.ymax) };
            }
            else return null;
        }
    }
}
