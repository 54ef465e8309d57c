/*
 * Checks a vertical line in column x covering rows y0 to y1 of an ISfc. The constructor's
 * Initialize shoots up from y0 and down from y1, then collects every non-null unit in the span, so
 * the analyzer is a snapshot of the grid at the time it was built. AssertInsert rejects a span
 * that already holds a vertical line. AssertExists requires the cells just outside the span to
 * link into it. Both return an SfcVerticalContext whose Error carries the outcome.
 */
using System;

using System.Collections.Generic;

using System.Linq;




using Draverio.Common;

using Draverio.Common.Programs;

using Draverio.Common.Programs.SFCs;

using Draverio.Common.Programs.SFCs.Analyses;



namespace Draverio.Core.Programs.SFCs.Analyses

{
    public class SfcVerticalAnalyzer : ISfcVerticalAnalyzer

    {
        private ISfc parent;

        private int x;

        private int y0;

        private int y1;

        private ISfcShooter up;

        private ISfcShooter down;

        private List<ISfcUnit> occupieds;

        public SfcVerticalAnalyzer(ISfc _parent, int _x, int _y0, int _y1)
        {
            parent = _parent;
            x = _x;
            y0 = _y0;
            y1 = _y1;
            Initialize();
        }

        public ISfc Parent { get { return parent; } }

        public int X { get { return x; } }

        public int Y0 { get { return y0; } }

        public int Y1 { get { return y1; } }

        /// <summary>
        /// The loop includes both ends. For example, y0 2 and y1 4 visit rows 2, 3 and 4, and empty
        /// cells are left out of occupieds.
        /// </summary>
        protected void Initialize()
        {
            up = parent.Shooter(x, y0, Enum_ISfcDirect.Up);
            down = parent.Shooter(x, y1, Enum_ISfcDirect.Down);
            occupieds = new List<ISfcUnit>();
            for (int y = y0; y <= y1; y++)
            {
                ISfcUnit u = parent[x, y];
                if (u != null) occupieds.Add(u);
            }
        }

        /// <summary>
        /// Only a vertical line inside the span blocks the insert, and the first one in row order
        /// is reported. Other units there do not raise an error, and linetype is not checked.
        /// </summary>
        public ISfcVerticalContext AssertInsert(ISfcType linetype)
        {
            SfcVerticalContext ctx = new SfcVerticalContext(this, Enum_SfcVerticalContext.Occupied);
            ISfcUnit ou = null;
            if ((ou = occupieds.FirstOrDefault((oc) => oc.Type.IsVLine)) != null)
            {
                ctx.Error = new SfcError(Enum_SfcError.OccupiedInvalid, parent, new SfcPoint(ou.X, ou.Y));
            }
            return ctx;
        }

        /// <summary>
        /// The cell above, at y0-1, must link down and the cell below, at y1+1, must link up; an
        /// empty cell counts as a missed connection. Because of the else-if, only the upper gap is
        /// reported when both ends fail.
        /// </summary>
        public ISfcVerticalContext AssertExists(ISfcType linetype)
        {
            ISfcUnit pa = parent[x, y0 - 1];
            ISfcUnit ch = parent[x, y1 + 1];
            SfcVerticalContext ctx = new SfcVerticalContext(this, Enum_SfcVerticalContext.Occupied);
            if (pa == null || !pa.IsLinkTo(Enum_ISfcDirect.Down))
            {
                ctx.Error = new SfcError(Enum_SfcError.ConnectionMissed, parent, new SfcPoint(x, y0 - 1));
            }
            else if (ch == null || !ch.IsLinkTo(Enum_ISfcDirect.Up))
            {
                ctx.Error = new SfcError(Enum_SfcError.ConnectionMissed, parent, new SfcPoint(x, y1 + 1));
            }
            return ctx;
        }

    }


    /// <summary>
    /// Stores one vertical-line check. Its kind is fixed at construction because E has no setter,
    /// unlike in the unit context, and its neighbour fields stay null unless assigned.
    /// </summary>
    public class SfcVerticalContext : ISfcVerticalContext

    {
        private Enum_SfcVerticalContext e;

        private ISfcPoint up;

        private ISfcUnit upunit;

        private ISfcPoint down;

        private ISfcUnit downunit;

        private int x;

        private int y0;

        private int y1;

        private ISfcError error;

        public SfcVerticalContext(ISfcVerticalAnalyzer _ana, Enum_SfcVerticalContext _e)
        {
            e = _e;
            x = _ana.X;
            y0 = _ana.Y0;
            y1 = _ana.Y1;
        }

        public Enum_SfcVerticalContext E { get { return e; } }

        public ISfcPoint Up { get { return up; } set { up = value; } }    

        public ISfcUnit UpUnit { get { return upunit; } set { upunit = value; } }

        public ISfcPoint Down { get { return down; } set { down = value; } }

        public ISfcUnit DownUnit { get { return downunit; } set { downunit = value; } }

        public int X { get { return x; } }

        public int Y0 { get { return y0; } }

        public int Y1 { get { return y1; } }

        public ISfcError Error { get { return error; } set { error = value; } }

        /// <summary>
        /// Only an Invalid kind or a set Error makes the context invalid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (e == Enum_SfcVerticalContext.Invalid) return false;
                if (error != null) return false;
                return true;
            }
        }

    }

}
