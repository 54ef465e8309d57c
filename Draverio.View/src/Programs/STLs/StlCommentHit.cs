/*
 * Holds one hit found under a point: the scan item, the virtual-stack hit-test report, the ladder
 * value and its rectangle. All four are fixed at construction and exposed only through read-only
 * properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Draverio.Common;
using Draverio.Common.Programs.STLs;
using Draverio.Common.UI.VirStacks;


namespace Draverio.View.Programs.STLs { 
    public class StlCommentHit {
        private IStlScanItem scanitem;
        private MVirStackHitTestReport hittest;
        private Draverio.Common.Programs.Ladders.ILadVal val;
        private Rect rect;

        /// <summary>
        /// No argument is checked, so every reference argument may arrive null and callers must
        /// test the properties before use.
        /// </summary>
        public StlCommentHit (IStlScanItem _scanitem, MVirStackHitTestReport _hittest, Draverio.Common.Programs.Ladders.ILadVal _val, Rect _rect) {
            this.scanitem = _scanitem;
            this.hittest = _hittest;
            this.val = _val;
            this.rect = _rect;
        }

        public IStlScanItem ScanItem {
            get { return this.scanitem; }
        }

        public MVirStackHitTestReport HitTest {
            get { return this.hittest; }
        }

        public Draverio.Common.Programs.Ladders.ILadVal Val {
            get { return this.val; }
        }

        public Rect Rect {
            get { return this.rect; }
        }
    }
}
