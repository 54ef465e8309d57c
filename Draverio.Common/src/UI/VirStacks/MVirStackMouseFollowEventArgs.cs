/*
 * Event data holding the integer X and Y coordinates given to the constructor, exposed read-only.
 */
using System;

namespace Draverio.Common.UI.VirStacks
{
    public class MVirStackMouseFollowEventArgs : EventArgs
    {
        private int x;
        private int y;
        public MVirStackMouseFollowEventArgs(int _x, int _y)
        {
            this.x = _x;
            this.y = _y;
        }

        public int X
        {
            get { return this.x; }
        }

        public int Y
        {
            get { return this.y; }
        }
    }
}
