/*
 * Bundles commands into one undoable step: Redo runs the children first to last and Undo runs them
 * last to first. Each slot is overwritten with the command its child returns, so a child that
 * expands into another command on its first Redo is replayed as that command afterward.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Draverio.Common.Programs.SFCs;

namespace Draverio.Core.Programs.SFCs.Cmds
{
    public class SfcCmdGroup : SfcCmd, ISfcCmdGroup
    {
        private List<ISfcCmd> cmds;
        public SfcCmdGroup(Sfc _parent) : base(_parent) { cmds = new List<ISfcCmd>(); }

        public override void Dispose() { base.Dispose(); cmds?.Clear(); cmds = null; }

        public IList<ISfcCmd> Cmds { get { return cmds; } }
        /// <summary>
        /// Count and the indexer return 0 and null after Dispose instead of throwing.
        /// </summary>
        public int Count { get { return cmds?.Count() ?? 0; } }
        public ISfcCmd this[int id] { get { return cmds == null || id < 0 || id >= cmds.Count() ? null : cmds[id]; } }
        
        public override ISfcCmd Undo()
        {
            base.Undo();
            if (cmds == null) return this;
            for (int i = cmds.Count() - 1; i >= 0; i--)
                cmds[i] = cmds[i].Undo();
            return this;
        }

        public override ISfcCmd Redo()
        {
            base.Redo();
            if (cmds == null) return this;
            for (int i = 0; i < cmds.Count(); i++)
                cmds[i] = cmds[i].Redo();
            return this;
        }
    }
}
