/*
 * Records an undoable move of a list of ladder units within one LadNet by a whole-cell offset.
 * Redo calls LadNet.Move with the list and (DX, DY), and Undo calls it again with both offsets
 * negated. LadCmdMove creates, fills and runs this command.
 */
using Draverio.Common.Programs.Ladders;
using System.Collections.Generic;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class LadCmdM : LadCmd
    {
        private LadNet net;
        private List<LadUnit> moves;

        private int dx;
        private int dy;

        /// <summary>
        /// Moves starts empty and the offsets start at zero, so the command has no effect on the
        /// units until they are filled.
        /// </summary>
        public LadCmdM(LadNet _net) : base(_net.Parent)
        {
            net = _net;
            moves = new List<LadUnit>();
            dx = dy = 0;
        }

        public override void Dispose()
        {
            base.Dispose();
            moves?.Clear();
            net = null;
            moves = null;
        }

        public LadNet Net { get { return net; } }
        public List<LadUnit> Moves { get { return moves; } }

        /// <summary>Specifies the amount of move in horizontal.</summary>
        public int DX { get { return dx; } set { dx = value; } }
        /// <summary>Specifies the amount of move in vertical.</summary>
        public int DY { get { return dy; } set { dy = value; } }

        /// <summary>
        /// Undo relies on Moves, DX and DY being the same as when Redo ran.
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
        /// Reports the Lad flag and this net as touched, on top of whatever the base report adds.
        /// </summary>
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Lad;
            rep.Add(net);
        }
    }
}
