/*
 * Wraps one node of the project tree. Each instance pairs an item kind (E), a folder kind (F) and
 * a data object, and gives the tree control the node's header, icon, tooltip, selection,
 * drag-and-drop, sort order and rename behaviour through IMTreeCoreData. Assigning Data subscribes
 * to that object's PropertyChanged, so renames and comment edits re-raise Header on the main
 * window's dispatcher. A drop is first checked by the CanDrop methods and gated by
 * App.MW.CheckPassword, then carried out by _DropRange_IgnorePassword. That method either moves
 * ladder networks through one LadCmdN command or rewrites the dotted Path of ladders, function
 * blocks and ST blocks.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.MotionControls.LadderAxis;
using Draverio.Common.Mains.Finds;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.STs;
using Draverio.Common.Properties;
using Draverio.Common.UI;
using Draverio.Common.UI.Themes;
using Draverio.Common.UI.TreeViews;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Histories;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.LLM.Gens;
using Draverio.View.Mains.Finds;
using Draverio.View.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Draverio.View.Mains.ProjTrees
{
    /// <summary>
    /// Presents one tree node to MTreeCore. The node's position in the tree is known only through
    /// View, which is assigned from outside through the View property. Parent, Path, IsRootFolder,
    /// _GatherFolder and HasReferenceAncestor all walk View and its Parent chain, so while View is
    /// null they give root-like or empty answers.
    /// </summary>
    public class ProjTreeItem : IProjTreeItem, IMTreeCoreDataWithView, IMTreeCoreData, INotifyPropertyChanged, IComparable<IMTreeCoreData>
    {

        /// <summary>
        /// Shared icon bitmaps, one instance per image for all nodes. The fields ending in _Light
        /// and _Dark are never returned by _GetIcon directly; the theme-aware properties further
        /// down choose one of each pair on every read.
        /// </summary>
        static public ImageSource Icon_Project;
        static public ImageSource Icon_Folder;
        static public ImageSource Icon_LockedFolder;
        static public ImageSource Icon_ProgramFolder;
        static public ImageSource Icon_FuncBlockFolder;
        static public ImageSource Icon_StBlockFolder;
        static public ImageSource Icon_ModbusFolder;
        static public ImageSource Icon_ElemList;
        static public ImageSource Icon_InitList;
        static public ImageSource Icon_MoniList;
        static public ImageSource Icon_Program;
        static public ImageSource Icon_Network_Light;
        static public ImageSource Icon_Network_Dark;
        static public ImageSource Icon_FuncBlock;
        static public ImageSource Icon_MacroList;
        static public ImageSource Icon_Func_Light;
        static public ImageSource Icon_Func_Dark;
        static public ImageSource Icon_Modbus;
        static public ImageSource Icon_Reference_Light;
        static public ImageSource Icon_Reference_Dark;
        static public ImageSource Icon_ST;
        static public ImageSource Icon_UnitFolder;
        static public ImageSource Icon_Logical;
        static public ImageSource Icon_Compare;
        static public ImageSource Icon_Control;
        static public ImageSource Icon_Communication;
        static public ImageSource Icon_Convert;
        static public ImageSource Icon_Timer;
        static public ImageSource Icon_Counter;
        static public ImageSource Icon_Date;
        static public ImageSource Icon_Integer;
        static public ImageSource Icon_Interuption;
        static public ImageSource Icon_Move;
        static public ImageSource Icon_Real;
        static public ImageSource Icon_Shift;
        static public ImageSource Icon_Bit;
        static public ImageSource Icon_List;
        static public ImageSource Icon_String;
        static public ImageSource Icon_HighCount;
        static public ImageSource Icon_Pulse;
        static public ImageSource Icon_PID;
        static public ImageSource Icon_DataControl;
        static public ImageSource Icon_AIChats;
        static public ImageSource Icon_UnitIn_Light;
        static public ImageSource Icon_UnitIn_Dark;
        static public ImageSource Icon_UnitOut_Light;
        static public ImageSource Icon_UnitOut_Dark;
        static public ImageSource Icon_UnitOutRect_Light;
        static public ImageSource Icon_UnitOutRect_Dark;
        static public ImageSource Icon_Device;
        static public ImageSource Icon_SystemConfig;
        static public ImageSource Icon_HardwareConfig;
        static public ImageSource Icon_PLC;
        static public ImageSource Icon_NC;
        static public ImageSource Icon_MCPanel;
        static public ImageSource Icon_ErrorPanel;
        static public ImageSource Icon_GCode;
        static public ImageSource Icon_GCodeSimulator;
        static public ImageSource Icon_Path_Editor;
        static public ImageSource Icon_Oscillscope;
        static public ImageSource Icon_Robot;
        static public ImageSource Icon_Module;
        static public ImageSource Icon_PlcAxis;
        static public ImageSource Icon_EtherCat;
        static public ImageSource Icon_UDVProject;
        static public ImageSource Icon_UDVScreen;
        static public ImageSource Icon_UDVWindow;
        static public ImageSource Icon_UDVHistory;
        static public ImageSource Icon_UDVAlert;

        /// <summary>
        /// Loads every icon once, from pack URIs in the Draverio.View assembly's Images/Tree and
        /// Images/MC resources, when the type is first used. An exception here makes the static
        /// constructor fail, and the runtime then reports a TypeInitializationException on every
        /// later use of the type.
        /// </summary>
        static ProjTreeItem()
        {

            Icon_Project = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Project.png"));
            Icon_Folder = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Folder.png"));
            Icon_LockedFolder = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/LockedFolder.png"));
            Icon_ProgramFolder = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/ProgramFolder.png"));
            Icon_FuncBlockFolder = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/FuncBlockFolder.png"));
            Icon_StBlockFolder = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/StBlockFolder.png"));
            Icon_ModbusFolder = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/ModbusFolder.png"));
            Icon_ElemList = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/ElemList.png"));
            Icon_InitList = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/InitList.png"));
            Icon_MoniList = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/MoniList.png"));
            Icon_Program = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Program.png"));
            Icon_Network_Light = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Network.png"));
            Icon_Network_Dark = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Dark/Network.png"));
            Icon_FuncBlock = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/FuncBlock.png"));
            Icon_MacroList = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/MacroList.png"));
            Icon_Func_Light = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Func.png"));
            Icon_Func_Dark = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Dark/Func.png"));
            Icon_Modbus = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Modbus.png"));
            Icon_Reference_Light = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Reference.png"));
            Icon_Reference_Dark = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Dark/Reference.png"));
            Icon_ST = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/ST.png"));
            Icon_UnitFolder = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/UnitFolder.png"));
            Icon_Logical = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/ProgramFolder.png"));
            Icon_Compare = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Compare.png"));
            Icon_Control = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Control.png"));
            Icon_Communication = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Communication.png"));
            Icon_Convert = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Convert.png"));
            Icon_Timer = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Timer.png"));
            Icon_Counter = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Counter.png"));
            Icon_Date = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Date.png"));
            Icon_Integer = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Integer.png"));
            Icon_Interuption = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Interuption.png"));
            Icon_Move = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Move.png"));
            Icon_Real = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Real.png"));
            Icon_Shift = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Shift.png"));
            Icon_Bit = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Bit.png"));
            Icon_List = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/List.png"));
            Icon_String = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/String.png"));
            Icon_HighCount = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/HighCounter.png"));
            Icon_Pulse = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Pulse.png"));
            Icon_PID = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/PID.png"));
            Icon_DataControl = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/DataControl.png"));
            Icon_AIChats = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/AIChats.png"));
            Icon_UnitIn_Light = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/UnitIn.png"));
            Icon_UnitIn_Dark = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Dark/UnitIn.png"));
            Icon_UnitOut_Light = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/UnitOut.png"));
            Icon_UnitOut_Dark = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Dark/UnitOut.png"));
            Icon_UnitOutRect_Light = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/UnitOutRect.png"));
            Icon_UnitOutRect_Dark = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Dark/UnitOutRect.png"));
            Icon_Device = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/MC/Device.png"));
            Icon_SystemConfig = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/MC/CommunicationConfig.png"));
            Icon_HardwareConfig = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/MC/HardwareConfig.png"));
            Icon_PLC = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/MC/PLC.png"));
            Icon_NC = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/MC/NC.png"));
            Icon_MCPanel = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/MC/MCPanel_En.png"));
            Icon_ErrorPanel = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/MC/ErrorPanel_En.png"));
            Icon_GCode = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/MC/GCode.png"));
            Icon_GCodeSimulator = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/MC/GCodeSimulator_En.png"));
            Icon_Path_Editor = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/MC/Path_Editor_En.png"));
            Icon_Oscillscope = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/MC/Oscillscope_En.png"));
            Icon_Robot = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/MC/Robot_En.png"));
            Icon_Module = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/MC/Module.png"));
            Icon_PlcAxis = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/MC/PlcAxis.png"));
            Icon_EtherCat = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/MC/EtherCAT.png"));
            Icon_UDVProject = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/UDVProject.png"));
            Icon_UDVScreen = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/UDVScreen.png"));
            Icon_UDVWindow = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/UDVWindow.png"));
            Icon_UDVHistory = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/UDVHistory.png"));
            Icon_UDVAlert = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/UDVAlert.png"));
            // The single tooltip control shared by all nodes is created here too; _GetToolTip only
            // reassigns its DataContext.
            CommonToolTip_Lad = new LadUnitTypeToolTip();

            // Freezing makes these bitmaps read-only. WPF needs that before a Freezable can be
            // used across threads, and it lets many tree nodes reuse one image without change
            // tracking.
            Icon_Project.Freeze();
            Icon_Folder.Freeze();
            Icon_LockedFolder.Freeze();
            Icon_ProgramFolder.Freeze();
            Icon_FuncBlockFolder.Freeze();
            Icon_StBlockFolder.Freeze();
            Icon_ModbusFolder.Freeze();
            Icon_ElemList.Freeze();
            Icon_InitList.Freeze();
            Icon_MoniList.Freeze();
            Icon_Program.Freeze();
            Icon_Network_Light.Freeze();
            Icon_Network_Dark.Freeze();
            Icon_FuncBlock.Freeze();
            Icon_MacroList.Freeze();
            Icon_Func_Light.Freeze();
            Icon_Func_Dark.Freeze();
            Icon_Modbus.Freeze();
            Icon_Reference_Light.Freeze();
            Icon_Reference_Dark.Freeze();
            Icon_ST.Freeze();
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
            Icon_DataControl.Freeze();
            Icon_UnitIn_Light.Freeze();
            Icon_UnitIn_Dark.Freeze();
            Icon_UnitOut_Light.Freeze();
            Icon_UnitOut_Dark.Freeze();
            Icon_UnitOutRect_Light.Freeze();
            Icon_UnitOutRect_Dark.Freeze();
            Icon_Device.Freeze();
            Icon_SystemConfig.Freeze();
            Icon_HardwareConfig.Freeze();
            Icon_PLC.Freeze();
            Icon_NC.Freeze();
            Icon_MCPanel.Freeze();
            Icon_ErrorPanel.Freeze();
            Icon_GCode.Freeze();
            Icon_GCodeSimulator.Freeze();
            Icon_Path_Editor.Freeze();
            Icon_Oscillscope.Freeze();
            Icon_Robot.Freeze();
            Icon_Module.Freeze();
            Icon_PlcAxis.Freeze();
            Icon_EtherCat.Freeze();
            Icon_UDVProject.Freeze();
            Icon_UDVScreen.Freeze();
            Icon_UDVWindow.Freeze();
            Icon_UDVHistory.Freeze();
            Icon_UDVAlert.Freeze();
        }

        /// <summary>
        /// Theme-aware icon, evaluated on every read, so the choice follows MUITheme.Now at that
        /// moment. When no theme is set, or IsBackgroundDark is false, the light image is returned.
        /// </summary>
        static public ImageSource Icon_Network => (MUITheme.Now?.IsBackgroundDark ?? false) ? Icon_Network_Dark : Icon_Network_Light;

        static public ImageSource Icon_Func => (MUITheme.Now?.IsBackgroundDark ?? false) ? Icon_Func_Dark : Icon_Func_Light;

        static public ImageSource Icon_UnitIn => (MUITheme.Now?.IsBackgroundDark ?? false) ? Icon_UnitIn_Dark : Icon_UnitIn_Light;

        static public ImageSource Icon_UnitOut => (MUITheme.Now?.IsBackgroundDark ?? false) ? Icon_UnitOut_Dark : Icon_UnitOut_Light;

        static public ImageSource Icon_UnitOutRect => (MUITheme.Now?.IsBackgroundDark ?? false) ? Icon_UnitOutRect_Dark : Icon_UnitOutRect_Light;

        static public ImageSource Icon_Reference => (MUITheme.Now?.IsBackgroundDark ?? false) ? Icon_Reference_Dark : Icon_Reference_Light;

        /// <summary>
        /// Static and therefore shared: only one LadUnitTypeToolTip exists, and whichever node
        /// asked for a tooltip last owns its DataContext.
        /// </summary>
        static private LadUnitTypeToolTip CommonToolTip_Lad;

        /// <summary>
        /// Item kind behind E. The constructor writes it directly; other writes go through _SetE so
        /// that listeners hear about E and Icon.
        /// </summary>
        private Enum_ProjTreeItem e;
        /// <summary>
        /// Folder kind behind F. _GetIcon checks it before e, and _GatherFolder treats its values
        /// as bit flags that can be OR-ed together.
        /// </summary>
        private Enum_ProjTreeFolder f;
        /// <summary>
        /// The domain object this node shows: a folder, ladder, network, function block, find
        /// result and so on. Only _SetData should replace it, because the PropertyChanged
        /// subscriptions have to move with it.
        /// </summary>
        private object data;
        /// <summary>
        /// The tree-control node that hosts this item; every position-based query starts from here.
        /// </summary>
        private MTreeCore view;
        /// <summary>
        /// Counter exposed as Tick; nothing in this class reads or changes it.
        /// </summary>
        private int tick;
        /// <summary>
        /// Text block created on first use and reused for every FindResult header, so repeated
        /// header reads rebuild its Inlines instead of allocating a new control.
        /// </summary>
        private MTextBlock ui_text;

        /// <summary>
        /// Returns the part of a dotted tree path below the marker folder. It finds the earliest
        /// occurrence of either of the two marker strings, skips to the first dot at or after it,
        /// then to the next dot, and returns what follows. Example: "Proj.Program.Main.Sub1" finds
        /// the marker at 5 and dots at 12 and 17, and yields "Sub1". With no marker, or fewer than
        /// two dots after it, the result is the empty string.
        /// </summary>
        static public string ToLadLocalPath(string path)
        {
            int idx = -1;
            for (int i = 0; i < 3; i++)
            {
                // Pass 0 locates the marker; passes 1 and 2 each advance to the next dot, so
                // exactly two dots are consumed after the marker.
                if (i == 0)
                {
                    int p0 = path.IndexOf("程序");
                    int p1 = path.IndexOf("Program");
                    int min = -1;
                    if (p0 >= 0)
                    {
                        if (min < 0 || min > p0) min = p0;
                    }
                    if (p1 >= 0)
                    {
                        if (min < 0 || min > p1) min = p1;
                    }
                    if (min < 0) break;
                    // Starting one position before the marker makes pass 1's IndexOf(idx + 1)
                    // search from exactly the marker's first character.
                    idx = min - 1;
                }
                else
                {
                    idx = path.IndexOf('.', idx + 1);
                    // Running out of dots leaves idx at -1, which the return below turns into an
                    // empty string.
                    if (idx < 0) break;
                }
            }
            // Example: "Proj.Program.Main" fails on pass 2 and returns empty. A path that reaches
            // only one level below the marker therefore gives an empty local prefix, which the
            // drop code treats as the top level.
            if (idx >= 0) return path.SafeSub(idx + 1);
            return string.Empty;
        }

        /// <summary>
        /// Function-block and ST paths follow the same rule as ladder paths; these wrappers only
        /// give the call sites matching names.
        /// </summary>
        static public string ToFbkLocalPath(string path)
        {
            return ToLadLocalPath(path);
        }

        static public string ToStLocalPath(string path)
        {
            return ToLadLocalPath(path);
        }

        /// <summary>
        /// Stores the kind directly but sends F and Data through their setters, so the new node is
        /// subscribed to its data object's PropertyChanged from the start.
        /// </summary>
        public ProjTreeItem(Enum_ProjTreeItem _e, Enum_ProjTreeFolder _f, object _data)
        {
            e = _e;
            F = _f;
            Data = _data;
        }

        /// <summary>
        /// Setting Data to null goes through _SetData, which detaches every handler from the old
        /// data object. The domain object's events then no longer hold a reference to this node.
        /// ui_text is simply dropped.
        /// </summary>
        public void Dispose()
        {
            Data = null;
            ui_text = null;
        }

        /// <summary>
        /// Changing E or F also raises Icon, because _GetIcon picks the image from them; Header is
        /// not raised again.
        /// </summary>
        public Enum_ProjTreeItem E { get => e; set => _SetE(value); }

        public Enum_ProjTreeFolder F { get => f; set => _SetF(value); }

        /// <summary>
        /// Every assignment, even of the same object, unsubscribes from the old value, subscribes
        /// to the new one and raises Data, Icon and Header.
        /// </summary>
        public object Data { get => data; set => _SetData(value); }

        /// <summary>
        /// Stores the node and raises only View. Icon and Header are not refreshed, although Parent
        /// and Path depend on the tree position.
        /// </summary>
        public MTreeCore View { get => view; set => _SetView(value); }

        /// <summary>
        /// The explicit interface members forward to the protected helpers, so the tree reads
        /// header, icon and tooltips only through IMTreeCoreData.
        /// </summary>
        object IMTreeCoreData.Header { get => _GetHeader(); }

        ImageSource IMTreeCoreData.Icon { get => _GetIcon(); }

        object IMTreeCoreData.ToolTipPreview
        {
            get => _GetToolTipPreview();
        }

        object IMTreeCoreData.ToolTip
        {
            get => _GetToolTip();
        }

        /// <summary>
        /// The item of the enclosing tree node. It is null when there is no View, when the node is
        /// a root, or when the parent node's data is not an IProjTreeItem.
        /// </summary>
        public IProjTreeItem Parent
        {
            get => View?.Parent?.Data as IProjTreeItem;
        }

        /// <summary>
        /// False only when the parent is a folder whose F equals Sub, FuncBlock or StBlock. Every
        /// other case, including having no parent at all, counts as a root folder. F is compared
        /// with ==, so a parent whose F combines several flags counts as root.
        /// </summary>
        public bool IsRootFolder
        {
            get
            {
                IProjTreeItem _parent = Parent;
                if (_parent == null) return true;
                if (_parent.E != Enum_ProjTreeItem.Folder) return true;
                if (_parent.F == Enum_ProjTreeFolder.Sub) return false;
                if (_parent.F == Enum_ProjTreeFolder.FuncBlock) return false;
                if (_parent.F == Enum_ProjTreeFolder.StBlock) return false;
                return true;
            }
        }

        public int Tick { get => tick; set => tick = value; }

        /// <summary>
        /// Recomputed on each read by walking up through Parent, so it always reflects the current
        /// tree position and headers.
        /// </summary>
        public string Path { get => _GetPath(); }

        //\brief 获取树项显示。
        protected object _GetHeader()
        {
            // The first matching type wins, so the order matters for data objects that implement
            // several of these interfaces. Most branches return a string; FindResult returns a
            // text block, and the final fallback returns Data itself.
            if (Data is IProjTreeFolder _folder) return _folder.Name;
            if (Data is ILad _lad) return _lad.ToString();
            // A network without a comment shows the localized Network label and its ID. With a
            // comment it shows the ID, a colon and GetCommentFirstLine(); for ID 4 the header
            // starts with "4:".
            if (Data is ILadNet _net) return string.IsNullOrEmpty(_net.Comment) ?
                $"{Resources.Network} - {_net.ID}" : $"{_net.ID}:{_net.GetCommentFirstLine()}";
            if (Data is ILadUnitOutline _lu) return _lu.ToString();
            // Instruction palette entries: the listed basic contact and coil kinds replace the
            // name with an ASCII-art symbol, every other kind keeps its Name, and the description
            // is appended after a space.
            if (Data is ILadUnitType _lu_type)
            {
                string ls = _lu_type.Name;
                string ss = _lu_type.Description;
                switch (_lu_type.E)
                {
                    case Enum_ILadUnitType.LD:
                        ls = "-| |-";
                        break;
                    case Enum_ILadUnitType.LDI:
                        ls = "-|/|-";
                        break;
                    case Enum_ILadUnitType.LDIM:
                        ls = "-|||-";
                        break;
                    case Enum_ILadUnitType.LDIIM:
                        ls = "-|/||-";
                        break;
                    case Enum_ILadUnitType.LDP:
                        ls = "-|↑|-";
                        break;
                    case Enum_ILadUnitType.LDF:
                        ls = "-|↓|-";
                        break;
                    case Enum_ILadUnitType.LDPI:
                        ls = "-|/↑|-";
                        break;
                    case Enum_ILadUnitType.LDFI:
                        ls = "-|/↓|-";
                        break;
                    case Enum_ILadUnitType.MEP:
                        ls = "-↑-";
                        break;
                    case Enum_ILadUnitType.MEF:
                        ls = "-↓-";
                        break;
                    case Enum_ILadUnitType.INV:
                        ls = "-/-";
                        break;
                    case Enum_ILadUnitType.OUT:
                        ls = "-( )-";
                        break;
                    case Enum_ILadUnitType.OUTIM:
                        ls = "-(I)-";
                        break;
                    case Enum_ILadUnitType.SET:
                        ls = "-(S)-";
                        break;
                    case Enum_ILadUnitType.SETIM:
                        ls = "-(SI)-";
                        break;
                    case Enum_ILadUnitType.RST:
                        ls = "-(R)-";
                        break;
                    case Enum_ILadUnitType.RSTIM:
                        ls = "-(RI)-";
                        break;
                }
                // Example: an LDP type whose Description is "rise" shows as "-|↑|- rise"; an empty
                // description leaves a trailing space.
                return $"{ls} {ss}";
            }
            // STL and FBD palette entries take their description from the linked ladder type, and
            // use an empty string when LadType is null.
            if (Data is IStlUnitType _stl_type)
            {
                string l = _stl_type.Name;
                string s = _stl_type.LadType?.Description ?? string.Empty;
                return $"{l} {s}";
            }
            if (Data is IFbdUnitType _fbd_type)
            {
                string l = _fbd_type.Name;
                string s = _fbd_type.LadType?.Description ?? string.Empty;
                return $"{l} {s}";
            }
            if (Data is IFuncBlock _fbk) return _fbk.ToString();
            // GetMarks splits the match text into pieces that alternate between plain and
            // highlighted. The runs are rebuilt inside the shared ui_text each time the header is
            // read.
            if (Data is FindResult _res)
            {
                IList<string> marks = _res.GetMarks();
                if (ui_text == null) ui_text = new MTextBlock();
                ui_text.Inlines.Clear();
                for (int j = 0; j < marks.Count(); j++)
                {
                    Run _r = new Run();
                    _r.Text = marks[j];
                    // Odd indices are bold: the marks ["set ", "X0", " on"] render X0 in bold
                    // between two plain runs.
                    if ((j & 1) != 0) _r.FontWeight = System.Windows.FontWeights.Bold;
                    ui_text.Inlines.Add(_r);
                }
                return ui_text;
            }
            if (Data is IGFile _gfile) return _gfile.Name;
            if (Data is ILadderAxis _axis) return _axis.Name;
            if (Data is IUDVScreen _scr) return _scr.ToString();
            // d3 pads the ID to three digits, so ID 7 named Temp shows as "007:Temp"; IDs above
            // 999 print in full.
            if (Data is IUDVHistory _history) return string.Format("{0:d3}:{1}", _history.ID, _history.Name);
            // Each alert kind gets a one-letter prefix (B, W, D) and a two-digit ID; bit alert 3
            // named Door shows as "B03:Door".
            if (Data is IUDVBitAlert _bit_alert) return string.Format("B{0:d2}:{1}", _bit_alert.ID, _bit_alert.Name);
            if (Data is IUDVCmpAlert _cmp_alert) return string.Format("W{0:d2}:{1}", _cmp_alert.ID, _cmp_alert.Name);
            if (Data is IUDVDisAlert _dis_alert) return string.Format("D{0:d2}:{1}", _dis_alert.ID, _dis_alert.Name);
            // The master station label depends on IsEnable; OnEtherCatConfigPropertyChanged raises
            // Header again when that flag changes.
            if (Data is IEtherCatConfig _etcfg) return _etcfg.IsEnable ? Resources.MC_EtherCat_Master_Station : Resources.MC_EtherCat_Master_Station_Unused;
            if (Data is IEtherCatSlave _slave) return _slave.Type;
            // Any other data is handed to the tree as it is, so null data gives a null header.
            return Data;
        }

        /// <summary>
        /// Joins headers from the root down with dots: a root "Proj", a folder "Program" and a
        /// folder "Main" under it give "Proj.Program.Main". Each level calls Parent.Path, so the
        /// cost grows with depth. A root whose header is null gives an empty string.
        /// </summary>
        protected string _GetPath()
        {
            if (Parent == null) return _GetHeader()?.ToString() ?? string.Empty;
            return $"{Parent.Path}.{_GetHeader()}";
        }

        //\brief 获取树项提示。
        protected object _GetToolTipPreview()
        {
            // Only ladder instruction types get a preview, and the tree receives the type object
            // itself.
            if (data is ILadUnitType) return data;
            return null;
        }

        /// <summary>
        /// Rebinds the one shared tooltip to this node's data before returning it, so every ladder
        /// instruction node returns the same control instance.
        /// </summary>
        protected object _GetToolTip()
        {
            if (data is ILadUnitType)
            {
                CommonToolTip_Lad.DataContext = data;
                return CommonToolTip_Lad;
            }
            return null;
        }

        //\brief 获取树项图标。
        protected ImageSource _GetIcon()
        {
            // The folder kind is checked first, so a node whose F matches one of these cases gets
            // the folder icon whatever its E. Values not listed here fall through to the item-kind
            // switch.
            switch (f)
            {
                case Enum_ProjTreeFolder.Project: return Icon_Project;
                case Enum_ProjTreeFolder.Program: case Enum_ProjTreeFolder.Main: case Enum_ProjTreeFolder.Sub: return Icon_ProgramFolder;
                case Enum_ProjTreeFolder.FuncBlock: return Icon_FuncBlockFolder;
                case Enum_ProjTreeFolder.StBlock: return Icon_StBlockFolder;
                case Enum_ProjTreeFolder.Modbus_SDO: case Enum_ProjTreeFolder.Modbus: return Icon_ModbusFolder;
                case Enum_ProjTreeFolder.ElemList: return Icon_ElemList;
                case Enum_ProjTreeFolder.InitList: return Icon_InitList;
                case Enum_ProjTreeFolder.MoniList: return Icon_MoniList;
                case Enum_ProjTreeFolder.Inst: return Icon_UnitFolder;
                case Enum_ProjTreeFolder.Reference: return Icon_Reference;
                case Enum_ProjTreeFolder.Device: return Icon_Device;
                case Enum_ProjTreeFolder.PLC: return Icon_PLC;
                case Enum_ProjTreeFolder.Motion: return Icon_NC;
                case Enum_ProjTreeFolder.IO_Device: case Enum_ProjTreeFolder.PLCControlAxis: case Enum_ProjTreeFolder.GCode: return Icon_Folder;
                case Enum_ProjTreeFolder.UDV_Project: return Icon_UDVProject;
                case Enum_ProjTreeFolder.UDV_Screen: return Icon_UDVScreen;
                case Enum_ProjTreeFolder.UDV_Window: return Icon_UDVWindow;
                case Enum_ProjTreeFolder.UDV_History: return Icon_UDVHistory;
                case Enum_ProjTreeFolder.UDV_Alert: return Icon_UDVAlert;
            }
            // Item-kind icons; Network, Func and Reference go through the theme-aware properties.
            switch (e)
            {
                case Enum_ProjTreeItem.Program: case Enum_ProjTreeItem.MainProgram:
                    return Icon_Program;
                case Enum_ProjTreeItem.Network: return Icon_Network;
                case Enum_ProjTreeItem.FuncBlock:
                    // A function block flagged IsMacroList gets its own icon instead of the normal
                    // block icon.
                    if (data is IFuncBlock _fbk_m && _fbk_m.IsMacroList) return Icon_MacroList;
                    return Icon_FuncBlock;
                case Enum_ProjTreeItem.Func: return Icon_Func;
                case Enum_ProjTreeItem.StBlock: return Icon_ST;
                case Enum_ProjTreeItem.Modbus:
                case Enum_ProjTreeItem.Modbus_SDO:
                    return Icon_Modbus;
                case Enum_ProjTreeItem.Reference:
                    return Icon_Reference;
                case Enum_ProjTreeItem.SystemConfig:
                    return Icon_SystemConfig;
                case Enum_ProjTreeItem.HardwareConfig:
                    return Icon_HardwareConfig;
                case Enum_ProjTreeItem.PLCControlAxis:
                    return Icon_PlcAxis;
                case Enum_ProjTreeItem.AIChats:
                    return Icon_AIChats;
                case Enum_ProjTreeItem.MC_Params:
                    return Icon_NC;
                case Enum_ProjTreeItem.MC_Panel:
                    return Icon_MCPanel;
                case Enum_ProjTreeItem.MC_Alert:
                    return Icon_ErrorPanel;
                case Enum_ProjTreeItem.MC_RouteSimulate:
                    return Icon_GCodeSimulator;
                case Enum_ProjTreeItem.MC_CADEditor:
                    return Icon_Path_Editor;
                case Enum_ProjTreeItem.MC_Oscilloscope:
                    return Icon_Oscillscope;
                case Enum_ProjTreeItem.MC_RobotSimulate:
                    return Icon_Robot;
                case Enum_ProjTreeItem.MC_CpuModule:
                    return Icon_Module;
                case Enum_ProjTreeItem.MC_GCode:
                    return Icon_GCode;
                case Enum_ProjTreeItem.MC_EtherCatMaster:
                    return Icon_EtherCat;
                case Enum_ProjTreeItem.UDV_Screen:
                    return Icon_UDVScreen;
                case Enum_ProjTreeItem.UDV_Window:
                    return Icon_UDVWindow;
                case Enum_ProjTreeItem.UDV_History:
                    return Icon_UDVHistory;
                case Enum_ProjTreeItem.UDV_Alert:
                    return Icon_UDVAlert;
            }
            // Instruction category nodes in the palette pick an icon by outline kind; kinds not
            // listed continue to the checks below.
            if (data is ILadUnitOutline _otl)
            {
                switch (_otl.E)
                {
                    case Enum_ILadUnitOutline.LogicOperation:
                        return Icon_Logical;
                    case Enum_ILadUnitOutline.Compare:
                        return Icon_Compare;
                    case Enum_ILadUnitOutline.Convert:
                        return Icon_Convert;
                    case Enum_ILadUnitOutline.ProgramControl:
                        return Icon_Control;
                    case Enum_ILadUnitOutline.RealTime:
                        return Icon_Date;
                    case Enum_ILadUnitOutline.Interrupt:
                        return Icon_Interuption;
                    case Enum_ILadUnitOutline.BitOperation:
                        return Icon_Bit;
                    case Enum_ILadUnitOutline.IntegerCalculation:
                        return Icon_Integer;
                    case Enum_ILadUnitOutline.FloatCalculation:
                        return Icon_Real;
                    case Enum_ILadUnitOutline.Move:
                        return Icon_Move;
                    case Enum_ILadUnitOutline.Timer:
                        return Icon_Timer;
                    case Enum_ILadUnitOutline.Counter:
                        return Icon_Counter;
                    case Enum_ILadUnitOutline.List:
                        return Icon_List;
                    case Enum_ILadUnitOutline.String:
                        return Icon_String;
                    case Enum_ILadUnitOutline.Shift:
                        return Icon_Shift;
                    case Enum_ILadUnitOutline.Communication:
                        return Icon_Communication;
                    case Enum_ILadUnitOutline.HighCount:
                        return Icon_HighCount;
                    case Enum_ILadUnitOutline.Pulse:
                        return Icon_Pulse;
                    case Enum_ILadUnitOutline.PID:
                        return Icon_PID;
                    case Enum_ILadUnitOutline.DataControl:
                        return Icon_DataControl;
                }
            }
            // Instruction types pick an icon by shape; a null Shape, or a shape not listed, falls
            // back to the input icon.
            if (data is ILadUnitType _lu)
            {
                switch (_lu?.Shape?.E)
                {
                    case Enum_ILadUnitShape.Input:
                        return Icon_UnitIn;
                    case Enum_ILadUnitShape.Output:
                        return Icon_UnitOut;
                    case Enum_ILadUnitShape.OutputRect:
                        return Icon_UnitOutRect;
                }
                return Icon_UnitIn;
            }
            if (data is IStlUnitType) return Icon_UnitOutRect;
            if (data is IFbdUnitType) return Icon_UnitOutRect;
            // EtherCAT slaves supply their own icon; anything else that matched nothing gets no
            // icon (null).
            if (data is IEtherCatSlave _slave) return _slave.Icon;
            return null;
        }

        //\brief 设置树项类别。
        protected void _SetE(Enum_ProjTreeItem value)
        {
            // Raises E and then Icon, so a bound tree redraws the image that depends on the kind.
            e = value;
            IvProp("E");
            IvProp("Icon");
        }

        //\brief 设置树项文件夹类别。
        protected void _SetF(Enum_ProjTreeFolder value)
        {
            // Same pattern as _SetE; F decides the first icon switch.
            f = value;
            IvProp("F");
            IvProp("Icon");
        }

        //\brief 设置树项数据。
        protected void _SetData(object value)
        {
            // Handlers are detached first, while data still holds the old object, because each
            // removal has to reach the same instance the handler was added to. Removing a C# event
            // handler that was never added does nothing, so these checks need no extra guard.
            if (data is IProjTreeFolder _folder) _folder.PropertyChanged -= OnFolderPropertyChanged;
            if (data is ILad _lad) _lad.PropertyChanged -= OnLadPropertyChanged;
            if (data is ILadNet _net) _net.PropertyChanged -= OnNetPropertyChanged;
            if (data is IFuncBlock _fbk) _fbk.PropertyChanged -= OnFbkPropertyChanged;
            if (data is IModbus _mbs) _mbs.PropertyChanged -= OnMbsPropertyChanged;
            if (data is ISDOModbus _sdo) _sdo.PropertyChanged -= OnMbsPropertyChanged;
            if (data is ILadderAxis _axis) _axis.PropertyChanged -= OnLadderAxisPropertyChanged;
            if (data is IEtherCatConfig _etcfg) _etcfg.PropertyChanged -= OnEtherCatConfigPropertyChanged;
            if (data is IEtherCatSlave _slave) _slave.PropertyChanged -= OnEtherCatSlavePropertyChanged;
            if (data is IUDVScreen _scr) _scr.PropertyChanged -= OnUDVScreenPropertyChanged;
            if (data is IUDVHistory _history) _history.PropertyChanged -= OnUDVHistoryPropertyChanged;
            data = value;
            // Attaches to the new value, one handler for each interface the object implements.
            // ISDOModbus reuses the Modbus handler because both react only to Name.
            if (data is IProjTreeFolder _folder2) _folder2.PropertyChanged += OnFolderPropertyChanged;
            if (data is ILad _lad2) _lad2.PropertyChanged += OnLadPropertyChanged;
            if (data is ILadNet _net2) _net2.PropertyChanged += OnNetPropertyChanged;
            if (data is IFuncBlock _fbk2) _fbk2.PropertyChanged += OnFbkPropertyChanged;
            if (data is IModbus _mbs2) _mbs2.PropertyChanged += OnMbsPropertyChanged;
            if (data is ISDOModbus _sdo2) _sdo2.PropertyChanged += OnMbsPropertyChanged;
            if (data is ILadderAxis _axis2) _axis2.PropertyChanged += OnLadderAxisPropertyChanged;
            if (data is IEtherCatConfig _etcfg2) _etcfg2.PropertyChanged += OnEtherCatConfigPropertyChanged;
            if (data is IEtherCatSlave _slave2) _slave2.PropertyChanged += OnEtherCatSlavePropertyChanged;
            if (data is IUDVScreen _scr2) _scr2.PropertyChanged += OnUDVScreenPropertyChanged;
            if (data is IUDVHistory _history2) _history2.PropertyChanged += OnUDVHistoryPropertyChanged;
            // Header and Icon are raised along with Data because both are computed from it.
            IvProp("Data");
            IvProp("Icon");
            IvProp("Header");
        }

        /// <summary>
        /// Stores the host node; values that depend on it, such as Parent and Path, are not raised
        /// here.
        /// </summary>
        protected void _SetView(MTreeCore value)
        {
            view = value;
            IvProp("View");
        }

        /// <summary>
        /// Combines this node's folder kind with those of its folder ancestors. Walking up from
        /// View, it skips itself, ORs in each folder's F and stops at the first ancestor that is
        /// not a folder. Example: a user folder nested in a Sub folder returns its own F OR Sub,
        /// which _SeemAs then reads as a program.
        /// </summary>
        protected Enum_ProjTreeFolder _GatherFolder()
        {
            Enum_ProjTreeFolder _f = f;
            for (MTreeCore tree = view; tree != null; tree = tree.Parent)
                if (tree.Data is ProjTreeItem _item)
                {
                    // continue still moves on to the parent through the loop header, so only this
                    // node itself is skipped.
                    if (_item == this) continue;
                    // Any ancestor that is not a folder ends the walk, so folder kinds above a
                    // program or block node are never included.
                    if (_item.E != Enum_ProjTreeItem.Folder) break;
                    _f |= _item.F;
                }
            return _f;
        }

        /// <summary>
        /// Maps a folder to the kind of content it holds, so folders can be selected, dragged and
        /// dropped together with that content; non-folders report E unchanged. Checks run Main,
        /// Sub, FuncBlock, StBlock in that order, so a mixed flag set resolves to the first of
        /// these it contains, and a folder with none of them is None.
        /// </summary>
        protected Enum_ProjTreeItem _SeemAs()
        {
            if (e != Enum_ProjTreeItem.Folder) return e;
            Enum_ProjTreeFolder _folder = _GatherFolder();
            if ((_folder & Enum_ProjTreeFolder.Main) != 0) return Enum_ProjTreeItem.MainProgram;
            if ((_folder & Enum_ProjTreeFolder.Sub) != 0) return Enum_ProjTreeItem.Program;
            if ((_folder & Enum_ProjTreeFolder.FuncBlock) != 0) return Enum_ProjTreeItem.FuncBlock;
            if ((_folder & Enum_ProjTreeFolder.StBlock) != 0) return Enum_ProjTreeItem.StBlock;
            return Enum_ProjTreeItem.None;
        }

        /// <summary>
        /// Both tree relations delegate to the view nodes and answer false when this node has no
        /// view.
        /// </summary>
        protected bool IsAncestorOf(ProjTreeItem that)
        {
            return view?.IsAncestorOf(that?.view) ?? false;
        }

        protected bool IsChildOf(ProjTreeItem that)
        {
            return view?.IsChildOf(that?.view) ?? false;
        }

        /// <summary>
        /// Multi-selection is allowed only between compatible kinds: programs with programs (main
        /// or sub, including folders that _SeemAs treats as programs), networks with networks,
        /// function blocks with function blocks, and Modbus or SDO Modbus entries with their own
        /// kind. Any other pairing, and any object that is not a ProjTreeItem, returns false.
        /// </summary>
        bool IMTreeCoreData.CanSelectWith(IMTreeCoreData _that)
        {
            if (!(_that is ProjTreeItem that)) return false;
            Enum_ProjTreeItem s_e = _SeemAs();
            Enum_ProjTreeItem t_e = that._SeemAs();
            if (s_e == Enum_ProjTreeItem.Program || s_e == Enum_ProjTreeItem.MainProgram) if (t_e == Enum_ProjTreeItem.Program || t_e == Enum_ProjTreeItem.MainProgram) return true;
            if (s_e == Enum_ProjTreeItem.Network && t_e == Enum_ProjTreeItem.Network) return true;
            if (s_e == Enum_ProjTreeItem.FuncBlock && t_e == Enum_ProjTreeItem.FuncBlock) return true;
            // Using the raw E here gives the same result as _SeemAs would, since _SeemAs never
            // maps a folder to a Modbus kind.
            if (E == Enum_ProjTreeItem.Modbus && that.E == Enum_ProjTreeItem.Modbus) return true;
            if (E == Enum_ProjTreeItem.Modbus_SDO && that.E == Enum_ProjTreeItem.Modbus_SDO) return true;
            return false;
        }

        /// <summary>
        /// A folder can be dragged only if it is a Sub, FuncBlock or StBlock folder nested inside
        /// another folder of those kinds and not under a Reference node. Program, Network,
        /// FuncBlock, Func and Inst items can always be dragged; every other kind, MainProgram and
        /// StBlock items included, cannot.
        /// </summary>
        bool IMTreeCoreData.CanDrag()
        {
            switch (e)
            {
                case Enum_ProjTreeItem.Folder:
                    if (HasReferenceAncestor()) return false;
                    if (f == Enum_ProjTreeFolder.Sub || f == Enum_ProjTreeFolder.FuncBlock || f == Enum_ProjTreeFolder.StBlock) return !IsRootFolder;
                    return false;
                case Enum_ProjTreeItem.Program:
                case Enum_ProjTreeItem.Network:
                case Enum_ProjTreeItem.FuncBlock:
                case Enum_ProjTreeItem.Func:
                case Enum_ProjTreeItem.Inst:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Here this is the drop target and that is the dragged item. The target must not lie
        /// inside the dragged item's subtree, the dragged item must not come from under a Reference
        /// node, and Func items are never accepted; after those checks the kind pairs below decide.
        /// </summary>
        bool IMTreeCoreData.CanDrop(IMTreeCoreData _that)
        {
            if (!(_that is ProjTreeItem that)) return false;
            // Without this check a folder could be dropped into one of its own descendants.
            if (IsChildOf(that)) return false;
            Enum_ProjTreeItem s_e = _SeemAs();
            Enum_ProjTreeItem t_e = that._SeemAs();
            if (that.HasReferenceAncestor()) return false;
            if (that.E == Enum_ProjTreeItem.Func) return false;
            // Networks can be dropped on a program, where they are appended, or on a network,
            // where they are inserted at its position; these match the two target cases in
            // _DropRange_IgnorePassword.
            if (E == Enum_ProjTreeItem.Program && that.E == Enum_ProjTreeItem.Network) return true;
            if (E == Enum_ProjTreeItem.MainProgram && that.E == Enum_ProjTreeItem.Network) return true;
            if (E == Enum_ProjTreeItem.Network && that.E == Enum_ProjTreeItem.Network) return true;
            // Folders of program, block and ST kind accept items and folders of the same seen
            // kind. A MainProgram target is not in this list, so a program cannot be dropped onto
            // the main program.
            if (E == Enum_ProjTreeItem.Folder && s_e == Enum_ProjTreeItem.Program && t_e == Enum_ProjTreeItem.Program) return true;
            if (E == Enum_ProjTreeItem.Folder && s_e == Enum_ProjTreeItem.FuncBlock && t_e == Enum_ProjTreeItem.FuncBlock) return true;
            if (E == Enum_ProjTreeItem.Folder && s_e == Enum_ProjTreeItem.StBlock && t_e == Enum_ProjTreeItem.StBlock) return true;
            if (E == Enum_ProjTreeItem.Program && that.E == Enum_ProjTreeItem.Program) return true;
            if (E == Enum_ProjTreeItem.FuncBlock && that.E == Enum_ProjTreeItem.FuncBlock) return true;
            if (E == Enum_ProjTreeItem.StBlock && that.E == Enum_ProjTreeItem.StBlock) return true;
            return false;
        }

        /// <summary>
        /// File drops are not supported; Drop(string) below is empty to match.
        /// </summary>
        bool IMTreeCoreData.CanDrop(string filename)
        {
            return false;
        }

        /// <summary>
        /// Only the first dragged item is checked; CanSelectWith limits which kinds can be selected
        /// together. An empty collection passes null, which fails the type test and returns false.
        /// </summary>
        bool IMTreeCoreData.CanDropRange(IEnumerable<IMTreeCoreData> thats)
        {
            return (this as IMTreeCoreData).CanDrop(thats.FirstOrDefault());
        }

        /// <summary>
        /// A single drop is handled as a one-element range, so both paths share the password check.
        /// </summary>
        void IMTreeCoreData.Drop(IMTreeCoreData _that)
        {
            (this as IMTreeCoreData).DropRange(new IMTreeCoreData[] { _that });
        }

        void IMTreeCoreData.Drop(string filename)
        {
        }

        /// <summary>
        /// Builds the list of affected items, this target first and then each dragged ProjTreeItem,
        /// and hands it to App.MW.CheckPassword. The move itself runs only inside the callback
        /// passed there, never directly here.
        /// </summary>
        void IMTreeCoreData.DropRange(IEnumerable<IMTreeCoreData> thats)
        {
            List<IProjTreeItem> items = new List<IProjTreeItem>();
            items.Add(this);
            foreach (IMTreeCoreData item in thats)
                if (item is ProjTreeItem _item)
                {
                    items.Add(_item);
                }
            App.MW.CheckPassword(items, () =>
            {
                _DropRange_IgnorePassword(thats);
            });
        }

        /// <summary>
        /// Every node allows a context menu, but GetCommands supplies no commands of its own.
        /// </summary>
        bool IMTreeCoreData.CanContextMenu()
        {
            return true;
        }

        /// <summary>
        /// Returns a new empty list on each call, so the caller can add to it without affecting
        /// other nodes.
        /// </summary>
        IList<System.Windows.Input.ICommand> IMTreeCoreData.GetCommands()
        {
            return new List<System.Windows.Input.ICommand>();
        }

        /// <summary>
        /// Performs the move without asking for a password. The first dragged item's seen kind
        /// picks the branch: Network moves networks between or within ladders through one LadCmdN,
        /// while Program, FuncBlock and StBlock rewrite the dotted Path of every ladder, block or
        /// ST found under the dragged nodes. Any other kind does nothing.
        /// </summary>
        protected void _DropRange_IgnorePassword(IEnumerable<IMTreeCoreData> thats)
        {
            IMTreeCoreData that_0 = thats.FirstOrDefault();
            if (!(that_0 is ProjTreeItem that)) return;
            Enum_ProjTreeItem s_e = _SeemAs();
            Enum_ProjTreeItem t_e = that._SeemAs();
            switch (t_e)
            {
                case Enum_ProjTreeItem.Network:
                    {
                        List<ILadNet> nets = new List<ILadNet>();
                        ILad target_lad = null;
                        int target_net_id = -1;
                        // Works out where the networks go. Dropping on a program appends after its
                        // last network (ID = Count); dropping on a network inserts at that
                        // network's ID in its parent ladder. Any other target leaves target_lad
                        // null, and the drop is ignored.
                        switch (E)
                        {
                            case Enum_ProjTreeItem.Program:
                            case Enum_ProjTreeItem.MainProgram:
                                if (Data is ILad _ladder) target_net_id = (target_lad = _ladder).Count;
                                break;
                            case Enum_ProjTreeItem.Network:
                                if (Data is ILadNet _network) { target_lad = _network.Parent; target_net_id = _network.ID; };
                                break;
                        }
                        foreach (IMTreeCoreData item in thats)
                            if (item is ProjTreeItem _item)
                            {
                                if (_item.Data is ILadNet _net) nets.Add(_net);
                            }
                        if (target_lad != null && target_net_id >= 0)
                        {
                            // Sorting by owning ladder KeyID and then by network ID keeps networks
                            // in source order and puts each source ladder's networks next to each
                            // other. The removal loop below depends on that grouping.
                            nets.Sort((ILadNet n0, ILadNet n1) =>
                            {
                                if (n0.Parent != n1.Parent) return n0.Parent.KeyID.CompareTo(n1.Parent.KeyID);
                                return n0.ID.CompareTo(n1.ID);
                            });
                            // Networks of the target ladder that sit before the insertion point
                            // are removed first, and each one moves the insertion point down by
                            // one. Example: target ID 5, dragging nets 1 and 7 of the same ladder
                            // plus net 2 of another ladder. Net 1 lowers the offset to 4, net 7
                            // does not, so the inserts land at 4, 5 and 6 in sort order.
                            int offset = target_net_id;
                            LadCmdN _cmdn = new LadCmdN((Lad)target_lad);
                            foreach (ILadNet item in nets)
                                if (item.Parent == target_lad)
                                {
                                    _cmdn.Removes.Add((LadNet)item);
                                    _cmdn.RemoveIDs.Add(item.ID);
                                    if (item.Parent == target_lad && item.ID < target_net_id) offset--;
                                }
                            target_net_id = offset;
                            foreach (ILadNet item in nets)
                            {
                                // Networks from other ladders are cloned into the target. Networks
                                // of the target ladder are moved as the same objects, removed and
                                // re-added within the same command.
                                if (item.Parent != target_lad) _cmdn.Adds.Add((LadNet)item.Clone(target_lad));
                                else _cmdn.Adds.Add((LadNet)item);
                                _cmdn.AddIDs.Add(target_net_id++);
                            }
                            // A single CmdSync applies all removals and insertions for the target
                            // ladder as one command.
                            target_lad.CmdSync(_cmdn);
                            {
                                // Afterwards the originals of the cloned networks are removed from
                                // their source ladders, with one CmdRemoveN for each run of
                                // consecutive networks sharing a parent. The sort groups them by
                                // ladder KeyID, and the last run is flushed after the loop.
                                ILad prev_lad = null;
                                List<ILadNet> prev_nets = new List<ILadNet>();
                                foreach (ILadNet item in nets)
                                    if (item.Parent != target_lad)
                                    {
                                        if (item.Parent == prev_lad) prev_nets.Add(item);
                                        else
                                        {
                                            if (prev_lad != null && prev_nets.Count() > 0) prev_lad.CmdRemoveN(prev_nets);
                                            prev_lad = item.Parent;
                                            prev_nets.Clear();
                                            prev_nets.Add(item);
                                        }
                                    }
                                if (prev_lad != null && prev_nets.Count() > 0) prev_lad.CmdRemoveN(prev_nets);
                            }
                        }
                    }
                    break;
                case Enum_ProjTreeItem.Program:
                    {
                        // Program moves need the target's tree node for paths and indices; without
                        // a view nothing happens.
                        if (this.View == null) break;
                        List<ILad> lads = new List<ILad>();
                        List<MTreeCore> ladtrees = new List<MTreeCore>();
                        List<string> pathes = new List<string>();
                        List<MTreeCore> src_trees = new List<MTreeCore>();
                        // For each dragged node, collects every ladder in its subtree together
                        // with its tree node. It also records the local path of the dragged node's
                        // parent once per collected ladder, so lads, ladtrees and pathes stay
                        // index-aligned. Each distinct source parent is kept for the empty-folder
                        // cleanup at the end.
                        foreach (IMTreeCoreData item in thats)
                            if (item is ProjTreeItem _item)
                            {
                                if (_item.View == null) continue;
                                MTreeCore src_tree = _item.View.Parent;
                                if (src_tree != null && !src_trees.Contains(src_tree)) src_trees.Add(src_tree);
                                int offset = lads.Count();
                                string prefix = ToLadLocalPath(_item.View.Parent.Path);
                                _GetLads(lads, ladtrees, _item.View);
                                for (int j = offset; j < lads.Count(); j++) pathes.Add(prefix);
                            }
                        // Dropping on a program places the ladders beside it: they take the
                        // target's parent path and are inserted at the target's index among its
                        // siblings.
                        if (E == Enum_ProjTreeItem.Program)
                        {
                            string prefix = ToLadLocalPath(View.Parent.Path);
                            int i_that = View.Parent.Children.IndexOf(View);
                            // Walking backwards and inserting each ladder at the same index i_that
                            // leaves them in their original order, in front of the target.
                            for (int i = lads.Count() - 1; i >= 0; i--)
                            {
                                ILad _lad = lads[i];
                                MTreeCore tree = ladtrees[i];
                                string pref = pathes[i];
                                string path = _lad.Path;
                                // Rebases the ladder path from the source prefix pref onto the
                                // target prefix. An empty target prefix strips pref and its dot;
                                // an empty source prefix prepends the target prefix and a dot; two
                                // non-empty prefixes swap pref for prefix. Example: pref "A",
                                // prefix "B.C" and path "A.Main" give "B.C.Main"; with an empty
                                // prefix the result is "Main".
                                if (string.IsNullOrEmpty(prefix))
                                {
                                    if (!string.IsNullOrEmpty(pref))
                                    {
                                        path = _lad.Path.SafeSub(pref.Length + 1);
                                    }
                                }
                                else
                                {
                                    if (string.IsNullOrEmpty(pref))
                                    {
                                        path = $"{prefix}.{_lad.Path}";
                                    }
                                    else
                                    {
                                        path = $"{prefix}{_lad.Path.SafeSub(pref.Length)}";
                                    }
                                }
                                // Same folder: the path stays as it is, so only the tree node is
                                // reordered. It is removed and reinserted at i_that, or appended
                                // when i_that is past the end after the removal.
                                if (path.Equals(_lad.Path))
                                {
                                    MTreeCore tree_p = tree.Parent;
                                    tree_p.Remove(tree);
                                    if (i_that >= 0 && i_that <= tree_p.Children.Count)
                                        tree_p.Insert(i_that, tree);
                                    else
                                        tree_p.Add(tree);
                                }
                                else
                                {
                                    // Different folder: the new Path is assigned, and i_that is
                                    // registered in ProjTree.LadInsertIndics only while that
                                    // assignment runs. Code that reacts to the Path change at that
                                    // moment can look up the requested index.
                                    ProjTree.LadInsertIndics.Add(_lad, i_that);
                                    _lad.Path = path;
                                    ProjTree.LadInsertIndics.Remove(_lad);
                                }
                            }
                        }
                        else
                        {
                            // Dropping on a folder moves the ladders into it: the prefix is the
                            // folder's own local path, and no insert index is registered.
                            string prefix = ToLadLocalPath(View.Path);
                            for (int i = 0; i < lads.Count(); i++)
                            {
                                ILad _lad = lads[i];
                                string pref = pathes[i];
                                if (string.IsNullOrEmpty(prefix))
                                {
                                    if (!string.IsNullOrEmpty(pref))
                                    {
                                        _lad.Path = _lad.Path.SafeSub(pref.Length + 1);
                                    }
                                }
                                else
                                {
                                    if (string.IsNullOrEmpty(pref))
                                    {
                                        _lad.Path = $"{prefix}.{_lad.Path}";
                                    }
                                    else
                                    {
                                        _lad.Path = $"{prefix}{_lad.Path.SafeSub(pref.Length)}";
                                    }
                                }
                            }
                        }
                        // Source folders left without children are removed from their parents,
                        // provided they have data and a parent; only this Program branch does that
                        // cleanup.
                        foreach (MTreeCore tree in src_trees)
                            if (tree.Children.Count <= 0 && tree.Data != null && tree.Parent != null)
                            {
                                tree.Parent.Remove(tree.Data);
                            }
                    }
                    break;
                // Same algorithm as the Program branch, for function blocks, using ToFbkLocalPath,
                // _GetFbks and ProjTree.FbkInsertIndics; no source folders are removed here.
                case Enum_ProjTreeItem.FuncBlock:
                    {
                        if (this.View == null) break;
                        List<IFuncBlock> lads = new List<IFuncBlock>();
                        List<MTreeCore> ladtrees = new List<MTreeCore>();
                        List<string> pathes = new List<string>();
                        foreach (IMTreeCoreData item in thats)
                            if (item is ProjTreeItem _item)
                            {
                                if (_item.View == null) continue;
                                int offset = lads.Count();
                                string prefix = ToFbkLocalPath(_item.View.Parent.Path);
                                _GetFbks(lads, ladtrees, _item.View);
                                for (int j = offset; j < lads.Count(); j++) pathes.Add(prefix);
                            }
                        if (E == Enum_ProjTreeItem.FuncBlock)
                        {
                            string prefix = ToFbkLocalPath(View.Parent.Path);
                            int i_that = View.Parent.Children.IndexOf(View);
                            for (int i = lads.Count() - 1; i >= 0; i--)
                            {
                                IFuncBlock _lad = lads[i];
                                MTreeCore tree = ladtrees[i];
                                string pref = pathes[i];
                                string path = _lad.Path;
                                if (string.IsNullOrEmpty(prefix))
                                {
                                    if (!string.IsNullOrEmpty(pref))
                                    {
                                        path = _lad.Path.SafeSub(pref.Length + 1);
                                    }
                                }
                                else
                                {
                                    if (string.IsNullOrEmpty(pref))
                                    {
                                        path = $"{prefix}.{_lad.Path}";
                                    }
                                    else
                                    {
                                        path = $"{prefix}{_lad.Path.SafeSub(pref.Length)}";
                                    }
                                }
                                if (path.Equals(_lad.Path))
                                {
                                    MTreeCore tree_p = tree.Parent;
                                    tree_p.Remove(tree);
                                    if (i_that >= 0 && i_that <= tree_p.Children.Count)
                                        tree_p.Insert(i_that, tree);
                                    else
                                        tree_p.Add(tree);
                                }
                                else
                                {
                                    // Registered only while the Path assignment runs, as in the
                                    // ladder case.
                                    ProjTree.FbkInsertIndics.Add(_lad, i_that);
                                    _lad.Path = path;
                                    ProjTree.FbkInsertIndics.Remove(_lad);
                                }
                            }
                        }
                        else
                        {
                            string prefix = ToFbkLocalPath(View.Path);
                            for (int i = 0; i < lads.Count(); i++)
                            {
                                IFuncBlock _lad = lads[i];
                                string pref = pathes[i];
                                if (string.IsNullOrEmpty(prefix))
                                {
                                    if (!string.IsNullOrEmpty(pref))
                                    {
                                        _lad.Path = _lad.Path.SafeSub(pref.Length + 1);
                                    }
                                }
                                else
                                {
                                    if (string.IsNullOrEmpty(pref))
                                    {
                                        _lad.Path = $"{prefix}.{_lad.Path}";
                                    }
                                    else
                                    {
                                        _lad.Path = $"{prefix}{_lad.Path.SafeSub(pref.Length)}";
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Same algorithm for ST blocks, with _GetSts and ProjTree.StInsertIndics. Sources
                // are prefixed with ToFbkLocalPath and targets with ToStLocalPath, which give
                // identical results because both call ToLadLocalPath.
                case Enum_ProjTreeItem.StBlock:
                    {
                        if (this.View == null) break;
                        List<ISt> lads = new List<ISt>();
                        List<MTreeCore> ladtrees = new List<MTreeCore>();
                        List<string> pathes = new List<string>();
                        foreach (IMTreeCoreData item in thats)
                            if (item is ProjTreeItem _item)
                            {
                                if (_item.View == null) continue;
                                int offset = lads.Count();
                                string prefix = ToFbkLocalPath(_item.View.Parent.Path);
                                _GetSts(lads, ladtrees, _item.View);
                                for (int j = offset; j < lads.Count(); j++) pathes.Add(prefix);
                            }
                        if (E == Enum_ProjTreeItem.StBlock)
                        {
                            string prefix = ToStLocalPath(View.Parent.Path);
                            int i_that = View.Parent.Children.IndexOf(View);
                            for (int i = lads.Count() - 1; i >= 0; i--)
                            {
                                ISt _lad = lads[i];
                                MTreeCore tree = ladtrees[i];
                                string pref = pathes[i];
                                string path = _lad.Path;
                                if (string.IsNullOrEmpty(prefix))
                                {
                                    if (!string.IsNullOrEmpty(pref))
                                    {
                                        path = _lad.Path.SafeSub(pref.Length + 1);
                                    }
                                }
                                else
                                {
                                    if (string.IsNullOrEmpty(pref))
                                    {
                                        path = $"{prefix}.{_lad.Path}";
                                    }
                                    else
                                    {
                                        path = $"{prefix}{_lad.Path.SafeSub(pref.Length)}";
                                    }
                                }
                                if (path.Equals(_lad.Path))
                                {
                                    MTreeCore tree_p = tree.Parent;
                                    tree_p.Remove(tree);
                                    if (i_that >= 0 && i_that <= tree_p.Children.Count)
                                        tree_p.Insert(i_that, tree);
                                    else
                                        tree_p.Add(tree);
                                }
                                else
                                {
                                    ProjTree.StInsertIndics.Add(_lad, i_that);
                                    _lad.Path = path;
                                    ProjTree.StInsertIndics.Remove(_lad);
                                }
                            }
                        }
                        else
                        {
                            string prefix = ToStLocalPath(View.Path);
                            for (int i = 0; i < lads.Count(); i++)
                            {
                                ISt _lad = lads[i];
                                string pref = pathes[i];
                                if (string.IsNullOrEmpty(prefix))
                                {
                                    if (!string.IsNullOrEmpty(pref))
                                    {
                                        _lad.Path = _lad.Path.SafeSub(pref.Length + 1);
                                    }
                                }
                                else
                                {
                                    if (string.IsNullOrEmpty(pref))
                                    {
                                        _lad.Path = $"{prefix}.{_lad.Path}";
                                    }
                                    else
                                    {
                                        _lad.Path = $"{prefix}{_lad.Path.SafeSub(pref.Length)}";
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Sort order: kind E, then folder kind F, then type-specific IDs, then the data's ToString
        /// text. UDV windows sort after any non-window data with the same E and F, and screens
        /// likewise. Histories, alerts and ladder axes compare by ID only when both sides are of
        /// that type.
        /// </summary>
        public int CompareTo(IProjTreeItem that)
        {
            int res = 0;
            if ((res = E.CompareTo(that.E)) != 0) return res;
            if ((res = F.CompareTo(that.F)) != 0) return res;
            // Comparing IDs as numbers puts ID 2 before ID 10, whereas comparing the text "2" with
            // "10" would put "10" first.
            if (Data is IUDVWindow || that.Data is IUDVWindow)
            {
                if (Data is IUDVWindow _this && that.Data is IUDVWindow _that) return _this.ID.CompareTo(_that.ID);
                else if (Data is IUDVWindow) return 1;
                else return -1;
            }
            if (Data is IUDVScreen || that.Data is IUDVScreen)
            {
                if (Data is IUDVScreen _this && that.Data is IUDVScreen _that) return _this.ID.CompareTo(_that.ID);
                else if (Data is IUDVScreen) return 1;
                else return -1;
            }
            if (Data is IUDVHistory _this2 && that.Data is IUDVHistory _that2) return _this2.ID.CompareTo(_that2.ID);
            if (Data is IUDVAlertBase _this3 && that.Data is IUDVAlertBase _that3) return _this3.ID.CompareTo(_that3.ID);
            if (Data is ILadderAxis _this4 && that.Data is ILadderAxis _that4) return _this4.ID.CompareTo(_that4.ID);
            // The fallback compares the two ToString results with String.CompareTo, which is
            // culture-sensitive.
            if ((res = Data.ToString().CompareTo(that.Data.ToString())) != 0) return res;
            return 0;
        }
        /// <summary>
        /// Entry point the tree uses for sorting. A null other sorts before this item, and items of
        /// other types are ordered by their types' GUIDs, which only groups them by type.
        /// </summary>
        int IComparable<IMTreeCoreData>.CompareTo(IMTreeCoreData other)
        {
            if (other == null) return 1;
            if (!(other is IProjTreeItem _item)) return GetType().GUID.CompareTo(other.GetType().GUID);
            return (this).CompareTo(_item);
        }

        /// <summary>
        /// Depth-first, in child order. A node whose item holds a ladder is collected together with
        /// its tree node and not descended into; any other node, folder or not, is searched through
        /// its children.
        /// </summary>
        protected void _GetLads(IList<ILad> lads, IList<MTreeCore> ladtrees, MTreeCore tree)
        {
            if (tree.Data is IProjTreeItem item)
            {
                if (item.Data is ILad) { lads.Add((ILad)item.Data); ladtrees.Add(tree); return; }
            }
            foreach (MTreeCore subtree in tree.Children) _GetLads(lads, ladtrees, subtree);
        }

        /// <summary>
        /// Same walk as _GetLads, collecting function blocks.
        /// </summary>
        protected void _GetFbks(IList<IFuncBlock> fbks, IList<MTreeCore> fbktrees, MTreeCore tree)
        {
            if (tree.Data is IProjTreeItem item)
            {
                if (item.Data is IFuncBlock) { fbks.Add((IFuncBlock)item.Data); fbktrees.Add(tree); return; }
            }
            foreach (MTreeCore subtree in tree.Children) _GetFbks(fbks, fbktrees, subtree);
        }

        /// <summary>
        /// Same walk as _GetLads, collecting ST blocks.
        /// </summary>
        protected void _GetSts(IList<ISt> sts, IList<MTreeCore> sttrees, MTreeCore tree)
        {
            if (tree.Data is IProjTreeItem item)
            {
                if (item.Data is ISt) { sts.Add((ISt)item.Data); sttrees.Add(tree); return; }
            }
            foreach (MTreeCore subtree in tree.Children) _GetSts(sts, sttrees, subtree);
        }

        /// <summary>
        /// Returns the first forbidden character found, checking '.', '#' and '*' in that order, or
        /// null when the name has none. The dot separates levels in Path and in ToLadLocalPath, so
        /// a name containing one would read as two levels. Example: "a#b.c" reports '.'.
        /// </summary>
        public char? GetIllegalChar(string newname)
        {
            if (newname.Contains('.')) return '.';
            if (newname.Contains('#')) return '#';
            if (newname.Contains('*')) return '*';
            return null;
        }

        /// <summary>
        /// Walks from this node up to the root, this node included, and stops at the first item
        /// whose E is Reference; returns false when View is null.
        /// </summary>
        public bool HasReferenceAncestor()
        {
            IProjTreeItem has = null;
            for (MTreeCore tree = this.View; tree != null; tree = tree.Parent)
            {
                if (tree.Data is IProjTreeItem item)
                {
                    if (item.E == Enum_ProjTreeItem.Reference) has = item;
                }
                if (has != null) break;
            }
            return has != null;
        }

        /// <summary>
        /// Raised by IvProp on whatever thread calls it; IvPropDispatcher is the path that moves it
        /// to the UI thread.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Runs the notification on the main window's Dispatcher, so bindings receive it on the UI
        /// thread even when the data object raised its change on another thread. Invoke blocks the
        /// caller until the handlers have run.
        /// </summary>
        protected void IvPropDispatcher(string name)
        {
            App.MW.Dispatcher.Invoke(() =>
            {
                IvProp(name);
            });
        }

        /// <summary>
        /// Public hook that lets code outside this class make the tree read the header again.
        /// </summary>
        public void IvHeaderChanged()
        {
            IvProp("Header");
        }

        //\brief 通知选择此项。
        public void IvSelect()
        {
            // Selecting a network only scrolls to it when the active ladder editor already shows
            // its ladder; unlike IvDoubleClick, it opens no tab.
            if (Data is ILadNet _selnet)
            {
                if (App.LV?.ActivedItem?.Lad == _selnet.Parent)
                    App.LV?.ActivedItem?.ScrollCenterAndSelect(_selnet, 0, 0);
            }
            if (Data is IFunc _func)
            {
                IFuncBlock _fbk = _func.Parent;
                if (App.FV?.ActivedItem?.Fbk == _fbk)
                    App.FV?.ActivedItem?.SetOffset(_func.Index);
            }
            // A find result opens the ladder containing the hit and marks the hit on a Find spot
            // board, with a label and a location text. The location text adds the network comment
            // when there is one.
            if (Data is IFindResult _res)
            {
                ILadNet _net;
                ILad _lad;
                IFuncBlock _fbk;
                if (_res.Data is ILadUnit _unit)
                {
                    _net = _unit.Parent;
                    _lad = _net?.Parent;
                    // A unit not attached to a ladder ends the whole method, not only this branch.
                    if (_lad == null) return;
                    string name = string.Format(Resources.Format_FindHit_0LadUnit, _res);
                    string comment = string.Format(Resources.Format_FindPlace_0Lad_1NetId_2X_3Y, _lad.Name, _net.ID, _unit.X, _unit.Y);
                    if (!string.IsNullOrEmpty(_net.Comment))
                        comment = string.Format(Resources.Format_FindPlace_0Lad_1NetId_2X_3Y_4NetComment, _lad.Name, _net.ID, _unit.X, _unit.Y, _net.Comment);
                    // Item_Show runs first; the hit is spotted only if the active ladder view then
                    // shows this ladder.
                    App.MW.MainTab.Item_Show(_lad);
                    if (App.LV?.ActivedItem?.Lad == _lad)
                    {
                        App.LV?.ActivedItem?.ScrollCenterAndSpot(_net, _unit.X, _unit.Y, Enum_LadSpotBoardCore.Find, name, comment);
                        App.LV?.ActivedItem?.SetSpotLad(_lad);
                    }
                }
                if (_res.Data is IStlUnit _stl)
                {
                    _net = _stl.Parent?.LadNet;
                    _lad = _net?.Parent;
                    if (_lad == null) return;
                    string name = string.Format(Resources.Format_FindHit_0StlUnit, _res);
                    // STL hits have no grid position: X is fixed at 0, and the STL unit's ID is
                    // used as the row.
                    string comment = string.Format(Resources.Format_FindPlace_0Lad_1NetId_2X_3Y, _lad.Name, _net.ID, 0, _stl.ID);
                    if (!string.IsNullOrEmpty(_net.Comment))
                        comment = string.Format(Resources.Format_FindPlace_0Lad_1NetId_2X_3Y_4NetComment, _lad.Name, _net.ID, 0, _stl.ID, _net.Comment);
                    App.MW.MainTab.Item_Show(_lad);
                    if (App.LV?.ActivedItem?.Lad == _lad)
                    {
                        App.LV?.ActivedItem?.ScrollCenterAndSpot(_net, 0, _stl.ID, Enum_LadSpotBoardCore.Find, name, comment);
                        App.LV?.ActivedItem?.SetSpotLad(_lad);
                    }
                }
                if (_res.Data is IFbdUnit _fbd)
                {
                    _net = _fbd.Parent?.LadNet;
                    _lad = _net?.Parent;
                    if (_lad == null) return;
                    string name = string.Format(Resources.Format_FindHit_0FbdUnit, _res);
                    string comment = string.Format(Resources.Format_FindPlace_0Lad_1NetId_2X_3Y, _lad.Name, _net.ID, _fbd.X, _fbd.Y);
                    if (!string.IsNullOrEmpty(_net.Comment))
                        comment = string.Format(Resources.Format_FindPlace_0Lad_1NetId_2X_3Y_4NetComment, _lad.Name, _net.ID, _fbd.X, _fbd.Y, _net.Comment);
                    App.MW.MainTab.Item_Show(_lad);
                    App.MW.MainTab.Item_Show(_lad);
                    if (App.LV?.ActivedItem?.Lad == _lad)
                    {
                        App.LV?.ActivedItem?.ScrollCenterAndSpot(_net, _fbd.X, _fbd.Y, Enum_LadSpotBoardCore.Find, name, comment);
                        App.LV?.ActivedItem?.SetSpotLad(_lad);
                    }
                }
                // A function-block hit opens the block and selects the matching span by its start
                // and count.
                if(_res.Data is IFindFuncBlockSegment _fb_seg)
                {
                    _fbk = _fb_seg.Fbk;
                    App.MW.MainTab.Item_Show(_fbk);
                    App.FV?.ActivedItem?.SetOffset(_fb_seg.Start, _fb_seg.Count);
                }
            }
        }

        //\brief 双击、回车效果。
        public void IvDoubleClick()
        {
            // Each check below is a separate if, so data or kinds that match several conditions
            // trigger every matching action in order. Any exception is caught and logged with the
            // data and its type, so a failed editor open does not reach the tree.
            try
            {
                if (Data is ILad)
                {
                    var _lad = Data as ILad;
                    App.MW.MainTab.Item_Show(_lad);
                }
                // Opens the owning ladder, then scrolls to the network in whichever ladder view is
                // active after that.
                if (Data is ILadNet)
                {
                    var _net = Data as ILadNet;
                    App.MW.MainTab.Item_Show(_net.Parent);
                    App.LV?.ActivedItem?.ScrollCenterAndSelect(_net, 0, 0);
                }
                if (Data is IFuncBlock)
                {
                    var _fbk = Data as IFuncBlock;
                    App.MW.MainTab.Item_Show(_fbk);
                }
                if (Data is IFunc)
                {
                    var _func = Data as IFunc;
                    var _fbk = _func.Parent;
                    App.MW.MainTab.Item_Show(_fbk);
                    App.FV?.ActivedItem?.SetOffset(_func.Index);
                }
                if (Data is ISt)
                {
                    var _st = Data as ISt;
                    App.MW.MainTab.Item_Show(_st);
                }
                if (Data is IGFile)
                {
                    var _gfile = Data as IGFile;
                    App.MW.MainTab.Item_Show(_gfile);
                }
                if (Data is ILadderAxis)
                {
                    var _axis = Data as ILadderAxis;
                    App.MW.MainTab.Item_Show(_axis);
                }
                if (Data is IEtherCatSlave)
                {
                    var _slave = Data as IEtherCatSlave;
                    App.MW.MainTab.Item_Show(_slave);
                }
                // These kinds carry no data to open; the handles come from the motion-control
                // project.
                if (E == Enum_ProjTreeItem.SystemConfig)
                {
                    App.MW.MainTab.Item_Show(App.MC.Pro.MC.GetSystemConfigHandle());
                }
                if (E == Enum_ProjTreeItem.HardwareConfig)
                {
                    App.MW.MainTab.Item_Show(App.MC.Pro.MC.HWC);
                }
                if (E == Enum_ProjTreeItem.MC_Params)
                {
                    App.MW.MainTab.Item_Show(App.MC.Pro.MC.CNC.Config);
                }
                if (Data is IUDVScreen)
                {
                    IUDVScreen _scr = Data as IUDVScreen;
                    IUDVProject _proj = _scr.Parent;
                    // A screen opens only when its project exists and is being edited (not running).
                    if (_proj != null && _proj.Status == Enum_UDVProjectStatus.Editing)
                    {
                        App.MW.MainTab.Item_Show(_scr);
                        App.MW.DockShow(Mains.Windows.DockDefines.ID_UDV_TOOLBOX);
                    }
                }
                if (Data is IUDVHistory)
                {
                    IUDVHistory _history = Data as IUDVHistory;
                    App.MC.UDVChangeHistory(_history);
                }
                if (Data is IUDVAlertBase)
                {
                    IUDVAlertBase _alert = Data as IUDVAlertBase;
                    App.MC.UDVChangeAlert(_alert);
                }
                // Either the Modbus folder or a Modbus item opens the Modbus system. An empty
                // system is created instead of shown, and a specific item is selected in the
                // active Modbus view when there is one.
                if (E == Enum_ProjTreeItem.Modbus || F == Enum_ProjTreeFolder.Modbus)
                {
                    IModbusSystem mbs = App.MC.Pro.Modbus;
                    if (mbs.Count == 0) App.MC.ModbusCreate();
                    else App.MW.MainTab.Item_Show(mbs);
                    if (Data is IModbus)
                    {
                        IModbus mdf = (IModbus)Data;
                        if (App.MV.ActivedItem != null) App.MV.ActivedItem.SelectedItem = mdf;
                    }
                }
                // The SDO Modbus variant follows the same pattern, with its own system and view.
                if (E == Enum_ProjTreeItem.Modbus_SDO || F == Enum_ProjTreeFolder.Modbus_SDO)
                {
                    ISDOModbusSystem mbs = App.MC.Pro.SDOModbus;
                    if (mbs.Count == 0) App.MC.SDOModbusCreate();
                    else App.MW.MainTab.Item_Show(mbs);
                    if (Data is ISDOModbus)
                    {
                        ISDOModbus mdf = (ISDOModbus)Data;
                        if (App.SDO_MV.ActivedItem != null) App.SDO_MV.ActivedItem.SelectedItem = mdf;
                    }
                }
                // The list folders open their lists through application commands rather than tabs.
                if (F == Enum_ProjTreeFolder.ElemList) App.MC.Execute(Common.UI.Enum_MUICommand.ShowElemList);
                if (F == Enum_ProjTreeFolder.InitList) App.MC.Execute(Common.UI.Enum_MUICommand.ShowInitList);
                if (F == Enum_ProjTreeFolder.MoniList) App.MC.Execute(Common.UI.Enum_MUICommand.ShowMoniList);
                if (E == Enum_ProjTreeItem.AIChats) { var _chats = App.MC.GetAIChats() as LLM_ChatsCore; if (_chats != null) App.MW.MainTab.Item_Show(_chats); }
                // Double-clicking an instruction palette entry inserts that instruction into the
                // active editor. The GXW3LV view is used when App.MC.GXW3Pro is non-null, the
                // regular ladder view otherwise; with no active editor nothing is inserted.
                if (E == Enum_ProjTreeItem.Inst)
                {
                    if (App.MC?.GXW3Pro != null)
                    {
                        var _active = App.GXW3LV.ActivedItem;
                        if (_active != null)
                        {
                            if (Data is ILadUnitType)
                            {
                                var _ref = Data as ILadUnitType;
                                _active.CmdAdd(_ref);
                            }
                            if (Data is IStlUnitType)
                            {
                                var _ref = Data as IStlUnitType;
                                _active.CmdAdd(_ref);
                            }
                            if (Data is IFbdUnitType)
                            {
                                var _ref = Data as IFbdUnitType;
                                _active.CmdAdd(_ref);
                            }
                        }
                    }
                    else
                    {
                        var _active = (LadView)App.LV.ActivedItem;
                        if (_active != null)
                        {
                            if (Data is ILadUnitType)
                            {
                                var _ref = Data as ILadUnitType;
                                _active.CmdAdd(_ref);
                            }
                            if (Data is IStlUnitType)
                            {
                                var _ref = Data as IStlUnitType;
                                _active.CmdAdd(_ref);
                            }
                            if (Data is IFbdUnitType)
                            {
                                var _ref = Data as IFbdUnitType;
                                _active.CmdAdd(_ref);
                            }
                        }
                    }
                }
                if (E == Enum_ProjTreeItem.MC_CADEditor) App.MW.ShowCADEditor();
            }
            catch (Exception _e)
            {
                // The log entry names the data and its runtime type when there is data, and the
                // stack trace is written in both cases.
                if(Data != null)
                {
                    App.Log.WriteDate("双击{0}({1})时出错：{2}", Data, Data.GetType(), _e.Message);
                    App.Log.WriteLine(_e.StackTrace);
                }
                else
                {
                    App.Log.WriteDate(_e.Message);
                    App.Log.WriteLine(_e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Enter behaves exactly like a double-click.
        /// </summary>
        public void IvKeyEnter()
        {
            IvDoubleClick();
        }

        //\brief 重命名。
        public void IvRename(string newname)
        {
            // Validation runs before any rename: illegal characters first, then empty names. Each
            // failure shows a warning and leaves the name unchanged.
            char? illgal = GetIllegalChar(newname);
            if (illgal != null)
            {
                App.MW.ShowUnder(string.Format(Resources.Format_HasIllegalChar_0Char,illgal), Common.MessageBoxs.Enum_MessageBoxIcon.Warning);
                return;
            }
            if (string.IsNullOrEmpty(newname))
            {
                App.MW.ShowUnder(Resources.Format_NameCannotEmpty, Common.MessageBoxs.Enum_MessageBoxIcon.Warning);
                return;
            }
            // A ladder gets a name from GetUniqueName over its owner's ladders, with the ladder
            // itself as the last argument. Its owner's UpdateCalling then receives the ladder and
            // its old name; the ST branch below works the same way.
            if (Data is ILad)
            {
                var _lad = Data as ILad;
                var _old = _lad.Name;
                _lad.Name = _lad.Parent.Lads.GetUniqueName(newname, (_l) => { return _l.Name; }, _lad);
                _lad.Parent?.UpdateCalling(_lad, _old);
                return;
            }
            // Function blocks get a name the same way, but without an UpdateCalling step.
            if (Data is IFuncBlock)
            {
                var _lad = Data as IFuncBlock;
                _lad.Name = _lad.Parent.Fbks.GetUniqueName(newname, (_fbk) => { return _fbk.Name; }, _lad);
                return;
            }
            if (Data is ISt)
            {
                var _lad = Data as ISt;
                var _old = _lad.Name;
                _lad.Name = _lad.Parent.Sts.GetUniqueName(newname, (_st) => { return _st.Name; }, _lad);
                _lad.Parent?.UpdateCalling(_lad, _old);
                return;
            }
            // Modbus entries wrap their parent collection in QListFace so that GetUniqueName can
            // be used over it.
            if (Data is IModbus)
            {
                IModbus _mdf = (IModbus)Data;
                _mdf.Name = new QListFace<IModbus>(_mdf.Parent).GetUniqueName(newname, (_mbs) => { return _mbs.Name; }, _mdf);
                return;
            }
            if (Data is ISDOModbus)
            {
                ISDOModbus _mdf = (ISDOModbus)Data;
                _mdf.Name = new QListFace<ISDOModbus>(_mdf.Parent).GetUniqueName(newname, (_mbs) => { return _mbs.Name; }, _mdf);
                return;
            }
            // A folder is renamed by cloning its data, naming the clone and reassigning Data,
            // which moves the PropertyChanged subscription and raises Header and Icon.
            // App.MW.UpdatePathAfterFolderChanged then runs. The name is checked against the
            // sibling nodes' header text, so Parent must be set.
            if (Data is IProjTreeFolder)
            {
                var _folder = Data as IProjTreeFolder;
                string name = Parent.View.Children.GetUniqueName(newname, (t) => { return t.Data.Header.ToString(); }, View);
                _folder = _folder.Clone(this);
                _folder.Name = name;
                Data = _folder;
                App.MW.UpdatePathAfterFolderChanged();
                return;
            }
        }

        //\brief 数据名变化响应函数。
        private void OnFolderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // All the handlers below follow one rule: each reacts only to the properties that feed
            // this node's header, and raises Header again on the UI thread.
            if (e.PropertyName.Equals("Name"))
            {
                IvPropDispatcher("Header");
                return;
            }
        }

        //\brief 数据名变化响应函数。
        private void OnLadPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Name"))
            {
                IvPropDispatcher("Header");
                return;
            }
        }

        //\brief 数据名变化响应函数。
        private void OnNetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The network header shows the comment, so comment edits refresh it.
            if (e.PropertyName.Equals("Comment"))
            {
                IvPropDispatcher("Header");
                return;
            }
        }

        //\brief 数据名变化响应函数。
        private void OnFbkPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Name"))
            {
                IvPropDispatcher("Header");
                return;
            }
        }

        //\brief 数据名变化响应函数。
        private void OnMbsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Name"))
            {
                IvPropDispatcher("Header");
                return;
            }
        }

        //\brief UDV屏变化响应函数。
        private void OnUDVScreenPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Screen headers come from ToString; both ID and Name changes trigger a refresh.
            if (e.PropertyName.Equals("ID") || e.PropertyName.Equals("Name"))
            {
                IvPropDispatcher("Header");
                return;
            }
        }

        //\brief UDV。
        private void OnUDVHistoryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // History headers print both ID and Name, so a change to either refreshes them.
            if (e.PropertyName.Equals("ID") || e.PropertyName.Equals("Name"))
            {
                IvPropDispatcher("Header");
                return;
            }
        }

        /// <summary>
        /// Axis headers show Name.
        /// </summary>
        private void OnLadderAxisPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Name"))
            {
                IvPropDispatcher("Header");
                return;
            }
        }

        /// <summary>
        /// The master station header depends only on IsEnable.
        /// </summary>
        private void OnEtherCatConfigPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("IsEnable"))
            {
                IvPropDispatcher("Header");
                return;
            }
        }

        /// <summary>
        /// Slave headers show Type.
        /// </summary>
        private void OnEtherCatSlavePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Type"))
            {
                IvPropDispatcher("Header");
                return;
            }
        }
    }
}
