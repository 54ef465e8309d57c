/*
 * Stands in for the application's main core when running without a user interface. It implements
 * IMainCore with almost every member returning null, false or an empty result, or doing nothing.
 * Only the comm, compile, program-sync and simulate systems, a global setting and one current
 * project are real. Task_CheckJson calls _Startup to start the sync and compile workers, may send
 * console output to a file, and then, for each input file, makes a fresh project, imports the file
 * and compiles it. After each step it blocks on ev, which Pro_ProgEnd signals when the project
 * reports a matching end. Cpl_Event watches the compile worker and writes failure, relink results
 * and the function-block log onto the current project. _Finalize then aborts the workers, unhooks
 * the handlers, disposes the project and restores the console.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Compile;
using Draverio.Common.Simulate;
using Draverio.Simulate;
using Draverio.Common.Programs.Syncs;
using Draverio.Core.Programs.Syncs;
using Draverio.Comm;
using Draverio.Core.Compile;
using Draverio.Core;
using System.Threading;
using System.IO;
using Draverio.Common.LLM;
using Draverio.Common.LLM.Stls;
using Draverio.Common.LLM.Values;
using Draverio.LLM.Stls;
using Draverio.LLM.Values;
using Draverio.Common.LLM.Gens;
using Draverio.Common.LLM.Agents;
using Draverio.LLM.Gens;
using Draverio.Common.Files.Serializes;

namespace LLMCompiler
{
    public partial class VirtualMainCore : IMainCore, IDisposable
    {
        /// <summary>
        /// Created with the core and exposed through the IMainCore properties below. Of these, only
        /// pss and cpl are started and aborted here, by _Startup and _Finalize. com and sim are
        /// handed out as they were built.
        /// </summary>
        private CommSystem com = new CommSystem();
        private CompileSystem cpl = new CompileSystem();
        private ProgramSyncSystem pss = new ProgramSyncSystem();
        private SimulateSystem sim = new SimulateSystem();
        private GlobalSetting gs = new GlobalSetting();
        /// <summary>
        /// The project the core works on. _Startup creates it, _ImportAndCompile replaces it for
        /// every input file, and _Finalize sets it to null. After _Finalize, Pro, HelpPro and
        /// CurrentProject all give null.
        /// </summary>
        private Project pro;
        /// <summary>
        /// Counter behind CreateTick. It starts at 0 and is never reset during the life of the
        /// core.
        /// </summary>
        private int tick;
        /// <summary>
        /// Log-file writer opened by RedirectStandardOutputTo. It stays null while console output
        /// is not redirected, and _Finalize tests it to decide whether the console must be put
        /// back.
        /// </summary>
        private TextWriter STDOUT_writer;
        /// <summary>
        /// The console's own writer, taken when the core is made (before any redirection), which
        /// _Finalize puts back.
        /// </summary>
        private TextWriter console_writer = Console.Out;
        /// <summary>
        /// Signaled by Pro_ProgEnd and consumed by the WaitOne calls in Task_CheckJson and Simulation. Being an
        /// AutoResetEvent, one Set releases exactly one waiter. A Set that comes before the wait
        /// stays pending until the next WaitOne. Several Sets before a wait count as one.
        /// </summary>
        private  AutoResetEvent ev = new AutoResetEvent(false);

        /// <summary>
        /// The core always reports that it runs as background work. The UI, download, editor and
        /// plug-in services further down are not provided and give null.
        /// </summary>
        bool IMainCore.Backwork => true;
        ICommSystem IMainCore.Com => com;

        /// <summary>
        /// The runner, viewer and testor are null, so any path that reaches them through this core
        /// gets no object back.
        /// </summary>
        ICommRunner IMainCore.ComRunner => null;

        ICommViewer IMainCore.ComViewer => null;

        ICommTestor IMainCore.ComTestor => null;

        ICompileSystem IMainCore.Cpl => cpl;

        IProgramSyncSystem IMainCore.Pss => pss;

        ISimulateSystem IMainCore.Sim => sim;

        public GlobalSetting GS => gs;

        Draverio.Common.Comm.Downloads.IDownloadRunner IMainCore.DownRunner => null;

        Draverio.Common.Comm.Uploads.IUploadRunner IMainCore.UpRunner => null;

        IDownloadSuperiorSystem IMainCore.DownSuper => null;

        Draverio.Common.Comm.Downloads.IIPSynchronizer IMainCore.IPSynchronizer => null;

        IExpansionDetector IMainCore.ExpaDector => null;

        Draverio.Common.Compares.IProjectComparer IMainCore.ProComparer => null;

        Draverio.Common.AIO.IMitarixDrawPipe IMainCore.SDP => null;

        IUsbSwitcher IMainCore.UsbSwitcher => null;

        Draverio.Common.Printers.IPrinterPage IMainCore.PrinterPage => null;

        Draverio.Common.Printers.HelpDocs.IHDParams IMainCore.HDParams => null;

        Draverio.Common.Programs.CodeSys.Libraries.Compiled.ICsLibraryResources IMainCore.CsLibs => null;

        Draverio.Common.UDVs.Plugins.IUDVPluginsManager IMainCore.Plugins => null;

        Draverio.Extensions.Interfaces.IExtensionManager IMainCore.Exts => null;

        Draverio.Common.Wizard.IWizardSystem IMainCore.WS => null;

        /// <summary>
        /// The setter only swaps the reference and does not move the ProgStart and ProgEnd
        /// handlers. Those handlers are wired by _Startup and _ImportAndCompile, and
        /// _ImportAndCompile unhooks them from whatever pro holds when it runs.
        /// </summary>
        public Project CurrentProject { get => pro; set => pro = value; }
        /// <summary>
        /// Pro and HelpPro both return the same working project, while CmpPro is always null, so no
        /// compare project is ever seen.
        /// </summary>
        IProject IMainCore.Pro => pro;
        IProject IMainCore.HelpPro => pro;
        IProject IMainCore.CmpPro => null;
        Draverio.Common.Programs.GXWorks3.IGXW3Projectilize IMainCore.GXW3Pro => null;
        Draverio.Common.Programs.Smart7.IS7Projectilize IMainCore.S7Pro => null;
        BinderFromMitarixProIDE IMainCore.MitarixProBinder => null;
        Draverio.Common.MotionControls.Parser.ESI.IESIResourcesManager IMainCore.ESI => null;
        Draverio.Common.CAD.ICAD IMainCore.CAD => null;
        Draverio.Common.CAD.Routes.ICADManuActionManager IMainCore.CADMAM => null;
        Draverio.Common.CAD.Routes.ICADManuKnifeManager IMainCore.CADMKM => null;
        /// <summary>
        /// The getter gives null and the setter drops its value, so an assigned editing image or
        /// CAD ladder is never kept.
        /// </summary>
        Draverio.Common.Programs.PlsBlocks.IPlsBlockImage IMainCore.EditingImage { get => null; set { } }
        Draverio.Common.Programs.Ladders.ILadEx IMainCore.EditingLadExAsCAD { get => null; set { } }
        Draverio.Common.UDVs.IUDVProject IMainCore.UDV => null;

        bool IMainCore.IsHelpOnly => false;

        bool IMainCore.IsComparePrepare => false;

        /// <summary>
        /// Backup flags and the backup file read as false or null whatever was assigned before.
        /// </summary>
        bool IMainCore.IsBackupLoaded { get => false; set { } }
        bool IMainCore.IsBackupSaved { get => false; set { } }
        Draverio.Common.Files.DatedFile IMainCore.BackupFile { get => null; set { } }
        /// <summary>
        /// Each read builds a new empty list, so items a caller adds to Recents or Backups are gone
        /// on the next read.
        /// </summary>
        IList<Draverio.Common.Files.DatedFile> IMainCore.Recents => new List<Draverio.Common.Files.DatedFile>();
        IList<Draverio.Common.Files.DatedFile> IMainCore.Backups => new List<Draverio.Common.Files.DatedFile>();

        public event ProjectProgressEventHandler ProgressStart;
        public event ProjectProgressEventHandler ProgressEnd;

        void IMainCore.AssertFolder(IEnumerable<Draverio.Common.Mains.ProjTrees.IProjTreeFolder> folders, Action next)
        {
        }

        void IMainCore.AssertModbus(Draverio.Common.Programs.Modbuses.IModbus modbus, Action<bool> next)
        {
        }

        void IMainCore.AssertModbus(Draverio.Common.Programs.Modbuses.ISDOModbus modbus, Action<bool> next)
        {
        }

        void IMainCore.BreakpointAdd(Draverio.Common.Programs.Ladders.ILadUnit unit)
        {
        }

        void IMainCore.BreakpointClear()
        {
        }

        void IMainCore.BreakpointRemove(Draverio.Common.Programs.Ladders.ILadUnit unit)
        {
        }

        /// <summary>
        /// Every command, in both overloads, is reported as not executable.
        /// </summary>
        bool IMainCore.CanExecute(System.Windows.Input.ICommand cmd)
        {
            return false;
        }

        bool IMainCore.CanExecute(Draverio.Common.UI.Enum_MUICommand e)
        {
            return false;
        }

        void IMainCore.ChangeHMIModule(string modulename)
        {
        }

        /// <summary>
        /// The license check passes for any project and file name, including null.
        /// </summary>
        bool IMainCore.CheckoutLicense(IProject project, string filename)
        {
            return true;
        }

        void IMainCore.CloseCAD()
        {
        }

        void IMainCore.CloseCAD(Action next)
        {
        }

        void IMainCore.CloseEditor(Draverio.Common.MotionControls.GCode.IGCodeTextEditor editor)
        {
        }

        void IMainCore.ClosePlayer(Draverio.Common.MotionControls.GCode.IGExecutionMediaPlayer player)
        {
        }

        void IMainCore.CloseProject()
        {
        }

        void IMainCore.CloseProject(Action next)
        {
        }

        void IMainCore.CloseProjectForce()
        {
        }

        void IMainCore.CloseProjectSync()
        {
        }

        void IMainCore.CloseWaitCADImageDrawer2Dialog()
        {
        }

        void IMainCore.CodeSysAddPou()
        {
        }

        Draverio.Common.Programs.CodeSys.CFCs.IPouCfcViewObject IMainCore.CodeSysCfcViewObjectCreate(Draverio.Common.Programs.CodeSys.CFCs.IPouCfcObject obj)
        {
            return null;
        }

        void IMainCore.CodeSysMonitorExpressionOperation(Draverio.Common.Programs.CodeSys.STs.IStExpr expr, Draverio.Common.Programs.CodeSys.Monitors.ICsMonitorObject moniobj)
        {
        }

        /// <summary>
        /// The prompt is reported as canceled and no password is given, so a caller sees a cancel
        /// rather than an empty password.
        /// </summary>
        string IMainCore.CodeSysPasswordAcquire(out bool iscanceled)
        {
            iscanceled = true;
            return null;
        }

        void IMainCore.CodeSysSelectBlock(Action<Draverio.Common.Programs.CodeSys.IPou> todo0, Action<Draverio.Common.Programs.CodeSys.ICsOperatorType> todo1)
        {
        }

        void IMainCore.CodeSysSelectType(Action<Draverio.Common.Programs.CodeSys.IPou> todo0, Action<Draverio.Common.Programs.CodeSys.Values.ICsDataType> todo1)
        {
        }

        Draverio.Common.Programs.CodeSys.STs.IStObject IMainCore.CodeSysStAnalyze(Draverio.Common.Programs.CodeSys.IPou pou, string name)
        {
            return null;
        }

        void IMainCore.CodeSysVariableAcquire(Draverio.Common.Programs.CodeSys.IPou pou, string name, string datatype)
        {
        }

        void IMainCore.CreateCAD()
        {
        }

        Draverio.Common.CAD.ICAD IMainCore.CreateExternalCAD()
        {
            return null;
        }

        Draverio.Common.MotionControls.GCode.IGModel2DKnife IMainCore.CreateGKnife(Draverio.Common.MotionControls.GCode.IGModel2DBuilder modelbuilder, bool changetransform)
        {
            return null;
        }

        Draverio.Common.MotionControls.GCode.IGModel2DMaterial IMainCore.CreateGMaterial(Draverio.Common.MotionControls.GCode.IGModel2DBuilder modelbuilder, bool changetransform, System.Windows.Rect maxbound, bool lockmaxbound)
        {
            return null;
        }

        void IMainCore.CreateProject()
        {
        }

        /// <summary>
        /// Pre-increment, so the first call returns 1 and the second returns 2. Values keep rising
        /// across tasks because tick is never cleared.
        /// </summary>
        int IMainCore.CreateTick()
        {
            return ++tick;
        }

        bool IMainCore.CreateTokenFile(string filename)
        {
            return false;
        }

        void IMainCore.DetectAllRouteConnect()
        {
        }

        /// <summary>
        /// Does nothing. The real cleanup is _Finalize, which each Task method runs from its
        /// finally block.
        /// </summary>
        void IDisposable.Dispose()
        {
        }

        void IMainCore.EditAsCAD(Draverio.Common.Programs.Ladders.ILadEx ladex)
        {
        }

        void IMainCore.Execute(System.Windows.Input.ICommand cmd)
        {
        }

        void IMainCore.Execute(Draverio.Common.UI.Enum_MUICommand e)
        {
        }

        void IMainCore.Export(Draverio.Common.MotionControls.GCode.IGExecutionMedia media)
        {
        }

        Draverio.Common.MotionControls.GCode.IGCodeTextEditor IMainCore.GCodeEdit(Draverio.Common.MotionControls.GCode.IGFile file)
        {
            return null;
        }

        Draverio.Common.UI.IMCommand IMainCore.GetCommand(Draverio.Common.UI.Enum_MUICommand e)
        {
            return null;
        }

        IList<Draverio.Common.UI.IMCommand> IMainCore.GetCommands()
        {
            // A new empty list on each call, never null.
            return new List<Draverio.Common.UI.IMCommand>();
        }

        /// <summary>
        /// Returns whatever the device table gives for the numeric code. The cast fallback passes a
        /// null result through unchanged.
        /// </summary>
        public Draverio.Common.Programs.Devices.IDevice GetDeviceFromCode(int devcode)
        {
            return Draverio.Core.Programs.Devices.Device.Get(devcode) ?? (Draverio.Common.Programs.Devices.IDevice)null;
        }

        string IMainCore.GetDeviceNameFromCode(int devcode)
        {
            // An unknown code, or a device whose Name is null, gives an empty string rather than
            // null.
            return GetDeviceFromCode(devcode)?.Name ?? string.Empty;
        }

        IEnumerable<Draverio.Common.Mains.ProjTrees.IProjTreeFolder> IMainCore.GetPasswordFolders()
        {
            // An iterator with no items, so enumerating it yields an empty sequence and never
            // null.
            yield break;
        }

        System.Windows.Input.ICommand IMainCore.GetPrototype(System.Windows.Input.ICommand cmd)
        {
            return null;
        }

        string IMainCore.GetTokenFilename(string token)
        {
            return null;
        }

        Draverio.Common.Translators.GX.IGXUnconvertedData IMainCore.GXUnconvertedData(IProject pro)
        {
            return null;
        }

        void IMainCore.GXW3Comment(string name, IList<string> texts)
        {
        }

        void IMainCore.GXW3LineComment(Draverio.Common.Programs.Ladders.ILadNet net, bool aigen)
        {
        }

        void IMainCore.GXW3PasteMore(IEnumerable<Draverio.Common.Programs.Ladders.ILadUnit> units)
        {
        }

        void IMainCore.GXW3UnitSelect(string name, IList<string> texts)
        {
            return ;
        }

        void IMainCore.InvalidateToggleCommands()
        {
        }

        void IMainCore.IvDownloadDataPrepare()
        {
        }

        void IMainCore.IvFasterCreateExecuteBinary()
        {
        }

        Draverio.Common.MotionControls.GCode.IGExecutionMediaPlayer IMainCore.JogRobot(Draverio.UDVs.Interfaces.Robots.IRobot robot)
        {
            return null;
        }

        void IMainCore.LoadDownloadSuperiorDefault()
        {
        }

        void IMainCore.LoadPasswordFolders()
        {
        }

        void IMainCore.ModbusCreate()
        {
        }

        void IMainCore.ModbusRename(Draverio.Common.Programs.Modbuses.IModbus modbus)
        {
        }

        void IMainCore.ModbusSettingPassword(Draverio.Common.Programs.Modbuses.IModbus modbus)
        {
        }

        void IMainCore.ModifyEx(Draverio.Common.Programs.Ladders.ILadUnit unit)
        {
        }

        void IMainCore.ModifyFolder(Draverio.Common.Mains.ProjTrees.IProjTreeFolder folder)
        {
        }

        void IMainCore.ModifyFuncBlockAttributes(Draverio.Common.Programs.FuncBlocks.IFuncBlock fbk)
        {
        }

        void IMainCore.ModifyFuncDoxygen(Draverio.Common.Programs.FuncBlocks.IFunc func)
        {
        }

        bool IMainCore.ModifyFuncHeaderYesNo(Draverio.Common.Programs.FuncBlocks.IFunc func, string oldhead, string newhead)
        {
            return false;
        }

        void IMainCore.ModifyLadderAttributes(Draverio.Common.Programs.Ladders.ILad lad)
        {
        }

        void IMainCore.ModifyString(Draverio.Common.Programs.Values.IValStore store)
        {
        }

        void IMainCore.ModifyUnit(Draverio.Common.Programs.Ladders.ILadUnit unit)
        {
        }

        void IMainCore.ModifyValue(Draverio.Common.Programs.Ladders.ILadUnit unit)
        {
        }

        void IMainCore.NoticeBusyBackworkBegin()
        {
        }

        void IMainCore.NoticeBusyBackworkEnd()
        {
        }

        void IMainCore.OpenCAD(string filename)
        {
        }

        Draverio.Common.CAD.ICAD IMainCore.OpenExternalCAD(string filename)
        {
            return null;
        }

        void IMainCore.OpenProject(string filename)
        {
        }

        void IMainCore.OpenUpload(string filename)
        {
        }

        void IMainCore.OpenUpload(string filename, IList<Draverio.Common.Files.FileAttached> attacheds)
        {
        }

        void IMainCore.ProjectOtherCorpoFinalize()
        {
        }

        void IMainCore.ProjectOtherCorpoStylelize()
        {
        }

        void IMainCore.ProjectOtherCorpoStylelizePreview()
        {
        }

        void IMainCore.QuestDockClose(Action<bool> next, Type type, string messge)
        {
        }

        void IMainCore.QuestMove(Draverio.Common.Programs.Values.IValInfoMove move)
        {
        }

        void IMainCore.QuestSave(Action next)
        {
        }

        void IMainCore.QuestSave(Action<bool> next)
        {
        }

        void IMainCore.RaiseFromBackwork()
        {
        }

        bool IMainCore.ReadTokenFile(string filename)
        {
            return false;
        }

        Draverio.Common.MotionControls.GCode.IGExecutionMediaPlayer IMainCore.RouteTheme(Draverio.Common.UDVs.Objects.IUDVRouteSimulator udv, Draverio.Common.UDVs.Objects.Enum_RouteTheme theme)
        {
            return null;
        }

        void IMainCore.SaveBackup()
        {
        }

        void IMainCore.SaveCAD(string filename)
        {
        }

        bool IMainCore.SaveCADAs(Draverio.Common.CAD.ICAD cad, Draverio.Common.Programs.Ladders.ILadEx ladex)
        {
            return false;
        }

        void IMainCore.SaveDownloadSuperiorDefault()
        {
        }

        void IMainCore.SDOModbusCreate()
        {
        }

        void IMainCore.SDOModbusRename(Draverio.Common.Programs.Modbuses.ISDOModbus modbus)
        {
        }

        void IMainCore.SDOModbusSettingPassword(Draverio.Common.Programs.Modbuses.ISDOModbus modbus)
        {
        }

        void IMainCore.SetRecent()
        {
        }

        void IMainCore.SettingBrush(ref System.Windows.Media.Brush brush)
        {
        }

        string IMainCore.ShowCreateParamsFuncDialog(Draverio.Common.Programs.Ladders.ILadUnitType type)
        {
            return null;
        }

        void IMainCore.ShowEtherCATAddDeviceDialog()
        {
        }

        void IMainCore.ShowLadNetLabelCreateDialog(Draverio.Common.Programs.Ladders.IValNetKey item)
        {
        }

        void IMainCore.ShowLadNetLabelEditDialog(Draverio.Common.Programs.Ladders.IValNetKey item)
        {
        }

        /// <summary>
        /// Like the other Show*Dialog methods here, it reports the dialog as not accepted: result
        /// is false and the returned name is null.
        /// </summary>
        string IMainCore.ShowOpenCADDialog(out bool result)
        {
            result = false;
            return null;
        }

        string IMainCore.ShowSaveCADDialog(out bool result)
        {
            result = false;
            return null;
        }

        string IMainCore.ShowSaveDialog(string projecttypekey, out bool result)
        {
            result = false;
            return null;
        }

        string IMainCore.ShowSaveProjectDialog(out bool result)
        {
            result = false;
            return null;
        }

        string IMainCore.ShowSaveProjectDialog(out bool result, Draverio.Common.UI.Enum_MUICommand command)
        {
            result = false;
            return null;
        }

        void IMainCore.ShowSymbolCreateDialog(Draverio.Common.Programs.Ladders.ILadVal val)
        {
        }

        void IMainCore.ShowSymbolEditDialog(Draverio.Common.Programs.Ladders.ILadVal val)
        {
        }

        void IMainCore.ShowWaitCADImageDrawer2Dialog(IntPtr _progress)
        {
        }

        Draverio.Common.MotionControls.GCode.IGExecutionMediaPlayer IMainCore.SimulateRobot(Draverio.Common.UDVs.Objects.IUDVRobotSimulator udv, Draverio.Common.MotionControls.GCode.IGFile gfile, Draverio.Common.MotionControls.GCode.IGCodeTextEditor editor, Draverio.UDVs.Interfaces.Robots.IRobot robot)
        {
            return null;
        }

        Draverio.Common.MotionControls.GCode.IGExecutionMediaPlayer IMainCore.SimulateRoute(Draverio.Common.UDVs.Objects.IUDVRouteSimulator udv, Draverio.Common.MotionControls.GCode.IGFile gfile, Draverio.Common.MotionControls.GCode.IGCodeTextEditor editor)
        {
            return null;
        }

        void IMainCore.UDVChangeAlert(Draverio.Common.UDVs.Alerts.IUDVAlertBase alert)
        {
        }

        void IMainCore.UDVChangeHistory(Draverio.Common.UDVs.Histories.IUDVHistory history)
        {
        }

        void IMainCore.UDVCreateHistory()
        {
        }

        Draverio.Common.UDVs.Objects.IUDVImageResourcesTree IMainCore.UDVImageSelect()
        {
            return null;
        }

        Draverio.Common.UDVs.Editors.Enum_UDVMovingPlacedMisleading? IMainCore.UDVMisleadingDetermine(Draverio.Common.UDVs.Editors.Enum_UDVMovingPlacedMisleading flags)
        {
            // Null means no misleading-move decision is made for any flags passed in.
            return null;
        }

        void IMainCore.UDVMultiCopy(IEnumerable<Draverio.Common.UDVs.Objects.IUDVObject> objs)
        {
        }

        void IMainCore.UDVObjectSetting(Draverio.Common.UDVs.Objects.IUDVObject obj)
        {
        }

        void IMainCore.UDVProjectCreate(string importfile, bool independent)
        {
        }

        void IMainCore.UDVProjectCreateWithPlcProjectKept(string importfile, bool independent)
        {
        }

        void IMainCore.UDVProjectSetting(Draverio.Common.UDVs.IUDVProject proj)
        {
        }

        void IMainCore.UDVScreenSetting(Draverio.Common.UDVs.IUDVScreen screen)
        {
        }

        void IMainCore.UDVStopAllExecutingPlugins()
        {
        }

        void IMainCore.UDVTextAddAsResources(Draverio.Common.UDVs.Objects.IUDVTextItem textitem)
        {
        }

        Draverio.Common.UDVs.Objects.IUDVTextResourceItem IMainCore.UDVTextSelect()
        {
            return null;
        }

        void IMainCore.UDVToolExecute(Draverio.Common.UDVs.Editors.IUDVToolItem toolitem)
        {
        }

        void IMainCore.XDDetermine(object xd_object)
        {
        }

        void IMainCore.UserSetPdevice(string devicename)
        {
        }

        void IMainCore.RefreshNetParams()
        {
        }
        

        /// <summary>
        /// No chat core or agent is provided, so callers of GetAIChats or GetAIAgent always get
        /// null.
        /// </summary>
        public ILLM_ChatsCore GetAIChats()
        {
            return null;
        }

        public ILLM_Agent GetAIAgent()
        {
            return null;
        }

        /// <summary>
        /// Must run before any import. It turns off auto-save before compile, auto-check and
        /// auto-save, and creates a first project with its progress handlers. It then starts the
        /// sync worker and the compile worker. The first _ImportAndCompile replaces the project
        /// made here.
        /// </summary>
        void _Startup()
        {
            gs.AutoSaveBeforeCompile = false;
            gs.IsAutoCheck = false;
            gs.IsAutoSave = false;
            pro = new Project();
            pro.ProgStart += Pro_ProgStart;
            pro.ProgEnd += Pro_ProgEnd;
            pss.Start();
            // The compile's gcc steps run on this worker; its events are taken as MainCore takes them.
            cpl.Event += Cpl_Event;
            // The compile handler is attached before Start, so events raised once the worker runs
            // reach Cpl_Event.
            cpl.Start();
        }
        void _Finalize()
        {
            // The workers are stopped before their handler comes off and before the project is
            // disposed.
            pss.Abort();
            cpl.Abort();
            cpl.Event -= Cpl_Event;
            pro.ProgStart -= Pro_ProgStart;
            pro.ProgEnd -= Pro_ProgEnd;
            pro.Dispose();
            // Once pro is null, the null check in Cpl_Event makes any later compile event return
            // at once.
            pro = null;
            // The console is restored to console_writer only when a log file was actually
            // opened. An empty outfile leaves the console untouched throughout.
            if (STDOUT_writer != null)
            {
                STDOUT_writer.Close();
                STDOUT_writer = null;
                Console.SetOut(console_writer);
            }
        }
        /// <summary>
        /// Opens filename as a UTF-8 log, overwriting any existing file and creating its folder
        /// when needed, then points Console.Out at it. A null or empty name leaves the console as
        /// it is. Any exception is written to the console in use at that moment, and the task goes
        /// on without redirection unless SetOut had already taken effect.
        /// </summary>
        void RedirectStandardOutputTo(string filename)
        {
            try
            {
                if (string.IsNullOrEmpty(filename))
                    return;
                // For a bare name such as "log.txt", GetDirectoryName gives an empty string. The
                // file then goes in the current folder and no directory is created.
                var folder = System.IO.Path.GetDirectoryName(filename);
                if (!string.IsNullOrEmpty(folder) && !System.IO.Directory.Exists(folder))
                    System.IO.Directory.CreateDirectory(folder);

                // With Encoding.UTF8, the writer puts a byte-order mark at the start of the file.
                // Passing false for append truncates any earlier log of the same name.
                STDOUT_writer = new System.IO.StreamWriter(filename, false, Encoding.UTF8);
                Console.SetOut(STDOUT_writer);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Progress starts are ignored. Only ends matter, because they release the wait on ev.
        /// </summary>
        void Pro_ProgStart(object sender, ProjectProgressEventArgs e) { }
        /// <summary>
        /// As MainCore's OnCplEvent: a failed tool clears the compile's success, and the function
        /// blocks' compile relinks their assembly (the EABI strategy; the fixed model is not an
        /// HPM one), hands on the relink failures and gives its log (or "Okey"), which the Check
        /// step waits for.
        /// </summary>
        void Cpl_Event(object sender, GccTaskEventArgs e)
        {
            // Ignores null tasks, tasks that belong to a different project and Start actions.
            // Every other action of the current project goes on to the failure check.
            if (pro == null || e.Task == null || e.Task.Pro != pro || e.Action == Enum_GccTaskAction.Start) return;
            // Only a Failed action clears the success flag. Nothing here sets the flag back to
            // true.
            if (e.Action == Enum_GccTaskAction.Failed) pro.IsCompileSuccessed = false;
            // Only a task whose source files include the project's function-block C file continues
            // to the relink and log steps. Any other task stops after the failure check.
            if (string.IsNullOrEmpty(pro.FbkCFile) || !e.Task.SourceFiles.Contains(pro.FbkCFile)) return;
            // The relink runs only on Done, and only when the assembly file exists. On Failed, the
            // list and log below are still refreshed from DAS.
            if (CompileSystem.IsRelinkEabiStrategy && e.Action == Enum_GccTaskAction.Done && File.Exists(pro.FbkSFile))
                Draverio.Common.App.DAS.EabiRelink(pro.FbkSFile);
            // Cleared and refilled rather than appended to, so the project holds exactly the
            // failures that DAS lists at this event.
            pro.RelinkFaileds.Clear();
            foreach (var item in Draverio.Common.App.DAS.RelinkFaileds)
                pro.RelinkFaileds.Add(item);
            // A null or empty error log is stored as "Okey". Any other text, such as a gcc
            // message, is stored as it is.
            pro.FbkErrorLog = string.IsNullOrEmpty(e.ErrorLog) ? "Okey" : e.ErrorLog;
        }
        void Pro_ProgEnd(object sender, ProjectProgressEventArgs e)
        {
            // An end with no progress object never signals ev.
            if (e.Progress == null)
                return;
            // Progress kinds are matched by their simple runtime type name, without namespace.
            // Each of the five listed names calls Set, and any other end is ignored.
            if (e.Progress.GetType().Name == "LoadProgress"
                || e.Progress.GetType().Name == "TranslatorProgress")
                ev.Set();
            if (e.Progress.GetType().Name == "CompileProgress"
                || e.Progress.GetType().Name == "SimulatePrepareProgress")
                ev.Set();
            if (e.Progress.GetType().Name == "ImportProgress")
                ev.Set();
        }

        /// <summary>
        /// Makes a new project on HAs_64MT_AC, imports the program file into it and compiles it,
        /// waiting for each to end.
        /// </summary>
        void _ImportAndCompile(string infile)
        {
            // Unhooking the previous project first keeps its late ends from signaling ev during
            // this file's waits. On the first file, this is the project made by _Startup.
            if (pro != null)
            {
                pro.ProgStart -= Pro_ProgStart;
                pro.ProgEnd -= Pro_ProgEnd;
            }
            // A fresh project for every file, so nothing imported or compiled for an earlier file
            // carries into this one.
            pro = new Project();
            pro.ProgStart += Pro_ProgStart;
            pro.ProgEnd += Pro_ProgEnd;
            // CurrentProject is the pro just created, so the masking applies to the new project's
            // value store. It is switched on and off around each unit type separately.
            foreach (Draverio.Core.Programs.Ladders.LadUnitType luty in Draverio.Core.Programs.Ladders.LadUnitType.List)
            {
                CurrentProject.VS.IsInfoMasked = true;
                luty.V3Initialize();
                luty.InvalidateArguments();
                CurrentProject.VS.IsInfoMasked = false;
            }
            // FBD unit types only get their arguments rebuilt. They have no V3Initialize step,
            // unlike the ladder types above.
            foreach (Draverio.Core.Programs.FBDs.FbdUnitType luty in Draverio.Core.Programs.FBDs.FbdUnitType.List)
            {
                CurrentProject.VS.IsInfoMasked = true;
                luty.InvalidateArguments();
                CurrentProject.VS.IsInfoMasked = false;
            }
            Draverio.Core.Programs.FBDs.FbdUnitType.And.InvalidateArguments();
            Draverio.Core.Programs.FBDs.FbdUnitType.Or.InvalidateArguments();
            Draverio.Common.App.DAS.Clear();
            
            // The device is fixed by name, so every imported file compiles for the same device.
            pro.Device = Draverio.Core.Programs.Devices.Device.Get("HAs_64MT_AC");
            pro.JSON_Locator_Interf = new LLM_StlLocateJSON(string.Empty);
            pro.JSON_Locator_List.Clear();
            // The checker, fixer and remapper are new for each file, and none of their state is
            // shared between files.
            pro.LLM_StlChecker = new LLM_StlChecker();
            pro.LLM_StlFixer = new LLM_StlFixer();
            pro.LLM_ValRemapper = new LLM_ValRemapper();
            // Imports the one input file as a program. Its end comes back through ProgEnd, and the
            // WaitOne below waits for it.
            pro.ImportPrepare(Draverio.Common.Dialogs.Imports.Enum_ImportType.Program, new string[] { infile });
            // Blocks with no timeout until the import reports a LoadProgress,
            // TranslatorProgress, ImportProgress, CompileProgress or SimulatePrepareProgress
            // end. Any one of these releases the wait, not only the import's own.
            ev.WaitOne();
            // The earlier compile state is invalidated first, so the compile runs against the
            // program just imported.
            pro.InvalidateCompile();
            pro.Compile();
            // Waits for the compile's end. If no matching end is ever reported, the task stays
            // blocked here, because there is no timeout.
            ev.WaitOne();
        }

        /// <summary>
        /// Runs one import and compile per file, in list order, within one session of started
        /// workers, with output going to outfile when a name is given. An empty list only starts
        /// and finalizes, and leaves outfile created but empty.
        /// </summary>
        public void Task_CheckJson(List<string> infiles, string outfile)
        {
            _Startup();
            RedirectStandardOutputTo(outfile);
            try
            {
                // The first exception from any file ends the loop, so the remaining files are
                // skipped.
                foreach (var infile in infiles)
                {
                    _ImportAndCompile(infile);
                }
            }
            catch(Exception ex)
            {
                // Written to standard error, which the redirect does not touch, so the message
                // stays on the console even when outfile is set.
                Console.Error.WriteLine(ex.Message);
            }
            finally
            {
                // Runs on success or error. It stops the workers, disposes the last project and
                // restores Console.Out when a log was opened.
                _Finalize();
            }
        }
        /// <summary>
        /// Uses the same _Startup and _Finalize pairing as Task_CheckJson, with _Finalize in the
        /// finally block, but it never redirects console output.
        /// </summary>
        public void Task_GenerateJsonSet(List<string> indirs, string outdir)
        {
            _Startup();
            try
            {

            }
            finally
            {
                _Finalize();
            }
        }

        public void QA(ILLM_ChatsCore chats, string question, object aiTodo, bool deepThinking)
        {

        }

        public void QA(ILLM_ChatsCore chats, string question, object aiTodo, bool deepThinking, IList<ILLM_ChatsQA> qa_histories)
        {
            
        }
        public void QAAsync(ILLM_ChatsCore chats, string question, object aiTodo, bool deepThinking, IList<ILLM_ChatsQA> qa_histories, object tag)
        {
            
        }
        public void RunAgent(ILLM_ChatsCore chats, ILLM_Agent agent, string user_input, object aiTodo)
        {

        }
    }
}
