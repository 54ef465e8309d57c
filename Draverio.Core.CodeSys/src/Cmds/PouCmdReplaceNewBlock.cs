/*
 * An undoable command that swaps a unit for a copy with its identity cleared. The constructor
 * copies the unit and sets the copy's block name and name to "???". It also nulls the called POU
 * and the operator and turns EN off. The command's owner is the Pou that holds the unit's network.
 * Redo and Undo exchange the two units with ReplaceAnywhere, and the After hooks put the caret on
 * whichever unit is now in place; after the first execution it lands on the name position.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.LDs;

namespace Draverio.Core.CodeSys.Cmds
{
    public class PouCmdReplaceNewBlock : PouCmd
    {
        public PouCmdReplaceNewBlock(PouUnit _unit) :
            base(_unit.Network.Parent)
        {
            oldunit = _unit;
            // Only the fields set below change on the copy. oldunit keeps the instance that was
            // passed in, and Undo puts that instance back.
            newunit = (PouUnit)_unit.DeepClone();
            ((PouUnit)newunit).BlockName = "???";
            ((PouUnit)newunit).Name = "???";
            ((PouUnit)newunit).CallPou = null;
            ((PouUnit)newunit).Operator = null;
            ((PouUnit)newunit).IsWithEN = false;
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
