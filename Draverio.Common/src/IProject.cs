/*
 * Declares the project model the program works on: file names and load/save state, value, string,
 * error and interrupt subsystems, and the collections of ladders, function blocks, ST programs,
 * planes, pulse blocks and libraries. It also covers compile, simulate and monitor entry points,
 * find and replace, import and export, and file loading and saving. Ladders, function blocks, ST
 * programs, pulse blocks and libraries share one shape: a count, lookup by integer id, add and
 * remove members, a sequence, and a NotifyCollectionChangedEventHandler event. Extending
 * INotifyPropertyChanging, INotifyPropertyChanged and IDisposable means an implementer raises
 * change notifications for bound UI and releases resources on Dispose. Long operations go through
 * IProjectProgress with StartProgress, EndProgress and the ProgStart/ProgEnd events.
 */
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Libraries.Ladders;
using Draverio.Common.Libraries.Values;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Libraries.Editable;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Simulate.Breakpoints;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;
using Draverio.Common.Compile;
using Draverio.Common.Translators;
using Draverio.Common.Programs.Planes;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Dialogs.Imports;
using Draverio.Common.Dialogs;
using Draverio.Common.Files.SR3;
using Draverio.Common.Programs.Values;
using Draverio.Common.Mains.Finds;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Errors;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.SFCs.Analyses2;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Strings;
using Draverio.Common.Programs.Itrps;
using Draverio.Common.Programs.FuncBlocks.Trees;
using Draverio.Common.Programs;
using Draverio.Common.Programs.PlsBlocks;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.Authorizes;
using Draverio.Common.Params;

namespace Draverio.Common
{
    /// <summary>
    /// Because the interface extends ISerializable, an implementer writes GetObjectData. The
    /// matching deserialization constructor cannot be declared in an interface, so each
    /// implementing class must add it itself.
    /// </summary>
    public interface IProject : ISerializable, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable
    {
        #region Main
        string Name { get;set; }

        /// <summary>
        /// Filename, BackupFilename and SSIIFilename are separate settable paths, and none is
        /// derived from another in this contract.
        /// </summary>
        string Filename { get; set; }

        string BackupFilename { get; set; }

        string SSIIFilename { get; set; }

        /// <summary>
        /// 获取对 Modbus 系统的访问权
        /// </summary>
        IModbusSystem Modbus { get; }

        /// <summary>
        /// 获取对 SDO Modbus 系统的访问权
        /// </summary>
        ISDOModbusSystem SDOModbus { get; }

        IProjectParams Para { get; }

        /// <summary>
        /// 项目状态
        /// </summary>
        Enum_ProjectStatus ProjectStatus { get; set; }

        /// <summary>
        /// 加载状态
        /// </summary>
        Enum_ProjectLoadAttribute LoadAttribute { get; set; }

        /// <summary>
        /// 保存状态
        /// </summary>
        Enum_ProjectSaveAttribute SaveAttribute { get; set; }

        /// <summary>
        /// The current IProjectProgress. StartProgress and EndProgress further down take one in and
        /// end it.
        /// </summary>
        IProjectProgress Progress { get; }

        /// <summary>
        /// The same ProjectHeader type that Save(ProjectHeader) and Load(ProjectHeader) take.
        /// </summary>
        ProjectHeader FormattedFileHeader { get; set; }

        /// <summary>
        /// Plc表现
        /// </summary>
        IPlcPerformance PlcPerformance { get; }

        IProjectMC MC { get; }

        bool IsToDumpNew { get; set; }

        Dictionary<string, string> LicenseAttributes { get; }

        IStateGraph SGraph { get; set; }

        /// <summary>
        /// IsModified can be set directly, besides the NoticeModify members that report a change by
        /// object kind.
        /// </summary>
        bool IsModified { get; set; }

        bool NoticeModified2Hmi { get; set; }

        /// <summary>
        /// These six flags are read-only here. Callers can test saving, loading, compiling,
        /// downloading, uploading or security preloading, but cannot change them through this
        /// interface.
        /// </summary>
        bool IsSaveing { get; }

        bool IsLoading { get; }

        bool IsCompiling { get; }

        bool IsDownloading { get; }

        bool IsUploading { get; }

        bool IsSecurityPreloading { get; }
        #endregion Main

        #region Inner
        IValSystem VS { get; }

        /// <summary>
        /// VES, VIS, VMS and VPS are typed as the element, init, monitor and path value systems,
        /// with VBS after them typed as the board system.
        /// </summary>
        IValElemSystem VES { get; }

        IValInitSystem VIS { get; }

        IValMoniSystem VMS { get; }

        IValPathSystem VPS { get; }

        //Board
        IValBoardSystem VBS { get; }
        #endregion Inner

        #region Inner2
        IStringSystem SS { get; }

        IErrorWatchSystem EWS { get; }

        /// <summary>
        ///中断单元表
        /// </summary>
        IItrpCellSystem ICS { get; }

        IInteraction IA { get; }
        /// <summary>
        /// The four project-tree folders that list the programs' device variables. The tree view
        /// sets them; a task that refreshes them skips one that is not set.
        /// </summary>
        UI.TreeViews.MTreeCore TreeDeviceVariable { get; set; }
        UI.TreeViews.MTreeCore TreeDeviceVariable2 { get; set; }
        UI.TreeViews.MTreeCore TreeDeviceVariable3 { get; set; }
        UI.TreeViews.MTreeCore TreeDeviceVariable4 { get; set; }

        /// <summary>
        /// debugger control
        /// </summary>
        ICommDebugger CDBG { get; }
        #endregion Inner2

        #region Authorization
        /// <summary>
        /// Each protection value has a matching flag: MD5Password goes with IsPasswordEnable and
        /// PCKeyCode with IsPCKeyCodeEnable. MainProgramFolderPassword goes with both
        /// IsMainProgramFolderPasswordEnabled and IsMainProgramFolderPasswordAccepted.
        /// </summary>
        MD5String MD5Password { get; set; }

        bool IsPasswordEnable { get; set; }

        string PCKeyCode { get; set; }

        bool IsPCKeyCodeEnable { get; set; }

        MD5String MainProgramFolderPassword { get; set; }

        bool IsMainProgramFolderPasswordEnabled { get; set; }

        bool IsMainProgramFolderPasswordAccepted { get; set; }

        /// <summary>
        /// Version, MinorVersion and VersionBarrierReason are read-only, unlike the settable
        /// IapVersion below.
        /// </summary>
        Version Version { get; }

        Version MinorVersion { get; }

        string VersionBarrierReason { get; }
        #endregion Authorization

        #region Inner3
        Version IapVersion { get; set; }

        /// <summary>
        /// Returns a bool and gives the reason through whynot. As an out parameter it is assigned
        /// on every return, so a caller can show it when the result is false.
        /// </summary>
        bool CanOpenInCalnoRioII(out string whynot);
        #endregion Inner3

        #region Device
        IDevice Device { get; set; }

        /// <summary>
        /// Counselors come out as a read-only sequence and are changed through the Add and Remove
        /// overloads below.
        /// </summary>
        IEnumerable<IDeviceChangeCounselor> DeviceChangeCounselors { get; }

        void Add(IDeviceChangeCounselor counselor);

        void Remove(IDeviceChangeCounselor counselor);
        #endregion Device

        #region Lad
        int LadCount { get; }

        /// <summary>
        /// Ladders can be found by integer id or by name. AddLad makes a new ladder, makes one from
        /// a path, or adds an existing instance.
        /// </summary>
        ILad GetLad(int id);

        ILad GetLad(string name);

        ILad AddLad();

        ILad AddLad(string path);

        void AddLad(ILad lad);

        void RemoveLad(ILad lad);

        /// <summary>
        /// 梯形图的集合
        /// </summary>
        IEnumerable<ILad> Lads { get; }

        ILad Main { get; }

        Enum_LadStatus Status { get; set; }

        /// <summary>
        /// 显示方法
        /// </summary>
        Enum_ShowMode ShowMode { get; set; }

        Enum_ShowValueMode ShowValueMode { get; set; }

        int LadOutputX { get; set; }

        /// <summary>
        /// A settable byte array. UpdateProgramHashCode in the hash-code region is the member named
        /// for refreshing it.
        /// </summary>
        byte[] ProgramHashCode { get; set; }
        #endregion Lad

        #region LadEvent
        /// <summary>
        /// Uses the same delegate as ObservableCollection's CollectionChanged, so handlers read
        /// Action, NewItems and OldItems from NotifyCollectionChangedEventArgs. FbkChanged,
        /// StChanged, PbkChanged and LibChanged share this type.
        /// </summary>
        event NotifyCollectionChangedEventHandler LadChanged;
        #endregion LadEvent

        #region LadMethod
        void InvalidateLadMeasure();

        void NoticeModifyLad(ILad lad);
        #endregion LadMethod

        #region SfcMethod
        void NoticeModifySfc(ISfc sfc);
        #endregion SfcMethod

        #region Method
        void NoticeModify();
        /// <summary>
        /// This overload takes a message and an invalidatecompile flag, so the caller decides
        /// whether the change also reaches compile state. InvalidateCompile exists as a separate
        /// member.
        /// </summary>
        void NoticeModify(string message, bool invalidatecompile);
        #endregion Method

        #region Other
        void SetAllLaddersModifyTrue();
        void SetAllLaddersModifyFalse();
        #endregion Other

        #region SFCMethod
        bool IsExistSfc();

        bool HasIST { get; }

        void CheckIST();
        #endregion SFCMethod

        #region ValMethod
        /// <summary>
        /// ReplaceLabel takes either an old and new label string or an IReplaceTask. DetermineLabel
        /// likewise takes either a label string or an IDetermineLabelTask.
        /// </summary>
        void ReplaceLabel(IValInfo vi, string oldlabel, string newlabel);

        void DetermineLabel(string label);
        #endregion ValMethod

        #region UnitMethod
        /// <summary>
        /// 每个Val执行操作
        /// </summary>
        void ForEachLadVal(Action<ILadVal> action, Action<ILadNet> netfinish);

        /// <summary>
        /// Like ForEachLadVal, takes two callbacks: action for each item and netfinish with the
        /// ILadNet, so work can be done per item and again per network.
        /// </summary>
        void ForEachLadUnit(Action<ILadUnit> action, Action<ILadNet> netfinish);
        #endregion UnitMethod

        #region Simulate
        /// <summary>
        /// Breakpoints
        /// </summary>
        IList<ISimulateBreakpoint> Breakpoints { get; }

        IList<ILadUnitType> GetFullUnitTypes();

        void UpdateUnitsFromSR3();

        /// <summary>
        /// UpdateCalling has an ILad form and an ISt form, and each takes the program's previous
        /// name as oldname.
        /// </summary>
        void UpdateCalling(ILad lad, string oldname);

        void UpdateCalling(ISt st, string oldname);
        #endregion Simulate

        #region Find
        /// <summary>
        /// 批量替换
        /// </summary>
        /// <param name="task">任务</param>
        void Batch_Replace(IBatchReplaceTask task);
        #endregion Find

        #region Fbk
        int FbkCount { get; }
        IFuncBlock GetFbk(int id);
        IFuncBlock AddFbk();
        IFuncBlock AddFbk(string path);
        void AddFbk(IFuncBlock fbk);
        void RemoveFbk(IFuncBlock fbk);
        IEnumerable<IFuncBlock> Fbks { get; }

        /// <summary>
        /// Lib and Extralib are both IFuncBlock, and NoLib is a separate read-only flag.
        /// </summary>
        IFuncBlock Lib { get; }
        bool NoLib { get; }

        /// <summary>
        /// Funcs is a plain sequence, while FuncList and FuncAnnoList are ILists, which allow
        /// indexing and Count.
        /// </summary>
        IEnumerable<IFunc> Funcs { get; }
        IList<IFunc> FuncList { get; }
        IList<IFuncAnnounceBlock> FuncAnnoList { get; }

        IList<ISysFuncRelinkFailed> RelinkFaileds { get; }
        #endregion Fbk

        #region FbkEvent
        event NotifyCollectionChangedEventHandler FbkChanged;
        #endregion FbkEvent

        #region FbkProperty
        /// <summary>
        /// FbkCFile, FbkSFile, FbkOFile, FbkCSimu and FbkErrorLog are settable path strings.
        /// </summary>
        string FbkCFile { get; set; }

        string FbkSFile { get; set; }

        string FbkOFile { get; set; }

        string FbkCSimu { get; set; }

        string FbkErrorLog { get; set; }
        #endregion

        #region FbkMethod
        /// <summary>
        /// ToFbkCSimu and ToFbkCFinal each take the target file name.
        /// </summary>
        void ToFbkCSimu(string filename);

        void ToFbkCFinal(string filename);

        /// <summary>
        /// NoticeModifyFbk takes one function block or a sequence of them. NoticeModifyFbkTiny is a
        /// separate single-block form.
        /// </summary>
        void NoticeModifyFbk(IFuncBlock fbk);
        void NoticeModifyFbk(IEnumerable<IFuncBlock> fbks);
        void NoticeModifyFbkTiny(IFuncBlock fbk);
        /// <summary>
        /// Builds an ICodeTree from text under the chosen Enum_CodeTreeCultureInfo.
        /// </summary>
        ICodeTree CreateCodeTree(Enum_CodeTreeCultureInfo eculture, string text);
        #endregion FbkMethod

        #region Fbk2
        IFuncBlock Extralib { get; }

        void CreateMacroListIfNotExists();
        #endregion Fbk2

        #region St
        /// <summary>
        /// ST programs follow the same count, id lookup, add, remove and sequence shape as ladders,
        /// but there is no lookup by name.
        /// </summary>
        int StCount { get; }
        ISt GetSt(int id);
        ISt AddSt();
        ISt AddSt(string path);
        void AddSt(ISt st);
        void RemoveSt(ISt st);
        IEnumerable<ISt> Sts { get; }
        #endregion St

        #region StEvent
        event NotifyCollectionChangedEventHandler StChanged;
        #endregion StEvent

        #region ModbusMethod
        void NoticeModifyModbus();
        void NoticeModifySDOModbus();
        #endregion ModbusMethod

        #region Plane
        /// <summary>
        /// Planes have a count, lookup by id and a sequence, plus AddPlane and SortPlanesById
        /// below. There is no remove member and no change event.
        /// </summary>
        int PlaneCount { get; }
        IPlaneSystem GetPlane(int id);
        IEnumerable<IPlaneSystem> Planes { get; }
        #endregion Plane

        IEnumerable<Draverio.Common.Programs.PlsBlocks.IPlsVirtualAxis> Pvas { get; }

        #region PlaneMethod
        void InitializePlane();
        void InitializePlsVirtualAxis();
        void NoticeModifyPlane();

        void AddPlane(IPlaneSystem ps);

        void SortPlanesById();
        #endregion PlaneMethod

        #region Params
        void NoticeModifyParams();
        #endregion Params

        #region Pbk
        int PbkCount { get; }
        IPlsBlockImage GetPbk(int id);
        IEnumerable<IPlsBlockImage> Pbks { get; }
        #endregion Pbk

        #region PbkMethod
        /// <summary>
        /// AddPbk takes a file name or an IPlsBlockImage, and RemovePbk takes the instance.
        /// </summary>
        void AddPbk(string _filename);
        void AddPbk(IPlsBlockImage _pbk);
        void RemovePbk(IPlsBlockImage _pbk);
        #endregion PbkMethod

        #region PbkEvent
        event NotifyCollectionChangedEventHandler PbkChanged;
        #endregion PbkEvent

        #region Pbk2
        /// <summary>
        /// A settable List of ILadUnit, so a caller can swap the whole list as well as change its
        /// contents.
        /// </summary>
        List<ILadUnit> PendingBLOCKCalls { get; set; }
        #endregion Pbk2

        #region Library
        int LibCount { get; }
        ILibrary GetLib(int id);
        /// <summary>
        /// Looks up by name and returns an ILibLad, not an ILibrary.
        /// </summary>
        ILibLad GetLibLad(string name);
        IEnumerable<ILibrary> Libs { get; }
        IList<ILibValRange> LibMems { get; }
        #endregion Library

        #region LibraryMethod
        /// <summary>
        /// The parameter is named lad but typed ILibrary, and RemoveLib matches this.
        /// </summary>
        void AddLib(ILibrary lad);

        void RemoveLib(ILibrary lad);
        #endregion LibraryMethod

        #region Library2
        ILibrary PresavedLibrary { get; }
        #endregion Library2

        #region LibraryEvent
        event NotifyCollectionChangedEventHandler LibChanged;
        #endregion LibraryEvent

        #region LibraryMethod2
        /// <summary>
        /// ImportLibrary takes a file name, while ImportLibrarySync and ExportLibrary take none.
        /// </summary>
        void ImportLibrary(string filename);

        void ImportLibrarySync();

        void ExportLibrary();
        #endregion LibraryMethod2

        #region Compile
        /// <summary>
        /// IsGccWorking is read-only, while GccWorkingLevel is a settable int.
        /// </summary>
        bool IsGccWorking { get; }
        int GccWorkingLevel { get; set; }

        bool IsCompileSuccessed { get; set; }

        bool IsCompileCommand4Hmi { get; set; }

        bool IsDownloadCommand4Hmi { get; set; }

        bool IsCompiledFile2Hmi { get; set; }

        /// <summary>
        /// BinFile and UserBinFile are settable path strings.
        /// </summary>
        string BinFile { get; set; }

        string UserBinFile { get; set; }

        /// <summary>
        /// Settable ILibrary. CompileForLibrary takes an ILibrary as its argument.
        /// </summary>
        ILibrary CreatingLibrary { get; set; }
        #endregion Compile

        #region CompileMethod
        void ToCCounterReset(string filename);
        void ToSItrProgramShell(string filename, bool issimu);
        void ToISTAuxFunctions(string filename);
        #endregion CompileMethod

        #region ProjectProgress
        /// <summary>
        /// ProgStart and ProgEnd use ProjectProgressEventHandler. ProgEndToDo and ProgEndNext are
        /// settable, an enum value and an Action named for the end of progress.
        /// </summary>
        event ProjectProgressEventHandler ProgStart;
        event ProjectProgressEventHandler ProgEnd;
        Enum_ProjectProgressEndToDo ProgEndToDo { get; set; }
        Action ProgEndNext { get; set; }
        #endregion ProjectProgress

        #region ProgramHashCode
        string GetDeviceLibraryName();
        /// <summary>
        /// The Alloc members take no arguments and return nothing, so their effect stays in the
        /// implementation's state.
        /// </summary>
        void AllocGlobalMemId();

        void AllocPulseUsedId();

        void AllocModbusUsedId();

        void AllocAtchUsedId();

        void AllocHscsUsedId();

        void UpdateProgramHashCode();
        #endregion ProgramHashCode

        #region ProjectMethod
        /// <summary>
        /// The compile members return nothing, except CompileForHmi, which returns a bool.
        /// </summary>
        void Compile();

        void CompileWithoutAutoSave();
        void CompileForDebugger();
        void CompileForLibrary(ILibrary library);
        bool CompileForHmi();
        void CompileCodeSysLibrary(ICsEditableLibrary library);
        #endregion ProjectMethod

        #region Method2
        /// <summary>
        /// CompileEx takes an Enum_ProjectCompileAttribute. SimulateFinalize and MonitorFinalize
        /// each have a parameterless form and a form taking isfailed.
        /// </summary>
        void CompileEx(Enum_ProjectCompileAttribute attribute);
        void SimulatePrepare();
        void MonitorPrepare();
        void SimulateFinalize();
        void SimulateFinalize(bool isfailed);
        void MonitorFinalize();
        void MonitorFinalize(bool isfailed);
        #endregion Method2

        #region CompileMethod2
        void InvalidateCompile();
        #endregion CompileMethod2

        #region FindMethod
        void Find(IFindTask task);

        void Replace(IReplaceTask task);

        void ReplaceLabel(IValInfo vi, IReplaceTask task);

        void DetermineLabel(IDetermineLabelTask task);

        void Compare();
        #endregion FindMethod

        #region LabelMethod
        void ApplyAllLabel();
        void CreateUndefinedLabelList();
        void CreateSubRoutines(IList<ILadExSubCreate> creates);
        #endregion LabelMethod

        #region Progress
        /// <summary>
        /// StartProgress takes the IProjectProgress to run, and EndProgress takes no argument.
        /// </summary>
        void StartProgress(IProjectProgress progress);
        void EndProgress();
        #endregion Progress

        #region ImportExport
        /// <summary>
        /// ExportPrepare overloads are chosen by the element type of the sequence: ladders,
        /// function blocks, element, init or monitor lists, or path items. Each form also takes a
        /// file name.
        /// </summary>
        void ExportPrepare(IEnumerable<ILad> lads, string filename);

        void ExportPrepare(IEnumerable<IFuncBlock> fbks, string filename);

        void ExportPrepare(IEnumerable<IValElemList> fbks, string filename);

        void ExportPrepare(IEnumerable<IValInitList> fbks, string filename);

        void ExportPrepare(IEnumerable<IValMoniList> fbks, string filename);

        void ExportPrepare(IEnumerable<IValPathItem> vpis, string filename);

        /// <summary>
        /// In expanded form this overload ties with the targetname one, and C# prefers the overload
        /// with more declared parameters. So ImportPrepare(type, "a.x") binds to the targetname
        /// form with no filenames, and this one is reached only by passing a string[] directly.
        /// </summary>
        void ImportPrepare(Enum_ImportType type, params string[] filename);

        void ImportPrepare(Enum_ImportType type, string targetname, params string[] filenames);

        /// <summary>
        /// These forms take the ILad, IFuncBlock or value list to import into, followed by the file
        /// names.
        /// </summary>
        void ImportPrepare(ILad lad, params string[] filenames);

        void ImportPrepare(IFuncBlock fbk, params string[] filenames);

        void ImportPrepare(IValElemList elemlist, params string[] filenames);

        void ImportPrepare(IValInitList initlist, params string[] filenames);

        void ImportPrepare(IValMoniList monilist, params string[] filenames);

        void ImportPrepare(IValPathList pathlist, params string[] filenames);

        /// <summary>
        /// ExportStart, ExportEnd, ImportStart and ImportEnd take no parameters. The Prepare
        /// members carry the targets and files.
        /// </summary>
        void ExportStart();

        void ExportEnd();

        void ImportStart();

        void ImportEnd();

        void Export(ILad lad);

        void Import(ILad lad);
        #endregion ImportExport

        #region FileLoader
        /// <summary>
        /// SR3Saver, SR3Loader and CodeSys are settable, so the saver, the loader and the CodeSys
        /// project can be replaced from outside.
        /// </summary>
        ISR3Saver SR3Saver { get; set; }

        ISR3Loader SR3Loader { get; set; }

        ICodeSysProject CodeSys { get; set; }
        #endregion FileLoader

        #region FileLoaderSaveMethod
        bool IsSaveAsSR3Format();

        bool IsDownloadSaveAsSR3Format();

        /// <summary>
        /// SaveSync and Save each have a parameterless form and a form taking
        /// Enum_ProjectSaveAttribute. Save also has a ProjectHeader form.
        /// </summary>
        void SaveSync();

        void SaveSync(Enum_ProjectSaveAttribute attribute);

        void LoadSync();

        void Save();

        void Save(Enum_ProjectSaveAttribute attribute);

        /// <summary>
        /// Takes a file name, a PC code string and the RemoteAuthorize entries.
        /// </summary>
        void SaveAuthorize(string filename, string pccode, IEnumerable<RemoteAuthorize> authorizes);

        /// <summary>
        /// Load takes a file name or a ProjectHeader. SecurityPreload takes a file name and matches
        /// IsSecurityPreloading by name.
        /// </summary>
        void Load(string filename);

        void SecurityPreload(string filename);

        void Save(ProjectHeader header);

        void Load(ProjectHeader header);
        #endregion FileLoaderSaveMethod

        #region FileTranslators
        void LoadOtherCorpo(IOtherCorpoTranslator translator);

        void LoadCodeSysLibrary(IOtherCorpoTranslator translator);

        void LoadPlsTable(ICommProjectData data);

        void LoadPlsBlock(ICommProjectData data);
        #endregion FileTranslators

        #region FileLoaderLoaderMethod
        /// <summary>
        /// Returns an int.
        /// </summary>
        int GetGMSize();
        void RelinkModbusFromDisassembly();
        void RelinkSDOModbusFromDisassembly();
        #endregion FileLoaderLoaderMethod

        #region FileLoaderLoaderMethod2
        /// <summary>
        /// ExwUnits and ExrUnits are read-only lists, and each has a Gather member that takes no
        /// arguments.
        /// </summary>
        IList<ILadUnit> ExwUnits { get; }

        void GatherExwUnits();

        IList<ILadUnit> ExrUnits { get; }

        void GatherExrUnits();
        #endregion

        /// <summary>
        /// The LLM_ members are settable, so implementations of these interfaces can be attached at
        /// run time. JSON_Locator_List is a read-only list of the same locator type as
        /// JSON_Locator_Interf.
        /// </summary>
        LLM.Stls.ILLM_StlFixer LLM_StlFixer { get; set; }

        LLM.Values.ILLM_ValRemapper LLM_ValRemapper { get; set; }

        LLM.Stls.ILLM_StlLocateJSON JSON_Locator_Interf { get; set; }

        LLM.Stls.ILLM_StlChecker LLM_StlChecker { get; set; }

        LLM.Ladders.ILLM_LadGoodCut LLM_GoodCut { get; set; }

        IList<LLM.Stls.ILLM_StlLocateJSON> JSON_Locator_List { get; }

        /// <summary>
        /// The i-th function block in order of its first C line; null outside the range.
        /// </summary>
        IFuncBlock GetFbkOrderByCLineStart(int i);
    }
}
