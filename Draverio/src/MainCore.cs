/*
 * Holds the application's core state as one partial class: the subsystem objects (communication,
 * compile, simulate, program sync, plugins and more) exposed through interface-typed properties,
 * the current project, CAD and UDV documents, and the dialog instances the rest of the class works
 * with. Assigning Pro goes through _SetPro, which unhooks handlers and monitor viewports from the
 * old project, hooks them onto the new one, warms up unit types and pushes the project to the main
 * window; the CAD and UDV setters also push their value to the main window. _NewDialog_Step0 turns
 * a confirmed new-project dialog into a project: it probes the target path, picks a device, builds
 * the project and registers its first sync task. OpenProject builds a fresh project, attaches an
 * SR3 loader when the file passes its check, and loads synchronously. Dispose stops and aborts the
 * running subsystems once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using System.IO;

using Draverio.Common;

using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Devices;

using Draverio.Common.Files;
using Draverio.Common.Files.Serializes;

using Draverio.Common.Programs.GXWorks3;

using Draverio.Common.UI;
using Draverio.Common.Mains.ProjTrees;

namespace Draverio
{
    /// <summary>
    /// 应用程序核心，包含了动态工程的处理逻辑
    /// </summary>
    public partial class MainCore : IMainCore, IDisposable
    {
        #region App 应用程序

        /// <summary>
        /// Guards Dispose so the shutdown sequence runs at most once per instance.
        /// </summary>
        public bool IsDisposed{ get; private set; }

        public void Dispose()
        {
            // A second call returns here, so none of the Stop and Abort calls below are repeated.
            if (IsDisposed)
                return;
            // The flag is set before any subsystem is touched, so a nested Dispose call made
            // during shutdown also returns early.
            IsDisposed = true;

            comviewer.Stop();
            com.AbortForReason("释放MainCore。");
            pss.Abort();
            cpl.Abort();

            // The Subtask_Abort event is sent while the pipe is still open; the pipe itself is
            // aborted only on the next line.
            sdp.Send(Draverio.Common.AIO.MitarixDrawPipeEvent.Subtask_Abort);
            sdp.Abort();

            // The unused player lists keep players of views that have been closed, so their task
            // threads are still running here and must be aborted explicitly.
            foreach (var res in this.unused_routereplayers)
                res.AbortTaskThread();
            foreach (var res in this.unused_robotreplayers)
                res.AbortTaskThread();
        }

        /// <summary>
        /// The as cast gives null when App.MW is not a MainWindow, which is why the setters and
        /// _NewDialog_Step0 check MW for null before using it.
        /// </summary>
        public static MainWindow MW
        {
            get { return App.MW as MainWindow; }
        }

        /// <summary>
        /// True in background work mode; it chooses which rule MustCompileAfterOpenned uses and
        /// makes OpenProject skip QuestSave.
        /// </summary>
        public bool Backwork { get { return backwork; }}
        private bool backwork;
        
        #endregion

        #region Core 核心
        
        /// <summary>
        /// The subsystem fields are internal so the rest of the class can use the concrete types,
        /// while the public properties below expose only their interfaces.
        /// </summary>
        internal Draverio.Comm.CommSystem com;
        internal CommRunner comrunner;
        internal CommViewer comviewer;
        internal Draverio.Core.Compile.CompileSystem cpl;
        internal Draverio.Simulate.SimulateSystem sim;
        internal Draverio.Core.Programs.Syncs.ProgramSyncSystem pss;

        internal Draverio.Wizard.WizardSystem ws;

        internal Draverio.Common.GlobalSetting gs;

        internal Draverio.Dialogs.DialogRunner dr;

        internal CommTestor comtestor;
        internal DownloadRunner downrunner;
        internal UploadRunner uprunner;
        internal DownloadSuperiorSystem downsuper;
        internal IPSynchronizer ipsyncer;
        internal ExpansionDetector expadector;
        internal Draverio.Core.Compares.ProjectComparer procomparer;
        internal Draverio.Printers.PrinterPage printerpage;
        internal Draverio.Printers.HelpDocs.HDParams hdparams;
        internal Draverio.Core.CodeSys.Libraries.Compiled.CsLibraryResources cslibs;
        /// <summary>
        /// Unlike the other subsystem fields, plugins is created when the MainCore instance is
        /// constructed, so Plugins is not null before the other fields are assigned.
        /// </summary>
        internal Draverio.UDVs.Plugins.UDVPluginsManager plugins = new Draverio.UDVs.Plugins.UDVPluginsManager();
        internal Draverio.Extensions.ExtensionManager exts;
        internal MitarixDrawPipe sdp;

        public Draverio.Common.Comm.ICommSystem Com { get { return com; } }
        public Draverio.Common.Comm.ICommRunner ComRunner { get { return comrunner; } }
        public Draverio.Common.Comm.ICommViewer ComViewer { get { return comviewer; } }
        public Draverio.Common.Compile.ICompileSystem Cpl { get { return cpl; } }
        public Draverio.Common.Simulate.ISimulateSystem Sim { get { return sim; } }
        public Draverio.Common.Programs.Syncs.IProgramSyncSystem Pss { get { return pss; } }

        public Draverio.Common.Wizard.IWizardSystem WS { get { return ws; } }

        public Draverio.Common.GlobalSetting GS { get { return gs; } }

        public Draverio.Dialogs.DialogRunner DR { get { return dr; } }

        public Draverio.Common.Comm.ICommTestor ComTestor { get { return comtestor; } }
        public Draverio.Common.Comm.Downloads.IDownloadRunner DownRunner { get { return downrunner; } }
        public Draverio.Common.Comm.Uploads.IUploadRunner UpRunner { get { return uprunner; } }
        public Draverio.Common.Comm.Downloads.IDownloadSuperiorSystem DownSuper { get { return downsuper; } }
        public Draverio.Common.Comm.Downloads.IIPSynchronizer IPSynchronizer { get { return ipsyncer; } }
        public Draverio.Common.Comm.IExpansionDetector ExpaDector { get { return expadector; } }
        /// <summary>
        /// The only subsystem property with a public setter.
        /// </summary>
        public Draverio.Common.Compares.IProjectComparer ProComparer 
        { 
            get{return procomparer;} 
            // The value is cast to the concrete ProjectComparer, so assigning a different
            // IProjectComparer implementation throws InvalidCastException; null passes through the
            // cast.
            set{ procomparer = (Draverio.Core.Compares.ProjectComparer)value; } 
        }
        public Draverio.Common.Printers.IPrinterPage PrinterPage { get { return printerpage; } }
        public Draverio.Common.Printers.HelpDocs.IHDParams HDParams { get { return hdparams; } }
        public Draverio.Common.Programs.CodeSys.Libraries.Compiled.ICsLibraryResources CsLibs { get { return cslibs; } }
        public Draverio.Common.UDVs.Plugins.IUDVPluginsManager Plugins { get { return plugins; } }
        public Draverio.Extensions.Interfaces.IExtensionManager Exts { get { return exts; } }
        public Draverio.Common.AIO.IMitarixDrawPipe SDP { get { return sdp; } }

        private Draverio.AIO.UsbSwitcher usbswi;
        public Draverio.AIO.UsbSwitcher UsbSwitcher { get { return usbswi; } }
        /// <summary>
        /// Explicit interface implementation that hands the concrete switcher to IMainCore callers
        /// as an IUsbSwitcher.
        /// </summary>
        Draverio.Common.Comm.IUsbSwitcher IMainCore.UsbSwitcher { get { return this.UsbSwitcher; } }

        private Common.IProject pro;
        /// <summary>
        /// Assignments go through _SetPro, so switching projects also moves event subscriptions and
        /// monitor viewports; writing the pro field directly would skip all of that.
        /// </summary>
        public Common.IProject Pro
        {
            get { return pro; }
            internal set { this._SetPro(value); }
        }
        public Common.IProject HelpPro { get { return helppro; } }
            private Common.IProject helppro;
        public Common.IProject CmpPro
        {
            get{return cmppro;}
            internal set{cmppro=value;}
        }
            private Common.IProject cmppro;
        private Draverio.View.GXWorks3.GXW3Projectilize gxw3pro;
        public Draverio.Common.Programs.GXWorks3.IGXW3Projectilize GXW3Pro { get { return gxw3pro; } }
        public Draverio.Common.Programs.Smart7.IS7Projectilize S7Pro { get { return s7pro; } }
        private Draverio.View.Smart7.S7Projectilize s7pro;
        private Draverio.Common.Files.Serializes.BinderFromMitarixProIDE samprobinder;
        public BinderFromMitarixProIDE MitarixProBinder { get { return samprobinder; } }
        private Draverio.Core.MotionControls.Parser.ESI.ESIResourcesManager esi;
        public Draverio.Common.MotionControls.Parser.ESI.IESIResourcesManager ESI { get { return esi; } }

        private Draverio.Common.CAD.ICAD cad;
        private Draverio.Core.CAD.Routes.CADManuActionManager cadmam;
        private Draverio.Core.CAD.Routes.CADManuKnifeManager cadmkm;
        /// <summary>Gets or sets current CAD in MainCore, and update main window.
        /// winform: dispatcher processing is required.</summary>
        public Draverio.Common.CAD.ICAD CAD
        {
            get { return cad; }
            internal set { this._SetCAD(value); }
        }
        public Draverio.Common.CAD.Routes.ICADManuActionManager CADMAM { get { return cadmam; } }
        public Draverio.Common.CAD.Routes.ICADManuKnifeManager CADMKM { get { return cadmkm; } }

        private Common.Programs.PlsBlocks.IPlsBlockImage editingimage;
        /// <summary>
        /// Unlike Pro, CAD and UDV, this setter only stores the value and does not update the main
        /// window.
        /// </summary>
        public Common.Programs.PlsBlocks.IPlsBlockImage EditingImage 
        { 
            get{return editingimage;}
            set{_SetEditingImage(value);}
        }
        private Common.Programs.Ladders.ILadEx editingladexascad;
        public Common.Programs.Ladders.ILadEx EditingLadExAsCAD 
        {
            get { return editingladexascad; }
            set{_SetEditingLadExAsCAD(value);}
        }

        private Common.UDVs.IUDVProject udv;
        /// <summary>Gets or sets current UDV project in MainCore, and update main window.
        /// winform: dispatcher processing is required.</summary>
        public Common.UDVs.IUDVProject UDV 
        { 
            get { return udv; }
            internal set { this._SetUDV(value); }
        }

        /// <summary>
        /// This core always reports itself as a full, not help-only, instance.
        /// </summary>
        bool IMainCore.IsHelpOnly { get { return false; } }

        private bool iscompareupload;
        /// <summary>
        /// Compare flags; IsComparePrepare being true makes _SetPro skip the unit warm-up step.
        /// </summary>
        public bool IsCompareUpload { get { return iscompareupload; } set { iscompareupload = value; } }
        private bool iscompareprepare;
        public bool IsComparePrepare { get { return iscompareprepare; } set { iscompareprepare = value; } }

        private Action closetodo;

        /// <summary>
        /// Decides whether a project is compiled right after it is opened. In background mode only
        /// the start code matters: for example, a start code of CompileOnOpenned gives true, and a
        /// null MitarixDrawStartInfo gives false. In interactive mode the FirstOpenCompile global
        /// setting decides alone.
        /// </summary>
        private bool MustCompileAfterOpenned()
        {
            return Backwork
                ? App.MitarixDrawStartInfo != null && (App.MitarixDrawStartInfo.Code == Draverio.Common.MitarixDrawCode.ConvertayAndExecute || App.MitarixDrawStartInfo.Code==Draverio.Common.MitarixDrawCode.CompileOnOpenned)
                : gs.FirstOpenCompile;
        }

        /// <summary>
        /// Switches the current project. Old-project subscriptions are removed before the field
        /// changes and new ones added after, so no handler stays attached to a project that is no
        /// longer current.
        /// </summary>
        protected void _SetPro(Common.IProject value)
        {
            // Assigning the same reference returns here, so handlers are never subscribed twice to
            // one project.
            if (pro == value)
                return;

            if (pro != null)
            {
                pro.ProgStart -= this.OnProjectProgressStart;
                pro.ProgEnd -= this.OnProjectProgressEnd;
                pro.LadChanged -= OnLadCollectionChanged;

                // Emptying the viewport list before the switch keeps the old project from feeding
                // views that now belong to the new one.
                pro.VS.MonitorViewports?.Clear();
                // Each ladder's selection handler is removed one by one, mirroring the loop that
                // adds them for the new project.
                foreach (var lad in pro.Lads)
                {
                    lad.Select.SelectChanged -= this.OnLadSelectionChanged;
                }
            }

            pro = value;

            if (pro != null)
            {
                pro.ProgStart += this.OnProjectProgressStart;
                pro.ProgEnd += this.OnProjectProgressEnd;
                pro.LadChanged += OnLadCollectionChanged;

                // Viewports are added in a fixed order: ladder views, App.SV, the two main-window
                // value panels, then the project's own VPS, PlcPerformance and CDBG monitors, then
                // App.PV and UDV executors.
                App.LV.ForEach((_lv) =>
                    {
                        pro.VS.MonitorViewports.Add(_lv);
                    });

                pro.VS.MonitorViewports.Add(App.SV);

                pro.VS.MonitorViewports.Add(App.MW.ValElem);
                pro.VS.MonitorViewports.Add(App.MW.ValMoni);

                pro.VS.MonitorViewports.Add(pro.VPS);
                pro.VS.MonitorViewports.Add(pro.PlcPerformance);
                pro.VS.MonitorViewports.Add(pro.CDBG);

                App.PV.ForEach((_pv) =>
                    {
                        pro.VS.MonitorViewports.Add(_pv);
                    });

                App.UDVExec.ForEach((_ue) =>
                    {
                        pro.VS.MonitorViewports.Add(_ue);
                    });

                //事件链
                foreach (var lad in pro.Lads)
                {
                    lad.Select.SelectChanged += this.OnLadSelectionChanged;
                }
            }

            // The warm-up needs a current project and is skipped while a comparison is being
            // prepared. The original note says it is optional, but loading the special unit
            // symbols once here reduces the time a new LadView takes to build its templates.
            if (Pro!=null && !IsComparePrepare)
            {
                //不必要但建议加载一次特殊单元符号，以减少LadView新建棱本内增加的加载时间..
                foreach (var ut in Core.Programs.Ladders.LadUnitType.List)
                {
                    // IsInfoMasked is raised only around each unit's initialization and lowered
                    // again before the next unit, so it is false once the loop ends.
                    Pro.VS.IsInfoMasked = true;
                    ut.V3Initialize();
                    ut.InvalidateArguments();
                    Pro.VS.IsInfoMasked = false;
                }
                // FBD units only need their arguments invalidated; unlike ladder units they get no
                // V3Initialize call.
                foreach (Core.Programs.FBDs.FbdUnitType ut in Core.Programs.FBDs.FbdUnitType.List)
                {
                    Pro.VS.IsInfoMasked = true;
                    ut.InvalidateArguments();
                    Pro.VS.IsInfoMasked = false;
                }
                // GXWorks3 ladder units only get their inputors initialized, without toggling
                // IsInfoMasked.
                foreach (var ut in View.GXWorks3.GXW3LadCore.UnitList)
                {
                    ut.InitializeInputors();
                }
                Core.Programs.FBDs.FbdUnitType.And.InvalidateArguments();
                Core.Programs.FBDs.FbdUnitType.Or.InvalidateArguments();
            }

            // The DAS list and error list are cleared on every real switch, including when the new
            // value is null.
            App.DAS.Clear();
            App.MW.ApplyErrorItems(new object[]{});

            // The window receives the new value even when it is null, so closing a project also
            // clears the window's view of it.
            if (MW != null)
            {
                MW.Project = value;
            }

            // Finalization and the two uninstalls run after the window update, on every switch
            // that passed the equality check.
            ProjectOtherCorpoFinalize();

            UDVs.Objects.UDVPlcValue.UninstallPlcValType();
            Core.MotionControls.LadderAxis.LadderAxisMonitor.UninstallPlcValType();
        }
        /// <summary>
        /// Before the CAD is replaced, every CAD editor leaves its global mode and drops its
        /// selection, so no editor keeps acting on the old drawing. Assigning the same reference
        /// returns before the editors are touched.
        /// </summary>
        protected void _SetCAD(Draverio.Common.CAD.ICAD value)
        {
            //先结束在CADEditor上发生的所有行为。
            if (cad == value)
                return;
            App.CADEditor.ForEach((_editor) =>
            {
                _editor.CancelGlobalMode();
                _editor.Select.Clear();
            });

            //设置。
            cad = value;

            // As in _SetPro, the window is updated only when a MainWindow exists.
            if (MW != null)
            {
                MW.CAD = cad;
            }
        }
        /// <summary>
        /// Plain store, with no equality check or window update.
        /// </summary>
        protected void _SetEditingImage(Common.Programs.PlsBlocks.IPlsBlockImage value)
        {
            editingimage = value;
        }
        /// <summary>
        /// Plain store, with no equality check or window update.
        /// </summary>
        protected void _SetEditingLadExAsCAD(ILadEx value)
        {
            editingladexascad = value;
        }
        /// <summary>
        /// Like _SetCAD, but with no editor cleanup: it only stores the value and updates the
        /// window.
        /// </summary>
        protected void _SetUDV(Common.UDVs.IUDVProject value)
        {
            if (udv == value)
                return;

            udv = value;

            if (MW != null)
            {
                MW.UDV = udv;
            }
        }
        
        /// <summary>
        /// Backup state; OpenProject sets isbackuploaded to false and backupfile to null when a
        /// background load throws.
        /// </summary>
        internal Common.Files.DatedFile backupfile;
        internal bool isbackuploaded;
        internal bool isbackupsaved;
        
        private int tick;

        internal Dialogs.Creators.ProjectCreator projcreator;
        #endregion

        #region Dialogs 组件

        /// <summary>
        /// Dialog instances kept as fields; _NewDialog_Step0 reads newprojdialog and opens
        /// newpoudialog.
        /// </summary>
        internal Draverio.Dialogs.Projects.NewProjectDialog newprojdialog;

        internal Draverio.Dialogs.Projects.ImportDialog importdialog;
        internal Draverio.Dialogs.Projects.ExportDialog exportdialog;
        internal Dialogs.Configs.Views.ConfigImportDialog configimportdialog;
        internal Dialogs.Configs.Views.ConfigExportDialog configexportdialog;
        internal Draverio.Dialogs.Projects.DownloadDialog downloaddialog;
        internal Draverio.Dialogs.Projects.UploadDialog uploaddialog;
        internal Draverio.Dialogs.Projects.ProjectParamsDialog paramsdialog;
        internal Draverio.Dialogs.Configs.AppConfigDialog configdialog;
        internal Draverio.Dialogs.Configs.Ports.PortSettingDialog portdialog;
        internal Draverio.Dialogs.Configs.Nets.NetSettingDialog netdialog;
        internal Draverio.Dialogs.Configs.Ports.IapSettingDialog iapdialog;
        internal Draverio.Dialogs.Projects.CommTestDialog commtestdialog;
        internal Draverio.Dialogs.Projects.CommDetectDialog commdetectdialog;
        internal Draverio.Dialogs.Applications.AboutDialog aboutdialog;
        internal Dialogs.Catchs.PlcCatchDialog plcinfodialog;
        internal Dialogs.Catchs.PlcHardfaultDialog plchardfaultdialog;
        internal Dialogs.Toplines.ToplineCommandConfigDialog topsetdialog;
        internal Dialogs.Progresses.ProgressScheduleDialog schedialog;
        internal Dialogs.Projects.Modbuses.CreateModbusDialog modbusdialog;
        internal Dialogs.Projects.Modbuses.CreateSDOModbusDialog sdomodbusdialog;
        internal Dialogs.Projects.LadExDialog ladexdialog;
        internal Dialogs.Projects.FolderDialog folderdialog;
        internal Dialogs.Projects.ProjTreeFolderPasswordInputDialog folderpassworddialog;
        internal Dialogs.Projects.OpeningNoticeDialog openingnoticedialog;
        internal Dialogs.Projects.VersionMessageDialog versionmessagedialog;
        internal Dialogs.Projects.Planes.PolylineSystemDialog planedialog;
        internal Dialogs.Projects.PlsBlocks.PlsBlockDialog plsblkdialog;
        internal Dialogs.Projects.BackupReloadDialog backupdialog;
        internal Dialogs.Projects.Ladders.ECAMSelectDialog ecamselectdialog;
        internal Dialogs.Projects.Ladders.TECAMDataSetSelectDialog tecamselectdialog;
        internal Dialogs.Projects.Ladders.TECAMLoadFromCADDialog tecamloadcaddialog;
        internal Dialogs.Projects.DownloadSuperiorDialog downsuperdialog;
        internal Dialogs.Projects.Downloads.GenerateUsbFileDialog genusbdialog;
        internal Dialogs.Projects.Ladders.LadUnitParamsDialog ladunitparadialog;
        internal Dialogs.Projects.Ladders.LadUnitParamsFuncDialog ladunitparafuncdialog;
        internal Dialogs.Projects.Ladders.LadUnitWriteValueDialog ladunitwvdialog;
        internal Dialogs.Projects.Ladders.LadExSubCreateDialog subcreatedialog;
        internal Dialogs.Projects.Params.ExMods.ExModDetectReportDialog exmodreportdialog;
        internal Dialogs.Printers.PrinterPageDialog printerpagedialog;
        internal Dialogs.Projects.PrinterSelectDialog printerselectdialog;
        internal Dialogs.Printers.HelpDocumentPrintSettingDialog hdprintdialog;
        internal Dialogs.CodeSys.InputPasswordDialog inputpswddialog;
        internal Dialogs.CodeSys.SettingPasswordDialog setpswddialog;
        internal Dialogs.Projects.Ladders.LadNetLabelCreateDialog nbldialog0;
        internal Dialogs.Projects.Ladders.LadNetLabelEditDialog nbldialog1;
        internal Dialogs.CodeSys.NewPouDialog newpoudialog;
        internal Dialogs.CodeSys.SelectBlockDialog selblkdialog;
        internal Dialogs.CodeSys.DeclearVariableDialog decvardialog;
        internal Dialogs.CodeSys.MonitorExpressionOperationDialog moexpdialog;
        internal View.CodeSys.Libraries.CsLibraryCreateDialog cslibdialog0;
        internal View.CodeSys.Libraries.CsLibraryCreateDialogEx cslibdialog1;
        internal View.CodeSys.Libraries.CsLibraryResourcesDialog cslibdialog2;
        internal View.GXWorks3.Units.GXW3UnitSelector gxw3unitselector;
        internal View.GXWorks3.Units.GXW3PasteMore gxw3pastemore;
        internal View.GXWorks3.Comments.GXW3Commentor gxw3commentor;
        internal Dialogs.Projects.Ladders.GotoStepDialog gotodialog;
        internal Dialogs.Projects.Ladders.LadAttributeDialog ladattrsdialog;
        internal Dialogs.Projects.FuncBlocks.FuncBlockAttributeDialog fbkattrsdialog;
        internal Dialogs.Projects.STs.StBlockAttrDialog stattrsdialog;
        internal Dialogs.Projects.ValInitPlcLoadDialog viplcloaddialog;
        internal Core.Programs.Values.ValInitPlcLoader viplcloader;
        internal Dialogs.Projects.SearchDialog searchdialog;
        internal Dialogs.Libraries.LibraryPackDialog libpackdialog;
        internal Draverio.Common.UI.Colors.MBrushDialog mbrushdialog;
        internal View.UDVs.Dialogs.UDVProjectSettingDialog udvprodialog;
        internal View.UDVs.Dialogs.UDVScreenSettingDialog udvscreendialog;
        internal View.UDVs.Editors.Dialogs.UDVObjectDialog udvobjdialog;
        internal View.UDVs.Editors.Dialogs.UDVPanelDialog udvpaneldialog;
        internal View.UDVs.Editors.Dialogs.UDVMisleadingDetermineDialog udvmisdialog;
        internal View.UDVs.Editors.Dialogs.UDVMultiCopyDialog udvmulcpdialog;
        internal View.UDVs.Histories.Dialogs.UDVHistoryDialog udvhistorydialog;
        internal View.UDVs.Editors.Dialogs.UDVImageResourceViewer udvimageresviewer;
        internal View.UDVs.Editors.Dialogs.UDVTextResourceViewer udvtextresviewer;
        internal View.UDVs.Editors.Dialogs.UDVTextResourceAddDialog udvtextresadddialog;
        internal View.UDVs.Dialogs.StopUDVWithOthersDialog udvstopdialog;
        internal Dialogs.GCodes.GModel2DTransformDialog m2dtrandialog;
        internal Dialogs.GCodes.GMediaExportDialog gmexportdialog;
        internal View.UDVs.Alerts.Dialogs.UDVBitAlertDialog udvbitalertdialog;
        internal View.UDVs.Alerts.Dialogs.UDVCmpAlertDialog udvcmpalertdialog;
        internal View.UDVs.Alerts.Dialogs.UDVDisAlertDialog udvdisalertdialog;
        internal View.MotionControls.Dialogs.EtherCatSelectDialog ethercatdialog;
        internal View.CAD.Dialogs.CADImageDrawer2WaitDialog cadwaitdialog;
        internal Dialogs.Projects.RecentFileListDialog recentdialog;
        internal Draverio.Upgrates.UpgrateDialog upgratedialog;
        internal Draverio.Dialogs.Projects.Accessments.MemoryAccessmentDialog memaccdialog;
        internal Draverio.Dialogs.Authorizes.RemoteAuthorizeDialog authdialog;
        internal Draverio.Dialogs.Projects.Values.ValElemMultiAddDialog valmultiadddialog;
        internal Draverio.Translators.XD.Remap.XDValueRemapDialog xdvalremapdialog;
        internal Draverio.Dialogs.Projects.Detects.DetectNetworkResultDialog netdevresdialog;
        internal Draverio.Dialogs.Projects.STs.StErrorFixingDialog stfixdialog;
        
        #endregion

        #region Commands 命令
        /// <summary>
        /// Command objects held for this core, with the toggle commands kept in their own list.
        /// </summary>
        private List<IMCommand> cmds = new List<IMCommand>();
        private List<MUIToggleCommand> togglecmds = new List<MUIToggleCommand>();

        #endregion

        private List<DatedFile> recents;
        private List<DatedFile> backups;

        private int finalize_check_tick;

        #region Private 函数

        /// <summary>
        /// Project tree folders tracked for password handling.
        /// </summary>
        private List<IProjTreeFolder> pwfolders = new List<IProjTreeFolder>();

        #endregion

        #region View

        #region GCode
        //该列表用于存储GCode编辑器。该备份允许在已被关闭的界面上决定程序是否进行操作。
        private List<View.GCode.GCodeTextEditor> unused_gcodeeditors = new List<View.GCode.GCodeTextEditor>();

        //该列表用于存储routereplayer。该备份允许在已被关闭的界面上决定程序是否进行操作。
        private List<View.GCode.Routes.RouteMediaPlayer> unused_routereplayers = new List<View.GCode.Routes.RouteMediaPlayer>();

        //该列表用于存储robotreplayer。该备份允许在已被关闭的界面上决定程序是否进行操作。
        private List<View.GCode.Robots.RobotMediaPlayer> unused_robotreplayers = new List<View.GCode.Robots.RobotMediaPlayer>();
        #endregion

        #endregion

        #region EventListener 事件监听器

        /// <summary>
        /// Sets of views whose events are already hooked; a HashSet means adding a view twice does
        /// not record it twice.
        /// </summary>
        private HashSet<ILadView> _eventlistened_ladviews = new HashSet<ILadView>();
        private HashSet<IGXW3LadView> _eventlistened_gxw3ladviews = new HashSet<IGXW3LadView>();

        #endregion

        #region Worker 处理线程

        #region CreateProject 新建工程
        /// <summary>
        /// Runs after the new-project dialog has been confirmed. On an invalid path it shows an
        /// error and returns with the dialog still open; otherwise it closes the dialog and builds
        /// the new project from the dialog's choices.
        /// </summary>
        internal void _NewDialog_Step0()
        {
            var dia = newprojdialog;

            string filename = null;
            if (dia.IsFile)
            {
                try
                {
                    // The target is built as folder\name.sr3; for example, FilePath "Work" and
                    // ProjectName "Demo" give "Work\Demo.sr3".
                    string subname = "sr3";
                    filename = string.Format("{0}\\{1}.{2}",
                        dia.FilePath, dia.ProjectName, subname);

                    // A missing folder is created first, so a path to a folder that does not exist
                    // yet is still accepted.
                    string folder = Path.GetDirectoryName(filename);
                    if (!Directory.Exists(folder))
                        Directory.CreateDirectory(folder);

                    // Creating and then deleting an empty file proves the path can be written. Any
                    // exception in this block, including the FileNotFoundException thrown when the
                    // file is missing right after creation, leads to Message_PathInvalid.
                    Stream fs = File.Create(filename);
                    if (File.Exists(filename))
                    {
                        fs.Close();
                        Common.IO.FileExtensions.SafeDelete(filename);
                    }
                    else
                    {
                        throw new FileNotFoundException();
                    }

                }
                catch (Exception)
                {
                    if (MW != null)
                        MW.ShowError(Draverio.Common.Properties.Resources.Message_PathInvalid);
                    // Returning here leaves Pro unchanged and the dialog open, so the user can
                    // correct the path.
                    return;
                }
            }

            // The dialog is closed only after the path probe has passed, or right away when no
            // file is requested.
            if (MW != null)
                MW.DialogClose();

            //处理设备。..
            var dev = dia.Device;
            // The candidate pool is the top-level device plus its children. For example, if the
            // dialog picked child B of parent A, whose children are B and C, and C has ForceUse
            // set, then C is used; if no device has ForceUse, the first in the pool, the top-level
            // device, is used.
            var __dvss = new List<IDevice>();
            if(dev.Parent == null)
            {
                __dvss.Add(dev);
                __dvss.AddRange(dev.Children);
            }
            else
            {
                __dvss.Add(dev.Parent);
                __dvss.AddRange(dev.Parent.Children);
            }
            dev = __dvss.FirstOrDefault(_dev => _dev.ForceUse) ??
                __dvss.FirstOrDefault();


            // Assigning Pro runs _SetPro first, so events and viewports are hooked before the
            // device, password and program type are filled in.
            Pro = new Core.Project();
            Pro.Device = dev;
            Pro.IsPasswordEnable = dia.IsPassword;
            // With no password from the dialog, an empty MD5String is stored instead of null.
            Pro.MD5Password = dia.Password ?? new Common.Collection.MD5String();

            Pro.InitializePlane();
            Pro.UpdateProgramHashCode();

            // CodeSys projects rename the main program to PLC_PRG. The new-POU dialog is opened
            // from a background task after 200 ms, through the dispatcher, so it appears after
            // this method has returned and the new-project dialog has closed.
            if (dia.ProgType.E == Enum_ProgramType.APPEND)
            {
                Pro.CodeSys = new Core.CodeSys.CodeSysProject();
                Pro.Main.Name = "PLC_PRG";

                Task.Factory.StartNew(() =>
                {
                    System.Threading.Thread.Sleep(200);
                    App.MW.DispatcherInvoke(new Action(() =>
                    {
                        this.newpoudialog.Lad = this.Pro.Main;
                        App.MW.DialogEnter(this.newpoudialog);
                    }));
                });
            }
            else if (dia.ProgType.E == Enum_ProgramType.STEP)
            {
                // A step project keeps a ladder main program and adds an SFC that activates its
                // start automatically; the main program is then trimmed to its first two items.
                Pro.Main.ProgType = Enum_ProgramType.LAD;
                Pro.Main.CreateSfc();
                Pro.Main.Sfc.IsAutoActiveStart = true;
                if (Pro.Main.Count > 2)
                    Pro.Main.RemoveRange(2,Pro.Main.Count - 2);

            }
            else if (dia.ProgType.E != Enum_ProgramType.LAD)
            {
                ((Core.Programs.Ladders.Lad)Pro.Main).CmdSyncConvertProgType(dia.ProgType.E);
            }

            //填加默认文件。..
            ProjectOtherCorpoStylelizePreview();
            // Default content is added after the program type is settled, and before the file name
            // is assigned.
            ProjectOtherCorpoStylelize();

            //更改名字的。..
            if (dia.IsFile)
            {
                // Naming, sync registration and the recent list happen only when the file name
                // check passes. UDV projects get an SR3 saver created with false; others get none.
                if (AssertProjectFileName(filename))
                {
                    if (dia.IsUDV)
                        Pro.SR3Saver = new Draverio.Files.SR3.SR3Saver(false);
                    else
                        Pro.SR3Saver = null;
                    Pro.Name = dia.ProjectName;
                    Pro.Filename = filename;
                    // An NP sync task is queued for the main program, so the program sync system
                    // processes it once the file name is set.
                    Pss.Add(new Core.Programs.Syncs.ProgramSyncTask(Common.Programs.Syncs.Enum_IProgramSyncTask.NP)
                    {
                        Lad = Pro.Main
                    });
                    SetRecent();
                }
                else
                {
                    // When the file name check fails, the project stays in memory unnamed and only
                    // an error message is shown.
                    App.MW.DispatcherInvoke(new Action(() =>
                    {
                        App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_FileNameInvalid, Draverio.Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                    }));
                }
            }

            //必要实体！
            if (Pro.IsExistSfc() || Pro.CodeSys != null)
            {
                App.MW.UpdateDock();
            }

            // The UDV project is created last, after the PLC project has its name and file.
            if (dia.IsUDV)
            {
                UDVProjectCreate(null, false);
            }
        }

        /// <summary>
        /// Asks about saving through QuestSave, then replaces the project with an empty one that
        /// only has its plane initialized. No device, name or file is set here, unlike
        /// _NewDialog_Step0.
        /// </summary>
        public void CreateProject()
        {
            QuestSave(() => 
            {
                Pro = new Core.Project();
                Pro.InitializePlane();
            }
            );
        }
        #endregion

        #region OpenProject 打开项目

        /// <summary>
        /// Both branches build the project the same way. Background mode skips the save prompt and
        /// catches load errors, while interactive mode runs through QuestSave with no catch at this
        /// level.
        /// </summary>
        public void OpenProject(string filename)
        {
            string _filename = filename;

            if (Backwork)
            {
                try
                {
                    // Assigning Pro before loading means _SetPro has already hooked events and
                    // viewports when LoadSync fills the project.
                    Pro = new Core.Project();
                    Pro.Filename = _filename;
                    Pro.InitializePlane();

                    var saver = new Files.SR3.SR3Loader();
                    // The SR3 loader is attached only when it accepts the file; otherwise LoadSync
                    // runs with no SR3Loader set.
                    if (saver.Assert(_filename))
                    {
                        Pro.SR3Loader = saver;
                    }

                    Pro.LoadSync();
                }
                catch (Exception exp)
                {
                    // On failure the message is shown and the backup state is reset, so the failed
                    // file is not treated as a loaded backup.
                    App.MW.ShowError(exp.Message);
                    isbackuploaded = false;
                    backupfile = null;
                }
            }
            else
            {
                QuestSave(() =>
                {
                    Pro = new Core.Project();
                    Pro.Filename = _filename;
                    Pro.InitializePlane();

                    var saver = new Files.SR3.SR3Loader();
                    if (saver.Assert(_filename))
                    {
                        Pro.SR3Loader = saver;
                    }

                    Pro.LoadSync();
                }
                );
            }
        }

        /// <summary>
        /// Opens an upload with an empty list of attached files.
        /// </summary>
        public void OpenUpload(string filename)
        {
            OpenUpload(filename, new List<FileAttached>());
        }

        #endregion

        #endregion
    }
}
