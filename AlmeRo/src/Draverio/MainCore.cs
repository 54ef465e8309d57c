using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Draverio.AIO;
using Draverio.Common;
using Draverio.Common.AIO;
using Draverio.Common.CAD;
using Draverio.Common.Collection;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Comm.Uploads;
using Draverio.Common.Compares;
using Draverio.Common.Compile;
using Draverio.Common.Files;
using Draverio.Common.Files.Serializes;
using Draverio.Common.IO;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Libraries;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.PlsBlocks;
using Draverio.Common.Programs.Smart7;
using Draverio.Common.Programs.Syncs;
using Draverio.Common.Simulate;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Executes;
using Draverio.Common.UDVs.Plugins;
using Draverio.Common.Wizard;
using Draverio.Core.CAD;
using Draverio.Core.CodeSys;
using Draverio.Core.CodeSys.Libraries.Compiled;
using Draverio.Core.Compares;
using Draverio.Core.Compile;
using Draverio.Core.MotionControls;
using Draverio.Core.MotionControls.Parser.ESI;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.PlsBlocks;
using Draverio.Core.Programs.STs;
using Draverio.Core.Programs.Syncs;
using Draverio.Core.Programs.Values;
using Draverio.Dialogs;
using Draverio.Dialogs.Applications;
using Draverio.Dialogs.Authorizes;
using Draverio.Dialogs.Catchs;
using Draverio.Dialogs.CodeSys;
using Draverio.Dialogs.Configs.Nets;
using Draverio.Dialogs.Configs.Ports;
using Draverio.Dialogs.Configs.Views;
using Draverio.Dialogs.Creators;
using Draverio.Dialogs.GCodes;
using Draverio.Dialogs.Libraries;
using Draverio.Dialogs.Projects;
using Draverio.Dialogs.Projects.Detects;
using Draverio.Dialogs.Projects.Downloads;
using Draverio.Dialogs.Projects.FuncBlocks;
using Draverio.Dialogs.Projects.Ladders;
using Draverio.Dialogs.Projects.Modbuses;
using Draverio.Dialogs.Projects.PlsBlocks;
using Draverio.Dialogs.Projects.STs;
using Draverio.Dialogs.Projects.Values;
using Draverio.Dialogs.Toplines;
using Draverio.Extensions;
using Draverio.Files.SR3;
using Draverio.GCode;
using Draverio.LLM.Stls;
using Draverio.LLM.Values;
using Draverio.Simulate;
using Draverio.Translators;
using Draverio.Translators.XD;
using Draverio.Translators.XD.Remap;
using Draverio.Upgrates;
using Draverio.UDVs.Objects;
using Draverio.View.CAD;
using Draverio.View.CAD.Dialogs;
using Draverio.View.CodeSys;
using Draverio.View.CodeSys.Libraries;
using Draverio.View.GCode;
using Draverio.View.GCode.Routes;
using Draverio.View.GXWorks3.Comments;
using Draverio.View.GXWorks3.Units;
using Draverio.View.MotionControls.Dialogs;
using Draverio.View.UDVs;
using Draverio.View.UDVs.Alerts.Dialogs;
using Draverio.View.UDVs.Editors.Dialogs;
using Draverio.View.UDVs.Histories.Dialogs;

namespace Draverio
{
    public partial class MainCore : Draverio.Common.IMainCore, System.IDisposable
    {
        /// <summary>
        /// 是否由后台处理事项
        /// </summary>
        private bool backwork;
        /// <summary>
        /// 是否由后台处理事项
        /// </summary>
        public bool Backwork { get { return backwork; } }

        /// <summary>
        /// 取回通信系统
        /// </summary>
        internal Draverio.Comm.CommSystem com;
        /// <summary>
        /// 取回通信系统
        /// </summary>
        public Draverio.Common.Comm.ICommSystem Com { get { return com; } }

        /// <summary>
        /// 取回通信任务管理器
        /// </summary>
        internal CommRunner comrunner;
        /// <summary>
        /// 取回通信任务管理器
        /// </summary>
        public Draverio.Common.Comm.ICommRunner ComRunner { get { return comrunner; } }

        /// <summary>
        /// 取回通信回显管理器
        /// </summary>
        internal CommViewer comviewer;
        /// <summary>
        /// 取回通信回显管理器
        /// </summary>
        public Draverio.Common.Comm.ICommViewer ComViewer { get { return comviewer; } }

        /// <summary>
        /// 取回程序编译系统
        /// </summary>
        internal Draverio.Core.Compile.CompileSystem cpl;
        /// <summary>
        /// 取回程序编译系统
        /// </summary>
        public Draverio.Common.Compile.ICompileSystem Cpl { get { return cpl; } }

        /// <summary>
        /// 取回程序仿真系统
        /// </summary>
        internal SimulateSystem sim;
        /// <summary>
        /// 取回程序仿真系统
        /// </summary>
        public Draverio.Common.Simulate.ISimulateSystem Sim { get { return sim; } }

        /// <summary>
        /// 取回程序同步系统
        /// </summary>
        internal Draverio.Core.Programs.Syncs.ProgramSyncSystem pss;
        /// <summary>
        /// 取回程序同步系统
        /// </summary>
        public Draverio.Common.Programs.Syncs.IProgramSyncSystem Pss { get { return pss; } }

        /// <summary>
        /// 取回快捷键向导系统
        /// </summary>
        internal Draverio.Wizard.WizardSystem ws;
        /// <summary>
        /// 取回快捷键向导系统
        /// </summary>
        public IWizardSystem WS { get { return ws; } }

        /// <summary>
        /// 全局设置模块
        /// </summary>
        internal Draverio.Common.GlobalSetting gs;
        /// <summary>
        /// 全局设置模块
        /// </summary>
        public Draverio.Common.GlobalSetting GS { get { return gs; } }

        /// <summary>
        /// 取回对话框执行器
        /// </summary>
        internal Draverio.Dialogs.DialogRunner dr;
        /// <summary>
        /// 取回对话框执行器
        /// </summary>
        public Draverio.Dialogs.DialogRunner DR { get { return dr; } }

        /// <summary>
        /// 所属的通信测试器
        /// </summary>
        internal CommTestor comtestor;
        /// <summary>
        /// 所属的通信测试器
        /// </summary>
        public ICommTestor ComTestor { get { return comtestor; } }

        /// <summary>
        /// 取得下载执行器
        /// </summary>
        internal DownloadRunner downrunner;
        /// <summary>
        /// 取得下载执行器
        /// </summary>
        public IDownloadRunner DownRunner { get { return downrunner; } }

        /// <summary>
        /// 取得上载执行器
        /// </summary>
        internal UploadRunner uprunner;
        /// <summary>
        /// 取得上载执行器
        /// </summary>
        public IUploadRunner UpRunner { get { return uprunner; } }

        /// <summary>
        /// 取得下级下载系统
        /// </summary>
        internal DownloadSuperiorSystem downsuper;
        /// <summary>
        /// 取得下级下载系统
        /// </summary>
        public IDownloadSuperiorSystem DownSuper { get { return downsuper; } }

        /// <summary>
        /// 取得IP同步器
        /// </summary>
        internal IPSynchronizer ipsyncer;
        /// <summary>
        /// 取得IP同步器
        /// </summary>
        public IIPSynchronizer IPSynchronizer { get { return ipsyncer; } }

        /// <summary>
        /// 取得扩展模块探测器
        /// </summary>
        internal ExpansionDetector expadector;
        /// <summary>
        /// 取得扩展模块探测器
        /// </summary>
        public IExpansionDetector ExpaDector { get { return expadector; } }

        /// <summary>
        /// 通用工程比较器
        /// </summary>
        internal ProjectComparer procomparer;
        /// <summary>
        /// 通用工程比较器
        /// </summary>
        public Draverio.Common.Compares.IProjectComparer ProComparer { get { return procomparer; } set { procomparer = (ProjectComparer)value; } }

        /// <summary>
        /// 取得打印机页面
        /// </summary>
        internal Draverio.Printers.PrinterPage printerpage;
        /// <summary>
        /// 取得打印机页面
        /// </summary>
        public Draverio.Common.Printers.IPrinterPage PrinterPage { get { return printerpage; } }

        /// <summary>
        /// 取得帮助文档
        /// </summary>
        internal Draverio.Printers.HelpDocs.HDParams hdparams;
        /// <summary>
        /// 取得帮助文档
        /// </summary>
        public Draverio.Common.Printers.HelpDocs.IHDParams HDParams { get { return hdparams; } }
        
        /// <summary>
        /// 取得组态库资源
        /// </summary>
        internal Draverio.Core.CodeSys.Libraries.Compiled.CsLibraryResources cslibs;
        /// <summary>
        /// 取得组态库资源
        /// </summary>
        public Draverio.Common.Programs.CodeSys.Libraries.Compiled.ICsLibraryResources CsLibs { get { return cslibs; } }

        /// <summary>
        /// 取得UDV插件
        /// </summary>
        internal Draverio.UDVs.Plugins.UDVPluginsManager plugins = new Draverio.UDVs.Plugins.UDVPluginsManager();
        /// <summary>
        /// 取得UDV插件
        /// </summary>
        public IUDVPluginsManager Plugins { get { return plugins; } }

        /// <summary>
        /// 取得扩展
        /// </summary>
        internal Draverio.Extensions.ExtensionManager exts;
        /// <summary>
        /// 取得扩展
        /// </summary>
        public Draverio.Extensions.Interfaces.IExtensionManager Exts { get { return exts; } }

        /// <summary>
        /// 跨程序绘制管道
        /// </summary>
        internal MitarixDrawPipe sdp;
        /// <summary>
        /// 跨程序绘制管道
        /// </summary>
        public Draverio.Common.AIO.IMitarixDrawPipe SDP { get { return sdp; } }

        /// <summary>
        /// USB切换器
        /// </summary>
        private UsbSwitcher usbswi;
        /// <summary>
        /// USB切换器
        /// </summary>
        public UsbSwitcher UsbSwitcher { get { return usbswi; } }
        /// <summary>
        /// The explicit interface member lets the public property keep its concrete UsbSwitcher
        /// type while still satisfying IMainCore's IUsbSwitcher member.
        /// </summary>
        Common.Comm.IUsbSwitcher Common.IMainCore.UsbSwitcher { get { return UsbSwitcher; } }

        /// <summary>
        /// 工程
        /// </summary>
        private IProject pro;
        /// <summary>
        /// 工程
        /// </summary>
        public IProject Pro { get { return pro; } internal set { _SetPro(value); } }

        /// <summary>
        /// 帮助文档工程
        /// </summary>
        private IProject helppro;
        /// <summary>
        /// 帮助文档工程
        /// </summary>
        public IProject HelpPro { get { return helppro; } }

        /// <summary>
        /// 比较工程
        /// </summary>
        private IProject cmppro;
        /// <summary>
        /// 比较工程
        /// </summary>
        public IProject CmpPro { get { return cmppro; } internal set { cmppro = value; } }

        /// <summary>
        /// 获得GXWorks3工程投影器
        /// </summary>
        private Draverio.View.GXWorks3.GXW3Projectilize gxw3pro;
        /// <summary>
        /// 获得GXWorks3工程投影器
        /// </summary>
        public Draverio.Common.Programs.GXWorks3.IGXW3Projectilize GXW3Pro { get { return gxw3pro; } }

        /// <summary>
        /// 获得Smart7工程投影器
        /// </summary>
        private Draverio.View.Smart7.S7Projectilize s7pro;
        /// <summary>
        /// 获得Smart7工程投影器
        /// </summary>
        public Draverio.Common.Programs.Smart7.IS7Projectilize S7Pro { get { return s7pro; } }

        /// <summary>
        /// MitarixPro的IDE结构绑定器
        /// </summary>
        private BinderFromMitarixProIDE samprobinder;
        /// <summary>
        /// MitarixPro的IDE结构绑定器
        /// </summary>
        public BinderFromMitarixProIDE MitarixProBinder { get { return samprobinder; } }

        /// <summary>
        /// ESI资源管理器
        /// </summary>
        private Draverio.Core.MotionControls.Parser.ESI.ESIResourcesManager esi;
        /// <summary>
        /// ESI资源管理器
        /// </summary>
        public Draverio.Common.MotionControls.Parser.ESI.IESIResourcesManager ESI { get { return esi; } }

        /// <summary>
        /// 取回CAD参考
        /// </summary>
        private Draverio.Common.CAD.ICAD cad;
        /// <summary>
        /// 取回CAD参考
        /// </summary>
        public Draverio.Common.CAD.ICAD CAD { get { return cad; } internal set { _SetCAD(value); } }

        /// <summary>
        /// 取回CAD人为动作管理器
        /// </summary>
        private Draverio.Core.CAD.Routes.CADManuActionManager cadmam;
        /// <summary>
        /// 取回CAD人为动作管理器
        /// </summary>
        public Draverio.Common.CAD.Routes.ICADManuActionManager CADMAM { get { return cadmam; } }

        /// <summary>
        /// 取回CAD人为刀具管理器
        /// </summary>
        private Draverio.Core.CAD.Routes.CADManuKnifeManager cadmkm;
        /// <summary>
        /// 取回CAD人为刀具管理器
        /// </summary>
        public Draverio.Common.CAD.Routes.ICADManuKnifeManager CADMKM { get { return cadmkm; } }

        /// <summary>
        /// 正在编辑的功能块图片
        /// </summary>
        private IPlsBlockImage editingimage;
        /// <summary>
        /// 正在编辑的功能块图片
        /// </summary>
        public Draverio.Common.Programs.PlsBlocks.IPlsBlockImage EditingImage { get { return editingimage; } set { _SetEditingImage(value); } }

        /// <summary>
        /// 正在编辑的梯形图段部分作为CAD形式
        /// </summary>
        private ILadEx editingladexascad;
        /// <summary>
        /// 正在编辑的梯形图段部分作为CAD形式
        /// </summary>
        public ILadEx EditingLadExAsCAD { get { return editingladexascad; } set { _SetEditingLadExAsCAD(value); } }

        /// <summary>
        /// 取得当前打开的UDV工程数据
        /// </summary>
        private IUDVProject udv;
        /// <summary>
        /// 取得当前打开的UDV工程数据
        /// </summary>
        public IUDVProject UDV { get { return udv; } internal set { _SetUDV(value); } }

        /// <summary>
        /// 是否为仅帮助模式
        /// </summary>
        bool IMainCore.IsHelpOnly { get { return false; } }

        /// <summary>
        /// 是否处于对比详情上载状态
        /// </summary>
        private bool iscompareupload;
        /// <summary>
        /// 是否处于对比详情上载状态
        /// </summary>
        public bool IsCompareUpload { get { return iscompareupload; } set { iscompareupload = value; } }

        /// <summary>
        /// 是否处于比较详情准备状态
        /// </summary>
        private bool iscompareprepare;
        /// <summary>
        /// 是否处于比较详情准备状态
        /// </summary>
        public bool IsComparePrepare { get { return iscompareprepare; } set { iscompareprepare = value; } }

        /// <summary>
        /// 关闭前所做的事项
        /// </summary>
        private System.Action closetodo;

        /// <summary>
        /// 取回部分数值备份文件
        /// </summary>
        internal DatedFile backupfile;
        /// <summary>
        /// 部分数值备份文件是否已经上传
        /// </summary>
        internal bool isbackuploaded;
        /// <summary>
        /// 部分数值备份文件是否已经保存
        /// </summary>
        internal bool isbackupsaved;

        /// <summary>
        /// 判断工程打开后是否必须编译程序
        /// </summary>
        /// <returns>返回是否必须</returns>
        private bool MustCompileAfterOpenned()
        {
            // In background work, compiling after opening depends only on the start info: it is
            // required only for Compile or CompileAutoClose, and a missing start info means no
            // compile. Interactively, the global FirstOpenCompile setting decides.
            if (Backwork)
                return App.MitarixDrawStartInfo != null && (App.MitarixDrawStartInfo.Code == MitarixDrawCode.Compile || App.MitarixDrawStartInfo.Code == MitarixDrawCode.CompileAutoClose);
            else
                return gs.FirstOpenCompile;
        }

        /// <summary>
        /// 设置工程
        /// </summary>
        /// <param name="value">设置值</param>
        protected void _SetPro(IProject value)
        {
            // Setting the same project again is a no-op. Without this check, events would be
            // unhooked and re-hooked, and the viewport list and error display would be rebuilt for
            // nothing.
            if (pro == value) return;
            // The old project is unhooked before the swap so that its progress, ladder-collection
            // and selection events no longer reach this core. Each -= here must mirror a += in the
            // block below, or handlers will pile up or leak.
            if (pro != null)
            {
                pro.ProgStart -= OnProjectProgressStart;
                pro.ProgEnd -= OnProjectProgressEnd;
                pro.LadChanged -= OnLadCollectionChanged;
                // The null-conditional applies only to the outgoing project. The new project's
                // VS.MonitorViewports is used without a null check below, so it must exist by the
                // time the project is assigned.
                pro.VS.MonitorViewports?.Clear();
                // Selection handlers are attached per ladder, so they are removed per ladder over
                // the same Lads collection that was subscribed.
                foreach (ILad lad in pro.Lads)
                    lad.Select.SelectChanged -= OnLadSelectionChanged;
            }
            // The field is assigned before subscribing, so every handler attached below belongs to
            // the new project.
            pro = value;
            if (pro != null)
            {
                pro.ProgStart += OnProjectProgressStart;
                pro.ProgEnd += OnProjectProgressEnd;
                pro.LadChanged += OnLadCollectionChanged;
                // Every monitoring viewport is registered on the new project: ladder views, the SV
                // view, the main window's value element and value monitor panes, the project's own
                // VPS, PLC performance and CDBG views, the PV views and the UDV executors.
                App.LV.ForEach(_lv => pro.VS.MonitorViewports.Add(_lv));
                pro.VS.MonitorViewports.Add(App.SV);
                pro.VS.MonitorViewports.Add(App.MW.ValElem);
                pro.VS.MonitorViewports.Add(App.MW.ValMoni);
                pro.VS.MonitorViewports.Add(pro.VPS);
                pro.VS.MonitorViewports.Add(pro.PlcPerformance);
                pro.VS.MonitorViewports.Add(pro.CDBG);
                App.PV.ForEach(_pv => pro.VS.MonitorViewports.Add(_pv));
                App.UDVExec.ForEach(_ue => pro.VS.MonitorViewports.Add(_ue));
                foreach (ILad lad in pro.Lads)
                    lad.Select.SelectChanged += OnLadSelectionChanged;
            }

            // Unit types are reinitialized only when a project was actually set and no compare
            // preparation is in progress. Closing a project (value null) or preparing a compare
            // skips this whole block.
            if (Pro != null && !this.IsComparePrepare)
            {
                foreach (LadUnitType LenUnitType in LadUnitType.List)
                {
                    // IsInfoMasked is switched on for the duration of each unit type's
                    // initialization and off again right after. The true/false pair must stay
                    // around each type's calls.
                    Pro.VS.IsInfoMasked = true;
                    LenUnitType.V3Initialize();
                    LenUnitType.InvalidateArguments();
                    Pro.VS.IsInfoMasked = false;
                }

                foreach (FbdUnitType type in FbdUnitType.List)
                {
                    Pro.VS.IsInfoMasked = true;
                    type.InvalidateArguments();
                    Pro.VS.IsInfoMasked = false;
                }

                foreach (Draverio.View.GXWorks3.Units.GXW3UnitFormat format in Draverio.View.GXWorks3.GXW3LadCore.UnitList)
                {
                    format.InitializeInputors();
                }
            
                // And and Or are invalidated once more after the loop, and this second pass runs
                // outside the info mask.
                FbdUnitType.And.InvalidateArguments();
                FbdUnitType.Or.InvalidateArguments();
            }

            // The steps from here on run on every real project change, including a change to null,
            // so the error list, main window, corporate styling and PLC value-type registrations
            // are reset even when no project stays open.
            App.DAS.Clear();
            App.MW.ApplyErrorItems(new object[0]);
            // MW is App.MW cast with "as", so it is null whenever the main window is not a
            // MainWindow instance. Every MW access in this class is guarded for that reason.
            if (MW != null) MW.Project = value;
            ProjectOtherCorpoFinalize();
            UDVPlcValue.UninstallPlcValType();
            Draverio.Core.MotionControls.LadderAxis.LadderAxisMonitor.UninstallPlcValType();

            // Each newly set project receives its own fresh set of LLM helpers. The locator starts
            // from an empty string.
            if (pro != null)
            {
                pro.JSON_Locator_Interf = new Draverio.LLM.Stls.LLM_StlLocateJSON(string.Empty);
                pro.LLM_StlChecker = new Draverio.LLM.Stls.LLM_StlChecker();
                pro.LLM_StlFixer = new Draverio.LLM.Stls.LLM_StlFixer();
                pro.LLM_ValRemapper = new Draverio.LLM.Values.LLM_ValRemapper();
                pro.LLM_GoodCut = new Draverio.LLM.Ladders.LLM_LadGoodCut();
            }

        }
        /// <summary>
        /// 设置CAD参考
        /// </summary>
        /// <param name="value">设置值</param>
        protected void _SetCAD(Draverio.Common.CAD.ICAD value)
        {
            if (cad == value) return;
            // Before the CAD reference changes, every CAD editor leaves global mode and drops its
            // selection, so no editor keeps a selection that points into the previous CAD.
            App.CADEditor.ForEach(_editor =>
            {
                _editor.CancelGlobalMode();
                _editor.Select.Clear();
            });
            cad = value;
            if (MW != null) MW.CAD = cad;
        }

        /// <summary>
        /// 设置编辑中的功能块图片
        /// </summary>
        /// <param name="value">将要设置的值</param>
        protected void _SetEditingImage(IPlsBlockImage value)
        {
            // Unlike the CAD and UDV setters, this is a plain store, with no equality check and no
            // main-window update.
            editingimage = value;
        }
        /// <summary>
        /// 设置编辑中的梯形图段部分
        /// </summary>
        /// <param name="value">将要设置的值</param>
        protected void _SetEditingLadExAsCAD(ILadEx value)
        {
            // A plain store, like _SetEditingImage: no equality check and no main-window update.
            editingladexascad = value;
        }

        /// <summary>
        /// 设置当前的编辑的UDV工程数据
        /// </summary>
        /// <param name="value">设置值</param>
        protected void _SetUDV(IUDVProject value)
        {
            // A repeated value is ignored. Otherwise the main window is given the new UDV project,
            // or null.
            if (udv == value) return;
            udv = value;
            if (MW != null) MW.UDV = udv;
        }

        /// <summary>
        /// 新建工程：项目创建器的选择交给新建步骤0。类型键的各段定下设备系列（MotionControl、Bus）、
        /// 程序类型（PLCOpen 为 CodeSys，European 为 STL，其余梯形图）与 WithUDV；
        /// 非临时工程存到 ProjectFilename 所在的文件夹与名字。
        /// A drawing (Visualization.CAD), a UDV project (Visualization.UDV) and an extension each
        /// go to their own creator, as their commands do.
        /// </summary>
        internal void _NewCreator_Step0()
        {
            var pc = projcreator;
            if (pc.SelectedProjectType == null) return;
            var keys = pc.SelectedProjectType.Key.Split('.');
            if (pc.SelectedProjectType is ProjectExtensionType _exttype)
            {
                var info = (ExtensionPreloadInfo)_exttype.PreloadInfo;
                info.Preload(); info.LoadAssembly();
                var extension = info.Creators.Select(_creator => _creator.CreateExtension()).FirstOrDefault(_ext => _ext != null);
                if (extension == null) return;
                exts.CurrentPreloadInfo = info; exts.Current = extension;
                if (MW != null) MW.Extension = extension;
                return;
            }
            if (keys[0] == "Visualization")
            {
                if (keys[1] == "CAD") CreateIndependentCAD(); else UDVProjectCreate(null, true);
                return;
            }
            var nd = newprojdialog;
            var series = keys[0] == "MotionControl" ? Draverio.Core.Programs.Devices.DeviceSeries.MC
                : keys.Contains("Bus") ? Draverio.Core.Programs.Devices.DeviceSeries.PLC_Bus : null;
            nd.Device = (IDevice)series?.Devices.FirstOrDefault() ?? Draverio.Core.Programs.Devices.Device.List.FirstOrDefault();
            nd.ProgType = new ProgramTypeItem(keys.Contains("PLCOpen") ? Enum_ProgramType.CodeSys
                : keys.Contains("European") ? Enum_ProgramType.Stl : Enum_ProgramType.Lad);
            nd.IsUDV = keys.Contains("WithUDV");
            nd.IsPassword = false;
            nd.IsFile = !pc.IsTemporary;
            nd.FilePath = Path.GetDirectoryName(pc.ProjectFilename);
            nd.ProjectName = Path.GetFileNameWithoutExtension(pc.ProjectFilename);
            _NewDialog_Step0();
        }

        /// <summary>
        /// 新建工程的步骤0
        /// </summary>
        internal void _NewDialog_Step0()
        {
            NewProjectDialog nd = newprojdialog;

            // 新建文件部分
            string outputfile = null;
            // Any failure while testing the path shows the invalid-path message and returns before
            // DialogClose, so the new-project dialog stays open and Pro is left unchanged.
            if (nd.IsFile)
            {
                try
                {
                    const string suffix = "sr3";
                    // The file name is built from the dialog's folder, project name and the fixed
                    // suffix. For example, FilePath "D:\Work" and ProjectName "Line1" give
                    // "D:\Work\Line1.sr3".
                    outputfile = string.Format(@"{0}\{1}.{2}", nd.FilePath, nd.ProjectName, suffix);
                    string folder = Path.GetDirectoryName(outputfile);
                    if (!Directory.Exists(folder))
                        Directory.CreateDirectory(folder);

                    // The path is tested by really creating the target file and deleting it again,
                    // so an invalid name, a missing drive or a denied folder shows up here as an
                    // exception, before any project state is touched. The stream has to be closed
                    // before SafeDelete, because an open handle would block the delete.
                    var file = File.Create(outputfile);
                    if (File.Exists(outputfile))
                    {
                        file.Close();
                        outputfile.SafeDelete();
                    }
                    else
                        throw new System.IO.FileNotFoundException();
                }
                catch (Exception)
                {
                    if (MW != null ) MW.ShowError(Draverio.Common.Properties.Resources.Message_PathInvalid);
                    return;
                }
            }

            if (MW != null) MW.DialogClose();

            var device = nd.Device;              // 获得选择的设备
            // 若选择的设备不是首选设备，尝试获得优先设备
            List<IDevice> devs = new List<IDevice>(); // 列出设备及其子设备
            // The chosen device is widened to its whole family: the root device followed by its
            // children. If a child was picked, its parent is the root. nd.Device must not be null
            // here.
            if (device.Parent == null)
            {
                devs.Add(device);
                devs.AddRange(device.Children);
            }
            else
            {
                devs.Add(device.Parent);
                devs.AddRange(device.Parent.Children);
            }
            // A family member marked ForceUse takes priority; without one the root (the first
            // entry) is used. For example, for root R with children C1 and C2 where only C1 has
            // ForceUse, picking R, C1 or C2 all yield C1; with no ForceUse set they all yield R.
            device = devs.FirstOrDefault(_dev => _dev.ForceUse) ?? devs.FirstOrDefault();

            // 赋值新工程
            Pro = new Draverio.Core.Project();
            // 赋值设备
            Pro.Device = device;
            // 赋值是否使用密码
            Pro.IsPasswordEnable = nd.IsPassword;
            // A null password from the dialog is replaced by a new MD5String, so MD5Password is
            // never null after creation even when password use is off.
            Pro.MD5Password = nd.Password ?? new MD5String();
            // 赋值默认图纸集
            Pro.InitializePlane();
            // Uses the field rather than the property. It is the same object, because the Pro
            // setter above has just stored it.
            pro.InitializePlsVirtualAxis();
            // 更新修改
            Pro.UpdateProgramHashCode();
            // 更新宏列表
            Pro.CreateMacroListIfNotExists();

            // 转换程序类型为新建类型
            if (nd.ProgType.E == Draverio.Common.Programs.Ladders.Enum_ProgramType.CodeSys)
            {
                Pro.CodeSys = new Draverio.Core.CodeSys.CodeSysProject();
                Pro.Main.Name = "PLC_PRG";
                // The new-POU dialog for the renamed main program is entered on a background task
                // after a 200 ms sleep and marshalled back through DispatcherInvoke. It therefore
                // opens on the UI thread after this method has returned.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    System.Threading.Thread.Sleep(200);
                    App.MW.DispatcherInvoke(() =>
                    {
                        newpoudialog.Lad = Pro.Main;
                        if (App.MW.DialogEnter(newpoudialog)?.MessageBoxResult == Draverio.Common.MessageBoxs.Enum_MessageBoxResult.Yes)
                            Pro.Main.CreatePou(newpoudialog.SelectedPouType, newpoudialog.SelectedProgStyle);
                    });
                });
            }
            else if (nd.ProgType.E == Draverio.Common.Programs.Ladders.Enum_ProgramType.Sfc)
            {
                // An SFC project keeps its main program typed as LAD and carries the SFC as an
                // attachment. Auto-activation of the start step is switched on.
                Pro.Main.ProgType = Draverio.Common.Programs.Ladders.Enum_ProgramType.Lad;
                Pro.Main.CreateSfc();
                Pro.Main.Sfc.IsAutoActiveStart = true;
                // The main program is trimmed to its first two entries. For example, a Count of 5
                // removes 3 items starting at index 2; a Count of 2 or less is left as is.
                if (Pro.Main.Count > 2)
                {
                    Pro.Main.RemoveRange(2, Pro.Main.Count - 2);
                }
            }
            else if (nd.ProgType.E != Draverio.Common.Programs.Ladders.Enum_ProgramType.Lad)
            {
                ((Draverio.Core.Programs.Ladders.Lad)Pro.Main).CmdSyncConvertProgType(nd.ProgType.E);
            }

            // The preview styling step runs before the full styling step, after the program type
            // has been converted.
            ProjectOtherCorpoStylelizePreview();
            ProjectOtherCorpoStylelize(); 
            if (GS.ShowAllInElemList)
                Pro.VES.ShowAll();

            // 新建文件部分
            if (nd.IsFile)
            {
                // 设置文件名
                if (AssertProjectFileName(outputfile))
                {
                    // A UDV project gets an SR3Saver created with false; any other new project has
                    // its saver cleared.
                    if (nd.IsUDV)
                    {
                        Pro.SR3Saver = new SR3Saver(false);
                    }
                    else
                    {
                        Pro.SR3Saver = null;
                    }
                    Pro.Name = nd.ProjectName;
                    Pro.Filename = outputfile;
                    // Saving is queued as a Save task on the program sync system rather than
                    // done here, so the file is written asynchronously.
                    Pss.Add(new ProgramSyncTask(Enum_IProgramSyncTask.Save) { Lad = Pro.Main });
                    SetRecent();
                }
                else
                {
                    App.MW.DispatcherInvoke(() =>
                        App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_FileNameInvalid, Draverio.Common.MessageBoxs.Enum_MessageBoxIcon.Exclamation));
                }
            }

            // The dock layout is refreshed only when the new project has an SFC or a CodeSys part.
            if (Pro.IsExistSfc() || Pro.CodeSys != null) App.MW.UpdateDock();

            // The UDV project is created whenever the dialog requests one, whether or not a file
            // was chosen.
            if (nd.IsUDV)
            {
                UDVProjectCreate(null, false);
            }
        }

        /// <summary>
        /// 新建工程
        /// </summary>
        public void CreateProject()
        {
            // The project is replaced only inside the QuestSave callback. Unlike the dialog path,
            // the blank project gets no device, password or program-type conversion.
            QuestSave(() =>
            {
                Pro = new Draverio.Core.Project();
                Pro.InitializePlane();
                // The field and the property refer to the same object here, because the setter has
                // just run.
                pro.InitializePlsVirtualAxis();
            });
        }

        /// <summary>
        /// 工程创建器
        /// </summary>
        internal ProjectCreator projcreator;

        /// <summary>
        /// 打开新增工程流程窗口
        /// </summary>
        internal NewProjectDialog newprojdialog;

        /// <summary>
        /// 打开导入工程流程窗口
        /// </summary>
        internal ImportDialog importdialog;

        /// <summary>
        /// 打开导出工程窗口
        /// </summary>
        internal ExportDialog exportdialog;

        /// <summary>
        /// 打开导入配置窗口
        /// </summary>
        internal ConfigImportDialog configimportdialog;

        /// <summary>
        /// 打开导出配置窗口
        /// </summary>
        internal ConfigExportDialog configexportdialog;

        /// <summary>
        /// 打开工程下载窗口
        /// </summary>
        internal DownloadDialog downloaddialog;

        /// <summary>
        /// 打开工程上传窗口
        /// </summary>
        internal UploadDialog uploaddialog;

        /// <summary>
        /// 打开工程参数窗口
        /// </summary>
        internal ProjectParamsDialog paramsdialog;

        /// <summary>
        /// 打开程序配置窗口
        /// </summary>
        internal Draverio.Dialogs.Configs.AppConfigDialog configdialog;

        /// <summary>
        /// 打开串口设置窗口
        /// </summary>
        internal PortSettingDialog portdialog;

        /// <summary>
        /// 打开网络设置窗口
        /// </summary>
        internal NetSettingDialog netdialog;

        /// <summary>
        /// 打开串口设置窗口（烧录器模式）
        /// </summary>
        internal IapSettingDialog iapdialog;

        /// <summary>
        /// 打开网络配置高级设置窗口
        /// </summary>
        internal NetAdvancedSettingDialog netadvancedsettingdialog;

        /// <summary>
        /// 打开通信测试窗口
        /// </summary>
        internal CommTestDialog commtestdialog;

        /// <summary>
        /// 打开PLC探测器窗口
        /// </summary>
        internal CommDetectDialog commdetectdialog;

        /// <summary>
        /// 打开关于窗口
        /// </summary>
        internal AboutDialog aboutdialog;

        /// <summary>
        /// 打开PLC实时信息对话框
        /// </summary>
        internal PlcCatchDialog plcinfodialog;

        /// <summary>
        /// 打开PLC硬件错误对话框
        /// </summary>
        internal PlcHardfaultDialog plchardfaultdialog;

        /// <summary>
        /// 打开顶条命令配置窗口
        /// </summary>
        internal ToplineCommandConfigDialog topsetdialog;

        /// <summary>
        /// 打开动画进度条窗口
        /// </summary>
        internal Draverio.Dialogs.Progresses.ProgressScheduleDialog schedialog;

        /// <summary>
        /// 打开添加或更改Modbus表窗口
        /// </summary>
        internal CreateModbusDialog modbusdialog;

        /// <summary>
        /// 打开添加或更改SDO Modbus表窗口
        /// </summary>
        internal CreateSDOModbusDialog sdomodbusdialog;

        /// <summary>
        /// 打开梯形图段编辑窗口
        /// </summary>
        internal LadExDialog ladexdialog;

        /// <summary>
        /// 打开插入目录窗口
        /// </summary>
        internal FolderDialog folderdialog;

        /// <summary>
        /// 打开查看或输入目录密码窗口
        /// </summary>
        internal ProjTreeFolderPasswordInputDialog folderpassworddialog;

        /// <summary>
        /// 打开通知窗口
        /// </summary>
        internal OpeningNoticeDialog openingnoticedialog;

        /// <summary>
        /// 打开最近信息窗口
        /// </summary>
        internal VersionMessageDialog versionmessagedialog;

        /// <summary>
        /// 打开图纸系统窗口
        /// </summary>
        internal Draverio.Dialogs.Projects.Planes.PolylineSystemDialog planedialog;

        /// <summary>
        /// 打开功能块图片信息窗口
        /// </summary>
        internal PlsBlockDialog plsblkdialog;

        /// <summary>
        /// 加载备份窗口
        /// </summary>
        internal BackupReloadDialog backupdialog;
        /// <summary>
        /// 保存的备份文件集合
        /// </summary>
        private System.Collections.Generic.List<DatedFile> backups;

        /// <summary>
        /// 打开ECAM轨迹选择窗口
        /// </summary>
        internal ECAMSelectDialog ecamselectdialog;

        /// <summary>
        /// 打开TECAM设置窗口
        /// </summary>
        internal TECAMDataSetSelectDialog tecamselectdialog;

        /// <summary>
        /// 打开从CAD加载到TECAM设置窗口
        /// </summary>
        internal TECAMLoadFromCADDialog tecamloadcaddialog;

        /// <summary>
        /// 打开下级下载窗口
        /// </summary>
        internal DownloadSuperiorDialog downsuperdialog;

        /// <summary>
        /// 打开USB文件生成窗口
        /// </summary>
        internal GenerateUsbFileDialog genusbdialog;

        /// <summary>
        /// 打开单元参数设置窗口
        /// </summary>
        internal LadUnitParamsDialog ladunitparadialog;

        /// <summary>
        /// 打开单元参数设置窗口
        /// </summary>
        internal LadUnitParamsFuncDialog ladunitparafuncdialog;

        /// <summary>
        /// 打开单元写值窗口
        /// </summary>
        internal LadUnitWriteValueDialog ladunitwvdialog;

        /// <summary>
        /// 打开新增子程序窗口
        /// </summary>
        internal LadExSubCreateDialog subcreatedialog;

        /// <summary>
        /// 打开扩展模块探索报告
        /// </summary>
        internal Draverio.Dialogs.Projects.Params.ExMods.ExModDetectReportDialog exmodreportdialog;
        /// <summary>
        /// Set while the expansion report under the main window has not run its Yes or No.
        /// </summary>
        internal bool exmodreportopen;

        /// <summary>
        /// 打开打印机页预览窗口
        /// </summary>
        internal Draverio.Dialogs.Printers.PrinterPageDialog printerpagedialog;

        /// <summary>
        /// 打开打印机选择窗口
        /// </summary>
        internal PrinterSelectDialog printerselectdialog;
         
        /// <summary>
        /// 打开帮助文档打印配置窗口
        /// </summary>
        internal Draverio.Dialogs.Printers.HelpDocumentPrintSettingDialog hdprintdialog;

        /// <summary>
        /// 打开输入密码窗口
        /// </summary>
        internal InputPasswordDialog inputpswddialog;
        /// <summary>
        /// 打开设置密码窗口
        /// </summary>
        internal SettingPasswordDialog setpswddialog;

        /// <summary>
        /// 打开添加线名窗口
        /// </summary>
        internal LadNetLabelCreateDialog nbldialog0;
        /// <summary>
        /// 打开编辑线名窗口
        /// </summary>
        internal LadNetLabelEditDialog nbldialog1;
        /// <summary>
        /// 打开新增POU窗口
        /// </summary>
        internal NewPouDialog newpoudialog;
        /// <summary>
        /// 打开选择实例功能块窗口
        /// </summary>
        internal SelectBlockDialog selblkdialog;
        /// <summary>
        /// 打开新增变量窗口
        /// </summary>
        internal DeclearVariableDialog decvardialog;
        /// <summary>
        /// 打开操作监控表达式窗口
        /// </summary>
        internal MonitorExpressionOperationDialog moexpdialog;
        /// <summary>
        /// 打开新增组态库窗口
        /// </summary>
        internal CsLibraryCreateDialog cslibdialog0;
        /// <summary>
        /// 打开编辑组态库窗口
        /// </summary>
        internal CsLibraryCreateDialogEx cslibdialog1;
        /// <summary>
        /// 打开设置组态库资源窗口
        /// </summary>
        internal CsLibraryResourcesDialog cslibdialog2;
        /// <summary>
        /// 打开GXW3选择插入功能窗口
        /// </summary>
        internal GXW3UnitSelector gxw3unitselector;
        /// <summary>
        /// 打开粘贴更多功能窗口
        /// </summary>
        internal GXW3PasteMore gxw3pastemore;
        /// <summary>
        /// 打开功能注释窗口
        /// </summary>
        internal GXW3Commentor gxw3commentor;
        /// <summary>
        /// 打开线注释窗口
        /// </summary>
        internal GXW3LineCommentor gxw3linecommentor;
        /// <summary>
        /// 打开快速定位段落窗口
        /// </summary>
        internal GotoStepDialog gotodialog;
        /// <summary>
        /// 打开梯形图段属性窗口
        /// </summary>
        internal LadAttributeDialog ladattrsdialog;
        /// <summary>
        /// 打开功能块属性窗口
        /// </summary>
        internal FuncBlockAttributeDialog fbkattrsdialog;
        /// <summary>
        /// 打开功能块源AI生成窗口
        /// </summary>
        internal FuncBlockAIGenDialog fbkaigendialog;
        /// <summary>
        /// 打开功能块头信息重映射窗口
        /// </summary>
        internal FuncBlockHeaderReplaceDialog fbkheadrepdialog;
        /// <summary>
        /// 打开ST属性窗口
        /// </summary>
        internal StBlockAttrDialog stattrsdialog;
        /// <summary>
        /// 加载初始化值窗口
        /// </summary>
        internal ValInitPlcLoadDialog viplcloaddialog;
        /// <summary>
        /// 值的初始化PLC加载器
        /// </summary>
        internal ValInitPlcLoader viplcloader;
        /// <summary>
        /// 搜索窗口
        /// </summary>
        internal SearchDialog searchdialog;

        /// <summary>
        /// 库编译器窗口
        /// </summary>
        internal LibraryPackDialog libpackdialog;

        /// <summary>
        /// 画刷设置窗口
        /// </summary>
        internal Draverio.Common.UI.Colors.MBrushDialog mbrushdialog;

        /// <summary>
        /// 打开UDV工程设置窗口
        /// </summary>
        internal Draverio.View.UDVs.Dialogs.UDVProjectSettingDialog udvprodialog;

        /// <summary>
        /// 打开UDV画面设置窗口
        /// </summary>
        internal Draverio.View.UDVs.Dialogs.UDVScreenSettingDialog udvscreendialog;

        /// <summary>
        /// 打开UDV详情窗口
        /// </summary>
        internal Draverio.View.UDVs.Editors.Dialogs.UDVObjectDialog udvobjdialog;

        /// <summary>
        /// 打开UDV面画窗口
        /// </summary>
        internal Draverio.View.UDVs.Editors.Dialogs.UDVPanelDialog udvpaneldialog;

        /// <summary>
        /// 打开UDV误解判断窗口
        /// </summary>
        internal Draverio.View.UDVs.Editors.Dialogs.UDVMisleadingDetermineDialog udvmisdialog;

        /// <summary>
        /// 打开多重复制窗口
        /// </summary>
        internal Draverio.View.UDVs.Editors.Dialogs.UDVMultiCopyDialog udvmulcpdialog;

        /// <summary>
        /// 打开UDV历史记录窗口
        /// </summary>
        internal Draverio.View.UDVs.Histories.Dialogs.UDVHistoryDialog udvhistorydialog;

        /// <summary>
        /// 打开UDV画像浏览窗口
        /// </summary>
        internal Draverio.View.UDVs.Editors.Dialogs.UDVImageResourceViewer udvimageresviewer;

        /// <summary>
        /// 打开UDV文本资源浏览窗口
        /// </summary>
        internal Draverio.View.UDVs.Editors.Dialogs.UDVTextResourceViewer udvtextresviewer;

        /// <summary>
        /// 打开UDV文本资源添加窗口
        /// </summary>
        internal Draverio.View.UDVs.Editors.Dialogs.UDVTextResourceAddDialog udvtextresadddialog;

        /// <summary>
        /// 打开UDV工程停止切换确认窗口
        /// </summary>
        internal Draverio.View.UDVs.Dialogs.StopUDVWithOthersDialog udvstopdialog;

        /// <summary>
        /// 打开GM模型2D变化参数窗口
        /// </summary>
        internal Draverio.Dialogs.GCodes.GModel2DTransformDialog m2dtrandialog;

        /// <summary>
        /// 打开GM媒体导出窗口
        /// </summary>
        internal Draverio.Dialogs.GCodes.GMediaExportDialog gmexportdialog;

        /// <summary>
        /// 打开UDV位报警窗口
        /// </summary>
        internal Draverio.View.UDVs.Alerts.Dialogs.UDVBitAlertDialog udvbitalertdialog;
        /// <summary>
        /// 打开UDV大小报警窗口
        /// </summary>
        internal Draverio.View.UDVs.Alerts.Dialogs.UDVCmpAlertDialog udvcmpalertdialog;
        /// <summary>
        /// 打开UDV禁用报警窗口
        /// </summary>
        internal Draverio.View.UDVs.Alerts.Dialogs.UDVDisAlertDialog udvdisalertdialog;

        /// <summary>
        /// 打开EtherCat选择窗口
        /// </summary>
        internal Draverio.View.MotionControls.Dialogs.EtherCatSelectDialog ethercatdialog;

        /// <summary>
        /// CAD等待图像绘制对话框
        /// </summary>
        internal Draverio.View.CAD.Dialogs.CADImageDrawer2WaitDialog cadwaitdialog;

        /// <summary>
        /// 打开浏览最近文件窗口
        /// </summary>
        internal Draverio.Dialogs.Projects.RecentFileListDialog recentdialog;

        /// <summary>
        /// 打开升级窗口
        /// </summary>
        internal Draverio.Upgrates.UpgrateDialog upgratedialog;

        /// <summary>
        /// 打开存储器占用表窗口
        /// </summary>
        internal Draverio.Dialogs.Projects.Accessments.MemoryAccessmentDialog memaccdialog;

        /// <summary>
        /// 打开远程授权窗口
        /// </summary>
        internal Draverio.Dialogs.Authorizes.RemoteAuthorizeDialog authdialog;

        /// <summary>
        /// 打开变量批量添加窗口
        /// </summary>
        internal Draverio.Dialogs.Projects.Values.ValElemMultiAddDialog valmultiadddialog;

        /// <summary>
        /// 打开值重映射窗口
        /// </summary>
        internal Draverio.Translators.XD.Remap.XDValueRemapDialog xdvalremapdialog;

        /// <summary>
        /// 打开远程网络设备探测窗口
        /// </summary>
        internal DetectNetworkResultDialog netdevresdialog;
        /// <summary>
        /// ST杂项修正窗口
        /// </summary>
        internal StErrorFixingDialog stfixdialog;
        /// <summary>
        /// 打开字符串读写窗口
        /// </summary>
        internal StringRWDialog strrwdialog;
        /// <summary>
        /// 打开变量移动窗口
        /// </summary>
        internal ValInfoMoveDialog vimovedialog;
        /// <summary>
        /// 打开功能块虚拟轴设置窗口
        /// </summary>
        internal PlsVirtualAxisDialog plsvirtualaxsdialog;

        /// <summary>
        /// 主窗口
        /// </summary>
        public static Draverio.MainWindow MW { get { return App.MW as MainWindow; } }

        /// <summary>
        /// 投影命令列表
        /// </summary>
        private List<Draverio.Common.UI.IMCommand> cmds;

        /// <summary>
        /// 投影标记命令列表
        /// </summary>
        private List<Draverio.Common.UI.MUIToggleCommand> togglecmds;

        /// <summary>
        /// 文件目录树文件夹列表
        /// </summary>
        private List<Draverio.Common.Mains.ProjTrees.IProjTreeFolder> pwfolders;

        /// <summary>
        /// 最近文件列表
        /// </summary>
        private List<DatedFile> recents;

        /// <summary>
        /// 未使用的G代码编辑器列表
        /// </summary>
        private List<GCodeTextEditor> unused_gcodeeditors;
        /// <summary>
        /// 未使用的路线媒体播放器列表
        /// </summary>
        private List<RouteMediaPlayer> unused_routereplayers;
        /// <summary>
        /// 未使用的机器人媒体播放器列表
        /// </summary>
        private List<Draverio.View.GCode.Robots.RobotMediaPlayer> unused_robotreplayers;

        /// <summary>
        /// 是否已释放
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // The flag is set before any shutdown call, so a second Dispose, even one triggered
            // while shutting down, returns at once.
            if (IsDisposed) return;
            IsDisposed = true;
            //停止通信回显
            comviewer.Stop();
            //停止通信
            com.AbortForReason("释放MainCore。");
            //停止工程同步系统
            pss.Abort();
            //停止程序编译
            cpl.Abort();
            //停止动画
            sdp.Send(Draverio.Common.AIO.MitarixDrawPipeEvent.QUIT);
            //结束线程
            sdp.Abort();
            //结束模拟演示器线程
            foreach (var rrp in unused_routereplayers) rrp.AbortTaskThread();
            // Only the pooled unused route and robot players are stopped here. Both lists must be
            // non-null by the time Dispose runs.
            foreach (var rrp in unused_robotreplayers) rrp.AbortTaskThread();
        }

        /// <summary>
        /// Tick计数器
        /// </summary>
        private int tick;

        /// <summary>
        /// 最终检查Tick计数
        /// </summary>
        private int finalize_check_tick;

        /// <summary>
        /// 梯形图视图事件绑定已监听集合
        /// </summary>
        private HashSet<IGXW3LadView> _eventlistened_gxw3ladviews;

        /// <summary>
        /// 梯形图视图事件绑定已监听集合
        /// </summary>
        private HashSet<ILadView> _eventlistened_ladviews;

        /// <summary>
        /// 工程进度开始
        /// </summary>
        public event ProjectProgressEventHandler ProgressStart;
        /// <summary>
        /// 工程进度结束
        /// </summary>
        public event ProjectProgressEventHandler ProgressEnd;

        /// <summary>
        /// 构造主核心：创建所持有的服务和对话框，并连接它们的事件
        /// </summary>
        /// <param name="_backwork">是否由后台处理事项（由伴随程序驱动、无界面启动）</param>
        public MainCore(bool _backwork)
        {
            backwork = _backwork;
            // Every project made from here on (new, opened, uploaded, compared) gets its
            // motion-control part, which 030 cannot make itself.
            Draverio.Core.Project.MCCreator = _pro => new Draverio.Core.MotionControls.ProjectMC(_pro);

            cmds = new List<Draverio.Common.UI.IMCommand>();
            togglecmds = new List<Draverio.Common.UI.MUIToggleCommand>();
            // GetCommand indexes this list by the command's number, so there is one command for
            // every number up to the largest.
            int cmdcount = Enum.GetValues(typeof(Draverio.Common.UI.Enum_MUICommand)).Cast<int>().Max() + 1;
            for (int i = 0; i < cmdcount; i++)
            {
                var cmd = Draverio.Common.UI.MCommand.Create((Draverio.Common.UI.Enum_MUICommand)i);
                cmds.Add(cmd);
                if (cmd is Draverio.Common.UI.MUIToggleCommand)
                    togglecmds.Add((Draverio.Common.UI.MUIToggleCommand)cmd);
            }
            pwfolders = new List<Draverio.Common.Mains.ProjTrees.IProjTreeFolder>();
            recents = new List<DatedFile>();
            backups = new List<DatedFile>();
            unused_gcodeeditors = new List<GCodeTextEditor>();
            unused_routereplayers = new List<RouteMediaPlayer>();
            unused_robotreplayers = new List<Draverio.View.GCode.Robots.RobotMediaPlayer>();
            _eventlistened_gxw3ladviews = new HashSet<IGXW3LadView>();
            _eventlistened_ladviews = new HashSet<ILadView>();

            gs = new Draverio.Common.GlobalSetting();
            com = new Draverio.Comm.CommSystem();
            cpl = new Draverio.Core.Compile.CompileSystem();
            sim = new SimulateSystem();
            pss = new Draverio.Core.Programs.Syncs.ProgramSyncSystem();
            ws = new Draverio.Wizard.WizardSystem();
            dr = new Draverio.Dialogs.DialogRunner();
            schedialog = new Draverio.Dialogs.Progresses.ProgressScheduleDialog();
            comrunner = new CommRunner(com);
            comviewer = new CommViewer();
            comtestor = new CommTestor(com);
            downrunner = new DownloadRunner(com, schedialog);
            uprunner = new UploadRunner(com, schedialog);
            downsuper = new DownloadSuperiorSystem();
            ipsyncer = new IPSynchronizer(com, schedialog);
            expadector = new ExpansionDetector(com);
            printerpage = new Draverio.Printers.PrinterPage();
            hdparams = new Draverio.Printers.HelpDocs.HDParams();
            cslibs = new Draverio.Core.CodeSys.Libraries.Compiled.CsLibraryResources();
            exts = new Draverio.Extensions.ExtensionManager();
            sdp = new MitarixDrawPipe();
            usbswi = new UsbSwitcher(com);
            samprobinder = new BinderFromMitarixProIDE();
            esi = new Draverio.Core.MotionControls.Parser.ESI.ESIResourcesManager();
            cadmam = new Draverio.Core.CAD.Routes.CADManuActionManager();
            cadmkm = new Draverio.Core.CAD.Routes.CADManuKnifeManager();

            // The dialogs the core opens; those made on first use (parameters, unit selector,
            // download, settings, UDV object and alert dialogs, ...) are left null here.
            newprojdialog = new NewProjectDialog();
            importdialog = new ImportDialog();
            exportdialog = new ExportDialog();
            uploaddialog = new UploadDialog();
            portdialog = new PortSettingDialog();
            netdialog = new NetSettingDialog();
            iapdialog = new IapSettingDialog();
            netadvancedsettingdialog = new NetAdvancedSettingDialog();
            commtestdialog = new CommTestDialog();
            commdetectdialog = new CommDetectDialog();
            aboutdialog = new AboutDialog();
            plcinfodialog = new PlcCatchDialog();
            plchardfaultdialog = new PlcHardfaultDialog();
            topsetdialog = new ToplineCommandConfigDialog();
            modbusdialog = new CreateModbusDialog();
            sdomodbusdialog = new CreateSDOModbusDialog();
            ladexdialog = new LadExDialog();
            folderdialog = new FolderDialog();
            folderpassworddialog = new ProjTreeFolderPasswordInputDialog();
            openingnoticedialog = new OpeningNoticeDialog();
            versionmessagedialog = new VersionMessageDialog();
            planedialog = new Draverio.Dialogs.Projects.Planes.PolylineSystemDialog();
            plsblkdialog = new PlsBlockDialog();
            backupdialog = new BackupReloadDialog();
            ecamselectdialog = new ECAMSelectDialog();
            tecamselectdialog = new TECAMDataSetSelectDialog();
            tecamloadcaddialog = new TECAMLoadFromCADDialog();
            downsuperdialog = new DownloadSuperiorDialog();
            genusbdialog = new GenerateUsbFileDialog();
            ladunitparadialog = new LadUnitParamsDialog();
            ladunitparafuncdialog = new LadUnitParamsFuncDialog();
            ladunitwvdialog = new LadUnitWriteValueDialog();
            subcreatedialog = new LadExSubCreateDialog();
            printerpagedialog = new Draverio.Dialogs.Printers.PrinterPageDialog();
            printerselectdialog = new PrinterSelectDialog();
            hdprintdialog = new Draverio.Dialogs.Printers.HelpDocumentPrintSettingDialog();
            inputpswddialog = new InputPasswordDialog();
            setpswddialog = new SettingPasswordDialog();
            nbldialog0 = new LadNetLabelCreateDialog();
            nbldialog1 = new LadNetLabelEditDialog();
            newpoudialog = new NewPouDialog();
            selblkdialog = new SelectBlockDialog();
            decvardialog = new DeclearVariableDialog();
            moexpdialog = new MonitorExpressionOperationDialog();
            cslibdialog0 = new CsLibraryCreateDialog();
            cslibdialog1 = new CsLibraryCreateDialogEx();
            cslibdialog2 = new CsLibraryResourcesDialog();
            gxw3pastemore = new GXW3PasteMore();
            gxw3commentor = new GXW3Commentor();
            gxw3linecommentor = new GXW3LineCommentor();
            gotodialog = new GotoStepDialog();
            ladattrsdialog = new LadAttributeDialog();
            fbkattrsdialog = new FuncBlockAttributeDialog();
            fbkaigendialog = new FuncBlockAIGenDialog();
            fbkheadrepdialog = new FuncBlockHeaderReplaceDialog();
            stattrsdialog = new StBlockAttrDialog();
            viplcloaddialog = new ValInitPlcLoadDialog();
            searchdialog = new SearchDialog();
            libpackdialog = new LibraryPackDialog();
            mbrushdialog = new Draverio.Common.UI.Colors.MBrushDialog();
            udvprodialog = new Draverio.View.UDVs.Dialogs.UDVProjectSettingDialog();
            udvscreendialog = new Draverio.View.UDVs.Dialogs.UDVScreenSettingDialog();
            udvmisdialog = new Draverio.View.UDVs.Editors.Dialogs.UDVMisleadingDetermineDialog();
            udvmulcpdialog = new Draverio.View.UDVs.Editors.Dialogs.UDVMultiCopyDialog();
            udvhistorydialog = new Draverio.View.UDVs.Histories.Dialogs.UDVHistoryDialog();
            udvimageresviewer = new Draverio.View.UDVs.Editors.Dialogs.UDVImageResourceViewer();
            udvtextresviewer = new Draverio.View.UDVs.Editors.Dialogs.UDVTextResourceViewer();
            udvtextresadddialog = new Draverio.View.UDVs.Editors.Dialogs.UDVTextResourceAddDialog();
            udvstopdialog = new Draverio.View.UDVs.Dialogs.StopUDVWithOthersDialog();
            m2dtrandialog = new Draverio.Dialogs.GCodes.GModel2DTransformDialog();
            gmexportdialog = new Draverio.Dialogs.GCodes.GMediaExportDialog();
            ethercatdialog = new Draverio.View.MotionControls.Dialogs.EtherCatSelectDialog();
            cadwaitdialog = new Draverio.View.CAD.Dialogs.CADImageDrawer2WaitDialog();
            recentdialog = new Draverio.Dialogs.Projects.RecentFileListDialog();
            upgratedialog = new Draverio.Upgrates.UpgrateDialog();
            memaccdialog = new Draverio.Dialogs.Projects.Accessments.MemoryAccessmentDialog();
            authdialog = new Draverio.Dialogs.Authorizes.RemoteAuthorizeDialog();
            valmultiadddialog = new Draverio.Dialogs.Projects.Values.ValElemMultiAddDialog();
            strrwdialog = new StringRWDialog();
            vimovedialog = new ValInfoMoveDialog();
            newprojdialog.Yes += (_sender, _e) => _NewDialog_Step0();
            // The screen and history dialogs, which MainCommander opens too, only raise Yes; their
            // Apply writes the result, and a history that fails its checks keeps the dialog open.
            udvscreendialog.Yes += (_sender, _e) => udvscreendialog.Apply();
            udvhistorydialog.Yes += (_sender, _e) => _e.Handled = !udvhistorydialog.Apply();
            // The UDV stop dialog's Yes stops the simulation or monitoring left ticked, then leaves
            // debugging through the commander that entered it.
            udvstopdialog.Yes += (_sender, _e) =>
            {
                if (udvstopdialog.IsSimulating && udvstopdialog.IsStopSimulating) Execute(Draverio.Common.UI.Enum_MUICommand.SimulateStop);
                if (udvstopdialog.IsMonitoring && udvstopdialog.IsStopMonitoring) Execute(Draverio.Common.UI.Enum_MUICommand.Monitor);
                App.MW.Commanders.OfType<MainCommander>().FirstOrDefault()?.UDVExitDebugForce();
            };
            fbkaigendialog.AIGen += FBKAIGenDialog_AIGen;

            InitializeDialogs();
            ResetCommunication();
            ResetCommands();
            InitializeVersionInfo();

            com.Aborted += OnComAborted;
            sim.Aborted += OnSimAborted;
            sim.SimulatePaused += OnSimPaused;
            ws.Finished += OnWizardFinished;
            comrunner.ExReadCompleted += OnExReadCompleted;
            comrunner.ExReadFailed += OnExReadFailed;
            comrunner.ExWriteCompleted += OnExWriteCompleted;
            comrunner.ExWriteFailed += OnExWriteFailed;
            expadector.Failed += ExpaDector_Failed;
            expadector.Completed += ExpaDector_Completed;
            uprunner.Succeed += UpRunner_Succeed;
            sdp.OnReceived += OnMitarixDrawPipeReceived;
            cpl.Event += OnCplEvent;
            App.LV.CollectionChanged += OnLadViewCollectionChanged;
            App.PV.CollectionChanged += OnPouViewCollectionChanged;
            App.GXW3LV.CollectionChanged += OnGXW3LadViewCollectionChanged;
            App.UDVExec.CollectionChanged += OnUDVExecCollectionChanged;
            App.STBV.CollectionChanged += OnSTBIndepViewCollectionChanged;

            // The sync and compile loops run for the whole session; Dispose aborts them.
            pss.Start();
            cpl.Start();
        }

        public void OpenProject(string filename)
        {
            string _filename = filename;

            // Background mode opens without the save prompt and reports load errors itself,
            // clearing the backup state. In the interactive branch, load exceptions are not caught
            // here.
            if (Backwork)
            {
                try
                {
                    OpenProjectFile(_filename);
                }
                catch (Exception exp)
                {
                    App.MW.ShowError(exp.Message);
                    isbackuploaded = false;
                    backupfile = null;
                }
            }
            else
            {
                QuestSave(() =>
                {
                    OpenProjectFile(_filename);
                }
                );
            }
        }

        /// <summary>
        /// Opens a file as the Open command does: a file the program refuses is refused before
        /// anything closes; else an open project is closed first (the Close command ends a compare
        /// and finalizes monitoring), and the file opens once it is. A close the command refuses
        /// leaves no pending open behind.
        /// </summary>
        internal void OpenProjectAfterClose(string filename)
        {
            if (RefuseFile(filename)) return;
            if (Pro == null)
            {
                OpenProject(filename);
                return;
            }
            if (!CanExecute(Draverio.Common.UI.Enum_MUICommand.Close)) return;
            SetCloseToDo(() => OpenProject(filename));
            Execute(Draverio.Common.UI.Enum_MUICommand.Close);
        }

        /// <summary>
        /// Opens by the file's extension: a drawing through OpenCAD, an .udv as the UDV project,
        /// each beside the open project or a bare one; GX Works, Step7 Smart and SSP files are
        /// refused (RefuseFile). Anything else is a project: another
        /// maker's through its translator, this program's own after its security preload (which
        /// also hands SR3Loader its folder). The opening notice (licence, PC key, passwords,
        /// versions) then holds the load back until its Yes (OpeningNoticeDialog_Yes); in the
        /// background only a version notice is passed over, as OpenUpload does.
        /// </summary>
        void OpenProjectFile(string filename)
        {
            var ext = Path.GetExtension(filename)?.ToLowerInvariant();
            if (RefuseFile(filename)) return;
            // A drawing or an .udv is no project to compare with: a compare waiting for one ends,
            // the open project kept, and the file opens beside it.
            if (IsComparePrepare && (ext == ".dxf" || ext == ".spd" || ext == ".udv")) { CmpPro = null; IsComparePrepare = false; }
            if (ext == ".dxf" || ext == ".spd")
            {
                // The current drawing is closed through the save question, as CAD_Open does; a
                // drawing that fails to read is reported. A bare project is made if none is
                // open, as CreateIndependentCAD does.
                if (Pro == null) { Pro = new Core.Project(); Pro.InitializePlane(); }
                CloseCAD(() =>
                {
                    try { OpenCAD(filename); }
                    catch (Exception ex) { App.MW.ShowUnder(ex.Message, Draverio.Common.MessageBoxs.Enum_MessageBoxIcon.Error); }
                });
                return;
            }
            if (ext == ".udv")
            {
                UDVProjectCreateWithPlcProjectKept(filename, true);
                return;
            }
            Pro = new Core.Project();
            Pro.InitializePlane();
            Pro.Filename = filename;

            var saver = new Files.SR3.SR3Loader();
            // The SR3 loader is attached only when it accepts the file; otherwise LoadSync
            // runs without it.
            if (saver.Assert(filename))
            {
                Pro.SR3Loader = saver;
            }

            var translator = OtherCorpoTranslator(filename);
            if (translator != null)
            {
                Pro.LoadOtherCorpo(translator);
                return;
            }
            try
            {
                Pro.SecurityPreload(filename);
            }
            catch (Exception ex)
            {
                App.MW.ShowUnder(ex.Message, Draverio.Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                if (IsComparePrepare) ComparePrepareCancel(); else CloseProjectForce();
                return;
            }
            var core = new OpeningNoticeCore(Pro, filename);
            var versiononly = Enum_OpeningNoticeDialog.LowerVersion | Enum_OpeningNoticeDialog.LaterVersion;
            if (core.E != Enum_OpeningNoticeDialog.None && (!Backwork || (core.E & ~versiononly) != 0 || core.IsLaterVersionBarrier))
            {
                openingnoticedialog.Core = core;
                App.MW.DialogEnter(openingnoticedialog);
                return;
            }
            Pro.LoadSync();
        }

        /// <summary>
        /// GX Works, Step7 Smart and SSP files, whose readers the code does not hold, are refused
        /// with a message, the open project kept; a compare waiting for one ends, as when its open
        /// dialog is cancelled.
        /// </summary>
        bool RefuseFile(string filename)
        {
            var ext = Path.GetExtension(filename)?.ToLowerInvariant();
            if (ext != ".gxw" && ext != ".smart" && ext != ".ssp") return false;
            App.MW.ShowError(Draverio.Common.Properties.Resources.Message_ImportUnsupportedFile);
            if (IsComparePrepare) { CmpPro = null; IsComparePrepare = false; }
            return true;
        }

        /// <summary>
        /// A compare whose file does not open (its security preload fails, or the opening notice's
        /// No) does not happen: the flags are cleared first, so the open project, set back, gets
        /// its unit types and later its disposal as usual; the file's project is dropped and the
        /// tree's folders, saved by the compare command, restored.
        /// </summary>
        internal void ComparePrepareCancel()
        {
            var file = Pro;
            IsComparePrepare = false;
            Pro = CmpPro;
            CmpPro = null;
            file?.Dispose();
            MW?.projtree.Cmp_RestoreFolders();
        }

        /// <summary>
        /// Another maker's project is told by its file's extension and read through its translator;
        /// every other file loads as this program's own project.
        /// </summary>
        Common.Translators.IOtherCorpoTranslator OtherCorpoTranslator(string filename)
        {
            switch (Path.GetExtension(filename)?.ToLowerInvariant())
            {
                case ".dvp":
                case ".isp": return new Translators.Delta.DeltaFinalTranslator();
                case ".xdp": return new Translators.XD.XDFinalTranslator();
                case ".pro": return new Translators.CoDeSys.CsFinalTranslator();
                case ".project": return new Translators.CoDeSys.CsV3FinalTranslator();
            }
            return null;
        }

        public void OpenUpload(string filename)
        {
            // This overload opens with an empty attachment list.
            OpenUpload(filename, new List<FileAttached>());
        }

        /// <summary>
        /// 另存为工程的文件对话框：另存为CalnoRioII格式时选择.ssr文件，否则同另存为。
        /// </summary>
        public string ShowSaveProjectDialog(out bool result, Draverio.Common.UI.Enum_MUICommand command)
        {
            if (command != Draverio.Common.UI.Enum_MUICommand.SaveAsCalnoRioII)
                return ShowSaveProjectDialog(out result);
            var dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.Filter = $"{Draverio.Common.Properties.Resources.OpenDialog_SSRFile_CalnoRioII}|*.ssr";
            if (!string.IsNullOrEmpty(Pro.Filename))
            {
                dialog.InitialDirectory = Path.GetDirectoryName(Pro.Filename);
                dialog.FileName = Path.GetFileNameWithoutExtension(Pro.Filename) + ".ssr";
            }
            else if (!string.IsNullOrEmpty(Pro.Name)) dialog.FileName = Pro.Name;
            result = dialog.ShowDialog() == true;
            return dialog.FileName;
        }

        public IDevice GetDeviceFromCode(int devcode)
        {
            return Draverio.Core.Programs.Devices.Device.Get(devcode);
        }

        /// <summary>
        /// 打开字符串读写窗口
        /// </summary>
        public void ModifyString(Draverio.Common.Programs.Values.IValStore store)
        {
            strrwdialog.Store = store;
            App.MW.DialogEnter(strrwdialog);
        }

        /// <summary>
        /// 打开功能块源AI生成窗口（生成、修改源或注释）
        /// </summary>
        public void ModifyFuncDoxygen(Draverio.Common.Programs.FuncBlocks.IFunc func)
        {
            fbkaigendialog.Func = func;
            App.MW.DialogEnter(fbkaigendialog);
        }

        /// <summary>
        /// 确认功能块头信息的替换，返回是否选择了是
        /// </summary>
        public bool ModifyFuncHeaderYesNo(Draverio.Common.Programs.FuncBlocks.IFunc func, string oldhead, string newhead)
        {
            fbkheadrepdialog.SetHeaderCouple(oldhead, newhead);
            return App.MW.DialogEnter(fbkheadrepdialog)?.MessageBoxResult == Draverio.Common.MessageBoxs.Enum_MessageBoxResult.Yes;
        }

        /// <summary>
        /// 打开变量移动窗口
        /// </summary>
        public void QuestMove(Draverio.Common.Programs.Values.IValInfoMove move)
        {
            vimovedialog.Core = move;
            App.MW.DialogEnter(vimovedialog);
        }

        /// <summary>
        /// 打开线注释窗口；aigen时显示AI生成部分
        /// </summary>
        public void GXW3LineComment(ILadNet net, bool aigen)
        {
            gxw3linecommentor.Net = net;
            if (aigen) gxw3linecommentor.ShowAIGenerationWidgets();
            // The box holds the net's comment of the chosen AI task (as a change of task loads it),
            // and Yes writes it back there.
            bool ismodify = gxw3linecommentor.AITodo?.E == Draverio.Common.LLM.Gens.Enum_LLM_WhatCanIDo.ModifyILProgram;
            gxw3linecommentor.Comment = ismodify ? net.ModifyComment : net.Comment;
            if (App.MW.DialogEnter(gxw3linecommentor)?.MessageBoxResult != Draverio.Common.MessageBoxs.Enum_MessageBoxResult.Yes) return;
            if (gxw3linecommentor.AITodo?.E == Draverio.Common.LLM.Gens.Enum_LLM_WhatCanIDo.ModifyILProgram) net.ModifyComment = gxw3linecommentor.Comment;
            else net.Comment = gxw3linecommentor.Comment;
        }

        /// <summary>
        /// 取得工程从GX Works转换时未能转换的数据
        /// </summary>
        public Draverio.Common.Translators.GX.IGXUnconvertedData GXUnconvertedData(IProject pro)
        {
            // GX_READER: the GX Works import that keeps these (GXFinalTranslator) is built only with
            // its reader of the other maker's file, which the code does not hold.
#if GX_READER
            Draverio.Translators.GX.GXFinalTranslator.UnconvertedDatas.TryGetValue(pro, out var data);
            return data;
#else
            return null;
#endif
        }

        /// <summary>
        /// 按HMI设备设置PLC设备
        /// </summary>
        public void UserSetPdevice(string devicename)
        {
            if (pro != null) ChangeHMIModule(devicename);
        }

        /// <summary>
        /// 以通信系统的网络参数刷新网络设置窗口
        /// </summary>
        public void RefreshNetParams()
        {
            netdialog.Params = com.NetParams.Clone();
        }

        public Draverio.Common.LLM.Gens.ILLM_ChatsCore GetAIChats()
        {
            return Draverio.LLM.Gens.LLM_ChatsCore.Instance;
        }

        public Draverio.Common.LLM.Agents.ILLM_Agent GetAIAgent()
        {
            return Draverio.LLM.Agents.LLM_Agent.Instance;
        }

        public void QA(Draverio.Common.LLM.Gens.ILLM_ChatsCore chats, string question, object aiTodo, bool deepThinking)
        {
            QA(chats, question, aiTodo, deepThinking, null);
        }

        public void QA(Draverio.Common.LLM.Gens.ILLM_ChatsCore chats, string question, object aiTodo, bool deepThinking, IList<Draverio.Common.LLM.Gens.ILLM_ChatsQA> qa_histories)
        {
            (chats as Draverio.LLM.Gens.LLM_ChatsCore)?.QA(question, aiTodo as Draverio.LLM.Gens.LLM_WhatCanIDo, deepThinking, qa_histories);
        }

        public void QAAsync(Draverio.Common.LLM.Gens.ILLM_ChatsCore chats, string question, object aiTodo, bool deepThinking, IList<Draverio.Common.LLM.Gens.ILLM_ChatsQA> qa_histories, object tag)
        {
            (chats as Draverio.LLM.Gens.LLM_ChatsCore)?.QAAsync(question, aiTodo as Draverio.LLM.Gens.LLM_WhatCanIDo, deepThinking, qa_histories, tag);
        }

        /// <summary>
        /// 启动Agent程序并让它生成回答
        /// </summary>
        public void RunAgent(Draverio.Common.LLM.Gens.ILLM_ChatsCore chats, Draverio.Common.LLM.Agents.ILLM_Agent agent, string user_input, object aiTodo)
        {
            if (!(agent is Draverio.LLM.Agents.LLM_Agent _agent)) return;
            _agent.Run();
            _agent.Generate(user_input);
        }
    }
}
