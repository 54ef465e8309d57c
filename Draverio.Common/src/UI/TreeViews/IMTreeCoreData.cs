/*
 * Data behind a tree view node: header, icon and two tooltips, a selection check, drag-and-drop
 * checks paired with actions for nodes, files and ranges, context menu commands, and Iv callbacks
 * for select, double click, Enter and rename.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace Draverio.Common.UI.TreeViews
{

    /// <summary>
    /// IComparable lets nodes be ordered against each other, and INotifyPropertyChanged lets bound
    /// views see property updates.
    /// </summary>
    public interface IMTreeCoreData : INotifyPropertyChanged, IComparable<UI.TreeViews.IMTreeCoreData>
    {
        object Header { get; }
        System.Windows.Media.ImageSource Icon { get; }

        object ToolTipPreview { get; }
        object ToolTip { get; }

        /// <summary>
        /// Checks whether this node may be selected together with another node.
        /// </summary>
        bool CanSelectWith(UI.TreeViews.IMTreeCoreData that);

        bool CanDrag();
        /// <summary>
        /// Each CanDrop or CanDropRange check below has a matching Drop or DropRange action with
        /// the same argument.
        /// </summary>
        bool CanDrop(UI.TreeViews.IMTreeCoreData that);
        bool CanDrop(string filename);
        bool CanDropRange(IEnumerable<UI.TreeViews.IMTreeCoreData> thats);

        void Drop(UI.TreeViews.IMTreeCoreData that);
        void Drop(string filename);
        void DropRange(IEnumerable<UI.TreeViews.IMTreeCoreData> thats);

        /// <summary>
        /// CanContextMenu is a yes or no check, and GetCommands supplies the ICommand list.
        /// </summary>
        bool CanContextMenu();
        IList<ICommand> GetCommands();

        /// <summary>
        /// Iv callbacks for select, double click, the Enter key and rename, where rename receives
        /// the new name as a string.
        /// </summary>
        void IvSelect();
        void IvDoubleClick();
        void IvKeyEnter();
        void IvRename(string newname);
    }
}
