/*
 * Opens the shared dialogs held in MainCore's fields, fills them from the arguments, and on Yes or
 * OK writes the result back into the project, a symbol, a monitor, a variable or a ref argument.
 * It also creates and closes the screen project held in UDV. Creating it loads templates, text,
 * XAML and image resources from the application folder, and closing it saves templates and text
 * resources back to the Xmls folder. Plug-in modules and SR3 plug-ins are read from the plugins
 * folder on a background task into the plugins collection, which also maps each running plug-in to
 * its loaded project. The dialog fields are reused from call to call, so each method sets every
 * input it relies on before calling DialogEnter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Dialogs;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.CFCs;
using Draverio.Common.Programs.CodeSys.Monitors;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.FuncBlocks.Trees;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UDVs.Plugins;
using Draverio.Common.UI.Colors;
using Draverio.Core;
using Draverio.Core.CAD.Shapes.Images2;
using Draverio.Core.CodeSys;
using Draverio.Core.CodeSys.STs;
using Draverio.Dialogs.CodeSys;
using Draverio.Dialogs.Projects.Ladders;
using Draverio.Translators.XD.Remap;
using Draverio.UDVs;
using Draverio.UDVs.Interfaces;
using Draverio.UDVs.Modules;
using Draverio.UDVs.Objects;
using Draverio.UDVs.Plugins;
using Draverio.View;
using Draverio.View.CAD.Dialogs;
using Draverio.View.CodeSys.CFCs;
using Draverio.View.CodeSys.STs;
using Draverio.View.GXWorks3;
using Draverio.View.GXWorks3.Comments;
using Draverio.View.GXWorks3.Units;
using Draverio.View.UDVs.Editors.Dialogs;
using Draverio.Files.SR3;
using Draverio.Common.Files;

namespace Draverio
{
    public partial class MainCore : IMainCore, IDisposable
    {
        public void ShowSymbolEditDialog(ILadVal val)
        {
            // Nothing is shown when the value has no store or its store has no parent entry, since
            // the dialog is filled from and written back to that entry.
            if (val.Store?.Parent == null) { return; }
            nbldialog1.Label = val.Store.Parent.Label;
            nbldialog1.Address = val.Store.Parent.Address;
            nbldialog1.Comment = val.Store.Parent.Comment;
            nbldialog1.RecordCurrent();

            // Yes writes the label and comment into the symbol's entry (its address stays).
            if (Draverio.Common.App.MW.DialogEnter(nbldialog1)?.MessageBoxResult != Enum_MessageBoxResult.Yes) return;
            val.Store.Parent.Label = nbldialog1.Label; val.Store.Parent.Comment = nbldialog1.Comment;
        }

        /// <summary>
        /// Sets the ladder unit type and the project's function blocks on the reused dialog, then
        /// returns the function name picked, or null for any result other than OK.
        /// </summary>
        public string ShowCreateParamsFuncDialog(ILadUnitType type)
        {
            ladunitparafuncdialog.LadType = type;
            ladunitparafuncdialog.Init(Pro.Fbks);
            if (Draverio.Common.App.MW.DialogEnter(ladunitparafuncdialog).MessageBoxResult != Enum_MessageBoxResult.OK)
            {
                return null;
            }
            return ladunitparafuncdialog.FuncName;
        }

        /// <summary>
        /// Sets the busy flag on every ladder view listed in App.GXW3LV. NoticeBusyBackworkEnd
        /// clears the same flag on the same views, so the two calls are meant to bracket the
        /// background work.
        /// </summary>
        public void NoticeBusyBackworkBegin()
        {
            Draverio.Common.App.GXW3LV.ForEach(delegate (IGXW3LadView _gx3v)
            {
                _gx3v.IsBusyBackwork = true;
            });
        }

        public void NoticeBusyBackworkEnd()
        {
            Draverio.Common.App.GXW3LV.ForEach(delegate (IGXW3LadView _gx3v)
            {
                _gx3v.IsBusyBackwork = false;
            });
        }

        /// <summary>
        /// Acts only while the backwork flag is set. It clears the flag first, so a second call
        /// does nothing, then builds a new main window, makes it App.MW, gives it the current
        /// project and shows it.
        /// </summary>
        public void RaiseFromBackwork()
        {
            if (!backwork) { return; }
            backwork = false;
            MainWindow mw = new MainWindow();
            Draverio.Common.App.MW = mw;
            mw.Project = pro;
            mw.Show();
        }

        public void CodeSysAddPou()
        {
            // The dialog is reused, so Lad is cleared to drop a value from an earlier use. Yes
            // adds a program under the name typed (made unique) and gives it the chosen POU.
            newpoudialog.Lad = null;
            if (App.MW.DialogEnter(newpoudialog)?.MessageBoxResult != Enum_MessageBoxResult.Yes) return;
            // The new program is added before its name is set, and it is passed to GetUniqueName
            // together with the full list of programs.
            ILad lad = Pro.AddLad();
            lad.Name = Pro.Lads.ToList().GetUniqueName(newpoudialog.PouName, _lad => _lad.Name, lad);
            lad.CreatePou(newpoudialog.SelectedPouType, newpoudialog.SelectedProgStyle);
        }

        public void CodeSysSelectBlock(Action<IPou> todo0, Action<ICsOperatorType> todo1)
        {
            selblkdialog.IsUsedSelectType = false;
            selblkdialog.Project = Pro?.CodeSys;
            selblkdialog.SelectedPouToDo = todo0;
            selblkdialog.SelectedOpToDo = todo1;
            selblkdialog.Update();
            App.MW.DialogEnter(selblkdialog);
        }

        public void CodeSysSelectType(Action<IPou> todo0, Action<Draverio.Common.Programs.CodeSys.Values.ICsDataType> todo1)
        {
            selblkdialog.IsUsedSelectType = true;
            selblkdialog.Project = Pro?.CodeSys;
            selblkdialog.SelectedPouToDo = todo0;
            selblkdialog.SelectedDtToDo = todo1;
            selblkdialog.Update();
            App.MW.DialogEnter(selblkdialog);
        }

        /// <summary>
        /// Parses name as ST text in the context of pou, using a fresh ST code tree. The result
        /// counts only if the analyzer returns exactly one object, so empty text or two statements
        /// give null. The pou must be a Pou, because the cast throws otherwise, and the analyzer is
        /// disposed on every path.
        /// </summary>
        public IStObject CodeSysStAnalyze(IPou pou, string name)
        {
            ICodeTree codetree = pro.CreateCodeTree(Enum_CodeTreeCultureInfo.ST, name);
            using (StAnalyzer analyzer = new StAnalyzer((Pou)pou, name, codetree))
            {
                var list = analyzer.Analyze();
                if (list.Count() != 1) { return null; }
                return list[0];
            }
        }

        public void CodeSysVariableAcquire(IPou pou, string name, string datatype)
        {
            // Only text that parses to a single expression can lead to a declaration. Anything
            // else, such as a statement, returns here without showing the dialog.
            IStExpr expr = CodeSysStAnalyze(pou, name) as IStExpr;
            if (expr == null) { return; }
            IList<IStError> list = new List<IStError>();
            // Runs the syntax check against the pou before the declaration context is built from
            // the project, pou, expression and requested type.
            expr.SyntaxCheck(list, pou);
            DeclearVariableContext2 context = new DeclearVariableContext2(Pro.CodeSys, pou, expr, datatype);

            // The list stays empty when there is no CodeSys project, so the dialog never receives
            // a null global list.
            List<Draverio.Common.Programs.CodeSys.Globals.ICsGlobal> globals = new List<Draverio.Common.Programs.CodeSys.Globals.ICsGlobal>();
            if (Pro.CodeSys != null)
            {
                globals = Pro.CodeSys.Globals.ToList();
            }

            DeclearVariableDialog dialog = decvardialog;
            dialog.GlobalList = globals;
            dialog.ContextRoot = context;
            // The dialog opens only when setting ContextRoot produced a Context. Each Yes declares
            // the name in the scope, kind and type chosen, and the dialog opens again for the
            // next name of the expression still to declare.
            while (dialog.Context != null && App.MW.DialogEnter(dialog)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
            {
                // When the project has no CodeSys part, nothing is created, but the loop still
                // moves on to the next context.
                Pro.CodeSys?.CreateVariable(dialog.TargetItem, dialog.ClassItem.E, dialog.VariableName, dialog.VariableType, dialog.InitialValue, dialog.Address, dialog.IsConstant, dialog.IsRetain, dialog.IsPersistant);
                dialog.Context = dialog.GetNextContext(dialog.Context);
            }
        }

        public IPouCfcViewObject CodeSysCfcViewObjectCreate(IPouCfcObject obj)
        {
            return PouCfcViewObject.Create(obj);
        }

        /// <summary>
        /// Meant to be called off the UI thread. It shows the password dialog through the
        /// dispatcher, then blocks on the dialog context's Waiter until that is signalled, then
        /// reads the result on the dispatcher.
        /// </summary>
        public string CodeSysPasswordAcquire(out bool iscanceled)
        {
            App.MW.DispatcherInvoke(delegate ()
            {
                // A fresh password object is set before the dialog is shown, so text from an
                // earlier prompt is not offered again.
                inputpswddialog.Password = new MD5String();
                App.MW.DialogEnter(inputpswddialog);
            });
            ((MainWindow)App.MW).GetDialogContext().Waiter.WaitOne();

            // IsCanceled is set through the out parameter. The plain password is returned whether
            // or not the dialog was cancelled, so callers check iscanceled first.
            iscanceled = App.MW.Dispatcher.Invoke(delegate ()
            {
                return inputpswddialog.IsCanceled;
            });
            return App.MW.Dispatcher.Invoke(delegate ()
            {
                return inputpswddialog.GetOriginPassword();
            });
        }

        /// <summary>
        /// Opens the monitor dialog for an ST expression. Every option starts disabled. Only a
        /// plain name whose variable has its own monitor turns on "prepare value", and that monitor
        /// then replaces moniobj in the dialog.
        /// </summary>
        public void CodeSysMonitorExpressionOperation(IStExpr expr, ICsMonitorObject moniobj)
        {
            ICsVar var = null;
            moexpdialog.ExpressionObject = expr;
            moexpdialog.MonitorObject = moniobj;
            moexpdialog.CanPrepareValue = false;
            moexpdialog.CanRemoveValue = false;
            moexpdialog.CanUnforceAndRepair = false;
            moexpdialog.CanUnforceWithoutModify = false;
            if (expr is IStName)
            {
                var = ((IStName)expr).Variable;
            }
            if(var != null)
            {
                ICsMonitorObject tarmoniobj = var.Monitor;
                if(tarmoniobj != null)
                {
                    moexpdialog.MonitorObject = tarmoniobj;
                    moexpdialog.CanPrepareValue = true;
                    // Removing is offered only while a value is prepared. For example, a monitor
                    // with PrepareValue "5" enables both prepare and remove, while an empty
                    // PrepareValue enables prepare only.
                    moexpdialog.CanRemoveValue = !string.IsNullOrEmpty(tarmoniobj.PrepareValue);
                }
            }

            // Preselects the first option that is available. In this method CanRemoveValue can be
            // true only together with CanPrepareValue, and the unforce flags are never set, so
            // prepare is chosen whenever any option exists. For "a+b" nothing is enabled or
            // selected, and Yes changes nothing.
            if (moexpdialog.CanPrepareValue)
            {
                moexpdialog.IsPrepareValue = true;
            }
            else if (moexpdialog.CanRemoveValue)
            {
                moexpdialog.IsRemoveValue = true;
            }
            else if (moexpdialog.CanUnforceWithoutModify)
            {
                moexpdialog.IsUnforceWithoutModify = true;
            }
            else if (moexpdialog.CanUnforceAndRepair)
            {
                moexpdialog.IsUnforceAndRepair = true;
            }

            // Yes prepares the value typed for the variable's monitor, or removes the prepared one.
            if (App.MW.DialogEnter(moexpdialog)?.MessageBoxResult != Enum_MessageBoxResult.Yes) return;
            if (moexpdialog.CanPrepareValue && moexpdialog.IsPrepareValue) moexpdialog.MonitorObject.PrepareValue = moexpdialog.ValueForPrepare;
            else if (moexpdialog.CanRemoveValue && moexpdialog.IsRemoveValue) moexpdialog.MonitorObject.PrepareValue = string.Empty;
        }

        /// <summary>
        /// Opens the unit selector with its first category. It preselects the unit whose name
        /// matches name, ignoring case under the current culture.
        /// </summary>
        public void GXW3UnitSelect(string name, IList<string> texts)
        {
            MakeSureGXW3UnitSelector();
            gxw3unitselector.SelectedCategory = gxw3unitselector.Categories.FirstOrDefault();

            GXW3UnitFormat selected = GXW3LadCore.UnitList.FirstOrDefault(delegate (GXW3UnitFormat _unitformat)
            {
                return _unitformat.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase);
            });
            if (selected == null)
            {
                // Without a match, the first unit of type LD with logic Load is preselected; selected
                // stays null if none exists.
                selected = GXW3LadCore.UnitList.FirstOrDefault(delegate (GXW3UnitFormat _unitformat)
                {
                    return _unitformat.OriginType.E == Enum_ILadUnitType.LD && _unitformat.Logic == Enum_GXW3UnitLogic.Load;
                });
            }
            gxw3unitselector.SelectedItem = selected;

            // Fills the input places by position from texts. Extra texts are ignored, and inputs
            // beyond texts.Count keep whatever text they already held. For example, with 3 inputs
            // and 2 texts, the third input is left unchanged.
            for (int ii=0; ii< gxw3unitselector.InputList.Count; ii++)
            {
                GXW3UnitInputPlace input = gxw3unitselector.InputList[ii];
                if (ii < texts.Count)
                {
                    input.Text = texts[ii];
                }
            }
            // Yes sets the unit the selector holds at the active view's cursor, as the line box's
            // Yes does for a normal unit, and closes the line box.
            if (MW != null && MW.DialogEnter(gxw3unitselector, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes && App.GXW3LV.ActivedItem is GXW3LadView _view)
            {
                _view.Core?.SetUnit(gxw3unitselector.GetTextList());
                _view.IsLineOpened = false;
            }
        }

        public void GXW3PasteMore(IEnumerable<ILadUnit> units)
        {
            // The units are copied into a list before the dialog is shown. The dialog is opened
            // only when a main window exists.
            gxw3pastemore.Units = units.ToList();
            if (MW != null)
            {
                MW.DialogEnter(gxw3pastemore, true);
            }
        }

        /// <summary>
        /// Builds one comment row per text. A row is read-only when App.VS has no variable of that
        /// name or the variable is a constant. Otherwise the row starts with the variable's current
        /// comment.
        /// </summary>
        public void GXW3Comment(string name, IList<string> texts)
        {
            List<GXW3CommentItem> items = new List<GXW3CommentItem>();
            for (int ii = 0; ii < texts.Count(); ii++)
            {
                GXW3CommentItem item = new GXW3CommentItem(texts[ii]);
                IValInfo val = App.VS[item.Name];
                if (val == null || val.IsConst)
                {
                    item.IsCommentReadonly = true;
                }
                else
                {
                    item.Comment = val.Comment;
                }

                // Later rows that repeat an earlier row's name become read-only, so only the first
                // occurrence can be edited. For example, with texts A, B, A, the third row is
                // read-only and A receives a single comment.
                for(int jj = 0; jj < ii; jj++)
                {
                    // A row that is already read-only needs no further duplicate check.
                    if (item.IsCommentReadonly) { break; }
                    if (items[jj].Name.Equals(item.Name))
                    {
                        item.IsCommentReadonly = true;
                    }
                }

                items.Add(item);
            }

            gxw3commentor.InstName = name;
            gxw3commentor.Items = items;
            // Yes writes each editable row's comment into its variable.
            if(MW != null && MW.DialogEnter(gxw3commentor, true)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
            {
                foreach (var item in items.Where(_item => !_item.IsCommentReadonly)) App.VS[item.Name].Comment = item.Comment;
            }
        }

        /// <summary>
        /// Handles only XDValueRemapSystem objects, and ignores any other object. All the work runs
        /// through the UI dispatcher.
        /// </summary>
        public void XDDetermine(object xd_object)
        {
            if (xd_object is XDValueRemapSystem)
            {
                App.MW.DispatcherInvoke(() =>
                {
                    XDValueRemapSystem rs = (XDValueRemapSystem)xd_object;
                    if (xdvalremapdialog == null)
                    {
                        // The remap dialog is created on first use and then kept for later calls.
                        xdvalremapdialog = new XDValueRemapDialog();
                    }
                    xdvalremapdialog.Project = rs.Project;
                    // The dialog is shown only when it has widgets for the project. OK applies the
                    // remap to the system object.
                    if (xdvalremapdialog.HasWidgets())
                    {
                        var context = App.MW.DialogEnter(xdvalremapdialog);
                        if (context?.MessageBoxResult == Enum_MessageBoxResult.OK)
                        {
                            xdvalremapdialog.Remap(rs);
                        }
                    }
                    // Project is cleared after each use, whether or not the dialog was shown.
                    xdvalremapdialog.Project = null;
                });
            }
        }

        /// <summary>
        /// Edits a clone of the caller's brush, so a cancelled dialog leaves the original
        /// untouched. A null brush starts as Transparent. On OK, the ref argument receives the
        /// dialog's brush object.
        /// </summary>
        public void SettingBrush(ref Brush brush)
        {
            mbrushdialog.Brush = brush?.Clone() ?? Brushes.Transparent;
            if (App.MW.DialogEnter(mbrushdialog).MessageBoxResult == Enum_MessageBoxResult.OK)
            {
                brush = mbrushdialog.Brush;
            }
        }

        /// <summary>
        /// The pointer is reinterpreted as a DllProgress pointer for the wait dialog. The dialog is
        /// shown only when StartWaiting accepts it.
        /// </summary>
        public unsafe void ShowWaitCADImageDrawer2Dialog(IntPtr _progress)
        {
            if (!cadwaitdialog.StartWaiting((DllProgress*)_progress))
            {
                return;
            }
            App.MW.DialogEnter(cadwaitdialog);
        }

        /// <summary>
        /// Pairs with ShowWaitCADImageDrawer2Dialog. The current dialog is closed only when
        /// EndWaiting reports that the wait was ended.
        /// </summary>
        public void CloseWaitCADImageDrawer2Dialog()
        {
            if (!cadwaitdialog.EndWaiting())
            {
                return;
            }
            App.MW.DialogClose();
        }

        /// <summary>
        /// An independent screen project needs the open project closed first. This method registers
        /// a call of itself with SetCloseToDo, closes the project and returns, leaving creation to
        /// that later call.
        /// </summary>
        public void UDVProjectCreate(string importfile, bool independent)
        {
            if (independent && Pro != null)
            {
                SetCloseToDo(() => { UDVProjectCreate(importfile, independent); });
                CloseProject();
                return;
            }
            UDVProjectCreateWithPlcProjectKept(importfile, independent);
        }

        /// <summary>
        /// Creates a plain project only when none is open. The screen project is built only when
        /// UDV is null, so an existing one is kept and importfile is then ignored.
        /// </summary>
        public void UDVProjectCreateWithPlcProjectKept(string importfile, bool independent)
        {
            if (Pro == null)
            {
                Pro = new Project();
                Pro.InitializePlane();
            }

            if (UDV == null)
            {
                UDVProject project = new UDVProject();
                project.Independent = independent;
                // UDV is set before the resource loaders run, because each loader reads UDV and
                // returns early while it is null.
                UDV = project;

                UDVImageResourcesLoadingStart();
                UDVTextResourcesLoadingStart();
                UDVXamlResourcesLoadingStart();

                // A missing template file is first copied from the Default folder, and templates
                // are loaded only if a file exists after that step.
                string udvtemplatesfile = $"{App.Path}/Xmls/UDVTemplates.xml";
                string udvtempdfltfile = $"{App.Path}/Xmls/Default/UDVTemplates.xml";
                if (!System.IO.File.Exists(udvtemplatesfile)
                    && System.IO.File.Exists(udvtempdfltfile))
                {
                    System.IO.File.Copy(udvtempdfltfile, udvtemplatesfile);
                }

                if (System.IO.File.Exists(udvtemplatesfile))
                {
                    project.LoadTemplates(udvtemplatesfile);
                }

                if (!string.IsNullOrEmpty(importfile))
                {
                    // Independent is saved and restored around Load, so the imported file cannot
                    // change the value passed in.
                    bool otherindependent = project.Independent;
                    project.Load(importfile);
                    project.Independent = otherindependent;
                }
            }
        }

        public void UDVProjectCloseForce()
        {
            if (UDV != null)
            {
                // A running screen is stopped first, as UDV_ExitDebug leaves it: its run tab closed
                // and the project back to Editing, which stops its clock and trigger watches.
                if (UDV.Status == Enum_UDVProjectStatus.Running)
                    App.MW.Commanders.OfType<MainCommander>().FirstOrDefault()?.UDVExitDebugForce();
                UDVProject udv = UDV as UDVProject;
                // Templates and text resources are written back to the same Xmls files that
                // UDVProjectCreateWithPlcProjectKept and UDVTextResourcesLoadingStart read.
                string templatefile = $"{App.Path}/Xmls/UDVTemplates.xml";
                string textresourcefile = $"{App.Path}/Xmls/UDVTextResources.xml";
                System.Xml.Linq.XDocument tresdoc = new System.Xml.Linq.XDocument();
                // Text resources are saved under a Root element, which
                // UDVTextResourcesLoadingStart loads back as the document root.
                System.Xml.Linq.XElement tresroot = new System.Xml.Linq.XElement("Root");
                udv.SaveTemplates(templatefile);
                udv.TextResources.Save(tresroot);
                tresdoc.Add(tresroot);
                tresdoc.Save(textresourcefile);
                UDV = null;
            }
        }

        public void UDVProjectRemove()
        {
            // Removing the screen project is the same as force-closing it, including saving its
            // templates and text resources.
            UDVProjectCloseForce();
        }
        public void UDVPluginLoadingStart()
        {
            // Runs on a background task, so errors inside it reach the user through the dispatcher
            // or the log.
            Task.Factory.StartNew(delegate ()
            {
                string pluginpath = System.IO.Path.Combine(App.Path, "plugins");
                List<string> moduledllentries = new List<string>();
                string dllentryfilepath = System.IO.Path.Combine(pluginpath, "DllEntries.txt");
                System.IO.StreamReader dllentryreader = null;
                try
                {
                    // Each line of DllEntries.txt is trimmed and tried first as given, then
                    // relative to the plugins folder. It is kept only if a file exists at one of
                    // the two paths. If reading fails, for example because the list file is
                    // missing, the message is shown and the entries read so far are kept.
                    dllentryreader = new System.IO.StreamReader(dllentryfilepath);
                    while (!dllentryreader.EndOfStream)
                    {
                        string dllentrypath = dllentryreader.ReadLine();
                        dllentrypath = dllentrypath.Trim();
                        if (!System.IO.File.Exists(dllentrypath))
                        {
                            dllentrypath = System.IO.Path.Combine(pluginpath, dllentrypath);
                        }
                        if (System.IO.File.Exists(dllentrypath))
                        {
                            moduledllentries.Add(dllentrypath);
                        }
                    }
                }
                catch (Exception er)
                {
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (dllentryreader != null) { dllentryreader.Close(); }
                }

                // Modules are cleared before loading, so a second run replaces the earlier set.
                // Only .dll entries are loaded, each keyed by its module key.
                plugins.Modules.Clear();
                foreach (var x in moduledllentries)
                {
                    if (x.EndsWith(".dll", StringComparison.CurrentCultureIgnoreCase))
                    {
                        try
                        {
                            UDVModule module = UDVModule.Load(x);
                            // A module that has an external plug-in is given a new
                            // NorrotorApplication before it is registered.
                            module.ExternalPlugin?.SetNorrotorApplication(new Draverio.UDVs.NorrotorApplication());
                            plugins.Modules.Add(module.Key, module);
                        }
                        catch (Exception er)
                        {
                            App.MW.DispatcherInvoke(delegate ()
                            {
                                App.MW.ShowUnder(er.Message, Enum_MessageBoxIcon.Error);
                            });
                            App.Log.WriteLine(er.Message);
                            App.Log.WriteLine(er.StackTrace);
                        }
                    }
                }

                // SR3 plug-ins are then collected from every file in the plugins folder whose name
                // ends in sr3, ignoring case, after the plug-in list is cleared.
                plugins.Plugins.Clear();
                var files = System.IO.Directory.GetFiles(pluginpath);
                foreach (var x in files)
                {
                    if (x.EndsWith("sr3", StringComparison.CurrentCultureIgnoreCase))
                    {
                        try
                        {
                            UDVPlugin plugin = new UDVPlugin(x);
                            // A package that fails to load is reported below and not listed.
                            plugin.Load();
                            plugins.Plugins.Add(plugin);
                        }
                        catch (Exception er)
                        {
                            App.MW.DispatcherInvoke(delegate ()
                            {
                                App.MW.ShowUnder(er.Message, Enum_MessageBoxIcon.Error);
                            });
                            App.Log.WriteLine(er.Message);
                            App.Log.WriteLine(er.StackTrace);
                        }
                    }
                }
            });
        }
        /// <summary>
        /// Mirrors the Extern_Pic folder into the project's image tree, breadth first. Directories
        /// become nodes named by folder name, and files become leaves named without their
        /// extension. The folder scan runs on the caller's thread, and only the image decoding runs
        /// on a background task.
        /// </summary>
        public void UDVImageResourcesLoadingStart()
        {
            string rootfile = System.IO.Path.Combine(App.Path, "Extern_Pic");

            IUDVProject pro = UDV;
            if (pro == null) { return; }
            IUDVImageResourcesTree rootlc = pro.ImageResources.Root;
            if (rootlc == null) { return; }

            // The queue pairs each folder path with the tree node it fills. Leaves collects file
            // nodes for the decoding pass.
            Queue<KeyValuePair<string, IUDVImageResourcesTree>> bfs_queue = new Queue<KeyValuePair<string, IUDVImageResourcesTree>>();
            List<IUDVImageResourcesTree> leaves = new List<IUDVImageResourcesTree>();
            bfs_queue.Enqueue(new KeyValuePair<string, IUDVImageResourcesTree>(rootfile, rootlc));
            while (bfs_queue.Count() > 0)
            {
                var x = bfs_queue.Dequeue();
                string directory = x.Key;
                IUDVImageResourcesTree lc = x.Value;
                var dirs = System.IO.Directory.GetDirectories(directory);
                foreach (var dir in dirs)
                {
                    var dirname = System.IO.Path.GetFileName(dir);
                    var lc1 = lc.GetOrAddChild(dirname);
                    lc1.Filename = dir;
                    bfs_queue.Enqueue(new KeyValuePair<string, IUDVImageResourcesTree>(dir, lc1));
                }

                var fs = System.IO.Directory.GetFiles(directory);
                foreach (var file in fs)
                {
                    var filename = System.IO.Path.GetFileNameWithoutExtension(file);
                    var lc1 = lc.GetOrAddChild(filename);
                    lc1.Filename = file;
                    leaves.Add(lc1);
                }
            }

            Task.Factory.StartNew(delegate ()
            {
                foreach (var subtree in leaves)
                {
                    var filepath = subtree.Filename;
                    // Extensions are compared in upper case, so .png and .PNG both match, while a
                    // file named photo.jpeg (".JPEG") is skipped.
                    string ext = System.IO.Path.GetExtension(filepath).ToUpper();
                    if (ext == ".PNG"
                        || ext == ".BMP"
                        || ext == ".JPG")
                    {
                        System.IO.Stream stream = null;
                        try
                        {
                            stream = System.IO.File.OpenRead(filepath);
                            // The whole file is read into memory and decoded from a MemoryStream
                            // with OnLoad caching. The image therefore no longer depends on the
                            // file stream closed in finally.
                            byte[] b = new byte[stream.Length];
                            stream.Read(b, 0, b.Length);
                            var ms = new System.IO.MemoryStream(b);
                            // Source is set on the UI thread through the dispatcher, because the
                            // image is attached to the tree's node there.
                            App.MW.Dispatcher.Invoke(delegate ()
                            {
                                subtree.Source = BitmapFrame.Create(ms, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                            });
                        }
                        catch (Exception er)
                        {
                            // A file that cannot be read or decoded is logged, and the remaining
                            // leaves are still processed.
                            App.Log.WriteDate(er.Message);
                        }
                        finally
                        {
                            if (stream != null) { stream.Close(); }
                        }
                    }
                }
            });
        }
        /// <summary>
        /// Loads text resources into the screen project from Xmls/UDVTextResources.xml, first
        /// copying the Default version when the file is missing. Nothing is loaded if neither file
        /// exists.
        /// </summary>
        public void UDVTextResourcesLoadingStart()
        {
            IUDVProject project = UDV;
            if (project == null) { return; }
            IUDVTextResources textresources = project.TextResources;
            if (textresources == null) { return; }

            string file1 = System.IO.Path.Combine(App.Path, "Xmls", "UDVTextResources.xml");
            string file2 = System.IO.Path.Combine(App.Path, "Xmls", "Default", "UDVTextResources.xml");
            if (!System.IO.File.Exists(file1) && System.IO.File.Exists(file2))
            {
                System.IO.File.Copy(file2, file1);
            }
            if (!System.IO.File.Exists(file1)) { return; }

            var doc = System.Xml.Linq.XDocument.Load(file1);
            var root = doc.Root;
            textresources.Load(root);
        }
        /// <summary>
        /// Adds every .xaml file in UDVs/XamlResources as a document. Documents is not cleared
        /// first, so running this twice on one project adds each file twice.
        /// </summary>
        public void UDVXamlResourcesLoadingStart()
        {
            IUDVProject project = UDV;
            if (project == null) { return; }
            UDVXamlResources xamlres = project.XamlResources as UDVXamlResources;
            if (xamlres == null) { return; }

            string directory = System.IO.Path.Combine(App.Path, "UDVs", "XamlResources");
            var files = System.IO.Directory.GetFiles(directory);
            foreach(var x in files)
            {
                if (x.EndsWith(".xaml", StringComparison.CurrentCultureIgnoreCase))
                {
                    UDVXamlDocument doc = new UDVXamlDocument(x);
                    xamlres.Documents.Add(doc);
                }
            }
        }

        /// <summary>
        /// Shows the image resource viewer on the project's image tree and returns the selected
        /// node on OK, or null otherwise. Errors are logged and give null. Core is cleared in
        /// finally on every path, so the viewer does not keep the tree.
        /// </summary>
        public IUDVImageResourcesTree UDVImageSelect()
        {
            try
            {
                udvimageresviewer.Core = UDV?.ImageResources;
                var context = App.MW.DialogEnter(udvimageresviewer);
                if (context?.MessageBoxResult == Enum_MessageBoxResult.OK)
                {
                    return udvimageresviewer.SelectedItem;
                }
                return null;
            }
            catch (Exception err)
            {
                App.Log.WriteLine(err.Message);
                App.Log.WriteLine(err.StackTrace);
                return null;
            }
            finally
            {
                udvimageresviewer.Core = null;
            }
        }
        /// <summary>
        /// Same pattern as UDVImageSelect, applied to text resources. It returns the selected item
        /// on OK, null on any other result or on error, and always clears Core afterwards.
        /// </summary>
        public IUDVTextResourceItem UDVTextSelect()
        {
            try
            {
                udvtextresviewer.Core = UDV?.TextResources;
                var context = App.MW.DialogEnter(udvtextresviewer);
                if (context?.MessageBoxResult == Enum_MessageBoxResult.OK)
                {
                    return udvtextresviewer.SelectedItem;
                }
                return null;
            }
            catch (Exception err)
            {
                App.Log.WriteLine(err.Message);
                App.Log.WriteLine(err.StackTrace);
                return null;
            }
            finally
            {
                udvtextresviewer.Core = null;
            }
        }

        /// <summary>
        /// Finds the first free resource name and opens the add dialog with that name and the text
        /// item. The dialog result is not read here. When the project has no text resources, the
        /// loop condition is false at once and nothing is shown.
        /// </summary>
        public void UDVTextAddAsResources(IUDVTextItem textitem)
        {
            IUDVTextResources textres = UDV?.TextResources;
            string basename = Common.Properties.Resources.NewFont;
            int no = 0;
            // Candidate names are NewFont, NewFont_1, NewFont_2 and so on. For example, if NewFont
            // and NewFont_1 exist, the dialog gets NewFont_2.
            for (string name = basename; textres != null; name = string.Format("{0}_{1}", Common.Properties.Resources.NewFont, ++no))
            {
                if (textres.GetItem(name) == null)
                {
                    udvtextresadddialog.TextItem = textitem;
                    udvtextresadddialog.NewName = name;
                    App.MW.DialogEnter(udvtextresadddialog);
                    break;
                }
            }
        }

        /// <summary>
        /// A plug-in is an SR3 package with its screen project attached, read from the plugins
        /// folder at start (UDVPluginLoadingStart). The package is copied there, so it stays, and
        /// added to the plug-ins now, which loads it and lists its command; one imported again
        /// replaces its entry. A .udv file is packed there alone, as SR3Saver.SaveWithoutProject
        /// packs an independent screen project. A plug-in that fails to load is reported.
        /// </summary>
        public void UDVImportAsPlugin(string filename)
        {
            // Extensions are matched at the end of the name, ignoring case. Any file other than
            // udv or sr3 is refused with an error message.
            bool isudv = filename.EndsWith("udv", StringComparison.CurrentCultureIgnoreCase);
            if (!isudv && !filename.EndsWith("sr3", StringComparison.CurrentCultureIgnoreCase))
            {
                App.MW.ShowUnder(Common.Properties.Resources.Error_NoImportTarget, Enum_MessageBoxIcon.Error);
                return;
            }
            string pluginpath = System.IO.Path.Combine(App.Path, "plugins");
            // The target keeps the source file name inside the plugins folder, and a .udv file
            // gets a .sr3 extension. For example, panel.udv becomes plugins/panel.sr3.
            string target = System.IO.Path.Combine(pluginpath, System.IO.Path.GetFileName(isudv ? System.IO.Path.ChangeExtension(filename, ".sr3") : filename));
            try
            {
                // Creating the plugins folder does nothing if it already exists, and it must exist
                // before the package is written or copied.
                System.IO.Directory.CreateDirectory(pluginpath);
                if (isudv)
                {
                    new SR3Saver(false).SaveWithoutProject(target, filename);
                }
                else if (System.IO.Path.GetFullPath(filename) != System.IO.Path.GetFullPath(target))
                {
                    System.IO.File.Copy(filename, target, true);
                }
            }
            catch (Exception er)
            {
                App.MW.ShowUnder(er.Message, Enum_MessageBoxIcon.Error);
                App.Log.WriteLine(er.Message);
                return;
            }
            try
            {
                // An earlier entry is matched by exact Filename equality with the target path and
                // removed, so reimporting leaves one entry.
                IUDVPlugin old = plugins.Plugins.FirstOrDefault(_p => _p.Filename == target);
                if (old != null)
                {
                    plugins.Plugins.Remove(old);
                }
                UDVPlugin plugin = new UDVPlugin(target);
                // A package that fails to load is reported below and not listed.
                plugin.Load();
                plugins.Plugins.Add(plugin);
            }
            catch (Exception er)
            {
                App.MW.ShowUnder(er.Message, Enum_MessageBoxIcon.Error);
                App.Log.WriteLine(er.Message);
                App.Log.WriteLine(er.StackTrace);
            }
        }

        /// <summary>
        /// A plug-in that is already running only has its tab shown again. Otherwise its package is
        /// preloaded without the project, each UDV2 attachment is loaded into a new screen project
        /// that is set to Running, registered and shown, and then the loader finishes with Load2.
        /// </summary>
        public void UDVExecutePlugin(IUDVPlugin plugin)
        {
            IUDVProject pluginobj = null;
            if (plugins.ExecutingPlugins.TryGetValue(plugin, out pluginobj))
            {
                Common.App.MW.MainTab.Item_Show(pluginobj.Execution);
                return;
            }

            SR3ProjectLoader loader = new SR3ProjectLoader();
            loader.NotLoadProject = true;

            UDVPluginLoadProgress progress = new UDVPluginLoadProgress();
            List<FileAttached> attacheds = new List<FileAttached>();
            try
            {
                // SecurityPreload returns the path of the package to load and fills the list of
                // attached files that the loop below reads.
                string tempsr3 = loader.SecurityPreload(plugin.Filename, progress, attacheds);
                loader.Load1(tempsr3, progress);
                foreach(var attache in attacheds)
                {
                    if(attache.E == Enum_FileAttached.UDV2)
                    {
                        pluginobj = new UDVProject();
                        ((UDVProject)pluginobj).Load(attache.Filename);
                        pluginobj.Status = Enum_UDVProjectStatus.Running;
                        plugins.ExecutingPlugins.Add(plugin, pluginobj);
                        Common.App.MW.MainTab.Item_Show(pluginobj.Execution);
                    }
                }

                loader.Load2(tempsr3);
            }
            catch (Exception er)
            {
                App.Log.WriteLine(er.Message);
                App.Log.WriteLine(er.StackTrace);
            }
        }

        /// <summary>
        /// Sets each running plug-in project back to Editing and then empties the map, so the next
        /// UDVExecutePlugin call loads the package again instead of reusing a stopped project.
        /// </summary>
        public void UDVStopAllExecutingPlugins()
        {
            foreach(var kvp in plugins.ExecutingPlugins)
            {
                kvp.Value.Status = Enum_UDVProjectStatus.Editing;
            }
            plugins.ExecutingPlugins.Clear();
        }
    }
}
