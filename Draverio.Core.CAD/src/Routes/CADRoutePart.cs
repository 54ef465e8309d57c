/*
 * Describes a contiguous run of a route's entries, from index Start through Start + Count - 1, and
 * takes its end points and directions from the first and last entry of that run. CADRoutedObject
 * reads the Closed flag to wrap Next and Previous inside the run.
 */
using Draverio.Common.CAD.Routes;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;

namespace Draverio.Core.CAD.Routes
{
    /// <summary>
    /// 描述ICADRoute中的一部分元素。
    /// </summary>
    public class CADRoutePart : ICADRoutePart
    {
        public CADRoutePart(CADRoute _route, int _start, int _count)
        {
            this.route = _route;
            this.start = _start;
            this.count = _count;
        }

        private CADRoute route;
        private int start;
        private int count;
        private bool closed;

        public CADRoute Route => this.route;
        ICADRoute ICADRoutePart.Route => this.Route;

        /// <summary>
        /// Falls back to the default value when the indexer yields null; with Count 0 the end
        /// lookups read the entry before Start.
        /// </summary>
        public PointF StartPoint => this.route[this.start]?.StartPoint ?? default;
        public PointF EndPoint => this.route[this.start + this.count - 1]?.EndPoint ?? default;
        public VectorF StartDirection => this.route[this.start]?.StartDirection ?? default;
        public VectorF EndDirection => this.route[this.start + this.count - 1]?.EndDirection ?? default;

        /// <summary>
        /// A part cannot be inverted: Invert always reads false, its setter ignores the value, and
        /// LockDirection is always true.
        /// </summary>
        public bool Invert { get => false; set { } }
        public bool LockDirection => true;

        public int Start
        {
            get => this.start;
            set => this.start = value;
        }
        public int Count
        {
            get => this.count;
            set => this.count = value;
        }
        public bool Closed
        {
            get => this.closed;
            set => this.closed = value;
        }
    }
}
