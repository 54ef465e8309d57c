/*
 * Routes the main window's editing, simulation and housekeeping requests to modal dialogs, pooled
 * viewers and helper objects, and returns whatever those produce. Most methods fill a dialog field
 * kept on the class and hand it to App.MW.DialogEnter; some of these dialogs are created lazily on
 * first use. G-code editors and media players are reused through three pools (unused_gcodeeditors,
 * unused_routereplayers, unused_robotreplayers): the create methods take the last pooled item or
 * build a new one, and CloseEditor or ClosePlayer resets the item and puts it back. Other methods
 * run plugins kept in plugins.ExecutingPlugins, preload extension folders, detect expansion
 * modules through comtestor, check for upgrades on a background task, and read or write project
 * license attributes. Exceptions are mostly logged to App.Log and turned into a null or false
 * result.
 */
using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.Files;
using Draverio.Common.MessageBoxs;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.Mains.NetFaces;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Devices;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Editors;
using Draverio.Common.UDVs.Histories;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UDVs.Plugins;
using Draverio.Extensions;
using Draverio.Files.SR3;
using Draverio.GCode.Executes;
using Draverio.Tests;
using Draverio.UDVs;
using Draverio.UDVs.Alerts;
using Draverio.UDVs.Histories;
using Draverio.UDVs.Interfaces.Robots;
using Draverio.UDVs.Plugins;
using Draverio.Upgrates;
using Draverio.View.GCode.Robots;
using Draverio.View.GCode.Routes;
using Draverio.View.Mains.ErrorLists;
using Draverio.View.Smart7;
using Draverio.View.UDVs.Alerts.Dialogs;
using Draverio.View.UDVs.Editors.Dialogs;
using Draverio.View.UDVs.Visuals;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Draverio
{
    /// <summary>
    /// 主要的核心。
    /// </summary>
    public partial class MainCore : IMainCore, IDisposable
    {
        /// <summary>
        /// 当前文本资源管理器添加文本为资源。
        /// </summary>
        /// <param name="textitem">要求添加的文本元素。</param>
        public void UDVTextAddAsResources(IUDVTextItem textitem)
        {
            var udv = UDV?.TextResources;
            var rname = Draverio.Common.Properties.Resources.NewFont;
            var serial = 0;//新资源附加的尾随式编号。
            // Without a text resource manager there is nowhere to add the resource, so the dialog
            // is never opened.
            if(udv == null)//空处理。
            {
                return;
            }
            // Finds the first free name by adding a numeric suffix. ++serial runs before
            // formatting, so the first retry is suffixed _1. If the base name and base_1 are both
            // taken, serial ends at 2 and the dialog is offered base_2.
            while(udv.GetItem(rname) != null)//查重，并更正资源名。
            {
                rname = string.Format("{0}_{1}", Draverio.Common.Properties.Resources.NewFont, ++serial);
            }
            // The dialog only gets the text item and the proposed name; the resource is added
            // later, by the dialog itself.
            udvtextresadddialog.TextItem = textitem;
            udvtextresadddialog.NewName = rname;
            App.MW.DialogEnter(udvtextresadddialog);
        }

        /// <summary>
        /// 当前位图资源管理器添加插件文件。
        /// </summary>
        /// <param name="filename">插件的位置。</param>
        public void UDVImportAsPlugin(string filename)
        {
        }

        #region 运行插件。
        /// <summary>
        /// 执行插件。
        /// </summary>
        /// <param name="plugin">要执行的插件。</param>
        public void UDVExecutePlugin(IUDVPlugin plugin)
        {
            // The map is keyed by the plugin object, so running an already running plugin brings
            // its execution tab to the front instead of loading it a second time.
            if (plugins.ExecutingPlugins.TryGetValue(plugin, out var udv))//查看是否已运行。
            {
                App.MW.MainTab.Item_Show(udv.Execution);
            }
            else//创建。
            {
                var udvproj = default(IUDVProject);//对插件项目的引用。
                // NotLoadProject tells the loader not to open the package as the current project;
                // only the attached plugin files are used.
                var loader = new SR3ProjectLoader() { NotLoadProject = true };//项目加载器。
                var progress = new UDVPluginLoadProgress();
                var files = new List<FileAttached>();//文件列表。
                try
                {
                    // SecurityPreload unpacks the plugin file into a folder and fills files with
                    // the attachments it finds; Load1 must run on that folder before the list is
                    // scanned.
                    var folder = loader.SecurityPreload(plugin.Filename, progress, files);
                    loader.Load1(folder, progress);
                    foreach(var item in files)//遍历。
                    {
                        // Only attachments marked as plugins become executing projects; each one
                        // is loaded from its own file, set to Execute, registered under the plugin
                        // and shown in a tab.
                        if(item.E == Enum_FileAttached.Plugin)
                        {
                            udvproj = new UDVProject();
                            udvproj.Load(item.Filename);
                            udvproj.Status = Enum_UDVProjectStatus.Execute;
                            plugins.ExecutingPlugins.Add(plugin, udvproj);//添加到列表。
                            App.MW.MainTab.Item_Show(udvproj.Execution);//显示运行的工程。
                        }
                    }
                    // Load2 runs after every plugin project has been registered and shown.
                    loader.Load2(folder);
                }
                catch(Exception e)
                {
                    // A failure at any step is only logged; the user gets no message, and projects
                    // registered before the failure stay in ExecutingPlugins.
                    App.Log.WriteLine(e.Message);
                    App.Log.WriteLine(e.StackTrace);
                }
            }
        }

        /// <summary>
        /// 停止所有运行中的插件。
        /// </summary>
        public void UDVStopAllExecutingPlugins()
        {
            foreach(var pair in plugins.ExecutingPlugins)
            {
                // Each running project is set back to Idle before the map is cleared. After the
                // clear, UDVExecutePlugin loads every plugin again instead of reusing a tab.
                pair.Value.Status = Enum_UDVProjectStatus.Idle;
            }
            plugins.ExecutingPlugins.Clear();
        }
        #endregion
        #region 当前工具管理。
        /// <summary>
        /// 执行编辑工具。
        /// </summary>
        /// <param name="toolitem">工具元素。</param>
        public void UDVToolExecute(IUDVToolItem toolitem)
        {
            // Both dialogs are created on first use, because CanExecute has to be asked of each of
            // them.
            if (udvobjdialog == null)
            {
                udvobjdialog = new Draverio.View.UDVs.Editors.Dialogs.UDVObjectDialog();
            }
            if (udvpaneldialog == null)
            {
                udvpaneldialog = new Draverio.View.UDVs.Editors.Dialogs.UDVPanelDialog();
            }
            // Order gives priority: the object dialog first, then the panel dialog, then the
            // active item on the drawing board. A tool that none of them accepts does nothing.
            if (udvobjdialog.CanExecute(toolitem))
            {
                udvobjdialog.Execute(toolitem);
                App.MW.DialogEnter(udvobjdialog);
            }
            else if (udvpaneldialog.CanExecute(toolitem))
            {
                udvpaneldialog.Execute(toolitem);
                App.MW.DialogEnter(udvpaneldialog);
            }
            else if (App.UDVEditor.ActivedItem?.CanExecute(toolitem) == true)//执行画板上的工具。
            {
                App.UDVEditor.ActivedItem.Execute(toolitem);
            }
        }

        /// <summary>
        /// 对象有歧义时的决断。
        /// </summary>
        /// <param name="flags">无法决定的类型。</param>
        /// <returns>决断后的结果。</returns>
        public Enum_UDVMovingPlacedMisleading? UDVMisleadingDetermine(Enum_UDVMovingPlacedMisleading flags)
        {
            // Returns the dialog's choice only when the user confirms with Yes; any other result,
            // or a null dialog result, gives null, so callers must handle the undecided case.
            udvmisdialog.Flags = flags;
            if (App.MW.DialogEnter(udvmisdialog)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
            {
                return udvmisdialog.Determined;
            }
            return null;
        }
        #endregion
        #region 设置UDV。
        /// <summary>
        /// 设置UDV。
        /// </summary>
        /// <param name="proj">自定义视觉项目。</param>
        public void UDVProjectSetting(IUDVProject proj)
        {
            udvprodialog.Core = proj;
            App.MW.DialogEnter(udvprodialog);
        }
        /// <summary>
        /// 设置UDV 屏幕。
        /// </summary>
        /// <param name="screen">要设置的屏幕。</param>
        public void UDVScreenSetting(IUDVScreen screen)
        {
            udvscreendialog.Core = screen;
            // IsNew is false because this opens an existing screen for editing.
            udvscreendialog.IsNew = false;
            App.MW.DialogEnter(udvscreendialog);
        }
        /// <summary>
        /// 设置UDV 对象。
        /// </summary>
        /// <param name="obj">要设置的对象。</param>
        public void UDVObjectSetting(IUDVObject obj)
        {
            // Same lazy creation and priority order as UDVToolExecute, but through
            // CanSetting/Setting; an object neither dialog accepts is ignored.
            if (udvobjdialog == null)
            {
                udvobjdialog = new Draverio.View.UDVs.Editors.Dialogs.UDVObjectDialog();
            }
            if (udvpaneldialog == null)
            {
                udvpaneldialog = new Draverio.View.UDVs.Editors.Dialogs.UDVPanelDialog();
            }
            if (udvobjdialog.CanSetting(obj))
            {
                udvobjdialog.Setting(obj);
                App.MW.DialogEnter(udvobjdialog);
            }
            else if (udvpaneldialog.CanSetting(obj))
            {
                udvpaneldialog.Setting(obj);
                App.MW.DialogEnter(udvpaneldialog);
            }
        }
        /// <summary>
        /// 设置UDV 平铺复制。
        /// </summary>
        /// <param name="objs">要复制的对象们。</param>
        public void UDVMultiCopy(IEnumerable<IUDVObject> objs)
        {
            // ToList takes a snapshot, so the dialog sees the objects as enumerated at this call
            // even if the source sequence changes later.
            udvmulcpdialog.Copieds = objs.ToList();
            App.MW.DialogEnter(udvmulcpdialog);
        }
        #endregion
        #region 历史记录。
        /// <summary>
        /// 创建历史记录。
        /// </summary>
        public void UDVCreateHistory()
        {
            // A fresh UDVHistory is given with no OldCore set here, so the dialog is working on a
            // new record.
            udvhistorydialog.Core = new UDVHistory();
            App.MW.DialogEnter(udvhistorydialog);
        }
        /// <summary>
        /// 修改历史记录。
        /// </summary>
        public void UDVChangeHistory(IUDVHistory history)
        {
            if(history == null)//为空者，拒绝。
            {
                return;
            }
            // The dialog keeps a reference to the original in OldCore and edits a clone in Core,
            // so changes land on the copy while the dialog is open.
            udvhistorydialog.OldCore = history;
            udvhistorydialog.Core = history.Clone();
            App.MW.DialogEnter(udvhistorydialog);
        }
        #endregion
        #region 提示。
        /// <summary>
        /// 修改提示。
        /// </summary>
        /// <param name="alert">自定义视觉的提醒。</param>
        public void UDVChangeAlert(IUDVAlertBase alert)
        {
            // The first matching interface decides which dialog is used, so an alert that
            // implements more than one interface goes to the bit-alert dialog. Alerts of any other
            // type are ignored.
            if (alert is IUDVBitAlert)
            {
                var _alert = (IUDVBitAlert)alert;
                // Each alert dialog is created on first use, then gets the original, an editable
                // clone and IsNew = false, the same pattern as UDVChangeHistory.
                if(udvbitalertdialog == null)
                {
                    udvbitalertdialog = new UDVBitAlertDialog();
                }
                udvbitalertdialog.OldCore = _alert;
                udvbitalertdialog.Core = _alert.Clone();
                udvbitalertdialog.IsNew = false;
                App.MW.DialogEnter(udvbitalertdialog);
            }
            else if (alert is IUDVCmpAlert)
            {
                var _alert = (IUDVCmpAlert)alert;
                if (udvcmpalertdialog == null)
                {
                    udvcmpalertdialog = new UDVCmpAlertDialog();
                }
                udvcmpalertdialog.OldCore = _alert;
                udvcmpalertdialog.Core = _alert.Clone();
                udvcmpalertdialog.IsNew = false;
                App.MW.DialogEnter(udvcmpalertdialog);
            }
            else if (alert is IUDVDisAlert)
            {
                var _alert = (IUDVDisAlert)alert;
                if (udvdisalertdialog == null)
                {
                    udvdisalertdialog = new UDVDisAlertDialog();
                }
                udvdisalertdialog.OldCore = _alert;
                udvdisalertdialog.Core = _alert.Clone();
                udvdisalertdialog.IsNew = false;
                App.MW.DialogEnter(udvdisalertdialog);
            }
        }
        #endregion
        #region 即时文本编辑器。
        /// <summary>
        /// 构造编辑编辑器。
        /// </summary>
        /// <param name="gfile">编辑器附件的程序文件。</param>
        /// <returns>构造的编辑器。</returns>
        public IGCodeTextEditor GCodeEdit(IGFile gfile)
        {
            try
            {
                // Takes the most recently returned editor from the pool, or builds a new one when
                // the pool is empty.
                var r = unused_gcodeeditors?.LastOrDefault();
                if (r == null)
                {
                    r = new Draverio.View.GCode.GCodeTextEditor();
                }
                // The taken editor is removed from the end of the list so that it cannot be given
                // out twice.
                if (unused_gcodeeditors.Count() > 0)
                {
                    unused_gcodeeditors.RemoveAt(unused_gcodeeditors.Count() - 1);
                }
                // A null gfile throws here; the catch logs it and the caller gets null instead of
                // an editor.
                r.Core = gfile.Core;
                return r;
            }
            catch (Exception e)
            {
                App.Log.WriteLine(e.Message);
                App.Log.WriteLine(e.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// 收到编辑器。
        /// </summary>
        /// <param name="editor">用过的编辑器。</param>
        public void CloseEditor(IGCodeTextEditor editor)
        {
            try
            {
                // Only the concrete GCodeTextEditor is pooled. Its Core is cleared so the pooled
                // editor holds no program until GCodeEdit gives it a new one.
                if (editor is Draverio.View.GCode.GCodeTextEditor)
                {
                    var _editor = (Draverio.View.GCode.GCodeTextEditor)editor;
                    _editor.Core = null;
                    unused_gcodeeditors.Add(_editor);
                }
            }
            catch (Exception e)
            {
                App.Log.WriteLine(e.Message);
                App.Log.WriteLine(e.StackTrace);
            }
        }
        #endregion
        #region 路径模拟。
        /// <summary>
        /// 模拟适用刀补。
        /// </summary>
        /// <param name="udv">执行的程序。</param>
        /// <returns></returns>
        public IGExecutionMediaPlayer SimulateRoute(IUDVRouteSimulator udv, IGFile gfile, IGCodeTextEditor editor)
        {
            try
            {
                // The program is reloaded from the file on disk, so the simulation uses the saved
                // text rather than any text that is only in an editor.
                var gprog = gfile?.Core;
                var text = File.ReadAllText(gprog.Filename);
                gprog.Load(text);
                //审查。
                var gerrors = gprog.GetErrors(0, text.Length);
                // When there are errors, they go to the error list with a warning, and the program
                // is shown either in the caller's editor or in a newly opened tab. The method then
                // returns null and no player is taken from the pool.
                if (gerrors != null && gerrors.Count() > 0)
                {
                    var errcreator = new ErrorItemCreator();
                    var items = gerrors.Select(_gerror => errcreator.Create(gprog, _gerror)).ToList();
                    App.MW.ApplyErrorItems(items);
                    App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_PleaseHandleProgramError, Enum_MessageBoxIcon.Warning);
                    if (editor != null)//存在编辑器。
                    {
                        editor.Core = gfile.Core;
                    }
                    else
                    {
                        App.MW.MainTab.Item_Show(gfile);
                    }
                    return null;
                }
                //执行。
                try
                {
                    var executor = new GExecutor();
                    // The executor turns the program into playable media; the knife and material
                    // are then built from the simulator's settings against that media, so they
                    // must come after Execute.
                    var media = executor.Execute(gprog, udv.Is2D);
                    media.Knife = executor.CreateKnife(media, udv.Knife);
                    media.Material = executor.CreateMaterial(media, udv.Material);
                    // Reuses the last pooled route player if there is one, and removes it from the
                    // pool before Play.
                    var player = unused_routereplayers.LastOrDefault() ?? new RouteMediaPlayer();
                    if (unused_routereplayers.Count() > 0)
                    {
                        unused_routereplayers.RemoveAt(unused_routereplayers.Count() - 1);
                    }
                    player.Play(media);
                    return player;
                }
                catch(Exception e)
                {
                    App.MW.ShowUnder(e.Message, Enum_MessageBoxIcon.Warning);
                    return null;
                }
            }
            catch (Exception e)
            {
                App.Log.WriteLine(e.Message);
                App.Log.WriteLine(e.StackTrace);
                return null;
            }
        }

        
        /// <summary>
        /// 模拟机械手。
        /// </summary>
        /// <param name="udv">执行的程序。</param>
        /// <returns>播放器。</returns>
        public IGExecutionMediaPlayer SimulateRobot(IUDVRobotSimulator udv, IGFile gfile, IGCodeTextEditor editor, IRobot robot)
        {
            try
            {
                var gprog = gfile?.Core;
                var text = File.ReadAllText(gprog.Filename);
                gprog.Load(text);
                //审查。
                var gerrors = gprog.GetErrors(0, text.Length);
                if (gerrors != null && gerrors.Count() > 0)
                {
                    var errcreator = new ErrorItemCreator();
                    var items = gerrors.Select(_gerror => errcreator.Create(gprog, _gerror)).ToList();
                    App.MW.ApplyErrorItems(items);
                    App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_PleaseHandleProgramError, Enum_MessageBoxIcon.Warning);
                    if (editor != null)//存在编辑器。
                    {
                        editor.Core = gfile.Core;
                    }
                    else
                    {
                        App.MW.MainTab.Item_Show(gfile);
                    }
                    return null;
                }
                //执行。
                try
                {
                    var executor = new GExecutor();
                    // Uses the robot's initial pose when its pen-aim controller gives at least six
                    // values, mapped in order to X, Y, Z, A, B, C. If there is no controller or
                    // fewer values, InitPosition is left unset for the executor.
                    var pos = robot.PenAimController?.GetInitPosition();
                    if (pos != null && pos.Length >= 6)
                    {
                        executor.InitPosition = new GPosition { X = pos[0], Y = pos[1], Z = pos[2], A = pos[3], B = pos[4], C = pos[5] };
                    }
                    var media = executor.Execute(gprog, udv.Is2D);
                    // Robot players come from their own pool; Robot is assigned before Play so the
                    // player knows which robot to animate.
                    var player = unused_robotreplayers.LastOrDefault() ?? new RobotMediaPlayer();
                    if (unused_robotreplayers.Count() > 0)
                    {
                        unused_robotreplayers.RemoveAt(unused_robotreplayers.Count() - 1);
                    }
                    player.Robot = robot;
                    player.Play(media);
                    return player;
                }
                catch (Exception e)
                {
                    App.MW.ShowUnder(e.Message, Enum_MessageBoxIcon.Warning);
                    return null;
                }
            }
            catch (Exception e)
            {
                App.Log.WriteLine(e.Message);
                App.Log.WriteLine(e.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// 微动机械手。
        /// </summary>
        /// <param name="robot">要微动的机械手。</param>
        /// <returns>播放器。</returns>
        public IGExecutionMediaPlayer JogRobot(IRobot robot)
        {
            try
            {
                // The jog media gets no program. It is given the player before Play, so it can
                // refer back to the player that shows it.
                var media = new UDVJogMedia(robot);
                var player = unused_robotreplayers.LastOrDefault() ?? new RobotMediaPlayer();
                if (unused_robotreplayers.Count() > 0)
                {
                    unused_robotreplayers.RemoveAt(unused_robotreplayers.Count() - 1);
                }
                media.Player = player;
                player.Robot = robot;
                player.Play(media);
                return player;
            }
            catch (Exception e)
            {
                App.Log.WriteLine(e.Message);
                App.Log.WriteLine(e.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// 模拟刀路主题。
        /// </summary>
        /// <param name="udv">执行的程序。</param>
        /// <param name="theme">主题类型。</param>
        /// <returns></returns>
        public IGExecutionMediaPlayer RouteTheme(IUDVRouteSimulator udv, Enum_RouteTheme theme)
        {
            try
            {
                var executor = new GExecutor();
                var media = new UDVThemeMedia(theme);
                // This method also draws from the robot player pool. The player is removed from
                // the pool only after the knife and material have been built, so if either one
                // throws, the player stays pooled.
                var player = unused_robotreplayers.LastOrDefault() ?? new RobotMediaPlayer();
                // The theme media goes through the same CreateKnife and CreateMaterial steps as a
                // real route simulation.
                media.Knife = executor.CreateKnife(media, udv.Knife);
                media.Material = executor.CreateMaterial(media, udv.Material);
                if (unused_robotreplayers.Count() > 0)
                {
                    unused_robotreplayers.RemoveAt(unused_robotreplayers.Count() - 1);
                }
                player.Play(media);
                return player;
            }
            catch (Exception e)
            {
                App.Log.WriteLine(e.Message);
                App.Log.WriteLine(e.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// 关闭并收回机械手播放器。
        /// </summary>
        /// <param name="player">要收回的播放器。</param>
        public void ClosePlayer(IGExecutionMediaPlayer player)
        {
            try
            {
                // Each player type goes back to the pool it was taken from. Robot players also
                // lose their robot reference, so SimulateRobot or JogRobot must set it again.
                // Players of any other type are ignored.
                if (player is Draverio.View.GCode.Robots.RobotMediaPlayer)
                {
                    var _player = (Draverio.View.GCode.Robots.RobotMediaPlayer)player;
                    _player.Close();
                    _player.Robot = null;
                    unused_robotreplayers.Add(_player);
                }
                else if (player is Draverio.View.GCode.Routes.RouteMediaPlayer)
                {
                    var _player = (Draverio.View.GCode.Routes.RouteMediaPlayer)player;
                    _player.Close();
                    unused_routereplayers.Add(_player);
                }
            }
            catch (Exception e)
            {
                App.Log.WriteLine(e.Message);
                App.Log.WriteLine(e.StackTrace);
            }
        }
        #endregion
        #region 建模。
        /// <summary>
        /// 新建刀具。
        /// </summary>
        /// <param name="modelbuilder">当前建模器。</param>
        /// <param name="changetransform">是否改变坐标系。</param>
        public IGModel2DKnife CreateGKnife(IGModel2DBuilder modelbuilder, bool changetransform)
        {
            // The knife is always created without a dialog, whatever changetransform says.
            return new GModel2DKnife() { ModelBuilder = modelbuilder };
        }

        /// <summary>
        /// 新建工件。
        /// </summary>
        /// <param name="modelbuilder">当前建模器。</param>
        /// <param name="changetransform">是否改变坐标系。</param>
        /// <param name="maxbound">最大极限。</param>
        /// <param name="lockmaxbound">是否锁定。</param>
        public IGModel2DMaterial CreateGMaterial(IGModel2DBuilder modelbuilder, bool changetransform, System.Windows.Rect maxbound, bool lockmaxbound)
        {
            // Only when the coordinate system is to be changed does the user confirm a transform
            // dialog; otherwise a material is built from the builder directly.
            if (changetransform)
            {
                // Bound and lock state are set before Model, and ModelBoundMax is called last,
                // after the dialog has its model.
                m2dtrandialog.Bound = maxbound;
                m2dtrandialog.IsBoundEditable = !lockmaxbound;
                m2dtrandialog.Model = modelbuilder;
                m2dtrandialog.ModelBoundMax();
                var result = App.MW.DialogEnter(m2dtrandialog)?.MessageBoxResult;
                // The model reference is cleared whatever the user answered, so the shared dialog
                // does not keep the builder.
                m2dtrandialog.Model = null;
                // Anything but Yes, including a null dialog result, cancels and returns null.
                if (result != Draverio.Common.MessageBoxs.Enum_MessageBoxResult.Yes)
                {
                    return null;
                }
                else
                {
                    return new GModel2DMaterial() { ModelBuilder = modelbuilder };
                }
            }
            else
            {
                return new GModel2DMaterial() { ModelBuilder = modelbuilder };
            }
        }
        #endregion
        #region 导出媒介。
        /// <summary>
        /// 导出数据。
        /// </summary>
        /// <param name="media">执行的媒介。</param>
        public void Export(IGExecutionMedia media)
        {
            gmexportdialog.Media = media;
            App.MW.DialogEnter(gmexportdialog);
        }
        #endregion
        #region 总线。
        /// <summary>
        /// 灌输EtherCAT配置器。
        /// </summary>
        public void ShowEtherCATAddDeviceDialog()
        {
            // The dialog always gets the core's ESI data object.
            ethercatdialog.Core = esi;
            App.MW.DialogEnter(ethercatdialog);
        }
        #endregion
        #region 扩展模块。
        /// <summary>
        /// 开始预加载扩展模块。
        /// </summary>
        public void ExtensionLoadingStart()
        {
            // Each subfolder of the application's Extensions folder is one extension. A missing
            // Extensions folder makes Directory.GetDirectories throw, and this method does not
            // catch it.
            var exts_dir = Path.Combine(App.Path, "Extensions");
            foreach (var item in Directory.GetDirectories(exts_dir))
            {
                var preloadinfo = new ExtensionPreloadInfo(item);
                preloadinfo.Preload();
                // Only extensions whose preload succeeded are recorded; failed folders are skipped
                // silently.
                if (preloadinfo.IsPreloaded)//预加载成功。
                {
                    exts.PreloadInfos.Add(preloadinfo);
                }
            }
        }
        /// <summary>
        /// 检测扩展模块。
        /// </summary>
        public void ExtensionDetect()
        {
            // Detection runs only after the user confirms with Yes.
            if (App.MW.ShowYesNo(Draverio.Common.Properties.Resources.Message_SwitchStopToCheckExpansionModules) == Enum_MessageBoxResult.Yes)
            {
                // The result comes back through a callback, so both outcomes are marshalled onto
                // the UI thread with DispatcherInvoke before any dialog or window is touched.
                comtestor.Test((issuccess) => 
                {
                    if (!issuccess)
                    {
                        App.MW.DispatcherInvoke(() =>
                        {
                            App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_CommunicateFailed, Enum_MessageBoxIcon.Warning);
                            return;
                        });
                    }
                    else
                    {
                        App.MW.DispatcherInvoke(() =>
                        {
                            var device = pro?.Device;
                            // While the parameters dialog is open, its edited NewDevice takes the
                            // place of the project's device, so detection follows settings not yet
                            // applied.
                            if (paramsdialog != null && paramsdialog.IsVisible)//对话框存在，则执行对话框中的设备。
                            {
                                device = paramsdialog.Core?.NewDevice;
                            }
                            var flag = Enum_ExpansionDetectFlag.None;
                            // With no device, or no CAN/485 module attached, the flag stays None.
                            if (device != null && device.AttachCANModule)//附加CAN/485模块。
                            {
                                flag |= Enum_ExpansionDetectFlag.LoadCAN;
                            }
                            // The PLC information read during the communication test is passed on
                            // before ExecuteEx runs.
                            expadector.PlcInfo = comtestor.PlcInfo;
                            expadector.ExecuteEx(flag);
                            return;
                        });
                    }
                });
            }
        }
        #endregion
        #region 升级机制。
        /// <summary>
        /// 检查升级。
        /// </summary>
        public void CheckUpgrade()
        {
            var upgrater = new Upgrater();
            // The check runs on a thread-pool task so the caller is not blocked; Wait and Result
            // block only that background thread.
            Task.Factory.StartNew(() =>
            {
                var task = upgrater.Check();
                task.Wait();
                var later_version = task.Result;
                // A null result means there is no later version and nothing is shown. Otherwise,
                // after a one-second pause, the dialog is opened on the window's dispatcher
                // thread.
                if (later_version != null)
                {
                    Thread.Sleep(1000);
                    App.MW.Dispatcher.Invoke(() =>
                    {
                        upgratedialog.LaterVersion = later_version;
                        App.MW.DialogEnter(upgratedialog);
                    });
                }
            });
        }
        #endregion
        #region 网络面。
        /// <summary>
        /// 获取TOKEN文件名。
        /// </summary>
        /// <param name="token">TOKEN编号。</param>
        /// <returns>文件名。</returns>
        public string GetTokenFilename(string token)
        {
            // The token folder is a fixed path under the user's roaming application data folder
            // and is created if missing.
            var dir = string.Format("{0}\\Norrotor\\ProjectTokens", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // The file name is the token followed by .txt, so token 42 gives 42.txt in that
            // folder.
            return Path.Combine(dir, string.Format("{0}.txt", token));
        }

        /// <summary>
        /// 检查许可证。
        /// </summary>
        /// <param name="project">要检查的工程。</param>
        /// <param name="filename">许可证文件的名字。</param>
        /// <returns>是否检查通过。</returns>
        public bool CheckoutLicense(IProject project, string filename)
        {
            try
            {
                var pckey = default(string);
                // A project with no PCKey attribute is not locked to a machine and always passes.
                if(!project.LicenseAttributes.TryGetValue("PCKey", out pckey))//不存在属性。
                {
                    return true;//校验通过。
                }
                // A locked project fails when this machine has no key code.
                if(string.IsNullOrEmpty(App.PCKeyCode))//未获得文件锁码。
                {
                    return false;//校验未通过。
                }
                // string.Equals compares ordinally and is case-sensitive, so the key must match
                // exactly. Any exception, such as a null project, also counts as a failure.
                if(!App.PCKeyCode.Equals(pckey))//锁码验证。
                {
                    return false;//校验未通过。
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 创建token.txt文件。
        /// </summary>
        /// <param name="filename">要创建的文件名。</param>
        /// <returns>是否创建成功。</returns>
        public bool CreateTokenFile(string filename)
        {
            try
            {
                // The exception is caught just below, so when no project is open the caller only
                // gets false.
                if (Pro == null)
                {
                    throw new NullReferenceException("未打开工程。");
                }
                var sb = new StringBuilder();
                // Each license attribute is written as one line of the form key = value ending in
                // \n. For example, an attribute PCKey with value abc gives the line PCKey = abc.
                foreach (var pair in Pro.LicenseAttributes)
                {
                    sb.Append(pair.Key);
                    sb.Append(" = ");
                    sb.Append(pair.Value);
                    sb.Append("\n");
                }
                // WriteAllText overwrites any existing file; an I/O failure is caught and reported
                // as false.
                File.WriteAllText(filename, sb.ToString());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
    }
}
