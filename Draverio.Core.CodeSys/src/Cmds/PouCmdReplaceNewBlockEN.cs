/*
 * An undoable command that swaps a unit for a copy with its identity cleared and EN turned on. The
 * constructor copies the unit, sets the copy's block name and name to "???", and nulls its called
 * POU and operator. The command's owner is the Pou that holds the unit's network. Redo and Undo
 * exchange the units through ReplaceAnywhere, and the After hooks move the caret to the unit now
 * in place, onto the name position after first execution.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.LDs;

namespace Draverio.Core.CodeSys.Cmds
{
    public class PouCmdReplaceNewBlockEN : PouCmd
    {
        public PouCmdReplaceNewBlockEN(PouUnit _unit) :
            base(_unit.Network.Parent)
        {
            oldunit = _unit;
            // Only the fields set below change on the copy. oldunit keeps the passed-in instance
            // for Undo to restore.
            newunit = (PouUnit)_unit.DeepClone();
            ((PouUnit)newunit).BlockName = "???";
            ((PouUnit)newunit).Name = "???";
            ((PouUnit)newunit).CallPou = null;
            ((PouUnit)newunit).Operator = null;
            ((PouUnit)newunit).IsWithEN = true;
        }

        private PouObj oldunit;
        public PouObj OldUnit { get { return oldunit; } }

        private PouObj newunit;
        public PouObj NewUnit { get { return newunit; } }

        public override IPouCmd Undo()
        {
            ReplaceAnywhere(newunit, oldunit);
            return this;
        }

        public override IPouCmd Redo()
        {
            ReplaceAnywhere(oldunit, newunit);
            return this;
        }

        public override void AfterExecuted()
        {
            base.AfterExecuted();
            parent.MoveCaret(newunit, Enum_PouCaret.OnNameArgNum);
        }

        public override void AfterRedo()
        {
            base.AfterRedo();
            parent.MoveCaret(newunit);
        }

        public override void AfterUndo()
        {
            base.AfterUndo();
            parent.MoveCaret(oldunit);
        }
    }
}
