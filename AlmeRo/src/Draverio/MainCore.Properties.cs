/*
 * Holds the main core's subsystem references, project-work state and dialog instances, and exposes
 * most of them through properties that return the backing field typed as an interface. Assigning
 * the current project, CAD drawing or UDV project goes through setter methods: they do nothing
 * when the same instance is assigned again, and otherwise re-wire events, viewports and the main
 * window around the new object. New projects are built from the choices held by the new-project
 * dialog. Existing files open synchronously in background mode; interactively they open after a
 * save question and a file analysis that applies the result, stops with advice, or hands a reload
 * to a worker thread. Dispose shuts the subsystems down in a fixed order, and only once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Draverio.Common;
using Draverio.Common.AIO;
using Draverio.Common.Collection;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Authorizes;
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Comm.Uploads;
using Draverio.Common.Compares;
using Draverio.Common.Compile;
using Draverio.Common.Compile.Datas;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Combines;
using Draverio.Common.CAD.Routes;
using Draverio.Common.Files;
using Draverio.Common.Files.AnalyzedResult;
using Draverio.Common.Files.CodeSys;
using Draverio.Common.Files.Extensions;
using Draverio.Common.Files.SR3;
using Draverio.Common.Files.Serializes;
using Draverio.Common.Files.Translators;
using Draverio.Common.Libraries;
using Draverio.Common.Mains;
using Draverio.Common.Messages;
using Draverio.Common.MessageBoxs;
using Draverio.Common.MotionControls;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.Mvvm;
using Draverio.Common.Plugins;
using Draverio.Common.Plugins.DirectlyAsse;
using Draverio.Common.Printers;
using Draverio.Common.Printers.HelpDocs;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Devices.BasicDevices;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.PlsBlocks;
using Draverio.Common.Programs.Properties;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.Smart7;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Syncs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Values.Generics;
using Draverio.Common.Shortcuts;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.AutolinerControls.Smart7;
using Draverio.Common.UDVs.Executes;
using Draverio.Common.UDVs.Histories;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UDVs.Objects.Panels;
using Draverio.Common.UDVs.Objects.Panels.UPanels;
using Draverio.Common.UDVs.Plugins;
using Draverio.Common.UDVs.Resources;
using Draverio.Common.UDVs.Specialized;
using Draverio.Common.UI;
using Draverio.Common.UI.Base;
using Draverio.Common.UI.Colors;
using Draverio.Core;
using Draverio.Core.CAD;
using Draverio.Core.CAD.Combines;
using Draverio.Core.CAD.Routes;
using Draverio.Core.Compares;
using Draverio.Core.Compile;
using Draverio.Core.Compile.Datas;
using Draverio.Core.Compile.Errors;
using Draverio.Core.Compile.Errors.DataSet;
using Draverio.Core.Compile.Errors.FuncBlock;
using Draverio.Core.Compile.Errors.Ladder;
using Draverio.Core.Compile.Errors.ST;
using Draverio.Core.CodeSys;
using Draverio.Core.CodeSys.Libraries.Compiled;
using Draverio.Core.DirectlyAsse.Watchings;
using Draverio.Core.MotionControls;
using Draverio.Core.MotionControls.LadderAxis;
using Draverio.Core.MotionControls.Parser.ESI;
using Draverio.Core.Programs;
using Draverio.Core.Programs.CodeSys;
using Draverio.Core.Programs.Devices;
using Draverio.Core.Programs.Devices.BasicDevices;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.ECAMs;
using Draverio.Core.Programs.Ladders.LadExs;
using Draverio.Core.Programs.Ladders.LadNetLabels;
using Draverio.Core.Programs.PlsBlocks;
using Draverio.Core.Programs.Properties;
using Draverio.Core.Programs.SFCs;
using Draverio.Core.Programs.Smart7.IncreFiles;
using Draverio.Core.Programs.STs;
using Draverio.Core.Programs.Syncs;
using Draverio.Core.Programs.Values;
using Draverio.Core.UDVs.Plugins;
using Draverio.Core.UDVs.Specialized;
using Draverio.Core.UI;
using Draverio.Dialogs;
using Draverio.Dialogs.Applications;
using Draverio.Dialogs.Authorizes;
using Draverio.Dialogs.Catchs;
using Draverio.Dialogs.Configs;
using Draverio.Dialogs.Configs.Views;
using Draverio.Dialogs.Configs.Ports;
using Draverio.Dialogs.Configs.Nets;
using Draverio.Dialogs.Creators;
using Draverio.Dialogs.CodeSys;
using Draverio.Dialogs.GCodes;
using Draverio.Dialogs.Libraries;
using Draverio.Dialogs.Printers;
using Draverio.Dialogs.Progresses;
using Draverio.Dialogs.Projects;
using Draverio.Dialogs.Projects.FuncBlocks;
using Draverio.Dialogs.Projects.Ladders;
using Draverio.Dialogs.Projects.Messages;
using Draverio.Dialogs.Projects.Modbuses;
using Draverio.Dialogs.Projects.Params;
using Draverio.Dialogs.Projects.Params.ExMods;
using Draverio.Dialogs.Projects.Planes;
using Draverio.Dialogs.Projects.PlsBlocks;
using Draverio.Dialogs.Projects.STs;
using Draverio.Dialogs.Projects.Values;
using Draverio.Dialogs.Projects.Values.Plugins;
using Draverio.Dialogs.Projects.Accessments;
using Draverio.Dialogs.Projects.Detects;
using Draverio.Dialogs.Projects.Downloads;
using Draverio.Dialogs.Projects.Plugins;
using Draverio.Dialogs.Toplines;
using Draverio.Dialogs.UDVs.Defaults;
using Draverio.Dialogs.UDVs.Plugins;
using Draverio.Extensions;
using Draverio.Extensions.Interfaces;
using Draverio.Files.CodeSys;
using Draverio.Files.SR3;
using Draverio.GCode.Datas;
using Draverio.GCode.Displays;
using Draverio.GCode.Emulators;
using Draverio.GCode.Procedures;
using Draverio.GCode.Readers;
using Draverio.Printers.HelpDocs;
using Draverio.Simulate;
using Draverio.Test;
using Draverio.Translators.XD.Remap;
using Draverio.UDVs;
using Draverio.UDVs.Dialogs;
using Draverio.UDVs.Editors;
using Draverio.UDVs.Editors.Dialogs;
using Draverio.UDVs.Histories;
using Draverio.UDVs.Objects;
using Draverio.UDVs.Objects.Panels;
using Draverio.UDVs.Plugins;
using Draverio.UDVs.Resources;
using Draverio.Upgrates;
using Draverio.View;
using Draverio.View.CAD;
using Draverio.View.CAD.Dialogs;
using Draverio.View.CAD.Routes;
using Draverio.View.Displays;
using Draverio.View.CodeSys;
using Draverio.View.CodeSys.Hovers;
using Draverio.View.CodeSys.Libraries;
using Draverio.View.GCode;
using Draverio.View.GCode.Routes;
using Draverio.View.GCode.Robots;
using Draverio.View.GXWorks3;
using Draverio.View.GXWorks3.Comments;
using Draverio.View.GXWorks3.Hovers;
using Draverio.View.GXWorks3.Units;
using Draverio.View.Ladders;
using Draverio.View.Ladders.Text;
using Draverio.View.Ladders.Unit;
using Draverio.View.Monitor;
using Draverio.View.MotionControls;
using Draverio.View.MotionControls.Dialogs;
using Draverio.View.Properties;
using Draverio.View.Smart7;
using Draverio.View.Smart7.Hovers;
using Draverio.View.Tests;
using Draverio.View.UDVs;
using Draverio.View.UDVs.Alerts;
using Draverio.View.UDVs.Alerts.Dialogs;
using Draverio.View.UDVs.Alerts.Drawings;
using Draverio.View.UDVs.Dialogs;
using Draverio.View.UDVs.Editors;
using Draverio.View.UDVs.Editors.Dialogs;
using Draverio.View.UDVs.Specialized;
using WinF = System.Windows.Forms;

namespace Draverio
{
    /// <summary>主核心类型，实例化后软件即完成初始化工作。</summary>
    public partial class MainCore : Draverio.Common.IMainCore, System.IDisposable
    {
        /// <summary>
        /// Read through Backwork; it switches OpenProject to the synchronous path and decides
        /// whether a project is compiled after opening.
        /// </summary>
        private bool backwork;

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
        /// Built at field initialization, unlike the other subsystem fields, so the plugin manager
        /// exists before any constructor code runs.
        /// </summary>
        internal Draverio.UDVs.Plugins.UDVPluginsManager plugins = new Draverio.UDVs.Plugins.UDVPluginsManager();
        internal Draverio.Extensions.ExtensionManager exts;
        /// <summary>
        /// Dispose sends this pipe a WorkDisposed event before aborting it.
        /// </summary>
        internal MitarixDrawPipe sdp;

        private Draverio.AIO.UsbSwitcher usbswi;

        /// <summary>
        /// 主核心是否已被释放。
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// 释放主核心资源。
        /// </summary>
        public void Dispose()
        {
            // IsDisposed is set before any subsystem is stopped. A second call, including one made
            // re-entrantly while shutdown is under way, returns here instead of stopping
            // everything twice.
            if (this.IsDisposed) { return; }

            this.IsDisposed = true;
            // Monitoring is stopped first, before communication is aborted.
            this.comviewer.Stop();
            // The abort carries a reason text that names the release of the main core.
            this.com.AbortForReason("释放MainCore。");
            this.pss.Abort();
            this.cpl.Abort();
            // The WorkDisposed notice has to go out while the pipe is still open, so it comes
            // before Abort on the next line.
            this.sdp.Send(MitarixDrawPipeEvent.WorkDisposed);
            this.sdp.Abort();
            // Only the cached route and robot replayers get their task threads aborted here; the
            // G-code editor list is not touched by Dispose.
            foreach (var _replayer in this.unused_routereplayers) { _replayer.AbortTaskThread(); }
            foreach (var _replayer in this.unused_robotreplayers) { _replayer.AbortTaskThread(); }
        }

        #region MainCore0

        #region 属性

        /// <summary>
        /// Uses an `as` cast, so this is null whenever App.MW is null or is not a MainWindow. That
        /// is why the setters and dialog code check MW for null before using it.
        /// </summary>
        public static MainWindow MW
        {
            get
            {
                return App.MW as MainWindow;
            }
        }

        public bool Backwork
        {
            get
            {
                return this.backwork;
            }
        }

        public Draverio.Common.Comm.ICommSystem Com
        {
            get
            {
                return this.com;
            }
        }

        public Draverio.Common.Comm.ICommRunner ComRunner
        {
            get
            {
                return this.comrunner;
            }
        }

        public Draverio.Common.Comm.ICommViewer ComViewer
        {
            get
            {
                return this.comviewer;
            }
        }

        public Draverio.Common.Compile.ICompileSystem Cpl
        {
            get
            {
                return this.cpl;
            }
        }

        public Draverio.Common.Simulate.ISimulateSystem Sim
        {
            get
            {
                return this.sim;
            }
        }

        public Draverio.Common.Programs.Syncs.IProgramSyncSystem Pss
        {
            get
            {
                return this.pss;
            }
        }

        public Draverio.Common.Wizard.IWizardSystem WS
        {
            get
            {
                return this.ws;
            }
        }

        public Draverio.Common.GlobalSetting GS
        {
            get
            {
                return this.gs;
            }
        }

        public Draverio.Dialogs.DialogRunner DR
        {
            get
            {
                return this.dr;
            }
        }

        public Draverio.Common.Comm.ICommTestor ComTestor
        {
            get
            {
                return this.comtestor;
            }
        }

        public Draverio.Common.Comm.Downloads.IDownloadRunner DownRunner
        {
            get
            {
                return this.downrunner;
            }
        }

        public Draverio.Common.Comm.Uploads.IUploadRunner UpRunner
        {
            get
            {
                return this.uprunner;
            }
        }

        public Draverio.Common.Comm.Downloads.IDownloadSuperiorSystem DownSuper
        {
            get
            {
                return this.downsuper;
            }
        }

        public Draverio.Common.Comm.Downloads.IIPSynchronizer IPSynchronizer
        {
            get
            {
                return this.ipsyncer;
            }
        }

        public Draverio.Common.Comm.IExpansionDetector ExpaDector
        {
            get
            {
                return this.expadector;
            }
        }

        /// <summary>
        /// The setter casts to the concrete ProjectComparer. Any other IProjectComparer
        /// implementation throws InvalidCastException, while assigning null is accepted.
        /// </summary>
        public Draverio.Common.Compares.IProjectComparer ProComparer
        {
            get
            {
                return this.procomparer;
            }
            set
            {
                this.procomparer = (Draverio.Core.Compares.ProjectComparer)value;
            }
        }

        public Draverio.Common.Printers.IPrinterPage PrinterPage
        {
            get
            {
                return this.printerpage;
            }
        }

        public Draverio.Common.Printers.HelpDocs.IHDParams HDParams
        {
            get
            {
                return this.hdparams;
            }
        }

        public Draverio.Common.Programs.CodeSys.Libraries.Compiled.ICsLibraryResources CsLibs
        {
            get
            {
                return this.cslibs;
            }
        }

        public Draverio.Common.UDVs.Plugins.IUDVPluginsManager Plugins
        {
            get
            {
                return this.plugins;
            }
        }

        public Draverio.Extensions.Interfaces.IExtensionManager Exts
        {
            get
            {
                return this.exts;
            }
        }

        public Draverio.Common.AIO.IMitarixDrawPipe SDP
        {
            get
            {
                return this.sdp;
            }
        }

        /// <summary>
        /// Public accessor typed as the concrete switcher; the explicit IMainCore member below
        /// returns the same object through this property.
        /// </summary>
        public Draverio.AIO.UsbSwitcher UsbSwitcher
        {
            get
            {
                return this.usbswi;
            }
        }
        /// <summary>
        /// Explicit interface implementation, so callers that hold only IMainCore see the switcher
        /// as IUsbSwitcher.
        /// </summary>
        Draverio.Common.Comm.IUsbSwitcher Common.IMainCore.UsbSwitcher
        {
            get
            {
                return this.UsbSwitcher;
            }
        }

        #endregion

        #endregion

        #region MainCore1

        #region 私有字段
        private System.Action closetodo;

        /// <summary>
        /// Command lists for the main core. Nothing in this part of the class reads or writes them.
        /// </summary>
        private System.Collections.Generic.List<IMCommand> cmds;
        private System.Collections.Generic.List<MUIToggleCommand> togglecmds;

        /// <summary>
        /// Date-stamped file lists: recent projects and backups. SetRecent, called after a new file
        /// project is named, is the shown entry point for the recent list.
        /// </summary>
        private System.Collections.Generic.List<DatedFile> recents;
        private System.Collections.Generic.List<DatedFile> backups;

        private System.Collections.Generic.List<Draverio.Common.Mains.ProjTrees.IProjTreeFolder> pwfolders;
        #endregion

        #region 项目工作成员
        private Draverio.Common.IProject pro;
        private Draverio.Common.IProject helppro;
        private Draverio.Common.IProject cmppro;
        private Draverio.View.GXWorks3.GXW3Projectilize gxw3pro;
        private Draverio.View.Smart7.S7Projectilize s7pro;
        private Draverio.Common.Files.Serializes.BinderFromMitarixProIDE samprobinder;
        private Draverio.Core.MotionControls.Parser.ESI.ESIResourcesManager esi;
        private Draverio.Common.CAD.ICAD cad;
        private Draverio.Core.CAD.Routes.CADManuActionManager cadmam;
        private Draverio.Core.CAD.Routes.CADManuKnifeManager cadmkm;
        private Draverio.Common.Programs.PlsBlocks.IPlsBlockImage editingimage;
        private Draverio.Common.Programs.Ladders.ILadEx editingladexascad;
        private Draverio.Common.UDVs.IUDVProject udv;
        #endregion

        #region 基本属性

        /// <summary>
        /// 当前的项目。
        /// </summary>
        public Draverio.Common.IProject Pro
        {
            get
            {
                return this.pro;
            }
            // Every assignment goes through _SetPro, so event subscriptions and monitor viewports
            // follow the project that is current.
            internal set
            {
                this._SetPro(value);
            }
        }

        public IProject HelpPro
        {
            get { return this.helppro; }
        }
        public IProject CmpPro
        {
            get { return this.cmppro; }
            // Stored as is, with no event re-wiring, unlike Pro.
            internal set { this.cmppro = value; }
        }

        /// <summary>
        /// GX Works3 项目解决方案。
        /// </summary>
        public Draverio.Common.Programs.GXWorks3.IGXW3Projectilize GXW3Pro
        {
            get
            {
                return this.gxw3pro;
            }
        }

        /// <summary>
        /// Smart7 项目解决方案。
        /// </summary>
        public Draverio.Common.Programs.Smart7.IS7Projectilize S7Pro
        {
            get
            {
                return this.s7pro;
            }
        }

        /// <summary>
        /// 以SamDrawIDE身份从工程文件反序列化的二进制流对象模型绑定工具。
        /// </summary>
        public Draverio.Common.Files.Serializes.BinderFromMitarixProIDE MitarixProBinder
        {
            get
            {
                return this.samprobinder;
            }
        }

        /// <summary>
        /// ESI文件资源器。
        /// 使用此资源可以更好的获取XML文件解析的简单形式信息。
        /// </summary>
        public Draverio.Common.MotionControls.Parser.ESI.IESIResourcesManager ESI
        {
            get
            {
                return this.esi;
            }
        }

        /// <summary>
        /// 当前的CAD图。没置为空都将当前的CAD面板。
        /// </summary>
        public Draverio.Common.CAD.ICAD CAD
        {
            get
            {
                return this.cad;
            }
            // Routes through _SetCAD, which resets every CAD editor's mode and selection before
            // switching.
            internal set
            {
                this._SetCAD(value);
            }
        }

        /// <summary>
        /// 当前CAD中编辑手动路径用的编辑器。
        /// </summary>
        public Draverio.Common.CAD.Routes.ICADManuActionManager CADMAM
        {
            get
            {
                return this.cadmam;
            }
        }

        /// <summary>
        /// 当前CAD中编辑手动刀具用的编辑器。
        /// </summary>
        public Draverio.Common.CAD.Routes.ICADManuKnifeManager CADMKM
        {
            get
            {
                return this.cadmkm;
            }
        }

        /// <summary>
        /// 当前正在编辑的模型块。
        /// </summary>
        public Draverio.Common.Programs.PlsBlocks.IPlsBlockImage EditingImage
        {
            get
            {
                return this.editingimage;
            }
            // The setter is public and only stores the value; no editor or window is told about
            // the change.
            set
            {
                this._SetEditingImage(value);
            }
        }

        /// <summary>
        /// 当前正在编辑的扩展功能块，作为CAD编辑的。
        /// </summary>
        public Draverio.Common.Programs.Ladders.ILadEx EditingLadExAsCAD
        {
            get
            {
                return this.editingladexascad;
            }
            // Plain store through _SetEditingLadExAsCAD, with no notification.
            set
            {
                this._SetEditingLadExAsCAD(value);
            }
        }

        /// <summary>
        /// 用户定义显示档案。
        /// </summary>
        public IUDVProject UDV
        {
            get
            {
                return this.udv;
            }
            // Routes through _SetUDV, which also hands the project to the main window when one
            // exists.
            internal set
            {
                this._SetUDV(value);
            }
        }

        /// <summary>
        /// This core is the full editor, so the interface always reports false here.
        /// </summary>
        bool Common.IMainCore.IsHelpOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Plain flag, only stored in this part of the class.
        /// </summary>
        public bool IsCompareUpload
        {
            get { return this.iscompareupload; }
            set { this.iscompareupload = value; }
        }
        private bool iscompareupload;

        /// <summary>
        /// When true, _SetPro skips re-initializing the ladder, FBD and GX unit types for the new
        /// project.
        /// </summary>
        public bool IsComparePrepare
        {
            get { return this.iscompareprepare; }
            set { this.iscompareprepare = value; }
        }
        private bool iscompareprepare;

        /// <summary>
        /// In background mode, compiling after opening depends only on the start info. It compiles
        /// when the start code is Roll or RebootAsCompare, and never when there is no start info.
        /// Interactively, the global FirstOpenCompile setting decides.
        /// </summary>
        private bool MustCompileAfterOpenned()
        {
            return this.Backwork
                ? App.MitarixDrawStartInfo != null && (App.MitarixDrawStartInfo.Code == MitarixDrawCode.Roll || App.MitarixDrawStartInfo.Code == MitarixDrawCode.RebootAsCompare)
                : this.gs.FirstOpenCompile;
        }
        #endregion

        #region 基本属性的赋值函数
        protected void _SetPro(Draverio.Common.IProject value)
        {
            // Reassigning the current instance is a no-op. Nothing below runs, including the
            // viewport rebuild and the error-list reset.
            if (this.pro != value)
            {
                // The old project is fully unhooked first, covering its progress,
                // ladder-collection and per-ladder selection handlers, so it no longer drives the
                // UI once it is replaced.
                if (this.pro != null)
                {
                    this.pro.ProgStart -= this.OnProjectProgressStart;
                    this.pro.ProgEnd -= this.OnProjectProgressEnd;
                    this.pro.LadChanged -= this.OnLadCollectionChanged;
                    // The viewport list is cleared only when it exists, so the old project stops
                    // feeding the shared monitor views.
                    if (this.pro.VS.MonitorViewports != null) { this.pro.VS.MonitorViewports.Clear(); }
                    foreach (Common.Programs.Ladders.ILad _lad in this.pro.Lads) { _lad.Select.SelectChanged -= this.OnLadSelectionChanged; }
                }
                // The field changes only after the old project's handlers are gone, and before the
                // new project's are attached.
                this.pro = value;
                if (this.pro != null)
                {
                    this.pro.ProgStart += this.OnProjectProgressStart;
                    this.pro.ProgEnd += this.OnProjectProgressEnd;
                    this.pro.LadChanged += this.OnLadCollectionChanged;
                    // The monitor viewport list is rebuilt in a fixed order: each ladder view, the
                    // SV view, the main window's element and value monitors, then the project's
                    // own VPS, performance and CDBG monitors, and last every PV view and every UDV
                    // executor.
                    App.LV.ForEach(_lv => this.pro.VS.MonitorViewports.Add(_lv));
                    this.pro.VS.MonitorViewports.Add(App.SV);
                    this.pro.VS.MonitorViewports.Add(App.MW.ValElem);
                    this.pro.VS.MonitorViewports.Add(App.MW.ValMoni);
                    this.pro.VS.MonitorViewports.Add(this.pro.VPS);
                    this.pro.VS.MonitorViewports.Add(this.pro.PlcPerformance);
                    this.pro.VS.MonitorViewports.Add(this.pro.CDBG);
                    App.PV.ForEach(_pv => this.pro.VS.MonitorViewports.Add(_pv));
                    App.UDVExec.ForEach(_ue => this.pro.VS.MonitorViewports.Add(_ue));
                    // Selection handlers are attached per ladder existing at this moment.
                    // LadChanged covers ladders added later.
                    foreach (Common.Programs.Ladders.ILad _lad in this.pro.Lads) { _lad.Select.SelectChanged += this.OnLadSelectionChanged; }
                }
                // Guarded on the property and on IsComparePrepare, so loading a project only for
                // comparison leaves the shared unit-type tables as they are.
                if (this.Pro != null && !this.IsComparePrepare)
                {
                    foreach (Draverio.Core.Programs.Ladders.LadUnitType _mutype in Draverio.Core.Programs.Ladders.LadUnitType.List)
                    {
                        // IsInfoMasked is set true around each unit type's re-initialization and
                        // cleared after it, which keeps info reporting masked while argument lists
                        // are rebuilt.
                        this.Pro.VS.IsInfoMasked = true;
                        _mutype.V3Initialize();
                        _mutype.InvalidateArguments();
                        this.Pro.VS.IsInfoMasked = false;
                    }
                    foreach (Draverio.Core.Programs.FBDs.FbdUnitType _mutype in Draverio.Core.Programs.FBDs.FbdUnitType.List)
                    {
                        this.Pro.VS.IsInfoMasked = true;
                        _mutype.InvalidateArguments();
                        this.Pro.VS.IsInfoMasked = false;
                    }
                    foreach (Draverio.View.GXWorks3.Units.GXW3UnitFormat _gum in Draverio.View.GXWorks3.GXW3LadCore.UnitList) { _gum.InitializeInputors(); }
                    // After the full FBD loop, And and Or have their arguments invalidated one
                    // more time.
                    Draverio.Core.Programs.FBDs.FbdUnitType.And.InvalidateArguments();
                    Draverio.Core.Programs.FBDs.FbdUnitType.Or.InvalidateArguments();
                }
                // These shared displays are reset every time the project changes, including when
                // it is set to null: the DAS list is cleared and the error list is emptied.
                App.DAS.Clear();
                App.MW.ApplyErrorItems(new object[] { });
                if (MW != null) { MW.Project = value; }
                this.ProjectOtherCorpoFinalize();

                // PLC value types registered for UDV values and ladder axis monitoring are
                // uninstalled after any project switch.
                Draverio.UDVs.Objects.UDVPlcValue.UninstallPlcValType();
                Draverio.Core.MotionControls.LadderAxis.LadderAxisMonitor.UninstallPlcValType();
            }
        }
        protected void _SetCAD(Draverio.Common.CAD.ICAD value)
        {
            if (this.cad != value)
            {
                // Before the drawing changes, every CAD editor leaves global mode and drops its
                // selection, so no editor keeps items selected from the previous drawing.
                App.CADEditor.ForEach(_editor =>
                {
                    _editor.CancelGlobalMode();
                    _editor.Select.Clear();
                });

                this.cad = value;

                // The window is updated only when MainWindow exists; the field is assigned either
                // way.
                if (MainCore.MW != null)
                {
                    MainCore.MW.CAD = this.cad;
                }
            }
        }
        protected void _SetEditingImage(Draverio.Common.Programs.PlsBlocks.IPlsBlockImage value)
        {
            this.editingimage = value;
        }
        protected void _SetEditingLadExAsCAD(Draverio.Common.Programs.Ladders.ILadEx value)
        {
            this.editingladexascad = value;
        }
        protected void _SetUDV(Draverio.Common.UDVs.IUDVProject value)
        {
            if (this.udv != value)
            {
                // Assigned only when it differs from the current value; the main window mirrors it
                // only when it exists.
                this.udv = value;
                if (MainCore.MW != null)
                { MainCore.MW.UDV = this.udv; }
            }
        }
        #endregion

        #region 项目建立命令
        internal void _NewDialog_Step0()
        {
            // Reads every choice from the shared new-project dialog instance, so that dialog must
            // already hold the user's input when this runs.
            var dialogx = this.newprojdialog;
            string path = null;
            // For file projects, the target path is probed before anything is built. Example:
            // FilePath "D:\p" and ProjectName "m" give "D:\p\m.sr3". A missing folder is created.
            if (dialogx.IsFile)
            {
                try
                {
                    string extension = "sr3";
                    path = string.Format("{0}\\{1}.{2}", dialogx.FilePath, dialogx.ProjectName, extension);
                    var dirname = System.IO.Path.GetDirectoryName(path);
                    if (!System.IO.Directory.Exists(dirname)) { System.IO.Directory.CreateDirectory(dirname); }
                    var existed = System.IO.File.Exists(path);
                    // An existing file is opened for writing, otherwise a new one is created,
                    // which tests write access. A file created only for this test is deleted
                    // again.
                    var stream = existed ? System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Write) : System.IO.File.Create(path);
                    if (System.IO.File.Exists(path))
                    {
                        stream.Close(); if (!existed) { Draverio.Common.IO.FileExtensions.SafeDelete(path); }
                    }
                    else { throw new System.IO.FileNotFoundException(); }
                }
                catch (Exception)
                {
                    if (MW != null) { MW.ShowError(Draverio.Common.Properties.Resources.Message_PathInvalid); }
                    return;
                }
            }
            if (MW != null) { MW.DialogClose(); }

            var device = dialogx.Device;
            var list = new List<IDevice>();
            // The device list is a root device followed by its children. If the chosen device has
            // no parent it is the root itself; otherwise its parent is.
            if (device.Parent == null) { list.Add(device); list.AddRange(device.Children); }
            else { list.Add(device.Parent); list.AddRange(device.Parent.Children); }
            // The first device flagged ForceUse wins; if none is flagged, the root, which is first
            // in the list, is used.
            device = list.FirstOrDefault(_dev => _dev.ForceUse) ?? list.FirstOrDefault();

            // Assigning Pro runs _SetPro, so the new empty project is wired to the UI before its
            // settings are filled in.
            this.Pro = new Draverio.Core.Project();
            this.Pro.Device = device;
            this.Pro.IsPasswordEnable = dialogx.IsPassword;
            // When the dialog gave no password, an empty MD5String is stored instead of null.
            this.Pro.MD5Password = dialogx.Password ?? new Draverio.Common.Collection.MD5String();
            this.Pro.InitializePlane();
            this.Pro.UpdateProgramHashCode();
            this.Pro.CreateMacroListIfNotExists();

            // For the CodeSys type the main program is named "PLC_PRG". The new-POU dialog is
            // opened on the UI thread about 200 ms later, after this method has returned and the
            // new-project dialog has been closed.
            if (dialogx.ProgType.E == Enum_ProgramType.CodeSys)
            {
                this.Pro.CodeSys = new Draverio.Core.CodeSys.CodeSysProject();
                this.Pro.Main.Name = "PLC_PRG";
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(200);
                    App.MW.DispatcherInvoke(() =>
                        {
                            this.newpoudialog.Lad = this.Pro.Main;
                            App.MW.DialogEnter(this.newpoudialog);
                        });
                });
            }
            else if (dialogx.ProgType.E == Enum_ProgramType.Sfc)
            {
                // The SFC type keeps the main program as a ladder that holds an SFC, and trims the
                // main program to at most its first two items. Example: a Count of 5 gives
                // RemoveRange(2, 3), which leaves 2.
                this.Pro.Main.ProgType = Enum_ProgramType.Ladder;
                this.Pro.Main.CreateSfc();
                this.Pro.Main.Sfc.IsAutoActiveStart = true;
                if (this.Pro.Main.Count > 2) { this.Pro.Main.RemoveRange(2, this.Pro.Main.Count - 2); }
            }
            else if (dialogx.ProgType.E != Enum_ProgramType.Ladder)
            {
                ((Draverio.Core.Programs.Ladders.Lad)this.Pro.Main).CmdSyncConvertProgType(dialogx.ProgType.E);
            }

            // The preview styling step runs before the full styling step.
            this.ProjectOtherCorpoStylelizePreview();
            this.ProjectOtherCorpoStylelize();

            // With the global ShowAllInElemList setting on, the element list shows every entry for
            // the new project.
            if (this.GS.ShowAllInElemList)
            {
                this.Pro.VES.ShowAll();
            }

            // The file name is checked a second time. If it is rejected, the project stays in
            // memory without a name or file name, and a warning is queued on the UI thread.
            if (dialogx.IsFile)
            {
                if (this.AssertProjectFileName(path))
                {
                    // UDV projects get a fresh SR3 saver created with false; other projects have
                    // the saver cleared.
                    if (dialogx.IsUDV) { this.Pro.SR3Saver = new Draverio.Files.SR3.SR3Saver(false); }
                    else { this.Pro.SR3Saver = null; }
                    this.Pro.Name = dialogx.ProjectName;
                    this.Pro.Filename = path;
                    // A PvpSequence sync task for the main program is queued, and the path goes
                    // into the recent list.
                    this.Pss.Add(new Draverio.Core.Programs.Syncs.ProgramSyncTask(Enum_IProgramSyncTask.PvpSequence) { Lad = this.Pro.Main });
                    this.SetRecent();
                }
                else
                {
                    App.MW.DispatcherInvoke(() => App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_FileNameInvalid, Enum_MessageBoxIcon.Warning));
                }
            }

            // The dock layout is refreshed only when the project has an SFC or a CodeSys part.
            if (this.Pro.IsExistSfc() || this.Pro.CodeSys != null)
            {
                App.MW.UpdateDock();
            }
            // The UDV project is created last, once the PLC project is complete.
            if (dialogx.IsUDV)
            {
                this.UDVProjectCreate(null, false);
            }
        }

        /// <summary>
        /// The old project is replaced only inside the callback passed to QuestSave, so nothing
        /// changes unless that callback runs.
        /// </summary>
        public void CreateProject()
        {
            this.QuestSave(() => { this.Pro = new Draverio.Core.Project(); this.Pro.InitializePlane(); });
        }

        public void OpenProject(string filename)
        {
            // Background mode skips the save question and the file analysis and loads
            // synchronously. A loader is attached only when it accepts the file.
            if (this.Backwork)
            {
                try
                {
                    this.Pro = new Draverio.Core.Project();
                    this.Pro.Filename = filename;
                    this.Pro.InitializePlane();
                    var loader = new Draverio.Files.SR3.SR3Loader();
                    if (loader.Assert(filename)) { this.Pro.SR3Loader = loader; }
                    this.Pro.LoadSync();
                }
                catch (Exception exception) { App.MW.ShowError(exception.Message); this.isbackuploaded = false; this.backupfile = null; }
            }
            else
            {
                this.QuestSave(() =>
                {
                    // The current project is replaced by an empty one carrying the file name
                    // before analysis, so every branch below starts from that project, including
                    // the one that returns early with advice.
                    this.Pro = new Draverio.Core.Project();
                    this.Pro.Filename = filename;
                    this.Pro.InitializePlane();

                    Draverio.Files.Analyzed.ProjectAnalyzed _analyzed = new Draverio.Files.Analyzed.ProjectAnalyzed();
                    Draverio.Common.Files.Analyzed.IProjectAnalyzed analyzed = null;
                    analyzed = _analyzed.AnalysisFile(filename);

                    // A non-empty message list marks the file as suspect. In that case the static
                    // high-confidence flag chooses between applying the damaged-component lists
                    // directly and the two fallbacks.
                    if (analyzed.Message.Count > 0)
                    {
                        if (MainCore.applyhighconfidence)
                        {
                            // If the library step or the motion control step returns false,
                            // opening stops before the analysis is applied.
                            if (!this.ExecuteLibrarySafe(analyzed.DamagedLibraries)){ return; }
                            if (!this.ExecuteMotionControlSafe(analyzed.DamagedMotionControl)){ return; }
                            _analyzed.ApplyAnalyzed();
                            MainCore.MW.BeginAnimation(3000);
                            // For .smart7 files, break points come from a matching .oel file; the
                            // Substring drops the 7-character ".smart7" extension. Example:
                            // "a.smart7" becomes "a.oel".
                            if (filename.EndsWith(".smart7"))
                                this.LoadBreakPointsFromOelAssistFile(filename.Substring(0, filename.Length - 7) + ".oel");
                        }
                        else
                        {
                            // Opens started from the open button or the recent list, and not from
                            // the ExplosBin click, get advice and a message box and then stop.
                            // Both source flags are cleared first, so the next attempt does not
                            // take this path again.
                            if ((MainCore.isnotfromscanner || MainCore.isfromrecentlst) && !MainCore.isclickExplosBin)
                            {
                                //只有点击打开按钮和recentDialog才会弹出
                                MainCore.isnotfromscanner = false;
                                MainCore.isfromrecentlst = false;
                                MainCore.MW.ShowUnder("程序存在问题，已为您自动优化，方法：【工具箱】-【强制转高信度打开】");
                                StringBuilder sb = new StringBuilder();
                                sb.Append("项目文件为存在疑似损坏的样枋文件，建议尝试：\r\n");
                                sb.Append("  1.使用最新版本的SAMDRAW或GXWORKS3打开.\r\n");
                                sb.Append("  2.如程序可正常成功地显示请尝试：【程序】-【工程转换】功能：\r\n");
                                sb.Append("       将微软类型转换为Quicktype；然后再转回去，即此时应该正常打开了\r\n");
                                sb.Append("  3.如程序不可正常显示设备或详情，请尝试：【程序】-【工程修复】，修复完成后再转换\r\n");
                                sb.Append("  4.上述方法均无法修复请意见反馈");
                                Draverio.Common.MessageBoxs.MessageBox.Show(sb.ToString());
                                return;
                            }
                            else
                            {
                                // Otherwise project eventing is turned off, sync work starts and
                                // the main window is disabled. The reload then runs on an MThread
                                // named "ReloadProject", which gets the file name under the key
                                // "FileName".
                                this.Pro.DisableEventing = true;
                                this.Pss.WorkState = Enum_WorkingStateSync.Start;
                                this.Pss.WorkSync();
                                Draverio.Common.App.MW.IsEnabled = false;
                                Draverio.Common.Threading.MThreadEventHandler MyThreadBodyHandle = ReloadProjectSafe;
                                Draverio.Common.Threading.MThreadEventArgs e = new Draverio.Common.Threading.MThreadEventArgs();
                                e.Add("FileName", filename);
                                App.MThreads.Add(new Draverio.Common.Threading.MThread(this, "ReloadProject", MyThreadBodyHandle, e));

                            }
                        }
                    }
                    else
                    {
                        // A clean analysis uses the normal library and motion control lists, then
                        // applies the same steps as the high-confidence branch.
                        if (!this.ExecuteLibrarySafe(analyzed.Libraries)){ return; }
                        if (!this.ExecuteMotionControlSafe(analyzed.MotionControls)){ return; }
                        _analyzed.ApplyAnalyzed();
                        MainCore.MW.BeginAnimation(3000);
                        if (filename.EndsWith(".smart7"))
                            this.LoadBreakPointsFromOelAssistFile(filename.Substring(0, filename.Length - 7) + ".oel");
                    }
                });
            }
        }
        public void OpenUpload(string filename)
        {
            // Convenience overload that opens an upload with an empty attachment list.
            this.OpenUpload(filename, new List<Draverio.Common.Files.FileAttached>());
        }

        #endregion
        #endregion

        #region 备份文件读取

        /// <summary>
        /// 备份文件，内容(D2099的值 + 上一个文件);
        /// </summary>
        internal Draverio.Common.Files.DatedFile backupfile;
        /// <summary>
        /// Set false on a failed background open, together with clearing backupfile.
        /// </summary>
        internal bool isbackuploaded;
        internal bool isbackupsaved;
        #endregion

        #region 触发器和计时器
        private int tick;
        #endregion

        #region 便捷访问
        /// <summary>
        /// Reuse pools. Dispose aborts the task threads of the route and robot players held here.
        /// </summary>
        private List<GCodeTextEditor> unused_gcodeeditors;
        private List<RouteMediaPlayer> unused_routereplayers;
        private List<RobotMediaPlayer> unused_robotreplayers;
        #endregion

        #region 其他事件的处理

        /// <summary>
        /// A HashSet keeps each ladder view registered at most once for event listening.
        /// </summary>
        private HashSet<ILadView> _eventlistened_ladviews;
        private HashSet<IGXW3LadView> _eventlistened_gxw3ladviews;
        #endregion

        #region MainCore2

        #region 杂项内容

        private int finalize_check_tick;
        #endregion

        #region 旧模态窗口
        /// <summary>
        /// One reusable instance per dialog kind. _NewDialog_Step0 reads newprojdialog and shows
        /// newpoudialog; the other instances are used elsewhere in the class.
        /// </summary>
        internal Draverio.Dialogs.Creators.ProjectCreator projcreator;
        internal Draverio.Dialogs.Projects.NewProjectDialog newprojdialog;
        internal Draverio.Dialogs.Projects.ImportDialog importdialog;
        internal Draverio.Dialogs.Projects.ExportDialog exportdialog;
        internal Draverio.Dialogs.Configs.Views.ConfigImportDialog configimportdialog;
        internal Draverio.Dialogs.Configs.Views.ConfigExportDialog configexportdialog;
        internal Draverio.Dialogs.Projects.DownloadDialog downloaddialog;
        internal Draverio.Dialogs.Projects.UploadDialog uploaddialog;
        internal Draverio.Dialogs.Projects.ProjectParamsDialog paramsdialog;
        internal Draverio.Dialogs.Configs.AppConfigDialog configdialog;
        internal Draverio.Dialogs.Configs.Ports.PortSettingDialog portdialog;
        internal Draverio.Dialogs.Configs.Nets.NetSettingDialog netdialog;
        internal Draverio.Dialogs.Configs.Ports.IapSettingDialog iapdialog;
        internal Draverio.Dialogs.Configs.Nets.NetAdvancedSettingDialog netadvancedsettingdialog;
        internal Draverio.Dialogs.Projects.CommTestDialog commtestdialog;
        internal Draverio.Dialogs.Projects.CommDetectDialog commdetectdialog;
        internal Draverio.Dialogs.Applications.AboutDialog aboutdialog;
        internal Draverio.Dialogs.Catchs.PlcCatchDialog plcinfodialog;
        internal Draverio.Dialogs.Catchs.PlcHardfaultDialog plchardfaultdialog;
        internal Draverio.Dialogs.Toplines.ToplineCommandConfigDialog topsetdialog;
        internal Draverio.Dialogs.Progresses.ProgressScheduleDialog schedialog;
        internal Draverio.Dialogs.Projects.Modbuses.CreateModbusDialog modbusdialog;
        internal Draverio.Dialogs.Projects.Modbuses.CreateSDOModbusDialog sdomodbusdialog;
        internal Draverio.Dialogs.Projects.LadExDialog ladexdialog;
        internal Draverio.Dialogs.Projects.FolderDialog folderdialog;
        internal Draverio.Dialogs.Projects.ProjTreeFolderPasswordInputDialog folderpassworddialog;
        internal Draverio.Dialogs.Projects.OpeningNoticeDialog openingnoticedialog;
        internal Draverio.Dialogs.Projects.VersionMessageDialog versionmessagedialog;
        internal Draverio.Dialogs.Projects.Planes.PolylineSystemDialog planedialog;
        internal Draverio.Dialogs.Projects.PlsBlocks.PlsBlockDialog plsblkdialog;
        internal Draverio.Dialogs.Projects.BackupReloadDialog backupdialog;
        internal Draverio.Dialogs.Projects.Ladders.ECAMSelectDialog ecamselectdialog;
        internal Draverio.Dialogs.Projects.Ladders.TECAMDataSetSelectDialog tecamselectdialog;
        internal Draverio.Dialogs.Projects.Ladders.TECAMLoadFromCADDialog tecamloadcaddialog;
        internal Draverio.Dialogs.Projects.DownloadSuperiorDialog downsuperdialog;
        internal Draverio.Dialogs.Projects.Downloads.GenerateUsbFileDialog genusbdialog;
        internal Draverio.Dialogs.Projects.Ladders.LadUnitParamsDialog ladunitparadialog;
        internal Draverio.Dialogs.Projects.Ladders.LadUnitParamsFuncDialog ladunitparafuncdialog;
        internal Draverio.Dialogs.Projects.Ladders.LadUnitWriteValueDialog ladunitwvdialog;
        internal Draverio.Dialogs.Projects.Ladders.LadExSubCreateDialog subcreatedialog;
        internal Draverio.Dialogs.Projects.Params.ExMods.ExModDetectReportDialog exmodreportdialog;
        internal Draverio.Dialogs.Printers.PrinterPageDialog printerpagedialog;
        internal Draverio.Dialogs.Projects.PrinterSelectDialog printerselectdialog;
        internal Draverio.Dialogs.Printers.HelpDocumentPrintSettingDialog hdprintdialog;
        internal Draverio.Dialogs.CodeSys.InputPasswordDialog inputpswddialog;
        internal Draverio.Dialogs.CodeSys.SettingPasswordDialog setpswddialog;
        internal Draverio.Dialogs.Projects.Ladders.LadNetLabelCreateDialog nbldialog0;
        internal Draverio.Dialogs.Projects.Ladders.LadNetLabelEditDialog nbldialog1;
        internal Draverio.Dialogs.CodeSys.NewPouDialog newpoudialog;
        internal Draverio.Dialogs.CodeSys.SelectBlockDialog selblkdialog;
        internal Draverio.Dialogs.CodeSys.DeclearVariableDialog decvardialog;
        internal Draverio.Dialogs.CodeSys.MonitorExpressionOperationDialog moexpdialog;
        internal Draverio.View.CodeSys.Libraries.CsLibraryCreateDialog cslibdialog0;
        internal Draverio.View.CodeSys.Libraries.CsLibraryCreateDialogEx cslibdialog1;
        internal Draverio.View.CodeSys.Libraries.CsLibraryResourcesDialog cslibdialog2;
        internal Draverio.View.GXWorks3.Units.GXW3UnitSelector gxw3unitselector;
        internal Draverio.View.GXWorks3.Units.GXW3PasteMore gxw3pastemore;
        internal Draverio.View.GXWorks3.Comments.GXW3Commentor gxw3commentor;
        internal Draverio.View.GXWorks3.Comments.GXW3LineCommentor gxw3linecommentor;
        internal Draverio.Dialogs.Projects.Ladders.GotoStepDialog gotodialog;
        internal Draverio.Dialogs.Projects.Ladders.LadAttributeDialog ladattrsdialog;
        internal Draverio.Dialogs.Projects.FuncBlocks.FuncBlockAttributeDialog fbkattrsdialog;
        internal Draverio.Dialogs.Projects.STs.StBlockAttrDialog stattrsdialog;
        internal Draverio.Dialogs.Projects.ValInitPlcLoadDialog viplcloaddialog;
        /// <summary>
        /// The only non-dialog member of this group: a loader kept next to the dialog that goes
        /// with it.
        /// </summary>
        internal Draverio.Core.Programs.Values.ValInitPlcLoader viplcloader;
        internal Draverio.Dialogs.Projects.SearchDialog searchdialog;
        internal Draverio.Dialogs.Libraries.LibraryPackDialog libpackdialog;
        internal Draverio.Common.UI.Colors.MBrushDialog mbrushdialog;
        internal Draverio.View.UDVs.Dialogs.UDVProjectSettingDialog udvprodialog;
        internal Draverio.View.UDVs.Dialogs.UDVScreenSettingDialog udvscreendialog;
        internal Draverio.View.UDVs.Editors.Dialogs.UDVObjectDialog udvobjdialog;
        internal Draverio.View.UDVs.Editors.Dialogs.UDVPanelDialog udvpaneldialog;
        internal Draverio.View.UDVs.Editors.Dialogs.UDVMisleadingDetermineDialog udvmisdialog;
        internal Draverio.View.UDVs.Editors.Dialogs.UDVMultiCopyDialog udvmulcpdialog;
        internal Draverio.View.UDVs.Histories.Dialogs.UDVHistoryDialog udvhistorydialog;
        internal Draverio.View.UDVs.Editors.Dialogs.UDVImageResourceViewer udvimageresviewer;
        internal Draverio.View.UDVs.Editors.Dialogs.UDVTextResourceViewer udvtextresviewer;
        internal Draverio.View.UDVs.Editors.Dialogs.UDVTextResourceAddDialog udvtextresadddialog;
        internal Draverio.View.UDVs.Dialogs.StopUDVWithOthersDialog udvstopdialog;
        internal Draverio.Dialogs.GCodes.GModel2DTransformDialog m2dtrandialog;
        internal Draverio.Dialogs.GCodes.GMediaExportDialog gmexportdialog;
        internal Draverio.View.UDVs.Alerts.Dialogs.UDVBitAlertDialog udvbitalertdialog;
        internal Draverio.View.UDVs.Alerts.Dialogs.UDVCmpAlertDialog udvcmpalertdialog;
        internal Draverio.View.UDVs.Alerts.Dialogs.UDVDisAlertDialog udvdisalertdialog;
        internal Draverio.View.MotionControls.Dialogs.EtherCatSelectDialog ethercatdialog;
        internal Draverio.View.CAD.Dialogs.CADImageDrawer2WaitDialog cadwaitdialog;
        internal Draverio.Dialogs.Projects.RecentFileListDialog recentdialog;
        internal Draverio.Upgrates.UpgrateDialog upgratedialog;
        internal Draverio.Dialogs.Projects.Accessments.MemoryAccessmentDialog memaccdialog;
        internal Draverio.Dialogs.Authorizes.RemoteAuthorizeDialog authdialog;
        internal Draverio.Dialogs.Projects.Values.ValElemMultiAddDialog valmultiadddialog;
        internal Draverio.Translators.XD.Remap.XDValueRemapDialog xdvalremapdialog;
        internal Draverio.Dialogs.Projects.Detects.DetectNetworkResultDialog netdevresdialog;
        internal Draverio.Dialogs.Projects.STs.StErrorFixingDialog stfixdialog;
        internal Draverio.Dialogs.Projects.Values.StringRWDialog strrwdialog;
        internal Draverio.Dialogs.Projects.Values.ValInfoMoveDialog vimovedialog;
        #endregion

        #endregion
    }//class
}//ns
