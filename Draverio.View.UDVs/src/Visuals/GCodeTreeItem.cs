/*
 * Wraps either a named folder or a G-code file as a node for a tree control, giving the tree its
 * header text and icon through IMTreeCoreData while turning off drag, drop, context menus and
 * multi-selection. Instances come from the two factory methods, which set the folder flag and only
 * the matching payload. Sorting places file nodes before folder nodes and then orders each kind by
 * name. A double-click or Enter hands the node to the assigned selector, if any.
 */
using static Draverio.Common.App;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.UI;
using Draverio.Common.UI.TreeViews;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.View.UDVs.Visuals
{
    public class GCodeTreeItem : IMTreeCoreDataWithView
    {
        /// <summary>
        /// Shared by every instance; the static constructor loads both before any node can be
        /// created.
        /// </summary>
        public static ImageSource Icon_Folder;
        public static ImageSource Icon_GCode;

        static GCodeTreeItem()
        {
            Icon_Folder = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Tree/Folder.png")));
            Icon_GCode = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/MC/GCode.png")));
            // Freezing makes the bitmaps immutable, so one instance can be shared by every tree
            // row and read from any thread.
            Icon_Folder.Freeze();
            Icon_GCode.Freeze();
        }

        /// <summary>
        /// A folder node leaves gfile null, so Header and CompareTo read only foldername for it.
        /// </summary>
        public static GCodeTreeItem CreateFolder(string foldername)
        {
            return new GCodeTreeItem()
            {
                isfolder = true,
                foldername = foldername,
            };
        }
        /// <summary>
        /// A file node leaves foldername null; its header and sort key come from gfile.Name.
        /// </summary>
        public static GCodeTreeItem Create(IGFile gfile)
        {
            return new GCodeTreeItem()
            {
                isfolder = false,
                gfile = gfile,
            };
        }

        /// <summary>
        /// Null by default, in which case a double-click or Enter does nothing.
        /// </summary>
        private UDVRouteSimulateSelector selector;
        private bool isfolder = false;
        private string foldername = null;
        private IGFile gfile = null;
        private Draverio.Common.UI.TreeViews.MTreeCore view = null;

        public UDVRouteSimulateSelector Selector
        {
            get => selector;
            // Each setter raises PropertyChanged after storing, even when the new value equals the
            // old one.
            set { selector = value; IvProp(nameof(Selector)); }
        }
        public bool IsFolder
        {
            get => isfolder;
            set { isfolder = value; IvProp(nameof(this.IsFolder)); }
        }
        public string FolderName
        {
            get => foldername;
            set { foldername = value; IvProp(nameof(this.FolderName)); }
        }
        public IGFile GFile
        {
            get => gfile;
            set { gfile = value; IvProp(nameof(this.GFile)); }
        }
        public Draverio.Common.UI.TreeViews.MTreeCore View
        {
            get => view;
            set { view = value; IvProp(nameof(View)); }
        }

        /// <summary>
        /// A file node whose gfile is null yields a null header rather than throwing.
        /// </summary>
        object IMTreeCoreData.Header => this.isfolder ? this.foldername : (this.gfile?.Name);
        ImageSource IMTreeCoreData.Icon => this.isfolder ? Icon_Folder : Icon_GCode;

        object IMTreeCoreData.ToolTipPreview => null;
        object IMTreeCoreData.ToolTip => null;
        bool IMTreeCoreData.CanSelectWith(IMTreeCoreData _that) => false;
        bool IMTreeCoreData.CanDrag() => false;
        bool IMTreeCoreData.CanDrop(IMTreeCoreData _that) => false;
        bool IMTreeCoreData.CanDrop(string filename) => false;
        bool IMTreeCoreData.CanDropRange(IEnumerable<IMTreeCoreData> thats) => false;
        void IMTreeCoreData.Drop(IMTreeCoreData _that) { }
        void IMTreeCoreData.Drop(string filename) { }
        void IMTreeCoreData.DropRange(IEnumerable<IMTreeCoreData> thats) { }

        bool IMTreeCoreData.CanContextMenu() => false;
        /// <summary>
        /// Returns a new empty list on each call, so callers may modify it.
        /// </summary>
        IList<ICommand> IMTreeCoreData.GetCommands() => new List<ICommand>();
        
        /// <summary>
        /// bool.CompareTo orders false before true, so file nodes sort ahead of folders; for
        /// example, folder "A" against file "Z" returns 1 at the first test. Two nodes of the same
        /// kind are then compared by their name strings.
        /// </summary>
        public int CompareTo(GCodeTreeItem that)
        {
            int cr;
            if ((cr = this.isfolder.CompareTo(that.isfolder)) != 0)
                return cr;
            if (this.isfolder)
            {
                if ((cr = this.foldername.CompareTo(that.foldername)) != 0)
                    return cr;
            }
            if (!this.isfolder)
            {
                if ((cr = this.gfile.Name.CompareTo(that.gfile.Name)) != 0)
                    return cr;
            }
            return 0;
        }
        int IComparable<IMTreeCoreData>.CompareTo(IMTreeCoreData other)
        {
            // Any node sorts after null.
            if (other == null) return 1;
            if (!(other is GCodeTreeItem ot))
                return this.GetType().GUID.CompareTo(other.GetType().GUID);
            return CompareTo(ot);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        protected void IvPropDispatcher(string name)
        {
            // Dispatcher.Invoke runs the notification on that dispatcher's thread and blocks the
            // caller until the handlers finish.
            MW.Dispatcher.Invoke(new Action(() => 
            {
                this.IvProp(name);
            }));
        }

        public void IvSelect()
        {

        }
        public void IvDoubleClick()
        {
            this.selector?.Select(this);
        }
        /// <summary>
        /// Enter behaves exactly like a double-click.
        /// </summary>
        public void IvKeyEnter()
        {
            this.IvDoubleClick();
        }
        public void IvRename(string newname)
        {

        }
    }
}
