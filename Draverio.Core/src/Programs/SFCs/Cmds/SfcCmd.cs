/*
 * Base for undoable edits of an Sfc: Redo applies and Undo reverts, and each returns the command
 * to keep for the next call, which here is itself.
 */
using Draverio.Common.Programs.SFCs;

namespace Draverio.Core.Programs.SFCs.Cmds
{
    public abstract class SfcCmd : ISfcCmd
    {
        protected Sfc parent;
        public SfcCmd(Sfc _parent) { parent = _parent; }

        public virtual void Dispose() { parent = null; }

        public Sfc Parent { get { return parent; } }
        ISfc ISfcCmd.Parent { get { return Parent; } }

        public virtual ISfcCmd Undo() { return this; }
        public virtual ISfcCmd Redo() { return this; }
    }
}
