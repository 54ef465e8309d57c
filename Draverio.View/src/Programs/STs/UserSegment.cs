/*
 * A fixed text segment given by offset and length; EndOffset is their sum, so offset 5 and length
 * 3 end at 8.
 */
using ICSharpCode.AvalonEdit.Document;

namespace Draverio.View.Programs.STs {
    public class UserSegment : ISegment {
        private int offset;
        private int length;

        public int Offset { get { return this.offset; } }
        public int Length { get { return this.length; } }
        public int EndOffset { get { return this.offset + this.length; } }

        public UserSegment(int _offset, int _length) {
            this.offset = _offset;
            this.length = _length;
        }
    }
}
