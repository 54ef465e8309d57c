/*
 * Holds the address words of one line and runs them in order. Execute empties the motion
 * parameters and then runs each word, so a later word with the same letter overwrites an earlier
 * one. The position overrides pass any pending shift down to the words before searching them, and
 * they hand the work to the first word that contains the offset.
 */
using Draverio.Common.MotionControls.GCode;
using Draverio.GCode.Executes;
using System;
using System.Collections.Generic;

namespace Draverio.GCode.Primaries
{
    /// <summary>
    /// The words of one line, run together as one block of the program.
    /// </summary>
    public class GActionGroup : GObject, IGActionGroup
    {
        private List<IGAction> items = new List<IGAction>();
        public IList<IGAction> Items { get { return this.items; } }
        public int Count { get { return this.items.Count; } }
        public IGAction this[int id]
        {
            get
            {
                // An index out of range gives null instead of throwing.
                if (id < 0 || id >= this.Count) return null;
                return this.items[id];
            }
        }

        public override string ToString()
        {
            return string.Join(" ", this.items);
        }

        /// <summary>
        /// The motion parameters are emptied first, so they hold only this line's words.
        /// </summary>
        public void Execute(IGExecutor exe)
        {
            // Only a GMotionParams is cleared; any other motion parameter object keeps what
            // earlier lines left in it.
            if (exe.MotionParams is GMotionParams) ((GMotionParams)exe.MotionParams).Clear();
            foreach (IGAction act in this.items) act.Execute(exe);
        }

        /// <summary>
        /// Each word receives the group's recorded shift; clearing the shift afterwards keeps it
        /// from being passed on a second time.
        /// </summary>
        public override void DownMove()
        {
            base.DownMove();
            if (this.DownMoveLine == 0 && this.DownMoveTextOffset == 0) return;
            foreach (IGAction item in this.items)
            {
                if (item is GObject) ((GObject)item)._DownMove(this.DownMoveLine, this.DownMoveTextOffset);
            }
            this.DownMoveLine = 0;
            this.DownMoveTextOffset = 0;
        }
        public override IGObject GetObject(int start)
        {
            this.DownMove();
            foreach (IGAction item in this.items)
            {
                if (item.Contains(start)) return item.GetObject(start);
            }
            return base.GetObject(start);
        }
        /// <summary>
        /// When the containing word yields nothing of that type, the group itself is tried.
        /// </summary>
        public override IGObject GetObject(int start, Type type)
        {
            this.DownMove();
            foreach (IGAction item in this.items)
            {
                if (item.Contains(start)) return item.GetObject(start, type) ?? base.GetObject(start, type);
            }
            return base.GetObject(start, type);
        }
        /// <summary>
        /// The group's own results come first, then those of each word that overlaps the range.
        /// </summary>
        public override void GetRelateds(IList<IGObject> list, IGObject obj, int start, int count)
        {
            this.DownMove();
            base.GetRelateds(list, obj, start, count);
            foreach (IGAction item in this.items)
            {
                if (item.Intersect(start, count)) item.GetRelateds(list, obj, start, count);
            }
        }
        public override void GetErrors(IList<IGObject> list, int start, int count)
        {
            this.DownMove();
            base.GetErrors(list, start, count);
            foreach (IGAction item in this.items)
            {
                if (item.Intersect(start, count)) item.GetErrors(list, start, count);
            }
        }
    }
}
