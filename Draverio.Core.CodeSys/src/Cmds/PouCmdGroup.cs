/*
 * Runs a list of child commands as one undoable step. Redo walks the children from first to last
 * and Undo from last to first, so each child sees the state its neighbours left. A child's Redo or
 * Undo may hand back a different command, and the returned command is stored back in that child's
 * slot. The After hooks and Dispose are forwarded to every child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;

namespace Draverio.Core.CodeSys.Cmds
{
    /// <summary>命令组合</summary>
    public class PouCmdGroup : PouCmd
    {
        private List<PouCmd> items = null;  // 子命令
        public PouCmdGroup(Pou _pou) : base(_pou)
        {
            items = new List<PouCmd>();
        }
        public override void Dispose()
        {
            foreach (var cmd in items) cmd.Dispose();
            base.Dispose();
        }
        /// <summary>子命令</summary>
        public IList<PouCmd> Items { get { return items; } }
        public override Common.Programs.CodeSys.IPouCmd Undo()
        {
            for (int i = items.Count() - 1; i >= 0; i--)
            {
                items[i] = (PouCmd)items[i].Undo();
            }
            return base.Undo();
        }
        public override Common.Programs.CodeSys.IPouCmd Redo()
        {
            for (int i = 0; i < items.Count(); i++)
            {
                items[i] = (PouCmd)items[i].Redo();
            }
            return base.Redo();
        }
        public override void AfterExecuted()
        {
            foreach (var cmd in items) cmd.AfterExecuted();
        }
        public override void AfterRedo()
        {
            foreach (var cmd in items) cmd.AfterRedo();
        }
        public override void AfterUndo()
        {
            foreach (var cmd in items) cmd.AfterUndo();
        }
    }
}
