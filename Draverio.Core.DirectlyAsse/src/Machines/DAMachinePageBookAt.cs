/*
 * Mutable marker pairing a page index with a thumb index. Clone copies both into a new instance,
 * so later edits to the clone leave the source unchanged.
 */
namespace Draverio.Core.DirectlyAsse.Machines
{
    public class DAMachinePageBookAt
    {
        private int pageindex;
        private int thumbindex;

        public int PageIndex
        {
            get { return pageindex; }
            set { pageindex = value; }
        }
        public int ThumbIndex
        {
            get { return thumbindex; }
            set { thumbindex = value; }
        }
        public DAMachinePageBookAt Clone() 
        {
            return new DAMachinePageBookAt()
            {
                PageIndex = this.PageIndex,
                ThumbIndex = this.ThumbIndex,
            };
        }
    }
}
