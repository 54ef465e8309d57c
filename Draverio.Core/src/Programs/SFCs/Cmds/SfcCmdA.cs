/*
 * Changes the two arguments of one SfcUnit. Redo writes the new pair and Undo restores the pair
 * read in the constructor, so the restored values are the ones current when the command is built,
 * not when it is first redone.
 */
using Draverio.Common.Programs.SFCs;

namespace Draverio.Core.Programs.SFCs.Cmds
{
    public class SfcCmdA : SfcCmd
    {
        private SfcUnit unit;
        private int oldarg0, oldarg1;
        private int newarg0, newarg1;

        public SfcCmdA(SfcUnit _unit, int _arg0, int _arg1) : base(_unit.Parent) { unit = _unit;
            oldarg0 = unit.Arg0; oldarg1 = unit.Arg1;
            newarg0 = _arg0; newarg1 = _arg1;
        }

        public override ISfcCmd Undo() {
            unit.Arg0 = oldarg0; unit.Arg1 = oldarg1;
            return base.Undo();
        }

        public override ISfcCmd Redo()
        {
            unit.Arg0 = newarg0; unit.Arg1 = newarg1;
            return base.Redo();
        }
    }
}
