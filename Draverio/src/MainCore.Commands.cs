/*
 * Implements the command, dialog and startup plumbing of the main core. Folder edits and folder
 * passwords go through modal dialogs and are applied to the project tree. Each UI command gets its
 * localized text, icons (with dark variants), key gesture and menu key from a per-command
 * descriptor. Each communication way is given a link core, and dialog events are wired to
 * handlers. CanExecute and Execute go to the first window commander that accepts the command, and
 * the toggle commands' check marks are refreshed from project and window state. Background tasks
 * wait for the main window before offering backups from other instances or forcing the window
 * closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Properties;
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.Mains;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.MessageBoxs;
using Draverio.Common.UI;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Downloads;
using Draverio.Core.Programs;
using Draverio.Core.Programs.Devices;
using Draverio.Dialogs.Projects;
using Draverio.View.Mains;
using Draverio.View.Mains.Windows;
using Draverio.View.Mains.Windows.Scales;
using Draverio.View.Images.HotKeyPrints;
using Draverio.Comm.Core;

namespace Draverio
{
    public partial class MainCore : IMainCore, IDisposable
    {

        /// <summary>
        /// Edits the project tree folders through the folder dialog, with the given folder
        /// preselected, and applies the accepted changes as a batch that is validated as a whole.
        /// </summary>
        public void ModifyFolder(IProjTreeFolder folder)
        {
            // Each call replaces the dialog's list with new FolderModify wrappers built from the
            // tree's current folders, so wrappers from an earlier opening are discarded.
            folderdialog.Folders = App.MW.GetProjTreeFolders().Select(
                (_folder) => { return new FolderModify(_folder); }
                ).ToList();
            // OldFolder is compared with == on an interface type, so the match is by reference to
            // the very folder object passed in.
            var _folder_ = folderdialog.Folders.FirstOrDefault(
                (_modify) => { return _modify.OldFolder == folder; }
                );
            // If the passed folder is not in the tree, SelectedFolder keeps whatever value the
            // dialog already held.
            if (_folder_ != null)
            {
                folderdialog.SelectedFolder = _folder_;
            }
            // Yes gives each folder that was changed, and whose password was entered, its new
            // name and password; a new password typed twice differently, or a duplicate or
            // illegal name (the old folders are put back), changes nothing.
            if (App.MW.DialogEnter(folderdialog)?.MessageBoxResult == Enum_MessageBoxResult.Yes)
            {
                // Entries changed in the dialog are skipped unless IsAsserted is also set, so an
                // edit without the entered password is dropped silently.
                var _modifies = folderdialog.Folders.Where(_modify => _modify.IsModified && _modify.IsAsserted).ToList();
                // The password check runs before any folder is touched, so one bad entry cancels
                // the whole batch. A null hash on either side counts as a mismatch. For example, a
                // new password and a retry that hash differently show the message and return with
                // the tree unchanged.
                if (_modifies.Any(_modify => _modify.UsePassword && (_modify.MD5NewPassword == null || _modify.MD5NewPasswordRetry == null || !_modify.MD5NewPassword.Equals(_modify.MD5NewPasswordRetry))))
                { App.MW.ShowMsgBox(Resources.Message_PasswordDifference); return; }
                // All accepted changes are applied first, and only then is the whole tree
                // validated, so the check sees the combined result of every rename.
                foreach (var _modify in _modifies)
                {
                    App.MW.SetProjTreeFolder(_modify.OldFolder, _modify.NewFolder);
                }
                // A result of 0 means valid. 1 is reported as a duplicate name, and any other
                // nonzero value is reported as an illegal character in the folder put into
                // _errorfolder.
                var _error = App.MW.CheckFolderChange(out var _errorfolder);
                if (_error != 0)
                {
                    // Rolls back by swapping the arguments of the same call, putting each old
                    // folder back where its new one now sits.
                    foreach (var _modify in _modifies) App.MW.SetProjTreeFolder(_modify.NewFolder, _modify.OldFolder);
                    // _errorfolder may be null. The null-conditional then yields a null argument,
                    // which string.Format renders as empty text.
                    App.MW.ShowMsgBox(_error == 1 ? string.Format(Resources.Format_ExistName_0Name, _errorfolder?.Name)
                        : string.Format(Resources.Format_HasIllegalChar_0Char, _errorfolder?.GetIllegalChar(_errorfolder.Name)));
                    return;
                }
                // Paths are refreshed only after the changes pass validation; the rollback paths
                // above return before this line.
                App.MW.UpdatePathAfterFolderChanged();
            }
        }

        /// <summary>
        /// The dialog reads the ladder. On Yes, the only value copied back here is the SFC
        /// auto-active-start flag, and only when the ladder has an SFC part.
        /// </summary>
        public void ModifyLadderAttributes(ILad lad)
        {
            ladattrsdialog.Lad = lad;
            if (App.MW.DialogEnter(ladattrsdialog)?.MessageBoxResult == Enum_MessageBoxResult.Yes && lad.Sfc != null)
                lad.Sfc.IsAutoActiveStart = ladattrsdialog.IsSfcAutoActiveStart;
        }

        /// <summary>
        /// An invisible block is refused by throwing, and the local catch turns that, or any
        /// exception from the dialog, into a tip message, so nothing escapes to the caller.
        /// </summary>
        public void ModifyFuncBlockAttributes(IFuncBlock fbk)
        {
            try
            {
                if(fbk.IsVisibled == false) { throw new Exception(Resources.Message_CannotSettingPropertiesToAnUnvisibleFuncBlock); }
                fbkattrsdialog.Core = fbk;
                // Yes hides the block when Set Unvisible was ticked.
                if (App.MW.DialogEnter(fbkattrsdialog)?.MessageBoxResult == Enum_MessageBoxResult.Yes) fbk.IsVisibled = !fbkattrsdialog.IsToUnvisible;
            }
            catch(Exception eee){ App.MW.ShowUnder(eee.Message, Enum_MessageBoxIcon.Tip); }
        }

        /// <summary>
        /// Hands the dialog a snapshot array of the folders and the continuation to keep, then
        /// opens the dialog. Later changes to the passed sequence do not affect this check.
        /// </summary>
        public void AssertFolder(IEnumerable<IProjTreeFolder> folders, Action next)
        {
            folderpassworddialog.CheckFolders = folders.ToArray();
            folderpassworddialog.NextAction = next;
            App.MW.DialogEnter(folderpassworddialog);
        }

        /// <summary>
        /// Returns the live list itself, so callers see the contents as of the last
        /// LoadPasswordFolders call.
        /// </summary>
        public IEnumerable<IProjTreeFolder> GetPasswordFolders()
        {
            return pwfolders;
        }

        /// <summary>
        /// Rebuilds the password list from the tree's current folders. It must be called again
        /// after the tree changes, or GetPasswordFolders keeps returning the old set.
        /// </summary>
        public void LoadPasswordFolders()
        {
            pwfolders.Clear();
            pwfolders.AddRange(MW.GetProjTreeFolders().Where(
                (_folder) => { return _folder.UsePassword; }
                ));
        }

        #region Commands

        /// <summary>
        /// Fills in every command in cmds from its IMCommandLangPath descriptor. Empty parts of the
        /// descriptor leave the matching command properties as they were. After the loop, the
        /// hotkey print images are drawn once, so they include every registered command.
        /// </summary>
        private void ResetCommands()
        {
            foreach(var cmd_ in cmds)
            {
                string langPath = string.Empty;
                string iconPath = string.Empty;
                string menuKey = string.Empty;
                Key? gkey;
                ModifierKeys? gmkey;

                gkey = null;
                gmkey = null;
                IMCommandLangPath p = new IMCommandLangPath(cmd_.E);
                p.GetInfo(out langPath, out iconPath, out gkey, out gmkey, out menuKey);
                // One language key yields three entries. For a key K, the text comes from K, the
                // tooltip from K + ".ToolTip" and the full name from K + ".FullName".
                if(string.IsNullOrEmpty(langPath) == false)
                {
                    cmd_.LangText = App.LS[langPath];
                    cmd_.ToolTip = App.LS[langPath + ".ToolTip"];
                    cmd_.FullName = App.LS[langPath + ".FullName"];
                }
                if (string.IsNullOrEmpty(iconPath) == false)
                {
                    Uri uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Icon/{0}", iconPath));
                    BitmapImage image = new BitmapImage(uri);
                    cmd_.Icon = image;

                    // The dark icon is only considered inside this branch, so a command with no
                    // normal icon never gets a dark one.
                    if (p.HasDarkIcon())
                    {
                        var t = cmd_.E;
                        // The listed commands take their dark image from fixed files under
                        // Toplines/Dark, Tree/Dark or Icon/Dark, whose names differ from iconPath.
                        // Any other command uses iconPath unchanged under Icon/Dark.
                        switch (t)
                        {
                            case Enum_MUICommand.AppSetting:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Toplines/Dark/Setting.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_InsertCalculateBlock:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Tree/Dark/CalcBlock.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_InsertFunctionBlockWithEN:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Tree/Dark/EnBlock.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_InsertExecuteBox:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Tree/Dark/ExecuteBox.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_InsertCoil:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Icon/Dark/Coil.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_InsertSet:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Icon/Dark/Set.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_InsertReset:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Icon/Dark/Reset.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_InsertJump:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Tree/Dark/Jump.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_InsertReturn:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Tree/Dark/Return.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_InsertContact:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Icon/Dark/Contact.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_InsertReverseContact:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Icon/Dark/ContactReverse.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_InsertRightContact:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Icon/Dark/ContactRight.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_InsertParallelContact:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Icon/Dark/ContactParallel.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_InsertReverseParallelContact:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Icon/Dark/ContactParallelReverse.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_InsertUpwardParallelContact:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Icon/Dark/ContactParallelTop.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_InsertInput:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Tree/Dark/Input.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_InsertOutput:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Tree/Dark/Output.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_InsertBranch:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Tree/Dark/Branch.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_InsertAssignment:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Tree/Dark/Var.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_Reverse:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Icon/Dark/Reverse.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_EdgeDetect:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Icon/Dark/Edge.png"));
                                break;
                            case Enum_MUICommand.CodeSysV3_SetAndReset:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Icon/Dark/SetAndReset.png"));
                                break;
                            default:
                                uri = new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Icon/Dark/{0}", iconPath));
                                break;
                        }
                        // The dark image is built from the URI chosen by the switch, while
                        // cmd_.Icon keeps the normal image created above.
                        image = new BitmapImage(uri);
                        cmd_.Icon_Dark = image;
                    }
                }
                // A gesture is added only when the descriptor supplies both a key and a modifier
                // value; a key with a null modifier gets no gesture.
                if (gkey.HasValue && gmkey.HasValue)
                {
                    var kg = new KeyGesture(gkey.Value, gmkey.Value);
                    cmd_.InputGestures.Add(kg);
                }
                // MenuKey is assigned on every pass, so an empty menu key from the descriptor also
                // overwrites any earlier value.
                cmd_.MenuKey = menuKey;
                p.RegistHotKeyPrint(cmd_);
            }
            HotKeyPrintImage.DrawingAll();
        }

        /// <summary>
        /// Reports the first KeyGesture of a routed command; mouse and other gestures are skipped.
        /// Both outputs stay null for commands that are not RoutedCommand or that have no key
        /// gesture.
        /// </summary>
        public void SetGesture(ICommand cmd, out Key? key, out ModifierKeys? mkey)
        {
            key = null;
            mkey = null;
            if (cmd is RoutedCommand == false) { return; }
            var rc = (RoutedCommand)cmd;
            KeyGesture kg = null;
            foreach(var gesture in rc.InputGestures)
            {
                if(gesture is KeyGesture)
                {
                    kg = (KeyGesture)gesture;
                    break;
                }
            }
            // kg stays null when no key gesture was found, and the null-conditionals then give
            // null outputs.
            key = kg?.Key;
            mkey = kg?.Modifiers;
        }

        #endregion

        #region Communication

        private void ResetCommunication()
        {
            // Gives each communication way a fresh link object. The simulation way reuses the
            // shared sim instance instead of a new one. Serial and USB serial both use PortCore; USB
            // and serial to CAN (the way the UI takes when "USB" is confirmed instead of a serial
            // converter) use UsbCore, and any way not listed keeps its current Core.
            foreach(var way in com.Ways)
            {
                switch (way.E)
                {
                    case Enum_CommWay.Simulate:
                        way.Core = sim;
                        break;
                    case Enum_CommWay.Serial:
                    case Enum_CommWay.UsbSerial:
                        way.Core = new PortCore();
                        break;
                    case Enum_CommWay.Usb:
                    case Enum_CommWay.SerialToCan:
                        way.Core = new UsbCore();
                        break;
                    case Enum_CommWay.Net:
                        way.Core = new NetCore();
                        break;
                }
            }
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Attaches handlers with +=, so running it more than once would invoke each handler once
        /// per run. The upload and communication test dialogs share the same com.UICore.
        /// </summary>
        private void InitializeDialogs()
        {
            uploaddialog.Core = com.UICore;
            uploaddialog.CommSetting += UploadDialog_CommSetting;
            uploaddialog.Test += UploadDialog_Test;
            uploaddialog.Detect += UploadDialog_Detect;
            uploaddialog.DetectDevicesInNetworks += UploadDialog_DetectDevicesInNetworks;
            uploaddialog.Yes += UploadDialog_Yes;
            commtestdialog.Core = com.UICore;
            commtestdialog.CommSetting += CommTestDialog_CommSetting;
            commtestdialog.Test += CommTestDialog_Test;
            commtestdialog.Detect += CommTestDialog_Detect;
            commtestdialog.DetectDevicesInNetworks += CommTestDialog_DetectDevicesInNetworks;
            portdialog.More += PortDialog_More;
            openingnoticedialog.LowerMore += OpeningNoticeDialog_LowerMore;
            openingnoticedialog.LaterMore += OpeningNoticeDialog_LaterMore;
            openingnoticedialog.Yes += OpeningNoticeDialog_Yes;
            openingnoticedialog.No += OpeningNoticeDialog_No;
            folderpassworddialog.Yes += FolderPasswordDialog_Yes;
            ladunitparadialog.Help += LadUnitParamsDialog_Help;
            ladunitparadialog.Yes += LadUnitParamsDialog_Yes;
            ladunitwvdialog.RequestWrite += LadUnitWriteValueDialog_RequestValue;
            ladexdialog.CreateSub += LadExDialog_CreateSub;
            ladexdialog.Read += LadExDialog_Read;
            ladexdialog.Write += LadExDialog_Write;
            ladexdialog.Help += LadExDialog_Help;
            ladexdialog.Yes += LadExDialog_Yes;
            ladexdialog.IsVisibleChanged += LadExDialog_IsVisibleChanged;
            plsblkdialog.Yes += PlsBlockDialog_Yes;
            downsuperdialog.Core = downsuper;
            downsuperdialog.Executed += DownSuperDialog_Executed;
            downsuperdialog.TargetExecuted += DownSuperDialog_TargetExecuted;
            printerselectdialog.Preview += PrinterSelectDialog_Preview;
            // The declaration and selection dialogs each get their own list built from the same
            // base type set, so changing one list does not change the other.
            decvardialog.BaseTypeList = Draverio.Core.CodeSys.Values.CsDataType.BaseTypes.Cast<ICsDataType>().ToList();
            selblkdialog.OperatorTypeList = Draverio.Core.CodeSys.CsOperatorType.OperatorTypes.Cast<ICsOperatorType>().ToList();
            selblkdialog.DataTypeList = Draverio.Core.CodeSys.Values.CsDataType.BaseTypes.Cast<ICsDataType>().ToList();
            selblkdialog.TreeCreator = new Dialogs.CodeSys.PousTreeItemCreator();
            cslibdialog2.Install += OnCodeSysLibraryInstall;
            upgratedialog.DownloadCompleted += UpgrateDialog_DownloadCompleted;
            valmultiadddialog.Help += ValMultiAddDialog_Help;
            planedialog.Help += PlaneDialog_Help;
        }

        /// <summary>
        /// Creates the parameters dialog on first use. The null guard keeps later calls from
        /// creating a second dialog or subscribing the handlers again.
        /// </summary>
        public void MakeSureParamsDialog()
        {
            if (paramsdialog != null) { return; }
            paramsdialog = new Dialogs.Projects.ProjectParamsDialog();
            paramsdialog.ExModChecked += ParamsDialog_ExModChecked;
            // Every opening (PLC settings, Protect project, the download's project settings) edits a
            // clone of the project's parameters, which Yes loads back into them.
            paramsdialog.Yes += (_sender, _e) => Pro?.Para.Load(paramsdialog.Core);
        }

        /// <summary>
        /// Creates the unit selector on first use. Like MakeSureParamsDialog, the guard keeps the
        /// Simple handler from being attached twice.
        /// </summary>
        public void MakeSureGXW3UnitSelector()
        {
            if (gxw3unitselector != null) { return; }
            gxw3unitselector = new Draverio.View.GXWorks3.Units.GXW3UnitSelector();
            gxw3unitselector.Simple += GXW3UnitSelector_Simple;
        }

        /// <summary>
        /// Adds a 3.0.0 entry with its localized message to the shared version list; each call adds
        /// another entry.
        /// </summary>
        private void InitializeVersionInfo()
        {
            VersionInfo.List.Add(new VersionInfo()
            {
                Version = new Common.Version(3, 0, 0), 
                Message = App.LS["Version.LowerVersion.3_0_0"], 
            });
        }
        #endregion

        #region Device

        /// <summary>
        /// An unknown device code, or a device without a name, gives an empty string rather than
        /// null.
        /// </summary>
        public string GetDeviceNameFromCode(int devcode)
        {
            return Device.Get(devcode)?.Name ?? string.Empty;
        }

        #endregion

        #region ICommander

        public IList<IMCommand> GetCommands()
        {
            return cmds;
        }

        /// <summary>
        /// Indexes by the enum's numeric value, so cmds must hold one command per Enum_MUICommand
        /// value in enum order.
        /// </summary>
        public IMCommand GetCommand(Enum_MUICommand e)
        {
            return cmds[(int)e];
        }

        public ICommand GetPrototype(ICommand cmd)
        {
            return MCommand.GetPrototype(cmd);
        }

        public bool CanExecute(Enum_MUICommand e)
        {
            return CanExecute(GetCommand(e));
        }

        /// <summary>
        /// The scale bar's own commands are mapped to their enum counterparts. Any other command
        /// not known to MCommand cannot execute.
        /// </summary>
        public bool CanExecute(ICommand cmd)
        {
            if (cmd == ScaleBar.ScaleUp) { return CanExecute(Enum_MUICommand.ScaleUp); }
            if (cmd == ScaleBar.ScaleDown) { return CanExecute(Enum_MUICommand.ScaleDown); }
            var mcmd = MCommand.Get(cmd);
            if (mcmd == null) { return false; }
            return CanExecute(mcmd);
        }

        /// <summary>
        /// True as soon as any commander accepts the command. Iterating a ToArray snapshot keeps
        /// the loop valid if a commander changes the commander list during the call.
        /// </summary>
        public bool CanExecute(IMCommand cmd)
        {
            bool isCan = false;
            // A command asked before the window and its commanders exist (a MenuItem built in
            // MainWindow's constructor, before App.MW is set) cannot execute yet.
            if (App.MW?.Commanders == null) { return false; }
            // The |= together with the break means the result is just whether some commander
            // returned true; later commanders are not asked.
            foreach (var commander in App.MW.Commanders.ToArray())
            {
                isCan |= commander.CanExecute(cmd);
                if (isCan) { break; }
            }
            return isCan;
        }

        public void Execute(Enum_MUICommand e)
        {
            Execute(GetCommand(e));
        }

        /// <summary>
        /// The scale-bar checks have no return, so after the mapped command runs, the command is
        /// still looked up through MCommand.Get.
        /// </summary>
        public void Execute(ICommand cmd)
        {
            if (cmd == ScaleBar.ScaleUp) { Execute(Enum_MUICommand.ScaleUp); }
            if (cmd == ScaleBar.ScaleDown) { Execute(Enum_MUICommand.ScaleDown); }
            var mcmd = MCommand.Get(cmd);
            if (mcmd != null) { Execute(mcmd); }
        }

        /// <summary>
        /// Executes on the first commander whose CanExecute is true; if none accepts, nothing
        /// happens. App.MW and its Commanders are dereferenced here without the null guard used in
        /// CanExecute.
        /// </summary>
        public void Execute(IMCommand cmd)
        {
            foreach(var commander in App.MW.Commanders.ToArray())
            {
                if(commander.CanExecute(cmd) == false) { continue; }
                commander.Execute(cmd);
                break;
            }
        }

        /// <summary>
        /// Sets each toggle command's IsChecked from current state; toggle commands not listed keep
        /// their value. With ShowMode set to Comment | Table, ShowDiagramComment and ShowTable are
        /// checked while ShowNetworkComment and ShowElementComment are not.
        /// </summary>
        public void InvalidateToggleCommands()
        {
            if (App.MW == null) { return; }
            foreach(var tgl_cmd in togglecmds)
            {
                switch (tgl_cmd.E)
                {
                    case Enum_MUICommand.ValElemUsedVisibleOnly:
                        tgl_cmd.IsChecked = App.MW.IsOnlyShowElementUsed();
                        break;
                    case Enum_MUICommand.ValElemCommentVisibleOnly:
                        tgl_cmd.IsChecked = App.MW.IsOnlyShowElementCommented();
                        break;
                    case Enum_MUICommand.MC_EnableEtherCat:
                        // Any missing link in the project, motion control, bus or EtherCAT chain
                        // reads as unchecked.
                        tgl_cmd.IsChecked = (App.MC.Pro?.MC?.LBC?.EtherCat?.IsEnable ?? false) == true;
                        break;
                    case Enum_MUICommand.ShowDiagramComment:
                        tgl_cmd.IsChecked = Pro != null && (Pro.ShowMode & Enum_ShowMode.Comment) != 0;
                        break;
                    case Enum_MUICommand.ShowNetworkComment:
                        tgl_cmd.IsChecked = Pro != null && (Pro.ShowMode & Enum_ShowMode.NetworkTitle) != 0;
                        break;
                    case Enum_MUICommand.ShowElementComment:
                        tgl_cmd.IsChecked = Pro != null && (Pro.ShowMode & Enum_ShowMode.ProgramTitle) != 0;
                        break;
                    case Enum_MUICommand.ShowTable:
                        tgl_cmd.IsChecked = Pro != null && (Pro.ShowMode & Enum_ShowMode.Table) != 0;
                        break;
                    case Enum_MUICommand.ShowAddress:
                        // The three value-mode commands compare against one ShowValueMode, so
                        // while a project is open, at most one of them is checked.
                        tgl_cmd.IsChecked = Pro != null && Pro.ShowValueMode == Enum_ShowValueMode.Address;
                        break;
                    case Enum_MUICommand.ShowLabel:
                        tgl_cmd.IsChecked = Pro != null && Pro.ShowValueMode == Enum_ShowValueMode.Label;
                        break;
                    case Enum_MUICommand.ShowLabelAndAddress:
                        tgl_cmd.IsChecked = Pro != null && Pro.ShowValueMode == Enum_ShowValueMode.AddrAndLabel;
                        break;
                    case Enum_MUICommand.ProgramLAD:
                        // The program type commands follow the active editor item. With no active
                        // item, or an item without a ladder, all three are unchecked.
                        tgl_cmd.IsChecked = App.LV.ActivedItem?.Lad != null && App.LV.ActivedItem.Lad.ProgType == Enum_ProgramType.Lad;
                        break;
                    case Enum_MUICommand.ProgramSTL:
                        tgl_cmd.IsChecked = App.LV.ActivedItem?.Lad != null && App.LV.ActivedItem.Lad.ProgType == Enum_ProgramType.Stl;
                        break;
                    case Enum_MUICommand.ProgramFBD:
                        tgl_cmd.IsChecked = App.LV.ActivedItem?.Lad != null && App.LV.ActivedItem.Lad.ProgType == Enum_ProgramType.Fbd;
                        break;
                    case Enum_MUICommand.FullScreen:
                        tgl_cmd.IsChecked = App.MW.IsFullScreenMaximize;
                        break;
                    case Enum_MUICommand.EditProgram:
                        // Editing during monitoring shows as checked only when it is allowed and
                        // left-mouse editing is also on.
                        tgl_cmd.IsChecked = App.MC.GS.CanEditWhileMonitor == true ? App.MC.GS.MouseLeftEditWhileMonitor : false;
                        break;
                }
            }
        }

        #endregion

        #region Recents & Backups

        /// <summary>
        /// Both properties expose the live lists rather than copies, so changes made through them
        /// affect the core's own data.
        /// </summary>
        public IList<DatedFile> Recents
        {
            get { return recents; }
        }

        public IList<DatedFile> Backups
        {
            get { return backups; }
        }

        /// <summary>
        /// Waits on a background task, checking once per second (at least one full second even if
        /// the window already exists), until App.MW is set. It then offers backups on the UI thread
        /// with no file queued to open afterwards.
        /// </summary>
        public void BackupReload()
        {
            Task.Factory.StartNew(() =>
            {
                do { Thread.Sleep(1000); } while (App.MW == null);
                App.MW.DispatcherInvoke(() =>
                {
                    this.BackupReloadInternal(null);
                });
            });
        }

        /// <summary>
        /// Offers backups not owned by other running instances, then opens either the chosen backup
        /// or cancelopenfile.
        /// </summary>
        protected void BackupReloadInternal(string cancelopenfile)
        {
            var im = App.IM;
            List<uint> ids = new List<uint>();
            // Collects the IDs of the other running instances: the server and the clients, each
            // excluding this app's own ID.
            if(im.ServerID != im.AppID) { ids.Add(im.ServerID); }
            foreach(var id in im.ClientIDs)
            {
                if(id != im.AppID) { ids.Add(id); }
            }
            var notselfbks = new List<DatedFile>();
            // A backup is skipped only when its AppId belongs to another running instance. For
            // example, with AppID 3, ServerID 1 and ClientIDs {3, 5}, the IDs are {1, 5}. A backup
            // with AppId 5 is skipped, while one with AppId 3, 7 or no AppId is offered.
            foreach(var bk in backups)
            {
                if (bk.AppId != null)
                {
                    if (ids.Contains(bk.AppId.Value) == true) { continue; }
                }
                notselfbks.Add(bk);
            }

            // With nothing to offer, no dialog opens and only the requested file, if any, is
            // opened.
            if (notselfbks.Count() == 0)
            {
                if (string.IsNullOrEmpty(cancelopenfile) == false) { OpenProject(cancelopenfile); }
                return;
            }
            backupdialog.Files = notselfbks.ToArray();
            backupdialog.CancelOpenFile = cancelopenfile;
            // The dialog is modal: its Yes opens the chosen backup (held as the loaded backup); any
            // other end opens the file the user asked for, if any.
            var ctx = App.MW.DialogEnter(backupdialog);
            if (ctx?.MessageBoxResult == Enum_MessageBoxResult.Yes && backupdialog.SelectedFile != null)
            { backupfile = backupdialog.SelectedFile; isbackuploaded = true; OpenProject(backupfile.Filename); }
            else if (string.IsNullOrEmpty(cancelopenfile) == false) { OpenProject(cancelopenfile); }
        }

        #endregion

        /// <summary>
        /// Closes the main window once the app is ready, from a background task that polls every
        /// half second until initialization has finished and the window is visible.
        /// </summary>
        public void DelayExit()
        {
            Task.Factory.StartNew(() =>
            {
                // The || short-circuits, so App.MW is not read until initialization has completed.
                // IsVisible is read through Dispatcher.Invoke because the window belongs to the UI
                // thread.
                while (App.IsInitCompleted == false || App.MW.Dispatcher.Invoke(() =>
                        {
                            return (App.MW as UIElement).IsVisible;
                        }) == false)
                {
                    Thread.Sleep(500);
                }
                // ForceClose is also marshalled to the UI thread, since the loop above runs on a
                // pool thread.
                App.MW.DispatcherInvoke(() =>
                {
                    (App.MW as MainWindow).ForceClose();
                });
            });
        }

    }
}
