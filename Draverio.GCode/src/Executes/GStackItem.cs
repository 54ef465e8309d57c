using Draverio.Common.MotionControls.GCode;
using System.Collections.Generic;

namespace Draverio.GCode.Executes
{
    /// <summary>
    /// An entry of GExecutor's work stack. When popped, Next gives the statement to run and After
    /// pushes what follows it.
    /// </summary>
    public abstract class GStackItem
    {
        public abstract void Next(GExecutor exe, ref IGObject obj);
        public abstract void After(GExecutor exe, List<GStackItem> stack);

        /// <summary>
        /// True for a loop, or a called subroutine, that break, continue and return act on.
        /// </summary>
        public virtual bool CanBreak()
        {
            return false;
        }

        /// <summary>
        /// The entry that ends the current pass, so that the loop goes on with its next one.
        /// </summary>
        public virtual GStackItem Continue(GExecutor exe)
        {
            return this;
        }

        /// <summary>
        /// The entry that begins the body again.
        /// </summary>
        public virtual GStackItem Restart()
        {
            return this;
        }
    }
}
