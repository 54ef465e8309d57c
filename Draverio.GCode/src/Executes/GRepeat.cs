using Draverio.Common.MotionControls.GCode;
using System.Collections.Generic;

namespace Draverio.GCode.Executes
{
    /// <summary>
    /// Runs the body of a repeat block TickMax times; Tick counts the passes done, from 0.
    /// </summary>
    public class GRepeat : GStackItem
    {
        private GStackItem baseitem;
        private int tick;
        private int tickmax;

        public GRepeat(GStackItem _baseitem, int _tick, int _tickmax)
        {
            this.baseitem = _baseitem;
            this.tick = _tick;
            this.tickmax = _tickmax;
        }

        public GStackItem BaseItem { get { return this.baseitem; } }
        public int Tick { get { return this.tick; } }
        public int TickMax { get { return this.tickmax; } }

        public override void Next(GExecutor exe, ref IGObject obj)
        {
            this.baseitem.Next(exe, ref obj);
        }

        /// <summary>
        /// What the body pushes stays in this pass; at the end of the body the next pass begins
        /// while passes remain.
        /// </summary>
        public override void After(GExecutor exe, List<GStackItem> stack)
        {
            List<GStackItem> pushed = new List<GStackItem>();
            this.baseitem.After(exe, pushed);
            foreach (GStackItem item in pushed) stack.Add(new GRepeat(item, this.tick, this.tickmax));
            if (pushed.Count == 0 && this.tick + 1 < this.tickmax)
            {
                stack.Add(new GRepeat(this.baseitem.Restart(), this.tick + 1, this.tickmax));
            }
        }

        public override bool CanBreak()
        {
            return true;
        }

        public override GStackItem Continue(GExecutor exe)
        {
            return new GRepeat(this.baseitem.Continue(exe), this.tick, this.tickmax);
        }

        public override GStackItem Restart()
        {
            return new GRepeat(this.baseitem.Restart(), this.tick, this.tickmax);
        }
    }
}
