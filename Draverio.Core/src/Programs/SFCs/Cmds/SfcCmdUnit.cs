/*
 * Places one unit of a given type at (x, y). Redo checks the insert with the parent's unit
 * analyzer. It queues the unit and the vertical lines that connect it to the nearest points above
 * and below into an SfcCmdOccupy covering that one cell. That command runs either in place or
 * after an empty row is inserted. The returned command carries the undo, since this class's Undo
 * does nothing.
 */
using System.Linq;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.SFCs.Analyses;

namespace Draverio.Core.Programs.SFCs.Cmds
{
    public class SfcCmdUnit : SfcCmd
    {
        private ISfcType unittype;
        private int x, y;

        public SfcCmdUnit(Sfc _sfc, ISfcType _unittype, int _x, int _y) : base(_sfc)
        {
            unittype = _unittype;
            x = _x; y = _y;
        }

        public ISfcType UnitType { get { return unittype; } }
        public int X { get { return x; } }
        public int Y { get { return y; } }

        public override ISfcCmd Redo()
        {
            ISfcUnitContext context = parent.UnitAnalyzer(x, y).AssertInsert(unittype);
            if (!context.IsValid) return base.Redo();
            SfcCmdOccupy occupy = new SfcCmdOccupy(parent, x, x, y, y);
            SfcUnit unitto0 = new SfcUnit(parent, (SfcType)unittype) { X = x, Y = y };
            occupy.Add(unitto0);
            // Vertical lines fill the rows strictly between y and the context's Up and Down
            // points.
            for (int i = y - 1; i > context.Up.Y; i--) occupy.Add(new SfcUnit(parent, SfcType.VLine) { X = x, Y = i });
            for (int i = y + 1; i < context.Down.Y; i++) occupy.Add(new SfcUnit(parent, SfcType.VLine) { X = x, Y = i });
            int id;
            switch (unitto0.Type.E)
            {
            // A Step or Tran takes the first index whose slot is null, or the list length if none
            // is null; for slots [a, b, null, c] it gets 2.
            case Enum_SfcType.Step: for (id = 0; id < parent.Steps.Count() && parent.Steps[id] != null; id++) { } unitto0.Arg0 = id; break;
            case Enum_SfcType.Tran: for (id = 0; id < parent.Trans.Count() && parent.Trans[id] != null; id++) { } unitto0.Arg0 = id; break;
            }
            switch (context.E)
            {
            case Enum_SfcUnitContext.Occupied: return occupy.Redo();
            case Enum_SfcUnitContext.InsertBefore:
                SfcCmdGroup group_0 = new SfcCmdGroup(parent);
                SfcCmdRow cmdrow_0 = new SfcCmdRow(parent, y, 1);
                group_0.Cmds.Add(cmdrow_0);
                group_0.Cmds.Add(occupy);
                return group_0.Redo();
            case Enum_SfcUnitContext.InsertAfter:
                SfcCmdGroup group_1 = new SfcCmdGroup(parent);
                // Inserting the row below y moves every queued unit and the rectangle down one
                // row.
                SfcCmdRow cmdrow_1 = new SfcCmdRow(parent, y + 1, 1);
                foreach (SfcUnit unit in occupy.GetAdds()) unit.Y++;
                occupy.Y0++; occupy.Y1++;
                group_1.Cmds.Add(cmdrow_1);
                group_1.Cmds.Add(occupy);
                return group_1.Redo();
            default: return base.Redo();
            }
        }

        public override ISfcCmd Undo() { return base.Undo(); }
    }
}
