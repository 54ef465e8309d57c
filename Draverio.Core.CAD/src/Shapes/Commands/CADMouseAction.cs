using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Maths.Geometries;

namespace Draverio.Core.CAD.Shapes.Commands
{
    /// <summary>
    /// A mouse handle on a shape: the point where it is drawn (a square, or an arrow along Vector)
    /// and the property command that dragging it runs.
    /// </summary>
    public class CADMouseAction : ICADMouseAction
    {
        /// <summary>
        /// A square handle at the property's own point (the value of a point property).
        /// </summary>
        public CADMouseAction(CADChangeProperty _command)
            : this(_command, _command.GetValue() is PointF p ? p : new PointF(0, 0))
        {
        }

        /// <summary>
        /// A square handle at the given point.
        /// </summary>
        public CADMouseAction(CADChangeProperty _command, PointF _point)
            : this(_command, _point, new VectorF(0, 0), false)
        {
        }

        /// <summary>
        /// A handle at the given point; an arrow along the vector when arrow is set.
        /// </summary>
        public CADMouseAction(CADChangeProperty _command, PointF _point, VectorF _vector, bool _arrow)
        {
            command = _command;
            point = _point;
            vector = _vector;
            arrow = _arrow;
        }

        private CADChangeProperty command;
        private PointF point;
        private VectorF vector;
        private bool arrow;

        public PointF Point => point;

        public VectorF Vector => vector;

        public bool Arrow => arrow;

        public ICADCommand Command => command;

        public ICADObject Target => command.Target;
    }
}
