/*
 * Models one program unit of a CodeSys-style project. It holds a declaration text, a body kept as
 * ST code, ladder or FBD networks, an SFC tree or a CFC diagram, and nested actions that are
 * themselves Pou objects. LoadFile and Load rebuild a unit from file headers, and Save writes it
 * back. Editing methods build command objects and queue them on App.MC.Pss through CmdSync, while
 * CmdExecute, CmdUndo and CmdRedo keep a command list with cmdindex as its cursor, and every
 * applied command marks the unit modified and not accepted. Check validates the unit and sets
 * IsAccepted, which ToCFinal and ToCSimu require before they write C source.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Memories;
using Draverio.Common.Programs.CodeSys.Values;
using System.Collections.Specialized;
using System.ComponentModel;
using Draverio.Core.CodeSys.CFCs;
using Draverio.Core.CodeSys.CFCs.Cmds;
using Draverio.Core.CodeSys.Compile;
using Draverio.Core.CodeSys.Cmds;
using Draverio.Core.CodeSys.Values;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Draverio.Core.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Files;
using Draverio.Core.CodeSys.SFCs;
using Draverio.Core.CodeSys.SFCs.Cmds;
using Draverio.Common.Programs.CodeSys.SFCs;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Properties;
using Draverio.Core.CodeSys.Monitors;
using Draverio.Common.Programs.CodeSys.Monitors;
using Draverio.Common.Compile.CodeSys;
using Draverio.Common.Compile;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.Programs.CodeSys.Libraries.Editable;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.CFCs;
using Draverio.Common.Programs.CodeSys.LDs;
using Draverio.Common.Programs.FuncBlocks.Trees;
using Draverio.Common.Programs.Syncs;

namespace Draverio.Core.CodeSys
{
    /// <summary>
    /// Pou。
    /// </summary>
    public class Pou : IPou, IQList<IPouNet>, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// 加载文件。
        /// </summary>
        /// <param name="hd">头部。</param>
        /// <param name="parent">父亲。</param>
        /// <returns>返回POU。</returns>
        public static Pou LoadFile(FileHeader_CodeSys_Pou hd, Pou parent)
        {
            // The project is read once on the calling thread, and the delegate below captures it
            // to look up and add lads.
            IProject project = App.MC.Pro;
            ILad lad = null;
            Pou pou = null;
            // The unit is created inside App.MW.DispatcherInvoke, and lad and pou are assigned in
            // the delegate but read after the call. If the delegate has not run by the time the
            // call returns, pou is still null and Load is skipped by the null-conditional below.
            App.MW.DispatcherInvoke(new Action(() =>
            {
                // The stored integers are cast straight to the enums, with no check that they name
                // defined members.
                Enum_Pou _enu = (Enum_Pou)hd.dwEnum;
                Enum_PouProgStyle style = (Enum_PouProgStyle)hd.dwProgStyle;

                // A null parent means the header describes a top-level unit, which gets a new lad
                // of its own. Otherwise it describes an action, which is created on the parent's
                // lad and shares it as origin.
                if (parent == null)
                {
                    // The stored name is made unique against the names of the lads already in the
                    // project, so loading a unit whose name is taken does not produce two lads
                    // with the same name.
                    string name = IQListExtensions.GetUniqueName<ILad>(project.Lads, FileFormat.GetString(hd.spName), _lad => _lad.Name, null);
                    IList<string> folders = CodeSysProject.ParseFolders(FileFormat.GetString(hd.spFolders));
                    lad = project.AddLad();
                    lad.Name = name;
                    // The lad's name is assigned before CreatePou. This matters because the
                    // constructor copies origin.Name into name, and InitializeVarCode writes that
                    // name into the declaration skeleton.
                    lad.CreatePou(_enu, style, folders);
                    // The as-cast gives null if the lad holds a unit of another type, and the
                    // method then returns null without loading.
                    pou = lad.Pou as Pou;
                }
                else
                {
                    lad = parent.Origin;
                    // Actions are created through the parent's lad, so an action's Origin is the
                    // same lad as its parent's and not a lad of its own.
                    pou = lad.CreateAction(_enu, style) as Pou;
                }
            }));
            // Load runs on the calling thread after the dispatcher call. It recursively creates
            // the unit's own actions by calling LoadFile with this unit as parent.
            pou?.Load(hd);
            return pou;
        }

        /// <summary>
        /// 初始化。
        /// </summary>
        public Pou(ILad _origin, Pou _parent, Enum_Pou _e, Enum_PouProgStyle _progstyle)
        {
            // The origin is needed further down, because the first network is built from
            // origin.CreateMapNet(); only the name lookup tolerates a null origin.
            origin = _origin;
            parent = _parent;

            e = _e;
            // The unit starts with its lad's name, and InitializeVarCode below writes that name
            // into the declaration skeleton.
            name = (origin?.Name) ?? string.Empty;
            folders = new List<string>();
            progstyle = _progstyle;

            code = string.Empty;
            // Both code trees come from the loaded project, so they are null when App.MC.Pro is
            // null at construction time.
            codetree = App.MC.Pro?.CreateCodeTree(Enum_CodeTreeCultureInfo.ST, code);
            codelineidxs = new List<int>();

            variablecode = string.Empty;
            // The tree is built from code, which is empty at this point just like variablecode, so
            // both trees start from empty text.
            variablecodetree = App.MC.Pro?.CreateCodeTree(Enum_CodeTreeCultureInfo.ST, code);
            varcodelineidxs = new List<int>();

            // variables keeps every declared variable in order, and varsdict maps upper-cased
            // names to the first declaration of each name. VarCodeToList rebuilds both together.
            variables = new List<ICsVar>();
            varsdict = new Dictionary<string, ICsVar>();

            // Actions are kept in an observable collection so that OnActionCollectionChanged can
            // keep actionsdict, keyed by upper-cased action name, in step with it.
            actions = new System.Collections.ObjectModel.ObservableCollection<IPou>();
            actionsdict = new Dictionary<string, IPou>();

            children = new List<PouNet>();
            cmds = new List<IPouCmd>();

            cfc = new PouCfc(this);
            stobjects = new List<IStObject>();
            // Both sets are cleared at the start of every Check and are read by ToCFinal and
            // ToCSimu to emit extern declarations.
            externs = new HashSet<IPou>();
            externassemblies = new HashSet<ICsAssembly>();

            // The handler is subscribed before any action is added, so every action that enters
            // the collection is also registered in actionsdict.
            actions.CollectionChanged += OnActionCollectionChanged;

            // Every unit starts with one empty network with ID 0; Load replaces it with the loaded
            // networks when any are stored.
            children.Add(new PouNet(origin.CreateMapNet(), this) { ID = 0 });
            // InitializeVarCode assigns VariableCode through its setter. That reparses the
            // declaration, rebuilds the variable list and runs Check, so even a freshly built unit
            // already has a declaration skeleton and an acceptance state.
            InitializeVarCode();
            // A default SFC tree is installed for every unit. Load replaces it only when the
            // header points at a stored SFC object.
            InitializeSfc();
        }

        /// <summary>
        /// 转化为字符串。
        /// </summary>
        /// <returns>返回字符串。</returns>
        public override string ToString()
        {
            // Builds a dotted path up the parent chain. For example, action "A" of unit "Main"
            // gives "Main.A".
            if (parent == null)
            {
                return Name;
            }
            return string.Format("{0}.{1}", parent.ToString(), Name);
        }

#region 数据
        /// <summary>
        /// 枚举。
        /// </summary>
        protected Enum_Pou e;
        /// <summary>
        /// 枚举。
        /// </summary>
        public Enum_Pou E => e;
        /// <summary>
        /// 祖先枚举。
        /// </summary>
        public Enum_Pou EnumAncestor => parent?.EnumAncestor ?? e;

        /// <summary>
        /// 编程风格。
        /// </summary>
        protected Enum_PouProgStyle progstyle;
        /// <summary>
        /// 编程风格。
        /// </summary>
        public Enum_PouProgStyle ProgStyle => progstyle;

        /// <summary>
        /// 名字。
        /// </summary>
        protected string name;
        /// <summary>
        /// 名字。
        /// </summary>
        public string Name
        {
            get => name;
            set
            {
                _SetName(value);
            }
        }

        /// <summary>
        /// 全路径。
        /// </summary>
        public string FullPath
        {
            get
            {
                if (parent == null)
                {
                    return Name;
                }
                // The recursion walks up the parent links, so an action nested twice, as in Main →
                // A → B, yields "Main.A.B".
                return string.Format("{0}.{1}", parent.FullPath, Name);
            }
        }

        /// <summary>
        /// C初始化函数名字。
        /// </summary>
        protected string cinit;
        /// <summary>
        /// C初始化函数名字。
        /// </summary>
        public string CInit
        {
            get => cinit;
            set
            {
                _SetCInit(value);
            }
        }

        /// <summary>
        /// C名字。
        /// </summary>
        protected string cname;
        /// <summary>
        /// C名字。
        /// </summary>
        public string CName
        {
            get => cname;
            set
            {
                _SetCName(value);
            }
        }

        /// <summary>
        /// 文件夹
        /// </summary>
        protected List<string> folders;
        /// <summary>
        /// 文件夹
        /// </summary>
        public IList<string> Folders => parent?.Folders ?? folders;

        /// <summary>
        /// 父亲。
        /// </summary>
        protected Pou parent;
        /// <summary>
        /// 父亲
        /// </summary>
        public Pou Parent
        {
            get => parent;
            set
            {
                _SetParent(value);
            }
        }
        /// <summary>
        /// 父亲。
        /// </summary>
        IPou IPou.Parent => Parent;

        /// <summary>
        /// 原点。
        /// </summary>
        protected ILad origin;
        /// <summary>
        /// 原点。
        /// </summary>
        public ILad Origin
        {
            get => origin;
            set
            {
                _SetOrigin(value);
            }
        }

        /// <summary>
        /// 所属编译器。
        /// </summary>
        protected ICsAssembly ownedass;
        /// <summary>
        /// 所属编译器。
        /// </summary>
        public ICsAssembly OwnedAss
        {
            get => _GetOwnedAss();
            set => _SetOwnedAss(value);
        }
        /// <summary>
        /// 所属编译器。
        /// </summary>
        /// <returns>返回编译器。</returns>
        private ICsAssembly _GetOwnedAss()
        {
            // The parent chain wins over the unit's own field. An action therefore reports its
            // top-level unit's assembly, and uses its own ownedass only when that chain gives
            // null. When nothing is set at all, it falls back to the project's CodeSys.
            return Parent?._GetOwnedAss() ?? ownedass ?? App.MC.Pro?.CodeSys;
        }
        /// <summary>
        /// 所属编译器。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetOwnedAss(ICsAssembly value)
        {
            // The stored value affects OwnedAss only while the parent chain resolves to null, and
            // for an action that chain includes the project fallback.
            IvProp0("OwnedAss");
            ownedass = value;
            IvProp1("OwnedAss");
        }

        /// <summary>
        /// 所属应用程序。
        /// </summary>
        protected ICsApplication ownedapp;
        /// <summary>
        /// 所属应用程序。
        /// </summary>
        public ICsApplication OwnedApp
        {
            get => _GetOwnedApp();
            set => _SetOwnedApp(value);
        }
        /// <summary>
        /// 所属应用程序。
        /// </summary>
        /// <returns>返回应用程序。</returns>
        private ICsApplication _GetOwnedApp()
        {
            // Resolves like OwnedAss but has no project fallback, so the result is null unless the
            // unit or one of its ancestors has ownedapp set.
            return Parent?._GetOwnedApp() ?? ownedapp;
        }
        /// <summary>
        /// 所属应用程序。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetOwnedApp(ICsApplication value)
        {
            IvProp0("OwnedApp");
            ownedapp = value;
            IvProp1("OwnedApp");
        }

        /// <summary>
        /// 用于分析程序的代码树。
        /// </summary>
        protected ICodeTree codetree;
        /// <summary>
        /// 用于分析程序的代码树。
        /// </summary>
        public ICodeTree CodeTree => codetree;
        /// <summary>
        /// 用于分析变量表的代码树。
        /// </summary>
        protected ICodeTree variablecodetree;
        /// <summary>
        /// 用于分析变量表的代码树。
        /// </summary>
        public ICodeTree VariableCodeTree => variablecodetree;

        /// <summary>
        /// 代码。
        /// </summary>
        protected string code;
        /// <summary>
        /// 代码。
        /// </summary>
        public string Code
        {
            get => code;
            set => _SetCode(value);
        }
        /// <summary>
        /// 变量表。
        /// </summary>
        protected string variablecode;
        /// <summary>
        /// 变量表。
        /// </summary>
        public string VariableCode
        {
            get => variablecode;
            set => _SetVariableCode(value);
        }

        /// <summary>
        /// 所有行起始索引。
        /// </summary>
        protected List<int> codelineidxs;
        /// <summary>
        /// 所有变量行起始索引。
        /// </summary>
        protected List<int> varcodelineidxs;

        /// <summary>
        /// 光标。
        /// </summary>
        protected PouCaret caret;
        /// <summary>
        /// 光标。
        /// </summary>
        public PouCaret Caret
        {
            get => caret;
            set => _SetCaret(value);
        }
        /// <summary>
        /// 光标。
        /// </summary>
        IPouCaret IPou.Caret
        {
            get => caret;
            // The interface setter casts to PouCaret, so assigning any other IPouCaret
            // implementation throws InvalidCastException.
            set => _SetCaret((PouCaret)value);
        }

        /// <summary>
        /// 变量。
        /// </summary>
        protected List<ICsVar> variables;
        /// <summary>
        /// 变量。
        /// </summary>
        public IList<ICsVar> Variables => variables;
        /// <summary>
        /// 变量集合，键值不变。
        /// </summary>
        protected Dictionary<string, ICsVar> varsdict;
        /// <summary>
        /// 变量集合，键值不变。
        /// </summary>
        public IDictionary<string, ICsVar> VarsDict => varsdict;

        /// <summary>
        /// 动作。
        /// </summary>
        protected System.Collections.ObjectModel.ObservableCollection<IPou> actions;
        /// <summary>
        /// 动作。
        /// </summary>
        public IList<IPou> Actions => actions;
        /// <summary>
        /// 动作集合，键值可变。
        /// </summary>
        protected Dictionary<string, IPou> actionsdict;
        /// <summary>
        /// 动作集合，键值可变。
        /// </summary>
        public IDictionary<string, IPou> ActionsDict => actionsdict;

        /// <summary>
        /// 原始语句列表。
        /// </summary>
        protected List<IStObject> stobjects;
        /// <summary>
        /// 原始语句列表。
        /// </summary>
        public IList<IStObject> StObjects => stobjects;
        /// <summary>
        /// 分析器语法错误。
        /// </summary>
        protected List<IStError> sterrors;
        /// <summary>
        /// 分析器语法错误。
        /// </summary>
        public IList<IStError> StErrors => sterrors;

        /// <summary>
        /// Sfc对象。
        /// </summary>
        protected PouSfcObj sfcroot;
        /// <summary>
        /// Sfc对象。
        /// </summary>
        public PouSfcObj SfcRoot
        {
            get => sfcroot;
            set => _SetSfcRoot(value);
        }
        /// <summary>
        /// Sfc对象。
        /// </summary>
        IPouSfcObj IPou.SfcRoot
        {
            get => SfcRoot;
            // As with the caret, the interface setter accepts only PouSfcObj instances and throws
            // on other implementations.
            set => SfcRoot = (PouSfcObj)value;
        }
        /// <summary>
        /// Sfc光标。
        /// </summary>
        protected PouSfcCaret sfccaret;
        /// <summary>
        /// Sfc光标。
        /// </summary>
        public PouSfcCaret SfcCaret
        {
            get => sfccaret;
            set => _SetSfcCaret(value);
        }
        /// <summary>
        /// Sfc光标。
        /// </summary>
        IPouSfcCaret IPou.SfcCaret
        {
            get => SfcCaret;
            // The interface setter accepts only PouSfcCaret instances and throws
            // InvalidCastException for other IPouSfcCaret types.
            set => SfcCaret = (PouSfcCaret)value;
        }
        /// <summary>
        /// CFC。
        /// </summary>
        protected PouCfc cfc;
        /// <summary>
        /// CFC。
        /// </summary>
        public PouCfc Cfc => cfc;
        /// <summary>
        /// CFC。
        /// </summary>
        IPouCfc IPou.Cfc => Cfc;

        /// <summary>
        /// 程序状态。
        /// </summary>
        public Enum_LadStatus Status => App.MC?.Pro?.Status ?? default(Enum_LadStatus);

        /// <summary>
        /// 修改状态。
        /// </summary>
        private bool ismodified;
        /// <summary>
        /// 修改状态。
        /// </summary>
        public bool IsModified
        {
            get => ismodified;
            set
            {
                _SetIsModified(value);
            }
        }

        /// <summary>
        /// 已通过检验。
        /// </summary>
        private bool isaccepted;
        /// <summary>
        /// 已通过检验。
        /// </summary>
        public bool IsAccepted
        {
            get => isaccepted;
            set
            {
                _SetIsAccepted(value);
            }
        }

        /// <summary>
        /// 生成C文件。
        /// </summary>
        private string cfile;
        /// <summary>
        /// 生成C文件。
        /// </summary>
        public string CFile
        {
            get => cfile;
            set
            {
                _SetCFile(value);
            }
        }

        /// <summary>
        /// 生成O文件。
        /// </summary>
        private string ofile;
        /// <summary>
        /// 生成O文件。
        /// </summary>
        public string OFile
        {
            get => ofile;
            set
            {
                _SetOFile(value);
            }
        }

        /// <summary>
        /// 生成C文件目录。
        /// </summary>
        private string csimufile;
        /// <summary>
        /// 生成C文件目录。
        /// </summary>
        public string CSimuFile
        {
            get => csimufile;
            set
            {
                _SetCSimuFile(value);
            }
        }

        /// <summary>
        /// 外部程序。
        /// </summary>
        private HashSet<IPou> externs;
        /// <summary>
        /// 外部程序。
        /// </summary>
        public ISet<IPou> Externs => externs;
        /// <summary>
        /// 外部库。
        /// </summary>
        private HashSet<ICsAssembly> externassemblies;
        /// <summary>
        /// 外部库。
        /// </summary>
        public ISet<ICsAssembly> ExternAssemblies => externassemblies;

        /// <summary>
        /// 全局内存分配。
        /// </summary>
        protected ICsMemoryEntry memoryentry;
        /// <summary>
        /// 全局内存分配。
        /// </summary>
        public ICsMemoryEntry MemoryEntry
        {
            get => memoryentry;
            set
            {
                _SetMemoryEntry(value);
            }
        }

        /// <summary>
        /// 保持内存分配。
        /// </summary>
        protected ICsMemoryEntry retainentry;
        /// <summary>
        /// 保持内存分配。
        /// </summary>
        public ICsMemoryEntry RetainEntry
        {
            get => retainentry;
            set
            {
                _SetRetainEntry(value);
            }
        }

        /// <summary>
        /// 掉电内存分配。
        /// </summary>
        protected ICsMemoryEntry persistantentry;
        /// <summary>
        /// 掉电内存分配。
        /// </summary>
        public ICsMemoryEntry PersistantEntry
        {
            get => persistantentry;
            set
            {
                _SetPersistantEntry(value);
            }
        }

        /// <summary>
        /// 全局监控内存分配。
        /// </summary>
        protected ICsMemoryEntry watchingmemoryentry;
        /// <summary>
        /// 全局监控内存分配。
        /// </summary>
        public ICsMemoryEntry WatchingMemoryEntry
        {
            get => watchingmemoryentry;
            set => watchingmemoryentry = value;
        }

        /// <summary>
        /// 保持监控内存分配。
        /// </summary>
        protected ICsMemoryEntry watchingretainentry;
        /// <summary>
        /// 保持监控内存分配。
        /// </summary>
        public ICsMemoryEntry WatchingRetainEntry
        {
            get => watchingretainentry;
            set => watchingretainentry = value;
        }

        /// <summary>
        /// 掉电监控内存分配。
        /// </summary>
        protected ICsMemoryEntry watchingpersistantentry;
        /// <summary>
        /// 掉电监控内存分配。
        /// </summary>
        public ICsMemoryEntry WatchingPersistantEntry
        {
            get => watchingpersistantentry;
            set => watchingpersistantentry = value;
        }

        /// <summary>
        /// 全局内存占用。
        /// </summary>
        protected int memoryoccupied;
        /// <summary>
        /// 全局内存占用。
        /// </summary>
        public int MemoryOccupied
        {
            get => memoryoccupied;
            set
            {
                _SetMemoryOccupied(value);
            }
        }

        /// <summary>
        /// 保持内存占用。
        /// </summary>
        protected int retainoccupied;
        /// <summary>
        /// 保持内存占用。
        /// </summary>
        public int RetainOccupied
        {
            get => retainoccupied;
            set
            {
                _SetRetainOccupied(value);
            }
        }

        /// <summary>
        /// 掉电占用内存。
        /// </summary>
        protected int persistantoccupied;
        /// <summary>
        /// 掉电占用内存。
        /// </summary>
        public int PersistantOccupied
        {
            get => persistantoccupied;
            set
            {
                _SetPersistantOccupied(value);
            }
        }

        /// <summary>
        /// 栈占用。
        /// </summary>
        protected int stackoccupied;
        /// <summary>
        /// 栈占用。
        /// </summary>
        public int StackOccupied
        {
            get => stackoccupied;
            set
            {
                _SetStackOccupied(value);
            }
        }

        /// <summary>
        /// 监控对象。
        /// </summary>
        private CsMonitorObject monitor;
        /// <summary>
        /// 监控对象。
        /// </summary>
        public CsMonitorObject Monitor => monitor;
        /// <summary>
        /// 监控对象。
        /// </summary>
        ICsMonitorObject IPou.Monitor => Monitor;

        /// <summary>
        /// 网络。
        /// </summary>
        protected List<PouNet> children;
        /// <summary>
        /// 网络。
        /// </summary>
        public IList<PouNet> Children => children;
        /// <summary>
        /// 对象数。
        /// </summary>
        public int Count => children?.Count() ?? 0;
        /// <summary>
        /// 对象。
        /// </summary>
        /// <param name="id">id。</param>
        /// <returns>返回对象。</returns>
        public IPouNet this[int id]
        {
            get
            {
                // An out-of-range id returns null instead of throwing. For example, with three
                // networks ids 0 to 2 are valid and 3 or -1 give null.
                if (id < 0 || id >= Count)
                {
                    return null;
                }
                return children[id];
            }
        }
#endregion
#region 事件回调
        /// <summary>
        /// 名字。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetName(string value)
        {
            // The Changing and Changed pair around the assignment is what keeps a parent's
            // actionsdict correct. Action_PropertyChanging removes the entry under the old name,
            // and Action_PropertyChanged adds it under the new one.
            IvProp0("Name");
            name = value;
            IvProp1("Name");
        }
        /// <summary>
        /// C初始化函数名字。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetCInit(string value)
        {
            IvProp0("CInit");
            cinit = value;
            IvProp1("CInit");
        }
        /// <summary>
        /// C名字。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetCName(string value)
        {
            IvProp0("CName");
            cname = value;
            IvProp1("CName");
        }
        /// <summary>
        /// 父亲。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetParent(Pou value)
        {
            // FullPath, Folders, OwnedAss, OwnedApp and EnumAncestor all read through parent. They
            // change with it, but only a "Parent" notification is raised.
            IvProp0("Parent");
            parent = value;
            IvProp1("Parent");
        }
        /// <summary>
        /// 原点。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetOrigin(ILad value)
        {
            IvProp0("Origin");
            origin = value;
            IvProp1("Origin");
        }
        /// <summary>
        /// 代码。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetCode(string value)
        {
            IvProp0("Code");
            // The new text invalidates any generated C, object or simulation file, so all three
            // paths are cleared in one chained assignment.
            code = value;
            // New text makes the generated files stale, as a command does (IvCmd).
            CFile = OFile = CSimuFile = null;
            // The newline index is rebuilt first, so that GetCodeLineAndColumn maps positions in
            // the new text.
            codelineidxs = CodeLineIndexed(code);
            codetree.IvReset(value);
            // The whole body is reparsed into stobjects. sterrors is not recomputed here; it is
            // refreshed only when CheckSt runs.
            PouCodeToSt();
            IvProp1("Code");
        }
        /// <summary>
        /// 变量表。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetVariableCode(string value)
        {
            // The error list is local and is not returned, so of Check's work only its effects on
            // this unit remain, such as IsAccepted and, for ST units, sterrors.
            List<ICsError> errors = new List<ICsError>();
            IvProp0("VariableCode");
            variablecode = value;
            CFile = OFile = CSimuFile = null;
            varcodelineidxs = CodeLineIndexed(variablecode);
            variablecodetree.IvReset(value);
            // Reparsing the declaration rebuilds variables and varsdict, and can change e when the
            // header declares another kind of unit.
            VarCodeToList();
            // Check runs after the variable list is rebuilt, so any checks that read the variables
            // see the new declarations.
            Check(errors);
            IvProp1("VariableCode");
        }
        /// <summary>
        /// 光标。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetCaret(PouCaret value)
        {
            IvProp0("Caret");
            caret = value;
            IvProp1("Caret");
        }
        /// <summary>
        /// Sfc对象。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetSfcRoot(PouSfcObj value)
        {
            IvProp0("SfcRoot");
            sfcroot = value;
            IvProp1("SfcRoot");
        }
        /// <summary>
        /// Sfc光标。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetSfcCaret(PouSfcCaret value)
        {
            IvProp0("SfcCaret");
            sfccaret = value;
            IvProp1("SfcCaret");
        }
        /// <summary>
        /// 修改状态。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetIsModified(bool value)
        {
            IvProp0("IsModified");
            ismodified = value;
            IvProp1("IsModified");
        }
        /// <summary>
        /// 通过成功状态。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetIsAccepted(bool value)
        {
            IvProp0("IsAccepted");
            isaccepted = value;
            IvProp1("IsAccepted");
        }
        /// <summary>
        /// 生成C文件。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetCFile(string value)
        {
            IvProp0("CFile");
            cfile = value;
            IvProp1("CFile");
        }
        /// <summary>
        /// 生成O文件。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetOFile(string value)
        {
            IvProp0("OFile");
            ofile = value;
            IvProp1("OFile");
        }
        /// <summary>
        /// 生成C文件目录。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetCSimuFile(string value)
        {
            IvProp0("CSimuFile");
            csimufile = value;
            IvProp1("CSimuFile");
        }
        /// <summary>
        /// 全局内存分配。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetMemoryEntry(ICsMemoryEntry value)
        {
            IvProp0("MemoryEntry");
            memoryentry = value;
            IvProp1("MemoryEntry");
        }
        /// <summary>
        /// 保持内存分配。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetRetainEntry(ICsMemoryEntry value)
        {
            IvProp0("RetainEntry");
            retainentry = value;
            IvProp1("RetainEntry");
        }
        /// <summary>
        /// 掉电内存分配。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetPersistantEntry(ICsMemoryEntry value)
        {
            IvProp0("PersistantEntry");
            persistantentry = value;
            IvProp1("PersistantEntry");
        }
        /// <summary>
        /// 全局内存占用。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetMemoryOccupied(int value)
        {
            IvProp0("MemoryOccupied");
            memoryoccupied = value;
            IvProp1("MemoryOccupied");
        }
        /// <summary>
        /// 保持内存占用。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetRetainOccupied(int value)
        {
            IvProp0("RetainOccupied");
            retainoccupied = value;
            IvProp1("RetainOccupied");
        }
        /// <summary>
        /// 掉电占用内存。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetPersistantOccupied(int value)
        {
            IvProp0("PersistantOccupied");
            persistantoccupied = value;
            IvProp1("PersistantOccupied");
        }
        /// <summary>
        /// 栈占用。
        /// </summary>
        /// <param name="value">值。</param>
        private void _SetStackOccupied(int value)
        {
            IvProp0("StackOccupied");
            stackoccupied = value;
            IvProp1("StackOccupied");
        }
#endregion
#region 文件I/O
        /// <summary>
        /// 写入文件。
        /// </summary>
        /// <param name="hd">头部。</param>
        public void Save(FileHeader_CodeSys_Pou hd)
        {
            // One network header and one action header are allocated per child before any is
            // filled, so the counts and first positions can be written into hd. Load reaches the
            // later headers by adding each header's size to the first position, so the headers of
            // each kind are expected to sit back to back.
            LocatedFileHeader[] netLocatedHeaders = children.Select(_net => FileFormat.AllocHeader(FileHeaderTypes.CodeSys_PouNetwork, -1)).ToArray();
            LocatedFileHeader[] actionLocatedHeaders = actions.Select(_net => FileFormat.AllocHeader(FileHeaderTypes.CodeSys_PouAction, -1)).ToArray();
            hd.dwEnum = (int)e;
            hd.dwProgStyle = (int)progstyle;
            // String slots 0, 2, 3 and 4 hold the lad name, the folders, the declaration and the
            // body. LoadFile and Load read them back from spName, spFolders, spVariableCode and
            // spCode.
            FileFormat.AllocHeaderString(hd, 0, origin.Name);
            FileFormat.AllocHeaderString(hd, 2, CodeSysProject.FoldersToString(folders));
            FileFormat.AllocHeaderString(hd, 3, variablecode);
            FileFormat.AllocHeaderString(hd, 4, code);
            hd.dwNetworksCount = children.Count();
            hd.dwActionsCount = actions.Count();
            // -1 is stored when there are no networks or no actions. Load never reads these
            // positions in that case, because its loops run zero times.
            hd.lpNetworks = netLocatedHeaders.FirstOrDefault()?.LPHeader ?? -1;
            hd.lpActions = actionLocatedHeaders.FirstOrDefault()?.LPHeader ?? -1;
            for (int i = 0; i < netLocatedHeaders.Length; i++)
            {
                FileHeader_CodeSys_PouNetwork net = netLocatedHeaders[i].Header as FileHeader_CodeSys_PouNetwork;
                // Networks are written in list order, so header i holds children[i], and Load
                // restores the same order with IDs 0, 1, 2 and so on.
                children[i].Save(net);
            }
            for (int i = 0; i < actionLocatedHeaders.Length; i++)
            {
                // Each action saves itself recursively into its own header, including any nested
                // actions, its SFC tree and its CFC.
                FileHeader_CodeSys_Pou act = actionLocatedHeaders[i].Header as FileHeader_CodeSys_Pou;
                (actions[i] as Pou).Save(act);
            }
            if (sfcroot != null)
            {
                // Unlike the other parts, the SFC tree locates its own header, and only its
                // position is recorded in lpSfc.
                LocatedFileHeader sfcLocatedHeader = sfcroot.LocateFileHeader();
                FileHeader_CodeSys_SfcObject sfc = sfcLocatedHeader.Header as FileHeader_CodeSys_SfcObject;
                sfcroot.Save(sfc);
                // Load treats a negative lpSfc as "no SFC stored" and keeps the default tree built
                // by InitializeSfc.
                hd.lpSfc = sfcLocatedHeader.LPHeader;
            }
            // cfc is created in the constructor, so this branch is taken unless the field has been
            // replaced with null.
            if (cfc != null)
            {
                LocatedFileHeader cfcLocatedHeader = FileFormat.AllocHeader(FileHeaderTypes.CodeSys_Cfc, -1);
                FileHeader_CodeSys_Cfc fcfc = cfcLocatedHeader.Header as FileHeader_CodeSys_Cfc;
                cfc.Save(fcfc);
                hd.lpCfc = cfcLocatedHeader.LPHeader;
            }
        }
        /// <summary>
        /// 加载文件。
        /// </summary>
        /// <param name="hd">头部。</param>
        public void Load(FileHeader_CodeSys_Pou hd)
        {
            // The start of the network headers is captured first, and the variable is reused later
            // to walk the action headers.
            int lppget = hd.lpNetworks;
            // The declaration is set before the body, and both go through their setters. The Check
            // run by the VariableCode setter therefore sees the body and networks as they were
            // before this load: empty text and the single default network for a newly built unit.
            VariableCode = FileFormat.GetString(hd.spVariableCode);
            Code = FileFormat.GetString(hd.spCode);
            // The default network from the constructor is kept when the file stores none, so
            // loading never leaves a unit with zero networks.
            if (hd.dwNetworksCount > 0)
            {
                children.Clear();
            }
            for (int i = 0; i < hd.dwNetworksCount; i++)
            {
                FileHeader_CodeSys_PouNetwork net = FileFormat.GetHeader(lppget, FileHeaderTypes.CodeSys_PouNetwork) as FileHeader_CodeSys_PouNetwork;
                // Each loaded network gets a fresh map net from the lad, just like the
                // constructor's default network.
                PouNet pounet = new PouNet(origin.CreateMapNet(), this);
                // IDs follow the current count. Example: three loaded networks get IDs 0, 1 and
                // 2.
                pounet.ID = children.Count();
                pounet.Load(net);
                children.Add(pounet);
                // The next network header is found by adding this header's size, which relies on
                // the headers being contiguous as Save allocates them.
                lppget += net.HeaderSize;
            }
            lppget = hd.lpActions;
            for (int i = 0; i < hd.dwActionsCount; i++)
            {
                FileHeader_CodeSys_Pou act = FileFormat.GetHeader(lppget, FileHeaderTypes.CodeSys_PouAction) as FileHeader_CodeSys_Pou;
                // LoadFile with this unit as parent creates each action through
                // origin.CreateAction and loads it. The returned unit is not added to actions by
                // this method.
                LoadFile(act, this);
                lppget += act.HeaderSize;
            }
            if (hd.lpSfc >= 0)
            {
                // The loaded tree replaces the default from InitializeSfc. The field is assigned
                // directly, so no SfcRoot property events are raised.
                sfcroot = PouSfcObj.LoadFile(hd.lpSfc, this, null);
            }
            if (hd.lpCfc >= 0)
            {
                FileHeader_CodeSys_Cfc cfc = FileFormat.GetHeader(hd.lpCfc, FileHeaderTypes.CodeSys_Cfc) as FileHeader_CodeSys_Cfc;
                // The local variable named cfc shadows the field, which is why the field is
                // reached through this.
                this.cfc.Load(cfc);
            }
        }
#endregion
#region 光标
        /// <summary>
        /// 清除光标。
        /// </summary>
        public void FreeCaret()
        {
            // The cast picks the IPouObj overload, since a bare null would be ambiguous between
            // the MoveCaret overloads. The result is a Null caret with no network.
            MoveCaret((IPouObj)null);
        }
        /// <summary>
        /// 移动光标到网络。
        /// </summary>
        /// <param name="net">网络。</param>
        public void MoveCaret(IPouNet net)
        {
            // A direct cast is used, so a non-PouNet network throws, while a null network gives a
            // Network-kind caret with no network.
            PouNet _net = (PouNet)net;
            PouCaret caret = new PouCaret(Enum_PouCaret.Network, _net, null);
            this.Caret = caret;
        }
        /// <summary>
        /// 移动光标到对象。
        /// </summary>
        /// <param name="obj">对象。</param>
        public void MoveCaret(IPouObj obj)
        {
            PouNet net = (PouNet)obj?.Network;
            // The default is a Single caret for an object, or a Null caret for none. The checks
            // below can then replace it.
            PouCaret caret = new PouCaret(obj != null ? Enum_PouCaret.Single : Enum_PouCaret.Null, net, (PouObj)obj);
            if (obj is IPouSequ)
            {
                IPouSequ seq = (IPouSequ)obj;
                // A sequence that is not a parallel node is selected as a Range over all its
                // members, keeping the current caret's IsOriginRight. For example, a series with
                // four members gives start 0 and count 4, while a parallel node stays a Single
                // caret.
                if (seq.E != Enum_PouObj.Parallel)
                {
                    caret = new PouCaret(Enum_PouCaret.Range, net, (PouSequ)seq, 0, seq.Count, Caret?.IsOriginRight ?? false);
                }
            }
            if (obj is IPouArg)
            {
                IPouArg arg = (IPouArg)obj;
                // An argument without an Ex becomes a Variable caret. Because this check runs
                // last, it overrides the range case for an object that is both kinds.
                if (arg.Ex == null)
                {
                    caret = new PouCaret(Enum_PouCaret.Variable, net, (PouArg)arg);
                }
            }
            this.Caret = caret;
        }
        /// <summary>
        /// 移动光标到对象。
        /// </summary>
        /// <param name="obj">对象。</param>
        /// <param name="enumcaret">枚举。</param>
        public void MoveCaret(IPouObj obj, Enum_PouCaret enumcaret)
        {
            // The caller chooses the caret kind, and neither the sequence nor the argument
            // adjustment is applied.
            PouNet net = (PouNet)obj?.Network;
            PouCaret caret = new PouCaret(enumcaret, net, (PouObj)obj);
            this.Caret = caret;
        }
        /// <summary>
        /// 移动光标到判定区。
        /// </summary>
        /// <param name="judge">判定区。</param>
        public void MoveCaret(IPouJudgeZone judge)
        {
            // If the zone, its object or the object's network is missing, the method returns early
            // and the existing caret is left untouched.
            if (judge == null)
            {
                return;
            }
            PouObj obj = judge.Obj as PouObj;
            if (obj == null)
            {
                return;
            }
            PouNet net = obj?.Network;
            if (net == null)
            {
                return;
            }
            // obj is non-null here, so the starting kind is Single, and any zone not listed in the
            // switch keeps it.
            Enum_PouCaret enumcaret = obj != null ? Enum_PouCaret.Single : Enum_PouCaret.Null;
            switch (judge.E)
            {
                // 左面。
                case Enum_PouJudgeZone.Left:
                    // Left and right zones select the object's input and output sides, while top,
                    // bottom and center select the object itself.
                    enumcaret = Enum_PouCaret.In;
                    break;
                // 右面。
                case Enum_PouJudgeZone.Right:
                    enumcaret = Enum_PouCaret.Out;
                    break;
                // 上面。
                case Enum_PouJudgeZone.Top:
                    enumcaret = Enum_PouCaret.Single;
                    break;
                // 下面。
                case Enum_PouJudgeZone.Bottom:
                    enumcaret = Enum_PouCaret.Single;
                    break;
                // 单元中间。
                case Enum_PouJudgeZone.Center:
                    enumcaret = Enum_PouCaret.Single;
                    break;
            }
            PouCaret caret = new PouCaret(enumcaret, net, obj);
            // Only Single carets expand a non-parallel sequence into a full Range. A click on a
            // sequence's left or right zone keeps the In or Out caret on the sequence.
            if (obj is IPouSequ sequ && enumcaret == Enum_PouCaret.Single)
            {
                if (sequ.E != Enum_PouObj.Parallel)
                {
                    caret = new PouCaret(Enum_PouCaret.Range, net, (PouSequ)sequ, 0, sequ.Count, Caret?.IsOriginRight ?? false);
                }
            }
            this.Caret = caret;
        }
        /// <summary>
        /// 光标范围。
        /// </summary>
        /// <param name="sequ">队列。</param>
        /// <param name="start">开始。</param>
        /// <param name="count">个数。</param>
        public void RangeCaret(IPouSequ sequ, int start, int count)
        {
            // With this overload the range's origin is on the left.
            RangeCaret(sequ, start, count, false);
        }
        /// <summary>
        /// 光标范围。
        /// </summary>
        /// <param name="sequ">队列。</param>
        /// <param name="start">开始。</param>
        /// <param name="count">个数。</param>
        /// <param name="isoriginright">原点是右部。</param>
        public void RangeCaret(IPouSequ sequ, int start, int count, bool isoriginright)
        {
            // A null sequence leaves the caret unchanged.
            if (sequ == null)
            {
                return;
            }
            // A one-member range over a unit is turned into an ordinary object caret through
            // MoveCaret, so selecting a single element behaves like clicking it.
            if (sequ[start] is IPouUnit && count == 1)
            {
                MoveCaret(sequ[start]);
                return;
            }
            PouNet net = (PouNet)sequ?.Network;
            PouCaret caret = new PouCaret(Enum_PouCaret.Range, net, (PouSequ)sequ, start, count, isoriginright);
            this.Caret = caret;
        }
        /// <summary>
        /// 把光标转移到对象。
        /// </summary>
        /// <param name="obj">对象。</param>
        public void ShiftCaret(IPouObj obj)
        {
            // ShiftCaret extends the current selection to obj, as a shift-click does. A null
            // object changes nothing.
            if (obj == null)
            {
                return;
            }
            // With nothing selected yet, the shift acts as a plain move to obj.
            if (Caret?.Obj == null)
            {
                MoveCaret(obj);
                return;
            }
            if (Caret.Sequ != null)
            {
                // 如果原本光标是队列，并且包含了这个队列，直接移动范围光标。
                int index = Caret.Sequ.IndexOfAncestor(obj);
                // index is the position of the member of the selected sequence that is obj or
                // contains it. The range widens to cover it: a range with start 2 and count 2
                // covers members 2 to 3, so index 5 gives start 2 and count 4, and index 0 gives
                // start 0 and count 4.
                if (index >= 0)
                {
                    int start = Caret.SequStart;
                    int end = start + Caret.SequCount - 1;
                    start = Math.Min(start, index);
                    end = Math.Max(end, index);
                    RangeCaret(Caret.Sequ, start, end - start + 1);
                    return;
                }
            }
            IPouObj parent, _parent;
            {
                // The anchor is the selected sequence when there is one, otherwise the selected
                // object. The climb below then looks for the two ancestors that are siblings.
                parent = Caret.Sequ;
                _parent = obj;
                if (parent == null)
                {
                    parent = Caret.Obj;
                }
                // Shifting onto the anchor itself simply selects it.
                if (parent == _parent)
                {
                    MoveCaret(parent);
                    return;
                }
                // The deeper of the two climbs until both are at the same Level. For example, an
                // anchor at level 2 and an object at level 4 make the object climb twice.
                int level = parent.Level;
                int _level = _parent.Level;
                while (_parent != null && level < _level)
                {
                    _parent = _parent.Parent;
                    _level--;
                }
                while (parent != null && level > _level)
                {
                    parent = parent.Parent;
                    level--;
                }
                // Both then climb in step until they share a parent. If obj lay inside the anchor,
                // the first climb already reached the anchor itself, and the range that results
                // has one member.
                while (parent != null && _parent != null && parent.Parent != _parent.Parent)
                {
                    parent = parent.Parent;
                    _parent = _parent.Parent;
                }
                // No common ancestor is found, so the caret stays unchanged.
                if (parent == null)
                {
                    return;
                }
                if (_parent == null)
                {
                    return;
                }
            }
            // A range is set only when the common parent is a sequence; otherwise the caret stays
            // as it was. For example, sibling indexes 4 and 1 give start 1 and count 4.
            if (parent.Parent is IPouSequ)
            {
                IPouSequ seq = (IPouSequ)parent.Parent;
                int index = seq.IndexOf(parent);
                int _index = seq.IndexOf(_parent);
                RangeCaret(seq, Math.Min(index, _index), Math.Max(index, _index) - Math.Min(index, _index) + 1);
            }
        }
        /// <summary>
        /// 把光标转移到对象。
        /// </summary>
        /// <param name="judge">对象。</param>
        public void ShiftCaret(IPouJudgeZone judge)
        {
            // judge must be non-null, because judge.Obj is read directly.
            ShiftCaret(judge.Obj);
        }
#endregion
#region Sfc光标
        /// <summary>
        /// 清除Sfc光标。
        /// </summary>
        public void SfcFreeCaret()
        {
            // The cast picks the IPouSfcObj overload, and the result is a Null SFC caret.
            SfcMoveCaret((IPouSfcObj)null);
        }
        /// <summary>
        /// 移动Sfc光标到对象。
        /// </summary>
        /// <param name="obj">对象。</param>
        public void SfcMoveCaret(IPouSfcObj obj)
        {
            PouSfcCaret caret = new PouSfcCaret(obj != null ? Enum_PouSfcCaret.Single : Enum_PouSfcCaret.Null, (PouSfcObj)obj);
            if (obj is IPouSequ)
            {
                IPouSequ seq = (IPouSequ)obj;
                // As in MoveCaret, a non-parallel sequence is selected as a Range over all its
                // members. The cast to PouSfcSequ requires SFC sequences to be of that class.
                if (seq.E != Enum_PouObj.Parallel)
                {
                    caret = new PouSfcCaret(Enum_PouSfcCaret.Range, (PouSfcSequ)seq, 0, seq.Count, SfcCaret?.IsOriginRight ?? false);
                }
            }
            this.SfcCaret = caret;
        }
        /// <summary>
        /// 移动Sfc光标到对象。
        /// </summary>
        /// <param name="obj">对象。</param>
        /// <param name="enumcaret">枚举。</param>
        public void SfcMoveCaret(IPouSfcObj obj, Enum_PouSfcCaret enumcaret)
        {
            // The caller chooses the caret kind, and sequences are not expanded.
            PouSfcCaret caret = new PouSfcCaret(enumcaret, (PouSfcObj)obj);
            this.SfcCaret = caret;
        }
        /// <summary>
        /// 移动Sfc光标到判定区。
        /// </summary>
        /// <param name="judge">判定区。</param>
        public void SfcMoveCaret(IPouSfcJudgeZone judge)
        {
            if (judge == null)
            {
                return;
            }
            PouSfcObj obj = judge.Obj as PouSfcObj;
            if (obj == null)
            {
                return;
            }
            // Zones not listed in the switch keep Single. Left and right select jump targets, and
            // top and center select their own kinds.
            Enum_PouSfcCaret enumcaret = Enum_PouSfcCaret.Single;
            switch (judge.E)
            {
                // 左面。
                case Enum_PouSfcJudgeZone.Left:
                    enumcaret = Enum_PouSfcCaret.JumpLeft;
                    break;
                // 右面。
                case Enum_PouSfcJudgeZone.Right:
                    enumcaret = Enum_PouSfcCaret.JumpRight;
                    break;
                // 上面。
                case Enum_PouSfcJudgeZone.Top:
                    enumcaret = Enum_PouSfcCaret.Top;
                    break;
                // 单元中间。
                case Enum_PouSfcJudgeZone.Center:
                    enumcaret = Enum_PouSfcCaret.Center;
                    break;
            }
            PouSfcCaret caret = new PouSfcCaret(enumcaret, obj);
            // Only a Single caret on a sequence becomes a full Range. Unlike SfcMoveCaret(obj), no
            // exception is made for parallel nodes here.
            if (obj is IPouSfcSequ sequ && enumcaret == Enum_PouSfcCaret.Single)
            {
                caret = new PouSfcCaret(Enum_PouSfcCaret.Range, (PouSfcSequ)sequ, 0, sequ.Count, SfcCaret?.IsOriginRight ?? false);
            }
            this.SfcCaret = caret;
        }
        /// <summary>
        /// 光标范围。
        /// </summary>
        /// <param name="sequ">队列。</param>
        /// <param name="start">开始。</param>
        /// <param name="count">个数。</param>
        public void SfcRangeCaret(IPouSfcSequ sequ, int start, int count)
        {
            SfcRangeCaret(sequ, start, count, false);
        }
        /// <summary>
        /// 光标范围。
        /// </summary>
        /// <param name="sequ">队列。</param>
        /// <param name="start">开始。</param>
        /// <param name="count">个数。</param>
        /// <param name="isoriginright">原点是右部。</param>
        public void SfcRangeCaret(IPouSfcSequ sequ, int start, int count, bool isoriginright)
        {
            if (sequ == null)
            {
                return;
            }
            // Unlike RangeCaret, a one-member range is not turned into a single-object caret.
            PouSfcCaret caret = new PouSfcCaret(Enum_PouSfcCaret.Range, (PouSfcSequ)sequ, start, count, isoriginright);
            this.SfcCaret = caret;
        }
        /// <summary>
        /// 把光标转移到对象。
        /// </summary>
        /// <param name="obj">对象。</param>
        public void SfcShiftCaret(IPouSfcObj obj)
        {
            if (obj == null)
            {
                return;
            }
            // With no SFC object selected, the shift acts as a plain SfcMoveCaret.
            if (SfcCaret?.Obj == null)
            {
                SfcMoveCaret(obj);
                return;
            }
            if (SfcCaret.Sequ != null)
            {
                // 如果原本光标是队列，并且包含了这个队列，直接移动范围光标。
                int index = SfcCaret.Sequ.IndexOfAncestor(obj);
                if (index >= 0)
                {
                    // The range widens to include the member holding obj. For example, start 1 and
                    // count 2 with index 4 gives start 1 and count 4.
                    int start = SfcCaret.SequStart;
                    int end = start + SfcCaret.SequCount - 1;
                    start = Math.Min(start, index);
                    end = Math.Max(end, index);
                    SfcRangeCaret(SfcCaret.Sequ, start, end - start + 1);
                    return;
                }
            }
            IPouSfcObj parent, _parent;
            {
                // The anchor is the selected SFC sequence, or otherwise the selected SFC object,
                // and it is then climbed toward a common parent with obj.
                parent = SfcCaret.Sequ;
                _parent = obj;
                if (parent == null)
                {
                    parent = SfcCaret.Obj;
                }
                if (parent == _parent)
                {
                    SfcMoveCaret(parent);
                    return;
                }
                int level = parent.Level;
                int _level = _parent.Level;
                // These two loops follow Parent without a null test, so Level must match the depth
                // of the Parent chain for both objects.
                while (level < _level)
                {
                    _parent = _parent.Parent;
                    _level--;
                }
                while (level > _level)
                {
                    parent = parent.Parent;
                    level--;
                }
                // Both climb together until they are siblings. If either runs out of parents, the
                // caret is left unchanged below.
                while (parent != null && _parent != null && parent.Parent != _parent.Parent)
                {
                    parent = parent.Parent;
                    _parent = _parent.Parent;
                }
                if (parent == null)
                {
                    return;
                }
                if (_parent == null)
                {
                    return;
                }
            }
            // Only a common SFC sequence parent produces a range. For example, sibling indexes 2
            // and 5 give start 2 and count 4.
            if (parent.Parent is IPouSfcSequ)
            {
                IPouSfcSequ seq = (IPouSfcSequ)parent.Parent;
                int index = seq.IndexOf(parent);
                int _index = seq.IndexOf(_parent);
                SfcRangeCaret(seq, Math.Min(index, _index), Math.Max(index, _index) - Math.Min(index, _index) + 1);
            }
        }
        /// <summary>
        /// 把光标转移到对象。
        /// </summary>
        /// <param name="judge">对象。</param>
        public void SfcShiftCaret(IPouSfcJudgeZone judge)
        {
            // judge must be non-null, because judge.Obj is read directly.
            SfcShiftCaret(judge.Obj);
        }
#endregion
#region 主要
        /// <summary>
        /// 失效。
        /// </summary>
        public void InvalidateVisual()
        {
            // Asks each network to redraw; the SFC and CFC views are not touched here.
            foreach (PouNet net in children)
            {
                net.InvalidateVisual();
            }
        }
        /// <summary>
        /// 是否可以执行命令？。
        /// </summary>
        /// <param name="cmd">命令。</param>
        /// <returns>是否可以执行。</returns>
        public bool CanExecute(IMCommand cmd)
        {
            // Undo and Redo are answered first, using the sync variants that check the edit status
            // and the cmdindex range.
            switch (cmd?.E)
            {
                case Enum_MUICommand.Undo:
                    return CanSyncUndo();
                case Enum_MUICommand.Redo:
                    return CanSyncRedo();
            }
            // The first gate rejects ladder commands when there is no caret or the caret has no
            // network. The parallel-contact commands additionally need a selected object that is
            // not a parallel node.
            switch (cmd?.E)
            {
                case Enum_MUICommand.Add_PlaceUp:
                case Enum_MUICommand.Add_PlaceBefore:
                    {
                        if (caret == null)
                        {
                            return false;
                        }
                        if (caret.Net == null)
                        {
                            return false;
                        }
                    }
                    break;
                case Enum_MUICommand.Add_PlaceDown:
                case Enum_MUICommand.Add_PlaceAfter:
                    {
                        if (caret == null)
                        {
                            return false;
                        }
                        if (caret.Net == null)
                        {
                            return false;
                        }
                    }
                    break;
                case Enum_MUICommand.CodeSysV3_InsertContact:
                case Enum_MUICommand.CodeSysV3_InsertReverseContact:
                case Enum_MUICommand.CodeSysV3_InsertRightContact:
                case Enum_MUICommand.CodeSysV3_InsertCoil:
                case Enum_MUICommand.CodeSysV3_InsertSet:
                case Enum_MUICommand.CodeSysV3_InsertReset:
                case Enum_MUICommand.CodeSysV3_InsertJump:
                case Enum_MUICommand.CodeSysV3_InsertReturn:
                case Enum_MUICommand.CodeSysV3_InsertCalculateBlock:
                case Enum_MUICommand.CodeSysV3_InsertFunctionBlockWithEN:
                case Enum_MUICommand.Replace_Block:
                case Enum_MUICommand.Replace_BlockWithEN:
                    {
                        if (caret == null)
                        {
                            return false;
                        }
                        if (caret.Net == null)
                        {
                            return false;
                        }
                    }
                    break;
                case Enum_MUICommand.CodeSysV3_InsertParallelContact:
                case Enum_MUICommand.CodeSysV3_InsertReverseParallelContact:
                case Enum_MUICommand.CodeSysV3_InsertUpwardParallelContact:
                case Enum_MUICommand.CodeSysV3_InsertUpwardReverseParallelContact:
                    {
                        if (caret == null)
                        {
                            return false;
                        }
                        if (caret.Net == null)
                        {
                            return false;
                        }
                        if (caret.Obj == null)
                        {
                            return false;
                        }
                        // 只有并联不行。
                        if (caret.Obj.E == Enum_PouObj.Parallel)
                        {
                            return false;
                        }
                    }
                    break;
            }
            // Ladder commands that passed the gate above are accepted here.
            switch (cmd?.E)
            {
                case Enum_MUICommand.Add_PlaceUp:
                case Enum_MUICommand.Add_PlaceBefore:
                case Enum_MUICommand.Add_PlaceDown:
                case Enum_MUICommand.Add_PlaceAfter:
                case Enum_MUICommand.CodeSysV3_InsertContact:
                case Enum_MUICommand.CodeSysV3_InsertReverseContact:
                case Enum_MUICommand.CodeSysV3_InsertRightContact:
                case Enum_MUICommand.CodeSysV3_InsertParallelContact:
                case Enum_MUICommand.CodeSysV3_InsertReverseParallelContact:
                case Enum_MUICommand.CodeSysV3_InsertUpwardParallelContact:
                case Enum_MUICommand.CodeSysV3_InsertUpwardReverseParallelContact:
                case Enum_MUICommand.CodeSysV3_InsertCoil:
                case Enum_MUICommand.CodeSysV3_InsertSet:
                case Enum_MUICommand.CodeSysV3_InsertReset:
                case Enum_MUICommand.CodeSysV3_InsertJump:
                case Enum_MUICommand.CodeSysV3_InsertReturn:
                case Enum_MUICommand.CodeSysV3_InsertCalculateBlock:
                case Enum_MUICommand.CodeSysV3_InsertFunctionBlockWithEN:
                case Enum_MUICommand.Replace_Block:
                case Enum_MUICommand.Replace_BlockWithEN:
                    return true;
            }
            // Every SFC insertion needs an SFC caret holding an object. The next switch relies on
            // that, because it reads sfccaret.Obj without a null test.
            switch (cmd?.E)
            {
                case Enum_MUICommand.CodeSysV3_SfcInitStep:
                case Enum_MUICommand.Insert_SfcTranLeft:
                case Enum_MUICommand.Insert_SfcTranRight:
                case Enum_MUICommand.Insert_SfcStep:
                case Enum_MUICommand.Insert_SfcStepAfter:
                case Enum_MUICommand.Insert_SfcJumpLeft:
                case Enum_MUICommand.Insert_SfcJumpRight:
                case Enum_MUICommand.CodeSysV3_SfcInsertBranch:
                case Enum_MUICommand.CodeSysV3_SfcInsertBranchAfter:
                case Enum_MUICommand.Insert_SfcAct:
                case Enum_MUICommand.Insert_SfcTrans:
                case Enum_MUICommand.Insert_SfcJump:
                case Enum_MUICommand.Insert_SfcTran:
                case Enum_MUICommand.CodeSysV3_SfcInsertMacro:
                case Enum_MUICommand.CodeSysV3_SfcInsertMacroAfter:
                    {
                        if (sfccaret == null)
                        {
                            return false;
                        }
                        if (sfccaret.Obj == null)
                        {
                            return false;
                        }
                    }
                    break;
            }
            switch (cmd?.E)
            {
                // Marking an initial step needs a step that is not initial already.
                case Enum_MUICommand.CodeSysV3_SfcInitStep:
                    if (sfccaret.Obj.E != Enum_PouSfcObj.Step)
                    {
                        return false;
                    }
                    if (((PouSfcUnit)sfccaret.Obj).IsInitial)
                    {
                        return false;
                    }
                    break;
                case Enum_MUICommand.Insert_SfcTranLeft:
                case Enum_MUICommand.Insert_SfcTranRight:
                    if (sfccaret.Obj.E != Enum_PouSfcObj.Step)
                    {
                        return false;
                    }
                    break;
                // An action or transition body can be attached only to a step or a transition.
                case Enum_MUICommand.Insert_SfcAct:
                case Enum_MUICommand.Insert_SfcTrans:
                    if (sfccaret.Obj.E != Enum_PouSfcObj.Step && sfccaret.Obj.E != Enum_PouSfcObj.Transition)
                    {
                        return false;
                    }
                    break;
                case Enum_MUICommand.CodeSysV3_SfcInsertBranch:
                case Enum_MUICommand.CodeSysV3_SfcInsertBranchAfter:
                    // Inside a series that is neither a branch nor a parallel node, the selected
                    // range is rejected when exactly one of its ends is a step edge. For example,
                    // a range whose first member starts with a step but whose last member does not
                    // end with one is refused, while a range where both ends or neither end are
                    // step edges passes.
                    if (sfccaret.Sequ != null && sfccaret.Sequ.E != Enum_PouSfcObj.Branch && sfccaret.Sequ.E != Enum_PouSfcObj.Parallel)
                    {
                        if (sfccaret.Sequ[sfccaret.SequStart].IsStepFirst() ^ sfccaret.Sequ[sfccaret.SequStart + sfccaret.SequCount - 1].IsStepLast())
                        {
                            return false;
                        }
                    }
                    break;
            }
            switch (cmd?.E)
            {
                case Enum_MUICommand.CodeSysV3_SfcInitStep:
                case Enum_MUICommand.Insert_SfcTranLeft:
                case Enum_MUICommand.Insert_SfcTranRight:
                case Enum_MUICommand.Insert_SfcStep:
                case Enum_MUICommand.Insert_SfcStepAfter:
                case Enum_MUICommand.Insert_SfcJumpLeft:
                case Enum_MUICommand.Insert_SfcJumpRight:
                case Enum_MUICommand.CodeSysV3_SfcInsertBranch:
                case Enum_MUICommand.CodeSysV3_SfcInsertBranchAfter:
                case Enum_MUICommand.Insert_SfcAct:
                case Enum_MUICommand.Insert_SfcTrans:
                case Enum_MUICommand.Insert_SfcJump:
                case Enum_MUICommand.Insert_SfcTran:
                case Enum_MUICommand.CodeSysV3_SfcInsertMacro:
                case Enum_MUICommand.CodeSysV3_SfcInsertMacroAfter:
                    return true;
            }
            // Any command not accepted above, or a null command, is reported as not executable.
            return false;
        }
        /// <summary>
        /// 执行命令。
        /// </summary>
        /// <param name="cmd">命令。</param>
        public void Execute(IMCommand cmd)
        {
            // Execute does not call CanExecute itself. Nearly every case queues a command through
            // CmdSync, and the unit changes only when the queued task applies it.
            switch (cmd?.E)
            {
                // 撤销。
                case Enum_MUICommand.Undo:
                    CmdSyncUndo();
                    break;
                // 反撤销。
                case Enum_MUICommand.Redo:
                    CmdSyncRedo();
                    break;
                // 增加上缩位。
                case Enum_MUICommand.Add_PlaceUp:
                    // Add_PlaceUp and Add_PlaceBefore both insert a network before the caret's
                    // network, while Add_PlaceDown and Add_PlaceAfter insert one after it.
                    _NetworkBefore();
                    break;
                // 增加下缩位。
                case Enum_MUICommand.Add_PlaceDown:
                    _NetworkAfter();
                    break;
                // 在前面增加网络。
                case Enum_MUICommand.Add_PlaceBefore:
                    _NetworkBefore();
                    break;
                // 在后面增加网络。
                case Enum_MUICommand.Add_PlaceAfter:
                    _NetworkAfter();
                    break;
                // 增加常开触点。
                case Enum_MUICommand.CodeSysV3_InsertContact:
                    _Contact();
                    break;
                // 增加常闭触点。
                case Enum_MUICommand.CodeSysV3_InsertReverseContact:
                    _ReverseContact();
                    break;
                // 增加右侧触点。
                case Enum_MUICommand.CodeSysV3_InsertRightContact:
                    _RightContact();
                    break;
                // 增加常开触点并联。
                case Enum_MUICommand.CodeSysV3_InsertParallelContact:
                    _ParallelContact();
                    break;
                // 增加常闭触点并联。
                case Enum_MUICommand.CodeSysV3_InsertReverseParallelContact:
                    _ParallelReverseContact();
                    break;
                // 增加常开上触点并联。
                case Enum_MUICommand.CodeSysV3_InsertUpwardParallelContact:
                    _ParallelUpwardContact();
                    break;
                // 增加常闭上触点并联。
                case Enum_MUICommand.CodeSysV3_InsertUpwardReverseParallelContact:
                    _ParallelUpwardReverseContact();
                    break;
                // 增加线圈。
                case Enum_MUICommand.CodeSysV3_InsertCoil:
                    _Coil();
                    break;
                // 增加Set。
                case Enum_MUICommand.CodeSysV3_InsertSet:
                    _Set();
                    break;
                // 增加Reset。
                case Enum_MUICommand.CodeSysV3_InsertReset:
                    _Reset();
                    break;
                // 增加方块。
                case Enum_MUICommand.CodeSysV3_InsertCalculateBlock:
                    // The block chooser receives _Block for both callbacks. The overload bound to
                    // each follows the delegate types declared by App.MC.CodeSysSelectBlock.
                    App.MC.CodeSysSelectBlock(_Block, _Block);
                    break;
                // 替换方块。
                case Enum_MUICommand.Replace_Block:
                    ReplaceBlock();
                    break;
                case Enum_MUICommand.Replace_BlockWithEN:
                    ReplaceBlockWithEN();
                    break;
                // 增加带EN方块。
                case Enum_MUICommand.CodeSysV3_InsertFunctionBlockWithEN:
                    _BlockWithEN();
                    break;

                // Sfc步骤。
                case Enum_MUICommand.Insert_SfcStep:
                    _StepTran();
                    break;
                // 向后Sfc步骤。
                case Enum_MUICommand.Insert_SfcStepAfter:
                    _StepTranAfter();
                    break;
                // 分支转移。
                case Enum_MUICommand.CodeSysV3_SfcInsertBranch:
                    _SfcBranch();
                    break;
                // 向后分支转移。
                case Enum_MUICommand.CodeSysV3_SfcInsertBranchAfter:
                    _SfcBranchAfter();
                    break;

                // 删除队列。
                case Enum_MUICommand.Remove_Sequ:
                    _Remove();
                    break;
            }
        }
        /// <summary>
        /// 是否可以执行？
        /// </summary>
        /// <returns>是否可以执行。</returns>
        public bool CanExecute()
        {
            // Editing is allowed in Normal status, and also in Monitor status when the global
            // setting permits editing while monitoring.
            if (Status == Enum_LadStatus.Monitor && App.MC.GS.CanEditWhileMonitor)
            {
                return true;
            }
            return Status == Enum_LadStatus.Normal;
        }
        /// <summary>
        /// 是否可以同步执行？
        /// </summary>
        /// <returns>是否可以同步执行。</returns>
        public bool CanSyncExecute()
        {
            // Uses the same rule as CanExecute, and is the check the sync variants of undo and
            // redo rely on.
            if (Status == Enum_LadStatus.Monitor && App.MC.GS.CanEditWhileMonitor)
            {
                return true;
            }
            return Status == Enum_LadStatus.Normal;
        }
        /// <summary>
        /// 是否可以撤销？
        /// </summary>
        /// <returns>是否可以撤销？。</returns>
        public bool CanUndo()
        {
            // cmdindex counts the applied commands, so undo needs at least one before the cursor.
            // For example, with three commands and cmdindex 3, undo is possible and redo is not.
            return CanExecute() && cmdindex - 1 >= 0 && cmdindex - 1 < cmds.Count();
        }
        /// <summary>
        /// 是否可以同步撤销？
        /// </summary>
        /// <returns>是否可以同步撤销？。</returns>
        public bool CanSyncUndo()
        {
            return CanSyncExecute() && cmdindex - 1 >= 0 && cmdindex - 1 < cmds.Count();
        }
        /// <summary>
        /// 是否可以反撤销？
        /// </summary>
        /// <returns>是否可以反撤销？。</returns>
        public bool CanRedo()
        {
            // Redo reapplies the entry at the cursor. For example, with three commands and
            // cmdindex 1, entries 1 and 2 can be redone.
            return CanExecute() && cmdindex >= 0 && cmdindex < cmds.Count();
        }
        /// <summary>
        /// 是否可以同步反撤销？
        /// </summary>
        /// <returns>是否可以同步反撤销？。</returns>
        public bool CanSyncRedo()
        {
            return CanSyncExecute() && cmdindex >= 0 && cmdindex < cmds.Count();
        }
#endregion
#region 命令
        /// <summary>
        /// 命令列表。
        /// </summary>
        private List<IPouCmd> cmds;
        /// <summary>
        /// 命令索引。
        /// </summary>
        private int cmdindex;

        /// <summary>
        /// Empties the history and resets the cursor, so neither undo nor redo is possible
        /// afterwards.
        /// </summary>
        protected void _ClearCmds()
        {
            cmds.Clear();
            cmdindex = 0;
        }
        /// <summary>
        /// Drops every undone entry from the cursor onward. For example, five commands with
        /// cmdindex 3 lose entries 3 and 4. Nothing is removed when the cursor is already at the
        /// end.
        /// </summary>
        protected void _ClearRedos()
        {
            if (cmdindex < 0 || cmdindex >= cmds.Count())
            {
                return;
            }
            cmds.RemoveRange(cmdindex, cmds.Count() - cmdindex);
        }
        /// <summary>
        /// Public entry for wiping the undo history, for example after the unit is reloaded.
        /// </summary>
        public void CmdReset()
        {
            _ClearCmds();
        }
        /// <summary>
        /// Instead of applying the command, this wraps it in a CodeSysModify task for this unit's
        /// lad and adds it to the program sync queue. History and state are untouched here.
        /// </summary>
        public void CmdSync(IPouCmd cmd)
        {
            IProgramSyncTask task = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.CodeSysModify);
            task.Lad = origin;
            task.PouCmd = cmd;
            App.MC.Pss.Add(task);
        }
        /// <summary>
        /// Applies a command immediately, but only when the status allows editing; otherwise the
        /// command is dropped silently.
        /// </summary>
        public void CmdExecute(IPouCmd cmd)
        {
            if (!CanExecute())
            {
                return;
            }
            // Any undone entries are discarded before the new command, so redo cannot replay a
            // branch of history that was abandoned.
            _ClearRedos();
            // Redo returns the object to keep in the history, which may differ from the one passed
            // in. A null result is not recorded, but the unit is still marked as changed below.
            cmd = cmd.Redo();
            if (cmd != null)
            {
                cmds.Add(cmd);
                cmdindex++;
            }
            IvCmd(cmd);
        }
        /// <summary>
        /// Queues an Undo task for this unit's lad; the actual step is CmdUndo when that task runs.
        /// </summary>
        public void CmdSyncUndo()
        {
            IProgramSyncTask task = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.Undo);
            task.Lad = origin;
            App.MC.Pss.Add(task);
        }
        public IPouCmd CmdUndo()
        {
            if (!CanUndo())
            {
                return null;
            }
            // The cursor moves back first, and the entry at the new position is undone. For
            // example, cmdindex 3 undoes cmds[2] and leaves the cursor at 2. The returned object
            // replaces the entry, so the next redo calls Redo on it.
            cmdindex--;
            IPouCmd cmd = (cmds[cmdindex] = cmds[cmdindex].Undo());
            IvCmd(cmd);
            return cmd;
        }
        public void CmdSyncRedo()
        {
            IProgramSyncTask task = App.MC.Pss.CreateTask(Enum_IProgramSyncTask.Redo);
            task.Lad = origin;
            App.MC.Pss.Add(task);
        }
        public IPouCmd CmdRedo()
        {
            if (!CanRedo())
            {
                return null;
            }
            // The entry at the cursor is redone and replaced by the returned object before the
            // cursor advances. For example, cmdindex 2 redoes cmds[2] and moves the cursor to 3.
            IPouCmd cmd = (cmds[cmdindex] = cmds[cmdindex].Redo());
            cmdindex++;
            IvCmd(cmd);
            return cmd;
        }
        public void Change(IPouArg arg, string newtext)
        {
            // An unchanged text queues nothing. The comparison is ordinal and case-sensitive, so a
            // change of case still counts as an edit.
            if (arg.Text.Equals(newtext))
            {
                return;
            }
            PouCmdArg cmd = new PouCmdArg(this, (PouArg)arg, newtext);
            CmdSync(cmd);
        }
        public void ChangeBlockName(IPouUnit unit, string newtext)
        {
            // The block name is compared ordinally, and only a real change is queued.
            if (unit.BlockName.Equals(newtext))
            {
                return;
            }
            PouCmdBlockName cmd = new PouCmdBlockName((PouUnit)unit, newtext);
            CmdSync(cmd);
        }
        public void ChangeName(IPouUnit unit, string newtext)
        {
            // No equality check is made here, so every call queues a rename command.
            PouCmdUnitName cmd = new PouCmdUnitName((PouUnit)unit, newtext);
            CmdSync(cmd);
        }

        public void InsertBlock(IPou pou)
        {
            // Public wrappers that forward to the matching _Block or _BlockWithEN overload, which
            // does nothing when the caret has no network.
            _Block(pou);
        }
        public void InsertBlock(ICsOperator oper)
        {
            _Block(oper);
        }
        public void InsertBlockWithEN(IPou pou)
        {
            _BlockWithEN(pou);
        }
        public void InsertBlockWithEN(ICsOperator oper)
        {
            _BlockWithEN(oper);
        }
        public void ReplaceBlock(IPou pou)
        {
            // caret must be non-null, because caret.Obj is read directly. Only a selected unit can
            // be renamed to the chosen block.
            if (!(caret.Obj is IPouUnit))
            {
                return;
            }
            IPouUnit unit = (IPouUnit)caret.Obj;
            // The unit takes the unit's dotted FullPath, for example "Main.A" for action A of
            // Main.
            ChangeName(unit, pou.FullPath);
        }
        public void ReplaceBlock(ICsOperator oper)
        {
            if (!(caret.Obj is IPouUnit))
            {
                return;
            }
            IPouUnit unit = (IPouUnit)caret.Obj;
            // For an operator, the unit takes the name of the operator's type.
            ChangeName(unit, oper.Type.Name);
        }
        public void ReplaceBlock()
        {
            if (!(caret.Obj is IPouUnit))
            {
                return;
            }
            // Without a chosen block, a replacement command is queued for the selected unit.
            PouCmdReplaceNewBlock cmd = new PouCmdReplaceNewBlock((PouUnit)caret.Obj);
            CmdSync(cmd);
        }
        public void ReplaceBlockWithEN()
        {
            if (!(caret.Obj is IPouUnit))
            {
                return;
            }
            PouCmdReplaceNewBlockEN cmd = new PouCmdReplaceNewBlockEN((PouUnit)caret.Obj);
            CmdSync(cmd);
        }
        public IPouNet CreateNetwork(int id)
        {
            // The network is returned as soon as the command is queued. This method does not add
            // it to children itself; the queued PouCmdNet carries it together with id.
            PouNet net = new PouNet(origin.CreateMapNet(), this);
            PouCmdNet cmd = new PouCmdNet(this);
            cmd.Adds.Add(net);
            cmd.AddIDs.Add(id);
            CmdSync(cmd);
            return net;
        }
        protected void _NetworkBefore()
        {
            // Inserting before uses the caret network's ID as the new position. For example, with
            // the caret on network 2 the new network goes in at 2, while _NetworkAfter uses 3.
            PouNet net = caret?.Net;
            if (net == null)
            {
                return;
            }
            PouNet newnet = new PouNet(origin.CreateMapNet(), this);
            PouCmdNet cmd = new PouCmdNet(this);
            cmd.Adds.Add(newnet);
            cmd.AddIDs.Add(net.ID);
            CmdSync(cmd);
        }
        protected void _NetworkAfter()
        {
            PouNet net = caret?.Net;
            if (net == null)
            {
                return;
            }
            PouNet newnet = new PouNet(origin.CreateMapNet(), this);
            PouCmdNet cmd = new PouCmdNet(this);
            cmd.Adds.Add(newnet);
            cmd.AddIDs.Add(net.ID + 1);
            CmdSync(cmd);
        }
        protected void _Contact()
        {
            if (caret?.Net == null)
            {
                return;
            }
            // A contact is a nod unit with one input, inserted in series through PouCmdAnd at the
            // caret.
            PouUnit unit = new PouUnit();
            unit.LDBaseLogic.E = Enum_LDBaseLogic.nod;
            unit.FillInput(1);
            PouCmdAnd cmd = new PouCmdAnd(this, caret, unit);
            CmdSync(cmd);
        }
        protected void _ReverseContact()
        {
            if (caret?.Net == null)
            {
                return;
            }
            PouUnit unit = new PouUnit();
            unit.LDBaseLogic.E = Enum_LDBaseLogic.nod;
            // The Negative attribute turns the same series contact into a normally closed one.
            unit.LDBaseLogic.Attributes = Enum_LDBaseLogicAttributes.Negative;
            unit.FillInput(1);
            PouCmdAnd cmd = new PouCmdAnd(this, caret, unit);
            CmdSync(cmd);
        }
        protected void _RightContact()
        {
            if (caret?.Net == null)
            {
                return;
            }
            PouUnit unit = new PouUnit();
            unit.LDBaseLogic.E = Enum_LDBaseLogic.nod;
            unit.FillInput(1);
            PouCmdAnd cmd = new PouCmdAnd(this, caret, unit);
            // PlaceRight tells the series command to put the contact on the right side of the
            // caret.
            cmd.PlaceRight = true;
            CmdSync(cmd);
        }
        protected void _ParallelContact()
        {
            if (caret?.Net == null)
            {
                return;
            }
            PouUnit unit = new PouUnit();
            unit.LDBaseLogic.E = Enum_LDBaseLogic.nod;
            unit.FillInput(1);
            // Parallel contacts use PouCmdOr instead of PouCmdAnd, and CanExecute refuses them on
            // a parallel node or without a selected object.
            PouCmdOr cmd = new PouCmdOr(this, caret, unit);
            CmdSync(cmd);
        }
        protected void _ParallelReverseContact()
        {
            if (caret?.Net == null)
            {
                return;
            }
            PouUnit unit = new PouUnit();
            unit.LDBaseLogic.E = Enum_LDBaseLogic.nod;
            unit.LDBaseLogic.Attributes = Enum_LDBaseLogicAttributes.Negative;
            unit.FillInput(1);
            PouCmdOr cmd = new PouCmdOr(this, caret, unit);
            CmdSync(cmd);
        }
        protected void _ParallelUpwardContact()
        {
            if (caret?.Net == null)
            {
                return;
            }
            PouUnit unit = new PouUnit();
            unit.LDBaseLogic.E = Enum_LDBaseLogic.nod;
            unit.FillInput(1);
            PouCmdOr cmd = new PouCmdOr(this, caret, unit);
            // PlaceUp makes the parallel command place the new branch above the caret.
            cmd.PlaceUp = true;
            CmdSync(cmd);
        }
        protected void _ParallelUpwardReverseContact()
        {
            if (caret?.Net == null)
            {
                return;
            }
            PouUnit unit = new PouUnit();
            unit.LDBaseLogic.E = Enum_LDBaseLogic.nod;
            unit.LDBaseLogic.Attributes = Enum_LDBaseLogicAttributes.Negative;
            unit.FillInput(1);
            PouCmdOr cmd = new PouCmdOr(this, caret, unit);
            cmd.PlaceUp = true;
            CmdSync(cmd);
        }
        protected void _Coil()
        {
            if (caret?.Net == null)
            {
                return;
            }
            PouUnit unit = new PouUnit();
            // Coils are com units with one input, added through PouCmdOut. Set and Reset differ
            // only in the attribute they carry.
            unit.LDBaseLogic.E = Enum_LDBaseLogic.com;
            unit.FillInput(1);
            PouCmdOut cmd = new PouCmdOut(this, caret, unit);
            CmdSync(cmd);
        }
        protected void _Set()
        {
            if (caret?.Net == null)
            {
                return;
            }
            PouUnit unit = new PouUnit();
            unit.LDBaseLogic.E = Enum_LDBaseLogic.com;
            unit.LDBaseLogic.Attributes = Enum_LDBaseLogicAttributes.Set;
            unit.FillInput(1);
            PouCmdOut cmd = new PouCmdOut(this, caret, unit);
            CmdSync(cmd);
        }
        protected void _Reset()
        {
            if (caret?.Net == null)
            {
                return;
            }
            PouUnit unit = new PouUnit();
            unit.LDBaseLogic.E = Enum_LDBaseLogic.com;
            unit.LDBaseLogic.Attributes = Enum_LDBaseLogicAttributes.Reset;
            unit.FillInput(1);
            PouCmdOut cmd = new PouCmdOut(this, caret, unit);
            CmdSync(cmd);
        }
        protected void _Block()
        {
            if (caret?.Net == null)
            {
                return;
            }
            // Without a chosen block, the command creates a new block with no Pou, operator or
            // type set. The overloads below set exactly one of these.
            PouCmdNewBlock cmd = new PouCmdNewBlock(this, caret);
            CmdSync(cmd);
        }
        protected void _Block(IPou pou)
        {
            if (caret?.Net == null)
            {
                return;
            }
            PouCmdNewBlock cmd = new PouCmdNewBlock(this, caret);
            cmd.Pou = (Pou)pou;
            CmdSync(cmd);
        }
        protected void _Block(ICsOperator oper)
        {
            if (caret?.Net == null)
            {
                return;
            }
            PouCmdNewBlock cmd = new PouCmdNewBlock(this, caret);
            cmd.Oper = (CsOperator)oper;
            CmdSync(cmd);
        }
        protected void _Block(ICsOperatorType opertype)
        {
            if (caret?.Net == null)
            {
                return;
            }
            PouCmdNewBlock cmd = new PouCmdNewBlock(this, caret);
            cmd.OperType = (CsOperatorType)opertype;
            CmdSync(cmd);
        }
        protected void _BlockWithEN()
        {
            if (caret?.Net == null)
            {
                return;
            }
            // The EN variants mirror _Block but use PouCmdNewBlockEN.
            PouCmdNewBlockEN cmd = new PouCmdNewBlockEN(this, caret);
            CmdSync(cmd);
        }
        protected void _BlockWithEN(IPou pou)
        {
            if (caret?.Net == null)
            {
                return;
            }
            PouCmdNewBlockEN cmd = new PouCmdNewBlockEN(this, caret);
            cmd.Pou = (Pou)pou;
            CmdSync(cmd);
        }
        protected void _BlockWithEN(ICsOperator oper)
        {
            if (caret?.Net == null)
            {
                return;
            }
            PouCmdNewBlockEN cmd = new PouCmdNewBlockEN(this, caret);
            cmd.Oper = (CsOperator)oper;
            CmdSync(cmd);
        }
        protected void _BlockWithEN(ICsOperatorType opertype)
        {
            if (caret?.Net == null)
            {
                return;
            }
            PouCmdNewBlockEN cmd = new PouCmdNewBlockEN(this, caret);
            cmd.OperType = (CsOperatorType)opertype;
            CmdSync(cmd);
        }

        protected void _Remove()
        {
            // Removal needs both a network and a selected object under the caret.
            if (caret?.Net == null)
            {
                return;
            }
            if (caret?.Obj == null)
            {
                return;
            }
            PouCmdRemove cmd = new PouCmdRemove(this, caret.Obj);
            CmdSync(cmd);
        }

        protected void _StepTran()
        {
            // The SFC step and branch commands take sfccaret as it is and do not test it for null;
            // CanExecute is where a missing caret is rejected.
            SfcCmdStepTran cmd = new SfcCmdStepTran(this, sfccaret);
            CmdSync(cmd);
        }
        protected void _StepTranAfter()
        {
            SfcCmdStepTran cmd = new SfcCmdStepTran(this, sfccaret);
            // InsertAfter makes the same step-and-transition command insert after the selection
            // instead of before it.
            cmd.InsertAfter = true;
            CmdSync(cmd);
        }
        protected void _SfcBranch()
        {
            SfcCmdBranch cmd = new SfcCmdBranch(this, sfccaret);
            CmdSync(cmd);
        }
        protected void _SfcBranchAfter()
        {
            SfcCmdBranch cmd = new SfcCmdBranch(this, sfccaret);
            // InsertAfter makes the branch command insert after the selection instead of before
            // it.
            cmd.InsertAfter = true;
            CmdSync(cmd);
        }

        /// <summary>
        /// 插入CFC对象。
        /// </summary>
        /// <param name="cfcobject">CFC对象。</param>
        public void Insert(IPouCfcObject cfcobject)
        {
            // Objects the CFC refuses to place are dropped without queuing a command.
            if (!Cfc.AcceptPlace(cfcobject, 0))
            {
                return;
            }
            CfcCmdInsert cmd = new CfcCmdInsert(this, (PouCfcObject)cfcobject);
            CmdSync(cmd);
        }
        /// <summary>
        /// 移除CFC对象。
        /// </summary>
        /// <param name="cfcobject">CFC对象。</param>
        public void Remove(IPouCfcObject cfcobject)
        {
            CfcCmdRemove cmd = new CfcCmdRemove(this, (PouCfcObject)cfcobject);
            CmdSync(cmd);
        }
        /// <summary>
        /// 移动CFC对象。
        /// </summary>
        /// <param name="cfcobject">CFC对象。</param>
        public void Move(IPouCfcObject cfcobject, int x, int y)
        {
            // Moving to the current position queues nothing.
            if (x == cfcobject.X && y == cfcobject.Y)
            {
                return;
            }
            int oldx = cfcobject.X;
            int oldy = cfcobject.Y;
            // The object is moved to the target only long enough to test the placement with
            // AcceptPlace. Its old coordinates are restored on both paths, so its real position
            // changes only when the queued CfcCmdMove runs with x and y.
            cfcobject.X = x;
            cfcobject.Y = y;
            if (!Cfc.AcceptPlace(cfcobject, 3))
            {
                cfcobject.X = oldx;
                cfcobject.Y = oldy;
                return;
            }
            cfcobject.X = oldx;
            cfcobject.Y = oldy;
            CfcCmdMove cmd = new CfcCmdMove(this, (PouCfcObject)cfcobject, x, y);
            CmdSync(cmd);
        }
        /// <summary>
        /// 链接CFC参数。
        /// </summary>
        /// <param name="cfcobject">CFC对象。</param>
        public void Link(IPouCfcObject cfcobject, int x, int y)
        {
            IPouCfcArgument source = null;
            // The target is the argument found at the drop point, and the source must be the
            // dragged object itself if it is an argument.
            IPouCfcArgument target = Cfc.GetA(x, y);
            if (cfcobject is IPouCfcArgument)
            {
                source = cfcobject as IPouCfcArgument;
            }
            if (source == null)
            {
                return;
            }
            if (target == null)
            {
                return;
            }
            // Direction is normalised so that the route runs from output to input. Dragging from
            // an input onto an output is accepted and simply swapped.
            if (source.IsInput && target.IsOutput)
            {
                IPouCfcArgument temp = source;
                source = target;
                target = temp;
            }
            // After the swap, any pairing other than output to input, such as two inputs, is
            // rejected.
            if (!source.IsOutput)
            {
                return;
            }
            if (!target.IsInput)
            {
                return;
            }
            CfcCmdInsertRoute cmd = new CfcCmdInsertRoute(this, (PouCfcArgument)source, (PouCfcArgument)target);
            // An input already fed by a route is rewired: removing the old route and inserting the
            // new one are bundled in one PouCmdGroup, removal first, so the input ends with only
            // the new route.
            if (target.Route != null)
            {
                PouCmdGroup group = new PouCmdGroup(this);
                CfcCmdRemoveRoute cmd_removeroute = new CfcCmdRemoveRoute(this, (PouCfcArgument)target.Route.Source, (PouCfcArgument)target);
                group.Items.Add(cmd_removeroute);
                group.Items.Add(cmd);
                CmdSync(group);
            }
            else
            {
                CmdSync(cmd);
            }
        }
        /// <summary>
        /// 切换文本。
        /// </summary>
        /// <param name="cfcobject">CFC对象。</param>
        /// <param name="newtext">新文本。</param>
        public void Change(IPouCfcObject cfcobject, string newtext)
        {
            // Only boxes, inputs, outputs and jumps are checked for an unchanged text. Any other
            // object kind always queues a text command.
            if (cfcobject is IPouCfcRect && ((IPouCfcRect)cfcobject).Name.Equals(newtext))
            {
                return;
            }
            if (cfcobject is IPouCfcInput && ((IPouCfcInput)cfcobject).Text.Equals(newtext))
            {
                return;
            }
            if (cfcobject is IPouCfcOutput && ((IPouCfcOutput)cfcobject).Text.Equals(newtext))
            {
                return;
            }
            if (cfcobject is IPouCfcJump && ((IPouCfcJump)cfcobject).Text.Equals(newtext))
            {
                return;
            }
            CfcCmdText cmd = new CfcCmdText(this, (PouCfcObject)cfcobject, newtext);
            CmdSync(cmd);
        }
        /// <summary>
        /// 切换方块名。
        /// </summary>
        /// <param name="cfcobject">CFC对象。</param>
        /// <param name="newtext">新文本。</param>
        public void ChangeBlockName(IPouCfcObject cfcobject, string newtext)
        {
            // Only boxes are checked for an unchanged block name, and every other object queues
            // the command.
            if (cfcobject is IPouCfcRect && ((IPouCfcRect)cfcobject).BlockName.Equals(newtext))
            {
                return;
            }
            CfcCmdBlockName cmd = new CfcCmdBlockName(this, (PouCfcObject)cfcobject, newtext);
            CmdSync(cmd);
        }
#endregion
#region 变量表
        /// <summary>
        /// 初始化变量表。
        /// </summary>
        public void InitializeVarCode()
        {
            // Writes a declaration skeleton for the unit's kind using the current name. For
            // example, a Program named "Main" gets "PROGRAM Main\nVAR\nEND_VAR\n", and a Function
            // defaults to a BOOL result. Other kinds leave VariableCode as it is, so no reparse
            // happens for them.
            switch (e)
            {
                case Enum_Pou.Program:
                    VariableCode = string.Format("PROGRAM {0}\nVAR\nEND_VAR\n", name);
                    break;
                case Enum_Pou.Function:
                    VariableCode = string.Format("FUNCTION {0}:BOOL\nVAR_INPUT\nEND_VAR\nVAR\nEND_VAR\n", name);
                    break;
                case Enum_Pou.FunctionBlock:
                    VariableCode = string.Format("FUNCTION_BLOCK {0}\nVAR_INPUT\nEND_VAR\nVAR_OUTPUT\nEND_VAR\nVAR\nEND_VAR\n", name);
                    break;
                case Enum_Pou.Type:
                    VariableCode = string.Format("TYPE {0}:\nSTRUCT\nEND_STRUCT\nEND_TYPE\n", name);
                    break;
                case Enum_Pou.GlobalVariable:
                    VariableCode = string.Format("VAR_GLOBAL\nEND_VAR\n");
                    break;
            }
        }
        /// <summary>
        /// 变量表转化成列表。
        /// </summary>
        public void VarCodeToList()
        {
            // Without a loaded CodeSys project the method returns early and the current variable
            // list is kept unchanged.
            if ((CodeSysProject)App.MC.Pro?.CodeSys == null)
            {
                return;
            }
            // The analyzer is disposed when parsing ends, after variables and varsdict have been
            // refilled from its results.
            using (var an = new StAnalyzer(this, variablecode, variablecodetree))
            {
                var objs = an.Analyze();
                // Both collections are cleared and rebuilt from scratch, so variables removed from
                // the text disappear as well.
                variables.Clear();
                varsdict.Clear();
                foreach (var obj in objs)
                {
                    if (obj is IStPouPreviewHeader)
                    {
                        IStPouPreviewHeader header = (IStPouPreviewHeader)obj;
                        // The parsed header overwrites the unit's kind, so editing "PROGRAM" to
                        // "FUNCTION_BLOCK" in the text changes E as well.
                        e = header.PouAttribute;
                        // 返回值。
                        if (header.PouAttribute == Enum_Pou.Function && header.Name != null && header.ReturnType != null)
                        {
                            // A function gets a Return variable named after itself. For example,
                            // "FUNCTION F:BOOL" adds a variable F of type BOOL under key "F".
                            CsVar newvar = new CsVar(Enum_CsVar.Return, this);
                            newvar.Name = header.Name.Text;
                            newvar.DataType = header.ReturnType.ToCsDataType() as CsDataType;
                            variables.Add(newvar);
                            // Keys are upper-cased, and the first declaration of a name wins. If
                            // "x" and "X" are both declared, the list keeps both while varsdict
                            // maps "X" to the first.
                            if (!varsdict.ContainsKey(newvar.Name.ToUpper()))
                            {
                                varsdict.Add(newvar.Name.ToUpper(), newvar);
                            }
                        }
                    }
                    // 输入变量区。
                    else if (obj is IStVariableGroup)
                    {
                        IStVariableGroup group = (IStVariableGroup)obj;
                        for (int i = 0; i < group.Count; i++)
                        {
                            IStVariableDeclear decl = group[i];
                            foreach (IStName name in decl.Names)
                            {
                                // Every name in one declaration gets its own variable with the
                                // group's attribute and the declared type. For example, "a, b :
                                // INT" yields two INT variables.
                                CsVar newvar = new CsVar(group.MainAttribute, this);
                                newvar.Name = name.Text;
                                newvar.DataType = decl.DataType.ToCsDataType() as CsDataType;
                                variables.Add(newvar);
                                if (!varsdict.ContainsKey(newvar.Name.ToUpper()))
                                {
                                    varsdict.Add(newvar.Name.ToUpper(), newvar);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 变量表列表转化成代码。
        /// </summary>
        public void VarListToCode()
        {
        }
#endregion
#region 代码
        /// <summary>
        /// 代码转ST语句。
        /// </summary>
        public void PouCodeToSt()
        {
            // stobjects is replaced with the new parse result. sterrors is left as it was until
            // CheckSt runs.
            using (StAnalyzer an = new StAnalyzer(this, code, codetree))
            {
                IList<IStObject> objs = an.Analyze();
                stobjects = objs.ToList();
            }
        }
        /// <summary>
        /// ST语句转代码。
        /// </summary>
        public void PouStToCode()
        {
        }
        /// <summary>
        /// 关键字所在大写。
        /// </summary>
        /// <param name="code">代码。</param>
        /// <returns>返回大写代码。</returns>
        public string CodeUpper(string code)
        {
            // Words made of letters, digits and underscores collect in cur, and at each other
            // character the finished word is upper-cased if it is a keyword. For example, "if x
            // then end_if" becomes "IF x THEN END_IF", and any word left at the end is handled
            // after the loop.
            StringBuilder bas = new StringBuilder();
            StringBuilder cur = new StringBuilder();
            foreach (char letter in code)
            {
                if (char.IsLetterOrDigit(letter) || letter == '_')
                {
                    cur.Append(letter);
                }
                else if (ST_Keywords.Contains(cur.ToString().ToUpper()))
                {
                    bas.Append(cur.ToString().ToUpper());
                    cur.Clear();
                    bas.Append(letter);
                }
                else
                {
                    bas.Append(cur.ToString());
                    cur.Clear();
                    bas.Append(letter);
                }
            }
            if (ST_Keywords.Contains(cur.ToString().ToUpper()))
            {
                bas.Append(cur.ToString().ToUpper());
            }
            else
            {
                bas.Append(cur.ToString());
            }
            return bas.ToString();
        }
        /// <summary>
        /// 代码行列化。
        /// </summary>
        /// <param name="code">代码。</param>
        /// <returns>返回行列表。</returns>
        protected List<int> CodeLineIndexed(string code)
        {
            // The list holds the positions of the '\n' characters, not the positions where lines
            // start. For example, "ab\ncd\n" gives [2, 5].
            List<int> idxs = new List<int>();
            for (int i = 0; i < code.Length; i++)
            {
                if (code[i] == '\n')
                {
                    idxs.Add(i);
                }
            }
            return idxs;
        }
        /// <summary>
        /// 获取代码委托。
        /// </summary>
        /// <param name="index">索引。</param>
        /// <returns>返回行号和列号。</returns>
        public int GetVariableCodeLineAndColumn(int index, out int column)
        {
            // Maps a position in the declaration text to a line number and column, using the
            // newline positions kept by _SetVariableCode.
            return _BinarySearchLineAndColumn(varcodelineidxs, index, out column);
        }
        /// <summary>
        /// 获取代码委托。
        /// </summary>
        /// <param name="index">索引。</param>
        /// <returns>返回行号和列号。</returns>
        public int GetCodeLineAndColumn(int index, out int column)
        {
            // Maps a position in the body text to a line number and column, using the newline
            // positions kept by _SetCode.
            return _BinarySearchLineAndColumn(codelineidxs, index, out column);
        }
        /// <summary>
        /// 获取代码错误。
        /// </summary>
        /// <param name="index">索引。</param>
        /// <returns>返回代码错误。</returns>
        public IStError GetCodeError(int index)
        {
            if (sterrors == null)
            {
                return null;
            }
            // Only an error whose span covers index is returned; otherwise the result is null.
            int _idx = _BinarySearchCodeError(index, Enum_BinarySearchFlags.Hit);
            if (_idx < 0)
            {
                return null;
            }
            return sterrors[_idx];
        }
        /// <summary>
        /// 获取代码错误。
        /// </summary>
        /// <param name="index">索引。</param>
        /// <param name="length">长度。</param>
        /// <returns>返回代码错误集。</returns>
        public IList<IStError> GetCodeErrors(int index, int length)
        {
            if (sterrors == null)
            {
                return new List<IStError>();
            }
            // left is the first error at or after index, and right is the last error at or before
            // the final position of the range. For example, with errors spanning 2–3, 6–8 and 12,
            // a query at 4 with length 6 covers 4 to 9 and returns only the 6–8 error.
            int left = _BinarySearchCodeError(index, Enum_BinarySearchFlags.Right);
            int right = _BinarySearchCodeError(index + length - 1, Enum_BinarySearchFlags.Left);
            if (left < 0 || right < 0 || left > right)
            {
                return new List<IStError>();
            }
            return sterrors.GetRange(left, right - left + 1);
        }
        /// <summary>
        /// 二分搜索行列。
        /// </summary>
        /// <param name="index">输入索引。</param>
        /// <returns>输出行列。</returns>
        protected int _BinarySearchLineAndColumn(List<int> idxs, int index, out int column)
        {
            if (idxs.Count() == 0)
            {
                column = index;
                return 1;
            }
            int left = 0;
            int right = idxs.Count() - 1;
            // The search narrows toward the first newline position at or after index, so left and
            // right end adjacent or equal.
            while (left + 1 < right)
            {
                int middle = (left + right) / 2;
                if (index <= idxs[middle])
                {
                    right = middle;
                }
                else
                {
                    left = middle + 1;
                }
            }
            if (index <= idxs[left])
            {
                if (left - 1 >= 0)
                {
                    column = index - idxs[left - 1];
                }
                else
                {
                    column = index;
                }
                return left + 1;
            }
            else
            {
                if (index > idxs[right])
                {
                    column = index - idxs[right];
                    return right + 2;
                }
                if (right - 1 >= 0)
                {
                    column = index - idxs[right - 1];
                }
                else
                {
                    column = index;
                }
                return right + 1;
            }
        }
        /// <summary>
        /// 二分搜索代码错误。
        /// </summary>
        /// <param name="index">输入索引。</param>
        /// <param name="flag">标志。</param>
        /// <returns>输出索引。</returns>
        protected int _BinarySearchCodeError(int index, Enum_BinarySearchFlags flag)
        {
            // The search assumes sterrors is sorted by Index and that the spans do not overlap.
            // With no errors, -1 is returned for every flag.
            if (sterrors == null)
            {
                return -1;
            }
            if (sterrors.Count() == 0)
            {
                return -1;
            }
            int left = 0;
            int right = sterrors.Count() - 1;
            // left moves to middle, not middle + 1, so the loop stops with left and right
            // adjacent, and both are then tested directly.
            while (left + 1 < right)
            {
                int middle = (left + right) / 2;
                IStError error = sterrors[middle];
                if (index < error.Index)
                {
                    right = middle;
                }
                else if (index > error.Index + error.Length - 1)
                {
                    left = middle;
                }
                else
                {
                    return middle;
                }
            }
            IStError left_error = sterrors[left];
            IStError right_error = sterrors[right];
            if (index >= left_error.Index && index < left_error.Index + left_error.Length)
            {
                return left;
            }
            if (index >= right_error.Index && index < right_error.Index + right_error.Length)
            {
                return right;
            }
            // When no span is hit, Left picks the nearest error ending before index and Right the
            // nearest starting after it. For example, with errors at 2–3 and 6–8, index 4 gives 0
            // for Left and 1 for Right, while Hit gives -1.
            switch (flag)
            {
                case Enum_BinarySearchFlags.Left:
                    if (index > right_error.Index + right_error.Length - 1)
                    {
                        return right;
                    }
                    if (index > left_error.Index + left_error.Length - 1)
                    {
                        return left;
                    }
                    break;
                case Enum_BinarySearchFlags.Right:
                    if (index < left_error.Index)
                    {
                        return left;
                    }
                    if (index < right_error.Index)
                    {
                        return right;
                    }
                    break;
            }
            return -1;
        }
#endregion
#region Sfc对象
        /// <summary>
        /// 初始化Sfc。
        /// </summary>
        protected void InitializeSfc()
        {
            // The default SFC tree is one series holding an initial step "Init", a transition and
            // an action "Init". It is assigned to the field directly, so no SfcRoot events are
            // raised.
            PouSfcSequ seq = new PouSfcSequ(Enum_PouSfcObj.Series);
            PouSfcUnit step = new PouSfcUnit(Enum_PouSfcObj.Step) { Name = "Init", IsInitial = true };
            PouSfcTran transition = new PouSfcTran();
            PouSfcUnit act = new PouSfcUnit(Enum_PouSfcObj.Act) { Name = "Init" };
            seq.Pou = this;
            seq.Insert(0, step);
            seq.Insert(1, transition);
            seq.Insert(2, act);
            sfcroot = seq;
        }
#endregion
#region 程序接口
        /// <summary>
        /// 寻找程序接口。
        /// </summary>
        /// <param name="name">名称。</param>
        /// <returns>返回找到接口，没找到NULL。</returns>
        public IPou FindPou(string name)
        {
            // Names are looked up among this unit's actions first, and the owning assembly is
            // searched only when that fails.
            IPou _pou = FindPouIncluded(name);
            if (_pou == null)
            {
                _pou = OwnedAss?.FindPou(name);
            }
            return _pou;
        }
        /// <summary>
        /// 寻找变量接口。
        /// </summary>
        /// <param name="name">名称。</param>
        /// <returns>返回找到接口，没找到NULL。</returns>
        public ICsVar FindVar(string name)
        {
            // This unit's variables and actions are searched first, and the owning assembly only
            // when that fails.
            ICsVar _var = FindVarIncluded(name);
            if (_var == null)
            {
                _var = OwnedAss?.FindVar(name);
            }
            return _var;
        }
        /// <summary>
        /// 查找行动。
        /// </summary>
        /// <param name="name">名字。</param>
        /// <returns>返回行动。</returns>
        public IPou FindPouIncluded(string name)
        {
            string next = name;
            // The name returned by GetFirstName is looked up here, and any text left in next is
            // searched inside the unit found. When GetFirstName returns an empty name, the whole
            // text is treated as one name with nothing remaining.
            name = OwnedAss.GetFirstName(ref next);
            if (string.IsNullOrEmpty(name))
            {
                name = next;
                next = string.Empty;
            }
            IPou _pou = null;
            // The lookup is case-insensitive because actionsdict keys are upper-cased. A remaining
            // path recurses into the action, for example "A.B" finds B inside action A.
            if (actionsdict.TryGetValue(name.ToUpper(), out _pou))
            {
                if (string.IsNullOrEmpty(next))
                {
                    return _pou;
                }
                return _pou.FindPouIncluded(next);
            }
            return null;
        }
        /// <summary>
        /// 查找变量。
        /// </summary>
        /// <param name="name">名字。</param>
        /// <returns>返回变量。</returns>
        public ICsVar FindVarIncluded(string name)
        {
            string next = name;
            name = OwnedAss.GetFirstName(ref next);
            if (string.IsNullOrEmpty(name))
            {
                name = next;
                next = string.Empty;
            }
            ICsVar _var = null;
            // A variable match with a remaining path continues into the block of the variable's
            // data type, so "fb.out" finds out inside fb's block. A type with no block gives null.
            if (varsdict.TryGetValue(name.ToUpper(), out _var))
            {
                if (string.IsNullOrEmpty(next))
                {
                    return _var;
                }
                return _var.DataType?.Block?.FindVarIncluded(next);
            }
            IPou _pou = null;
            if (actionsdict.TryGetValue(name.ToUpper(), out _pou))
            {
                // An action name on its own is not a variable, so null is returned; only a
                // remaining path is searched inside the action.
                if (string.IsNullOrEmpty(next))
                {
                    return null;
                }
                return _pou.FindVarIncluded(next);
            }
            return null;
        }
#endregion
#region 检验
        /// <summary>
        /// 检验。
        /// </summary>
        /// <param name="errors">错误表列。</param>
        public void Check(IList<ICsError> errors)
        {
            // The starting count is recorded because errors may already hold entries from other
            // units, and only errors added by this call decide IsAccepted.
            int count = errors.Count();
            ICompileProgress cp = App.MC.Pro.Progress as ICompileProgress;
            // The extern sets are cleared before checking, so they describe only this pass.
            externs.Clear();
            externassemblies.Clear();
            switch (ProgStyle)
            {
                case Enum_PouProgStyle.LD:
                case Enum_PouProgStyle.FBD:
                    // Each ladder or FBD network checks itself and adds one step to the compile
                    // progress when a progress object is present.
                    foreach (PouNet net in children)
                    {
                        net.Check(errors);
                        if (cp != null)
                        {
                            ++cp.LadNetFinished;
                        }
                    }
                    break;
                case Enum_PouProgStyle.ST:
                    {
                        // ST units are reparsed and rechecked from the current text, and every
                        // syntax error is wrapped as an StError for the shared list.
                        PouCodeToSt();
                        CheckSt();
                        foreach (IStError error in sterrors)
                        {
                            PouErrorAsSt err = new PouErrorAsSt(Enum_CsError.StError, error.Message, this, error);
                            errors.Add(err);
                        }
                        if (cp != null)
                        {
                            ++cp.LadNetFinished;
                        }
                    }
                    break;
                case Enum_PouProgStyle.SFC:
                    {
                        // SFC and CFC units only advance the progress here and add no errors, so
                        // they are accepted whenever this method runs.
                        if (cp != null)
                        {
                            ++cp.LadNetFinished;
                        }
                        break;
                    }
                case Enum_PouProgStyle.CFC:
                    {
                        if (cp != null)
                        {
                            ++cp.LadNetFinished;
                        }
                        break;
                    }
            }
            // The unit is accepted only if this call added no errors. For example, a list holding
            // 2 errors on entry and 2 afterwards means it is accepted.
            IsAccepted = count == errors.Count();
        }
        /// <summary>
        /// ST语句检验。
        /// </summary>
        public void CheckSt()
        {
            // stobjects is built on demand if it is still missing, and the method does nothing if
            // parsing yields none.
            if (stobjects == null)
            {
                PouCodeToSt();
            }
            if (stobjects == null)
            {
                return;
            }
            // The error list is replaced by a new one, so IvCodeChange later adjusts only the
            // errors from the latest check.
            sterrors = new List<IStError>();
            foreach (IStObject obj in stobjects)
            {
                obj.SyntaxCheck(sterrors, this);
            }
        }
        /// <summary>
        /// 转化成C语言语法文本，不含C扩展字符串。
        /// </summary>
        /// <param name="text">文本。</param>
        /// <returns>返回C语言。</returns>
        public string ToCLegal(string text)
        {
            // Empty input becomes "Empty". ASCII letters and underscores are kept, and every other
            // character, digits included, becomes the four hex digits of its UTF-16 code. For
            // example, "a1" gives "a0031" and "x y" gives "x0020y".
            if (string.IsNullOrEmpty(text))
            {
                return "Empty";
            }
            StringBuilder sb = new StringBuilder();
            foreach (char ch in text)
            {
                if (ch >= 'a' && ch <= 'z')
                {
                    sb.Append(ch);
                    continue;
                }
                if (ch >= 'A' && ch <= 'Z')
                {
                    sb.Append(ch);
                    continue;
                }
                if (ch == '_')
                {
                    sb.Append(ch);
                    continue;
                }
                sb.Append($"{(int)ch:X4}");
            }
            return sb.ToString();
        }
        /// <summary>
        /// 转化成C语言名字。
        /// </summary>
        /// <param name="profix">前缀。</param>
        public void ToCRename(string profix)
        {
            // downpart is the prefix, the legalised name and an underscore. For example, prefix
            // "P_" and name "Main" give "P_Main_", which yields "P_Main_Call" and "P_Main_Init"
            // when the lad is not the main one.
            string downpart = $"{profix}{ToCLegal(name)}_";
            // The main lad's unit gets the fixed names RunLadder and ClearEdge instead of derived
            // ones.
            if (origin?.IsMain ?? false)
            {
                CName = "RunLadder";
                CInit = "ClearEdge";
            }
            else
            {
                CName = $"{downpart}Call";
                CInit = $"{downpart}Init";
            }
            // Actions are renamed with downpart as their prefix, so an action A of a unit named
            // "P_Main_" gets names starting with "P_Main_A_".
            foreach (IPou act in actions)
            {
                ((Pou)act).ToCRename(downpart);
            }
        }
        /// <summary>
        /// 转化成最终C语言。
        /// </summary>
        /// <param name="filename">文件名。</param>
        public void ToCFinal(string filename)
        {
            // Nothing is written unless the last Check accepted the unit, so Check must run before
            // generation.
            if (!IsAccepted)
            {
                return;
            }
            string directory = Path.GetDirectoryName(filename);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            // The file is overwritten, not appended. The writer is handed to the code builder, and
            // coder.Close ends the writing.
            StreamWriter sw = new StreamWriter(filename, false);
            CsCCodeBuilder coder = new CsCCodeBuilder(this, sw);
            CsCGlobalContext gtx = new CsCGlobalContext();
            CsCLocalContext ltx = new CsCLocalContext(this);
            ICodeSysProject c = App.MC.Pro.CodeSys;
            // The first pass lets each LD or FBD top-level object, those with FromToLevel 0,
            // reserve its global and local storage. HasRoute stays set once any network has a
            // route to the lock stack.
            switch (ProgStyle)
            {
                // 梯形图和功能块图。
                case Enum_PouProgStyle.LD:
                case Enum_PouProgStyle.FBD:
                    {
                        foreach (PouNet net in children)
                        {
                            if (!ltx.HasRoute && net.HasRouteToLockStack())
                            {
                                ltx.HasRoute = true;
                            }
                            foreach (PouObj obj in net.Objs)
                            {
                                if (obj.FromToLevel == 0)
                                {
                                    obj.InitGtxFinal(gtx);
                                    obj.InitLtxFinal(ltx);
                                }
                            }
                        }
                        break;
                    }
            }
            coder.Gtx = gtx;
            coder.Ltx = ltx;
            sw.Write("#include <stdint.h>\r\n");
            sw.Write("#include <stdlib.h>\r\n");
            sw.Write("#include <math.h>\r\n");
            sw.Write("#include \"downlibcs.h\"\n");
            sw.Write("#define likely(x) __builtin_expect(!!(x),1)\r\n");
            sw.Write("#define unlikely(x) __builtin_expect(!!(x),0)\r\n");
            // Every other unit found while checking is declared as an external function by its C
            // name, and the unit itself is skipped.
            foreach (IPou pou in externs)
            {
                if (pou == this)
                {
                    continue;
                }
                sw.Write("extern void {0}();\n", pou.CName);
            }
            // For each compiled library other than the owner, external pointers to its Global,
            // Retain and Persistent areas are declared, named by namespace.
            foreach (ICsAssembly ass in externassemblies)
            {
                if (ass == OwnedAss)
                {
                    continue;
                }
                if (ass is ICsCompiledLibrary)
                {
                    ICsCompiledLibrary library = (ICsCompiledLibrary)ass;
                    sw.Write("extern void* {0}_Global;\n", library.NameInfo.Namespace);
                    sw.Write("extern void* {0}_Retain;\n", library.NameInfo.Namespace);
                    sw.Write("extern void* {0}_Persistent;\n", library.NameInfo.Namespace);
                }
            }
            // A unit inside an editable library declares its own library's three storage pointers
            // as externals.
            if (OwnedAss is ICsEditableLibrary)
            {
                ICsEditableLibrary library = (ICsEditableLibrary)OwnedAss;
                sw.Write("extern void* {0}_Global;\n", library.Namespace);
                sw.Write("extern void* {0}_Retain;\n", library.Namespace);
                sw.Write("extern void* {0}_Persistent;\n", library.Namespace);
            }
            // On IsRT1061 each bit gets its own int8_t. Otherwise bits are packed into words:
            // (BitCount - 1) / 32 + 1 words, so 32 bits need 1 word and 33 bits need 2.
            if (gtx.BitCount > 0)
            {
                if (App.MC.Pro.Device.IsRT1061)
                {
                    sw.Write("static int8_t _global[{0}];\n", gtx.BitCount);
                }
                else
                {
                    sw.Write("static uint32_t GlobalMemory[{0}];\n", (gtx.BitCount - 1) / 32 + 1);
                    sw.Write("static volatile uint32_t* _global;\n");
                }
            }
            // The main lad's unit declares the init function of every other unit in the project,
            // so its init can call them all.
            if (origin.IsMain)
            {
                foreach (IPou pou in c.Pous)
                {
                    if (pou == this)
                    {
                        continue;
                    }
                    sw.Write("// Name={0}\n", pou.Name);
                    sw.Write("extern void {0}();\n", pou.CInit);
                }
            }
            foreach (IPou pou in actions)
            {
                sw.Write("// Name={0}\n", pou.Name);
                sw.Write("extern void {0}();\n", pou.CInit);
            }
            // The init function takes the lad's CInit name. It calls the other inits first, then
            // the actions' inits, then clears the bit storage.
            sw.Write("void {0}(){{\n", origin.CInit);
            sw.Write("int _iter;\n");
            if (origin.IsMain)
            {
                foreach (IPou pou in c.Pous)
                {
                    if (pou == this)
                    {
                        continue;
                    }
                    sw.Write("{0}();\n", pou.CInit);
                }
            }
            foreach (IPou pou in actions)
            {
                sw.Write("{0}();\n", pou.CInit);
            }
            if (gtx.BitCount > 0)
            {
                // The zeroing form is chosen by CanBitBelt, separately from the IsRT1061 test that
                // chose the declaration. The first form clears the packed words and points _global
                // at the address computed by the emitted expression.
                if (App.MC.Pro.Device.CanBitBelt())
                {
                    sw.Write("for (_iter = 0 ; _iter < {0:d}; _iter++) GlobalMemory[_iter] = 0;\n", (gtx.BitCount - 1) / 32 + 1);
                    sw.Write("_global = (volatile uint32_t*)(0x22000000 + ((((uint32_t)GlobalMemory - 0x20000000)) << 5));\n");
                }
                else
                {
                    sw.Write("for (_iter = 0 ; _iter < {0:d}; _iter++) _global[_iter] = 0;\n", gtx.BitCount);
                }
            }
            sw.Write("}\n");
            // The run function uses the header produced by the lad, and the unit's locals are
            // written first.
            coder.Enter(Enum_ICLevelContext.Function, origin.ToCFunctionHeader());
            coder.WriteLine();
            coder.WriteLocal(this);
            switch (ProgStyle)
            {
                // 梯形图和功能块图。
                case Enum_PouProgStyle.LD:
                case Enum_PouProgStyle.FBD:
                    {
                        foreach (PouNet net in children)
                        {
                            // In the emitting pass HasRoute is reset for each network, unlike the
                            // first pass where it stays set once found.
                            ltx.HasRoute = net.HasRouteToLockStack();
                            foreach (PouObj obj in net.Objs)
                            {
                                if (obj.FromToLevel <= 0)
                                {
                                    obj.ToCFinal(coder);
                                }
                            }
                        }
                        break;
                    }
                // ST。
                case Enum_PouProgStyle.ST:
                    {
                        // Each ST statement gets its C names and offsets just before it is
                        // emitted. SFC and CFC units get a function with only its locals and no
                        // statements.
                        foreach (IStObject obj in stobjects)
                        {
                            obj.GenCNameAndOffset(this);
                            obj.ToCFinal(coder);
                        }
                        break;
                    }
            }
            // The function is closed and the contexts detached before the writer is closed.
            coder.Leave();
            coder.Ltx = null;
            coder.Gtx = null;
            coder.Close();
        }
        /// <summary>
        /// 转化成模拟C语言代码。
        /// </summary>
        /// <param name="filename">文件名。</param>
        public void ToCSimu(string filename)
        {
            // The simulation build is skipped unless Check has accepted the unit.
            if (!IsAccepted)
            {
                return;
            }
            string directory = Path.GetDirectoryName(filename);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            StreamWriter sw = new StreamWriter(filename, false);
            CsCCodeBuilder coder = new CsCCodeBuilder(this, sw);
            CsCGlobalContext gtx = new CsCGlobalContext();
            CsCLocalContext ltx = new CsCLocalContext(this);
            ICodeSysProject c = App.MC.Pro.CodeSys;
            // Storage is reserved as in ToCFinal, but through the simulation variants of the
            // context setup.
            switch (ProgStyle)
            {
                // 梯形图和功能块图。
                case Enum_PouProgStyle.LD:
                case Enum_PouProgStyle.FBD:
                    {
                        foreach (PouNet net in children)
                        {
                            if (!ltx.HasRoute && net.HasRouteToLockStack())
                            {
                                ltx.HasRoute = true;
                            }
                            foreach (PouObj obj in net.Objs)
                            {
                                if (obj.FromToLevel == 0)
                                {
                                    obj.InitGtxSimu(gtx);
                                    obj.InitLtxSimu(ltx);
                                }
                            }
                        }
                        break;
                    }
            }
            coder.Gtx = gtx;
            coder.Ltx = ltx;
            sw.Write("#include <stdint.h>\r\n");
            sw.Write("#include <stdlib.h>\r\n");
            sw.Write("#include <math.h>\r\n");
            // The simulation header is used, and likely and unlikely expand to the plain
            // expression.
            sw.Write("#include \"simulibcs.h\"\n");
            sw.Write("#define likely(x) (x)\r\n");
            sw.Write("#define unlikely(x) (x)\r\n");
            foreach (IPou pou in externs)
            {
                if (pou == this)
                {
                    continue;
                }
                // Units from another assembly are reached through a Handler_CallPou value named by
                // the C name, while units in the same assembly are declared as plain functions.
                if (pou.OwnedAss != OwnedAss)
                {
                    sw.Write("extern Handler_CallPou {0};\n", pou.CName);
                }
                else
                {
                    sw.Write("extern void {0}();\n", pou.CName);
                }
            }
            foreach (ICsAssembly ass in externassemblies)
            {
                if (ass == OwnedAss)
                {
                    continue;
                }
                // Compiled libraries are reached through getter handlers. Macros map
                // Namespace_Global and the others onto calls to those getters, so generated code
                // can use the same names as in the device build.
                if (ass is ICsCompiledLibrary)
                {
                    ICsCompiledLibrary library = (ICsCompiledLibrary)ass;
                    sw.Write("extern Handler_GetAddr {0}_GetGlobal;\n", library.NameInfo.Namespace);
                    sw.Write("extern Handler_GetAddr {0}_GetRetain;\n", library.NameInfo.Namespace);
                    sw.Write("extern Handler_GetAddr {0}_GetPersistent;\n", library.NameInfo.Namespace);
                    sw.Write("#define {0}_Global {0}_GetGlobal()\n", library.NameInfo.Namespace);
                    sw.Write("#define {0}_Retain {0}_GetRetain()\n", library.NameInfo.Namespace);
                    sw.Write("#define {0}_Persistent {0}_GetPersistent()\n", library.NameInfo.Namespace);
                }
            }
            if (OwnedAss is ICsEditableLibrary)
            {
                ICsEditableLibrary library = (ICsEditableLibrary)OwnedAss;
                sw.Write("extern void* {0}_Global;\n", library.Namespace);
                sw.Write("extern void* {0}_Retain;\n", library.Namespace);
                sw.Write("extern void* {0}_Persistent;\n", library.Namespace);
            }
            // The simulation build always stores one int8_t per bit, with no packing.
            if (gtx.BitCount > 0)
            {
                sw.Write("static int8_t _global[{0}];\n", gtx.BitCount);
            }
            if (origin.IsMain)
            {
                foreach (IPou pou in c.Pous)
                {
                    if (pou == this)
                    {
                        continue;
                    }
                    sw.Write("// Name={0}\n", pou.Name);
                    sw.Write("extern void {0}();\n", pou.CInit);
                }
            }
            foreach (IPou pou in actions)
            {
                sw.Write("// Name={0}\n", pou.Name);
                sw.Write("extern void {0}();\n", pou.CInit);
            }
            // Unlike ToCFinal, the init function here takes this unit's own CInit name.
            sw.Write("void {0}(){{\n", CInit);
            sw.Write("int _iter;\n");
            if (origin.IsMain)
            {
                foreach (IPou pou in c.Pous)
                {
                    if (pou == this)
                    {
                        continue;
                    }
                    sw.Write("{0}();\n", pou.CInit);
                }
            }
            foreach (IPou pou in actions)
            {
                sw.Write("{0}();\n", pou.CInit);
            }
            if (gtx.BitCount > 0)
            {
                sw.Write("for (_iter = 0 ; _iter < {0:d}; _iter++) _global[_iter] = 0;\n", gtx.BitCount);
            }
            sw.Write("}\n");
            // The run function is named by this unit's CName and has no parameters.
            coder.Enter(Enum_ICLevelContext.Function, string.Format("void {0}()", CName));
            coder.WriteLine();
            coder.WriteLocal(this);
            switch (ProgStyle)
            {
                // 梯形图和功能块图。
                case Enum_PouProgStyle.LD:
                case Enum_PouProgStyle.FBD:
                    {
                        // HasRoute is reset per network, as in the device build, before the
                        // objects are emitted through their ToCSimu path.
                        foreach (PouNet net in children)
                        {
                            ltx.HasRoute = net.HasRouteToLockStack();
                            foreach (PouObj obj in net.Objs)
                            {
                                if (obj.FromToLevel <= 0)
                                {
                                    obj.ToCSimu(coder);
                                }
                            }
                        }
                        break;
                    }
                // ST。
                case Enum_PouProgStyle.ST:
                    {
                        // ST statements are given their C names and offsets, then emitted through
                        // the simulation path.
                        foreach (IStObject obj in stobjects)
                        {
                            obj.GenCNameAndOffset(this);
                            obj.ToCSimu(coder);
                        }
                        break;
                    }
            }
            coder.Leave();
            coder.Ltx = null;
            coder.Gtx = null;
            coder.Close();
        }
#endregion
#region 监视
        /// <summary>
        /// 初始化监视。
        /// </summary>
        public void InitializeMonitor()
        {
            // Networks prepare their monitors first; the unit-level monitor below needs the memory
            // map.
            IvProp0("Monitor");
            foreach (PouNet net in children)
            {
                net.InitializeMonitor();
            }
            ICsMemoryMap map = App.MC.Pro?.CodeSys?.MemorySystem?.Map;
            // 地图可能尚未指定。
            if (map == null)
            {
                // When the memory system has no map yet, the unit-level monitor is not built, and
                // the variables keep their current monitor links.
                return;
            }
            monitor = new CsMonitorObject()
            {
                RelativeContext = this
            };
            monitor.DynamicExpand();
            // The monitor tree is expanded from this unit and placed in the watching memory entry.
            // Each child that stands for a variable is then linked to the CsVar of the same name.
            monitor.LocateMemoryEntry(this, WatchingMemoryEntry, map);
            for (int i = 0; i < monitor.Count; i++)
            {
                ICsMonitorObject _mobj = monitor[i];
                if (_mobj.Variable != null)
                {
                    CsVar _var = FindVarIncluded(_mobj.Variable.Name) as CsVar;
                    if (_var != null)
                    {
                        _var.Monitor = _mobj;
                    }
                }
            }
            IvProp1("Monitor");
        }
        /// <summary>
        /// 释放监视。
        /// </summary>
        public void DisposeMonitor()
        {
            // Network monitors are released and every variable's monitor link is cleared, so stale
            // values no longer reach the variable list.
            IvProp0("Monitor");
            foreach (PouNet net in children)
            {
                net.DisposeMonitor();
            }
            monitor = null;
            foreach (ICsVar _var in variables)
            {
                ((CsVar)_var).Monitor = null;
            }
            IvProp1("Monitor");
        }
        /// <summary>
        /// 触发模拟监视页面。
        /// </summary>
        public void AnalogMonitor()
        {
            // Forwards the analog monitor trigger to each network; the unit itself holds no view
            // for it.
            foreach (PouNet net in children)
            {
                net.AnalogMonitor();
            }
        }
        /// <summary>
        /// 写入所有预值。
        /// </summary>
        public void WriteAllPrepareValue()
        {
            // Every non-empty prepared value is written. b records whether any write failed, and
            // one message is shown at the end instead of one per variable.
            bool b = false;
            foreach (CsVar _var in variables)
            {
                if (_var.Monitor != null)
                {
                    if (!string.IsNullOrEmpty(_var.Monitor.PrepareValue))
                    {
                        b |= !_var.Monitor.WritePrepareValue();
                    }
                }
            }
            if (b)
            {
                App.MW.ShowUnder(Resources.Message_ExistInvalidPrepareValue, Enum_MessageBoxIcon.Exclamation);
            }
        }
#endregion
#region 枚举
        /// <summary>
        /// Hit returns only an error covering the index, Left the nearest error ending before it,
        /// and Right the nearest error starting after it.
        /// </summary>
        protected enum Enum_BinarySearchFlags : int
        {
            /// <summary>
            /// 命中。
            /// </summary>
            Hit = 0,
            /// <summary>
            /// 左边优先。
            /// </summary>
            Left = 1,
            /// <summary>
            /// 右边优先。
            /// </summary>
            Right = 2
        }
        #endregion
        #region 事件
        /// <summary>
        /// 属性更改中事件。
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// 属性更改中事件。
        /// </summary>
        /// <param name="name">名。</param>
        protected void IvProp0(string name)
        {
            // Raised before a property changes; parent units use it to take an action out of
            // actionsdict under its old name.
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }
        /// <summary>
        /// 属性更改后事件。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 属性更改后事件。
        /// </summary>
        /// <param name="name">名。</param>
        protected void IvProp1(string name)
        {
            // Raised after a property changes; parent units use it to put an action back into
            // actionsdict under its current name.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// 动作名更改事件。
        /// </summary>
        public event NotifyCollectionChangedEventHandler ActionsChanged;

        /// <summary>
        /// 变量表改变触发器。
        /// </summary>
        /// <param name="_index">索引。</param>
        /// <param name="_length">长度。</param>
        /// <param name="_delta">增长量。</param>
        /// <param name="_text">文本。负值为删除。非空为插入。</param>
        public void IvVarCodeChange(int _index, int _length, int _delta, IList<char> _text)
        {
            // Only the tree is updated incrementally here; the variable list is rebuilt when
            // VariableCode is assigned.
            variablecodetree.IvChange(_index, _length, _delta, _text);
        }
        /// <summary>
        /// 代码改变触发器。
        /// </summary>
        /// <param name="_index">索引。</param>
        /// <param name="_length">长度。</param>
        /// <param name="_delta">增长量。</param>
        /// <param name="_text">文本。负值为删除。非空为插入。</param>
        public void IvCodeChange(int _index, int _length, int _delta, IList<char> _text)
        {
            // After the tree is updated, the stored error spans are moved to follow the edit.
            // _index and _length describe the replaced span and _delta the change in length.
            codetree.IvChange(_index, _length, _delta, _text);
            if (sterrors != null)
            {
                List<IStError> fields = sterrors.ToList();
                sterrors.Clear();
                foreach (IStError error in fields)
                {
                    // Errors wholly inside the replaced span are dropped, and all others are kept
                    // and adjusted.
                    if (error.Index < _index || error.Index + error.Length > _index + _length)
                    {
                        // Worked example for an edit at 10 with length 4 and delta +2. An error at
                        // 20 moves to 22. An error spanning 8 to 17 contains the edit and grows to
                        // length 12. An error from 12 with length 5 starts inside the edit and is
                        // trimmed to start at 14 with length 3. An error at 11 with length 2 is
                        // dropped.
                        if (error.Index >= _index + _length)
                        {
                            error.Index += _delta;
                        }
                        else if (_index >= error.Index && _index + _length <= error.Index + error.Length)
                        {
                            error.Length += _delta;
                        }
                        else if (error.Index >= _index)
                        {
                            int delta = _index + _length - error.Index;
                            error.Index += delta;
                            error.Length -= delta;
                        }
                        sterrors.Add(error);
                    }
                    // 其它情况错误被删除。
                }
            }
        }
        /// <summary>
        /// 动作名集合更改事件。
        /// </summary>
        /// <param name="sender">发送器。</param>
        /// <param name="e">参数。</param>
        private void OnActionCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // On Reset the dictionary is rebuilt from the whole collection, and every current
            // action is subscribed. When two actions share a name, the first one keeps the key.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                actionsdict.Clear();
                foreach (Pou pou in actions)
                {
                    pou.PropertyChanging += Action_PropertyChanging;
                    pou.PropertyChanged += Action_PropertyChanged;
                    if (!actionsdict.ContainsKey(pou.Name.ToUpper()))
                    {
                        actionsdict.Add(pou.Name.ToUpper(), pou);
                    }
                }
            }
            else
            {
                // Removed actions are unsubscribed and their keys removed. Added ones are
                // subscribed and registered only if their upper-cased name is still free.
                if (e.OldItems != null)
                {
                    foreach (Pou pou in e.OldItems)
                    {
                        pou.PropertyChanging -= Action_PropertyChanging;
                        pou.PropertyChanged -= Action_PropertyChanged;
                        if (actionsdict.ContainsKey(pou.Name.ToUpper()))
                        {
                            actionsdict.Remove(pou.Name.ToUpper());
                        }
                    }
                }
                if (e.NewItems != null)
                {
                    foreach (Pou pou in e.NewItems)
                    {
                        pou.PropertyChanging += Action_PropertyChanging;
                        pou.PropertyChanged += Action_PropertyChanged;
                        if (!actionsdict.ContainsKey(pou.Name.ToUpper()))
                        {
                            actionsdict.Add(pou.Name.ToUpper(), pou);
                        }
                    }
                }
            }
            // ActionsChanged is raised after actionsdict is updated, so listeners already see the
            // new lookup.
            ActionsChanged?.Invoke(this, e);
        }
        /// <summary>
        /// 动作名集合成员更改中事件。
        /// </summary>
        /// <param name="sender">发送器。</param>
        /// <param name="e">参数。</param>
        private void Action_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Fires for any property of an action, not only Name. The entry is removed only if the
            // key under the current name belongs to this action, so a duplicate-named action
            // cannot remove another's entry.
            if (!(sender is Pou))
            {
                return;
            }
            Pou pou = (Pou)sender;
            IPou _pou = null;
            if (!actionsdict.TryGetValue(pou.Name.ToUpper(), out _pou))
            {
                return;
            }
            if (pou != _pou)
            {
                return;
            }
            actionsdict.Remove(pou.Name.ToUpper());
        }
        /// <summary>
        /// 动作名集合成员已更改事件。
        /// </summary>
        /// <param name="sender">发送器。</param>
        /// <param name="e">参数。</param>
        private void Action_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is Pou))
            {
                return;
            }
            Pou pou = (Pou)sender;
            // The action is re-registered under its current name unless the key is taken. For
            // example, with actions "A" and "a", renaming "A" to "B" frees "A", but "a" is added
            // only when it next raises a property change.
            if (actionsdict.ContainsKey(pou.Name.ToUpper()))
            {
                return;
            }
            actionsdict.Add(pou.Name.ToUpper(), pou);
        }
        #endregion
        #region 命令辅助
        /// <summary>
        /// 改变命令。
        /// </summary>
        /// <param name="cmd">命令。</param>
        private void IvCmd(IPouCmd cmd)
        {
            // Every applied, undone or redone command marks the unit as edited and not accepted,
            // and clears the generated file paths, so Check must run again before ToCFinal or
            // ToCSimu write anything.
            IsModified = true;
            IsAccepted = false;
            CFile = null;
            OFile = null;
            CSimuFile = null;
        }
#endregion
#region 静态
        /// <summary>
        /// ST关键字。
        /// </summary>
        public static HashSet<string> ST_Keywords = new HashSet<string>()
{
"BOOL", "BYTE", "DINT", "DWORD", "LWORD", "INT", "LINT", "LREAL", "LTIME", "REAL", "SINT", "DATE", "DATE_AND_TIME", "TIME", "TIME_OF_DAY", "STRING", "WSTRING", "UDINT", "UINT", "ULINT", "USINT", "WORD", "ARRAY", "OF", "POINTER", "TO", "IF", "THEN", "ELSIF", "ELSE", "END_IF", "WHILE", "END_WHILE", "FOR", "BY", "END_FOR", "REPEAT", "UNTIL", "END_REPEAT", "CASE", "END_CASE", "VAR", "VAR_IN", "VAR_OUT", "VAR_IN_OUT", "VAR_GLOBAL", "VAR_TEMP", "VAR_STAT", "VAR_EXTERNAL", "VAR_INST", "VAR_CONFIG", "END_VAR", "RETAIN", "PERSISTANT", "TYPE", "END_TYPE", "STRUCT", "END_STRUCT", "BREAK", "EXIT", "CONTINUE", "AND", "OR", "XOR", "NOT", "MOD"
};
        #endregion
    }
}
