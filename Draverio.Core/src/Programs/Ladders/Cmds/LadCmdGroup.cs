/*
 * Runs a list of commands as one undoable step. Each child's Undo or Redo returns the command that
 * stands for it afterwards, and the group replaces the child with that result, dropping nulls. A
 * child that builds its own sub-commands is therefore stored as what it built. A group left with
 * no commands returns null, as does a disposed one.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class LadCmdGroup : LadCmd, ILadCmdGroup, IQList<ILadCmd>
    {
        private List<ILadCmd> cmds;
        public LadCmdGroup(Lad _parent) : base(_parent)
        {
            cmds = new List<ILadCmd>();
        }
        public override void Dispose()
        {
            base.Dispose();
            if (cmds != null)
            {
                cmds.Clear();
                cmds = null;
            }
        }
        public IList<ILadCmd> Cmds { get { return cmds; } }
        public int Count { get { return cmds?.Count() ?? 0; } }
        public ILadCmd this[int id]
        {
            get
            {
                // Out-of-range indexes and a disposed list give null instead of throwing.
                if (cmds == null || id < 0 || id >= cmds.Count()) return null;
                return cmds[id];
            }
        }
        public override bool IsNetChanged { get { return cmds?.FirstOrDefault(_cmd => _cmd.IsNetChanged) != null; } }
        public override ILadCmd Undo()
        {
            base.Undo();
            if (cmds == null) return null;
            // Undo runs the children last to first, then reverses the rebuilt list back to the
            // original order. For example, [A,B,C] runs C, B, A and stores [A',B',C'].
            var newcmds = cmds.ToList();
            newcmds.Reverse();
            cmds.Clear();
            foreach (var cmd in newcmds)
            {
                var ncmd = cmd.Undo();
                if (ncmd != null) cmds.Add(ncmd);
            }
            cmds.Reverse();
            if (cmds.Count() == 0) return null;
            return this;
        }
        public override ILadCmd Redo()
        {
            base.Redo();
            if (cmds == null) return null;
            var newcmds = cmds.ToList();
            cmds.Clear();
            foreach (var cmd in newcmds)
            {
                var ncmd = cmd.Redo();
                if (ncmd != null) cmds.Add(ncmd);
            }
            if (cmds.Count() == 0) return null;
            return this;
        }
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            // Only children that are LadCmd contribute to the combined report.
            foreach (var cmd in cmds) if (cmd is LadCmd) LadCmd.__GatherReport(cmd as LadCmd, rep);
        }
    }
}
