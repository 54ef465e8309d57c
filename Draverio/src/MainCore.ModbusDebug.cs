  /*
   * Defers opening a file until startup has finished, and lets the user create, rename and
   * password-protect modbus and SDO modbus tables. When a simulation pauses, it finds the paused
   * unit and reports why it stopped. It keeps breakpoints in step across units, Pro.Breakpoints
   * and sim, saves and restores download target defaults between downsuperdialog and downsuper,
   * builds print documents, finishes a project compare and edits symbol labels. Dialogs are held
   * in shared fields and reused by several methods, so each method fills in a dialog's fields
   * before DialogEnter and reads them back only on a Yes or OK result.
   */
  using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Files;
using Draverio.Common.Mains;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.Values;
using Draverio.Common.Simulate.Breakpoints;
using Draverio.Core.Compares;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.Devices;
using Draverio.Dialogs.Projects;
using Draverio.Dialogs.Projects.Downloads;
using Draverio.Printers;
using Draverio.Printers.HelpDocs;
using Draverio.Simulate;
using Draverio.Simulate.Breakpoints;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;

using Dialogs = Draverio.Dialogs;
using Simulate = Draverio.Common.Simulate;

namespace Draverio
{
    public partial class MainCore : Common.IMainCore, IDisposable
    {
        /// <summary>
        /// Returns at once; a worker task polls every 500 ms until App.IsInitCompleted is true and
        /// App.MW is visible, then hands the open to the UI thread through DispatcherInvoke.
        /// </summary>
        public void DelayOpen(string filename)
        {
            Task.Factory.StartNew(new Action(() =>
            {
                // IsVisible is read through Dispatcher.Invoke because a WPF element may only be
                // touched on its own thread; the loop has no timeout, so the task keeps waiting
                // for as long as either condition fails.
                while (!App.IsInitCompleted || !App.MW.Dispatcher.Invoke(() => ((UIElement)App.MW).IsVisible))
                    System.Threading.Thread.Sleep(500);

                App.MW.DispatcherInvoke(new Action(() =>
                {
                    // Only file names are compared, ignoring case: a backup with OldFileName
                    // x\Plan.prj matches filename y\plan.PRJ, and that file goes to
                    // BackupReloadInternal instead of OpenProject.
                    if (backups.Where(_backup => Path.GetFileName(_backup.OldFileName).Equals(Path.GetFileName(filename), StringComparison.CurrentCultureIgnoreCase)).ToList().Count() > 0)
                    {
                        BackupReloadInternal(filename);
                        return;
                    }

                    OpenProject(filename);
                    return;
                }));
            }));
        }

        // 创建或编辑子项目modbus
        public void ModbusCreate()
        {
            // A null Core opens the dialog with no existing object; the rename methods pass the
            // object to edit. Yes creates the table with the name and comment typed, and shows it.
            modbusdialog.Core = null; if (App.MW.DialogEnter(modbusdialog)?.MessageBoxResult != Common.MessageBoxs.Enum_MessageBoxResult.Yes) return;
            // Create receives the name and comment read back from the dialog; Item_Show is then
            // given Pro.Modbus itself, not the object Create produced.
            Pro.Modbus.Create(modbusdialog.ModbusName, modbusdialog.ModbusComment); App.MW.MainTab.Item_Show(Pro.Modbus);
        }
        /// <summary>
        /// Same flow as ModbusCreate, using sdomodbusdialog; only a name is passed, so no comment
        /// is stored.
        /// </summary>
        public void SDOModbusCreate()
        {
            sdomodbusdialog.Core = null; if (App.MW.DialogEnter(sdomodbusdialog)?.MessageBoxResult != Common.MessageBoxs.Enum_MessageBoxResult.Yes) return;
            Pro.SDOModbus.Create(sdomodbusdialog.ModbusName); App.MW.MainTab.Item_Show(Pro.SDOModbus);
        }
        /// <summary>
        /// Core is set to the object being renamed, where create uses null. Name and comment are
        /// copied back only on Yes, so Cancel or a null dialog result leaves the object unchanged.
        /// </summary>
        public void ModbusRename(IModbus modbus)
        {
            modbusdialog.Core = modbus; if (App.MW.DialogEnter(modbusdialog)?.MessageBoxResult != Common.MessageBoxs.Enum_MessageBoxResult.Yes) return;
            modbus.Name = modbusdialog.ModbusName; modbus.Comment = modbusdialog.ModbusComment;
        }
        /// <summary>
        /// Only Name is written back for the SDO variant.
        /// </summary>
        public void SDOModbusRename(ISDOModbus modbus)
        {
            sdomodbusdialog.Core = modbus; if (App.MW.DialogEnter(sdomodbusdialog)?.MessageBoxResult != Common.MessageBoxs.Enum_MessageBoxResult.Yes) return;
            modbus.Name = sdomodbusdialog.ModbusName;
        }
        /// <summary>
        /// The dialog is filled from the object, with both the new and retry fields set to the
        /// stored Password, so confirming with no edits writes the same values back. This dialog
        /// confirms with OK, not Yes, and setpswddialog is shared with the SDO method, so its
        /// fields are overwritten on every call.
        /// </summary>
        public void ModbusSettingPassword(IModbus modbus)
        {
            setpswddialog.UsePassword = modbus.UsePassword;
            setpswddialog.MD5NewPassword = modbus.Password;
            setpswddialog.MD5NewPasswordRetry = modbus.Password;

            if (App.MW.DialogEnter(setpswddialog)?.MessageBoxResult != Common.MessageBoxs.Enum_MessageBoxResult.OK) return;
            modbus.UsePassword = setpswddialog.UsePassword;
            modbus.Password = setpswddialog.MD5NewPassword;
        }
        /// <summary>
        /// Mirror of ModbusSettingPassword for ISDOModbus, using the same setpswddialog.
        /// </summary>
        public void SDOModbusSettingPassword(ISDOModbus modbus)
        {
            setpswddialog.UsePassword = modbus.UsePassword;
            setpswddialog.MD5NewPassword = modbus.Password;
            setpswddialog.MD5NewPasswordRetry = modbus.Password;

            if (App.MW.DialogEnter(setpswddialog)?.MessageBoxResult != Common.MessageBoxs.Enum_MessageBoxResult.OK) return;
            modbus.UsePassword = setpswddialog.UsePassword;
            modbus.Password = setpswddialog.MD5NewPassword;
        }
        /// <summary>
        /// The result goes to next, not to a return value, and next is called exactly once when it
        /// is not null. An unprotected table gives true without a dialog. A matching entry gives
        /// true, a wrong one shows a warning and gives false, and a cancelled dialog gives false
        /// with no message.
        /// </summary>
        public void AssertModbus(IModbus modbus, Action<bool> next)
        {
            if (modbus.UsePassword == false)
            {
                if (next != null) next(true);
                return;
            }

            // A new MD5String is assigned before each prompt, so an entry from an earlier prompt
            // is never compared again.
            inputpswddialog.Password = new Common.Collection.MD5String();
            if (App.MW.DialogEnter(inputpswddialog)?.MessageBoxResult == Common.MessageBoxs.Enum_MessageBoxResult.OK)
            {
                if (inputpswddialog.Password.Equals(modbus.Password))
                {
                    if (next != null) next(true);
                    return;
                }
                else
                {
                    App.MW.ShowUnder(Common.Properties.Resources.Message_PasswordError, Common.MessageBoxs.Enum_MessageBoxIcon.WarningIcon);
                    if (next != null) next(false);
                    return;
                }
            }
            else
            {
                if (next != null) next(false);
                return;
            }
        }
        /// <summary>
        /// ISDOModbus overload with the same flow; it shares inputpswddialog with the IModbus
        /// overload.
        /// </summary>
        public void AssertModbus(ISDOModbus modbus, Action<bool> next)
        {
            if (modbus.UsePassword == false)
            {
                if (next != null) next(true);
                return;
            }

            inputpswddialog.Password = new Common.Collection.MD5String();
            if (App.MW.DialogEnter(inputpswddialog)?.MessageBoxResult == Common.MessageBoxs.Enum_MessageBoxResult.OK)
            {
                if (inputpswddialog.Password.Equals(modbus.Password))
                {
                    if (next != null) next(true);
                    return;
                }
                else
                {
                    App.MW.ShowUnder(Common.Properties.Resources.Message_PasswordError, Common.MessageBoxs.Enum_MessageBoxIcon.WarningIcon);

                    if (next != null) next(false);
                    return;
                }
            }
            else
            {
                if (next != null) next(false);
                return;
            }
        }


        // 仿真模拟
        public void GotoSimulatePause()
        {
            String warning = null;
            String remark = null;

            #region 模拟

            // The ladder is found by half-open ranges [BPIDStart, BPIDStart + BPIDCount): with
            // BPIDStart 100 and count 20, bpid 100 through 119 match and 120 belongs to the next
            // ladder. The network inside it is found the same way, and only when the ladder is a
            // Lad.
            int bpid = sim.NowBP;
            var lad = Pro.Lads.FirstOrDefault((_lad) => _lad.BPIDStart <= bpid && bpid < _lad.BPIDStart + _lad.BPIDCount);
            var net = (lad as Lad)?.Nets?.FirstOrDefault((_net) => _net.BPIDStart <= bpid && bpid < _net.BPIDStart + _net.BPIDCount);
            // Takes the first child of the network's StlNet whose LadUnit.BPID is at least bpid,
            // skipping children with no LadUnit. A null anywhere in the chain leaves unit null;
            // the message texts are still chosen, but no jump happens.
            var unit = (net?.StlNet)?.Children?.FirstOrDefault((_stlunit) => _stlunit?.LadUnit != null && _stlunit.LadUnit.BPID >= bpid);

            // Pause is the default spot style; each error branch below switches it to Error.
            var simspot = Common.Programs.Ladders.SpotBoards.Enum_LadSpotBoardCore.Pause;
            // An exception outranks error IDs 122 and 123. Anything else is an ordinary pause and
            // keeps the Pause spot style.
            if (sim.ErrorExce != null) // 出现异常
            {
                simspot = Common.Programs.Ladders.SpotBoards.Enum_LadSpotBoardCore.Error;
                warning = String.Format(Common.Properties.Resources.Format_UnauthorizedException_0Exception, sim.ErrorExce.GetType());
                remark = sim.ErrorExce.Message;
            }
            else if (sim.ErrorId == 122) // 溢出报错
            {
                simspot = Common.Programs.Ladders.SpotBoards.Enum_LadSpotBoardCore.Error;
                warning = Common.Properties.Resources.Message_ErrorWhileSimulating;
                remark = Common.Properties.Resources.Message_CallingSubRoutineOverflow;
            }
            else if (sim.ErrorId == 123) // 访问错误
            {
                simspot = Common.Programs.Ladders.SpotBoards.Enum_LadSpotBoardCore.Error;
                warning = Common.Properties.Resources.Message_ErrorWhileSimulating;
                remark = Common.Properties.Resources.Memory_Access_Error;
            }
            else
            {
                warning = Common.Properties.Resources.Message_PauseWhileSimulating;
                remark = Common.Properties.Resources.Message_PauseHere;
            }

            #endregion

            #region 跳转

            // A non-null unit implies that net and lad were both found, so lad.ProgType can be
            // read without a null check.
            if (unit != null)
            {
                // Falls back to the first entry of App.LV when nothing is active. If App.LV is
                // empty, lv is null, so scrolling and spotting are skipped but Item_Show still
                // runs.
                var lv = App.LV.ActivedItem ?? App.LV.FirstOrDefault();
                switch (lad.ProgType)
                {
                    // Stl and Sfc programs get no jump; the pause is reported only through the
                    // command refresh at the end.
                    case Common.Programs.Ladders.Enum_ProgramType.Stl:
                    case Common.Programs.Ladders.Enum_ProgramType.Sfc:
                        break;

                    case Common.Programs.Ladders.Enum_ProgramType.Lad:
                        if (unit.LadUnit == null) break; // 只有梯形图下可以跳转
                        MW.MainTab.Item_Show(lad);
                        // Lad spots the unit at its LadUnit X and Y position within the network.
                        lv?.ScrollCenterAndSpot(net, unit.LadUnit.X, unit.LadUnit.Y, simspot, warning, remark);
                        lv?.SetSpotLad(lad);
                        break;

                    case Common.Programs.Ladders.Enum_ProgramType.Fbd:
                        MW.MainTab.Item_Show(lad);
                        // Fbd spots with column 0 and unit.ID in place of LadUnit coordinates.
                        lv?.ScrollCenterAndSpot(net, 0, unit.ID, simspot, warning, remark);
                        lv?.SetSpotLad(lad);
                        break;
                    default:
                        break;
                }
            }
  
            #endregion

            // Makes WPF query CanExecute again for every command, so buttons reflect the paused
            // state without waiting for the next user input.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Each unit is unlinked while Pro.Breakpoints still lists it, because that list is the
        /// only way to reach the units; sim is then cleared before the list itself. Does nothing
        /// when Pro is null.
        /// </summary>
        public void BreakpointClear()
        {
            if (Pro == null) return;
            foreach (var bp in Pro.Breakpoints)
                bp.Unit.Breakpoint = null;
            sim.BreakpointClear();
            Pro.Breakpoints.Clear();
            App.LV.ForEach((_lv) => { _lv.Update(); });
            App.SV?.Update();
        }

        /// <summary>
        /// Keeps three links in step: unit.Breakpoint, Pro.Breakpoints and sim. A unit that already
        /// has a breakpoint is ignored, so adding twice never creates a duplicate.
        /// </summary>
        public void BreakpointAdd(Common.Programs.Ladders.ILadUnit unit)
        {
            if (Pro == null)
                return;
            if (unit == null)
                return;
            if (unit.Breakpoint != null)
                return;

            var item = new SimulateBreakpoint(unit);
            unit.Breakpoint = item;
            Pro.Breakpoints.Add(item);
            sim.BreakpointAdd(item);
            // Every entry in App.LV and App.SV, if set, is refreshed so the new marker is drawn.
            App.LV.ForEach((_lv) => { _lv.Update(); });
            App.SV?.Update();
        }

        /// <summary>
        /// unit.Breakpoint serves as the key for removal from both Pro.Breakpoints and sim, so it
        /// is set to null only after both removals.
        /// </summary>
        public void BreakpointRemove(Common.Programs.Ladders.ILadUnit unit)
        {
            if (Pro == null)
                return;
            if (unit == null)
                return;
            if (unit.Breakpoint == null)
                return;

            Pro.Breakpoints.Remove(unit.Breakpoint);
            sim.BreakpointRemove(unit.Breakpoint);
            unit.Breakpoint = null;
            App.LV.ForEach((_lv) => { _lv.Update(); });
            App.SV?.Update();
        }


        #region 下载

        // 保存下载设置
        public void SaveDownloadSuperiorDefault()
        {
            // Nothing is saved while Backwork is true or before downsuperdialog exists.
            if (Backwork) return;
            if (downsuperdialog == null) return;
            // The defaults are rebuilt from scratch in the order of the dialog's Targets. When a
            // target kind repeats, the last item wins. A ReloadIap item without a device leaves
            // the stored code unchanged.
            downsuper.DefaultTargets.Clear();
            var dts = downsuperdialog.Targets;

            foreach (var item in dts)
            {
                // Every target kind is recorded in DefaultTargets, including kinds the switch does
                // not handle; only the three cases below store extra data.
                downsuper.DefaultTargets.Add(item.Target.E);
                switch (item.Target.E)
                {
                    case Enum_DownloadTarget.PLCBarCode:
                        downsuper.DefaultPlcIconText = item.IconText;
                        break;
                    case Enum_DownloadTarget.ExpansionUnitBarCode:
                        downsuper.DefaultExtIconText = item.IconText;
                        break;
                    case Enum_DownloadTarget.ReloadIap:
                        if (item.Device != null) downsuper.DefaultIapDeviceCode = item.Device.IdentifyCode;
                        break;
                }
            }
        }

        // 读取下载设置
        public void LoadDownloadSuperiorDefault()
        {
            // Same guards as SaveDownloadSuperiorDefault, so load and save are skipped under the
            // same conditions.
            if (Backwork) return;
            if (downsuperdialog == null) return;

            // 下载目标默认配置
            Dialogs.Projects.Downloads.DownloadTargetItem._G_Iap_Devices = Device.List.Cast<IDevice>().ToList();
            foreach (var item in downsuperdialog.Targets)
            {
                switch (item.Target.E)
                {
                    case Enum_DownloadTarget.PLCBarCode:
                        item.IconText = downsuper.DefaultPlcIconText;
                        break;
                    case Enum_DownloadTarget.ExpansionUnitBarCode:
                        item.IconText = downsuper.DefaultExtIconText;
                        break;
                    case Enum_DownloadTarget.ReloadIap:
                        // If no device in DeviceList has the saved DefaultIapDeviceCode,
                        // FirstOrDefault gives null and the ReloadIap item ends up with no device.
                        item.Device = item.DeviceList.FirstOrDefault((_dev) => _dev.IdentifyCode == downsuper.DefaultIapDeviceCode);
                        break;
                }
            }
            // Called only after every item has been filled with its stored default.
            downsuperdialog.ApplyDefaultTargets();
        }


        #endregion

        // 检测所有下载路线的连接状态
        public void DetectAllRouteConnect()
        {
            downsuper.DetectConnect();

            // Clearing Core first means the assignment of downsuper is a change from null, even
            // when the dialog already held the same downsuper object.
            commdetectdialog.Core = null;
            commdetectdialog.Core = downsuper;
            App.MW.DialogEnter(commdetectdialog);
        }

        
        #region 打印
        
        /// <summary>新建打印文档</summary>
        public FlowDocument GetPrintingDocument()
        {
            // Returns the built document, or null when selection fails and no retry is accepted.
            // Each retry calls this method again and reads the selection afresh, so it repeats
            // until a valid selection is made or the dialog is left without Yes.
            var printer = new Printer();
            var extype = null as Common.Dialogs.Printers.IPrintType;
            var flowdoc = null as FlowDocument;

            // 获取打印项目
            App.MW.DispatcherInvoke(() =>
            {
                // Only the selection is read on the UI thread; the document is built on the
                // caller's thread.
                extype = printerselectdialog.SelectedType;
            });

            try
            {
                // Empty selections are thrown so the single catch shows the message and reopens the
                // selection dialog, whose Yes builds from the new selection; else it returns null.
                if (extype == null) throw new Exception(Common.Properties.Resources.Message_SelectionEmpty);

                switch (extype.E)
                {
                    case Common.Dialogs.Printers.Enum_PrintType.Program:
                        {
                            // An item counts only if IsExport is set and its Data has the type the
                            // chosen print type needs; items of other types are dropped without
                            // notice.
                            var lads = extype.Items.Where((item) => item.IsExport && item.Data is ILad).Select((item) => item.Data as ILad);
                            if (lads.Count() == 0) throw new Exception(Common.Properties.Resources.Message_SelectionEmpty);

                            // flowdoc is assigned only inside the callback given to CheckPassword.
                            // If that callback does not run before CheckPassword returns, the
                            // method returns null.
                            App.MW.CheckPassword(lads.Cast<object>(), () =>
                            {
                                foreach (var lad in lads)
                                {
                                    flowdoc = printer.Print(lads);
                                }
                            });
                        }
                        break;
                    case Common.Dialogs.Printers.Enum_PrintType.FuncBlock:
                        {
                            var fbks = extype.Items.Where((item) => item.IsExport && item.Data is IFuncBlock).Select((item) => item.Data as IFuncBlock);
                            if (fbks.Count() == 0) throw new Exception(Common.Properties.Resources.Message_SelectionEmpty);

                            App.MW.CheckPassword(fbks.Cast<object>(), () =>
                            {
                                foreach (var fbk in fbks)
                                {
                                    flowdoc = printer.Print(fbks);
                                }
                            });
                        }
                        break;
                    case Common.Dialogs.Printers.Enum_PrintType.ElemList:
                        {
                            var valelems = extype.Items.Where((item) => item.IsExport && item.Data is IValElemList).Select((item) => item.Data as IValElemList);
                            if (valelems.Count() == 0) throw new Exception(Common.Properties.Resources.Message_SelectionEmpty);

                            // Element, init, monitor and chart lists are printed without a
                            // password check. A print type the switch does not list leaves flowdoc
                            // null, with no error.
                            flowdoc = printer.Print(valelems);
                        }
                        break;
                    case Common.Dialogs.Printers.Enum_PrintType.InitList:
                        {
                            var valinits = extype.Items.Where((item) => item.IsExport && item.Data is IValInitList).Select((item) => item.Data as IValInitList);
                            if (valinits.Count() == 0) throw new Exception(Common.Properties.Resources.Message_SelectionEmpty);

                            flowdoc = printer.Print(valinits);
                        }
                        break;
                    case Common.Dialogs.Printers.Enum_PrintType.MoniList:
                        {
                            var valmoni = extype.Items.Where((item) => item.IsExport && item.Data is IValMoniList).Select((item) => item.Data as IValMoniList);
                            if (valmoni.Count() == 0) throw new Exception(Common.Properties.Resources.Message_SelectionEmpty);

                            flowdoc = printer.Print(valmoni);
                        }
                        break;
                    case Common.Dialogs.Printers.Enum_PrintType.Chart:
                        {
                            var valpths = extype.Items.Where((item) => item.IsExport && item.Data is IValPathItem).Select((item) => item.Data as IValPathItem);
                            if (valpths.Count() == 0) throw new Exception(Common.Properties.Resources.Message_SelectionEmpty);

                            flowdoc = printer.Print(valpths);
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // The catch also takes exceptions thrown by Print itself, and shows their message
                // the same way as an empty selection. With MW null, the message is not shown and
                // null is returned.
                if (MW != null)
                {
                    MW.ShowError(e.Message);
                    if (MW.DialogEnter(printerselectdialog, true)?.MessageBoxResult == Common.MessageBoxs.Enum_MessageBoxResult.Yes)
                        return GetPrintingDocument();
                }
                return null;
            }
            
            return flowdoc;
        }

        public FlowDocument GetHelpDocPrintingDocument(out HDPrinter printer)
        {
            // App.Waitor is set for the whole build; the finally block disposes and clears it on
            // every path, the error path included.
            App.Waitor = new DraverioWaitor();
            printer = new HDPrinter(hdparams);
            try
            {
                // The checked tree is read on the UI thread; Setup and Print then run on the
                // caller's thread.
                var tree = App.MW.Dispatcher.Invoke(() => { return hdprintdialog.GetCheckedTree(); });
                printer.Setup(tree);
                return printer.Print();
            }
            catch (Exception ex)
            {
                // Errors are logged with message and stack trace, and an empty FlowDocument is
                // returned rather than null. The out printer is already assigned at that point.
                App.Log.WriteDate(ex.Message);
                App.Log.WriteDate(ex.StackTrace);
                return new FlowDocument();
            }
            finally
            {
                App.Waitor?.Dispose();
                App.Waitor = null;
            }
        }

        #endregion

        #region 工程对比和预览

        /// <summary>
        /// Does nothing unless IsComparePrepare is set. It swaps the two projects: if Pro was A and
        /// CmpPro was B before the call, CmpPro becomes A with Normal status and Pro becomes B. The
        /// compare then runs and Pro is saved, either at once or after AssertFolder calls back.
        /// </summary>
        internal void ComparePrepareFinalize()
        {
            // 清除不在预览中的文件夹
            if (!IsComparePrepare) return;
            var mw = (MainWindow)App.MW;
            var cmp = CmpPro;

            LoadPasswordFolders();
            // 重置初始工程
            CmpPro = Pro;
            CmpPro.Status = Common.Programs.Ladders.Enum_LadStatus.Normal;
            // 重置预览工程
            cmp.FormattedFileHeader = null;
            Pro = cmp; // pro 可能不是initial
            // 因为预览完后会把内存中的工程直接替换掉，因此可以确定 Pro = 预览工程
            // 如果不是预览工程而修改了pro的话，下面的uncheck将执行到初始工程上
            // 然后会影响后面程序下载和模拟的执行

            // 风格化非cdp对象
            ProjectOtherCorpoStylelizePreview();
            // 加载项目文件夹
            mw.ProjTreeLoadFile(); // 进行allnamechecker和复杂对象链接，提升至这里的原因是下面等待用户卸载文件夹时程序不会阻塞（async），并且AllNameChecker将处于不合法的状态中

            // 卸载不需要显示的文件夹
            var unchecks = new List<Common.Mains.ProjTrees.IProjTreeFolder>();
            // Folders in pwfolders whose parent is not the project root go through AssertFolder before the
            // compare starts.
            foreach (var folder in pwfolders)
                if (folder.Parent.F != Common.Mains.ProjTrees.Enum_ProjTreeFolder.Project)
                    unchecks.Add(folder);

            if (unchecks.Count() > 0)
            {
                // The local cmp now holds CmpPro, the former Pro, so the callback can restore it
                // after CmpPro is set to null for the duration of AssertFolder.
                cmp = CmpPro;
                CmpPro = null; // 防止pro == cmppro

                // Comparison waits on this callback. If AssertFolder never calls it, CmpPro stays
                // null and IsComparePrepare stays true.
                AssertFolder(unchecks, () =>
                {
                    mw.projtree.Cmp_RestoreFolders();

                    // 执行对比
                    CmpPro = cmp;
                    ProComparer = new ProjectComparer(Pro, CmpPro); // 上下文
                    mw.Comparer = ProComparer;
                    // IsComparePrepare is cleared before Pro.Compare and Pro.Save, in the same
                    // order as the branch with no folders.
                    IsComparePrepare = false;
                    Pro.Compare();

                    Pro.Save();
                });
            }
            else
            {
                mw.projtree.Cmp_RestoreFolders();

                // 执行对比
                ProComparer = new ProjectComparer(Pro, CmpPro); // 上下文
                mw.Comparer = ProComparer;
                IsComparePrepare = false;
                Pro.Compare();

                Pro.Save();
            }
        }


        #endregion

        #region 符号表

        // 创建
        public void ShowLadNetLabelCreateDialog(Common.Programs.Ladders.IValNetKey item)
        {
            {
                // nbldialog0 is shared with ShowSymbolCreateDialog, so every field, Address
                // included, is reset before each use. RecordCurrent runs only after all fields are
                // set.
                nbldialog0.Label = item.Label;
                nbldialog0.Address = String.Empty;
                nbldialog0.Comment = item.Comment;
                nbldialog0.TableList = App.MW.GetAllValElemTabItems().ToList();
                nbldialog0.RecordCurrent();
            }
            // Yes binds the row to the address typed, then writes the label and comment into it,
            // and adds the address to the table picked.
            if (App.MW.DialogEnter(nbldialog0)?.MessageBoxResult != Common.MessageBoxs.Enum_MessageBoxResult.Yes) return;
            item.Address = nbldialog0.Address; item.Label = nbldialog0.Label; item.Comment = nbldialog0.Comment;
            // A table entry is created only when item.Info is not null after the new address is
            // assigned. If no table is selected, SelectedTable is null and no entry is created.
            if (item.Info != null) nbldialog0.SelectedTable?.Create(item.Info.GetStore(item.Info.Address, item.Info.DataTypeAsDefault));
        }

        // 创建
        public void ShowSymbolCreateDialog(Common.Programs.Ladders.ILadVal val)
        {
            {
                nbldialog0.Label = val.Text;
                nbldialog0.Address = String.Empty;
                nbldialog0.Comment = String.Empty;
                nbldialog0.TableList = App.MW.GetAllValElemTabItems().ToList();
                nbldialog0.RecordCurrent();
            }
            // Yes gives the entry at the address typed the symbol's label and comment, and adds
            // it to the table picked.
            if (App.MW.DialogEnter(nbldialog0)?.MessageBoxResult != Common.MessageBoxs.Enum_MessageBoxResult.Yes) return;
            // Pro.VS is looked up with the typed address; a null result returns quietly, and the
            // label and comment typed are dropped.
            var info = Pro.VS[nbldialog0.Address];
            if (info == null) return;
            info.Label = nbldialog0.Label; info.Comment = nbldialog0.Comment;
            // GetStore takes the entry's own Address and DataTypeAsDefault, so the table row
            // follows the looked-up entry rather than the dialog text.
            nbldialog0.SelectedTable?.Create(info.GetStore(info.Address, info.DataTypeAsDefault));
        }

        // 编辑
        public void ShowLadNetLabelEditDialog(Common.Programs.Ladders.IValNetKey item)
        {
            {
                // nbldialog1 starts from the row's current address and is given no table list, so
                // editing never adds a table entry.
                nbldialog1.Label = item.Label;
                nbldialog1.Address = item.Address;
                nbldialog1.Comment = item.Comment;
                nbldialog1.RecordCurrent();
            }
            // Yes binds the row to the address typed, then writes the label and comment into it.
            if (App.MW.DialogEnter(nbldialog1)?.MessageBoxResult != Common.MessageBoxs.Enum_MessageBoxResult.Yes) return;
            item.Address = nbldialog1.Address; item.Label = nbldialog1.Label; item.Comment = nbldialog1.Comment;
        }


        #endregion
    }
}
