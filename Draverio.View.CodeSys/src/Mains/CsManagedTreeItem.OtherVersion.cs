/*
 * Wraps one project object (a project, application, device, task, POU, folder, library and so on)
 * as a node for the MTreeCore tree, and derives the node's header, kind and icon from the runtime
 * type of the wrapped data. _GetE sorts Data into an Enum_CsManagedTreeItem kind, and _GetIcon
 * switches on that kind. _GetHeader tests types directly and falls back to the kind for nodes that
 * have no name of their own. Setting Data moves a PropertyChanged subscription onto the new POU so
 * that renames show up as Header changes. Siblings sort by kind first and header text second, and
 * double click, Enter and rename act according to the data type.
 */
using Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Directories;
using Draverio.Common.Programs.CodeSys.Globals;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.Programs.CodeSys.Tasks;
using Draverio.Common.Programs.CodeSys.Views;
using Draverio.Common.Programs.Devices;
using Draverio.Common.UI.TreeViews;
using Draverio.Common.UI.Windows;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Draverio.View.CodeSys.Mains
{
    public class CsManagedTreeItem :
        ICsManagedTreeItem,
        IMTreeCoreDataWithView
    {
        /// <summary>
        /// The icons are loaded once from the Draverio.View assembly resources and shared by every
        /// item.
        /// </summary>
        static public ImageSource Icon_Project = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysProject.png"));
        static public ImageSource Icon_Application = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysApplication.png"));
        static public ImageSource Icon_Device = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysDevice.png"));
        static public ImageSource Icon_Library = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysLibrary.png"));
        static public ImageSource Icon_LibraryGroup = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysLibraryGroup.png"));
        static public ImageSource Icon_LibraryManager = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysLibraryManager.png"));
        static public ImageSource Icon_PlcLogic = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysPlcLogic.png"));
        static public ImageSource Icon_TaskConfiguration = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysTaskConfiguration.png"));
        static public ImageSource Icon_Task = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysTask.png"));
        static public ImageSource Icon_TaskCall = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/CoDeSysTaskCall.png"));
        static public ImageSource Icon_Folder = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Folder.png"));
        static public ImageSource Icon_Program = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Program.png"));
        static public ImageSource Icon_IL = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/IL.png"));
        static public ImageSource Icon_ST = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/ST.png"));
        static public ImageSource Icon_FBD = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/FBD.png"));
        static public ImageSource Icon_SFC = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/SFC.png"));
        static public ImageSource Icon_Operator = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Operator.png"));
        static public ImageSource Icon_GVL = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/GVL.png"));

        #region -- Data --

        /// <summary>
        /// Backing field, written only through _SetData so that the POU event subscription always
        /// follows the current value.
        /// </summary>
        object data;
        public object Data {
            get => data;
            set => _SetData(value);
        }

        /// <summary>
        /// Written only through _SetView, which raises a View change notification.
        /// </summary>
        MTreeCore view;
        public MTreeCore View {
            get => view;
            set => _SetView(value);
        }

        object IMTreeCoreData.Header =>
            _GetHeader();

        ImageSource IMTreeCoreData.Icon =>
            _GetIcon();

        object IMTreeCoreData.ToolTipPreview =>
            null;

        object IMTreeCoreData.ToolTip {
            get {
                return null;
            }
        }

        /// <summary>
        /// Read from the tree: the Data of this node's parent node. It is null when there is no
        /// view, when the node is a root, or when the parent holds something other than a
        /// CsManagedTreeItem, and CanDrag depends on it.
        /// </summary>
        public CsManagedTreeItem Parent =>
            View?.Parent?.Data is CsManagedTreeItem ? (CsManagedTreeItem)View.Parent.Data : null;

        ICsManagedTreeItem ICsManagedTreeItem.Parent =>
            Parent;

        public Enum_CsManagedTreeItem E =>
            _GetE();
        
        /// <summary>
        /// Type tests run in order and the first match wins, so an object implementing several of
        /// these interfaces gets the earliest header. A task shows as "Name (TaskGroup)". Project
        /// and device headers are read from MC.Pro rather than from Data.
        /// </summary>
        protected object _GetHeader()
        {
            if (Data is IPou)
                return ((IPou)Data).Name;
            if (Data is ICsOperator)
                return ((ICsOperator)Data).Type.Name;
            if (Data is ICsOperatorType)
                return ((ICsOperatorType)Data).Name;
            if (Data is ICsFolder)
                return ((ICsFolder)Data).Name;
            if (Data is ICsApplication)
                return ((ICsApplication)Data).Name;
            if (Data is ICodeSysProject)
                return MC.Pro.Name;
            if (Data is ICsTask)
            {
                var tsk = (ICsTask)Data;
                return $"{tsk.Name} ({tsk.TaskGroup})";
            }
            if(Data is ICsDevice)
            {
                var dev = MC.Pro.Device;
                return $"Device ({dev})";
            }
            if (Data is ICsCompiledLibrary)
                return ((ICsCompiledLibrary)Data).NameInfo.Name;
            if (Data is CsLibraryResourcesFolder)
                return ((CsLibraryResourcesFolder)Data).Name;
            if (Data is CsLibraryHistoryVersionGroup)
                return ((CsLibraryHistoryVersionGroup)Data).Name;
            if (Data is CsLibraryHistoryVersion)
                return ((CsLibraryHistoryVersion)Data).NameInfo.Version;
            // Plc logic, library manager and task configuration nodes carry no name, so their
            // header is a resource string chosen by kind.
            switch(E)
            {
                case Enum_CsManagedTreeItem.PlcLogic:
                    return Common.Properties.Resources.CodeSys_PlcLogic;
                case Enum_CsManagedTreeItem.LibraryManager:
                    return Common.Properties.Resources.CodeSys_LibraryManager;
                case Enum_CsManagedTreeItem.TaskConfiguration:
                    return Common.Properties.Resources.CodeSys_TaskConfiguration;
            }
            // Any other data shows the object itself, or the text <null> when no data is set;
            // CompareTo compares this value through ToString.
            return Data != null ? (object)Data : "<null>";
        }

        /// <summary>
        /// The order decides the kind when an object implements several tested interfaces:
        /// ICsGlobal is checked before IPou and ICsTaskCall before ICsTask, so such an object takes
        /// the earlier kind. Library resource folders share the Folder kind and history versions
        /// share the Library kind. Unmatched data, including null, gives None.
        /// </summary>
        protected Enum_CsManagedTreeItem _GetE()
        {
            if (Data is ICodeSysProject)
                return Enum_CsManagedTreeItem.Project;
            if (Data is ICsGlobal)
                return Enum_CsManagedTreeItem.GVL;
            if (Data is IPou)
                return Enum_CsManagedTreeItem.Pou;
            if (Data is ICsOperator)
                return Enum_CsManagedTreeItem.Operator;
            if (Data is ICsFolder)
                return Enum_CsManagedTreeItem.Folder;
            if (Data is ICsDevice)
                return Enum_CsManagedTreeItem.Device;
            if (Data is ICsPlcLogic)
                return Enum_CsManagedTreeItem.PlcLogic;
            if (Data is ICsApplication)
                return Enum_CsManagedTreeItem.Application;
            if (Data is ICsTaskConfiguration)
                return Enum_CsManagedTreeItem.TaskConfiguration;
            if (Data is ICsTaskCall)
                return Enum_CsManagedTreeItem.TaskCall;
            if (Data is ICsTask)
                return Enum_CsManagedTreeItem.Task;
            if (Data is ICsCompiledLibrary)
                return Enum_CsManagedTreeItem.Library;
            if (Data is ICsLibraryManager)
                return Enum_CsManagedTreeItem.LibraryManager;
            if (Data is CsLibraryResourcesFolder)
                return Enum_CsManagedTreeItem.Folder;
            if (Data is CsLibraryHistoryVersionGroup)
                return Enum_CsManagedTreeItem.LibraryGroup;
            if (Data is CsLibraryHistoryVersion)
                return Enum_CsManagedTreeItem.Library;
            return Enum_CsManagedTreeItem.None;
        }

        /// <summary>
        /// Kinds without a case of their own, such as None, get the program icon.
        /// </summary>
        protected ImageSource _GetIcon()
        {
            switch (E)
            {
                case Enum_CsManagedTreeItem.Project:
                    return Icon_Project;
                case Enum_CsManagedTreeItem.Folder:
                    return Icon_Folder;
                case Enum_CsManagedTreeItem.GVL:
                    return Icon_GVL;
                case Enum_CsManagedTreeItem.Pou:
                    // The cast holds because E is Pou only when Data is IPou. Program and function
                    // block styles share the program icon, and any style not listed here also
                    // falls back to it.
                    switch (((IPou)Data).ProgStyle)
                    {
                        case Enum_PouProgStyle.Program:
                            return Icon_Program;
                        case Enum_PouProgStyle.FunctionBlock:
                            return Icon_Program;
                        case Enum_PouProgStyle.FuncFBD:
                            return Icon_FBD;
                        case Enum_PouProgStyle.ActionFBD:
                            return Icon_FBD;
                        case Enum_PouProgStyle.LogicIL:
                            return Icon_IL;
                        case Enum_PouProgStyle.LogicST:
                            return Icon_ST;
                    }
                    return Icon_Program;
                case Enum_CsManagedTreeItem.Operator:
                    return Icon_Operator;
                case Enum_CsManagedTreeItem.Device:
                    return Icon_Device;
                case Enum_CsManagedTreeItem.PlcLogic:
                    return Icon_PlcLogic;
                case Enum_CsManagedTreeItem.Application:
                    return Icon_Application;
                case Enum_CsManagedTreeItem.Task:
                    return Icon_Task;
                case Enum_CsManagedTreeItem.TaskCall:
                    return Icon_TaskCall;
                case Enum_CsManagedTreeItem.TaskConfiguration:
                    return Icon_TaskConfiguration;
                case Enum_CsManagedTreeItem.Library:
                    return Icon_Library;
                case Enum_CsManagedTreeItem.LibraryGroup:
                    return Icon_LibraryGroup;
                case Enum_CsManagedTreeItem.LibraryManager:
                    return Icon_LibraryManager;
                default:
                    return Icon_Program;
            }
        }

        /// <summary>
        /// The handler is detached from the old POU before the field changes; otherwise a replaced
        /// POU would keep raising Header notifications on this item. Removing it with a new
        /// delegate instance works because delegates with the same method and target compare equal.
        /// </summary>
        protected void _SetData(object value)
        {
            if(data is IPou)
                ((IPou)data).PropertyChanged -= new PropertyChangedEventHandler(OnPouPropertyChanged);

            data = value;

            if (data is IPou)
                ((IPou)data).PropertyChanged += new PropertyChangedEventHandler(OnPouPropertyChanged);
            IvProp("Pou");
        }

        protected void _SetView(MTreeCore value)
        {
            view = value;
            IvProp(nameof(View));
        }

        /// <summary>
        /// Both return false when this item has no view, and pass the other item's view (null when
        /// that item is null) to MTreeCore.
        /// </summary>
        protected bool IsAncestorOf(CsManagedTreeItem that) =>
            View?.IsAncestorOf(that?.view) ?? false;

        protected bool IsChildOf(CsManagedTreeItem that) =>
            View?.IsChildOf(that?.view) ?? false;
        
        bool IMTreeCoreData.CanSelectWith(IMTreeCoreData _that) =>
            false;

        /// <summary>
        /// Root nodes, which have no CsManagedTreeItem parent, cannot be dragged.
        /// </summary>
        bool IMTreeCoreData.CanDrag() =>
            Parent != null;

        /// <summary>
        /// Accepts only another managed item, and refuses it when this item is its child.
        /// </summary>
        bool IMTreeCoreData.CanDrop(IMTreeCoreData _that) {
            if (!(_that is CsManagedTreeItem))
                return false;
            if (IsChildOf((CsManagedTreeItem)_that))
                return false;
            return true;
        }

        bool IMTreeCoreData.CanDrop(string filename) =>
            false;

        /// <summary>
        /// Only the first item decides. For an empty range FirstOrDefault yields null, which
        /// CanDrop rejects, so the result is false.
        /// </summary>
        bool IMTreeCoreData.CanDropRange(IEnumerable<IMTreeCoreData> thats) =>
            ((IMTreeCoreData)this).CanDrop(thats.FirstOrDefault());

        /// <summary>
        /// A single drop is wrapped in a one-element array so that single and range drops go
        /// through DropRange alike.
        /// </summary>
        void IMTreeCoreData.Drop(IMTreeCoreData _that) =>
            ((IMTreeCoreData)this).DropRange(new IMTreeCoreData[] { _that });

        void IMTreeCoreData.Drop(string filename) { }

        void IMTreeCoreData.DropRange(IEnumerable<IMTreeCoreData> thats) { }

        bool IMTreeCoreData.CanContextMenu() =>
            true;

        IList<ICommand> IMTreeCoreData.GetCommands() =>
            new List<ICommand>();

        /// <summary>
        /// Orders by kind first, using the declared order of the enum members, then by header text
        /// with string.CompareTo, which compares by the current culture. A Folder and a Pou compare
        /// by kind whatever their names; two POUs named A and B compare by name and give a negative
        /// result.
        /// </summary>
        public int CompareTo(ICsManagedTreeItem that)
        {
            var rtn = 0;
            if((rtn = _GetE().CompareTo(that.E)) != 0)
                return rtn;
            if((rtn = _GetHeader().ToString().CompareTo(((IMTreeCoreData)that).Header.ToString())) != 0)
                return rtn;
            return 0;
        }

        /// <summary>
        /// A null other gives 1, so this item sorts after it. Items of other types are ordered by
        /// the GUIDs of their runtime types, which keeps each foreign type grouped.
        /// </summary>
        int IComparable<IMTreeCoreData>.CompareTo(IMTreeCoreData other)
        {
            if (other is null)
                return 1;
            if (!(other is ICsManagedTreeItem))
                return this.GetType().GUID.CompareTo(other.GetType().GUID);
            return CompareTo((ICsManagedTreeItem)other);
        }

        #endregion

        #region -- Method --

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name; nothing happens when there are no
        /// subscribers.
        /// </summary>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Turns a POU Name change into a Header change so that bound tree nodes refresh their
        /// text. All other POU properties are ignored here.
        /// </summary>
        private void OnPouPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(IPou.Name)))
                IvProp(nameof(IMTreeCoreData.Header));
        }

        public virtual void IvSelect()
        {

        }

        /// <summary>
        /// A POU opens its Origin in MW.MainTab rather than the POU itself, while the library
        /// manager opens directly. Any other data does nothing.
        /// </summary>
        public virtual void IvDoubleClick()
        {
            if (Data is IPou)
                MW.MainTab.Item_Show(((IPou)Data).Origin);
            if (Data is ICsLibraryManager)
                MW.MainTab.Item_Show((ICsLibraryManager)Data);
        }

        /// <summary>
        /// Enter behaves exactly like a double click.
        /// </summary>
        public virtual void IvKeyEnter()
        {
            IvDoubleClick();
        }

        /// <summary>
        /// A POU name is made unique within MC.Pro.CodeSys.Pous by GetUniqueName, compared by Name
        /// and given the POU being renamed, so the stored name may differ from newname. Folders
        /// rename themselves, and other data ignores the request.
        /// </summary>
        public virtual void IvRename(string newname)
        {
            if (Data is IPou)
            {
                var pou = (IPou)Data;

                pou.Name = MC.Pro.CodeSys.Pous.GetUniqueName(newname, _pou => _pou.Name, pou);
            }
            else if (Data is ICsFolder)
            {
                ((ICsFolder)Data).Rename(newname);
            }
        }

        #endregion
    }
}
