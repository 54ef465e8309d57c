/*
 * Adds no behaviour of its own to LadCmd; GXW3LadCmdCopySelection returns its Redo result both
 * when nothing is found to copy and after a copy.
 */
using Draverio.Common;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;

namespace Draverio.View.GXWorks3.Cmds
{
    public class GXW3LadCmdEmpty : LadCmd
    {
        protected GXW3LadCore gxw_parent;
        public GXW3LadCmdEmpty(GXW3LadCore _gxw_parent)
            : base(_gxw_parent.Lad as Lad)
        {
            this.gxw_parent = _gxw_parent;
        }

        public GXW3LadCore GXW_Parent { get { return this.gxw_parent; } }
    }
}
