/*
 * Represents a range of editor text as an offset and a length, and implements the AvalonEdit
 * segment interface. Two segments are equal when both their offset and length match. Empty is the
 * default value, which has offset 0 and length 0.
 */
using System;
using ICSharpCode.AvalonEdit.Document;

namespace Draverio.View.GCode
{
    /// <summary>
    /// 表示文档中的一段区域。
    /// </summary>
    [Serializable]
    public struct GCodeSegment : ISegment
    {
        private int _offset;
        private int _length;

        public static readonly GCodeSegment Empty = default(GCodeSegment);

        public int Offset { get { return _offset; } }

        public int Length { get { return _length; } }

        public int EndOffset { get { return _offset + _length; } }

        public bool Contains(int offset)
        {
            // The end bound is inclusive: a segment with offset 5 and length 3 contains offsets 5
            // through 8, so 8 (EndOffset) counts as inside.
            return offset >= _offset && offset <= EndOffset;
        }

        public GCodeSegment(int offset, int length)
        {
            _offset = offset;
            _length = length;
        }

        public static bool operator ==(GCodeSegment left, GCodeSegment right)
        {
            return left.Offset == right.Offset && left.Length == right.Length;
        }

        public static bool operator !=(GCodeSegment left, GCodeSegment right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            return (obj is GCodeSegment) && this == (GCodeSegment)obj;
        }

        public override int GetHashCode()
        {
            // Segments that compare equal have equal offsets and lengths, so they always produce
            // the same hash.
            return Offset ^ Length;
        }

    }
}
