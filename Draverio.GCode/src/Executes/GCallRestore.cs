using Draverio.Common.MotionControls.GCode;
using System.Collections.Generic;

namespace Draverio.GCode.Executes
{
    /// <summary>
    /// The caller's next entry, wrapped so that when the call has returned the argument variables
    /// #1, #2 ... get back the values they had before it (a null removes the variable).
    /// </summary>
    public class GCallRestore : GStackItem
    {
        private GStackItem item;
        private List<double?> oldvalues;

        public GCallRestore(GStackItem _item, List<double?> _oldvalues)
        {
            this.item = _item;
            this.oldvalues = _oldvalues;
        }

        public override void Next(GExecutor exe, ref IGObject obj)
        {
            for (int i = 0; i < this.oldvalues.Count; i++)
            {
                exe.SetValueAndRecord($"{i + 1}", this.oldvalues[i]);
            }
            this.item.Next(exe, ref obj);
        }

        public override void After(GExecutor exe, List<GStackItem> stack)
        {
            this.item.After(exe, stack);
        }

        public override bool CanBreak()
        {
            return this.item.CanBreak();
        }

        public override GStackItem Continue(GExecutor exe)
        {
            return new GCallRestore(this.item.Continue(exe), this.oldvalues);
        }

        public override GStackItem Restart()
        {
            return this.item.Restart();
        }
    }
}
