/*
 * Resizer for MWindow. After the base class handles a mouse event, it sets the window's Container
 * to null whenever the handled object is an MWindow.
 */
using Draverio.Common.UI.Resizes;
using System.Windows.Input;

namespace Draverio.Common.UI.Windows
{
    public class MWindowResizer : MResizer
    {
        public MWindowResizer(MWindow _core)
            : base(_core)
        {

        }

        protected override void IvMouse(MouseEventArgs e)
        {
            // Base handling runs first, so Container is cleared only after it completes.
            base.IvMouse(e);
            if(this.obj is MWindow)
            {
                ((MWindow)this.obj).Container = null;
            }
        }
    }
}
