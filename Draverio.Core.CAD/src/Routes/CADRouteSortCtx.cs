/*
 * Plain option holders with no behaviour of their own. An abstract base carries a route reference
 * and two numeric settings that default to 0.1 and 10; one subclass adds an optional start point
 * and another adds a list of objects. Setters store values without validation or change
 * notification.
 */
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;
using System.Collections.Generic;

namespace Draverio.Core.CAD.Routes
{
    public abstract class CADRouteSortCtx
    {
        protected CADRouteSortCtx()
        {
        }

        #region Fields

        private CADRoute historialroute;
        private double dash_tolerance = 0.1;
        private double dash_edit_profit = 10;

        #endregion

        #region Properties

        public CADRoute HistorialRoute { get => this.historialroute; set => this.historialroute = value; }
        public double Dash_Tolerance { get => this.dash_tolerance; set => this.dash_tolerance = value; }
        public double Dash_Edit_Profit { get => this.dash_edit_profit; set => this.dash_edit_profit = value; }

        #endregion
    }

    public class CADRouteSortCtxAuto : CADRouteSortCtx
    {
        #region Fields

        /// <summary>
        /// Null means no start point was given.
        /// </summary>
        private PointF? startpoint;

        #endregion

        #region Properties

        public PointF? StartPoint { get => this.startpoint; set => this.startpoint = value; }

        #endregion
    }

    public class CADRouteSortCtxSelected : CADRouteSortCtx
    {
        #region Fields

        /// <summary>
        /// The list is created with the instance and exposed directly, so callers fill it in place;
        /// it is never null.
        /// </summary>
        private List<ICADObject> objects = new List<ICADObject>();

        #endregion

        #region Properties

        public IList<ICADObject> Objects => this.objects;

        #endregion
    }
}
