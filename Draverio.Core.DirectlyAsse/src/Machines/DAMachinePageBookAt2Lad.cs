/*
 * Mutable record implementing IDAMachinePageBookAt2Lad that ties an ILad to a page index, a zone
 * thumb index, a thumb index and four integers N0, N1, Y0 and Y1. Clone copies every field into a
 * new object, but the Lad reference is shared rather than duplicated, so both copies point at the
 * same ILad.
 */
using Draverio.Common.Compile.DirectlyAsse;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.DirectlyAsse.Machines
{
    public class DAMachinePageBookAt2Lad:IDAMachinePageBookAt2Lad
    {
        private ILad lad;
        private int n0;
        private int n1;
        private int y0;
        private int y1;

        private int pageindex;
        private int zonethumbindex;
        private int thumbindex;
        public ILad Lad { get { return lad; } set { lad = value; } }

        public int N0 { get { return n0; } set { n0 = value; } }
        public int N1 { get { return n1; } set { n1 = value; } }
        public int Y0 { get { return y0; } set { y0 = value; } }
        public int Y1 { get { return y1; } set { y1 = value; } }
        
        public int PageIndex
        {
            get { return pageindex; }
            set { pageindex = value; }
        }
        public int ZoneThumbIndex
        {
            get { return zonethumbindex; }
            set { zonethumbindex = value; }
        }
        public int ThumbIndex
        {
            get { return thumbindex; }
            set { thumbindex = value; }
        }

        public DAMachinePageBookAt2Lad Clone()
        {
            return new DAMachinePageBookAt2Lad()
            {
                Lad = this.Lad,
                PageIndex = this.PageIndex,
                ZoneThumbIndex = this.ZoneThumbIndex,
                ThumbIndex = this.ThumbIndex,
                N0 = this.N0,
                N1 = this.N1,
                Y0 = this.Y0,
                Y1 = this.Y1,
            };
        }
    }
}
