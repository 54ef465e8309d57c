/*
 * Sends the main window's editing and simulation requests to modal dialogs and to pooled viewers.
 * Screen tools, objects, panels, histories and alerts are edited through dialog fields that are
 * reused between calls, and a Yes result is handed to the active editor item. G-code editors and
 * the route and robot media players are taken from the end of unused lists, and CloseEditor and
 * ClosePlayer put them back, so each GCodeEdit, Simulate, Jog or theme call should be paired with
 * a close. Simulation reloads the program from disk and stops at the error list when parsing
 * reports errors. The rest handles CSV export, EtherCAT slaves, extension preloading and
 * detection, the update check, license token files, event wiring and a periodic finalize check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.MessageBoxs;
using Draverio.Common.MotionControls;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.MotionControls.Parser;
using Draverio.Common.Mains.ErrorLists;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Properties;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Editors;
using Draverio.Common.UDVs.Histories;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UI;
using Draverio.Core.MotionControls.GCode;
using Draverio.Core.Programs;
using Draverio.Core.Programs.Devices;
using Draverio.Core.Programs.Ladders;
using Draverio.Dialogs;
using Draverio.Dialogs.Configs;
using Draverio.GCode.Executes;
using Draverio.Simulate;
using Draverio.UDVs.Histories;
using Draverio.View;
using Draverio.View.GCode;
using Draverio.View.GCode.Routes;
using Draverio.View.GCode.Robots;
using Draverio.View.Mains;
using Draverio.View.Mains.ErrorLists;
using Draverio.View.UDVs.Editors;
using Draverio.View.UDVs.Editors.Dialogs;
using Draverio.View.UDVs.Alerts;
using Draverio.View.UDVs.Alerts.Dialogs;
using Draverio.View.UDVs.Visuals;
using Draverio.Files.SR3;
using Draverio.View.CodeSys;
using Draverio.UDVs.Interfaces.Robots;
using Draverio.Upgrates;

namespace Draverio
{
    public partial class MainCore : IMainCore, IDisposable
    {
        #region IMainCore:UDVEdit

        /// <summary>
        /// Offers the tool to the object dialog first, then the panel dialog, then the active
        /// editor item. Only the first one whose CanExecute accepts the tool handles it, so a tool
        /// claimed by a dialog never reaches the editor.
        /// </summary>
        public void UDVToolExecute(IUDVToolItem toolitem)
        {
            // Both dialogs are built on first use and then kept for reuse. Both must exist here
            // because the CanExecute checks below may consult each of them.
            if (udvobjdialog == null)
            {
                udvobjdialog = new UDVObjectDialog();
            }
            if (udvpaneldialog == null)
            {
                udvpaneldialog = new UDVPanelDialog();
            }
            if (udvobjdialog.CanExecute(toolitem))
            {
                udvobjdialog.Execute(toolitem);
                // When DialogEnter yields no result, the ?. makes the comparison false, which is
                // handled the same as No, and nothing is placed.
                if (App.MW.DialogEnter(udvobjdialog)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
                {
                    // The shared handler reads the dialog's IsNew to choose between placing a new
                    // object and applying an edit.
                    UDVObjectDialogYes();
                }
            }
            else if (udvpaneldialog.CanExecute(toolitem))
            {
                udvpaneldialog.Execute(toolitem);
                if (App.MW.DialogEnter(udvpaneldialog)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
                {
                    // A panel made from a tool is placed as new. If there is no active editor
                    // item, the ?. drops it without notice.
                    App.UDVEditor.ActivedItem?.PlaceNew(udvpaneldialog.Core);
                }
            }
            else
            {
                // If there is no active item, ?. gives null and ?? turns it into false, so the
                // tool is ignored.
                if (App.UDVEditor.ActivedItem?.CanExecute(toolitem) ?? false)
                {
                    App.UDVEditor.ActivedItem.Execute(toolitem);
                }
            }
        }

        /// <summary>
        /// Returns the choice confirmed in the dialog, or null when the dialog does not end with
        /// Yes. Callers must treat null as a cancelled move or placement.
        /// </summary>
        public Enum_UDVMovingPlacedMisleading? UDVMisleadingDetermine(Enum_UDVMovingPlacedMisleading flags)
        {
            // Flags must be set before DialogEnter so that the dialog opens with the cases found
            // for this move.
            udvmisdialog.Flags = flags;
            if (App.MW.DialogEnter(udvmisdialog)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
            {
                return udvmisdialog.Determined;
            }
            return null;
        }

        /// <summary>
        /// Edits reach the project only through Apply, and Apply is called only after Yes.
        /// </summary>
        public void UDVProjectSetting(IUDVProject proj)
        {
            udvprodialog.Core = proj;
            if (App.MW.DialogEnter(udvprodialog)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
            {
                udvprodialog.Apply();
            }
        }

        /// <summary>
        /// This method ignores the dialog's result. IsNew false marks the screen as existing, so
        /// any commit has to happen inside the dialog itself.
        /// </summary>
        public void UDVScreenSetting(IUDVScreen screen)
        {
            udvscreendialog.Core = screen;
            udvscreendialog.IsNew = false;
            App.MW.DialogEnter(udvscreendialog);
        }

        /// <summary>
        /// Does for an existing object what UDVToolExecute does for a tool: the object dialog is
        /// tried first, then the panel dialog. An object that neither dialog accepts is left
        /// unedited.
        /// </summary>
        public void UDVObjectSetting(IUDVObject obj)
        {
            if (udvobjdialog == null)
            {
                udvobjdialog = new UDVObjectDialog();
            }
            if (udvpaneldialog == null)
            {
                udvpaneldialog = new UDVPanelDialog();
            }
            // CanSetting decides which dialog owns the object, so the two dialogs are not both
            // opened for one object.
            if (udvobjdialog.CanSetting(obj))
            {
                udvobjdialog.Setting(obj);
                if (App.MW.DialogEnter(udvobjdialog)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
                {
                    UDVObjectDialogYes();
                }
            }
            else if (udvpaneldialog.CanSetting(obj))
            {
                udvpaneldialog.Setting(obj);
                if (App.MW.DialogEnter(udvpaneldialog)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
                {
                    // Apply receives both the original (OldCore) and the edited Core, so the
                    // editor can put the edited panel in place of the original.
                    App.UDVEditor.ActivedItem?.Apply(udvpaneldialog.OldCore, udvpaneldialog.Core, true);
                }
            }
        }

        public void UDVMultiCopy(IEnumerable<IUDVObject> objs)
        {
            // The objects are copied into a list at once, so the dialog works on a fixed set even
            // if objs is a lazy query.
            udvmulcpdialog.Copieds = objs.ToList();
            if (App.MW.DialogEnter(udvmulcpdialog)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
            {
                // The whole dialog is passed, so the editor reads the copy settings from it rather
                // than from separate arguments.
                App.UDVEditor.ActivedItem?.Apply(udvmulcpdialog);
            }
        }

        /// <summary>
        /// Hands the object dialog's Core to the active editor: a new object is placed, an edited
        /// clone is applied to its original. Releasing Core first writes the enable and visibility
        /// editors into it, and the object becomes the template of its kind.
        /// </summary>
        private void UDVObjectDialogYes()
        {
            // The local holds the object once the dialog field is cleared. Every later step uses
            // this local, not the field.
            IUDVObject core = udvobjdialog.Core;
            udvobjdialog.Core = null;
            // Comes after the clearing above, so the template is stored only once the release has
            // written the editors into the object.
            udvobjdialog.SaveAsPreviousTemplate(core);
            // IsNew and OldCore are still read from the dialog after Core has been cleared.
            if (udvobjdialog.IsNew)
            {
                App.UDVEditor.ActivedItem?.PlaceNew(core);
            }
            else
            {
                App.UDVEditor.ActivedItem?.Apply(udvobjdialog.OldCore, core, true);
            }
        }
        #endregion
        #region IMainCore:UDVHistory
        /// <summary>
        /// A new history has no original, so OldCore is null. The result is not checked here, so
        /// the dialog handles any save itself.
        /// </summary>
        public void UDVCreateHistory()
        {
            udvhistorydialog.OldCore = null;
            udvhistorydialog.Core = new UDVHistory();
            App.MW.DialogEnter(udvhistorydialog);
        }

        public void UDVChangeHistory(IUDVHistory history)
        {
            // A null history opens no dialog.
            if (history == null)
            {
                return;
            }
            udvhistorydialog.OldCore = history;
            // The dialog edits a clone, so the stored history is not touched while the user edits.
            udvhistorydialog.Core = history.Clone();
            App.MW.DialogEnter(udvhistorydialog);
        }
        #endregion
        #region IMainCore:UDVAlert
        /// <summary>
        /// The dialog is chosen by the alert's runtime type: IUDVBitAlert, IUDVCmpAlert or
        /// IUDVDisAlert. An alert of any other type opens nothing.
        /// </summary>
        public void UDVChangeAlert(IUDVAlertBase alert)
        {
            if (alert is IUDVBitAlert)
            {
                IUDVBitAlert _alert = (IUDVBitAlert)alert;
                if (udvbitalertdialog == null)
                {
                    udvbitalertdialog = new UDVBitAlertDialog();
                    // The handler is attached only when the dialog is created, so reusing the
                    // dialog never adds a second handler. A failed Apply sets Handled to true.
                    udvbitalertdialog.Yes += (_sender, _e) => _e.Handled = !udvbitalertdialog.Apply();
                }
                udvbitalertdialog.OldCore = _alert;
                // OldCore keeps the live alert and Core gets a clone, so edits stay on the clone
                // until Apply runs.
                udvbitalertdialog.Core = _alert.Clone();
                udvbitalertdialog.IsNew = false;
                App.MW.DialogEnter(udvbitalertdialog);
            }
            else if (alert is IUDVCmpAlert)
            {
                IUDVCmpAlert _alert = (IUDVCmpAlert)alert;
                if (udvcmpalertdialog == null)
                {
                    udvcmpalertdialog = new UDVCmpAlertDialog();
                    // The same one-time Yes hook as for bit alerts: Handled becomes true when
                    // Apply returns false.
                    udvcmpalertdialog.Yes += (_sender, _e) => _e.Handled = !udvcmpalertdialog.Apply();
                }
                udvcmpalertdialog.OldCore = _alert;
                udvcmpalertdialog.Core = _alert.Clone();
                udvcmpalertdialog.IsNew = false;
                App.MW.DialogEnter(udvcmpalertdialog);
            }
            else if (alert is IUDVDisAlert)
            {
                IUDVDisAlert _alert = (IUDVDisAlert)alert;
                if (udvdisalertdialog == null)
                {
                    udvdisalertdialog = new UDVDisAlertDialog();
                    // The same one-time Yes hook again, for the third alert kind.
                    udvdisalertdialog.Yes += (_sender, _e) => _e.Handled = !udvdisalertdialog.Apply();
                }
                udvdisalertdialog.OldCore = _alert;
                udvdisalertdialog.Core = _alert.Clone();
                udvdisalertdialog.IsNew = false;
                App.MW.DialogEnter(udvdisalertdialog);
            }
        }
        #endregion
        #region IMainCore:UDVRouteSimulator
        #region IMainCore:GCodeEdit
        /// <summary>
        /// Reuses the most recently closed editor if there is one, otherwise builds a new one, and
        /// then points it at the file's program. Any exception, a null gfile included, is logged
        /// and gives null.
        /// </summary>
        public IGCodeTextEditor GCodeEdit(IGFile gfile)
        {
            try
            {
                // Takes the last pooled editor, so the pool works last in, first out.
                // LastOrDefault gives null when the list is empty.
                GCodeTextEditor editor = unused_gcodeeditors?.LastOrDefault();
                if (editor == null)
                {
                    editor = new GCodeTextEditor();
                }
                // Removes the entry just taken. A newly built editor is not in the pool and joins
                // it only through CloseEditor.
                if (unused_gcodeeditors.Count > 0)
                {
                    unused_gcodeeditors.RemoveAt(unused_gcodeeditors.Count - 1);
                }
                editor.Core = gfile.Core;
                return editor;
            }
            catch (Exception ex)
            {
                App.Log.WriteLine(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Returns a GCodeTextEditor to the pool after detaching its program. Any other editor type
        /// is ignored. Close each editor only once: a second call adds it to the pool again, and
        /// GCodeEdit could then hand it out twice.
        /// </summary>
        public void CloseEditor(IGCodeTextEditor editor)
        {
            try
            {
                if (editor is GCodeTextEditor)
                {
                    GCodeTextEditor _editor = (GCodeTextEditor)editor;
                    // Core is cleared before pooling so that an idle editor holds no program.
                    _editor.Core = null;
                    unused_gcodeeditors.Add(_editor);
                }
            }
            catch (Exception ex)
            {
                App.Log.WriteLine(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
        }
        #endregion
        #region IMainCore:SimulateRoute
        /// <summary>
        /// Reloads the program from its file and stops at the error list if parsing reports errors.
        /// Otherwise it executes the program into media, adds knife and material, and plays it in a
        /// pooled route player. Returns null on any failure: the inner catch shows the message to
        /// the user, and the outer catch only logs it.
        /// </summary>
        public IGExecutionMediaPlayer SimulateRoute(IUDVRouteSimulator udv, IGFile gfile, IGCodeTextEditor editor)
        {
            try
            {
                IGProgram gprog = gfile?.Core;
                // The program is always reloaded from its file, so the simulation runs on the
                // file's current content.
                string txt = File.ReadAllText(gprog.Filename);
                gprog.Load(txt);
                // Errors are requested over the whole text, from offset 0 to its length. For a
                // 120-character file that is the range 0 to 120.
                IList<IGObject> gerrors = gprog.GetErrors(0, txt.Length);
                if (gerrors != null && gerrors.Count() > 0)
                {
                    ErrorItemCreator errorcreator = new ErrorItemCreator();
                    // Each parser error is turned into an error-list item tied to this program.
                    List<IErrorItem> items = gerrors.Select((_gerror) => { return errorcreator.Create(gprog, _gerror); }).ToList();
                    App.MW.ApplyErrorItems(items);
                    App.MW.ShowUnder(Resources.Message_PleaseHandleProgramError, Enum_MessageBoxIcon.Error);
                    // The program is shown again: in the given editor if there is one, otherwise
                    // in a main tab.
                    if (editor != null)
                    {
                        editor.Core = gfile.Core;
                    }
                    else
                    {
                        App.MW.MainTab.Item_Show(gfile);
                    }
                    return null;
                }
                try
                {
                    GExecutor exer = new GExecutor();
                    // Is2D is passed to the executor. Knife and material are then built for this
                    // media from the simulator's settings.
                    IGExecutionMedia media = exer.Execute(gprog, udv.Is2D);
                    media.Knife = exer.CreateKnife(media, udv.Knife);
                    media.Material = exer.CreateMaterial(media, udv.Material);
                    // The same pooling as GCodeEdit: the last released route player is reused, and
                    // ClosePlayer puts it back.
                    RouteMediaPlayer player = unused_routereplayers.LastOrDefault() ?? new RouteMediaPlayer();
                    if (unused_routereplayers.Count > 0)
                    {
                        unused_routereplayers.RemoveAt(unused_routereplayers.Count - 1);
                    }
                    player.Play(media);
                    return player;
                }
                catch (Exception ex)
                {
                    // Execution failures are shown to the user, not only written to the log.
                    App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
                    return null;
                }
            }
            catch (Exception ex)
            {
                App.Log.WriteLine(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
                return null;
            }
        }
        #endregion
        #region IMainCore:SimulateRobot
        /// <summary>
        /// Follows SimulateRoute, but uses a robot player, takes an optional start pose from the
        /// robot, and builds no knife or material.
        /// </summary>
        public IGExecutionMediaPlayer SimulateRobot(IUDVRobotSimulator udv, IGFile gfile, IGCodeTextEditor editor, IRobot robot)
        {
            try
            {
                IGProgram gprog = gfile?.Core;
                string txt = File.ReadAllText(gprog.Filename);
                gprog.Load(txt);
                IList<IGObject> gerrors = gprog.GetErrors(0, txt.Length);
                if (gerrors != null && gerrors.Count() > 0)
                {
                    ErrorItemCreator errorcreator = new ErrorItemCreator();
                    List<IErrorItem> items = gerrors.Select((_gerror) => { return errorcreator.Create(gprog, _gerror); }).ToList();
                    App.MW.ApplyErrorItems(items);
                    App.MW.ShowUnder(Resources.Message_PleaseHandleProgramError, Enum_MessageBoxIcon.Error);
                    if (editor != null)
                    {
                        editor.Core = gfile.Core;
                    }
                    else
                    {
                        App.MW.MainTab.Item_Show(gfile);
                    }
                    return null;
                }
                try
                {
                    GExecutor exer = new GExecutor();
                    // The pen-aim controller may be missing, or may return null. Only an array of
                    // six or more values is used, mapped in order to X, Y, Z, A, B and C, so a
                    // seventh value would be ignored. Otherwise InitPosition is not assigned here.
                    double[] initPos = robot.PenAimController?.GetInitPosition();
                    if (initPos != null && initPos.Length >= 6)
                    {
                        exer.InitPosition = new GPosition()
                        {
                            X = initPos[0],
                            Y = initPos[1],
                            Z = initPos[2],
                            A = initPos[3],
                            B = initPos[4],
                            C = initPos[5],
                        };
                    }
                    IGExecutionMedia media = exer.Execute(gprog, udv.Is2D);
                    RobotMediaPlayer player = unused_robotreplayers.LastOrDefault() ?? new RobotMediaPlayer();
                    if (unused_robotreplayers.Count > 0)
                    {
                        unused_robotreplayers.RemoveAt(unused_robotreplayers.Count - 1);
                    }
                    // The robot is set before Play so that the player drives this robot.
                    // ClosePlayer clears it again.
                    player.Robot = robot;
                    player.Play(media);
                    return player;
                }
                catch (Exception ex)
                {
                    App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
                    return null;
                }
            }
            catch (Exception ex)
            {
                App.Log.WriteLine(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
                return null;
            }
        }
        #endregion
        #region IMainCore:SimulateRobotJog
        /// <summary>
        /// Plays jog media for the robot in a pooled robot player, with no program involved.
        /// Failures are logged and give null.
        /// </summary>
        public IGExecutionMediaPlayer JogRobot(IRobot robot)
        {
            try
            {
                UDVJogMedia media = new UDVJogMedia(robot);
                RobotMediaPlayer player = unused_robotreplayers.LastOrDefault() ?? new RobotMediaPlayer();
                if (unused_robotreplayers.Count > 0)
                {
                    unused_robotreplayers.RemoveAt(unused_robotreplayers.Count - 1);
                }
                // The media gets a reference back to its player, so each of the two can reach the
                // other.
                media.Player = player;
                player.Robot = robot;
                player.Play(media);
                return player;
            }
            catch (Exception ex)
            {
                App.Log.WriteLine(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
                return null;
            }
        }
        #endregion
        #region IMainCore:RouteTheme
        /// <summary>
        /// Plays theme media in a pooled robot player, with knife and material built from the
        /// simulator's settings as in SimulateRoute. No robot is assigned here.
        /// </summary>
        public IGExecutionMediaPlayer RouteTheme(IUDVRouteSimulator udv, Enum_RouteTheme theme)
        {
            try
            {
                GExecutor exer = new GExecutor();
                UDVThemeMedia media = new UDVThemeMedia(theme);
                // The player is taken before the knife and material are built but removed from the
                // pool only afterwards. If either build throws, the player stays in the pool.
                RobotMediaPlayer player = unused_robotreplayers.LastOrDefault() ?? new RobotMediaPlayer();
                media.Knife = exer.CreateKnife(media, udv.Knife);
                media.Material = exer.CreateMaterial(media, udv.Material);
                if (unused_robotreplayers.Count > 0)
                {
                    unused_robotreplayers.RemoveAt(unused_robotreplayers.Count - 1);
                }
                player.Play(media);
                return player;
            }
            catch (Exception ex)
            {
                App.Log.WriteLine(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
                return null;
            }
        }
        #endregion
        #region IMainCore:ClosePlayer
        /// <summary>
        /// Closes the player and returns it to the pool for its type. A player of any other type is
        /// neither closed nor pooled. A robot player drops its robot first, so the pool holds no
        /// reference to it.
        /// </summary>
        public void ClosePlayer(IGExecutionMediaPlayer player)
        {
            try
            {
                if (player is RobotMediaPlayer)
                {
                    RobotMediaPlayer _player = (RobotMediaPlayer)player;
                    _player.Close();
                    _player.Robot = null;
                    unused_robotreplayers.Add(_player);
                }
                else if (player is RouteMediaPlayer)
                {
                    RouteMediaPlayer _player = (RouteMediaPlayer)player;
                    _player.Close();
                    unused_routereplayers.Add(_player);
                }
            }
            catch (Exception ex)
            {
                App.Log.WriteLine(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
        }
        #endregion
        #region IMainCore:CreateKnife
        public IGModel2DKnife CreateGKnife(IGModel2DBuilder modelbuilder, bool changetransform)
        {
            // Builds a knife bound to the model builder. Nothing else is configured on it here.
            GModel2DKnife knife = new GModel2DKnife();
            knife.ModelBuilder = modelbuilder;
            return knife;
        }
        #endregion
        #region IMainCore:CreateMaterial
        /// <summary>
        /// With changetransform, the transform dialog must end with Yes before a material is built,
        /// and any other result returns null. Without it, the material is built at once.
        /// </summary>
        public IGModel2DMaterial CreateGMaterial(IGModel2DBuilder modelbuilder, bool changetransform, Rect maxbound, bool lockmaxbound)
        {
            if (changetransform)
            {
                m2dtrandialog.Bound = maxbound;
                // lockmaxbound true makes the bound read-only in the dialog.
                m2dtrandialog.IsBoundEditable = !lockmaxbound;
                m2dtrandialog.Model = modelbuilder;
                // Runs only after Model is set, because it works on that model and the bound given
                // above.
                m2dtrandialog.ModelBoundMax();
                var msbox = App.MW.DialogEnter(m2dtrandialog)?.MessageBoxResult;
                // The model is detached as soon as the dialog closes, whatever the result, so the
                // shared dialog does not keep the builder.
                m2dtrandialog.Model = null;
                if (msbox != Enum_MessageBoxResult.Yes)
                {
                    return null;
                }
            }
            GModel2DMaterial material = new GModel2DMaterial();
            material.ModelBuilder = modelbuilder;
            return material;
        }
        #endregion
        #endregion
        #region IMainCore:Export
        public void Export(IGExecutionMedia media)
        {
            gmexportdialog.Media = media;
            // Yes writes each control's data to the CSV file named in its row, and remembers it.
            if (App.MW.DialogEnter(gmexportdialog)?.MessageBoxResult != Enum_MessageBoxResult.Yes) return;
            // Rows whose filename is null or empty are skipped. Item1 is the data source and Item2
            // is its file path.
            foreach (var _info in gmexportdialog.GetUDVDataExportInfos().Where(_info => !string.IsNullOrEmpty(_info.Item2)))
            {
                // The name is stored before the write, so if the write throws, the name is still
                // recorded and the remaining rows are not written.
                _info.Item1.LastExportFilename = _info.Item2;
                new Draverio.Common.Files.CSVs.CSVWriter(_info.Item2, _info.Item1).WriteToEnd();
            }
        }
        #endregion

        #region IMainCore:EtherCAT
        /// <summary>
        /// The ESI files are read when the library is still empty (the dialog's Refresh reads them
        /// again). Yes adds the chosen device, AddNumber times, as a slave of the project's
        /// EtherCAT master.
        /// </summary>
        public void ShowEtherCATAddDeviceDialog()
        {
            if (esi.Files.Count == 0)
            {
                esi.Load();
            }
            ethercatdialog.Core = esi;
            if (App.MW.DialogEnter(ethercatdialog)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
            {
                // The cast expects the project's LBC to be a LocalBusConfig. Any other type makes
                // it throw.
                var lbc = (Draverio.Core.MotionControls.Bus.LocalBusConfig)Pro.MC.LBC;
                // AddNumber 0 adds nothing. AddNumber 3 adds three separate slaves, each using the
                // same selected device.
                for (int i = 0; i < ethercatdialog.AddNumber; i++)
                {
                    // Each new slave receives both the bus config and the EtherCAT list before it
                    // is appended to that list.
                    lbc.EtherCat.Add(new Draverio.Core.MotionControls.Bus.EtherCatSlave(lbc, lbc.EtherCat) { Device = (Draverio.Common.MotionControls.Parser.ESI.IDevice_ESI)ethercatdialog.SelectedItem });
                }
            }
        }
        #endregion  

        #region IMainCore:Ext
        /// <summary>
        /// Scans each subfolder of the Extensions folder under App.Path and keeps only the ones
        /// that preload. If the folder is missing, GetDirectories throws, and nothing here catches
        /// it.
        /// </summary>
        public void ExtensionLoadingStart()
        {
            IEnumerable<string> dirs = System.IO.Directory.GetDirectories(System.IO.Path.Combine(App.Path, "Extensions"));
            foreach (string dir in dirs)
            {
                Draverio.Extensions.ExtensionPreloadInfo preloadinfo = new Draverio.Extensions.ExtensionPreloadInfo(dir);
                // A folder that fails to preload is dropped without notice and is not recorded
                // anywhere.
                preloadinfo.Preload();
                if (preloadinfo.IsPreloaded)
                {
                    exts.PreloadInfos.Add(preloadinfo);
                }
            }
        }

        #region IMainCore:Ext.Detect
        /// <summary>
        /// Asks the user first. On Yes the communication test runs, and its callback moves both
        /// outcomes onto the window's dispatcher before it touches the UI.
        /// </summary>
        public void ExtensionDetect()
        {
            if (App.MW.ShowYesNo(Resources.Message_SwitchStopToCheckExpansionModules) == Enum_MessageBoxResult.Yes)
            {
                comtestor.Test((bool issuccess) => {
                    if (!issuccess)
                    {
                        App.MW.DispatcherInvoke(() =>
                        {
                            App.MW.ShowUnder(Resources.Message_CommunicateFailed, Enum_MessageBoxIcon.Error);
                        });
                    }
                    else
                    {
                        App.MW.DispatcherInvoke(() =>
                        {
                            // While the parameters dialog is visible, its new device takes the
                            // place of the project's device.
                            IDevice dev = pro?.Device;
                            if(paramsdialog != null && paramsdialog.IsVisible)
                            {
                                dev = paramsdialog.Core?.NewDevice;
                            }
                            // No part is skipped; the detector itself queries the CAN module when
                            // the device attaches one.
                            Enum_ExpansionDetectFlag flags = Enum_ExpansionDetectFlag.None;
                            // The PLC info from the test that just passed is given to the detector
                            // before it runs.
                            expadector.PlcInfo = comtestor.PlcInfo;
                            expadector.ExecuteEx(flags);
                        });
                    }
                });
            }
        }
        #endregion
        #endregion

        #region IMainCore:Upgrade
        /// <summary>
        /// Runs the check on a worker task so the caller is not blocked. Only the dialog is opened
        /// on the UI thread, through Dispatcher.Invoke.
        /// </summary>
        public void CheckUpgrade()
        {
            Upgrater upgrater = new Upgrater();
            Task.Factory.StartNew(() =>
            {
                var task = upgrater.Check();
                // Wait blocks only the worker thread.
                task.Wait();
                LaterVersion later_version = task.Result;
                // If no later version is found, no dialog is shown.
                if (later_version != null)
                {
                    Thread.Sleep(1000);
                    App.MW.Dispatcher.Invoke(() => {
                        // LaterVersion is set before DialogEnter so the dialog opens with the
                        // version that was found.
                        upgratedialog.LaterVersion = later_version;
                        App.MW.DialogEnter(upgratedialog);
                    });
                }
            });
        }
        #endregion

        #region IMainCore:TokenFile

        /// <summary>
        /// Returns the path of the token's .txt file in a folder under the per-user
        /// application-data folder, creating the folder if it is missing. The token is used
        /// unchanged as the file name, so token "A1" gives A1.txt.
        /// </summary>
        public string GetTokenFilename(string token)
        {
            string folder = $"{ Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) }\\Norrotor\\ProjectTokens";
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            return Path.Combine(folder, $"{token}.txt");
        }

        /// <summary>
        /// A project without a PCKey attribute passes. A project with one passes only when
        /// App.PCKeyCode is set and equal to it; string.Equals compares ordinally, so letter case
        /// matters. Any exception counts as failure.
        /// </summary>
        public bool CheckoutLicense(IProject project, string filename)
        {
            try
            {
                string pckeycode = null;
                if (!project.LicenseAttributes.TryGetValue("PCKey", out pckeycode))
                {
                    return true;
                }
                if (string.IsNullOrEmpty(App.PCKeyCode))
                {
                    return false;
                }
                if (!App.PCKeyCode.Equals(pckeycode))
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {

                return false;
            }
        }

        /// <summary>
        /// Writes each license attribute as a "key = value" line ending in \n. For example PCKey
        /// mapped to X gives "PCKey = X\n". Returns false on any failure, including when no project
        /// is open.
        /// </summary>
        public bool CreateTokenFile(string filename)
        {
            try
            {
                if (Pro == null) { throw new NullReferenceException("未打开工程。"); }
                var builder = new StringBuilder();
                foreach (var kvp in Pro.LicenseAttributes)
                {
                    builder.Append(kvp.Key);
                    builder.Append(" = ");
                    builder.Append(kvp.Value);
                    builder.Append("\n");
                }
                File.WriteAllText(filename, builder.ToString());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the format CreateTokenFile writes. Each line is split at its first '=', both sides
        /// are trimmed, and the pair is added or overwritten. Lines without '=' are skipped.
        /// </summary>
        public bool ReadTokenFile(string filename)
        {
            try
            {
                if (Pro == null) { throw new NullReferenceException("未打开工程。"); }
                var lines = File.ReadAllLines(filename);
                foreach (var line in lines)
                {
                    int index = line.IndexOf('=');
                    if (index >= 0)
                    {
                        string key = line.Substring(0, index).Trim();
                        // Only the first '=' splits the line, so "K = a=b" gives the key K and the
                        // value "a=b".
                        string val = line.Substring(index + 1).Trim();

                        // An existing key is overwritten, so when the same key appears twice, the
                        // later line wins.
                        if (Pro.LicenseAttributes.ContainsKey(key))
                            Pro.LicenseAttributes[key] = val;
                        else
                            Pro.LicenseAttributes.Add(key, val);
                    }
                }
                // Returns true even when no line contained '='.
                return true;
            }
            catch (Exception)
            {

                return false;
            }
        }

        #endregion

        # region IMainCore:初始化相关

        /// <summary>
        /// Call this once: each call subscribes the window handlers again.
        /// </summary>
        public void InitializeEvent()
        {
            dr.InitializeEvent();
            // Without a main window, no message box or dialog handlers are attached.
            if (MW != null)
            {
                MW.MsgBoxYes += OnMessageBoxYes;
                MW.MsgBoxNo += OnMessageBoxNo;
                MW.MsgBoxCancel += OnMessageBoxCancel;
                MW.DialogNo += OnDialogNo;
            }
        }

        #endregion

        #region IMainCore:Timers
        /// <summary>
        /// Runs on every window tick. Every fifth call runs the simulate and monitor finalize
        /// steps: after a reset to 5, the counter falls to 4, 3, 2, 1 and 0, and the fifth call
        /// fires.
        /// </summary>
        public void IvMainWindowTimer()
        {
            if (--finalize_check_tick <= 0)
            {
                // Each finalize step has its own catch, so a failure in one still lets the other
                // run and the counter reset. Exceptions are discarded.
                try
                {
                    IvSimulateFinalize();
                }
                catch (Exception)
                {
                }
                try
                {
                    IvMonitorFinalize();
                }
                catch (Exception)
                {
                }
                finalize_check_tick = 5;
            }
        }
        #endregion

        #region 消息框的~~

        private void OnMessageBoxYes(object sender, RoutedEventArgs e)
        {
        }

        private void OnMessageBoxNo(object sender, RoutedEventArgs e)
        {
        }

        private void OnMessageBoxCancel(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The window raises DialogNo after a dialog's own No, and alone when the dialog is closed
        /// with Escape or the window's close button; the notice's No is handed on, and a second
        /// call finds its project already closed. The expansion report's own Yes and No clear
        /// exmodreportopen before they close its window, so only a close by the window's button
        /// runs its No: the close waits, and the No runs once this handler has returned.
        /// </summary>
        private void OnDialogNo(object sender, RoutedEventArgs e)
        {
            // Only the opening notice and the expansion report are handled here. A No from any
            // other dialog passes through untouched.
            if (sender == openingnoticedialog) OpeningNoticeDialog_No(sender, e);
            else if (sender == exmodreportdialog && exmodreportopen)
            {
                e.Handled = true;
                App.MW.Dispatcher.BeginInvoke(new Action(() => VirtualMainWindow.OnDialogNo(sender, e)));
            }
        }

        #endregion

        #region 参数设置打印对话框相关

        /// <summary>
        /// The dialogs get clones, so edits in them reach com's live parameters only on Yes.
        /// </summary>
        private void DownloadDialog_CommSetting(object sender, RoutedEventArgs e)
        {
            // When the way is Net, the network parameters are edited. Any other way edits the port
            // parameters.
            if (com.UICore.Way == Enum_CommWay.Net)
            {
                netdialog.Params = com.NetParams.Clone();
                // Load copies the edited clone back into the live network parameters.
                if (App.MW.DialogEnter(netdialog)?.MessageBoxResult == Enum_MessageBoxResult.Yes) com.NetParams.Load(netdialog.Params);
            }
            else
            {
                portdialog.Params = com.PortParams.Clone();
                if (App.MW.DialogEnter(portdialog)?.MessageBoxResult == Enum_MessageBoxResult.Yes) com.PortParams.Load(portdialog.Params);
            }
        }

        /// <summary>
        /// Opens the app settings on the initialization tab. The config dialog is created if needed
        /// and switched to that tab before the AppSetting command runs.
        /// </summary>
        private void DownloadDialog_InitSetting(object sender, RoutedEventArgs e)
        {
            if (configdialog == null)
            {
                configdialog = new AppConfigDialog();
            }
            configdialog.TabToInitialize();
            Execute(Enum_MUICommand.AppSetting);
        }

        /// <summary>
        /// Does the same as DownloadDialog_CommSetting: clones are edited, and they are loaded back
        /// into com only on Yes.
        /// </summary>
        private void UploadDialog_CommSetting(object sender, RoutedEventArgs e)
        {
            if (com.UICore.Way == Enum_CommWay.Net)
            {
                netdialog.Params = com.NetParams.Clone();
                if (App.MW.DialogEnter(netdialog)?.MessageBoxResult == Enum_MessageBoxResult.Yes) com.NetParams.Load(netdialog.Params);
            }
            else
            {
                portdialog.Params = com.PortParams.Clone();
                if (App.MW.DialogEnter(portdialog)?.MessageBoxResult == Enum_MessageBoxResult.Yes) com.PortParams.Load(portdialog.Params);
            }
        }
        #endregion
    }
}
