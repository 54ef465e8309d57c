/*
 * Wraps a column insert or delete with the unit edits that keep horizontal connections consistent.
 * Redo builds a group from a plain SfcCmdC and an SfcCmdU, runs it and returns that group, so the
 * returned group, not this command, holds the edits to undo. On insert the columns are added
 * before the units are placed. On delete the unit edits run before the columns go, and the group's
 * Undo reverses that order. A Count of zero falls through to SfcCmdC, which does nothing.
 */
using System;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.SFCs.Analyses;
using Draverio.Core.Programs.Ladders;

namespace Draverio.Core.Programs.SFCs.Cmds
{
    public class SfcCmdColumn : SfcCmdC
    {
        public SfcCmdColumn(Sfc _sfc, int _x, int _count) : base(_sfc, _x, _count) { }

        public override ISfcCmd Redo()
        {
            if (Count > 0)
            {
                SfcCmdGroup group = new SfcCmdGroup(parent);
                SfcCmdU cmdu = new SfcCmdU(parent);
                SfcCmdC cmdc = new SfcCmdC(parent, X, Count);
                for (int i = 0; i < parent.Height; i++)
                {
                    ISfcUnit unit = parent[X, i];
                    // A unit at X that links left has a connection crossing the insertion point,
                    // so each new column gets a copy of its type forced to link both ways, which
                    // keeps that horizontal run unbroken.
                    if (unit != null && unit.IsLinkTo(Enum_ISfcDirect.Left))
                    {
                        for (int j = X; j < X + Count; j++)
                        {
                            SfcUnit newunit = new SfcUnit(parent, (SfcType)unit.Type) { X = j, Y = i, ForceLink = Enum_ISfcDirect.Right | Enum_ISfcDirect.Left };
                            cmdu.Add(newunit);
                        }
                    }
                }
                group.Cmds.Add(cmdc);
                group.Cmds.Add(cmdu);
                return group.Redo();
            }
            else if (Count < 0)
            {
                SfcCmdGroup group = new SfcCmdGroup(parent);
                SfcCmdU cmdu = new SfcCmdU(parent);
                // A delete of every column is cut by one so that one column stays; with a width of
                // 5 and Count -5, only 4 columns are removed.
                SfcCmdC cmdc = new SfcCmdC(parent, X, (-Count == parent.Width ? Count + 1 : Count));
                for (int i = 0; i < parent.Height; i++)
                {
                    // u0 is just left of the deleted range and u1 just right of it; for X 2 and
                    // Count -3, columns 2 to 4 go and u1 is at column 5.
                    ISfcUnit u0 = parent[X - 1, i], u1 = parent[X - Count, i];
                    // If both neighbours link toward the gap, the run rejoins after the deletion
                    // and is left alone; otherwise any horizontal stub pointing into the gap loses
                    // that side.
                    if (u0 == null || !u0.IsLinkTo(Enum_ISfcDirect.Right)
                     || u1 == null || !u1.IsLinkTo(Enum_ISfcDirect.Left))
                    {
                        if (u0 != null && u0.Type?.IsHLine == true && u0.IsLinkTo(Enum_ISfcDirect.Right))
                        {
                            cmdu.Remove((SfcUnit)u0);
                            if (!u0.IsLinkTo(Enum_ISfcDirect.Left))
                                cmdu.Add(new SfcUnit(parent, SfcType.VLine) { X = X - 1, Y = i });
                            else
                                cmdu.Add(new SfcUnit(parent, (SfcType)u0.Type) { X = X - 1, Y = i, ForceLink = u0.ForceLink & ~Enum_ISfcDirect.Right });
                        }
                        if (u1 != null && u1.Type?.IsHLine == true && u1.IsLinkTo(Enum_ISfcDirect.Left))
                        {
                            cmdu.Remove((SfcUnit)u1);
                            if (!u1.IsLinkTo(Enum_ISfcDirect.Right))
                                cmdu.Add(new SfcUnit(parent, SfcType.VLine) { X = X - Count, Y = i });
                            else
                                cmdu.Add(new SfcUnit(parent, (SfcType)u1.Type) { X = X - Count, Y = i, ForceLink = u1.ForceLink & ~Enum_ISfcDirect.Left });
                        }
                    }
                }
                group.Cmds.Add(cmdu);
                group.Cmds.Add(cmdc);
                return group.Redo();
            }
            return base.Redo();
        }
    }
}
