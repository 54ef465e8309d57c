/*
 * Checks a step or transition at grid cell (x, y) of an ISfc, either before inserting it or while
 * it already exists. Both Assert methods ask the parent for up and down shooters from the cell and
 * record the units they reach, and their positions, in an SfcUnitContext. AssertInsert also
 * handles a cell that holds a horizontal line, using that line's horizon context to place the new
 * unit before or after it. AssertExists checks that the unit and its nearest non-line neighbours
 * alternate between transition and non-transition. Problems are stored as an SfcError on the
 * returned context, not thrown, and SfcUnitContext.IsValid reports them.
 */
using System;






using Draverio.Common;

using Draverio.Common.Programs;

using Draverio.Common.Programs.SFCs;

using Draverio.Common.Programs.SFCs.Analyses;



namespace Draverio.Core.Programs.SFCs.Analyses

{
    public class SfcUnitAnalyzer : ISfcUnitAnalyzer

    {
        private ISfc parent;

        private int x;

        private int y;

        public SfcUnitAnalyzer(ISfc _parent, int _x, int _y)
        {
            parent = _parent;
            x = _x;
            y = _y;
            Initialize();
        }

        public ISfc Parent { get { return parent; } }

        public int X { get { return x; } }

        public int Y { get { return y; } }

        protected void Initialize()
        {
        }

        /// <summary>
        /// If a shooter returns null, the neighbour falls back to the cell directly above, (x,
        /// y-1), or below, (x, y+1). The unit there may be null.
        /// </summary>
        public ISfcUnitContext AssertInsert(ISfcType unittype)
        {
            ISfcShooter up = parent.Shooter(x, y, Enum_ISfcDirect.Up);
            ISfcShooter down = parent.Shooter(x, y, Enum_ISfcDirect.Down);
            ISfcUnit middle = parent[x, y];
            SfcUnitContext ctx = new SfcUnitContext(this, Enum_SfcUnitContext.Occupied);
            if (up != null)
            {
                ctx.UpUnit = up.Start;
                ctx.Up = new SfcPoint(up.X, up.Y);
            }
            else
            {
                ctx.UpUnit = parent[x, y - 1];
                ctx.Up = new SfcPoint(x, y - 1);
            }
            if (down != null)
            {
                ctx.DownUnit = down.Start;
                ctx.Down = new SfcPoint(down.X, down.Y);
            }
            else
            {
                ctx.DownUnit = parent[x, y + 1];
                ctx.Down = new SfcPoint(x, y + 1);
            }
            // Only a horizontal line in the cell leads to an InsertBefore or InsertAfter result.
            // Any other cell returns the Occupied context with just its neighbours filled in.
            if (middle != null && middle.Type?.IsHLine == true)
            {
                ISfcHorizonContext ctx2 = parent.HorizonAnalyzer(middle).AssertExists(middle.Type);
                bool tf = ctx2.IsStepToTran(middle.Type);
                bool insertBefore = false, insertAfter = false;
                // Example: an HLine1 line with a OneMulti shape gives tf true, so a Tran is placed
                // after the line and any other type before it. Because the two flags are always
                // opposites, one of the branches below always runs.
                if (unittype.E == Enum_SfcType.Tran)
                {
                    // insertBefore and insertAfter are always opposites, so one of the two branches below
                    // always returns.
                    insertBefore = !tf;
                    insertAfter = tf;
                }
                else
                {
                    insertBefore = tf;
                    insertAfter = !tf;
                }
                // Inserting before ties the lower neighbour to the line unit itself, replacing
                // whatever the down shooter found.
                if (insertBefore)
                {
                    ctx.E = Enum_SfcUnitContext.InsertBefore;
                    ctx.Down = new SfcPoint(x, y + 1);
                    ctx.DownUnit = middle;
                    // An error is raised only when the shape is not MultiOne and the cell is not
                    // the span's first column X0. For example, a OneMulti line with x at X0+2
                    // fails, while x equal to X0 passes for any shape.
                    if (ctx2.GetStruct() != Enum_SfcHorizonStruct.MultiOne && x != ctx2.X0)
                    {
                        ctx.Error = new SfcError(Enum_SfcError.ConnectionInvalid, parent, new SfcPoint(x, y));
                    }
                    return ctx;
                }
                if (insertAfter)
                {
                    ctx.E = Enum_SfcUnitContext.InsertAfter;
                    ctx.Up = new SfcPoint(x, y - 1);
                    ctx.UpUnit = middle;
                    // Mirrors the before case: accepted when the shape is OneMulti or x equals X0,
                    // otherwise ConnectionInvalid at (x, y).
                    if (ctx2.GetStruct() != Enum_SfcHorizonStruct.OneMulti && x != ctx2.X0)
                    {
                        ctx.Error = new SfcError(Enum_SfcError.ConnectionInvalid, parent, new SfcPoint(x, y));
                    }
                    return ctx;
                }
            }
            return ctx;
        }

        /// <summary>
        /// Unlike AssertInsert, there is no fallback to the adjacent cells, so Up and Down stay
        /// null when a shooter finds nothing.
        /// </summary>
        public ISfcUnitContext AssertExists(ISfcType unittype)
        {
            ISfcShooter up = parent.Shooter(x, y, Enum_ISfcDirect.Up);
            ISfcShooter down = parent.Shooter(x, y, Enum_ISfcDirect.Down);
            ISfcUnit middle = parent[x, y];
            SfcUnitContext ctx = new SfcUnitContext(this, Enum_SfcUnitContext.Occupied);
            if (up != null)
            {
                ctx.UpUnit = up.Start;
                ctx.Up = new SfcPoint(up.X, up.Y);
            }
            if (down != null)
            {
                ctx.DownUnit = down.Start;
                ctx.Down = new SfcPoint(down.X, down.Y);
            }
            // Line units are skipped. The XOR is false when both units are Tran or both are not,
            // and that case is the error. For example, a Tran above a Tran fails, while a step
            // above a Tran passes.
            if (up?.Start != null && !up.Start.Type.IsLine 
                && !(unittype.E == Enum_SfcType.Tran ^ up.Start.Type.E == Enum_SfcType.Tran))
            {
                ctx.Error = new SfcError(Enum_SfcError.ConnectionInvalid, parent, new SfcPoint(up.Start.X, up.Start.Y));
            }
            // Runs after the upper check, so if both neighbours fail, the error points at the
            // lower one.
            if (down?.Start != null && !down.Start.Type.IsLine
                && !(unittype.E == Enum_SfcType.Tran ^ down.Start.Type.E == Enum_SfcType.Tran))
            {
                ctx.Error = new SfcError(Enum_SfcError.ConnectionInvalid, parent, new SfcPoint(down.Start.X, down.Start.Y));
            }
            return ctx;
        }

    }


    /// <summary>
    /// Stores one unit check. The constructor sets only the kind and the analyzer's coordinates, so
    /// the neighbour points and units stay null until the analyzer assigns them.
    /// </summary>
    public class SfcUnitContext : ISfcUnitContext

    {
        private Enum_SfcUnitContext e;

        private ISfcPoint up;

        private ISfcUnit upunit;

        private ISfcPoint down;

        private ISfcUnit downunit;

        private int x;

        private int y;

        private ISfcError error;

        public SfcUnitContext(ISfcUnitAnalyzer _ana, Enum_SfcUnitContext _e)
        {
            e = _e;
            x = _ana.X;
            y = _ana.Y;
        }

        public Enum_SfcUnitContext E { get { return e; } set { e = value; } }

        public ISfcPoint Up { get { return up; } set { up = value; } }

        public ISfcUnit UpUnit { get { return upunit; } set { upunit = value; } }

        public ISfcPoint Down { get { return down; } set { down = value; } }

        public ISfcUnit DownUnit { get { return downunit; } set { downunit = value; } }

        public int X { get { return x; } }

        public int Y { get { return y; } }

        public ISfcError Error { get { return error; } set { error = value; } }

        /// <summary>
        /// An Occupied or Insert context with no error counts as valid. Only an Invalid kind or a
        /// set Error fails.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (e == Enum_SfcUnitContext.Invalid) return false;
                if (error != null) return false;
                return true;
            }
        }

    }

}
