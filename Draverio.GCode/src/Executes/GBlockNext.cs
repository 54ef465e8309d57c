using Draverio.Common.MotionControls.GCode;
using System.Collections.Generic;

namespace Draverio.GCode.Executes
{
    /// <summary>
    /// Runs the items of a block one by one from Index. An if branch stops at the next else or
    /// elseif; a while or do loop passes its tail and then tests its condition, the while head's
    /// or the do tail's, to begin again from the first item of the body.
    /// </summary>
    public class GBlockNext : GStackItem
    {
        private IGBlock block;
        private int index;

        public GBlockNext(IGBlock _block, int _index)
        {
            this.block = _block;
            this.index = _index;
        }

        public IGBlock Block { get { return this.block; } }

        public override void Next(GExecutor exe, ref IGObject obj)
        {
            obj = this.block[this.index];
        }

        public override void After(GExecutor exe, List<GStackItem> stack)
        {
            Enum_GO? head = this.block.Head?.E;
            int next = this.index + 1;
            if (next < this.block.Count)
            {
                if (!(head == Enum_GO.If && this.block.SpIndics.Contains(next))) stack.Add(this.Step(next));
                return;
            }
            if (head == Enum_GO.While && exe.GetValue<bool>(this.block.Head.Operand)
                || head == Enum_GO.Do && exe.GetValue<bool>(this.block.Tail.Operand))
            {
                stack.Add(this.Step(1));
            }
        }

        protected virtual GStackItem Step(int next)
        {
            return new GBlockNext(this.block, next);
        }

        public override bool CanBreak()
        {
            Enum_GO? head = this.block.Head?.E;
            return head == Enum_GO.While || head == Enum_GO.Do;
        }

        public override GStackItem Continue(GExecutor exe)
        {
            return this.Step(this.block.Count - 1);
        }

        public override GStackItem Restart()
        {
            return this.Step(1);
        }
    }
}
