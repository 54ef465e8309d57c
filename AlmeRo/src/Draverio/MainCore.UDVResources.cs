/*
 * Manages the UDV side of the main core: it creates and closes the UDV project, loads its image,
 * text and XAML resources and its plugins from folders under Common.App.Path, and routes edit
 * requests to dialogs kept in fields. Project creation assigns UDV first and then starts the
 * resource loaders, which read UDV and return early when it is null. Closing writes templates and
 * text resources back to the same Xmls files that creation reads. Plugin loading and image
 * decoding run on Task.Factory tasks, and UI objects are created or shown through the main
 * window's dispatcher. G-code editors and route players are taken from unused lists when one is
 * available, last-in first-out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Xml.Linq;

using Draverio.Common;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Plugins;
using Draverio.Common.UDVs.Editors;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UDVs.Histories;
using Draverio.Common.Files;
using Draverio.Common.Mains.ErrorLists;
using Draverio.Common.MotionControls;
using Draverio.Common.MotionControls.GCode;
using Draverio.UDVs;
using Draverio.UDVs.Plugins;
using Draverio.UDVs.Interfaces;
using Draverio.UDVs.Objects;
using Draverio.UDVs.Modules;
using Draverio.UDVs.Histories;
using Draverio.Files.SR3;
using Draverio.View;
using Draverio.View.Mains.ErrorLists;
using Draverio.View.UDVs.Dialogs;
using Draverio.View.UDVs.Editors.Dialogs;
using Draverio.View.UDVs.Alerts.Dialogs;
using Draverio.View.UDVs.Histories.Dialogs;
using Draverio.GCode.Executes;
using Draverio.View.GCode;
using Draverio.View.GCode.Routes;

namespace Draverio
{
    public partial class MainCore : IMainCore, IDisposable
    {

        #region UDV

        // 动态创建项目
        public void UDVProjectCreateWithPlcProjectKept(string importfile, bool independent)
        {
            // The motion project is created only when none exists, so an existing project is kept
            // as it is, matching the method name.
            if (Pro == null)
            {
                Pro = new Core.Project();
                Pro.InitializePlane();
                pro.InitializePlsVirtualAxis();
            }

            // An existing UDV is left untouched, so in that case importfile and independent are
            // both ignored.
            if (UDV == null)
            {
                // 创建模型
                UDVProject udv = new UDVProject();
                udv.Independent = independent;
                // UDV must be assigned before the three loaders below run, because each of them
                // reads UDV and returns or does nothing when it is null.
                UDV = udv;

                // 加载UDV资源
                UDVImageResourcesLoadingStart();
                UDVTextResourcesLoadingStart();
                UDVXamlResourcesLoadingStart();

                // 加载模板面板
                string path_templates = string.Format("{0}/Xmls/UDVTemplates.xml", Common.App.Path);
                // On a first run the default templates are copied to the working location. An
                // existing working file is never overwritten, so user changes survive.
                string path_templates_def = string.Format("{0}/Xmls/Default/UDVTemplates.xml", Common.App.Path);
                if (!File.Exists(path_templates) && File.Exists(path_templates_def))
                    File.Copy(path_templates_def, path_templates);
                if (File.Exists(path_templates))
                    udv.LoadTemplates(path_templates);

                // 加载导入文件
                if (!string.IsNullOrEmpty(importfile))
                {
                    // Independent is saved and restored around Load, so whatever Load does to the
                    // flag, the caller's value remains afterwards.
                    bool indep = udv.Independent;
                    udv.Load(importfile);
                    udv.Independent = indep;
                }
            }
        }
        // 强制关闭项目
        public void UDVProjectCloseForce()
        {
            if (UDV != null)
            {
                // Saving goes through UDVProject members, so the current UDV is expected to be
                // that concrete type.
                UDVProject udv = UDV as UDVProject;

                // 保存模板面板
                string path_templates = string.Format("{0}/Xmls/UDVTemplates.xml", Common.App.Path);
                // This is the same file that UDVTextResourcesLoadingStart reads, and the Root
                // element written here is the element it passes back to TextResources.Load.
                string path_textres = string.Format("{0}/Xmls/UDVTextResources.xml", Common.App.Path);
                XDocument doc_textres = new XDocument();
                XElement ele_textres = new XElement("Root");
                udv.SaveTemplates(path_templates);
                udv.TextResources.Save(ele_textres);
                doc_textres.Add(ele_textres);
                doc_textres.Save(path_textres);

                // UDV is cleared only after both files are written, so an exception while saving
                // leaves the project open.
                UDV = null;
            }
        }
        // 移除项目
        public void UDVProjectRemove()
        {
            // Removal and forced close are the same operation, which saves templates and text
            // resources first.
            UDVProjectCloseForce();
        }

        // 加载插件
        public void UDVPluginLoadingStart()
        {
            // The whole scan runs off the UI thread, so errors from individual modules and plugins
            // are shown through DispatcherInvoke.
            Task.Factory.StartNew(() =>
            {
                string loc_plugins = Path.Combine(Common.App.Path, "plugins");
                List<string> loc_plugs = new List<string>();

                // 从txt文件获取 DLL 的 路径
                string file = Path.Combine(loc_plugins, "DllEntries.txt");
                StreamReader sr = null;
                try
                {
                    sr = new StreamReader(file);
                    while (!sr.EndOfStream)
                    {
                        string loc_plug = sr.ReadLine();
                        loc_plug = loc_plug.Trim();
                        // A line is first tried as given, as an absolute path or one relative to
                        // the working directory, and then relative to the plugins folder. Lines
                        // that match neither are dropped without a message.
                        if (!File.Exists(loc_plug)) loc_plug = Path.Combine(loc_plugins, loc_plug);
                        if (File.Exists(loc_plug)) loc_plugs.Add(loc_plug);
                    }
                }
                catch (Exception exc)
                {
                    // Only a failure to open or read DllEntries.txt lands here; the paths
                    // collected before the failure are still loaded below.
                    MessageBox.Show(exc.Message);
                }

                // 加载模块
                plugins.Modules.Clear();
                foreach (string loc_plg in loc_plugs)
                {
                    if (loc_plg.EndsWith(".dll", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Each DLL has its own try block, so one failing load or add is reported
                        // and logged while the remaining DLLs still load.
                        try
                        {
                            UDVModule mod = UDVModule.Load(loc_plg);
                            if (mod.ExternalPlugin != null)
                            {
                                // Modules that expose an external plugin receive an application
                                // object before they are registered under their Key.
                                mod.ExternalPlugin.SetNorrotorApplication(new NorrotorApplication());
                            }
                            plugins.Modules.Add(mod.Key, mod);
                        }
                        catch (Exception exc)
                        {
                            Common.App.MW.DispatcherInvoke(() => { Common.App.MW.ShowUnder(exc.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Error); });
                            Common.App.Log.WriteLine(exc.Message);
                            Common.App.Log.WriteLine(exc.StackTrace);
                        }
                    }
                }

                // 获取插件
                plugins.Plugins.Clear();
                // Every file in the plugins folder is checked, not only those listed in
                // DllEntries.txt. The suffix test has no dot, so both "a.SR3" and "asr3" match.
                foreach (string loc_plug in Directory.GetFiles(loc_plugins))
                {
                    if (loc_plug.EndsWith("sr3", StringComparison.CurrentCultureIgnoreCase))
                    {
                        try
                        {
                            UDVPlugin plug = new UDVPlugin(loc_plug);
                            plugins.Plugins.Add(plug);
                        }
                        catch (Exception exc)
                        {
                            Common.App.MW.DispatcherInvoke(() => { Common.App.MW.ShowUnder(exc.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Error); });
                            Common.App.Log.WriteLine(exc.Message);
                            Common.App.Log.WriteLine(exc.StackTrace);
                        }
                    }
                }
            });
        }

        // 加载图片素材
        public void UDVImageResourcesLoadingStart()
        {
            string loc_respath = Path.Combine(Common.App.Path, "Extern_Pic");
            // With no UDV there is no tree to fill, so nothing is loaded.
            IUDVImageResourcesTree loc_restree = UDV?.ImageResources.Root;
            if (loc_restree == null) return;
            Queue<KeyValuePair<string, IUDVImageResourcesTree>> loc_que = new Queue<KeyValuePair<string, IUDVImageResourcesTree>>();
            List<IUDVImageResourcesTree> loc_leaves = new List<IUDVImageResourcesTree>();
            loc_que.Enqueue(new KeyValuePair<string, IUDVImageResourcesTree>(loc_respath, loc_restree));
            // This is a breadth-first walk in which each queue entry pairs a disk folder with the
            // tree node that mirrors it. For example, Extern_Pic/Icons/ok.png becomes node Icons
            // with child ok.
            while (loc_que.Count() > 0)
            {
                var loc_pair = loc_que.Dequeue();
                string path = loc_pair.Key;
                IUDVImageResourcesTree loc_tree = loc_pair.Value;

                // 检索文件夹
                foreach (string loc_subpath in Directory.GetDirectories(path))
                {
                    string _dire = Path.GetFileName(loc_subpath);
                    IUDVImageResourcesTree loc_subtree = loc_tree.GetOrAddChild(_dire);
                    // A folder node keeps the folder path as its Filename, and it is queued so its
                    // contents are added under it.
                    loc_subtree.Filename = loc_subpath;
                    loc_que.Enqueue(new KeyValuePair<string, IUDVImageResourcesTree>(loc_subpath, loc_subtree));
                }

                // 检索文件
                foreach (string loc_subpath in Directory.GetFiles(path))
                {
                    // Nodes are keyed by the name without its extension. If a.png and a.jpg sit in
                    // one folder, they share node a, the later file's path wins, and the node is
                    // listed twice in loc_leaves.
                    string _file = Path.GetFileNameWithoutExtension(loc_subpath);
                    string _ext = Path.GetExtension(loc_subpath);
                    IUDVImageResourcesTree loc_subtree = loc_tree.GetOrAddChild(_file);
                    loc_subtree.Filename = loc_subpath;
                    loc_leaves.Add(loc_subtree);
                }
            }

            // 虽然新生成了子树对象 但是事实上独立于父级对象存在 因此这里无线程问题
            Task.Factory.StartNew(() =>
            {
                // 加载直接
                foreach (var subtree in loc_leaves)
                {
                    string filename = subtree.Filename;
                    // The extension is upper-cased, so ".png", ".Bmp" and ".JPG" all pass, while
                    // ".jpeg" and other types stay nodes without a Source.
                    string ext = Path.GetExtension(filename).ToUpper();
                    if (ext == ".PNG" || ext == ".BMP" || ext == ".JPG")
                    {
                        Stream zstream = null;
                        try
                        {
                            // 读取图片
                            zstream = File.OpenRead(filename);
                            // The file is read fully into memory so the disk stream can be closed
                            // in finally, independent of when the bitmap is decoded.
                            byte[] bs = new byte[zstream.Length];
                            zstream.Read(bs, 0, bs.Length);
                            MemoryStream ms = new MemoryStream(bs);
                            // The BitmapFrame is created on the UI thread, and OnLoad decodes it
                            // immediately, so Source belongs to the dispatcher thread that
                            // displays it.
                            Common.App.MW.Dispatcher.Invoke(() =>
                            {
                                subtree.Source = System.Windows.Media.Imaging.BitmapFrame.Create(
                                    ms,
                                    System.Windows.Media.Imaging.BitmapCreateOptions.None,
                                    System.Windows.Media.Imaging.BitmapCacheOption.OnLoad);
                            });
                        }
                        catch (Exception exc)
                        {
                            // A bad image is only logged, and the loop continues with the next
                            // leaf.
                            Common.App.Log.WriteDate(exc.Message);
                        }
                        finally
                        {
                            if (zstream != null) zstream.Close();
                        }
                    }
                }
            });
        }
        // 加载文本素材
        public void UDVTextResourcesLoadingStart()
        {
            // Loading needs both a project and its text resource container; without either the
            // method does nothing.
            IUDVProject loc_udv = UDV; if (loc_udv == null) return;
            IUDVTextResources loc_restext = loc_udv.TextResources; if (loc_restext == null) return;
            string path_restext = Path.Combine(Common.App.Path, "Xmls", "UDVTextResources.xml");
            string path_restext_def = Path.Combine(Common.App.Path, "Xmls", "Default", "UDVTextResources.xml");
            // As with the templates, the default file is copied only when the working file is
            // missing.
            if (!File.Exists(path_restext) && File.Exists(path_restext_def))
                File.Copy(path_restext_def, path_restext);
            // When neither file exists, the text resources are left as the project created them.
            if (!File.Exists(path_restext)) return;
            XElement loc_resele = XDocument.Load(path_restext).Root;
            loc_restext.Load(loc_resele);
        }
        // 加载Xaml素材
        public void UDVXamlResourcesLoadingStart()
        {
            IUDVProject loc_udv = UDV; if (loc_udv == null) return;
            // Documents are added through the concrete UDVXamlResources type; any other
            // implementation is skipped.
            UDVXamlResources loc_resxaml = loc_udv.XamlResources as UDVXamlResources; if (loc_resxaml == null) return;
            string loc_path = Path.Combine(Common.App.Path, "UDVs", "XamlResources");
            // Only the top level of UDVs/XamlResources is scanned. Documents is not cleared here,
            // so each .xaml file is appended to whatever it already holds.
            foreach (string loc_subpath in Directory.GetFiles(loc_path))
            if (loc_subpath.EndsWith(".xaml", StringComparison.CurrentCultureIgnoreCase))
            {
                UDVXamlDocument loc_doc = new UDVXamlDocument(loc_subpath);
                loc_resxaml.Documents.Add(loc_doc);
            }
        }

        // 图片素材选取
        public IUDVImageResourcesTree UDVImageSelect()
        {
            try
            {
                // The viewer is bound to the current image resources only for this call, and the
                // finally block unbinds it on every path.
                udvimageresviewer.Core = UDV?.ImageResources;
                // DialogEnter may return null, and the null-conditional then makes the comparison
                // false, so that case is treated like a cancel.
                if (Common.App.MW.DialogEnter(udvimageresviewer)?.MessageBoxResult == Common.MessageBoxs.Enum_MessageBoxResult.OK)
                {
                    // Only OK returns a selection; a cancel, a closed dialog or an exception all
                    // return null.
                    return udvimageresviewer.SelectedItem;
                }
                return null;
            }
            catch (Exception exc)
            {
                Common.App.Log.WriteLine(exc.Message);
                Common.App.Log.WriteLine(exc.StackTrace);
                return null;
            }
            finally
            {
                udvimageresviewer.Core = null;
            }
        }
        // 文本素材选取
        public IUDVTextResourceItem UDVTextSelect()
        {
            try
            {
                // This follows the same bind, show and unbind pattern as UDVImageSelect, applied
                // to the text resources.
                udvtextresviewer.Core = UDV?.TextResources;
                if (Common.App.MW.DialogEnter(udvtextresviewer)?.MessageBoxResult == Common.MessageBoxs.Enum_MessageBoxResult.OK)
                {
                    return udvtextresviewer.SelectedItem;
                }
                return null;
            }
            catch (Exception exc)
            {
                Common.App.Log.WriteLine(exc.Message);
                Common.App.Log.WriteLine(exc.StackTrace);
                return null;
            }
            finally
            {
                udvtextresviewer.Core = null;
            }
        }
        // 为文本素材创建条目
        public void UDVTextAddAsResources(IUDVTextItem textitem)
        {
            var loc_items = UDV?.TextResources;
            string loc_name = Draverio.Common.Properties.Resources.NewFont;
            int i = 0;
            if (loc_items == null) return;
            // This finds the first free name. If NewFont and NewFont_1 already exist, i goes from
            // 0 to 1 to 2 and the proposal is NewFont_2.
            while (loc_items.GetItem(loc_name) != null)
            {
                loc_name = string.Format("{0}_{1}", Draverio.Common.Properties.Resources.NewFont, ++i);
            }
            udvtextresadddialog.TextItem = textitem;
            udvtextresadddialog.NewName = loc_name;
            // The dialog result is not checked here; the dialog receives the text item and the
            // proposed name.
            Common.App.MW.DialogEnter(udvtextresadddialog);
        }

        // 加载插件
        public void UDVImportAsPlugin(string filename)
        {

        }

        // 执行插件
        public void UDVExecutePlugin(IUDVPlugin plugin)
        {
            IUDVProject udv = null;
            // ExecutingPlugins maps each running plugin to its project, so a second request only
            // brings the existing execution tab forward instead of loading again.
            if (plugins.ExecutingPlugins.TryGetValue(plugin, out udv))
            {
                Common.App.MW.MainTab.Item_Show(udv.Execution);
                return;
            }
            SR3ProjectLoader loader = new SR3ProjectLoader();
            // The loader is used only to unpack and process the plugin file, not to replace the
            // open project.
            loader.NotLoadProject = true;
            var progress = new UDVPluginLoadProgress();
            List<FileAttached> FAS = new List<FileAttached>();
            try
            {
                // SecurityPreload fills FAS with the attached files and returns the file that both
                // load stages read.
                string loc_resort_file = loader.SecurityPreload(plugin.Filename, progress, FAS);
                loader.Load1(loc_resort_file, progress);
                foreach (var loc_fa in FAS)
                {
                    // Only attachments of the UDV project kind are opened. Each one becomes a new
                    // project that is marked as executing, registered under the plugin, and shown.
                    if (loc_fa.E == Enum_FileAttached.UDV工程)
                    {
                        udv = new UDVProject();
                        udv.Load(loc_fa.Filename);
                        udv.Status = Common.UDVs.Enum_UDVProjectStatus.EXECUTING;   // 导出后情况会重置
                        plugins.ExecutingPlugins.Add(plugin, udv);
                        Common.App.MW.MainTab.Item_Show(udv.Execution);
                    }
                }
                // The second load stage runs only after the attached UDV projects are registered.
                loader.Load2(loc_resort_file);
            }
            catch (Exception exc)
            {
                // Failures are only logged, with no message to the user, and entries registered
                // before the failure stay in ExecutingPlugins.
                Common.App.Log.WriteLine(exc.Message);
                Common.App.Log.WriteLine(exc.StackTrace);
            }
        }

        // 停止插件
        public void UDVStopAllExecutingPlugins()
        {
            foreach (var pair in plugins.ExecutingPlugins)
            {
                // Each running project is marked closed before the map is cleared, so the next
                // UDVExecutePlugin call loads the plugin afresh.
                pair.Value.Status = Common.UDVs.Enum_UDVProjectStatus.CLOSED;
            }
            plugins.ExecutingPlugins.Clear();
        }

        // 工具执行
        public void UDVToolExecute(IUDVToolItem toolitem)
        {
            // Both dialogs are created lazily and reused on later calls.
            if (udvobjdialog == null) udvobjdialog = new UDVObjectDialog();
            if (udvpaneldialog == null) udvpaneldialog = new UDVPanelDialog();

            // The object dialog is asked first, then the panel dialog, then the active editor
            // item. If none of them accepts the tool, nothing happens.
            if (udvobjdialog.CanExecute(toolitem))
            {
                udvobjdialog.Execute(toolitem);
                Common.App.MW.DialogEnter(udvobjdialog);
            }
            else if (udvpaneldialog.CanExecute(toolitem))
            {
                udvpaneldialog.Execute(toolitem);
                Common.App.MW.DialogEnter(udvpaneldialog);
            }
            else
            {
                // With no active item, the null-coalescing turns the check into false.
                if (Common.App.UDVEditor.ActivedItem?.CanExecute(toolitem) ?? false)
                {
                    Common.App.UDVEditor.ActivedItem.Execute(toolitem);
                }
            }
        }

        // 要求用户决定移动置放是否有误差
        public Enum_UDVMovingPlacedMisleading? UDVMisleadingDetermine(Enum_UDVMovingPlacedMisleading flags)
        {
            udvmisdialog.Flags = flags;
            // Null means the user did not confirm; a non-null value is the dialog's Determined
            // flags, which may differ from the flags passed in.
            if (Common.App.MW.DialogEnter(udvmisdialog)?.MessageBoxResult == Common.MessageBoxs.Enum_MessageBoxResult.OK)
            {
                return udvmisdialog.Determined;
            }
            return null;
        }

        // 属性设置
        public void UDVProjectSetting(IUDVProject proj)
        {
            udvprodialog.Core = proj;
            Common.App.MW.DialogEnter(udvprodialog);
        }
        public void UDVScreenSetting(IUDVScreen screen)
        {
            udvscreendialog.Core = screen;
            // The dialog instance is shared, so IsNew is set explicitly to mark an edit of an
            // existing screen rather than a new one.
            udvscreendialog.IsNew = false;
            Common.App.MW.DialogEnter(udvscreendialog);
        }
        public void UDVObjectSetting(IUDVObject obj)
        {
            if (udvobjdialog == null) udvobjdialog = new UDVObjectDialog();
            if (udvpaneldialog == null) udvpaneldialog = new UDVPanelDialog();

            // This uses the same dispatch order as UDVToolExecute; an object that neither dialog
            // can set is ignored.
            if (udvobjdialog.CanSetting(obj))
            {
                udvobjdialog.Setting(obj);
                Common.App.MW.DialogEnter(udvobjdialog);
            }
            else if (udvpaneldialog.CanSetting(obj))
            {
                udvpaneldialog.Setting(obj);
                Common.App.MW.DialogEnter(udvpaneldialog);
            }
        }

        // 多次副本
        public void UDVMultiCopy(IEnumerable<IUDVObject> objs)
        {
            // ToList copies the sequence once, so the dialog gets a fixed list even if objs is
            // lazy. A null objs throws here.
            udvmulcpdialog.Copieds = objs.ToList();
            Common.App.MW.DialogEnter(udvmulcpdialog);
        }        

        // 创建历史
        public void UDVCreateHistory()
        {
            // A fresh empty history is given to the dialog.
            udvhistorydialog.Core = new UDVHistory();
            Common.App.MW.DialogEnter(udvhistorydialog);
        }
        // 修改历史
        public void UDVChangeHistory(IUDVHistory history)
        {
            if (history == null) return;
            // The dialog edits a clone, while the original is handed over separately as OldCore.
            udvhistorydialog.OldCore = history;
            udvhistorydialog.Core = history.Clone();
            Common.App.MW.DialogEnter(udvhistorydialog);
        }

        // 修改预警
        public void UDVChangeAlert(IUDVAlertBase alert)
        {
            // The alert kinds are tested in this order, so an object implementing more than one
            // interface gets the first matching dialog. Other alert types are ignored.
            if (alert is IUDVBitAlert)      // Bit预警
            {
                IUDVBitAlert ba = (IUDVBitAlert)alert;
                if (udvbitalertdialog == null) udvbitalertdialog = new UDVBitAlertDialog();
                udvbitalertdialog.OldCore = ba;
                udvbitalertdialog.Core = ba.Clone();
                udvbitalertdialog.IsNew = false;
                Common.App.MW.DialogEnter(udvbitalertdialog);
            }
            else if (alert is IUDVCmpAlert)   // 比较预警
            {
                IUDVCmpAlert ca = (IUDVCmpAlert)alert;
                if (udvcmpalertdialog == null) udvcmpalertdialog = new UDVCmpAlertDialog();
                udvcmpalertdialog.OldCore = ca;
                udvcmpalertdialog.Core = ca.Clone();
                udvcmpalertdialog.IsNew = false;
                Common.App.MW.DialogEnter(udvcmpalertdialog);
            }
            else if (alert is IUDVDisAlert) // 过程预警
            {
                IUDVDisAlert da = (IUDVDisAlert)alert;
                if (udvdisalertdialog == null) udvdisalertdialog = new UDVDisAlertDialog();
                udvdisalertdialog.OldCore = da;
                udvdisalertdialog.Core = da.Clone();
                udvdisalertdialog.IsNew = false;
                Common.App.MW.DialogEnter(udvdisalertdialog);
            }
        }

        #endregion

        #region Editor

        // 编辑
        public IGCodeTextEditor GCodeEdit(IGFile gfile)
        {
            try
            {
                // An editor is reused from the pool last-in first-out and is removed from the pool
                // before being bound to the file's program. A null gfile throws, and the exception
                // is logged and gives null.
                GCodeTextEditor editor = unused_gcodeeditors?.LastOrDefault() ?? new GCodeTextEditor();
                if (unused_gcodeeditors.Count() > 0) unused_gcodeeditors.RemoveAt(unused_gcodeeditors.Count() - 1);
                editor.Core = gfile.Core;
                return editor;
            }
            catch (Exception exc)
            {
                Common.App.Log.WriteLine(exc.Message);
                Common.App.Log.WriteLine(exc.StackTrace);
                return null;
            }
        }
        // 取消编辑
        public void CloseEditor(IGCodeTextEditor editor)
        {
            try
            {
                // Only GCodeTextEditor instances are unbound and returned to the pool that
                // GCodeEdit draws from; other implementations are ignored.
                if (editor is GCodeTextEditor)
                {
                    GCodeTextEditor _editor = (GCodeTextEditor)editor;
                    _editor.Core = null;
                    unused_gcodeeditors.Add(_editor);
                }
            }
            catch (Exception exc)
            {
                Common.App.Log.WriteLine(exc.Message);
                Common.App.Log.WriteLine(exc.StackTrace);
            }
        }

        // 执行路径
        public IGExecutionMediaPlayer SimulateRoute(IUDVRouteSimulator udv, IGFile gfile, IGCodeTextEditor editor)
        {
            try
            {
                IGProgram gprog = gfile?.Core;

                // 加载
                string text = File.ReadAllText(gprog.Filename);
                gprog.Load(text);

                // 有错误
                IList<IGObject> loc_errors = gprog.GetErrors(0, text.Length);
                if (loc_errors != null && loc_errors.Count() > 0)
                {
                    ErrorItemCreator itemcreator = new ErrorItemCreator();
                    var links = loc_errors.Select((_gerror) =>
                    {
                        return itemcreator.Create(gprog, _gerror);
                    }).ToList();
                    Common.App.MW.ApplyErrorItems(links);
                    Common.App.MW.ShowUnder(Common.Properties.Resources.Message_PleaseHandleProgramError, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                    // On errors the program is shown so it can be corrected, in the given editor
                    // if there is one or otherwise in a main tab, and the method returns null.
                    if (editor != null) editor.Core = gfile.Core;
                    else Common.App.MW.MainTab.Item_Show(gfile);
                }

                // 没有错误
                else
                {
                    try
                    {
                        GExecutor exec = new GExecutor();
                        // Execution follows the simulator's 2D setting, and the knife and material
                        // are then built against the resulting media.
                        IGExecutionMedia media = exec.Execute(gprog, udv.Is2D);
                        // 工具和材料
                        media.Knife = exec.CreateKnife(media, udv.Knife);
                        media.Material = exec.CreateMaterial(media, udv.Material);

                        // Players are reused the same way as editors: the last unused one is taken
                        // and removed, or a new one is created.
                        var player = unused_routereplayers?.LastOrDefault() ?? new RouteMediaPlayer();
                        if (unused_routereplayers.Count() > 0) unused_routereplayers.RemoveAt(unused_routereplayers.Count() - 1);
                        player.Play(media);
                        return player;
                    }
                    catch (Exception exc)
                    {
                        // Execution failures are shown to the user, while failures outside this
                        // block, such as reading the file, are only logged by the outer catch.
                        Common.App.MW.ShowUnder(exc.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                        return null;
                    }
                }
                return null;
            }
            catch (Exception exc)
            {
                Common.App.Log.WriteLine(exc.Message);
                Common.App.Log.WriteLine(exc.StackTrace);
                return null;
            }
        }

        #endregion

    }


}
