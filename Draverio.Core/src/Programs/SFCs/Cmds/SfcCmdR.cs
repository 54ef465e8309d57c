/*
 * Inserts or deletes whole rows of the parent Sfc by the sign of count: positive adds count rows
 * at y, negative removes -count rows, and zero does nothing.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.SFCs.Analyses;
using Draverio.Core.Programs.Ladders;

namespace Draverio.Core.Programs.SFCs.Cmds
{
    public class SfcCmdR : SfcCmd
    {
        private int y, count;

        public SfcCmdR(Sfc _sfc, int _y, int _count) : base(_sfc) {
            y = _y; count = _count;
        }

        public int Y { get { return y; } set { y = value; } }
        public int Count { get { return count; } set { count = value; } }

        public override ISfcCmd Redo()
        {
            if (count > 0)
                parent.AddR(y, count);
            else if (count < 0)
                parent.RemoveR(y, -count);
            return base.Redo();
        }

        /// <summary>
        /// Applies the opposite row operation with the same y and size, then returns this command.
        /// </summary>
        public override ISfcCmd Undo()
        {
            if (count > 0)
                parent.RemoveR(y, count);
            else if (count < 0)
                parent.AddR(y, -count);
            return base.Undo();
        }
    }
}
