/*
 * Immutable value holding one integer file offset, fixed at construction and exposed read-only.
 */
namespace Draverio.Core.DirectlyAsse.DynPins
{
    public struct DAGlobalPin
    {
        private int fileoffset;

        public DAGlobalPin(int _fileoffset)
        {
            this.fileoffset = _fileoffset;
        }
        public int FileOffset
        {
            get { return fileoffset; }
        }
    }
}
