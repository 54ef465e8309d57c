/*
 * Declares the contracts for a ladder program model and the editing, display and code generation
 * built on it. The model nests by list inheritance: ILad is an IQList of ILadNet, each net is an
 * IQList of ILadRow, each row is an IQList of ILadUnit, and each unit is an IQList of ILadVal.
 * ILad, ILadNet and ILadUnit also carry settable links to Stl and Fbd counterparts, and each
 * supports binary and XML persistence through IBinaryAndXml and IXmlObject. Edits meant to be
 * undoable go through the Cmd methods on ILad, which work with ILadCmd objects whose Undo and Redo
 * each return another ILadCmd. The ILadEx family attaches extension data to a unit and has its own
 * save and load paths, views and read or write descriptions.
 */
using Draverio.Common.Collection;
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Compile.DirectlyAsse;
using Draverio.Common.IO;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Syncs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.STLs;
using Draverio.Common.UI;
using Draverio.Common.UI.VirStacks;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Draverio.Common.Programs.STs;

namespace Draverio.Common.Programs.Ladders
{
    /// <summary>
    /// Root of the model: the ladder is itself the list of its networks. Add, Remove, AddAt and the
    /// range members edit that list directly, while the Cmd members sit beside CanUndo, CanRedo,
    /// CmdUndo and CmdRedo.
    /// </summary>
    public interface ILad :
        INotifyPropertyChanging, INotifyPropertyChanged, IDisposable,
        IQList<ILadNet>, IBinaryAndXml, IXmlObject,
        IMCommander
    {
        #region 情報一般

        IProject Parent { set; get; }
        /// <summary>
        /// Three settable links to other program forms; ILadNet carries StlNet and FbdNet, and
        /// ILadUnit carries StlUnit and FbdUnit, one level down.
        /// </summary>
        IStl Stl { set; get; }
        IFbd Fbd { set; get; }
        ISt St { set; get; }
        ILadView View { set; get; }

        Enum_ProgramType ProgType { set; get; }
        /// <summary>
        /// These three are get-only, so no caller can assign them through this interface.
        /// </summary>
        Enum_ShowMode ShowMode { get; }
        Enum_ShowValueMode ShowValueMode { get; }
        Enum_LadStatus Status { get; }

        ILadSelect Select { get; }

        string Name { set; get; }
        string CName { set; get; }
        string CInit { set; get; }
        string Comment { set; get; }
        string Path { set; get; }
        // 034 P1: the modification request the ladder title box edits for the AI (030 Lad has it)
        string ModifyComment { set; get; }

        double ActualWidth { set; get; }
        double ActualHeight { set; get; }


        int TableColumnCount { get; }

        /// <summary>
        /// Width sits beside separate minimum and maximum properties, all settable, with no
        /// declared relation between them here; any clamping belongs to the implementation.
        /// </summary>
        int Width { set; get; }
        int MinWidth { set; get; }
        int MaxWidth { set; get; }
        int MinHeight { set; get; }
        int MaxHeight { set; get; }
        int KeyID { get; }
        string CFile { set; get; }
        string OFile { set; get; }
        string CSimuFile { set; get; }

        ILadViewportReport LastViewport { set; get; }

        ISfc Sfc { get; }

        ISfcUnit SfcUnit { set; get; }

        IPou Pou { get; }

        int PlsId { get; }

        /// <summary>
        /// The same pair is declared on ILadNet, and each ILadUnit has its own settable GMId, a
        /// get-only GMIdSpan and an IsGMId flag.
        /// </summary>
        IList<int> GMIdList { set; get; }
        int GMIdSpan { set; get; }

        ILadDifference Difference { set; get; }

        /// <summary>
        /// A start and a count; ILadNet declares the same pair, and each ILadUnit holds a single
        /// BPID next to its Breakpoint.
        /// </summary>
        int BPIDStart { set; get; }
        int BPIDCount { set; get; }

        IList<IDAMachinePageBookAt2Lad> DABookAts { get; }

        /// <summary>
        /// IsMain is settable, but IsSBR and IsITR are get-only, so they cannot be set directly
        /// from outside.
        /// </summary>
        bool IsMain { set; get; }
        bool IsSBR { get; }
        bool IsITR { get; }

        /// <summary>
        /// ILadNet has its own IsModified and IsAccepted, plus IsStructureAccepted, so these flags
        /// exist at both ladder and net level.
        /// </summary>
        bool IsModified { set; get; }
        bool IsAccepted { set; get; }

        #endregion

        #region ユニット

        /// <summary>
        /// Both take a net index before the cell; ILadNet offers GetU and GetV with only the cell,
        /// and ILadRow offers GetV with only the column.
        /// </summary>
        ILadUnit GetU(int netid, int x, int y);
        ILadUnit GetV(int netid, int x, int y);

        void Add(ILadNet net);
        void Remove(ILadNet net);
        /// <summary>
        /// AddAt and AddRange receive only indexes, not net objects, so the implementation supplies
        /// whatever nets they place.
        /// </summary>
        void AddAt(int id);
        void RemoveAt(int id);
        void AddRange(int id, int count);
        void RemoveRange(int id, int count);

        /// <summary>
        /// Paired with DisposeVirtual, which takes the net back; ILadNet repeats the same pair for
        /// units.
        /// </summary>
        ILadNet CreateVirtual();

        void DisposeVirtual(ILadNet net);

        void SetAllNetworksModifyTrue();

        void SetAllNetworksModifyFalse();


        /// <summary>
        /// Networkのプロパティが更新されたときに発生する
        /// </summary>
        event PropertyChangedEventHandler NetworkPropertyChanged;

        #endregion

        #region UIコマンド

        bool CanExecute();
        bool CanUndo();
        bool CanRedo();

        void CmdReset();
        void CmdSync(ILadCmd cmd);
        /// <summary>
        /// The longer overload adds a start and an end IProgramSyncAction; CmdArg below offers the
        /// same two shapes.
        /// </summary>
        void CmdSync(ILadCmd cmd, IProgramSyncAction startaction, IProgramSyncAction endaction);
        void CmdExecute(ILadCmd cmd);

        bool CanSyncExecute();
        /// <summary>
        /// CmdSyncUndo and CmdSyncRedo return nothing, while CmdUndo and CmdRedo hand back the
        /// ILadCmd involved.
        /// </summary>
        void CmdSyncUndo();
        ILadCmd CmdUndo();
        void CmdSyncRedo();
        ILadCmd CmdRedo();

        /// <summary>
        /// Three addressing shapes recur for nets: a single index, an index with a count, or an
        /// explicit sequence of ILadNet.
        /// </summary>
        void CmdAddN(int id);
        void CmdAddN(int id, int count);
        void CmdAddN(IEnumerable<ILadNet> nets);
        void CmdRemoveN(int id);
        void CmdRemoveN(int id, int count);
        void CmdRemoveN(IEnumerable<ILadNet> nets);
        void CmdMoveN(int id, int to);

        /// <summary>
        /// Each unit-type kind, ILadUnitType, IStlUnitType and IFbdUnitType, gets the same three
        /// shapes: type alone, type with argument strings, and the UP form that also takes
        /// arguments; the insert group below repeats this grid.
        /// </summary>
        void CmdAddU(ILadUnitType type);
        void CmdAddU(ILadUnitType type, IList<string> args);
        void CmdAddUP(ILadUnitType type, IList<string> args);
        void CmdAddU(IStlUnitType type);
        void CmdAddU(IStlUnitType type, IList<string> args);
        void CmdAddUP(IStlUnitType type, IList<string> args);
        void CmdAddU(IFbdUnitType type);
        void CmdAddU(IFbdUnitType type, IList<string> args);
        void CmdAddUP(IFbdUnitType type, IList<string> args);

        void CmdInsertU(ILadUnitType type);
        void CmdInsertU(ILadUnitType type, IList<string> args);
        void CmdInsertUP(ILadUnitType type, IList<string> args);
        void CmdInsertU(IStlUnitType type);
        void CmdInsertU(IStlUnitType type, IList<string> args);
        void CmdInsertUP(IStlUnitType type, IList<string> args);
        void CmdInsertU(IFbdUnitType type);
        void CmdInsertU(IFbdUnitType type, IList<string> args);
        void CmdInsertUP(IFbdUnitType type, IList<string> args);

        /// <summary>
        /// These take an existing unit object and its target net instead of a type, one overload
        /// per program form.
        /// </summary>
        void CmdAddU(ILadUnit unit, ILadNet net);
        void CmdAddU(IStlUnit unit, IStlNet net);
        void CmdAddU(IFbdUnit unit, IFbdNet net);

        /// <summary>
        /// Only the ladder form has insert overloads that also take an Enum_LogicalRelation.
        /// </summary>
        void CmdInsertU(ILadUnitType type, IList<string> args, Enum_LogicalRelation logic);
        void CmdInsertU(ILadUnit unit, Enum_LogicalRelation logic);

        void CmdRemoveU(ILadUnit unit);

        /// <summary>
        /// The four ints give a rectangle as two column bounds and two row bounds within the given
        /// net.
        /// </summary>
        void CmdRemove(ILadNet net, int x0, int x1, int y0, int y1);

        /// <summary>
        /// CmdInsertR and CmdRemoveR take a y position, CmdInsertC and CmdRemoveC an x position,
        /// each with a count.
        /// </summary>
        void CmdInsertR(ILadNet net, int y, int count);
        void CmdInsertC(ILadNet net, int x, int count);

        void CmdRemoveR(ILadNet net, int y, int count);
        void CmdRemoveC(ILadNet net, int x, int count);

        /// <summary>
        /// These parameterless forms name no net or range, so their target comes from state the
        /// implementation already holds.
        /// </summary>
        void CmdRemove();
        void CmdRemoveR();
        void CmdRemoveC();
        void CmdRemoveN();

        void CmdCopy();
        void CmdCut();
        void CmdPaste();

        /// <summary>
        /// Both take Enum_ILadDirect, the same enum accepted by ILadSelect.Move and
        /// ILadSelect.Shift.
        /// </summary>
        void CmdLine(Enum_ILadDirect dir);
        void CmdMove(Enum_ILadDirect dir);

        void CmdArg(ILadVal val, string text);
        void CmdArg(ILadVal val, string text, IProgramSyncAction startaction, IProgramSyncAction endaction);

        void CmdConv(IFbdVal val, Enum_FbdValConv conv);

        /// <summary>
        /// Start and target cell coordinates; the HV and VH forms differ in the order of the
        /// segments, and each has a ladder and an FBD overload.
        /// </summary>
        void CmdLineHV(ILadNet net, int sx, int sy, int tx, int ty);
        void CmdLineVH(ILadNet net, int sx, int sy, int tx, int ty);
        void CmdLineHV(IFbdNet net, int sx, int sy, int tx, int ty);
        void CmdLineVH(IFbdNet net, int sx, int sy, int tx, int ty);

        void CmdInsertAB(IFbdNet net, int x, int y);
        void CmdInsertAA(IFbdNet net, int x, int y);
        void CmdInsertAE(IFbdNet net, int x, int y);

        void CmdRemoveA(IFbdNet net, int x, int y);

        #endregion

        #region ローカル変数

        /// <summary>
        /// Locals are looked up by name; RemoveLocal takes the object itself rather than a name.
        /// </summary>
        IEnumerable<ILadLocalVal> GetLocals();
        ILadLocalVal GetLocal(string name);
        ILadLocalVal TryLocal(string name);
        void RemoveLocal(ILadLocalVal local);

        void IvLocal0(ILadLocalVal local);
        void IvLocal1(ILadLocalVal local);

        IQList<IValInputKey> GetLocalInputKeys(string prefix);

        #endregion

        #region 引数変数

        /// <summary>
        /// Get-only, so the list reference is fixed for callers; ArgsChanged uses
        /// NotifyCollectionChangedEventHandler, so handlers receive the standard action, new items
        /// and old items of each change.
        /// </summary>
        IList<ILadArgVal> Args { get; }

        /// <summary>
        /// Argの構成が変化したときに発生する
        /// </summary>
        event NotifyCollectionChangedEventHandler ArgsChanged;

        ILadArgVal GetArg(string name);
        /// <summary>
        /// Both return the argument and report more through out parameters; GetArgWithBitWord adds
        /// a third, k. ILadArgVal.ToCArrayElement accepts the same IValBaseType and int pair.
        /// </summary>
        ILadArgVal GetArgWithArrayIndex(string name, out IValBaseType vzb, out int vzi);
        ILadArgVal GetArgWithBitWord(string name, out IValBaseType vzb, out int vzi, out int k);

        ILadUnitType GetLadType(ILadUnitType origintype);

        /// <summary>
        /// A single settable source beside a get-only list of sources; callers fill or read the
        /// list but cannot replace it.
        /// </summary>
        ILadUnit CallSource { set; get; }
        IList<ILadUnit> CallSourceList { get; }

        IQList<IValInputKey> GetArgInputKeys(string substr);

        void UpdateArgsFromST();

        #endregion

        /// <summary>
        /// startより大きい番号で空きのパルスIdを探して割り当てる
        /// </summary>
        /// <param name="start"></param>
        /// <returns></returns>
        int AllocPulseUsedId(int start);

        /// <summary>
        /// startより大きい番号で空きのMODIDIdを探して割り当てる
        /// </summary>
        /// <param name="start"></param>
        /// <returns></returns>
        int AllocModbusUsedId(int start);

        /// <summary>
        /// startより大きい番号で空きのATCHIdを探して割り当てる
        /// </summary>
        /// <param name="start"></param>
        /// <returns></returns>
        int AllocAtchUsedId(int start);

        /// <summary>
        /// Sfc and Pou are get-only on ILad, so these create and remove members are the only way
        /// this interface offers to change them.
        /// </summary>
        void CreateSfc();
        void RemoveSfc();

        void CreatePou(Enum_Pou epou, Enum_PouProgStyle progstyle);
        void CreatePou(Enum_Pou epue, Enum_PouProgStyle progstyle, IList<string> folders);
        /// <summary>
        /// Unlike CreatePou, which returns nothing, CreateAction returns the IPou it makes.
        /// </summary>
        IPou CreateAction(Enum_Pou epue, Enum_PouProgStyle progstyle);
        void RemovePou();

        /// <summary>
        /// ILadNet has a matching CreateMapUnit that takes an Enum_ILadUnitType.
        /// </summary>
        ILadNet CreateMapNet();

        void IvLang();

        /// <summary>
        /// Text producers for generated C; the overloads taking object accept any argument type, so
        /// the accepted kinds rest with the implementation.
        /// </summary>
        string ToCFunctionHeader();
        string ToCFunctionHeader(object arg);
        string ToCName(object arg);

        /// <summary>
        /// 旧ソースからKV_STUDIOへのインポートのときに正規化する
        /// </summary>
        void NormalizeFromOtherCorpoStyle();

        void CompileStbs();

        /// <summary>
        /// Two layout events; ILadNet exposes ActualHeight as get-only, while ILadRow exposes
        /// CommentHeight and TryGetCommentHeight.
        /// </summary>
        event RowCommentHeightChangedEventHandler RowCommentHeightChanged;
        event NetActualHeightChangedEventHandler NetActualHeightChanged;
    }

    public interface ILadArgAccess
    {
        Enum_ILadArgAccess E { get; }
    }

    /// <summary>
    /// The allowed argument data shapes; ILadArgVal holds one of these in ArgDat and lists the
    /// choices in ArgDatList.
    /// </summary>
    public interface ILadArgDataType
    {
        IValDataType Dat { get; }
        bool IsArray { get; }
        Enum_LadArgSpecialUse SpUse { get; }
    }

    /// <summary>
    /// Extends ILadLocalVal, so an argument can be passed wherever a local is expected and inherits
    /// Name, Dat and CName from it.
    /// </summary>
    public interface ILadArgVal : ILadLocalVal, IValInfo, IBinaryObject
    {
        /// <summary>
        /// 識別IDです。デフォルトではargsの番号になります。
        /// </summary>
        int ID { set; get; }

        ILadArgAccess Acc { set; get; }
        
        ILadArgDataType ArgDat { set; get; }

        /// <summary>
        /// Get-only lists of the same element types as the settable Acc and ArgDat, and of Dat; the
        /// lists can be read and filled but not replaced.
        /// </summary>
        IList<ILadArgAccess> AccList { get; }

        IList<IValDataType> DatList { get; }

        IList<ILadArgDataType> ArgDatList { get; }

        Enum_LadArgSpecialUse SpUse { set; get; }

        /// <summary>
        /// A settable flag beside a settable count; neither is tied to the other in this
        /// declaration.
        /// </summary>
        bool IsRealize { set; get; }

        int RealizeCount { set; get; }

        string ToCType();
        string ToCCallName();
        string ToCFuncNameRaw();
        string ToCFuncName();
        string ToCArrayElement(IValBaseType vzb, int vzi);

        /// <summary>
        /// Read and write text for special uses; ToCSpWrite also reports iscall through an out
        /// parameter. ToCCallerPara returns the ILadUnitCPara type that both of them accept.
        /// </summary>
        string ToCSpRead(IValDataType dat, ILadUnitCPara cpara, bool issimu);
        string ToCSpWrite(IValDataType dat, ILadUnitCPara cpara, bool issimu, out bool iscall);
        ILadUnitCPara ToCCallerPara();

        int GetDataSize();
    }

    /// <summary>
    /// The ladder-wide viewer indexes by net and cell with a get-only indexer and raises
    /// FlowChanged; ILadNetBoolFlowViewer indexes within one net, has a settable indexer and
    /// declares no event.
    /// </summary>
    public interface ILadBoolFlowViewer
    {
        LadNetCellBoolFlow this[ILadNet net, int x, int y] { get; }
        void NoticeChange(ILadNet net, int x, int y);
        void Clear();

        event LadNetCellBoolFlowChangedEventHandler FlowChanged;
    }

    /// <summary>
    /// Every command is IDisposable, so code that drops a command from its history should dispose
    /// it. Undo and Redo each return an ILadCmd rather than void.
    /// </summary>
    public interface ILadCmd :
        IDisposable
    {
        ILad Parent { get; }

        ILadCmd Undo();
        ILadCmd Redo();

        bool IsNetChanged { get; }

        /// <summary>
        /// The report is itself IDisposable, so whoever calls GetReport disposes the result.
        /// </summary>
        ILadCmdReport GetReport();
    }

    /// <summary>
    /// A command made of other commands; undo and redo go through its members in turn.
    /// </summary>
    public interface ILadCmdGroup : ILadCmd
    {
        int Count { get; }
        ILadCmd this[int id] { get; }
    }

    public interface ILadCmdReport
        : IDisposable
    {
        Enum_ILadCmdReport E { get; }

        /// <summary>
        /// Asks about one given net at a time instead of returning a collection of nets.
        /// </summary>
        bool IsNetModified(ILadNet net);
    }

    /// <summary>
    /// A column's Parent is the net, not a row; rows are list items of ILadNet, while columns are
    /// reached only through this separate type.
    /// </summary>
    public interface ILadColumn
    {
        ILadNet Parent { get; }

        int ID { set; get; }
    }

    public interface ILadDraggingObject
        : INotifyPropertyChanging,
          INotifyPropertyChanged,
          IDisposable
    {
        /// <summary>
        /// Both the unit and the net are settable, so a dragging object can be retargeted while it
        /// lives; ILadDrawingLineObject has the same DashTick and DashTickMax pair.
        /// </summary>
        ILadUnit Unit { set; get; }

        ILadNet Net { set; get; }

        int X { set; get; }
        int Y { set; get; }

        int DashTick { set; get; }
        int DashTickMax { set; get; }
    }

    /// <summary>
    /// Carries both ladder references, Lad and Net, and FBD references, Fbd and FbdNet, so one line
    /// object type serves both editors.
    /// </summary>
    public interface ILadDrawingLineObject
        : INotifyPropertyChanged
    {
        Enum_LadDrawingLineObject E { get; }

        ILad Lad { get; }

        ILadNet Net { get; }

        IFbd Fbd { get; }

        IFbdNet FbdNet { get; }

        int SX { get; }
        int SY { get; }

        int TX { set; get; }
        int TY { set; get; }

        int DashTick { set; get; }
        int DashTickMax { set; get; }
    }

    /// <summary>
    /// Reached through ILadUnit.CountEA and GetEA. Its Dir is settable while the ILadEAType it
    /// refers to exposes Dir and DefaultY read-only, so an instance's direction can differ from its
    /// type's default.
    /// </summary>
    public interface ILadEA
    {
        ILadUnit Parent { get; }

        int ID { get; }

        ILadEAType Type { set; get; }

        int Y { set; get; }

        Enum_LadEADirection Dir { set; get; }

        int LID { set; get; }
    }

    public interface ILadEAType
    {
        string Name { get; }

        int DefaultY { get; }

        Enum_LadEADirection Dir { get; }
    }

    public interface ILadError
    {
        Enum_ILadError E { get; }
    }

    /// <summary>
    /// Extension data attached to one unit; Parent is settable, and Clone takes the new parent
    /// unit. Each Save overload has a Load on the same medium: XElement, binary, file, project
    /// data, unit, CSV and tree.
    /// </summary>
    public interface ILadEx : INotifyPropertyChanged
    {
        ILadUnit Parent { set; get; }

        bool IsPlsTable { get; }
        bool IsPlsBlock { get; }

        bool IsPlsIdUsed { get; }

        bool IsFileUsed { get; }

        ILadEx Clone(ILadUnit parent);
        void Load(ILadEx that);

        void Save(XElement xe);
        void Load(XElement xe);

        void Save(BinaryWriter bw);
        void Load(BinaryReader br);

        /// <summary>
        /// SaveFile returns an int and LoadFile takes an int named lpheader, so a caller keeps the
        /// value from saving in order to load again.
        /// </summary>
        int SaveFile();
        void LoadFile(int lpheader);

        void Save(Comm.Datas.ICommProjectData data);
        void Load(Comm.Datas.ICommProjectData data);

        /// <summary>
        /// Xmlにするとき、メモリ上にデータがある場合データを保存する
        /// </summary>
        /// <param name="unit"></param>
        void Save(ILadUnit unit);

        /// <summary>
        /// Xmlから読み込むとき、直ぐにXMLに復元できない場合は読み込む
        /// </summary>
        /// <param name="unit"></param>
        void Load(ILadUnit unit);

        void Save(CsvWriter cw);
        void Load(CsvReader cr);

        /// <summary>
        /// CreateView makes an ILadExView whose Core points back at an ILadEx, and CanEdit judges a
        /// given view.
        /// </summary>
        ILadExView CreateView();

        bool CanEdit(ILadExView view);

        ILadExError GetError();

        void ForEachLadVal(Action<ILadVal> action);

        void NoticeDeviceChanged();

        ILadExTree GetTree();
        void Load(ILadExTree tree);
    }

    public interface ILadExInvokeCompleted
    {
        void IvCompleted();
    }

    public interface ILadExMoniCreate
    {
        string Description { get; }

        string DefaultName { get; }
        string Name { set; get; }

        ILookup<string, string> ValueLabels { get; }

        ILookup<string, string> ValueComments { get; }

        IEnumerable<IValStore> GetStores();
    }

    /// <summary>
    /// Each creator or -able interface in this group returns a sequence of its item interface:
    /// monitor creates, reads, sub creates and writes.
    /// </summary>
    public interface ILadExMoniCreator
    {
        IEnumerable<ILadExMoniCreate> GetCreates();
    }

    /// <summary>
    /// A read holds a target store, an offset into it and a byte array, and adds a Read method;
    /// ILadExWrite holds the same three values but declares no action.
    /// </summary>
    public interface ILadExRead
    {
        IValStore Store { get; }
        int StoreOffset { get; }
        byte[] Data { get; }

        void Read();
    }

    /// <summary>
    /// 確定時にレジスタ値の読込設定を作成できるデータです
    /// </summary>
    public interface ILadExReadable
    {
        IEnumerable<ILadExRead> GetReads();
    }

    public interface ILadExSubCreate
    {
        string DefaultName { get; }

        string Description { get; }
        string Name { set; get; }

        string DirectoryPath { get; }

        bool IsCreateSymbol { set; get; }
        /// <summary>
        /// Symbol creation is a settable flag with a settable prefix, read together with
        /// ValueSymbols; the property name is spelled SymbolProfix and must be used as written.
        /// </summary>
        string SymbolProfix { set; get; }

        ILookup<string, string> ValueSymbols { get; }

        ILookup<string, string> ValueComments { get; }

        ILookup<string, object> ValueInitializes { get; }

        ILookup<string, object> ValueReadonlys { get; }

        IDictionary<string, bool> ValueHexs { get; }
    }

    public interface ILadExSubCreator
    {
        IEnumerable<ILadExSubCreate> GetCreates();
    }

    /// <summary>
    /// A tree node is a list of further nodes, so ILadEx.GetTree can return nested data of any
    /// depth; IsConstLength is get-only per node.
    /// </summary>
    public interface ILadExTree : IQList<ILadExTree>
    {
        string Name { get; }
        object Data { set; get; }
        bool IsConstLength { get; }
    }

    public interface ILadExView
    {
        ILadEx Core { set; get; }
    }

    /// <summary>
    /// WPF RoutedEventHandler events, so this view type is bound to the System.Windows event model.
    /// </summary>
    public interface ILadExViewEx : ILadExView
    {
        event System.Windows.RoutedEventHandler Yes;
        event System.Windows.RoutedEventHandler No;
        event System.Windows.RoutedEventHandler Help;
        event System.Windows.RoutedEventHandler Write;
        event System.Windows.RoutedEventHandler Read;
        event System.Windows.RoutedEventHandler CreateSub;
    }

    public interface ILadExWritable
    {
        IEnumerable<ILadExWrite> GetWrites();
    }

    public interface ILadExWrite
    {
        IValStore Store { get; }
        int StoreOffset { get; }
        byte[] Data { get; }
    }

    public interface ILadLocalVal : IValInfo
    {
        ILad LadParent { set; get; }

        /// <summary>
        /// デバイス名称。
        /// コメントなどに用いられる。
        /// プログラム中で多用されている名称です。
        /// </summary>
        string Name { set; get; }

        IValDataType Dat { set; get; }

        string CName { set; get; }

        bool IsValueDetermined { get; }

        /// <summary>
        /// Takes a store and returns a store, and sits beside the get-only IsValueDetermined flag.
        /// </summary>
        IValStore GetDeterminedStore(IValStore store);
    }

    public interface ILadLocalValPreloadInfo
    {
        int LadderKeyId { set; get; }
        string Name { set; get; }
        string Comment { set; get; }
    }

    /// <summary>
    /// A net is the list of its rows; Width and Height are settable, and Resize also has a
    /// no-argument form and an overload taking both sizes.
    /// </summary>
    public interface ILadNet : INotifyPropertyChanging, INotifyPropertyChanged, IDisposable,
        IQList<ILadRow>, IBinaryAndXml, IXmlObject
    {
        ILad Parent { set; get; }
        IStlNet StlNet { set; get; }
        IFbdNet FbdNet { set; get; }

        Enum_ProgramType ProgType { set; get; }

        int ID { set; get; }
        string Comment { set; get; }
        string ModifyComment { set; get; }

        int Width { set; get; }
        int Height { set; get; }

        bool IsExpand { set; get; }
        bool IsUsed { set; get; }

        double ActualWidth { set; get; }
        /// <summary>
        /// ActualWidth can be set but ActualHeight is get-only, matching ILad's
        /// NetActualHeightChanged event.
        /// </summary>
        double ActualHeight { get; }

        IList<string> CommentLines { get; }

        IList<double> CommentLineHeights { get; }

        bool IsModified { set; get; }
        bool IsAccepted { set; get; }
        bool IsStructureAccepted { set; get; }
#pragma warning disable 0252
        Converts.Logics.ILogicError LogicError { set; get; }
#pragma warning restore 0252

        int BPIDStart { set; get; }
        int BPIDCount { set; get; }

        /// <summary>
        /// Both measured values are get-only; ILadRow holds the per-row comment heights, with
        /// TryGetCommentHeight returning double?, so it can yield null where CommentHeight must
        /// yield a number.
        /// </summary>
        int RowCommentMeasuredCount { get; }
        double RowCommentMeasuredHeight { get; }

        IList<int> GMIdList { set; get; }
        int GMIdSpan { set; get; }

        void Clear();
        void Resize();

        void Resize(int _width, int _height);

        // _x0 _x1 _y0 _y1 を加えない (Rangeが反転していることもあるので算出できず)
        ILadUnit GetU(int x, int y);

        ILadUnit GetV(int x, int y);

        IEnumerable<ILadUnit> GetR(int x0, int x1, int y0, int y1);
        IEnumerable<ILadUnit> GetAll();

        IEnumerable<ILadUnit> GetGMs();

        // _x0 _x1 _y0 _y1 を加える
        void Set(ILadUnit unit);
        void Set(IEnumerable<ILadUnit> units);
        void SetH(int y, int x0, int x1);
        void SetV(int x, int y0, int y1);

        void Remove(ILadUnit unit);
        void Remove(IEnumerable<ILadUnit> units);

        /// <summary>
        /// Shifts a set of units by a column delta and a row delta in one call.
        /// </summary>
        void Move(IEnumerable<ILadUnit> units, int dx, int dy);

        /// <summary>
        /// Row insertion and removal by index, with a count overload; ILad's CmdInsertR and
        /// CmdRemoveR are the command forms.
        /// </summary>
        void AddR(int id);
        void RemoveR(int id);

        void AddR(int id, int count);
        void RemoveR(int id, int count);

        /// <summary>
        /// Cloning takes the new parent ladder, just as ILadUnit.Clone takes the new parent net.
        /// </summary>
        ILadNet Clone(ILad _parent);

        // ロード元、ロード先のユニットをすべて削除させてコピーする
        void Load(ILadNet _that, int _x0, int _x1, int _y0, int _y1);

        /// <summary>
        /// Same as the overload above, plus a target position for where the copied range lands.
        /// </summary>
        void Load(ILadNet _that, int _x0, int _x1, int _y0, int _y1, int _tx, int _ty);

        ILadUnit CreateVirtual();

        void DisposeVirtual(ILadUnit net);

        bool IsEmpty();

        void Rebuild();

        int TableCount { get; }

        /// <summary>
        /// Tables can be fetched by index, bounded by TableCount, or by label, each returning
        /// IValNetKey.
        /// </summary>
        IValNetKey GetTable(int id);

        IValNetKey GetTable(string label);

        string GetCommentFirstLine();

        ILadUnit CreateMapUnit(Enum_ILadUnitType e);

        /// <summary>
        /// An extra binary save beside the one from IBinaryAndXml, taking an additional int,
        /// seemid.
        /// </summary>
        void Save(BinaryWriter bw, int seemid);
    }

    public interface ILadNetBoolFlowViewer
    {
        LadNetCellBoolFlow this[int x, int y] { set; get; }
        void NoticeChange(int x, int y);
        void Clear();
    }

    /// <summary>
    /// A row is the list of its units and also has an int indexer by column that is settable; GetV
    /// and SetV address a second slot per column.
    /// </summary>
    public interface ILadRow :
        INotifyPropertyChanging,
        INotifyPropertyChanged,
        IDisposable,
        IQList<ILadUnit>
    {
        ILadNet Parent { set; get; }

        int ID { set; get; }
        int Width { set; get; }

        double CommentHeight { get; }

        IList<double> CommentPartHeights { get; }

        ILadUnit this[int x] { set; get; }

        ILadUnit GetV(int x);
        void SetV(int x, ILadUnit unit);

        /// <summary>
        /// All three checks take a column span, x0 to x1, within this row.
        /// </summary>
        bool IsRangeEmpty(int x0, int x1);
        bool IsUnitEmpty(int x0, int x1);
        bool IsVLineEmpty(int x0, int x1);

        void InvalidateMeasure();

        double? TryGetCommentHeight();
    }

    public interface ILadScanItem
    {
        Enum_ILadScanItem E { get; }

        ILad Lad { get; }
        ILadNet Net { get; }
        ILadRow Row { get; }
        int X { get; }
        int Y { get; }
        ILadUnit Unit { get; }
        ILadUnit VLine { get; }
        ILadUnit VLineUp { get; }

        int WI { get; }
        int HI { get; }
        int XI { get; }
        int YI { get; }

        /// <summary>
        /// The isout argument lines up with ILadScanner.IsOut, so a scanner can ask each item for
        /// the size that matches its own setting.
        /// </summary>
        System.Windows.Size GetSize(bool isout);

        ILadScanItem Clone();

        /// <summary>
        /// Text, compact text, value and error are all fetched by an int id; GetZipText also
        /// accepts an ILadVal directly, with a level argument in both forms.
        /// </summary>
        string GetText(int id);

        string GetZipText(int id, int lv);

        string GetZipText(ILadVal val, int lv);

        ILadVal GetLadVal(int id);

        IValError GetError(int id);
    }

    /// <summary>
    /// Implements the virtual stack provider and sizer interfaces, so a virtual stack can pull
    /// items and sizes from it; Lad is settable so one scanner can be pointed at another ladder.
    /// </summary>
    public interface ILadScanner :
        IMVirStackItemProvider,
        IMVirStackActualSizer
    {
        ILad Lad { set; get; }

        bool IsOut { set; get; }
    }

    /// <summary>
    /// The selection is enumerable as units; changes raise SelectChanging before and SelectChanged
    /// after. Enter and Shift each have forms taking a net, a net with a cell, or, for Enter, a
    /// value.
    /// </summary>
    public interface ILadSelect :
        INotifyPropertyChanging, INotifyPropertyChanged, IDisposable,
        IEnumerable<ILadUnit>
    {
        Enum_ILadSelect E { get; }

        ILad Parent { get; }
        ILadNet Net { get; }
        ILadUnit Selected { get; }
        IStlUnit SelectedStl { get; }
        IFbdUnit SelectedFbd { get; }
        ILadUnit Dragging { get; }

        bool IsTable { get; }

        bool IsCross { get; }

        int X { get; }
        int Y { get; }

        int N0 { get; }
        int N1 { get; }
        int X0 { get; }
        int X1 { get; }
        int Y0 { get; }
        int Y1 { get; }

        bool IsFullX { get; }

        bool IsFullY { get; }

        void Release();
        void Enter(ILadNet net);
        void Enter(ILadNet net, int x, int y);
        void Enter(ILadVal val);
        void Enter(IFbdVal val);

        void TableEnter(ILadNet net, int x, int y);

        void Shift(ILadNet net);
        void Shift(ILadNet net, int x, int y);

        void TableShift(ILadNet net, int x, int y);

        // TableStateではリンクしない。
        void Move(Enum_ILadDirect dir);

        // TableStateではUnitをHLinkやVLinkに変質させる。
        // Referenceでは参照先のNetIdが変化する。
        void Shift(Enum_ILadDirect dir);

        // 変質前のものを貼り付けた場合でも、変質したユニットを最善の流れに沿うように変質する。
        void Repair();

        bool IsMulti();

        /// <summary>
        /// Three membership checks: by net, by net and cell, and a table-specific check by net and
        /// cell.
        /// </summary>
        bool IsSelected(ILadNet net);
        bool IsSelected(ILadNet net, int x, int y);
        bool IsTableSelected(ILadNet net, int x, int y);

        event System.EventHandler SelectChanging;
        event System.EventHandler SelectChanged;
    }

    /// <summary>
    /// A unit is the list of its values; Type, Error and Ex are settable, while HasEx is get-only.
    /// </summary>
    public interface ILadUnit : INotifyPropertyChanging, INotifyPropertyChanged, IDisposable,
        IQList<ILadVal>, IBinaryAndXml, IXmlObject
    {
        ILadNet Parent { set; get; }

        IStlUnit StlUnit { set; get; }
        IFbdUnit FbdUnit { set; get; }

        ILadUnitType Type { set; get; }
        ILadError Error { set; get; }

        int X { set; get; }
        int Y { set; get; }
        int Width { set; get; }
        int Height { set; get; }

        /// <summary>
        /// tick0からtick1まで遅い速度で移動する
        /// </summary>
        int Tick0 { set; get; }

        /// <summary>
        /// tick0からtick1まで遅い速度で移動する
        /// </summary>
        int Tick1 { set; get; }

        bool HasEx { get; }
        ILadEx Ex { set; get; }

        ILadExError ExError { set; get; }

        int OutputColumn { get; }

        bool IsHLine { get; }

        bool IsVLine { get; }

        bool IsOutput { get; }
        bool IsInput { get; }
        bool IsGMId { get; }
        bool IsPlsId { get; }
        bool IsModbusId { get; }
        bool IsMCId { get; }
        bool IsLabel { get; }
        bool IsLadBlock { get; }
        bool IsPlsTable { get; }
        bool IsAtch { get; }

        /// <summary>
        /// Several settable id numbers, each with its own get-only Is flag; GMIdSpan is get-only
        /// here but settable on ILad and ILadNet.
        /// </summary>
        int GMId { set; get; }
        int GMIdSpan { get; }
        int PlsId { set; get; }

        int ModbusId { set; get; }

        int AtchId { set; get; }

        int MCId { set; get; }

        bool IsOn { get; }
        bool IsRisingEdge { set; get; }
        bool IsUsed { get; }

        IEnumerable<ILadVal> CommentableChildren { get; }

        double CommentHeight { get; }

        string GetCenterString();

        /// <summary>
        ///  アセンブラ命令のページ書用
        /// </summary>
        int LID0 { set; get; }
        /// <summary>
        ///  アセンブラ命令のページ書用
        /// </summary>
        int LID1 { set; get; }

        int BPID { set; get; }

        Simulate.Breakpoints.ISimulateBreakpoint Breakpoint { set; get; }

        int CountEA { get; }

        ILadEA GetEA(int id);

        Enum_LadPositionPreferred PositionPreferred { set; get; }

        /// <summary>
        /// Generation comes in Simu and Final forms at each step: global context, local context,
        /// then C code through ICCodeBuilder.
        /// </summary>
        void InitGtxSimu(Compile.ICGlobalContext gtx);
        void InitGtxFinal(Compile.ICGlobalContext gtx);

        void InitLtxSimu(Compile.ICLocalContext ltx);
        void InitLtxFinal(Compile.ICLocalContext ltx);
        void ToCSimu(Compile.ICCodeBuilder cb);
        void ToCFinal(Compile.ICCodeBuilder cb);

        /// <summary>
        /// The short overload takes instance names as params; the long one also takes a name,
        /// localised full name and description, and read and write permissions.
        /// </summary>
        ILadValType CreateValType(Enum_IValDataType edata, params string[] instances);
        ILadValType CreateValType(Enum_ILadValType e, Enum_IValDataType edata, string[] instances,
            string name, Langs.LangText fullname, Langs.LangText description, bool canread, bool canwrite);

        ILadVal CreateVal(ILadValType valtype);

        /// <summary>
        /// Clone takes the new parent net, while Load copies from another unit into this one.
        /// </summary>
        ILadUnit Clone(ILadNet _parent);

        void Load(ILadUnit that);

        void AnothorRepair();

        /// <summary>
        /// Its naming echoes ILad.NormalizeFromOtherCorpoStyle.
        /// </summary>
        void OtherCorpoStylelize();

        void Rebuild();
    }
}
