using Draverio.Common.MotionControls.GCode;
using System;
using System.Collections.Generic;

namespace Draverio.GCode.Primaries
{
    /// <summary>
    /// Base of every syntax node: where its text lies, the shift an edit leaves pending for its
    /// children (applied by DownMove), and the lookups by text position. ParseList is the parser.
    /// </summary>
    public partial class GObject : IGObject
    {
        public int Line { get; set; }
        public int LineHeight { get; set; }
        public int Column { get; set; }
        public int TextOffset { get; set; }
        public int TextLength { get; set; }
        public int DownMoveLine { get; set; }
        public int DownMoveTextOffset { get; set; }

        /// <summary>
        /// A leaf has no children to shift.
        /// </summary>
        public virtual void DownMove()
        {
        }

        /// <summary>
        /// Moves this object at once and leaves the same shift pending for its children.
        /// </summary>
        internal void _DownMove(int line, int textoffset)
        {
            this.Line += line;
            this.TextOffset += textoffset;
            this.DownMoveLine += line;
            this.DownMoveTextOffset += textoffset;
        }

        public virtual void Change(IList<char> text, int start, int count, int delta)
        {
        }

        public bool Contains(int start)
        {
            return start >= this.TextOffset && start < this.TextOffset + this.TextLength;
        }

        /// <summary>
        /// An empty range counts as the single position start.
        /// </summary>
        public bool Intersect(int start, int count)
        {
            if (count <= 0) return this.Contains(start);
            return start < this.TextOffset + this.TextLength && this.TextOffset < start + count;
        }

        public virtual IGObject GetObject(int start)
        {
            return this.Contains(start) ? this : null;
        }

        public virtual IGObject GetObject(int start, Type type)
        {
            return this.Contains(start) && type != null && type.IsInstanceOfType(this) ? this : null;
        }

        public T GetObject<T>(int start) where T : IGObject
        {
            return this.GetObject(start, typeof(T)) is T t ? t : default;
        }

        public virtual void GetFoldings(IList<IGObject> list)
        {
        }

        public virtual void GetRelateds(IList<IGObject> list, IGObject obj, int start, int count)
        {
        }

        public virtual void GetErrors(IList<IGObject> list, int start, int count)
        {
        }

        public virtual bool Equals(IGObject other)
        {
            return ReferenceEquals(this, other);
        }

        /// <summary>
        /// Copies the text position and the pending shift of that.
        /// </summary>
        public virtual void Load(GObject that)
        {
            if (that == null) return;
            this.Line = that.Line;
            this.LineHeight = that.LineHeight;
            this.Column = that.Column;
            this.TextOffset = that.TextOffset;
            this.TextLength = that.TextLength;
            this.DownMoveLine = that.DownMoveLine;
            this.DownMoveTextOffset = that.DownMoveTextOffset;
        }

        public virtual void Dispose()
        {
        }
    }
}
