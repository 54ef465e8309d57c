/*
 * Swaps the extension object of a ladder unit: Redo installs the new one and Undo the old one.
 * Neither does any reload, error reset or repair, and each returns this command.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class LadCmdEx : LadCmd
    {
        private LadUnit unit;
        private ILadEx oldex;
        private ILadEx newex;
        public LadCmdEx(LadUnit _unit, ILadEx _oldex, ILadEx _newex) : base(_unit.Parent.Parent)
        {
            unit = _unit;
            oldex = _oldex;
            newex = _newex;
        }
        public override ILadCmd Redo()
        {
            unit.Ex = newex;
            return this;
        }

        public override ILadCmd Undo()
        {
            unit.Ex = oldex;
            return this;
        }
    }
}
