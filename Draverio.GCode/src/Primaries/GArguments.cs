/*
 * Holds the bracketed argument expressions of a call and keeps their positions in step with edits.
 * Like the word group, it passes any pending shift down to its items before a lookup, and it
 * searches only the items that contain the offset or overlap the range.
 */
using Draverio.Common.MotionControls.GCode;
using System;
using System.Collections.Generic;

namespace Draverio.GCode.Primaries
{
    /// <summary>
    /// The argument list of a call: one expression per bracket, in text order.
    /// </summary>
    public class GArguments : GObject, IGArguments
    {
        private List<IGObject> items = new List<IGObject>();
        public IList<IGObject> Items { get { return this.items; } }
        public int Count { get { return this.items.Count; } }
        public IGObject this[int id]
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
            // Shows only the count, for example GArguments[2] for two brackets.
            return string.Format("GArguments[{0}]", this.Count);
        }
        /// <summary>
        /// Each argument receives the recorded shift, which is then cleared so it is passed on
        /// once.
        /// </summary>
        public override void DownMove()
        {
            base.DownMove();
            if (this.DownMoveLine == 0 && this.DownMoveTextOffset == 0) return;
            foreach (IGObject item in this.items)
            {
                if (item is GObject) ((GObject)item)._DownMove(this.DownMoveLine, this.DownMoveTextOffset);
            }
            this.DownMoveLine = 0;
            this.DownMoveTextOffset = 0;
        }
        public override IGObject GetObject(int start)
        {
            this.DownMove();
            foreach (IGObject item in this.items)
            {
                // The first argument that contains the offset answers; if it returns null, the
                // argument list itself does.
                if (item.Contains(start)) return item.GetObject(start) ?? base.GetObject(start);
            }
            return base.GetObject(start);
        }
        public override IGObject GetObject(int start, Type type)
        {
            this.DownMove();
            foreach (IGObject item in this.items)
            {
                if (item.Contains(start)) return item.GetObject(start, type) ?? base.GetObject(start, type);
            }
            return base.GetObject(start, type);
        }
        /// <summary>
        /// The list's own results come first, then those of every argument that overlaps the range.
        /// </summary>
        public override void GetRelateds(IList<IGObject> list, IGObject obj, int start, int count)
        {
            this.DownMove();
            base.GetRelateds(list, obj, start, count);
            foreach (IGObject item in this.items)
            {
                if (item.Intersect(start, count)) item.GetRelateds(list, obj, start, count);
            }
        }
        public override void GetErrors(IList<IGObject> list, int start, int count)
        {
            this.DownMove();
            base.GetErrors(list, start, count);
            foreach (IGObject item in this.items)
            {
                if (item.Intersect(start, count)) item.GetErrors(list, start, count);
            }
        }
    }
}
