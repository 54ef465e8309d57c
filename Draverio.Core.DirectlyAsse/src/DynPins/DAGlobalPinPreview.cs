/*
 * Immutable value pairing a thumb index with an initialization flag; the constructor fixes both
 * and they are exposed only through getters.
 */
namespace Draverio.Core.DirectlyAsse.DynPins
{
    public struct DAGlobalPinPreview
    {
        private int thumbindex;
        private bool isinit;
        public DAGlobalPinPreview(int _thumbindex, bool _isinit)
        {
            this.thumbindex = _thumbindex;
            this.isinit = _isinit;
        }

        public int ThumbIndex
        {
            get { return thumbindex; }
        }

        public bool IsInit
        {
            get { return isinit; }
        }
    }
}
