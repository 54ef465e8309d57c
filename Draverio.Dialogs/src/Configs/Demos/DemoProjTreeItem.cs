/*
 * Models one node of a read-only demo project tree, holding a node kind (E), a folder kind (F), a
 * parent link and a name. Path joins the names from the root down with dots, and that path becomes
 * the key under "DemoTree." in App.LS for the displayed header. The icon comes from a set of
 * static frozen bitmaps, checking the folder kind before the node kind. Every interaction hook of
 * IMTreeCoreData either refuses or does nothing, and CompareTo reports every pair as equal, so the
 * tree can only be viewed. The tree control owns the View property, and PropertyChanged is raised
 * only through IvProp.
 */
using Draverio.Common;
using Draverio.Common.Configs.Demos;
using Draverio.Common.UI.TreeViews;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.Dialogs.Configs.Demos
{
    /// <summary>
    /// 示例工程窗口控件。
    /// </summary>
    internal class DemoProjTreeItem : IDemoProjTreeItem, IMTreeCoreDataWithView
    {
        static DemoProjTreeItem()
        {
            // Loaded once per AppDomain, on first use of the type, and shared by every item. The
            // pack URIs resolve against the Draverio.View assembly, so that assembly must ship the
            // listed Tree images. Any exception thrown in this constructor surfaces as
            // TypeInitializationException, and the type stays unusable for the rest of the
            // AppDomain.
            Icon_Project = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Project.png"));
            Icon_Folder = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Folder.png"));
            Icon_LockedFolder = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/LockedFolder.png"));
            Icon_ProgramFolder = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/ProgramFolder.png"));
            Icon_FuncBlockFolder = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/FuncBlockFolder.png"));
            Icon_ModbusFolder = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/ModbusFolder.png"));
            Icon_ElemList = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/ElemList.png"));
            Icon_InitList = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/InitList.png"));
            Icon_MoniList = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/MoniList.png"));
            Icon_Program = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Program.png"));
            Icon_Network = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Network.png"));
            Icon_FuncBlock = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/FuncBlock.png"));
            Icon_Func = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Func.png"));
            Icon_UnitFolder = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/UnitFolder.png"));
            // Icon_Logical loads the same ProgramFolder.png as Icon_ProgramFolder, but as its own
            // BitmapImage instance.
            Icon_Logical = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/ProgramFolder.png"));
            Icon_Compare = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Compare.png"));
            Icon_Control = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Control.png"));
            Icon_Communication = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Communication.png"));
            Icon_Convert = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Convert.png"));
            Icon_Timer = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Timer.png"));
            Icon_Counter = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Counter.png"));
            Icon_Date = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Date.png"));
            Icon_Integer = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Integer.png"));
            Icon_Interuption = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Interuption.png"));
            Icon_Move = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Move.png"));
            Icon_Real = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Real.png"));
            Icon_Shift = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Shift.png"));
            Icon_Bit = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Bit.png"));
            Icon_List = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/List.png"));
            Icon_String = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/String.png"));
            // The field is named Icon_HighCount but loads HighCounter.png; the field name and the
            // file name differ.
            Icon_HighCount = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/HighCounter.png"));
            Icon_Pulse = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/Pulse.png"));
            Icon_PID = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/PID.png"));
            Icon_UnitIn = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/UnitIn.png"));
            Icon_UnitOut = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/UnitOut.png"));
            Icon_UnitOutRect = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Tree/UnitOutRect.png"));

            #region 冻结
            // A frozen Freezable can no longer be changed and can be read from any thread. That
            // matters because these static bitmaps are shared by every item and every tree that
            // shows them. Freezing must come after each bitmap is created, which is why it is a
            // separate block below all the loads.
            Icon_Project.Freeze();
            Icon_Folder.Freeze();
            Icon_LockedFolder.Freeze();
            Icon_ProgramFolder.Freeze();
            Icon_FuncBlockFolder.Freeze();
            Icon_ModbusFolder.Freeze();
            Icon_ElemList.Freeze();
            Icon_InitList.Freeze();
            Icon_MoniList.Freeze();
            Icon_Program.Freeze();
            Icon_Network.Freeze();
            Icon_FuncBlock.Freeze();
            Icon_Func.Freeze();
            Icon_UnitFolder.Freeze();
            Icon_Logical.Freeze();
            Icon_Compare.Freeze();
            Icon_Control.Freeze();
            Icon_Communication.Freeze();
            Icon_Convert.Freeze();
            Icon_Timer.Freeze();
            Icon_Counter.Freeze();
            Icon_Date.Freeze();
            Icon_Integer.Freeze();
            Icon_Interuption.Freeze();
            Icon_Move.Freeze();
            Icon_Real.Freeze();
            Icon_Shift.Freeze();
            Icon_Bit.Freeze();
            Icon_List.Freeze();
            Icon_String.Freeze();
            Icon_HighCount.Freeze();
            Icon_Pulse.Freeze();
            Icon_PID.Freeze();
            Icon_UnitIn.Freeze();
            Icon_UnitOut.Freeze();
            Icon_UnitOutRect.Freeze();
            #endregion
        }

        /// <summary>
        /// 创建示例工程窗口控件。
        /// </summary>
        /// <param name="_e">指定类型。</param>
        /// <param name="_f">指定文件夹类型。</param>
        /// <param name="_parent">归属窗口控件。</param>
        /// <param name="_name">节点名称。</param>
        public DemoProjTreeItem(Enum_DemoProjTreeItem _e, Enum_DemoProjTreeFolder _f, DemoProjTreeItem _parent, string _name)
        {
            // No argument is checked. A null _parent makes this item a root for Path, and the
            // caller must pass as _parent the item this node is added under, or Path and the
            // header key will not match the tree.
            this.e = _e;
            this.f = _f;
            this.parent = _parent;
            this.name = _name;
        }

        /// <summary>
        /// This is the node kind. _GetIcon reads it only when the folder kind matches none of the
        /// folder cases.
        /// </summary>
        private Enum_DemoProjTreeItem e;
        /// <summary>
        /// 获取节点类型。
        /// </summary>
        public Enum_DemoProjTreeItem E
        {
            get { return this.e; }
        }

        /// <summary>
        /// This is the folder kind, and _GetIcon checks it first. Leaf items built by
        /// DemoProjTreeView pass None here so that E decides their icon.
        /// </summary>
        private Enum_DemoProjTreeFolder f;
        /// <summary>
        /// 获取文件夹类型。
        /// </summary>
        public Enum_DemoProjTreeFolder F
        {
            get { return this.f; }
        }

        /// <summary>
        /// This parent link is what Path walks upward. The item is not added to the parent's
        /// children here; MTreeCore holds the actual child structure.
        /// </summary>
        private DemoProjTreeItem parent;
        /// <summary>
        /// 获取归属上级者。
        /// </summary>
        public DemoProjTreeItem Parent
        {
            get { return this.parent; }
        }

        private string name;
        /// <summary>
        /// 获取该示例名称。
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// 获取路径。
        /// </summary>
        public string Path
        {
            get
            {
                // A root returns its bare name. Every other item recurses to the root on each
                // read, so the cost grows with depth. For example, Sub1 under Sub under Program
                // under Project gives "Project.Program.Sub.Sub1".
                if (this.parent == null)
                    return this.Name;
                // Names are joined with "." and nothing is escaped, so a name that already
                // contains a dot would give the same path as a deeper node.
                return string.Format("{0}.{1}", this.parent.Path, this.Name);
            }
        }

        /// <summary>
        /// Header and Icon are recomputed on each read rather than cached. They are visible only
        /// through the interface.
        /// </summary>
        object IMTreeCoreData.Header
        {
            get { return this._GetHeader(); }
        }

        System.Windows.Media.ImageSource IMTreeCoreData.Icon
        {
            get { return this._GetIcon(); }
        }

        /// <summary>
        /// No item shows a tooltip or a tooltip preview.
        /// </summary>
        object IMTreeCoreData.ToolTip
        {
            get { return null; }
        }

        object IMTreeCoreData.ToolTipPreview
        {
            get { return null; }
        }

        protected object _GetHeader()
        {
            // For the main program leaf the key is "DemoTree.Project.Program.Main.Main". Whatever
            // the indexer returns is turned into text with ToString.
            return App.LS[string.Format("DemoTree.{0}", this.Path)].ToString();
        }

        protected System.Windows.Media.ImageSource _GetIcon()
        {
            // The folder type is checked first and wins over the node type. Only items whose F
            // matches none of these cases fall through to E. Program, Main and Sub share
            // the same folder icon.
            switch (this.f)
            {
                case Enum_DemoProjTreeFolder.Project:
                    return Icon_Project;
                case Enum_DemoProjTreeFolder.Program:
                case Enum_DemoProjTreeFolder.Main:
                case Enum_DemoProjTreeFolder.Sub:
                    return Icon_ProgramFolder;
                case Enum_DemoProjTreeFolder.FuncBlock:
                    return Icon_FuncBlockFolder;
                case Enum_DemoProjTreeFolder.Modbus:
                    return Icon_ModbusFolder;
                case Enum_DemoProjTreeFolder.ElemList:
                    return Icon_ElemList;
                case Enum_DemoProjTreeFolder.InitList:
                    return Icon_InitList;
                case Enum_DemoProjTreeFolder.MoniList:
                    return Icon_MoniList;
            }
            // This switch is reached for None and any other unlisted F value. An E value outside
            // these five cases yields null, which means the item has no icon.
            switch (this.e)
            {
                case Enum_DemoProjTreeItem.MainProgram:
                case Enum_DemoProjTreeItem.Program:
                    return Icon_Program;
                case Enum_DemoProjTreeItem.Network:
                    return Icon_Network;
                case Enum_DemoProjTreeItem.FuncBlock:
                    return Icon_FuncBlock;
                case Enum_DemoProjTreeItem.Func:
                    return Icon_Func;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The hooks from here to IvRename refuse or ignore everything. Items cannot be
        /// multi-selected, dragged or dropped onto, and they give no context menu. Select,
        /// double-click, Enter and rename notifications are ignored.
        /// </summary>
        bool IMTreeCoreData.CanSelectWith(IMTreeCoreData that)
        {
            return false;
        }

        bool IMTreeCoreData.CanDrag()
        {
            return false;
        }

        bool IMTreeCoreData.CanDrop(IMTreeCoreData that)
        {
            return false;
        }

        bool IMTreeCoreData.CanDrop(string filename)
        {
            return false;
        }

        bool IMTreeCoreData.CanDropRange(IEnumerable<IMTreeCoreData> thats)
        {
            return false;
        }

        void IMTreeCoreData.Drop(IMTreeCoreData that)
        {
            return;
        }

        void IMTreeCoreData.Drop(string filename)
        {
            return;
        }

        void IMTreeCoreData.DropRange(IEnumerable<IMTreeCoreData> thats)
        {
            return;
        }

        bool IMTreeCoreData.CanContextMenu()
        {
            return false;
        }

        IList<ICommand> IMTreeCoreData.GetCommands()
        {
            // A new empty array is returned on each call. An array satisfies IList, but it has a
            // fixed size, so a caller that tries to add to it gets NotSupportedException.
            return new ICommand[] { };
        }

        void IMTreeCoreData.IvSelect()
        {
            return;
        }

        void IMTreeCoreData.IvDoubleClick()
        {
            return;
        }

        void IMTreeCoreData.IvKeyEnter()
        {
            return;
        }

        void IMTreeCoreData.IvRename(string newname)
        {
            return;
        }

        int IComparable<IMTreeCoreData>.CompareTo(IMTreeCoreData other)
        {
            // Every pair compares as equal, so a sort by this comparison has no key to order by.
            // The order the user sees comes from the sequence of Add calls in DemoProjTreeView.
            return 0;
        }

        /// <summary>
        /// This auto-property is assigned from outside and is never read anywhere in this class.
        /// </summary>
        MTreeCore IMTreeCoreDataWithView.View { get; set; }

        #region 事件

        /// <summary>
        /// All data properties are fixed at construction, so this event carries changes only when
        /// IvProp is called.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 发生准备改变值的事件。
        /// </summary>
        /// <param name="name">指定参数名。</param>
        protected void IvProp(string name)
        {
            // IvProp raises the event with the given property name. When no handler is attached it
            // does nothing.
            if (this.PropertyChanged != null)
                this.PropertyChanged.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            return;
        }

        #endregion

        #region 公共图标集合

        /// <summary>
        /// These are mutable public static fields, assigned once in the static constructor and
        /// shared by all items; assigning a new value changes the icon for every item that uses it.
        /// _GetIcon returns only nine of them, so Folder, LockedFolder, UnitFolder and the second
        /// group below are never chosen by this class.
        /// </summary>
        public static System.Windows.Media.ImageSource Icon_Project;
        public static System.Windows.Media.ImageSource Icon_Folder;
        public static System.Windows.Media.ImageSource Icon_LockedFolder;
        public static System.Windows.Media.ImageSource Icon_ProgramFolder;
        public static System.Windows.Media.ImageSource Icon_FuncBlockFolder;
        public static System.Windows.Media.ImageSource Icon_ModbusFolder;
        public static System.Windows.Media.ImageSource Icon_ElemList;
        public static System.Windows.Media.ImageSource Icon_InitList;
        public static System.Windows.Media.ImageSource Icon_MoniList;
        public static System.Windows.Media.ImageSource Icon_Program;
        public static System.Windows.Media.ImageSource Icon_Network;
        public static System.Windows.Media.ImageSource Icon_FuncBlock;
        public static System.Windows.Media.ImageSource Icon_Func;
        public static System.Windows.Media.ImageSource Icon_UnitFolder;

        /// <summary>
        /// _GetIcon never returns any field from here to Icon_UnitOutRect.
        /// </summary>
        public static System.Windows.Media.ImageSource Icon_Logical;
        public static System.Windows.Media.ImageSource Icon_Compare;
        public static System.Windows.Media.ImageSource Icon_Control;
        public static System.Windows.Media.ImageSource Icon_Communication;
        public static System.Windows.Media.ImageSource Icon_Convert;
        public static System.Windows.Media.ImageSource Icon_Timer;
        public static System.Windows.Media.ImageSource Icon_Counter;
        public static System.Windows.Media.ImageSource Icon_Date;
        public static System.Windows.Media.ImageSource Icon_Integer;
        public static System.Windows.Media.ImageSource Icon_Interuption;
        public static System.Windows.Media.ImageSource Icon_Move;
        public static System.Windows.Media.ImageSource Icon_Real;
        public static System.Windows.Media.ImageSource Icon_Shift;
        public static System.Windows.Media.ImageSource Icon_Bit;
        public static System.Windows.Media.ImageSource Icon_List;
        public static System.Windows.Media.ImageSource Icon_String;
        public static System.Windows.Media.ImageSource Icon_HighCount;
        public static System.Windows.Media.ImageSource Icon_Pulse;
        public static System.Windows.Media.ImageSource Icon_PID;
        public static System.Windows.Media.ImageSource Icon_UnitIn;
        public static System.Windows.Media.ImageSource Icon_UnitOut;
        public static System.Windows.Media.ImageSource Icon_UnitOutRect;

        #endregion
    }
}
