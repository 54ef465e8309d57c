/*
 * Draws a horizontal line of a given line type across columns x0 to x1 in row y. Redo asks the
 * parent's horizontal analyzer whether the insert is valid and how it fits. It then builds an
 * SfcCmdOccupy holding the line cells plus the vertical lines that join the line to points above
 * and below. That command either fills row y directly or runs after an empty row is inserted. Redo
 * returns the command it ran; this class's Undo does nothing, so only that returned command can
 * revert the edit.
 */
using System.Linq;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.SFCs.Analyses;

namespace Draverio.Core.Programs.SFCs.Cmds
{
    public class SfcCmdHLine : SfcCmd
    {
        private ISfcType linetype;
        private int x0, x1, y;

        public SfcCmdHLine(Sfc _sfc, ISfcType _linetype, int _x0, int _x1, int _y) : base(_sfc) {
            linetype = _linetype;
            x0 = _x0; x1 = _x1;
            y = _y;
        }

        public ISfcType LineType { get { return linetype; } }
        public int X0 { get { return x0; } }
        public int X1 { get { return x1; } }
        public int Y { get { return y; } }

        public override ISfcCmd Redo()
        {
            ISfcHorizonContext context = parent.HorizonAnalyzer(y, x0, x1).AssertInsert(linetype);
            // An invalid context leaves the Sfc untouched and returns this command.
            if (!context.IsValid) return base.Redo();
            SfcCmdOccupy occupy = new SfcCmdOccupy(parent, x0, x1, y, y);
            for (int i = x0; i <= x1; i++)
            {
                SfcUnit unit = new SfcUnit(parent, (SfcType)linetype) { X = i, Y = y };
                if (i > x0) unit.ForceLink |= Enum_ISfcDirect.Left;
                if (i < x1) unit.ForceLink |= Enum_ISfcDirect.Right;
                // The first cell always links up and down; the last cell links down for a OneMulti
                // structure and up for a MultiOne structure.
                if (i == x0) unit.ForceLink |= Enum_ISfcDirect.Up | Enum_ISfcDirect.Down;
                if (i == x1)
                {
                    if (context.GetStruct() == Enum_SfcHorizonStruct.OneMulti) unit.ForceLink |= Enum_ISfcDirect.Down;
                    if (context.GetStruct() == Enum_SfcHorizonStruct.MultiOne) unit.ForceLink |= Enum_ISfcDirect.Up;
                }
                occupy.Add(unit);
            }
            for (int k = 0; k < context.Ups.Count(); k++)
            {
                ISfcPoint p = context.Ups[k];
                // Vertical lines fill only the rows strictly between the point and y; for y 5 and
                // a point in row 2 they go in rows 4 and 3.
                for (int i = y - 1; i > p.Y; i--) occupy.Add(new SfcUnit(parent, SfcType.VLine) { X = p.X, Y = i });
            }
            for (int k = 0; k < context.Downs.Count(); k++)
            {
                ISfcPoint p = context.Downs[k];
                for (int i = y + 1; i < p.Y; i++) occupy.Add(new SfcUnit(parent, SfcType.VLine) { X = p.X, Y = i });
            }
            switch (context.E)
            {
            case Enum_SfcHorizonContext.Occupied: return occupy.Redo();
            case Enum_SfcHorizonContext.InsertBefore:
                SfcCmdGroup group_0 = new SfcCmdGroup(parent);
                SfcCmdRow cmdrow_0 = new SfcCmdRow(parent, y, 1);
                group_0.Cmds.Add(cmdrow_0);
                group_0.Cmds.Add(occupy);
                return group_0.Redo();
            case Enum_SfcHorizonContext.InsertAfter:
                SfcCmdGroup group_1 = new SfcCmdGroup(parent);
                SfcCmdRow cmdrow_1 = new SfcCmdRow(parent, y + 1, 1);
                // The new row goes below y, so every queued cell, vertical lines included, and the
                // occupied rectangle move down one row.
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
