/*
 * Event data for a window move. It holds the previous and new positions as given to the
 * constructor, read-only.
 */
using System.Windows;

namespace Draverio.Common.UI.Windows
{
    public class MWindowLocationEventArgs
    {
        private Point oldpoint;
        private Point newpoint;
        public MWindowLocationEventArgs(Point _oldpoint,Point _newpoint)
        {
            this.oldpoint = _oldpoint;
            this.newpoint = _newpoint;
        }

        public Point OldPoint
        {
            get
            {
                return this.oldpoint;
            }
        }

        public Point NewPoint
        {
            get
            {
                return this.newpoint;
            }
        }
    }
}
