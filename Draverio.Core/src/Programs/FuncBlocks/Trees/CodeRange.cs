using System;

namespace Draverio.Core.Programs.FuncBlocks.Trees
{
    /// <summary>
    /// A span of text positions, Left to Right inclusive, kept within the text bounds it was made
    /// with. Add widens it to take in a position or another span. An empty span has Right below
    /// Left.
    /// </summary>
    public struct CodeRange
    {
        private int left;
        private int right;
        private int min;
        private int max;

        public CodeRange(int _index, int _length, int _min, int _max)
        {
            min = _min;
            max = _max;
            left = Math.Max(_index, _min);
            right = Math.Min(_index + _length - 1, _max);
        }

        public int Left { get { return left; } }
        public int Right { get { return right; } }
        public int Index { get { return left; } }
        public int Length { get { return Math.Max(right - left + 1, 0); } }

        public void Add(int position)
        {
            position = Math.Min(Math.Max(position, min), max);
            if (right < left)
            {
                left = right = position;
                return;
            }
            left = Math.Min(left, position);
            right = Math.Max(right, position);
        }

        public void Add(CodeRange that)
        {
            if (that.Length == 0)
                return;
            Add(that.Left);
            Add(that.Right);
        }
    }
}
