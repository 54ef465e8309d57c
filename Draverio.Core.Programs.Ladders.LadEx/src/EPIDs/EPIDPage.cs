/*
 * Provides one node of the EPID wizard tree. Each page pairs an owning EPID, an optional EPIDItem
 * loop and a page kind, and it gives the tree its header text through IMTreeCoreData. The tree
 * stores its view object back on the page through IMTreeCoreDataWithView.View. Every interaction
 * member is inert: no selection with others, no drag, no drop, no context menu, no commands and no
 * rename. CompareTo sorts sibling pages by whether they have a parent, then whether they have an
 * item, then by loop index and finally by page kind.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Draverio.Core.Programs.Ladders.LadExs.EPIDs
{
    using Draverio.Common.UI.TreeViews;

    public class EPIDPage : IMTreeCoreDataWithView, IMTreeCoreData, INotifyPropertyChanged, IComparable<IMTreeCoreData>
    {
        /// <summary>
        /// Icons are shared by all pages and loaded once per process from the Draverio.Wizard
        /// assembly's pack URIs. Icon only ever returns Icon_Default.
        /// </summary>
        public static ImageSource Icon_Default;
        public static ImageSource Icon_Ok;
        public static ImageSource Icon_Error;

        static EPIDPage()
        {
            EPIDPage.Icon_Default = new BitmapImage(new Uri(string.Format("pack://application:,,,/Draverio.Wizard;component/Images/TreeIcon_Default.png")));
            EPIDPage.Icon_Ok = new BitmapImage(new Uri(string.Format("pack://application:,,,/Draverio.Wizard;component/Images/TreeIcon_Ok.png")));
            EPIDPage.Icon_Error = new BitmapImage(new Uri(string.Format("pack://application:,,,/Draverio.Wizard;component/Images/TreeIcon_Error.png")));

            // Freezing makes the bitmaps immutable, so WPF can share them across threads and the
            // static instances can be reused by every node.
            EPIDPage.Icon_Default.Freeze();
            EPIDPage.Icon_Ok.Freeze();
            EPIDPage.Icon_Error.Freeze();
        }

        private Enum_EPIDPage e;
        private EPID parent;
        private EPIDItem item;
        /// <summary>
        /// Holds the tree's view for this node. It stays null until the tree assigns it through
        /// View.
        /// </summary>
        private MTreeCore treecore;

        public EPIDPage(EPID _parent, EPIDItem _item, Enum_EPIDPage _e)
        {
            this.parent = _parent;
            this.item = _item;
            this.e = _e;
        }

        public Enum_EPIDPage E { get { return e; } }
        public EPID Parent { get { return parent; } }
        public EPIDItem Item { get { return item; } }
        public MTreeCore TreeCore { get { return treecore; } set { treecore = value; } }
        MTreeCore IMTreeCoreDataWithView.View { get { return TreeCore; } set { TreeCore = value; } }

        object IMTreeCoreData.Header
        {
            get
            {
                switch (e)
                {
                    case Enum_EPIDPage.Home: return Draverio.Common.Properties.Resources.EPID_Loop;
                    case Enum_EPIDPage.Finish: return Draverio.Common.Properties.Resources.EPID_Finish;
                    case Enum_EPIDPage.Argument: return Draverio.Common.Properties.Resources.EPID_Argument;
                    case Enum_EPIDPage.FuzzyPID: return Draverio.Common.Properties.Resources.EPID_FuzzyPID;
                    case Enum_EPIDPage.SelfAdjust: return Draverio.Common.Properties.Resources.EPID_SelfAdjust;
                    case Enum_EPIDPage.MemoryAttribute: return Draverio.Common.Properties.Resources.EPID_MemoryAttribute;

                    // For example, LoopIndex 3 with Name Heat shows "LOOP 3(Heat)". With no item,
                    // both placeholders format as empty text.
                    case Enum_EPIDPage.Loop: return string.Format("LOOP {0}({1})", item?.LoopIndex, item?.Name);

                    default:
                        // Any page kind not listed above shows this placeholder text.
                        return "<Null>";
                }
            }
        }
        ImageSource IMTreeCoreData.Icon { get { return Icon_Default; } }
        object IMTreeCoreData.ToolTipPreview { get { return null; } }
        object IMTreeCoreData.ToolTip { get { return null; } }
        bool IMTreeCoreData.CanSelectWith(IMTreeCoreData that) { return false; }
        bool IMTreeCoreData.CanDrag() { return false; }
        bool IMTreeCoreData.CanDrop(IMTreeCoreData that) { return false; }
        bool IMTreeCoreData.CanDrop(string filename) { return false; }
        bool IMTreeCoreData.CanDropRange(IEnumerable<IMTreeCoreData> thats) { return false; }
        void IMTreeCoreData.Drop(IMTreeCoreData that) { }
        void IMTreeCoreData.Drop(string filename) { }
        void IMTreeCoreData.DropRange(IEnumerable<IMTreeCoreData> thats) { }
        bool IMTreeCoreData.CanContextMenu() { return false; }
        IList<ICommand> IMTreeCoreData.GetCommands() { return new ICommand[0]; }
        void IMTreeCoreData.IvSelect() { }
        void IMTreeCoreData.IvDoubleClick() { }
        void IMTreeCoreData.IvKeyEnter() { }
        void IMTreeCoreData.IvRename(string newname) { }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            // Copying is not done here; the null check only skips raising when there are no
            // subscribers.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        public int CompareTo(IMTreeCoreData other)
        {
            // Null and non-page nodes sort before this page.
            if (other == null)
                return 1;

            if (!(other is EPIDPage))
                return 1;

            EPIDPage that = (EPIDPage)other;
            // Only whether a parent exists is compared, not which EPID it is. A parentless page
            // sorts first.
            if( this.parent == null && that.parent != null)
                return -1;
            if( this.parent != null && that.parent == null )
                return 1;

            if (this.item == null && that.item != null)
                return -1;
            if (this.item != null && that.item == null)
                return 1;
            
            // At this point both items are present or both are null. For two loops, index 1 sorts
            // before index 2 whatever their page kinds.
            if (this.item != null)
            {
                int ret = this.item.LoopIndex.CompareTo(that.item.LoopIndex);
                if (ret != 0)
                    return ret;
            }
            
            {
                // Ties fall back to the numeric order of the Enum_EPIDPage values.
                return this.e.CompareTo(that.e);
            }
        }
    }
}
