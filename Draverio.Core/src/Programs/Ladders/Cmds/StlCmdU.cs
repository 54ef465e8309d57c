/*
 * Undoable edit of a statement-list network, whose units form a list indexed by ID. Redo checks
 * that each unit to remove still sits at its ID, rebuilds the list without those units, merges the
 * added units in at their stored IDs, then renumbers everything; Undo does the same with the lists
 * swapped. Both lists must be in ascending ID order for the merge to work. If the check fails,
 * both lists are emptied and the command changes nothing from then on. Ladder units linked to
 * moved statements get their value info unregistered or registered to match.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Core.Programs.Ladders.LadUnits;
using Draverio.Core.Programs.STLs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class StlCmdU : LadCmd
    {
        private Core.Programs.STLs.StlNet stlnet;

        private List<Core.Programs.STLs.StlUnit> stladds;

        private List<Core.Programs.STLs.StlUnit> stlremoves;

        public StlCmdU(Core.Programs.STLs.StlNet _stlnet) : base(_stlnet?.Parent?.Lad)
        {
            this.stlnet = _stlnet;
            this.stladds = new List<Core.Programs.STLs.StlUnit>();
            this.stlremoves = new List<Core.Programs.STLs.StlUnit>();
        }

        public override void Dispose()
        {
            base.Dispose();
            this.stladds?.Clear();
            this.stlremoves?.Clear();
            this.stlnet = null;
            this.stladds = null;
            this.stlremoves = null;
        }

        public Core.Programs.STLs.StlNet StlNet => this.stlnet;

        public IList<Core.Programs.STLs.StlUnit> StlAdds => this.stladds;

        public IList<Core.Programs.STLs.StlUnit> StlRemoves => this.stlremoves;

        public override ILadCmd Undo()
        {
            base.Undo();

            // Staleness check: each added unit must still be at its ID. A single mismatch empties
            // both lists, so this and later calls leave the network's order as it is.
            for (int i = 0; i < this.stladds.Count(); i++)
            {
                var cur = this.stladds[i];
                if (this.stlnet[cur.ID] != cur)
                {
                    this.stlremoves.Clear();
                    this.stladds.Clear();
                    return this;
                }
            }
            List<Core.Programs.STLs.StlUnit> tmp = new List<Core.Programs.STLs.StlUnit>();
            // Copies every unit whose index is not the next added ID. _i advances only on a match,
            // so the adds must be sorted. For example, Count 5 with adds at IDs 1 and 3 keeps
            // units 0, 2 and 4.
            for (int i = 0, _i = 0; i < this.stlnet.Count; i++)
            {
                if (_i < this.stladds.Count() && this.stladds[_i].ID == i)
                {
                    _i++;
                    continue;
                }
                tmp.Add((Core.Programs.STLs.StlUnit)this.stlnet[i]);
            }
            this.stlnet.Clear();
            // Merge: before each append, a pending removed unit whose ID equals the current length
            // goes first; otherwise the next kept unit does. For example, kept [a,b,c] with
            // removed IDs 0 and 2 gives r0, a, r2, b, c.
            for (int i = 0, _i = 0; i < tmp.Count || _i < this.stlremoves.Count();)
            {
                if (_i < this.stlremoves.Count() && this.stlremoves[_i].ID == this.stlnet.Count)
                {
                    this.stlnet.Add(this.stlremoves[_i++]);
                    continue;
                }
                // Once the kept units run out, the loop stops unless the next restored ID equals
                // the length.
                if (i >= tmp.Count) break;
                this.stlnet.Add(tmp[i++]);
            }
            // Renumbering makes every ID equal its position and points Parent here, which the next
            // staleness check relies on.
            for (int i = 0; i < this.stlnet.Count; i++)
            {
                this.stlnet[i].Parent = this.stlnet;
                this.stlnet[i].ID = i;
            }
            // Units leaving the network lose their Parent and the value info of their ladder unit.
            foreach (Core.Programs.STLs.StlUnit u in this.stladds) u.Parent = null;
            foreach (Core.Programs.STLs.StlUnit u in this.stladds) if (u.LadUnit != null) LadUnit.ValInfoUnregist(u.LadUnit);
            foreach (Core.Programs.STLs.StlUnit u in this.stlremoves)
            {
                if (u.LadUnit != null)
                {
                    LadUnit.ValInfoRegist(u.LadUnit);
                    LadUnit.UpdateEx(u.LadUnit);
                    LadUnit.ClearUsedIds(u.LadUnit);
                }
            }

            return this;
        }

        public override ILadCmd Redo()
        {
            base.Redo();
            for (int i = 0; i < this.stlremoves.Count(); i++)
            {
                var cur = this.stlremoves[i];
                if (this.stlnet[cur.ID] != cur)
                {
                    this.stlremoves.Clear();
                    this.stladds.Clear();
                    return this;
                }
            }
            // Same filter as in Undo, using the removals: with Count 4 and removals at IDs 0 and
            // 2, units 1 and 3 are kept.
            List<Core.Programs.STLs.StlUnit> tmp = new List<Core.Programs.STLs.StlUnit>();
            for (int i = 0, _i = 0; i < this.stlnet.Count; i++)
            {
                if (_i < this.stlremoves.Count() && this.stlremoves[_i].ID == i)
                {
                    _i++;
                    continue;
                }
                tmp.Add((Core.Programs.STLs.StlUnit)this.stlnet[i]);
            }
            this.stlnet.Clear();
            // Same merge as in Undo, placing each added unit where its ID equals the current
            // length.
            for (int i = 0, _i = 0; i < tmp.Count() || _i < this.stladds.Count();)
            {
                if (_i < this.stladds.Count() && this.stladds[_i].ID == this.stlnet.Count)
                {
                    this.stlnet.Add(this.stladds[_i++]);
                    continue;
                }
                if (i >= tmp.Count()) break;
                this.stlnet.Add(tmp[i++]);
            }
            for (int i = 0; i < this.stlnet.Count; i++)
            {
                this.stlnet[i].Parent = this.stlnet;
                this.stlnet[i].ID = i;
            }
            foreach (Core.Programs.STLs.StlUnit u in this.stlremoves) u.Parent = null;
            foreach (Core.Programs.STLs.StlUnit u in this.stlremoves) if (u.LadUnit != null) LadUnit.ValInfoUnregist(u.LadUnit);
            foreach (Core.Programs.STLs.StlUnit u in this.stladds)
            {
                if (u.LadUnit != null)
                {
                    LadUnit.ValInfoRegist(u.LadUnit);
                    LadUnit.UpdateEx(u.LadUnit);
                    LadUnit.ClearUsedIds(u.LadUnit);
                }
            }

            return this;
        }
        /// <summary>
        /// Besides the statement-list flag and network, PulseUsedId is raised when the number of
        /// linked ladder units with IsPlsId differs between added and removed. For example, adding
        /// one such unit while removing none gives 1 versus 0. A balanced swap of one for one
        /// leaves the flag unset.
        /// </summary>
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Stl;
            rep.Add(this.stlnet.LadNet);
            int plsadd = this.stladds.Count(u => {
                if (u == null) return false;
                return u.LadUnit?.IsPlsId == true;
            });
            int plsremove= this.stlremoves.Count(u => {
                if (u == null) return false;
                return u.LadUnit?.IsPlsId == true;
            });
            if (plsadd != plsremove)
            {
                rep.E |= Enum_ILadCmdReport.PulseUsedId;
            }
            // The same count comparison for IsModbusId raises the same PulseUsedId flag.
            int modbusadd = this.stladds.Count(u => {
                if (u == null) return false;
                return u.LadUnit?.IsModbusId == true;
            });
            int modbusremove = this.stlremoves.Count(u => {
                if (u == null) return false;
                return u.LadUnit?.IsModbusId == true;
            });
            if (modbusadd != modbusremove)
            {
                rep.E |= Enum_ILadCmdReport.PulseUsedId;
            }
        }
    }
}
