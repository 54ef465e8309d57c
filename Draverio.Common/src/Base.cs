/*
 * Declares the shared contract types the program builds on: event-handler delegates, enums naming
 * views, clipboard contents, activation kinds and project states, bit-flag option sets for
 * compiling, loading and saving, progress interfaces with counters, the library interface and
 * IMainCore. The flag enums travel as one int whose set bits combine options, while the plain
 * enums hold one value each. IMainCore exposes the subsystems and open projects through get-only
 * properties, raises ProgressStart and ProgressEnd, and many of its operations take the next step
 * as a delegate instead of returning it.
 */
using Draverio.Common.Comm;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Windows.Input;

namespace Draverio.Common
{
    /// <summary>
    /// 应用程序交互事件处理器。
    /// </summary>
    /// <param name="sender">事件触发者。</param>
    /// <param name="e">事件参数。</param>
    public delegate void AppInteractionEventHandler(object sender, AppInteractionEventArgs e);
    /// <summary>
    /// Both CNC tool delegates have the (sender, args) shape of the standard event pattern but
    /// differ in their argument type, so a read handler can't be attached to a write event.
    /// </summary>
    public delegate void CNCToolReadEventHandler(object sender, CNCToolReadEventArgs e);
    public delegate void CNCToolWriteEventHandler(object sender, CNCToolWriteEventArgs e);
    /// <summary>
    /// Members take their numbers from their position, None = 0 up to GCode = 11, so inserting one
    /// anywhere but the end renumbers every later member, and any stored or compared number then
    /// names a different kind.
    /// </summary>
    public enum Enum_ActivateType
    {
        None,
        LadView,
        FuncBlock,
        Modbus,
        SDOModbus,
        POU,
        GXW3LadView,
        LibraryManager,
        CAD,
        UDV,
        UDVExecuter,
        GCode
    }
    /// <summary>
    /// Edit is 0, so a field of this type that was never set reads as Edit.
    /// </summary>
    public enum Enum_AppInterStatus
    {
        Edit,
        Readonly,
        Simulate,
        Monitor
    }
    /// <summary>
    /// None = 0 is the default, so an unset field reads as no clipboard data; the rest number on
    /// from LadUnit = 1 to DirectoriesOfStBlock = 13.
    /// </summary>
    public enum Enum_ClipboardDataType
    {
        None,
        LadUnit,
        LadNet,
        SfcUnit,
        FbdUnit,
        FbdNet,
        StlUnit,
        StlNet,
        DirectoriesOfProgram,
        DirectoriesOfFuncBlock,
        DirectoriesOfModbus,
        GXW3_ProgramData,
        DirectoriesOfSDOModbus,
        DirectoriesOfStBlock
    }
    public enum Enum_ElementInitializeMode
    {
        Communication,
        Program
    }
    public enum Enum_IFuncBlockEvent
    {
        EditingStart,
        EditingEnd,
        GotKeyboardFocus,
        LostKeyboardFocus,
        /// <summary>
        /// TextChanged is 4, and CodeChanged is the same constant, so IndexOrNameChanged becomes 5.
        /// A switch can't hold case labels for both TextChanged and CodeChanged, and which of the
        /// two names ToString gives for 4 isn't specified.
        /// </summary>
        TextChanged,
        // The name 008 (EPLSRParams) uses when it rewrites a function's code
        CodeChanged = TextChanged,
        // AlmeRo piece 2: MainWindow.IvFbk's case for a renamed or moved block
        IndexOrNameChanged,
    }
    /// <summary>
    /// NetworkChanged is 0 and IndexOrNameChanged is 1, not the 5 of the like-named member in
    /// Enum_IFuncBlockEvent, so a value can't be cast from one enum to the other and keep its
    /// meaning.
    /// </summary>
    public enum Enum_ILadEvent
    {
        NetworkChanged,
        // AlmeRo piece 2: MainWindow.IvLad resets the ladder's tree node
        IndexOrNameChanged
    }
    /// <summary>
    /// St is last at 19, so the members before it keep their positional numbers, Empty 0 through
    /// Extension 18; a member placed before St would renumber it.
    /// </summary>
    public enum Enum_MainViewState
    {
        Empty,
        Ladder,
        Funcblock,
        STBlock,
        STBInLadder,
        Modbus,
        SDOModbus,
        Help,
        Chart,
        PrinterPreview,
        CodeSys_LibraryManager,
        CAD,
        CAD_Route,
        CAD_Route_Select,
        CAD_Route_Handle,
		GCode,
		UDV,
		UDV_Executing,
		Extension,
		/// <summary>
		/// A structured text program (ISt) is the selected tab.
		/// </summary>
		St
    }
    /// <summary>
    /// Backed by byte, so the four actions take 0 to 3 and each value fits in one byte.
    /// </summary>
    public enum Enum_DraverioWaitorActionObject : byte
    {
        ChangeTitle,
        ChangeMessage,
        ChangeProgressValue,
        Close
    }
    /// <summary>
    /// Options combine into one int with | and are read back with &amp;: SaveBefore | SaveAfter is
    /// 2 + 4 = 6, and 6 &amp; SaveAfter is 4, not 0. None is 0, so testing for it with &amp; always
    /// gives 0. Without a Flags attribute, ToString of a combination such as 6 gives "6" rather
    /// than member names.
    /// </summary>
    public enum Enum_ProjectCompileAttribute
    {
		None,
		/// <summary>
		/// The binary literals spell the bit position: UsedDirectlyAsse's 0b_0_0001_0000 is 16 = 1
		/// &lt;&lt; 4.
		/// </summary>
		BackWork						= 0b_0_0000_0001,
        SaveBefore                      = 0b_0_0000_0010,
        SaveAfter                       = 0b_0_0000_0100,
		UsedAuxiliaries					= 0b_0_0000_1000,
		UsedDirectlyAsse				= 0b_0_0001_0000,
		GenerateAuxiliaries             = 0b_0_0010_0000,
        NoticeBusyBackwork              = 0b_0_0100_0000,
        SaveToBackup                    = 0b_0_1000_0000,
        /// <summary>
        /// DontSaveOriginFile is 256 = 1 &lt;&lt; 8, the last binary literal; the shift-form
        /// members continue at 1 &lt;&lt; 9, so the two styles don't overlap.
        /// </summary>
        DontSaveOriginFile              = 0b_1_0000_0000,
        /// <summary>
        /// The flags CompileEx reads to choose its tasks. A new flag takes the next power of two,
        /// so it does not overlap an existing one.
        /// </summary>
        Simulate                        = 1 << 9,
        EditBackWork                    = 1 << 10,
        PreCompile                      = 1 << 11,
        Build                           = 1 << 12,
        RealDownload                    = 1 << 13,
        SaveRetainHmiNeedBak            = 1 << 14,
        SaveEnergyHmiNeedBak            = 1 << 15,
        PLAINONLINE                     = 1 << 16,
        ONLINETEST                      = 1 << 17,
        // AlmeRo piece 2: the auto-compile timer's flags (MainWindow.WindowEvents), read by no compile step yet
        ForceCompileIfError             = 1 << 18,
        /// <summary>
        /// IfErrorThenDeleteHex is 1 &lt;&lt; 19 = 524288; an int leaves shifts up to 1 &lt;&lt; 30
        /// before the sign bit.
        /// </summary>
        IfErrorThenDeleteHex            = 1 << 19
    }
    public enum Enum_ProjectLoadAttribute
    {
        None    = 0b_0_0000_0000,
        Upload  = 0b_0_0000_0001,
        /// <summary>
        /// The formatted file's strings are read in the system encoding, not GB18030.
        /// </summary>
        LoadFileWithoutEx = 0b_0_0000_0010
    }
    /// <summary>
    /// A single step, not a bit set: members number 0 to 12 by position, so combining them with |
    /// gives wrong steps, e.g. Download | Simulate is 2 | 1 = 3, which reads as DownloadStart.
    /// </summary>
    public enum Enum_ProjectProgressEndToDo
    {
        None,
        Simulate,
        Download,
        DownloadStart,
        DownloadSuperior,
        DownloadCommand,
        GenerateUsbFile,
        Monitor,
        Export,
        ExtensionDetect,
		Close,
		CloseApp,
		// 010 MainCommander's AI fix commands: the compile is followed by the AI error check
		AIFixError
    }
    /// <summary>
    /// Save options are bits like the compile options, but the shared names sit on different bits:
    /// SaveToBackup is 4 here and 128 in Enum_ProjectCompileAttribute, DontSaveOriginFile 8 here
    /// and 256 there, so a numeric cast between the two types changes which options are set; each
    /// flag has to be mapped by name.
    /// </summary>
    public enum Enum_ProjectSaveAttribute
    {
        None                    = 0b_0_0000_0000,
        Download                = 0b_0_0000_0001,
        CommandFromMitarixDraw      = 0b_0_0000_0010,
        SaveToBackup            = 0b_0_0000_0100,
        DontSaveOriginFile      = 0b_0_0000_1000,
        SaveToCalnoRioIIFile     = 0b_0_0001_0000,
        CompileBackup           = 1 << 5,
        RetainHmiNeedBak        = 1 << 6,
        EnergyHmiNeedBak        = 1 << 7,
        /// <summary>
        /// A save that creates no progress of its own.
        /// </summary>
        LengthOnly              = 1 << 8,
        /// <summary>
        /// With SaveToCalnoRioIIFile: only the compact copy is written, then the save ends.
        /// </summary>
        FinishGracefully        = 1 << 9,
        /// <summary>
        /// With SaveToBackup: the save goes straight to the backup path.
        /// </summary>
        SaveToMain              = 1 << 10,
        /// <summary>
        /// The save neither pushes nor pops a progress.
        /// </summary>
        NOPROGRESS              = 1 << 11,
        /// <summary>
        /// A save the user asked for, as against one a command makes on its way.
        /// </summary>
        Physics                 = 1 << 12,
        // AlmeRo piece 2: cleared by the auto-save timer (MainWindow.WindowEvents)
        NoBackup                = 1 << 13
    }
    public enum Enum_ProjectStatus
    {
        None,
        Simulating,
        MonitorPlc
    }
    /// <summary>
    /// Library is get-only while every POU counter has a setter, so the counts are written from
    /// outside the progress object; PousFinished 3 against PousCount 12, for example, is a quarter
    /// done.
    /// </summary>
    public interface ICompileCodeSysLibraryProgress : IProjectProgress
    {
        Programs.CodeSys.Libraries.Editable.ICsEditableLibrary Library { get; }
        int PousCount { get; set; }
        int PousChecked { get; set; }
        int PousSimuFileCreated { get; set; }
        int PousFinalFileCreated { get; set; }
        int PousFinished { get; set; }
    }
    /// <summary>
    /// Ladder nets and function blocks are counted apart, each as a total and a finished count,
    /// beside three writable status flags.
    /// </summary>
    public interface ICompileProgress : IProjectProgress
    {
        int LadNetCount { get; set; }
        int LadNetFinished { get; set; }
        int FuncBlockCount { get; set; }
        int FuncBlockFinished { get; set; }

        bool IsBackWork { get; set; }
        bool IsGatherError { get; set; }
        bool IsSuccess { get; set; }
    }
    /// <summary>
    /// A library raises PropertyChanging and PropertyChanged for its members and is released
    /// through IDisposable; its stored form goes through Save and Load with a Files.LibraryHeader.
    /// </summary>
    public interface ILibrary : IDisposable, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        IProject Parent { get; set; }
        string Name { get; set; }
        string Namespace { get; set; }
        string Comment { get; set; }
        string Filename { get; set; }
        Programs.Devices.IDevice Device { get; set; }
        IList<string> Relies { get; }
        MemoryStream MachineData { get; }
        MemoryStream FuncBlockData { get; }

        /// <summary>
        /// GetRangeBlock returns an int of the kind GetRange takes as its block, so the two chain
        /// as GetRange(bas, GetRangeBlock(bas, idx)).
        /// </summary>
        Libraries.Values.ILibValRange GetRange(Programs.Values.IValBaseType bas, int block);
        int GetRangeBlock(Programs.Values.IValBaseType bas, int idx);
        IEnumerable<Libraries.Values.ILibValRange> Ranges { get; }

        int LadCount { get; }
        Libraries.Ladders.ILibLad GetLad(int id);
        IEnumerable<Libraries.Ladders.ILibLad> Lads { get; }
        Libraries.Ladders.ILibLad Main { get; }
        string LadderEntryNameProfix { get; set; }

        int FbkCount { get; }
        Libraries.FuncBlocks.ILibFuncBlock GetFbk(int id);
        IEnumerable<Libraries.FuncBlocks.ILibFuncBlock> Fbks { get; }
        string CallmEntryName { get; set; }
        string Callm8EntryName { get; set; }

        ILibrary CloneFace();
        void LoadFace(ILibrary that);
        void Save(Files.LibraryHeader hd);
        void Load(Files.LibraryHeader hd);
    }
    /// <summary>
    /// Pro, HelpPro and CmpPro are separate get-only project slots, and Backwork, IsHelpOnly and
    /// IsComparePrepare report the core's mode as read-only flags.
    /// </summary>
    public interface IMainCore : IDisposable
    {
        bool Backwork { get; }   // バックワーク中かどうか。
        Comm.ICommSystem Com { get; }   // 通信システム。
        Comm.ICommRunner ComRunner { get; }    // 通信ランナー。
        Comm.ICommViewer ComViewer { get; }
        Comm.ICommTestor ComTestor { get; }
        Compile.ICompileSystem Cpl { get; }    // コンパイルシステム。
        Programs.Syncs.IProgramSyncSystem Pss { get; } // プログラム同期システム。
        Simulate.ISimulateSystem Sim { get; }   // シミュレートシステム。
        Comm.Downloads.IDownloadRunner DownRunner { get; }
        Comm.Uploads.IUploadRunner UpRunner { get; }
        Comm.Downloads.IDownloadSuperiorSystem DownSuper { get; } // ダウンロードスーペリアシステム。
        Comm.Downloads.IIPSynchronizer IPSynchronizer { get; }
        Comm.IExpansionDetector ExpaDector { get; }
        Compares.IProjectComparer ProComparer { get; }  // プロジェクト比較システム。
        AIO.IMitarixDrawPipe SDP { get; }
        Comm.IUsbSwitcher UsbSwitcher { get; }  // USBスイッチャー。
        Printers.IPrinterPage PrinterPage { get; }
        Printers.HelpDocs.IHDParams HDParams { get; }
        Programs.CodeSys.Libraries.Compiled.ICsLibraryResources CsLibs { get; }
        UDVs.Plugins.IUDVPluginsManager Plugins { get; }
        Draverio.Extensions.Interfaces.IExtensionManager Exts { get; }
        Wizard.IWizardSystem WS { get; }
        GlobalSetting GS { get; }
        IProject Pro { get; }
        IProject HelpPro { get; }
        IProject CmpPro { get; }
        Programs.GXWorks3.IGXW3Projectilize GXW3Pro { get; }
        Programs.Smart7.IS7Projectilize S7Pro { get; }
        Files.Serializes.BinderFromMitarixProIDE MitarixProBinder { get; }
        MotionControls.Parser.ESI.IESIResourcesManager ESI { get; }
        CAD.ICAD CAD { get; }
        CAD.Routes.ICADManuActionManager CADMAM { get; }
        CAD.Routes.ICADManuKnifeManager CADMKM { get; }
        /// <summary>
        /// Unlike the get-only subsystems above, EditingImage and EditingLadExAsCAD have setters,
        /// so callers change the object being edited through them.
        /// </summary>
        Programs.PlsBlocks.IPlsBlockImage EditingImage { get; set; }
        Programs.Ladders.ILadEx EditingLadExAsCAD { get; set; }
        UDVs.IUDVProject UDV { get; }
        bool IsHelpOnly { get; }
        bool IsComparePrepare { get; }
        bool IsBackupLoaded { get; set; }
        bool IsBackupSaved { get; set; }
        Files.DatedFile BackupFile { get; set; }
        /// <summary>
        /// Both events share ProjectProgressEventHandler, so one method can handle either and tells
        /// them apart only by which event it was attached to.
        /// </summary>
        event ProjectProgressEventHandler ProgressStart;
        event ProjectProgressEventHandler ProgressEnd;
        int CreateTick();
        string GetDeviceNameFromCode(int devcode);
        Programs.Devices.IDevice GetDeviceFromCode(int devcode);
        IList<UI.IMCommand> GetCommands();
        UI.IMCommand GetCommand(UI.Enum_MUICommand e);
        /// <summary>
        /// Commands run either as ICommand objects or by Enum_MUICommand value, each form with its
        /// own CanExecute and Execute pair.
        /// </summary>
        ICommand GetPrototype(ICommand cmd);
        bool CanExecute(ICommand cmd);
        void Execute(ICommand cmd);
        bool CanExecute(UI.Enum_MUICommand e);
        void Execute(UI.Enum_MUICommand e);
        IList<Files.DatedFile> Recents { get; }
        IList<Files.DatedFile> Backups { get; }
        void CreateProject();   // プロジェクトを作る。
        void OpenProject(string filename);  // ファイルからプロジェクトを開く。
        void OpenUpload(string filename);   // ファイルをアップロードとしてプロジェクトを開く。
        void OpenUpload(string filename, IList<Files.FileAttached> attacheds);   // ファイルをアップロードとしてプロジェクトを開く。
        void CloseProject();    // プロジェクトを閉じる。
        void CloseProject(Action next);
        void CloseProjectSync();    // プロジェクトを閉じる。
        void CloseProjectForce();   // プロジェクトを閉じる。強制的。
        void CreateCAD();
        void OpenCAD(string filename);
        void SaveCAD(string filename);
        void EditAsCAD(Programs.Ladders.ILadEx ladex);
        bool SaveCADAs(CAD.ICAD cad, Programs.Ladders.ILadEx ladex);
        void CloseCAD();
        void CloseCAD(Action next);
        CAD.ICAD CreateExternalCAD();
        CAD.ICAD OpenExternalCAD(string filename);
        void SetRecent();   // 開いているファイルを最近ファイルに設定する。
        /// <summary>
        /// QuestSave has an Action and an Action&lt;bool&gt; overload; a lambda chooses one by its
        /// parameter count, () =&gt; ... for the first and ok =&gt; ... for the second, and only
        /// the second passes a bool to the continuation.
        /// </summary>
        void QuestSave(Action next);
        void QuestSave(Action<bool> next);
        void SaveBackup();
        void ModbusCreate();
        void SDOModbusCreate();
		void ModbusRename(Programs.Modbuses.IModbus modbus);
		void SDOModbusRename(Programs.Modbuses.ISDOModbus modbus);
        void ModbusSettingPassword(Programs.Modbuses.IModbus modbus);
        void SDOModbusSettingPassword(Programs.Modbuses.ISDOModbus modbus);
		void ModifyUnit(Programs.Ladders.ILadUnit unit);
		void ModifyValue(Programs.Ladders.ILadUnit unit);
        void ModifyString(Programs.Values.IValStore store);
		void ModifyEx(Programs.Ladders.ILadUnit unit);
		void ModifyFolder(Mains.ProjTrees.IProjTreeFolder folder);
		void ModifyLadderAttributes(Programs.Ladders.ILad lad);
		void ModifyFuncBlockAttributes(Programs.FuncBlocks.IFuncBlock fbk);
		void ModifyFuncDoxygen(Programs.FuncBlocks.IFunc func);
		bool ModifyFuncHeaderYesNo(Programs.FuncBlocks.IFunc func, string oldhead, string newhead);
        void QuestMove(Programs.Values.IValInfoMove move);
        IEnumerable<Mains.ProjTrees.IProjTreeFolder> GetPasswordFolders();
        void LoadPasswordFolders();
        void AssertFolder(IEnumerable<Mains.ProjTrees.IProjTreeFolder> folders, Action next);
        void AssertModbus(Programs.Modbuses.IModbus modbus, Action<bool> next);
        void AssertModbus(Programs.Modbuses.ISDOModbus modbus, Action<bool> next);
        void SaveDownloadSuperiorDefault();
        void LoadDownloadSuperiorDefault();
        void BreakpointClear();
        void BreakpointAdd(Programs.Ladders.ILadUnit unit);
        void BreakpointRemove(Programs.Ladders.ILadUnit unit);
        void ShowLadNetLabelCreateDialog(Programs.Ladders.IValNetKey item);
        void ShowSymbolCreateDialog(Programs.Ladders.ILadVal val);
        void ShowLadNetLabelEditDialog(Programs.Ladders.IValNetKey item);
        void ShowSymbolEditDialog(Programs.Ladders.ILadVal val);
        string ShowCreateParamsFuncDialog(Programs.Ladders.ILadUnitType type);
        void CodeSysAddPou();
        void CodeSysSelectBlock(Action<Programs.CodeSys.IPou> todo0, Action<Programs.CodeSys.ICsOperatorType> todo1);
        void CodeSysSelectType(Action<Programs.CodeSys.IPou> todo0, Action<Programs.CodeSys.Values.ICsDataType> todo1);
        Programs.CodeSys.STs.IStObject CodeSysStAnalyze(Programs.CodeSys.IPou pou, string name);
        void CodeSysVariableAcquire(Programs.CodeSys.IPou pou, string name, string datatype);
        Programs.CodeSys.CFCs.IPouCfcViewObject CodeSysCfcViewObjectCreate(Programs.CodeSys.CFCs.IPouCfcObject obj);
        /// <summary>
        /// The password comes back as the return value and the cancel state through the out
        /// parameter, which every implementation must assign before returning.
        /// </summary>
        string CodeSysPasswordAcquire(out bool iscanceled);
        void CodeSysMonitorExpressionOperation(Programs.CodeSys.STs.IStExpr expr, Programs.CodeSys.Monitors.ICsMonitorObject moniobj);
        void GXW3UnitSelect(string name, IList<string> texts);
        void GXW3PasteMore(IEnumerable<Programs.Ladders.ILadUnit> units);
        void GXW3Comment(string name, IList<string> texts);
        void GXW3LineComment(Programs.Ladders.ILadNet net, bool aigen);
        Translators.GX.IGXUnconvertedData GXUnconvertedData(IProject pro);
        void NoticeBusyBackworkBegin();
        void UDVStopAllExecutingPlugins();
        void NoticeBusyBackworkEnd();
        void DetectAllRouteConnect();
        void ProjectOtherCorpoStylelizePreview();
        void ProjectOtherCorpoStylelize();
        void ProjectOtherCorpoFinalize();
        void IvFasterCreateExecuteBinary();
        void IvDownloadDataPrepare();
        /// <summary>
        /// The brush is passed by ref, so an implementation may replace the caller's variable
        /// itself, not just change the brush object.
        /// </summary>
        void SettingBrush(ref System.Windows.Media.Brush brush);
        void UDVProjectCreate(string importfile, bool independent);
        void UDVProjectCreateWithPlcProjectKept(string importfile, bool independent);
        void UDVToolExecute(UDVs.Editors.IUDVToolItem toolitem);
        UDVs.Editors.Enum_UDVMovingPlacedMisleading? UDVMisleadingDetermine(UDVs.Editors.Enum_UDVMovingPlacedMisleading flags);
        void UDVProjectSetting(UDVs.IUDVProject proj);
        void UDVScreenSetting(UDVs.IUDVScreen screen);
        void UDVObjectSetting(UDVs.Objects.IUDVObject obj);
        void UDVMultiCopy(IEnumerable<UDVs.Objects.IUDVObject> objs);
        UDVs.Objects.IUDVImageResourcesTree UDVImageSelect();
        UDVs.Objects.IUDVTextResourceItem UDVTextSelect();
        void UDVTextAddAsResources(UDVs.Objects.IUDVTextItem textitem);
        void UDVCreateHistory();
        void UDVChangeHistory(UDVs.Histories.IUDVHistory history);
        void UDVChangeAlert(UDVs.Alerts.IUDVAlertBase alert);
        MotionControls.GCode.IGCodeTextEditor GCodeEdit(MotionControls.GCode.IGFile file);
        void CloseEditor(MotionControls.GCode.IGCodeTextEditor editor);
        MotionControls.GCode.IGExecutionMediaPlayer SimulateRoute(UDVs.Objects.IUDVRouteSimulator udv, MotionControls.GCode.IGFile gfile, MotionControls.GCode.IGCodeTextEditor editor);
        MotionControls.GCode.IGExecutionMediaPlayer SimulateRobot(UDVs.Objects.IUDVRobotSimulator udv, MotionControls.GCode.IGFile gfile, MotionControls.GCode.IGCodeTextEditor editor, Draverio.UDVs.Interfaces.Robots.IRobot robot);
		MotionControls.GCode.IGExecutionMediaPlayer JogRobot(Draverio.UDVs.Interfaces.Robots.IRobot robot);
		MotionControls.GCode.IGExecutionMediaPlayer RouteTheme(UDVs.Objects.IUDVRouteSimulator udv, UDVs.Objects.Enum_RouteTheme theme);
		void ClosePlayer(MotionControls.GCode.IGExecutionMediaPlayer player);
        /// <summary>
        /// Each of these dialogs returns a string and reports its outcome through out bool result,
        /// so the string alone does not carry whether the dialog succeeded.
        /// </summary>
        string ShowSaveProjectDialog(out bool result);
        string ShowSaveProjectDialog(out bool result, UI.Enum_MUICommand command);
        string ShowOpenCADDialog(out bool result);
        string ShowSaveCADDialog(out bool result);
        string ShowSaveDialog(string projecttypekey, out bool result);
		MotionControls.GCode.IGModel2DKnife CreateGKnife(MotionControls.GCode.IGModel2DBuilder modelbuilder, bool changetransform);
        MotionControls.GCode.IGModel2DMaterial CreateGMaterial(MotionControls.GCode.IGModel2DBuilder modelbuilder, bool changetransform, System.Windows.Rect maxbound, bool lockmaxbound);
        void ShowEtherCATAddDeviceDialog();
        void Export(MotionControls.GCode.IGExecutionMedia media);
        void InvalidateToggleCommands();
        void ShowWaitCADImageDrawer2Dialog(IntPtr _progress);
        void CloseWaitCADImageDrawer2Dialog();
        string GetTokenFilename(string token);
        bool CheckoutLicense(IProject project, string filename);
        bool CreateTokenFile(string filename);
        bool ReadTokenFile(string filename);
        void ChangeHMIModule(string modulename);
        void RaiseFromBackwork();
        void XDDetermine(object xd_object);
        void QuestDockClose(Action<bool> next, Type type, string messge);
        void UserSetPdevice(string devicename);
        void RefreshNetParams();
        LLM.Gens.ILLM_ChatsCore GetAIChats();
        LLM.Agents.ILLM_Agent GetAIAgent();
        /// <summary>
        /// The QA overloads build on each other: the second adds earlier question-answer pairs and
        /// QAAsync adds a tag; aiTodo is typed object, so the signature fixes no accepted kind.
        /// </summary>
        void QA(LLM.Gens.ILLM_ChatsCore chats, string question, object aiTodo, bool deepThinking);
        void QA(LLM.Gens.ILLM_ChatsCore chats, string question, object aiTodo, bool deepThinking, IList<LLM.Gens.ILLM_ChatsQA> qa_histories);
        void QAAsync(LLM.Gens.ILLM_ChatsCore chats, string question, object aiTodo, bool deepThinking, IList<LLM.Gens.ILLM_ChatsQA> qa_histories, object tag);
        void RunAgent(LLM.Gens.ILLM_ChatsCore chats, LLM.Agents.ILLM_Agent agent, string user_input, object aiTodo);
    }
}
