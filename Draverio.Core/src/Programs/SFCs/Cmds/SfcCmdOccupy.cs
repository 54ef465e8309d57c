/*
 * Clears a rectangle of the grid and places queued units there in one step. Callers queue the new
 * units with Add. Redo then queues removal of every unit inside the rectangle and trims horizontal
 * lines that run into it from either side. Finally it replays all of this through a fresh SfcCmdU
 * and returns that command, so later Undo and Redo calls replay the captured lists without
 * scanning the grid again.
 */
using Draverio.Common.Programs.SFCs;

namespace Draverio.Core.Programs.SFCs.Cmds
{
    public class SfcCmdOccupy : SfcCmdU
    {
        private int x0, x1, y0, y1;

        public SfcCmdOccupy(Sfc _sfc, int _x0, int _x1, int _y0, int _y1) : base(_sfc)
        {
            x0 = _x0; x1 = _x1; y0 = _y0; y1 = _y1;
        }

        public int X0 { get { return x0; } set { x0 = value; } }
        public int X1 { get { return x1; } set { x1 = value; } }
        public int Y0 { get { return y0; } set { y0 = value; } }
        public int Y1 { get { return y1; } set { y1 = value; } }

        public override ISfcCmd Redo()
        {
            foreach (SfcUnit u in parent.GetR(x0, x1, y0, y1)) Remove(u);
            for (int i = y0; i <= y1; i++)
            {
                ISfcUnit u0 = parent[x0 - 1, i], u1 = parent[x1 + 1, i];
                // A line cell just left of the rectangle that links right would point into cleared
                // cells, so it is replaced. If it had no left link it becomes a vertical line;
                // otherwise it keeps its type and loses its right link. The right side mirrors
                // this.
                if (u0 != null && u0.Type?.IsHLine == true && u0 != null && u0.IsLinkTo(Enum_ISfcDirect.Right))
                {
                    Remove((SfcUnit)u0);
                    if (!u0.IsLinkTo(Enum_ISfcDirect.Left))
                        Add(new SfcUnit(parent, SfcType.VLine) { X = x0 - 1, Y = i });
                    else
                        Add(new SfcUnit(parent, (SfcType)u0.Type) { X = x0 - 1, Y = i, ForceLink = u0.ForceLink & ~Enum_ISfcDirect.Right });
                }
                if (u1 != null && u1.Type?.IsHLine == true && u1 != null && u1.IsLinkTo(Enum_ISfcDirect.Left))
                {
                    Remove((SfcUnit)u1);
                    if (!u1.IsLinkTo(Enum_ISfcDirect.Right))
                        Add(new SfcUnit(parent, SfcType.VLine) { X = x1 + 1, Y = i });
                    else
                        Add(new SfcUnit(parent, (SfcType)u1.Type) { X = x1 + 1, Y = i, ForceLink = u1.ForceLink & ~Enum_ISfcDirect.Left });
                }
            }
            // Sorts removals by NetStart, which the net rebuild in SfcCmdU.Execute needs.
            RemoveSort();
            SfcCmdU cmd = new SfcCmdU(parent);
            cmd.Load(this);
            return cmd.Redo();
        }

        public override void Load(SfcCmdU _that)
        {
            base.Load(_that);
            if (_that is SfcCmdOccupy)
            {
                SfcCmdOccupy that = (SfcCmdOccupy)_that;
                x0 = that.x0;
                x1 = that.x1;
                y0 = that.y0;
                y1 = that.y1;
            }
        }
    }
}
