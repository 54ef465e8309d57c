/*
 * Adds and removes grid units while keeping the ladder's net list in step with them. Each unit
 * owns NetCount consecutive nets in Lad, starting at NetStart. Add and Remove queue units together
 * with their nets, and Execute applies the queues to the grid and rebuilds Lad.Nets. Redo and Undo
 * call Execute with the add and remove lists swapped. Because Execute refills the list of removed
 * nets, each run passes the nets it dropped to the next run in the opposite direction.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;

namespace Draverio.Core.Programs.SFCs.Cmds
{
    public class SfcCmdU : SfcCmd
    {
        private List<SfcUnit> adds, removes;
        private List<ILadNet> addnets, removenets;

        public SfcCmdU(Sfc _sfc) : base(_sfc)
        {
            adds = new List<SfcUnit>(); removes = new List<SfcUnit>();
            addnets = new List<ILadNet>(); removenets = new List<ILadNet>();
        }

        public override void Dispose()
        {
            base.Dispose();
            adds?.Clear(); removes?.Clear(); addnets?.Clear(); removenets?.Clear();
            adds = null; removes = null; addnets = null; removenets = null;
        }

        public Lad Lad { get { return parent?.Lad; } }

        public void Clear() { adds.Clear(); removes.Clear(); addnets.Clear(); removenets.Clear(); }
        public void Add(SfcUnit unit)
        {
            // Lines, Start units and End units own no net; every other type gets one new LadNet.
            if (unit.Type.IsLine || unit.Type.E == Enum_SfcType.End || unit.Type.E == Enum_SfcType.Start)
            {
                unit.NetCount = 0;
                Add(unit, new ILadNet[0]);
            }
            else
            {
                unit.NetCount = 1;
                Add(unit, new ILadNet[] { new LadNet(Lad) });
            }
        }
        public void Add(SfcUnit unit, IEnumerable<ILadNet> nets) { adds.Add(unit); addnets.AddRange(nets); }
        public void Remove(SfcUnit unit)
        {
            removes.Add(unit);
            // Queues the nets currently in the unit's range, read from Lad before anything
            // changes.
            for (int i = unit.NetStart; i < unit.NetStart + unit.NetCount; i++)
            {
                ILadNet net = Lad[i];
                removenets.Add(net);
            }
        }
        public void RemoveSort()
        {
            removes.Sort((u0, u1) => u0.NetStart.CompareTo(u1.NetStart));
            removenets.Clear();
            foreach (SfcUnit u in removes)
                for (int i = u.NetStart; i < u.NetStart + u.NetCount; i++)
                    removenets.Add(Lad[i]);
        }
        public IEnumerable<SfcUnit> GetAdds() { return adds; }
        public IEnumerable<SfcUnit> GetRemoves() { return removes; }

        public override ISfcCmd Redo()
        {
            Execute(adds, addnets, removes, removenets);
            return base.Redo();
        }

        public override ISfcCmd Undo()
        {
            Execute(removes, removenets, adds, addnets);
            return base.Undo();
        }

        public virtual void Load(SfcCmdU that)
        {
            adds = that.adds.ToList(); addnets = that.addnets.ToList();
            removes = that.removes.ToList(); removenets = that.removenets.ToList();
        }

        protected void Execute(List<SfcUnit> adds, List<ILadNet> addnets, List<SfcUnit> removes, List<ILadNet> removenets)
        {
            parent.Remove(removes);
            parent.Add(adds);
            // The walk below only moves pu forward, so removed non-line units must be sorted by
            // NetStart. RemoveSort does that, and units added by an earlier run already have
            // increasing NetStart values.
            List<SfcUnit> removeargs = removes.Where(u => !(u.Type.IsLine)).ToList();
            List<LadNet> newnets = new List<LadNet>();
            int pl = 0, pu = 0;
            removenets.Clear();
            // Nets inside a removed unit's range are detached, and the others are renumbered in
            // order. With five nets and a removed unit at NetStart 1 with NetCount 2, nets 0, 3
            // and 4 become 0, 1 and 2.
            for (; pl < Lad.Count; pl++)
            {
                LadNet net = Lad.Nets[pl];
                SfcUnit u = pu < removeargs.Count() ? removeargs[pu] : null;
                while (u != null && pl >= u.NetStart + u.NetCount) u = ++pu < removeargs.Count() ? removeargs[pu] : null;
                if (u != null && pl >= u.NetStart && pl < u.NetStart + u.NetCount)
                {
                    removenets.Add(net);
                    net.Parent = null;
                }
                else
                {
                    net.ID = newnets.Count();
                    newnets.Add(net);
                }
            }
            pl = newnets.Count();
            // Added units get consecutive ranges after the kept nets, in list order, and their
            // nets are appended in the same order, so each unit's range points at its own nets.
            foreach (SfcUnit unit in adds)
            {
                unit.NetStart = pl;
                pl += unit.NetCount;
            }
            for (pl = 0; pl < addnets.Count(); pl++)
            {
                LadNet net = (LadNet)addnets[pl];
                net.Parent = Lad;
                net.ID = newnets.Count();
                newnets.Add(net);
            }
            Lad.Nets.Clear();
            foreach (LadNet net in newnets) Lad.Nets.Add(net);
        }
    }
}
