/*
 * Records an undoable move of a set of FBD units inside one FbdNet by an offset. The caller fills
 * Moves and sets DX and DY before the command runs. Redo passes the list and (DX, DY) to
 * FbdNet.Move, and Undo passes the same list with the offsets negated. The report marks the change
 * as FBD and adds the ladder net that owns the FBD net.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.FBDs;
using System.Collections.Generic;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class FbdCmdM : LadCmd
    {
        private FbdNet net;
        private List<FbdUnit> moves;

        private int dx;
        private int dy;

        /// <summary>
        /// The parent command owner is taken from the FBD net's ladder (Parent.Lad), not from the
        /// FBD net itself. Moves starts empty and both offsets start at zero.
        /// </summary>
        public FbdCmdM(FbdNet _net) : base(_net.Parent.Lad)
        {
            net = _net;
            moves = new List<FbdUnit>();
            dx = dy = 0;
        }

        public override void Dispose()
        {
            base.Dispose();
            moves?.Clear();
            net = null;
            moves = null;
        }

        public FbdNet Net { get { return net; } }
        public IList<FbdUnit> Moves { get { return moves; } }

        /// <summary>Specifies the amount of move in horizontal.</summary>
        public int DX { get { return dx; } set { dx = value; } }
        /// <summary>Specifies the amount of move in vertical.</summary>
        public int DY { get { return dy; } set { dy = value; } }

        /// <summary>
        /// Undo negates the stored offsets and applies them to the same list, so Moves, DX and DY
        /// must be left unchanged between Redo and Undo.
        /// </summary>
        public override ILadCmd Undo()
        {
            base.Undo();
            net.Move(moves, -dx, -dy);
            return this;
        }

        public override ILadCmd Redo()
        {
            base.Redo();
            net.Move(moves, dx, dy);
            return this;
        }

        /// <summary>
        /// The ladder net that owns the FBD net is added to the report, and the Fbd flag is OR-ed
        /// in so flags set by the base are kept.
        /// </summary>
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Fbd;
            rep.Add(net.LadNet);
        }
    }
}
