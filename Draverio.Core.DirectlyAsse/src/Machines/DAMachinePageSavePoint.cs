/*
 * Mutable holder bundling a page marker, a lad-linked marker, a word zone and three integer
 * cursors for code index, thumb index and thumb iteration. It stores references only, so changes
 * to the assigned BookAt or BookAt2Lad objects show through unless clones are stored.
 */
using Draverio.Core.DirectlyAsse.Assemblies;

namespace Draverio.Core.DirectlyAsse.Machines
{
    public class DAMachinePageSavePoint
    {
        private DAMachinePageBookAt bookat;

        private DAMachinePageBookAt2Lad bookat2lad;
        private int codeindex;
        private int thumbindex;
        private int thumbiter;
        private DAWordZone wordzone;

        public DAMachinePageBookAt BookAt
        {
            get { return bookat; }
            set { bookat = value; }
        }

        public DAMachinePageBookAt2Lad BookAt2Lad
        {
            get { return bookat2lad; }
            set { bookat2lad = value; }
        }
        public int CodeIndex
        {
            get { return codeindex; }
            set { codeindex = value; }
        }
        public int ThumbIndex
        {
            get { return thumbindex; }
            set { thumbindex = value; }
        }
        public int ThumbIter
        {
            get { return thumbiter; }
            set { thumbiter = value; }
        }
        public DAWordZone WordZone
        {
            get { return wordzone; }
            set { wordzone = value; }
        }
    }
}
