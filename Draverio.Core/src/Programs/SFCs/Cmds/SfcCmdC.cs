/*
 * Inserts or deletes whole columns of the parent Sfc by the sign of count: positive adds count
 * columns at x, negative removes -count columns, and zero changes nothing.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.SFCs.Analyses;
using Draverio.Core.Programs.Ladders;

namespace Draverio.Core.Programs.SFCs.Cmds
{
    public class SfcCmdC : SfcCmd
    {
        private int x, count;

        public SfcCmdC(Sfc _sfc, int _x, int _count) : base(_sfc) {
            x = _x; count = _count;
        }

        public int X { get { return x; } set { x = value; } }
        public int Count { get { return count; } set { count = value; } }

        public override ISfcCmd Redo()
        {
            if (count > 0)
                parent.AddC(x, count);
            else if (count < 0)
                parent.RemoveC(x, -count);
            return base.Redo();
        }

        /// <summary>
        /// Applies the opposite column operation with the same x and size, so Redo followed by Undo
        /// leaves the column count as it was.
        /// </summary>
        public override ISfcCmd Undo()
        {
            if (count > 0)
                parent.RemoveC(x, count);
            else if (count < 0)
                parent.AddC(x, -count);
            return base.Undo();
        }
    }
}
