/*
 * Runs the follow-up work for compile-task events and keeps the project's monitor viewport list in
 * step with the open views. OnCplEvent first filters events down to the current project and
 * device. It then runs several independent blocks: it post-processes the user binary according to
 * the download strategy, advances the downrunner and downsuper steps, relinks function-block
 * output, starts the HMI compile, queues library export and refreshes the memory dialog.
 * IvFasterCreateExecuteBinary runs the same post-processing and follow-ups directly, without
 * waiting for a compile event. Mapper use and the DAS binary writes are wrapped in lock regions on
 * Common.App.MC.Cpl. The collection-changed handlers mirror view collections into
 * pro.VS.MonitorViewports and track SpotToolClick subscriptions in the _eventlistened lists.
 */
using Draverio.Comm;
using Draverio.Simulate;
using Draverio.UDVs;
using Draverio.View.UDVs;
using Draverio.Wizard;
using System;
using System.Linq;
using System.Windows;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Draverio
{
    public partial class MainCore : Common.IMainCore, IDisposable
    {
        /// <summary>
        /// Every block after the guards is checked on its own, so a single Done event can rewrite
        /// the binary, advance both download runners, start the HMI compile and queue a library
        /// export.
        /// </summary>
        private void OnCplEvent(object sender, Common.Compile.GccTaskEventArgs e)
        {
            // These four guards drop events from tasks of another project or device. A task that
            // finishes after a project or device switch therefore changes nothing here.
            if (Pro == null) return;
            if (e.Task == null) return;
            if (e.Task.Pro != Pro) return;
            if (e.Task.Dev != Pro.Device) return;
            // A failed tool leaves no complete binary, so the next Compile builds again; a failure
            // that no kill asked for is reported.
            if (e.Action == Common.Compile.Enum_GccTaskAction.Failed)
            {
                Pro.IsCompileSuccessed = false;
                if (!e.Task.ToKill)
                    Common.App.MW.DispatcherInvoke(() => Common.App.MW.ShowUnder(Common.Properties.Resources.MC_Compile_Failed, Common.MessageBoxs.Enum_MessageBoxIcon.Failed));
            }
            // There are two online-download branches. For non-traditional CPUs the machine binary
            // is rebuilt from the map; otherwise only the struct header is written. Both branches
            // act only on the Done of a task whose targets include the user binary, and only when
            // the map and the binary both exist.
            if (Draverio.Core.Compile.CompileSystem.IsOnlineDownloadStrategy && !Pro.Device.Cpu.Tranditional)
            {
                // The map is read from App.Path, while both aux files go into Dir_Build under the
                // same names that IvFasterCreateExecuteBinary writes.
                var _map = $"{Common.App.Path}\\aauser.map";
                var _bin = Pro.UserBinFile;
                var _dasm = $"{Common.App.Path}\\disasm.txt";
                var _dasm_aux = $"{Draverio.Core.Compile.CompileSystem.Dir_Build}\\disasm_aux.bin";
                var _map_aux = $"{Draverio.Core.Compile.CompileSystem.Dir_Build}\\map_aux.bin";
                if (e.Task.TargetFiles.Contains(_bin) && e.Action == Common.Compile.Enum_GccTaskAction.Done)
                {
                    if (File.Exists(_map) && File.Exists(_bin))
                    {
                        // 重载 AA_DataStream
                        Common.App.DADS.Clear();
                        // Clear runs before LoadMap, so symbols from the previous build cannot mix
                        // with the new map.
                        Common.App.DADS.LoadMap(_map);
                        // The open-mapper, relink, write and close-mapper sequence sits in one Cpl
                        // lock region. Any other code that locks Cpl, such as
                        // IvFasterCreateExecuteBinary, cannot use the mapper in the middle of it.
                        if (Common.App.DAS.IsDirectlyCreateMachineBinary())
                        {
                            lock (Common.App.MC.Cpl)
                            {
                                Common.App.MC.Cpl.OpenUserMapper();
                                Common.App.DAS.RelinkMachineBinary();
                                Common.App.DAS.WriteMachineBinary(Pro.UserBinFile);
                                Common.App.MC.Cpl.CloseMapper();
                            }
                        }
                        // The header is written after the optional rewrite, so it lands on the
                        // final file. The order here is header, then repair, then the aux files;
                        // the repair and aux steps run outside the lock.
                        lock (Common.App.MC.Cpl) { Common.App.DAS.WriteStructHeader(Pro.UserBinFile); }
                        Common.App.DAS.MBB_EmergencyRepair(Pro.UserBinFile);
                        Common.App.DAS.CreateDisasmAuxFile(_dasm_aux);
                        Common.App.DAS.CreateMapAuxFile(_map_aux);
                        Common.App.Log.WriteDate("编译结束。");
                    }
                }
            }
            else if (Draverio.Core.Compile.CompileSystem.IsOnlineDownloadStrategy)
            {
                var _map = $"{Common.App.Path}\\aauser.map";
                var _bin = Pro.UserBinFile;
                if (e.Task.TargetFiles.Contains(_bin) && e.Action == Common.Compile.Enum_GccTaskAction.Done)
                {
                    if (File.Exists(_map) && File.Exists(_bin))
                    {
                        // The map must exist for this branch to act, but it is not loaded; only
                        // the header is written onto the binary.
                        lock (Common.App.MC.Cpl) { Common.App.DAS.WriteStructHeader(_bin); }
                        Common.App.Log.WriteDate("编译结束。");
                    }
                }
            }

            // Only Done and Failed drive the runner; Start is ignored. Any
            // finished task calls IvDataPrepare, not only the one that builds the user binary.
            if (!downrunner.IsFree &&
                e.Action != Common.Compile.Enum_GccTaskAction.Start)
            {
                if (e.Action == Common.Compile.Enum_GccTaskAction.Done)
                {
                    downrunner.IvDataPrepare();
                }
                else if (e.Action == Common.Compile.Enum_GccTaskAction.Failed)
                {
                    // 如果此文件属于终止任务所关联的编译任务，
                    // 那么IsActived和Step已经在IvKillCompile事件中被调整，
                    // 此处不可再行调整状态。
                    if (!e.Task.ToKill) downrunner.IvFail();
                }
            }

            // downsuper is handled like downrunner, but it is gated by IsActive and reports
            // failures through IvCompiledFail. Both may advance on the same event.
            if (downsuper.IsActive &&
                e.Action != Common.Compile.Enum_GccTaskAction.Start)
            {
                if (e.Action == Common.Compile.Enum_GccTaskAction.Done)
                {
                    downsuper.IvDataPrepare();
                }
                else if (e.Action == Common.Compile.Enum_GccTaskAction.Failed)
                {
                    if (!e.Task.ToKill) downsuper.IvCompiledFail();
                }
            }

            // 此时已经刷写到文件了
            if (Common.App.MitarixDrawStartInfo != null)
            {
                // CompileForHmi runs only after the Done of the task that lists the user binary
                // among its targets, and only while MitarixDrawStartInfo is set. An empty
                // UserBinFile skips it.
                if (e.Action == Common.Compile.Enum_GccTaskAction.Done)
                {
                    var _bin = Pro.UserBinFile;
                    if (!string.IsNullOrEmpty(_bin) && e.Task.TargetFiles.Contains(_bin))
                    {
                        Pro.CompileForHmi();
                    }
                }
            }

            // Under the relink-internal strategy, each existing target named downc_*.o (matched
            // case-insensitively) is paired with the Lad whose OFile equals its path. For example,
            // "DOWNC_main.o" passes the name test, but DynamicPinned runs only if some Lad.OFile
            // is exactly that path string. Object files with no matching Lad are skipped.
            if (e.Action == Common.Compile.Enum_GccTaskAction.Done && Draverio.Core.Compile.CompileSystem.IsRelinkInternalStrategy)
            {
                foreach (var targetfile in e.Task.TargetFiles)
                {
                    if (File.Exists(targetfile))
                    {
                        var filename = Path.GetFileName(targetfile);
                        if (filename.StartsWith("downc_", StringComparison.CurrentCultureIgnoreCase) &&
                            filename.EndsWith(".o", StringComparison.CurrentCultureIgnoreCase))
                        {
                            var lad = Pro.Lads.FirstOrDefault(_lad => !string.IsNullOrEmpty(_lad.OFile) && _lad.OFile.Equals(targetfile));
                            if (lad != null)
                            {
                                Common.App.DAS.DynamicPinned(lad, targetfile);
                            }
                        }
                    }
                }
            }

            // Only tasks that compile the function-block C file reach this branch, and never on
            // Start.
            if (!string.IsNullOrEmpty(Pro.FbkCFile) && e.Task.SourceFiles.Contains(Pro.FbkCFile) &&
                e.Action != Common.Compile.Enum_GccTaskAction.Start)
            {
                // HPM devices relink the generated .s file through an SCodeBuilder from Cpl. Other
                // devices use DAS.EabiRelink, and only under the EABI strategy.
                if (Pro.Device.IsHPM)
                {
                    if (e.Action == Common.Compile.Enum_GccTaskAction.Done &&
                        File.Exists(Pro.FbkSFile))
                    {
                        // If CreateSCodeBuilder returns null, RelinkFaileds is only cleared and
                        // stays empty. If the action is Failed, or the .s file is missing, the
                        // previous list is kept.
                        var _scb = Common.App.MC.Cpl.CreateSCodeBuilder(Pro.Device, Pro.FbkSFile);
                        if (_scb != null)
                        {
                            _scb.RelinkSymbols(Pro.FbkSFile);
                        }
                        // Clear runs after the relink, so Pro.RelinkFaileds then holds only this
                        // run's entries.
                        Pro.RelinkFaileds.Clear();
                        if (_scb != null)
                        foreach (var item in _scb.RelinkFaileds)
                        {
                            Pro.RelinkFaileds.Add(item);
                        }
                    }
                }
                else
                {
                    // HPM 重链接 .s 是在编译线程重链接的。
                    if (Draverio.Core.Compile.CompileSystem.IsRelinkEabiStrategy)
                    {
                        if (e.Action == Common.Compile.Enum_GccTaskAction.Done &&
                            File.Exists(Pro.FbkSFile))
                        {
                            // EabiRelink works on the shared DAS, and its failed entries are read
                            // back from DAS.RelinkFaileds below.
                            Common.App.DAS.EabiRelink(Pro.FbkSFile);
                        }
                    }
                    // This copy runs on every non-Start action, Failed included, and even
                    // when EabiRelink did not run. The list then holds whatever the shared DAS
                    // list contains at that point.
                    Pro.RelinkFaileds.Clear();
                    foreach (var item in Common.App.DAS.RelinkFaileds)
                    {
                        Pro.RelinkFaileds.Add(item);
                    }
                }

                // Both Done and Failed record a log, and an empty ErrorLog is stored as the
                // literal "Okey". Code that checks FbkErrorLog for success must compare against
                // that text, not against an empty string.
                switch (e.Action)
                {
                    case Common.Compile.Enum_GccTaskAction.Done:
                    case Common.Compile.Enum_GccTaskAction.Failed:
                        {
                            Pro.FbkErrorLog = string.IsNullOrEmpty(e.ErrorLog) ? "Okey" : e.ErrorLog;
                        }
                        break;
                    default:
                        break;
                }
            }

            // An unrequested failure clears CreatingLibrary and shows a warning; a killed task
            // leaves it set. A Done that produces an existing user binary queues an export but
            // does not clear CreatingLibrary.
            if (Pro?.CreatingLibrary != null)
            {
                if (e.Action == Common.Compile.Enum_GccTaskAction.Failed && !e.Task.ToKill)
                {
                    Pro.CreatingLibrary = null;
                    Common.App.MW.DispatcherInvoke(() =>
                    {
                        Common.App.MW.ShowUnder(
                            Common.Properties.Resources.Message_CraeteLibraryFailed,
                            Common.MessageBoxs.Enum_MessageBoxIcon.Warn);
                    });
                }
                else if (e.Action == Common.Compile.Enum_GccTaskAction.Done &&
                    e.Task.TargetFiles.Contains(Pro.UserBinFile) &&
                    File.Exists(Pro.UserBinFile))
                {
                    // The task is filled in with Pro.Main as its Lad before it is added to Pss.
                    var _file = Pss.CreateTask(Common.Programs.Syncs.Enum_IProgramSyncTask.ExportLibrary);
                    _file.Lad = Pro.Main;
                    Pss.Add(_file);
                }
            }

            // Perfprint
            if (e.Action != Common.Compile.Enum_GccTaskAction.Start && memaccdialog != null)
            {
                // Dispatcher.Invoke is synchronous, so the thread raising the compile event waits
                // for the dialog thread. Builder is read inside the lambda, on the dialog's
                // thread.
                memaccdialog.Dispatcher.Invoke(() =>
                {
                    if (memaccdialog.Builder != null)
                    {
                        memaccdialog.Builder.InvokeNotify();
                    }
                });
            }
        }
        /// <summary>
        /// Builds the machine binary directly and then repeats the Done follow-ups of OnCplEvent
        /// without any task filter. Unlike the compile path, it opens the mapper with OpenMapper,
        /// and it runs the repair and both aux files inside the lock, before the header is written.
        /// </summary>
        public void IvFasterCreateExecuteBinary()
        {
            if (Pro == null) return;
            // With no user binary path there is nothing to write, and none of the follow-ups run.
            if (string.IsNullOrEmpty(Pro.UserBinFile)) return;
            var _dasm_aux = $"{Draverio.Core.Compile.CompileSystem.Dir_Build}\\disasm_aux.bin";
            var _map_aux = $"{Draverio.Core.Compile.CompileSystem.Dir_Build}\\map_aux.bin";

            // The whole mapper session runs inside one lock region, and CloseMapper is its last
            // step.
            lock (Common.App.MC.Cpl)
            {
                Common.App.MC.Cpl.OpenMapper();
                Common.App.DAS.RelinkMachineBinary();
                Common.App.DAS.WriteMachineBinary(Pro.UserBinFile);
                Common.App.DAS.MBB_EmergencyRepair(Pro.UserBinFile);
                Common.App.DAS.CreateDisasmAuxFile(_dasm_aux);
                Common.App.DAS.CreateMapAuxFile(_map_aux);
                Common.App.MC.Cpl.CloseMapper();
            }

            // The header is written after the repair and the aux files, in a second lock region,
            // so another Cpl holder can run between the two regions.
            lock (Common.App.MC.Cpl) { Common.App.DAS.WriteStructHeader(Pro.UserBinFile); }

            // Each runner is advanced once here, without the Start, Done or Failed distinction
            // that OnCplEvent makes.
            if (!downrunner.IsFree)
            {
                downrunner.IvDataPrepare();
            }
            if (downsuper.IsActive)
            {
                downsuper.IvDataPrepare();
            }

            // 因为Download不是阻塞过程，此时可能还没有开始，App.UserBinFile或Pro.BinFile可能还没有被修改为正确值，
            // 下面这个判定可以阻塞等待此过程的完成，进而确保Pro.CompileForHmi()可以得到正确值。
            if (!string.IsNullOrEmpty(Pro.BinFile))
            {
                // This waits for BinFile with up to 50 checks 100 ms apart, about 5 s, blocking
                // the calling thread. If the file never appears, the loop simply ends and
                // CompileForHmi runs anyway; an empty BinFile skips the wait. CompileForHmi runs
                // here whether or not MitarixDrawStartInfo is set.
                for (int i = 0; i < 50; i++)
                {
                    if (File.Exists(Pro.BinFile)) break;
                    System.Threading.Thread.Sleep(100);
                }
            }
            // 此时已经刷写到文件了
            Pro.CompileForHmi();

            // The export is queued whenever CreatingLibrary is set, without checking that the
            // binary exists.
            if (Pro?.CreatingLibrary != null)
            {
                var _file = Pss.CreateTask(Common.Programs.Syncs.Enum_IProgramSyncTask.ExportLibrary);
                _file.Lad = Pro.Main;
                Pss.Add(_file);
            }

            // Perfprint
            if (memaccdialog != null)
            {
                memaccdialog.Dispatcher.Invoke(() =>
                {
                    if (memaccdialog.Builder != null)
                    {
                        memaccdialog.Builder.InvokeNotify();
                    }
                });
            }

            Common.App.Log.WriteDate("编译结束。");
        }
        /// <summary>
        /// Advances only downrunner, not downsuper, and then refreshes the memory dialog the same
        /// way the compile paths do.
        /// </summary>
        public void IvDownloadDataPrepare()
        {
            if (!downrunner.IsFree)
            {
                downrunner.IvDataPrepare();
            }

            // Perfprint
            if (memaccdialog != null)
            {
                memaccdialog.Dispatcher.Invoke(() =>
                {
                    if (memaccdialog.Builder != null)
                    {
                        memaccdialog.Builder.InvokeNotify();
                    }
                });
            }
        }
        /// <summary>
        /// Acts only while the current progress is a SimulateFinalizeProgress. If neither com nor
        /// sim is alive, the progress ends at once. Otherwise both are aborted and the method
        /// returns without ending the progress.
        /// </summary>
        void IvSimulateFinalize()
        {
            var _progress = pro?.Progress;
            if (!(_progress is Draverio.Core.Progresses.SimulateFinalizeProgress)) return;
            var progress = _progress as Draverio.Core.Progresses.SimulateFinalizeProgress;
            // 执行命令
            if (!com.IsAlive && !sim.IsAlive)
            {
                pro?.EndProgress();
                return;
            }
            // com is aborted before sim, and the method name is passed as the abort reason.
            com.AbortForReason(nameof(IvSimulateFinalize));
            sim.Abort();
        }
        /// <summary>
        /// Same pattern as IvSimulateFinalize, but only com is checked and aborted.
        /// </summary>
        void IvMonitorFinalize()
        {
            var _progress = pro?.Progress;
            if (!(_progress is Draverio.Core.Progresses.MonitorFinalizeProgress)) return;
            var progress = _progress as Draverio.Core.Progresses.MonitorFinalizeProgress;
            if (!com.IsAlive)
            {
                // pro cannot be null here, because a null pro gives a null _progress and the type
                // test above has already returned.
                pro.EndProgress();
                return;
            }
            com.AbortForReason(nameof(IvMonitorFinalize));
        }
        /// <summary>
        /// Maps the four find and replace buttons to the matching MW calls and ignores any other
        /// value. Both ladder view kinds subscribe this handler.
        /// </summary>
        private void OnLadViewSpotToolClick(object sender, Common.Programs.Ladders.SpotBoards.LadSpotBoardToolButtonClickEventArgs e)
        {
            switch (e.E)
            {
                case Common.Programs.Ladders.SpotBoards.Enum_LadSpotBoardToolButton.FindPrevious:
                    Common.App.MW.FindPrevious();
                    break;
                case Common.Programs.Ladders.SpotBoards.Enum_LadSpotBoardToolButton.FindNext:
                    Common.App.MW.FindNext();
                    break;
                case Common.Programs.Ladders.SpotBoards.Enum_LadSpotBoardToolButton.Replace:
                    Common.App.MW.ReplaceSelection();
                    break;
                case Common.Programs.Ladders.SpotBoards.Enum_LadSpotBoardToolButton.ReplaceAll:
                    Common.App.MW.ReplaceAll();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// On Reset, ILadView entries in MonitorViewports are rebuilt from App.LV, every tracked
        /// SpotToolClick subscription is dropped and the list is cleared. The views in App.LV are
        /// not subscribed on this path.
        /// </summary>
        private void OnLadViewCollectionChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                if (pro != null)
                {
                    // ToArray takes a snapshot, so the loop can remove entries from the collection
                    // it is walking.
                    foreach (var item in pro.VS.MonitorViewports.ToArray())
                    {
                        if (item is Common.Programs.Ladders.ILadView)
                        {
                            pro.VS.MonitorViewports.Remove(item);
                        }
                    }
                    foreach (var item in Common.App.LV)
                    {
                        pro.VS.MonitorViewports.Add(item);
                    }
                }
                // The tracking list is the only way to unsubscribe on Reset, because a Reset event
                // carries no OldItems.
                foreach (var item in _eventlistened_ladviews)
                {
                    item.SpotToolClick -= OnLadViewSpotToolClick;
                }
                _eventlistened_ladviews.Clear();
                return;
            }
            // A Replace event carries both lists, so removals run first and the old view is
            // unsubscribed before the new one is subscribed. The cast in foreach throws if an item
            // is not an ILadView.
            if (e.OldItems != null)
            {
                foreach (Common.Programs.Ladders.ILadView item in e.OldItems)
                {
                    // With no project the viewport update is skipped, but the subscription
                    // tracking below still runs.
                    pro?.VS?.MonitorViewports?.Remove(item);
                    item.SpotToolClick -= OnLadViewSpotToolClick;
                    _eventlistened_ladviews.Remove(item);
                }
            }
            if (e.NewItems != null)
            {
                foreach (Common.Programs.Ladders.ILadView item in e.NewItems)
                {
                    pro?.VS?.MonitorViewports?.Add(item);
                    item.SpotToolClick += OnLadViewSpotToolClick;
                    _eventlistened_ladviews.Add(item);
                }
            }
        }
        /// <summary>
        /// Follows the same pattern as the ladder handler, using App.PV and IPouView, but with no
        /// event subscription.
        /// </summary>
        private void OnPouViewCollectionChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                if (pro != null)
                {
                    foreach (var item in pro.VS.MonitorViewports.ToArray())
                    {
                        if (item is Common.Programs.CodeSys.IPouView)
                        {
                            pro.VS.MonitorViewports.Remove(item);
                        }
                    }
                    foreach (var item in Common.App.PV)
                    {
                        pro.VS.MonitorViewports.Add(item);
                    }
                }
                return;
            }
            if (e.OldItems != null)
            {
                foreach (Common.Programs.CodeSys.IPouView item in e.OldItems)
                {
                    pro?.VS?.MonitorViewports?.Remove(item);
                }
            }
            if (e.NewItems != null)
            {
                foreach (Common.Programs.CodeSys.IPouView item in e.NewItems)
                {
                    pro?.VS?.MonitorViewports?.Add(item);
                }
            }
        }
        /// <summary>
        /// Tracks only SpotToolClick subscriptions and leaves MonitorViewports untouched. On Reset
        /// it unsubscribes and clears without subscribing anything.
        /// </summary>
        private void OnGXW3LadViewCollectionChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                foreach (var item in _eventlistened_gxw3ladviews)
                {
                    item.SpotToolClick -= OnLadViewSpotToolClick;
                }
                _eventlistened_gxw3ladviews.Clear();
                return;
            }
            if (e.OldItems != null)
            {
                foreach (Common.Programs.GXWorks3.IGXW3LadView item in e.OldItems)
                {
                    item.SpotToolClick -= OnLadViewSpotToolClick;
                    _eventlistened_gxw3ladviews.Remove(item);
                }
            }
            if (e.NewItems != null)
            {
                foreach (Common.Programs.GXWorks3.IGXW3LadView item in e.NewItems)
                {
                    item.SpotToolClick += OnLadViewSpotToolClick;
                    _eventlistened_gxw3ladviews.Add(item);
                }
            }
        }
        /// <summary>
        /// Keeps IUDVExecutor entries in MonitorViewports in step with the collection's add and
        /// remove events, rebuilt from App.UDVExec on Reset.
        /// </summary>
        private void OnUDVExecCollectionChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                if (pro != null)
                {
                    foreach (var item in pro.VS.MonitorViewports.ToArray())
                    {
                        if (item is Draverio.Common.UDVs.Executes.IUDVExecutor)
                        {
                            pro.VS.MonitorViewports.Remove(item);
                        }
                    }
                    foreach (var item in Common.App.UDVExec)
                    {
                        var _tmp = item;
                        pro.VS.MonitorViewports.Add(_tmp);
                    }
                }
                return;
            }
            if (e.OldItems != null)
            {
                foreach (Common.UDVs.Executes.IUDVExecutor item in e.OldItems)
                {
                    pro?.VS?.MonitorViewports?.Remove(item);
                }
            }
            if (e.NewItems != null)
            {
                foreach (Common.UDVs.Executes.IUDVExecutor item in e.NewItems)
                {
                    pro?.VS?.MonitorViewports?.Add(item);
                }
            }
        }
        /// <summary>
        /// Follows the same pattern as the POU handler, using App.STBV and ISTBIndepView.
        /// </summary>
        private void OnSTBIndepViewCollectionChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                if (pro != null)
                {
                    foreach (var item in pro.VS.MonitorViewports.ToArray())
                    {
                        if (item is Common.Programs.STs.ISTBIndepView)
                        {
                            pro.VS.MonitorViewports.Remove(item);
                        }
                    }
                    foreach (var item in Common.App.STBV)
                    {
                        pro.VS.MonitorViewports.Add(item);
                    }
                }
                return;
            }
            if (e.OldItems != null)
            {
                foreach (Common.Programs.STs.ISTBIndepView item in e.OldItems)
                {
                    pro?.VS?.MonitorViewports?.Remove(item);
                }
            }
            if (e.NewItems != null)
            {
                foreach (Common.Programs.STs.ISTBIndepView item in e.NewItems)
                {
                    pro?.VS?.MonitorViewports?.Add(item);
                }
            }
        }

        /// <summary>
        /// Returns unless the sender is a FuncBlockAIGenDialog whose AITodo is an LLM_WhatCanIDo.
        /// The three C-program kinds are replaced by a specific request that carries the dialog's
        /// Func; any other kind is passed on unchanged.
        /// </summary>
        private void FBKAIGenDialog_AIGen(object sender, RoutedEventArgs e)
        {
            if (!(sender is Draverio.Dialogs.Projects.FuncBlocks.FuncBlockAIGenDialog _dlg)) return;
            if (!(_dlg.AITodo is Draverio.LLM.Gens.LLM_WhatCanIDo _todo)) return;
            switch (_todo.E)
            {
                case Common.LLM.Gens.Enum_LLM_WhatCanIDo.GenerateCProgram:
                    _todo = new Draverio.LLM.Gens.LLM_GenerateCProgram { Func = _dlg.Func };
                    break;
                case Common.LLM.Gens.Enum_LLM_WhatCanIDo.ModifyCProgram:
                    _todo = new Draverio.LLM.Gens.LLM_ModifyCProgram { Func = _dlg.Func };
                    break;
                case Common.LLM.Gens.Enum_LLM_WhatCanIDo.GenerateCComments:
                    _todo = new Draverio.LLM.Gens.LLM_GenerateCComments { Func = _dlg.Func };
                    break;
                default:
                    break;
            }
            // In the non-agent path a busy queue shows LLM_Busy and stops. Otherwise QA is called
            // with the Func, the request and the deep-thinking flag, and the chats tab is then
            // shown.
            if (!_dlg.IsAgent)
            {
                if (!(GetAIChats() is Draverio.LLM.Gens.LLM_ChatsCore _chats)) return;
                if (_chats.QAAsyncQueueing())
                {
                    Common.App.MW.ShowUnder(Common.Properties.Resources.LLM_Busy);
                    return;
                }
                _chats.QA(_dlg.Func, _todo, _dlg.IsDeepThinking, null);
                Common.App.MW.MainTab.Item_Show(_chats);
            }
            else
            {
                if (!(GetAIAgent() is Draverio.LLM.Agents.LLM_Agent _agent)) return;
            }
        }

        /// <summary>
        /// Sets CannotUpload only when MW reports IsSingleUsed and a Password object exists. Pro
        /// itself must not be null, because Pro.Para is read without a null check.
        /// </summary>
        void LockUploadIfSingleUsed()
        {
            if (Common.App.MW.IsSingleUsed)
            {
                if (Pro.Para?.Password != null)
                {
                    Pro.Para.Password.CannotUpload = true;
                }
            }
        }

        void AppendCompilingStatus()
        {
            // schedialog must already exist; this only appends a message line to it.
            schedialog.Append(Dialogs.Progresses.Enum_ProgressStatus.Message, $"正在编译...");
        }
        /// <summary>
        /// Compares the device's IdentifyCode with the code reported in comtestor.PlcInfo. Both
        /// _device and PlcInfo must be non-null.
        /// </summary>
        bool IsConnectedDevice(Core.Programs.Devices.Device _device)
        {
            return (_device.IdentifyCode == comtestor.PlcInfo.DeviceIdenCode);
        }

    }
}
