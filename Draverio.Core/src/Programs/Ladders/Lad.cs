/*
 * Holds one program: its networks, embedded commands, local variables and arguments, and links to
 * its project, statement-list, function-block, structured-text, SFC and POU companions. Most
 * property setters go through a _SetX helper that brackets the field write with IvProp0 and
 * IvProp1 change notifications. Some setters do more: they rebuild Path from Name, regenerate
 * CName, delete a replaced generated file from disk, invalidate layout or queue work on the UI
 * thread. The network list keeps every net's ID equal to its index, because each add or remove
 * renumbers the whole list, and Width is grown or recomputed from the nets' widths. The
 * constructor sets the project first, then creates the companions and finally twenty empty
 * networks; Dispose silences events before it tears these down.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml.Linq;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Compile.DirectlyAsse;
using Draverio.Common.Files;
using Draverio.Common.IO;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.SFCs;
using Draverio.Common.Programs.SFCs;
using Draverio.Core.Programs.STs;
using Draverio.Core.CodeSys;
using Draverio.Common.Programs.CodeSys;
using Draverio.Core.Programs.Ladders.LadExs;

namespace Draverio.Core.Programs.Ladders
{
    [Serializable]
    public partial class Lad : ILad, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable, IQList<ILadNet>, IBinaryAndXml, IBinaryObject, IXmlObject, IMCommander, ISerializable
    {
        #region 字段&属性(Filed&Property)

        /// <summary>
        /// Backing field for the owning project. ShowMode, ShowValueMode and Status read through it
        /// and fall back to fixed defaults while it is null.
        /// </summary>
        private Project parent;

        /// <summary>
        /// 所属的项目(Parent project)
        /// </summary>
        public Project Parent
        {
            get { return parent; }
            // Going through _SetParent also passes the new project on to the Stl and Fbd
            // companions.
            set { _SetParent(value); }
        }

        /// <summary>
        /// The cast means a value that is an IProject but not a Project throws
        /// InvalidCastException.
        /// </summary>
        IProject ILad.Parent
        {
            get { return Parent; }
            set { Parent = (Project)value; }
        }

        private Draverio.Core.Programs.STLs.Stl stl;

        /// <summary>
        /// 所属的语句表程序(Parent StL)
        /// </summary>
        public Draverio.Core.Programs.STLs.Stl Stl
        {
            get { return stl; }
            set { _SetStl(value); }
        }

        Draverio.Common.Programs.STLs.IStl ILad.Stl
        {
            get { return Stl; }
            set { Stl = (Draverio.Core.Programs.STLs.Stl)value; }
        }

        private Draverio.Core.Programs.FBDs.Fbd fbd;

        /// <summary>
        /// 所属的功能模块程序(Parent FBD)
        /// </summary>
        public Draverio.Core.Programs.FBDs.Fbd Fbd
        {
            get { return fbd; }
            set { _SetFbd(value); }
        }

        Draverio.Common.Programs.FBDs.IFbd ILad.Fbd
        {
            get { return Fbd; }
            set { Fbd = (Draverio.Core.Programs.FBDs.Fbd)value; }
        }

        private Draverio.Core.Programs.STs.St st;

        /// <summary>
        /// 所属的结构化文本程序(Parent St)
        /// </summary>
        public Draverio.Core.Programs.STs.St St
        {
            get { return st; }
            set { _SetSt(value); }
        }

        Draverio.Common.Programs.STs.ISt ILad.St
        {
            get { return St; }
            // Unlike the Stl and Fbd interface setters, this uses 'as', so a value of another ISt
            // type stores null instead of throwing.
            set { St = value as Draverio.Core.Programs.STs.St; }
        }

        /// <summary>
        /// Created once in the constructor and never replaced; there is no setter.
        /// </summary>
        private LadSelect select;

        /// <summary>
        /// 选择对象(Select target)
        /// </summary>
        public LadSelect Select
        {
            get { return select; }
        }

        ILadSelect ILad.Select
        {
            get { return select; }
        }

        private ILadView view;

        /// <summary>
        /// 所属的视图(Parent LadView)
        /// </summary>
        public ILadView View
        {
            get { return view; }
            set { _SetView(value); }
        }

        private Enum_ProgramType progtype;

        /// <summary>
        /// 该程序的编写语言(Programming Language)
        /// </summary>
        public Enum_ProgramType ProgType
        {
            get { return progtype; }
            set { _SetProgType(value); }
        }

        private Enum_ShowMode showmode;

        /// <summary>
        /// 显示模式(Show Mode)
        /// <para>该程序一定属于项目,所以得通过项目进行绑定(This prog must bind to project)</para>
        /// </summary>
        public Enum_ShowMode ShowMode
        {
            // With no project the mode is None.
            get { return parent?.ShowMode ?? Enum_ShowMode.None; }
        }

        private Enum_ShowValueMode showvaluemode;

        /// <summary>
        /// 显示值模式(Show Value Mode)
        /// <para>该程序一定属于项目,所以得通过项目进行绑定(This prog must bind to project)</para>
        /// </summary>
        public Enum_ShowValueMode ShowValueMode
        {
            // With no project the value mode falls back to Address.
            get { return parent?.ShowValueMode ?? Enum_ShowValueMode.Address; }
        }

        /// <summary>
        /// 当前该程序的编译状态(CPU Status)
        /// <para>该程序一定属于项目,所以得通过项目进行绑定(This prog must bind to project)</para>
        /// </summary>
        public Enum_LadStatus Status
        {
            // With no project the program reports Readonly, which also makes TableColumnCount 3.
            get { return parent?.Status ?? Enum_LadStatus.Readonly; }
        }

        private string name;

        /// <summary>
        /// 名字(Name)
        /// </summary>
        public string Name
        {
            get { return name; }
            set { _SetName(value); }
        }

        private string cname;

        /// <summary>
        /// 名字(C-Code Name)
        /// </summary>
        public string CName
        {
            get { return cname; }
            set { _SetCName(value); }
        }

        private string cinit;

        /// <summary>
        /// 名字(C-Code Init Name)
        /// </summary>
        public string CInit
        {
            get { return cinit; }
            set { _SetCInit(value); }
        }

        private string comment;

        /// <summary>
        /// 备注(Comment)
        /// </summary>
        public string Comment
        {
            get { return comment; }
            set { _SetComment(value); }
        }

        private string modifycomment;

        /// <summary>
        /// 修改历史(History)
        /// </summary>
        public string ModifyComment
        {
            get { return modifycomment; }
            set { _SetModifyComment(value); }
        }

        /// <summary>
        /// Kept in step with Name by _SetName, which replaces only the part after the last dot.
        /// </summary>
        private string path;

        /// <summary>
        /// 存放路径(Path)
        /// <para>如果程序专辑使用,该属性等于ID属性</para>
        /// </summary>
        public string Path
        {
            get { return path; }
            set { _SetPath(value); }
        }

        private double actualwidth;

        /// <summary>
        /// 实际宽(Actual Width)
        /// </summary>
        public double ActualWidth
        {
            get { return actualwidth; }
            set { _SetActualWidth(value); }
        }

        private double actualheight;

        /// <summary>
        /// 实际高(Actual Height)
        /// </summary>
        public double ActualHeight
        {
            get { return actualheight; }
            set { _SetActualHeight(value); }
        }

        /// <summary>
        /// AddRange replaces this list with a new instance, so a reference taken from Nets before
        /// that call no longer reflects the program.
        /// </summary>
        private List<LadNet> nets;

        /// <summary>
        /// 所有节点(Networks)
        /// </summary>
        public IList<LadNet> Nets
        {
            get { return nets; }
        }

        private List<ILadCmd> cmds;

        /// <summary>
        /// 内嵌的命令集(Commands)
        /// </summary>
        public IList<ILadCmd> Cmds
        {
            get { return cmds; }
        }

        private List<LadLocalVal> locals;

        /// <summary>
        /// 局部变量(Local variable)
        /// </summary>
        public IList<LadLocalVal> Locals
        {
            get { return locals; }
        }

        private ObservableCollection<ILadArgVal> args;

        /// <summary>
        /// 输入输出变量(Variable)
        /// </summary>
        public IList<ILadArgVal> Args
        {
            get { return args; }
        }

        private Dictionary<string, ILadArgVal> argsdict;

        /// <summary>
        /// Zero after construction and set to -1 by Dispose.
        /// </summary>
        private int cmdindex;

        private int keyid;

        /// <summary>
        /// 内部的主键(Key Id)
        /// </summary>
        public int KeyID
        {
            get { return keyid; }
            set { _SetKeyId(value); }
        }

        /// <summary>
        /// Starts at MinWidth, is raised by Add when a wider net arrives and is recomputed by
        /// _UpdateWidth after removals.
        /// </summary>
        private int width;

        /// <summary>
        /// 宽(Width)
        /// </summary>
        public int Width
        {
            get { return width; }
            set { _SetWidth(value); }
        }

        /// <summary>
        /// 最小宽(Min Width)
        /// </summary>
        public int MinWidth
        {
            // These four limits live in the global settings on App.MC.GS, so setting them through
            // any program changes them for every program.
            get { return App.MC.GS.LadMinWidth; }
            set { App.MC.GS.LadMinWidth = value; }
        }

        /// <summary>
        /// 最大宽(Max Width)
        /// </summary>
        public int MaxWidth
        {
            get { return App.MC.GS.LadMaxWidth; }
            set { App.MC.GS.LadMaxWidth = value; }
        }

        /// <summary>
        /// 最小高(Min Height)
        /// </summary>
        public int MinHeight
        {
            get { return App.MC.GS.LadMinHeight; }
            set { App.MC.GS.LadMinHeight = value; }
        }

        /// <summary>
        /// 最大高(Max Height)
        /// </summary>
        public int MaxHeight
        {
            get { return App.MC.GS.LadMaxHeight; }
            set { App.MC.GS.LadMaxHeight = value; }
        }

        /// <summary>
        /// 表格列数
        /// </summary>
        public int TableColumnCount
        {
            // Monitor status adds one column to the table: 4 instead of 3.
            get { return (Status == Enum_LadStatus.Monitor) ? 4 : 3; }
        }

        private ILadViewportReport lastviewport;

        /// <summary>
        /// 最后一次的视口报告(Last viewport report)
        /// <para>3界面实验功能</para>
        /// </summary>
        public ILadViewportReport LastViewport
        {
            get { return lastviewport; }
            set { _SetLastViewport(value); }
        }

        private Sfc sfc;

        /// <summary>
        /// 内嵌的SFC(Sfc)
        /// </summary>
        public Sfc Sfc
        {
            get { return sfc; }
            set { _SetSfc(value); }
        }

        ISfc ILad.Sfc
        {
            get { return Sfc; }
        }

        private ISfcUnit sfcunit;

        /// <summary>
        /// 所属的功能块(SfcUnit)
        /// </summary>
        public ISfcUnit SfcUnit
        {
            get { return sfcunit; }
            set { _SetSfcUnit(value); }
        }

        private Pou pou;

        /// <summary>
        /// 所属的功能块(Pou)
        /// </summary>
        public Pou Pou
        {
            get { return pou; }
            set { _SetPou(value); }
        }

        IPou ILad.Pou
        {
            get { return Pou; }
        }

        private IList<int> gmidlist;

        /// <summary>
        /// 在性能评估中心需要使用的标识副本(Gm Id list)
        /// </summary>
        public IList<int> GMIdList
        {
            get { return gmidlist; }
            set { _SetGMIdList(value); }
        }

        private int gmidspan;

        /// <summary>
        /// 序列间距(Span)
        /// </summary>
        public int GMIdSpan
        {
            get { return gmidspan; }
            set { _SetGMIdSpan(value); }
        }

        private int plsid;

        /// <summary>
        /// 脉冲口(Pulse DO)
        /// </summary>
        public int PlsId
        {
            get { return plsid; }
            set { _SetPlsId(value); }
        }

        private int modbusid;

        /// <summary>
        /// Modbus队列(Modbus)
        /// </summary>
        public int ModbusId
        {
            get { return modbusid; }
            set { _SetModbusId(value); }
        }

        private int atchid;

        /// <summary>
        /// 定位队列(Atch)
        /// </summary>
        public int AtchId
        {
            get { return atchid; }
            set { _SetAtchId(value); }
        }

        private int mcid;

        /// <summary>
        /// MC队列(MC)
        /// </summary>
        public int MCId
        {
            get { return mcid; }
            set { _SetMCId(value); }
        }

        private ILadDifference difference;

        /// <summary>
        /// 用于对比的记录(Record-Document)
        /// </summary>
        public ILadDifference Difference
        {
            get { return difference; }
            set { _SetDifference(value); }
        }

        private List<IDAMachinePageBookAt2Lad> dabookats;

        /// <summary>
        /// 最后一次编译时记录的书签
        /// </summary>
        public IList<IDAMachinePageBookAt2Lad> DABookAts
        {
            get { return dabookats; }
        }

        private ILadUnit callsource;

        /// <summary>
        /// 调用源指针(Call source unit)
        /// </summary>
        public ILadUnit CallSource
        {
            get { return callsource; }
            set { _SetCallSource(value); }
        }

        /// <summary>
        /// Created at declaration, so the list exists even for programs made through
        /// deserialization paths that skip the constructor.
        /// </summary>
        private List<ILadUnit> callsourcelist = new List<ILadUnit>();

        /// <summary>
        /// 当前调用的调用源列表(Call source list)
        /// </summary>
        public IList<ILadUnit> CallSourceList
        {
            get { return callsourcelist; }
        }

        private bool ismain;

        /// <summary>
        /// 主程序(Is Main)
        /// </summary>
        public bool IsMain
        {
            get { return ismain; }
            set { _SetIsMain(value); }
        }

        /// <summary>
        /// 子程序(Is Sbr)
        /// </summary>
        public bool IsSBR
        {
            get { return !IsMain; }
        }

        private bool isitr;

        /// <summary>
        /// 中断(Is Itr)
        /// <para>确保返回false如果是主程序</para>
        /// </summary>
        public bool IsITR
        {
            // The setter stores the raw flag, but the getter masks it with IsMain. A main program
            // set to ISR reads false and starts reading true once IsMain is cleared.
            get { return !IsMain && isitr; }
            set { isitr = value; }
        }

        /// <summary>
        /// Records App.LS.Lang as the last step of the constructor.
        /// </summary>
        private int lang;
        private bool ishitwidth;
        private bool ismodified;

        /// <summary>
        /// 是否被修改过(It has been modified)
        /// </summary>
        public bool IsModified
        {
            get { return ismodified; }
            set { _SetIsModified(value); }
        }

        private bool isaccepted;

        /// <summary>
        /// 是否拒绝怼写繁忙的资源(Is accepted rwc)
        /// </summary>
        public bool IsAccepted
        {
            get { return isaccepted; }
            set { _SetIsAccepted(value); }
        }

        private string cfile;

        /// <summary>
        /// 生成的.c文件路径(.c file path)
        /// </summary>
        public string CFile
        {
            get { return cfile; }
            set { _SetCFile(value); }
        }

        private string ofile;

        /// <summary>
        /// 生成的.o文件路径(.o file path)
        /// </summary>
        public string OFile
        {
            get { return ofile; }
            set { _SetOFile(value); }
        }

        private string csimufile;

        /// <summary>
        /// 生成的-S.c文件路径(-S.c file path)
        /// </summary>
        public string CSimuFile
        {
            get { return csimufile; }
            set { _SetCSimuFile(value); }
        }

        private int bpidstart;

        /// <summary>
        /// 生成的断点标志的起始ID
        /// </summary>
        public int BPIDStart
        {
            get { return bpidstart; }
            set { _SetBPIDStart(value); }
        }

        private int bpidcount;

        /// <summary>
        /// 生成的断点标志的个数
        /// </summary>
        public int BPIDCount
        {
            get { return bpidcount; }
            set { _SetBPIDCount(value); }
        }

        private LadderDiagramHeader lastfileheader;

        private SerializationInfo _info;

        /// <summary>
        /// 节点个数(Network count)
        /// </summary>
        public int Count
        {
            // Reads 0 rather than throwing when the network list is null.
            get { return nets?.Count ?? 0; }
        }

        #endregion
        #region 构造&析构(Initialize&Dispose)

        public Lad()
            : this(null, false) { }

        /// <summary>
        /// Order matters here. Parent is set first, and its V3SetParent call finds no Stl or Fbd
        /// yet, so it does nothing for them. Setting Name runs _SetName, and because Path is still
        /// null, Path becomes the name itself.
        /// </summary>
        public Lad(Project _parent, bool _ismain)
        {
            Parent = _parent;
            Name = (_ismain) ? "Main" : Common.Properties.Resources.NewProgram;
            Comment = Common.Properties.Resources.ProgramComment;
            // Written to the field, so the UI command refresh in _SetProgType does not run during
            // construction.
            progtype = Enum_ProgramType.Ladder;
            nets = new List<LadNet>();
            cmds = new List<ILadCmd>();
            locals = new List<LadLocalVal>();
            args = new ObservableCollection<ILadArgVal>();
            argsdict = new Dictionary<string, ILadArgVal>();
            cmdindex = 0;
            // The structured-text companion gets this program as its owner and is created before
            // the Stl and Fbd companions.
            st = new Draverio.Core.Programs.STs.St(this);
            select = new LadSelect(this);
            // Written to the field, so _SetIsMain and its _GenCName call do not run here.
            ismain = _ismain;
            // Starts at the global minimum width; the empty networks added below do not change it.
            width = MinWidth;
            lastviewport = null;
            sfcunit = null;
            dabookats = new List<IDAMachinePageBookAt2Lad>();
            // Dispose removes this handler before it clears args, so clearing does not reach
            // OnLadArgCollectionChanged.
            args.CollectionChanged += OnLadArgCollectionChanged;
            _GenKey();
            // Creates and cross-links the Stl and Fbd companions after the key is generated and
            // before any network exists.
            V3Initialize();
            // Inserts twenty empty networks at the start, numbered 0 to 19.
            AddRange(0, 20); //建议的空行
            lang = App.LS.Lang;
        }

        /// <summary>
        /// Event handlers are dropped first, so the notifying setters in V3Dispose reach no
        /// listeners. Children are disposed before their collections are cleared. The arguments are
        /// cast to LadArgVal, so an argument of another ILadArgVal type throws InvalidCastException
        /// here.
        /// </summary>
        public virtual void Dispose()
        {
            PropertyChanging = null;
            PropertyChanged = null;
            V3Dispose();
            if (nets != null) foreach (LadNet net in nets) net.Dispose();
            if (cmds != null) foreach (ILadCmd cmd in cmds) cmd.Dispose();
            if (locals != null) foreach (LadLocalVal local in locals) local.Dispose();
            if (args != null) args.CollectionChanged -= OnLadArgCollectionChanged;
            if (args != null) foreach (ILadArgVal arg in args) ((LadArgVal)arg).Dispose();
            if (nets != null) nets.Clear();
            if (cmds != null) cmds.Clear();
            if (locals != null) locals.Clear();
            if (args != null) args.Clear();
            if (argsdict != null) argsdict.Clear();
            if (st != null) st.Dispose();             
            cmdindex = -1;
            name = string.Empty;
            comment = string.Empty;
            lastviewport = null;
            sfcunit = null;
            // The st field is cleared directly, without a change notification.
            st = null;
        }

        public override string ToString()
        {
            return Name;
        }

        #endregion
        #region 索引器(Indexer)

        /// <summary>
        /// 获取节点(Get network)
        /// </summary>
        /// <param name="id">节点编号(ID)</param>
        /// <returns>节点(Network)</returns>
        public ILadNet this[int id]
        {
            // Out-of-range ids return null instead of throwing. With 20 networks, this[19] returns
            // the last one, while this[20] and this[-1] return null.
            get
            {
                if (nets == null) return null;
                if ((id < 0) || (id >= nets.Count())) return null;
                return nets[id];
            }
        }

        /// <summary>
        /// 获取单元(Get unit)
        /// </summary>
        /// <param name="nid">节点编号(Network ID)</param>
        /// <param name="x">X坐标</param>
        /// <param name="y">Y坐标</param>
        /// <returns>单元格(LadUnit)[不能修改](Cannot modify)</returns>
        public ILadUnit GetU(int nid, int x, int y)
        {
            // Out-of-range network ids yield null through the null-conditional, rather than an
            // exception.
            return this[nid]?.GetU(x, y);
        }

        /// <summary>
        /// 获取值(Get val)
        /// </summary>
        /// <param name="nid">节点编号(Network ID)</param>
        /// <param name="x">X坐标</param>
        /// <param name="y">Y坐标</param>
        /// <returns>单元格(LadVal)</returns>
        public ILadUnit GetV(int nid, int x, int y)
        {
            return this[nid]?.GetV(x, y);
        }

        /// <summary>
        /// 枚举单元(Enum unit)
        /// </summary>
        /// <param name="action">处理项==null则忽略(Handle item . ignore while item is null)</param>
        /// <param name="netfinish">节点枚举完成时处理项==null则忽略(Handle item while network enum complete . ignore while item is null)</param>
        public void ForEachLadVal(Action<ILadVal> action, Action<ILadNet> netfinish)
        {
            // Walks every network and picks the way to reach values by the net's own ProgType.
            // netfinish runs after each net, including nets of a type that visits no values.
            foreach (LadNet net in Nets)
            {
                switch (net.ProgType)
                {
                    case Enum_ProgramType.Ladder:
                        {
                            foreach (ILadUnit unit in net.GetAll())
                            {
                                // A null action skips these direct calls. The same action, even
                                // when null, is still passed on to the unit's Ex.
                                for (int i = 0; i < unit.Count; i++) if (action != null) action(unit[i]);
                                unit.Ex?.ForEachLadVal(action);
                            }
                            break;
                        }
                    case Enum_ProgramType.Stl:
                        {
                            foreach (Draverio.Common.Programs.STLs.IStlUnit unit in net.StlNet.Children)
                            {
                                for (int i = 0; i < unit.Count; i++) if (action != null) action(unit[i]);
                                unit?.LadUnit?.Ex?.ForEachLadVal(action);
                            }                        
                            break;
                        }
                    case Enum_ProgramType.Fbd:
                        {
                            foreach (Draverio.Common.Programs.FBDs.IFbdUnit unit in net.FbdNet.GetAll())
                            {
                                // The child's LadVal is passed through a null-conditional, so the
                                // action can receive null for a missing child.
                                for (int i = 0; i < unit.Count; i++) if (action != null) action(unit[i]?.LadVal);
                                unit?.LadUnit?.Ex?.ForEachLadVal(action);
                            }
                            break;
                        }
                    // Network types other than Ladder, Stl and Fbd visit no values, but netfinish
                    // still fires for them.
                    default:
                        break;
                }
                if (netfinish != null) netfinish(net);
            }
        }

        /// <summary>
        /// 枚举单元(Enum unit)
        /// </summary>
        /// <param name="action">处理项==null则忽略(Handle item . ignore while item is null)</param>
        /// <param name="netfinish">节点枚举完成时处理项==null则忽略(Handle item while network enum complete . ignore while item is null)</param>
        public void ForEachLadUnit(Action<ILadUnit> action, Action<ILadNet> netfinish)
        {
            foreach (LadNet net in Nets)
            {
                switch (net.ProgType)
                {
                    case Enum_ProgramType.Ladder:
                        {
                            foreach (ILadUnit unit in net.GetAll())
                            {
                                if (action != null) action(unit);
                            }
                            break;
                        }
                    case Enum_ProgramType.Stl:
                        {
                            // Projects each statement-list child to its LadUnit and skips children
                            // that have none.
                            foreach (ILadUnit unit in net.StlNet.Children.Select(v => v.LadUnit))
                            {
                                if (unit != null)
                                    if (action != null) action(unit);
                            }
                            break;
                        }
                    case Enum_ProgramType.Fbd:
                        {
                            foreach (Draverio.Common.Programs.FBDs.IFbdUnit unit in net.FbdNet.GetAll())
                            {
                                // An FBD unit contributes its own LadUnit first and then the
                                // LadUnit of each child, skipping any that are null.
                                if (unit.LadUnit != null)
                                    if (action != null) action(unit.LadUnit);
                                for (int i = 0; i < unit.Count; i++) if (unit[i]?.LadUnit != null)
                                        if (action != null) action(unit[i].LadUnit);
                            }
                            break;
                        }
                    default:
                        break;
                }
                if (netfinish != null) netfinish(net);
            }
        }

        #endregion
        #region 修改属性后的事件(IvProps)

        /// <summary>
        /// 修改属性值:Parent=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetParent(Project value)
        {
            // Listeners see the new Parent in IvProp1 before the Stl and Fbd companions are
            // updated by V3SetParent.
            IvProp0(nameof(Parent));
            parent = value;
            IvProp1(nameof(Parent));
            V3SetParent(parent);
        }

        /// <summary>
        /// 修改属性值:Stl=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetStl(Draverio.Core.Programs.STLs.Stl value)
        {
            IvProp0(nameof(Stl));
            stl = value;
            IvProp1(nameof(Stl));
        }

        /// <summary>
        /// 修改属性值:Fbd=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetFbd(Draverio.Core.Programs.FBDs.Fbd value)
        {
            IvProp0(nameof(Fbd));
            fbd = value;
            IvProp1(nameof(Fbd));
        }

        /// <summary>
        /// 修改属性值:St=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetSt(Draverio.Core.Programs.STs.St value)
        {
            IvProp0(nameof(St));
            st = value;
            IvProp1(nameof(St));
        }

        /// <summary>
        /// 修改属性值:Name=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetName(string value)
        {
            IvProp0(nameof(Name));
            name = value;
            IvProp1(nameof(Name));
            // Path keeps its prefix up to the last dot and takes the new name as its final part.
            // For example, Path "Group.Old" with Name "New" gives pos 5 and Path "Group.New". A
            // null Path or one with no dot becomes "New".
            int pos = Path?.LastIndexOf('.') ?? -1;
            if (pos < 0) Path = value;
            else Path = $"{Path.SafeSub(0, pos)}.{value}";
        }
        
        /// <summary>
        /// 修改属性值:CName=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetCName(string value)
        {
            IvProp0(nameof(CName));
            cname = value;
            IvProp1(nameof(CName));
        }

        /// <summary>
        /// 修改属性值:CInit=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetCInit(string value)
        {
            IvProp0(nameof(CInit));
            cinit = value;
            IvProp1(nameof(CInit));
        }

        /// <summary>
        /// 修改属性值:Comment=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetComment(string value)
        {
            IvProp0(nameof(Comment));
            comment = value;
            IvProp1(nameof(Comment));
            // Requests a new layout pass, then sets the slower-update flag on the main window
            // through its dispatcher.
            InvalidateMeasure();
            App.MW.DispatcherInvoke(() =>
            {
                App.MW.IsSlowerUpdateLadder = true;
            });
        }

        /// <summary>
        /// 修改属性值:ModifyComment=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetModifyComment(string value)
        {
            IvProp0(nameof(ModifyComment));
            modifycomment = value;
            IvProp1(nameof(ModifyComment));
        }

        /// <summary>
        /// 修改属性值:Path=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetPath(string value)
        {
            IvProp0(nameof(Path));
            path = value;
            IvProp1(nameof(Path));
        }

        /// <summary>
        /// 修改属性值:ActualWidth=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetActualWidth(double value)
        {
            // Changes under 1.0 are ignored. Going from 100.0 to 100.6 does nothing, while 100.0
            // to 101.0 notifies and invalidates the measure.
            if (Math.Abs(actualwidth - value) < 1.0) return;
            IvProp0(nameof(ActualWidth));
            actualwidth = value;
            IvProp1(nameof(ActualWidth));
            InvalidateMeasure();
        }

        /// <summary>
        /// 修改属性值:ActualHeight=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetActualHeight(double value)
        {
            // Uses the same 1.0 threshold as ActualWidth, but does not invalidate the measure.
            if (Math.Abs(actualheight - value) < 1.0) return;
            IvProp0(nameof(ActualHeight));
            actualheight = value;
            IvProp1(nameof(ActualHeight));
        }

        /// <summary>
        /// 修改属性值:View=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetView(ILadView value)
        {
            IvProp0(nameof(View));
            view = value;
            IvProp1(nameof(View));
        }

        /// <summary>
        /// 修改属性值:ProgType=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetProgType(Enum_ProgramType value)
        {
            IvProp0(nameof(ProgType));
            progtype = value;
            IvProp1(nameof(ProgType));
            // The toggle-command refresh is queued to the main window's dispatcher, because the
            // setter may run off the UI thread.
            App.MW.DispatcherInvoke(() =>
            {
                App.MC.InvalidateToggleCommands();                
            });
        }

        /// <summary>
        /// 修改属性值:ShowMode=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetShowMode(Enum_ShowMode value)
        {
            IvProp0(nameof(ShowMode));
            showmode = value;
            IvProp1(nameof(ShowMode));
        }

        /// <summary>
        /// 修改属性值:ShowValueMode=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetShowValueMode(Enum_ShowValueMode value)
        {
            IvProp0(nameof(ShowValueMode));
            showvaluemode = value;
            IvProp1(nameof(ShowValueMode));
        }

        /// <summary>
        /// 修改属性值:IsModified=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetIsModified(bool value)
        {
            IvProp0(nameof(IsModified));
            ismodified = value;
            IvProp1(nameof(IsModified));
        }

        /// <summary>
        /// 修改属性值:IsAccepted=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetIsAccepted(bool value)
        {
            IvProp0(nameof(IsAccepted));
            isaccepted = value;
            IvProp1(nameof(IsAccepted));
        }

        /// <summary>
        /// 修改属性值:KeyId=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetKeyId(int value)
        {
            // Notifications use the string "KeyId", not the property's spelling KeyID, so
            // listeners must match "KeyId".
            IvProp0("KeyId");
            keyid = value;
            IvProp1("KeyId");
            // CName is regenerated whenever the key changes; _SetIsMain does the same.
            _GenCName();
        }

        /// <summary>
        /// 修改属性值:IsMain=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetIsMain(bool value)
        {
            IvProp0(nameof(IsMain));
            ismain = value;
            IvProp1(nameof(IsMain));
            _GenCName();
        }

        /// <summary>
        /// 修改属性值:CFile=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetCFile(string value)
        {
            // The previous generated file is deleted from disk before the new path is stored, if
            // the new value is null or a different string. The comparison is ordinal, so changing
            // "A.c" to "a.c" also deletes the old file. Setting the same path keeps the file.
            if ((cfile != null) && ((value == null) || !(cfile.Equals(value))))
                cfile.SafeDelete();
            IvProp0(nameof(CFile));
            cfile = value;
            IvProp1(nameof(CFile));
        }

        /// <summary>
        /// 修改属性值:OFile=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetOFile(string value)
        {
            // Follows the same delete-on-replace rule as CFile for the object file.
            if ((ofile != null) && ((value == null) || !(ofile.Equals(value))))
                ofile.SafeDelete();
            IvProp0(nameof(OFile));
            ofile = value;
            IvProp1(nameof(OFile));
        }

        /// <summary>
        /// 修改属性值:CSimuFile=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetCSimuFile(string value)
        {
            // Follows the same delete-on-replace rule as CFile for the simulation source.
            if ((csimufile != null) && ((value == null) || !(csimufile.Equals(value))))
                csimufile.SafeDelete();
            IvProp0(nameof(CSimuFile));
            csimufile = value;
            IvProp1(nameof(CSimuFile));
        }

        /// <summary>
        /// 修改属性值:BPIDStart=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetBPIDStart(int value)
        {
            IvProp0(nameof(BPIDStart));
            bpidstart = value;
            IvProp1(nameof(BPIDStart));
        }

        /// <summary>
        /// 修改属性值:BPIDCount=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetBPIDCount(int value)
        {
            IvProp0(nameof(BPIDCount));
            bpidcount = value;
            IvProp1(nameof(BPIDCount));
        }

        /// <summary>
        /// 修改属性值:Width=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetWidth(int value)
        {
            IvProp0(nameof(Width));
            width = value;
            IvProp1(nameof(Width));
        }

        /// <summary>
        /// 修改属性值:LastViewport=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetLastViewport(ILadViewportReport value)
        {
            IvProp0(nameof(LastViewport));
            lastviewport = value;
            IvProp1(nameof(LastViewport));
        }

        /// <summary>
        /// 修改属性值:Sfc=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetSfc(Draverio.Core.Programs.SFCs.Sfc value)
        {
            IvProp0(nameof(Sfc));
            sfc = value;
            IvProp1(nameof(Sfc));
        }

        /// <summary>
        /// 修改属性值:SfcUnit=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetSfcUnit(ISfcUnit value)
        {
            IvProp0(nameof(SfcUnit));
            sfcunit = value;
            IvProp1(nameof(SfcUnit));
        }

        /// <summary>
        /// 修改属性值:Pou=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetPou(Draverio.Core.CodeSys.Pou value)
        {
            IvProp0(nameof(Pou));
            pou = value;
            IvProp1(nameof(Pou));
        }

        /// <summary>
        /// 修改属性值:GMIdList=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetGMIdList(IList<int> value)
        {
            IvProp0(nameof(GMIdList));
            gmidlist = value;
            IvProp1(nameof(GMIdList));
        }

        /// <summary>
        /// 修改属性值:GMIdSpan=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetGMIdSpan(int value)
        {
            IvProp0(nameof(GMIdSpan));
            gmidspan = value;
            IvProp1(nameof(GMIdSpan));
        }

        /// <summary>
        /// 修改属性值:PlsId=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetPlsId(int value)
        {
            IvProp0(nameof(PlsId));
            plsid = value;
            IvProp1(nameof(PlsId));
        }

        /// <summary>
        /// 修改属性值:ModbusId=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetModbusId(int value)
        {
            IvProp0(nameof(ModbusId));
            modbusid = value;
            IvProp1(nameof(ModbusId));
        }

        /// <summary>
        /// 修改属性值:AtchId=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetAtchId(int value)
        {
            IvProp0(nameof(AtchId));
            atchid = value;
            IvProp1(nameof(AtchId));
        }

        /// <summary>
        /// 修改属性值:MCId=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetMCId(int value)
        {
            IvProp0(nameof(MCId));
            mcid = value;
            IvProp1(nameof(MCId));
        }

        /// <summary>
        /// 修改属性值:Difference=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetDifference(ILadDifference value)
        {
            IvProp0(nameof(Difference));
            difference = value;
            IvProp1(nameof(Difference));
        }

        /// <summary>
        /// 修改属性值:CallSource=>(执行前Before IvProp0)
        /// </summary>
        protected void _SetCallSource(ILadUnit value)
        {
            IvProp0(nameof(CallSource));
            callsource = value;
            IvProp1(nameof(CallSource));
        }

        /// <summary>
        /// 更新宽(Update width)
        /// </summary>
        protected void _UpdateWidth()
        {
            // The width becomes the larger of MinWidth and each net's width plus one. For example,
            // with MinWidth 10 and nets 8 and 12 wide, the result is 13. _SetWidth notifies even
            // when the value has not changed.
            int maxwidth = MinWidth;
            foreach (LadNet net in nets) maxwidth = Math.Max(maxwidth, net.Width + 1);
            _SetWidth(maxwidth);
        }

        #endregion
        #region 3.0接口的实现(3.0Interface)

        /// <summary>
        /// 3.0版本的初始化<para>留给代码执行自动分配程序</para>
        /// </summary>
        protected void V3Initialize()
        {
            // Each companion is built with this program as owner, then each is given a reference
            // to the other.
            Stl = new Draverio.Core.Programs.STLs.Stl(this);
            Fbd = new Draverio.Core.Programs.FBDs.Fbd(this);
            Stl.Fbd = Fbd;
            Fbd.Stl = Stl;
        }

        /// <summary>
        /// 3.0版本的注销<para>留给代码执行自动分配程序</para>
        /// </summary>
        protected void V3Dispose()
        {
            // Both companions are taken into locals, and the properties are set to null (with
            // notification) before the objects are disposed. Listeners therefore see null before
            // disposal begins.
            Draverio.Core.Programs.STLs.Stl stl = Stl;
            Draverio.Core.Programs.FBDs.Fbd fbd = Fbd;
            Stl = null;
            Fbd = null;
            if (stl != null) stl.Dispose();
            if (fbd != null) fbd.Dispose();
        }

        /// <summary>
        /// 3.0版本的设置父节点<para>留给代码执行自动分配程序</para>
        /// </summary>
        protected void V3SetParent(Project _parent)
        {
            // The null checks are needed because the constructor's first Parent assignment runs
            // before V3Initialize creates these companions.
            if (Stl != null) Stl.Parent = _parent;
            if (Fbd != null) Fbd.Parent = _parent;
        }

        #endregion
        #region 最小接口的实现(3.0Small)

        /// <summary>
        /// 添加节点(触发:IQList.ParentChanged&NetworkAdded)
        /// </summary>
        public void Add(ILadNet net)
        {
            // Null is ignored. The net's ID is clamped into 0..Count and used as the insert
            // position. With 5 nets, ID 9 appends at 5 and ID -3 inserts at 0.
            if (net == null) return;
            net.ID = Math.Max(net.ID, 0);
            net.ID = Math.Min(net.ID, Count);
            nets.Insert(net.ID, (LadNet)net);
            net.Parent = this;
            // Renumbering after the insert keeps every ID equal to its index; the inserted net
            // keeps its clamped position.
            for (int i = 0; i < nets.Count(); i++) nets[i].ID = i;
            // Width only grows here, and only to the net's own width.
            if (net.Width > Width) _SetWidth(net.Width);
        }

        /// <summary>
        /// 移除节点(触发:IQList.ParentChanged&NetworkRemoved&LadderWidthChanged)
        /// <para>修改之前先检查确保该NET有父亲:避免Parent不一致问题</para>
        /// </summary>
        public void Remove(ILadNet net)
        {
            if (net == null) return;
            // Nets owned by another program, or by none, are left untouched. Parent is cleared
            // before the net leaves the list.
            if (net.Parent != this) return;
            net.Parent = null;
            nets.Remove((LadNet)net);
            for (int i = 0; i < nets.Count(); i++) nets[i].ID = i;
            // Width is recomputed only when the removed net was exactly as wide as the program;
            // narrower removals leave it unchanged.
            if (net.Width == width) _UpdateWidth();
        }

        /// <summary>
        /// 添加节点
        /// </summary>
        /// <param name="id">节点编号(Network ID)</param>
        public void AddAt(int id)
        {
            // The requested id goes through Add's clamping, so an out-of-range id appends or
            // prepends instead of failing.
            LadNet net = new LadNet(this) { ID = id };
            Add(net);
        }

        /// <summary>
        /// 移除节点
        /// </summary>
        /// <param name="id">节点编号(Network ID)</param>
        public void RemoveAt(int id)
        {
            // An out-of-range id gives null from the indexer, which Remove ignores.
            Remove(this[id]);
        }

        /// <summary>
        /// 添加节点(触发:IQList.ParentChanged&NetworkAdded)
        /// </summary>
        /// <param name="id">添加位置(开始地址)(Network start ID)</param>
        /// <param name="count">添加个数(Insert count)</param>
        public void AddRange(int id, int count)
        {
            // Valid starts run from 0 to Count, the last meaning append; others do nothing. The
            // result is built as a new list. For example, with three nets, AddRange(1, 2) gives
            // old net 0, two new nets, then old nets 1 and 2, renumbered 0 to 4. A count of zero
            // or less adds nothing, and Width is not checked.
            if (id < 0 || id > nets.Count()) return;
            List<LadNet> list = new List<LadNet>();
            for (int i = 0; i < id; i++) list.Add(nets[i]); //StartID ~ (EndID-1)
            for (int i = 0; i < count; i++) list.Add(new LadNet(this));
            for (int i = id; i < nets.Count(); i++) list.Add(nets[i]);
            nets = list;
            for (int i = 0; i < nets.Count(); i++) nets[i].ID = i;
        }

        /// <summary>
        /// 移除节点(触发:IQList.ParentChanged&NetworkRemoved&LadderWidthChanged)
        /// </summary>
        /// <param name="id">删除位置(开始地址)(Remove start id)</param>
        /// <param name="count">删除个数(Remove count)</param>
        public void RemoveRange(int id, int count)
        {
            // The start must point at an existing net, and count is clipped to what remains. With
            // 5 nets, RemoveRange(3, 10) removes nets 3 and 4. A negative count reaches
            // List.RemoveRange, which throws ArgumentOutOfRangeException.
            if (id < 0 || id >= nets.Count()) return;
            count = Math.Min(count, nets.Count() - id);
            int wwidth = 0;
            for (int i = id; i < id + count; i++)
            {
                // Tracks the widest removed net and clears each removed net's Parent before the
                // list shrinks.
                wwidth = Math.Max(wwidth, nets[i].Width);
                nets[i].Parent = null;
            }
            nets.RemoveRange(id, count);
            for (int i = 0; i < nets.Count(); i++) nets[i].ID = i;
            // Recomputes the width only when the widest removed net matched the current Width.
            if (wwidth == Width) _UpdateWidth();
        }

        /// <summary>
        /// 将所有节点的修改状态设置为True(Set all network IsModify property to True)
        /// </summary>
        public void SetAllNetworksModifyTrue()
        {
            // Marks the ladder, statement-list and function-block views of every net, so all three
            // are seen as changed.
            foreach (ILadNet net in nets)
            {
                net.IsModified = true;
                net.StlNet.IsModified = true;
                net.FbdNet.IsModified = true;
            }
        }

        /// <summary>
        /// 将所有节点的修改状态设置为False(Set all network IsModify property to False)
        /// </summary>
        public void SetAllNetworksModifyFalse()
        {
            // Clears the flag on the same three views of every net.
            foreach (ILadNet net in nets)
            {
                net.IsModified = false;
                net.StlNet.IsModified = false;
                net.FbdNet.IsModified = false;
            }
        }

        /// <summary>
        /// 获取最后一个非空的节点(Get lastest unempty network)
        /// </summary>
        public ILadNet GetLastNoneEmptyNetwork()
        {
            // Scans from the last network backwards. It returns null when there are no networks or
            // every one is empty.
            int found = Count - 1;
            for (; found >= 0; found--)
            {
                if (!nets[found].IsEmpty()) break;
            }
            if (found < 0) return null;
            return nets[found];
        }

        /// <summary>
        /// 创建虚拟网络(可能在GM或者BFA中调用)
        /// </summary>
        public ILadNet CreateVirtual()
        {
            // The net names this program as its owner but is not inserted into Nets. It gets no
            // renumbered ID, is not counted by Count and is not disposed with the program.
            return new LadNet(this);
        }

        /// <summary>
        /// 释放虚拟网络(可能在GM或者BFA中调用)
        /// </summary>
        public void DisposeVirtual(ILadNet net)
        {
            // Only disposes the given net, ignoring null; it does not touch the network list.
            if (net != null) net.Dispose();
        }

        #endregion
    }
}
