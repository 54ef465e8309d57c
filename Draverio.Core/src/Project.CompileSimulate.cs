/*
 * Starts the project's long-running operations: compile, library compile, simulation and monitor
 * preparation, and simulation and monitor shutdown. All of them share the progress field. Each
 * method returns at once while a progress is set. Otherwise it creates its own progress object,
 * stores it in progress and raises ProgStart before doing any work. The compile methods queue sync
 * tasks on App.MC.Pss in a fixed order and, apart from CompileEx's already-compiled shortcut,
 * leave closing the progress to a queued EndProgress task. Simulation and monitor preparation do
 * their work on background tasks and call EndProgress through App.MW.DispatcherInvoke. CompileEx
 * and the finalize methods move the pending ProgEndToDo and ProgEndNext into the new progress and
 * clear them on the project.
 */
using System;
using System.Linq;

using Draverio.Common;
using Draverio.Common.IO;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Collection;

namespace Draverio.Core
{
    public partial class Project
    {
        /// <summary>
        /// 编译项目
        /// </summary>
        public void CompileEx(Common.Enum_ProjectCompileAttribute attribute)
        {
            // A set progress means another operation owns the project, so this compile is dropped
            // without queuing anything and without logging.
            if (progress != null)
            {
                return;
            }

            App.Log.WriteDate("编译开始。");

            // The progress is stored before any other step, so any of these methods called while
            // the compile is being set up returns at the guard.
            var p = new Progresses.CompileProgress();
            progress = p;
            {
                // The function block count is added to the new progress's own counter; it is not
                // taken from any earlier progress.
                p.FuncBlockCount += FbkCount;
                // The pending end action passes to this progress and is cleared on the project, so
                // a later operation cannot run the same action a second time.
                p.EndToDo = ProgEndToDo;
                p.EndNext = ProgEndNext;
                ProgEndToDo = Common.Enum_ProjectProgressEndToDo.None;
                ProgEndNext = null;

                //引起BeginProgress过程
                ProgStart?.Invoke(this, new ProjectProgressEventArgs(progress));

                #region 填充接收控件工作数据
                // Runs on the UI dispatcher. Every open view in App.LV, App.GXW3LV, App.STBV and
                // App.FV gets its StbCodeBack or CodeBack call before the compile reads any
                // ladder.
                App.MW.DispatcherInvoke(new Action(
                () =>
                {
                    App.LV.ForEach(_lv => _lv.StbCodeBack());
                    App.GXW3LV.ForEach(_gxw3lv => _gxw3lv.StbCodeBack());
                    App.STBV.ForEach(_stbv => _stbv.CodeBack());
                    App.FV.ForEach(_fv => _fv.CodeBack());

                    // Only when function blocks are marked modified, NoticeModifyFbk receives the
                    // Fbk of every open App.FV view whose Fbk is not null.
                    if (IsFbkModified)
                    {
                        NoticeModifyFbk
                        (
                            App.FV.Select(_fv => _fv.Fbk).Where(_fbk => _fbk != null).ToArray()
                        );
                    }
                }
                ));
                #endregion

                #region 检查项目信息
                // When the project is already marked compiled, nothing is queued. The progress is
                // marked successful and ended on the dispatcher, CompileForHmi runs if
                // IsCompiledFile2Hmi is set, and the method returns. The BackWork and save flags
                // are ignored on this path, but the pending end action has already been moved into
                // p.
                if(IsCompileSuccessed)
                {
                    p.IsSuccess = true;
                    
                    //引起EndProgress过程
                    App.MW.DispatcherInvoke(new Action(
                    () =>
                    {
                        EndProgress();
                    }
                    ));
                    
                    if (IsCompiledFile2Hmi)
                    {
                        CompileForHmi();
                    }
                    return;
                }

                // Any download.bin in the compile path is removed before new work is queued.
                if(App.MitarixDrawStartInfo != null)
                {
                    System.IO.Path.Combine(App.MitarixDrawStartInfo.CompilePath, "download.bin")
                        .SafeDelete();
                }

                // bpidcount starts from zero on every compile that gets past the shortcut.
                bpidcount = 0;

                // funclist is a snapshot of Funcs, and each entry's CID becomes its index. With
                // three functions the CIDs are 0, 1 and 2, so a CID always matches its position in
                // funclist.
                funclist = Funcs.ToList();
                for (int i = 0; i < funclist.Count(); i++)
                {
                    funclist[i].CID = i;
                }
                
                //系统
                var CpuDlbFile = string.Empty;
                // If the CPU has no DownlibOFile property, or it is empty, or the file does not
                // exist, the Cpu property is set to null and then back to the same object.
                // Whatever its setter does then runs for both assignments.
                if (Cpu != null)
                {
                    if (!cpu.Properties.TryGet("DownlibOFile", out CpuDlbFile)
                        || string.IsNullOrEmpty(CpuDlbFile)
                        || !System.IO.File.Exists(CpuDlbFile))
                    {
                        var c = Cpu;
                        Cpu = null;
                        Cpu = c;
                    }
                }

                // The network total drives the progress. A ladder project adds each ladder's
                // Count. A POU project adds Count for LD and IL POUs and one for any other style.
                // For example, an LD POU with 5 networks plus one ST POU gives 6.
                if(codesys == null)
                {
                    for (int i = 0; i < LadCount; i++)
                    {
                        var l = GetLad(i);
                        p.LadNetCount += l.Count;
                    }
                }
                else
                {
                    foreach (var pou in codesys.Pous)
                    {
                        switch (pou.ProgStyle)
                        {
                            case Enum_PouProgStyle.LD:
                            case Enum_PouProgStyle.IL:
                                p.LadNetCount += pou.Count;
                                break;
                            default:
                                p.LadNetCount++;
                                break;
                        }
                    }
                }
                #endregion

                #region 开始剖析任务列表
                // BackWork only marks the progress; it changes nothing in what is queued below.
                if (attribute.HasFlag(Common.Enum_ProjectCompileAttribute.BackWork))
                {
                    p.IsBackWork = true;
                }
                // With SaveBefore, a save task is queued ahead of every compile task. Its
                // attribute is SaveAttribute without CompileBackup. RetainHmiNeedBak and
                // EnergyHmiNeedBak are set or cleared to match the compile flags. For example, if
                // SaveAttribute has RetainHmiNeedBak but SaveRetainHmiNeedBak is not passed, the
                // save runs without it.
                if (attribute.HasFlag(Common.Enum_ProjectCompileAttribute.SaveBefore))
                {
                    var ctask = new Programs.Syncs.ProgramSaveSyncTask(this);
                    ctask.Lad = main;
                    ctask.Progress = Progress;
                    ctask.Attribute = SaveAttribute;
                    ctask.Attribute &= ~Common.Enum_ProjectSaveAttribute.CompileBackup;

                    if (attribute.HasFlag(Common.Enum_ProjectCompileAttribute.SaveRetainHmiNeedBak))
                    {
                        ctask.Attribute |= Common.Enum_ProjectSaveAttribute.RetainHmiNeedBak;
                    }
                    else
                    {
                        ctask.Attribute &= ~Common.Enum_ProjectSaveAttribute.RetainHmiNeedBak;
                    }
                    if (attribute.HasFlag(Common.Enum_ProjectCompileAttribute.SaveEnergyHmiNeedBak))
                    {
                        ctask.Attribute |= Common.Enum_ProjectSaveAttribute.EnergyHmiNeedBak;
                    }
                    else
                    {
                        ctask.Attribute &= ~Common.Enum_ProjectSaveAttribute.EnergyHmiNeedBak;
                    }
                    App.MC.Pss.Add(ctask);
                }

                // With EditBackWork the checker's reset is skipped, but the compile steps further
                // down are still queued. The lock on App.MC.Cpl covers only the creation and
                // queuing of this one task.
                if (!attribute.HasFlag(Common.Enum_ProjectCompileAttribute.EditBackWork))
                {
                    lock (App.MC.Cpl)
                    {
                        // The preview check runs on Main and reports to this compile's progress.
                        var ctask = App.MC.Pss.CreateTask(Common.Programs.Syncs.Enum_IProgramSyncTask.PreviewCheck);
                        ctask.Lad = Main;
                        ctask.Progress = Progress;
                        App.MC.Pss.Add(ctask);
                    }
                }

                {
                    // A POU project gets only these four tasks. None of the ladder steps below
                    // are queued for it.
                    if (codesys != null)
                    {
                        // The four POU tasks run in queue order: check, generate file, generate
                        // simulation, generate binary.
                        var cpoutask = App.MC.Pss.CreateTask(Common.Programs.Syncs.Enum_IProgramSyncTask.CodeSys_Check);
                        cpoutask.Lad = Main;
                        cpoutask.Progress = Progress;
                        App.MC.Pss.Add(cpoutask);

                        var lpourouitask = App.MC.Pss.CreateTask(Common.Programs.Syncs.Enum_IProgramSyncTask.CodeSys_GenerateFile);
                        lpourouitask.Lad = Main;
                        lpourouitask.Progress = Progress;
                        App.MC.Pss.Add(lpourouitask);

                        var lpourouminutask = App.MC.Pss.CreateTask(Common.Programs.Syncs.Enum_IProgramSyncTask.CodeSys_GenerateSimu);
                        lpourouminutask.Lad = Main;
                        lpourouminutask.Progress = Progress;
                        App.MC.Pss.Add(lpourouminutask);

                        var lpoutextfunccominutask = App.MC.Pss.CreateTask(Common.Programs.Syncs.Enum_IProgramSyncTask.CodeSys_GenerateBin);
                        lpoutextfunccominutask.Lad = Main;
                        lpoutextfunccominutask.Progress = Progress;
                        App.MC.Pss.Add(lpoutextfunccominutask);
                    }
                    else
                    {
                        // Each step is queued with this compile's progress.
                        void Queue(Common.Programs.Syncs.Enum_IProgramSyncTask kind, ILad lad)
                        {
                            var ltask = App.MC.Pss.CreateTask(kind);
                            ltask.Lad = lad;
                            ltask.Progress = Progress;
                            App.MC.Pss.Add(ltask);
                        }

                        #region 检查
                        // Every ladder is converted to its statement list before the checks read
                        // it: the called programs, the allocated ids, multiple references, the
                        // direct assembly system's initialization (which finds the CALLM use), the
                        // function blocks' own compile (whose log Check waits for) and the library
                        // memory. Check fills the error list and sets IsCompileSuccessed, which
                        // every generate step below needs.
                        for (int i = 0; i < LadCount; i++)
                        {
                            Queue(Common.Programs.Syncs.Enum_IProgramSyncTask.Convert, GetLad(i));
                        }
                        Queue(Common.Programs.Syncs.Enum_IProgramSyncTask.DetermineITPR, main);
                        Queue(Common.Programs.Syncs.Enum_IProgramSyncTask.AllocPulseUsedId, main);

                        // This is the global App.MC.Backwork setting, not the BackWork compile
                        // flag. When it is set, an extra save is queued between the id
                        // allocation and the checks.
                        if (App.MC.Backwork)
                        {
                            // This save's attribute is built exactly as for the SaveBefore task:
                            // CompileBackup is removed and the two HMI backup bits follow the
                            // compile flags.
                            var stask = new Programs.Syncs.ProgramSaveSyncTask(this);
                            stask.Lad = main;
                            stask.Progress = Progress;
                            stask.Attribute = SaveAttribute;
                            stask.Attribute &= ~Common.Enum_ProjectSaveAttribute.CompileBackup;

                            if (attribute.HasFlag(Common.Enum_ProjectCompileAttribute.SaveRetainHmiNeedBak))
                            {
                                stask.Attribute |= Common.Enum_ProjectSaveAttribute.RetainHmiNeedBak;
                            }
                            else
                            {
                                stask.Attribute &= ~Common.Enum_ProjectSaveAttribute.RetainHmiNeedBak;
                            }
                            if (attribute.HasFlag(Common.Enum_ProjectCompileAttribute.SaveEnergyHmiNeedBak))
                            {
                                stask.Attribute |= Common.Enum_ProjectSaveAttribute.EnergyHmiNeedBak;
                            }
                            else
                            {
                                stask.Attribute &= ~Common.Enum_ProjectSaveAttribute.EnergyHmiNeedBak;
                            }
                            App.MC.Pss.Add(stask);
                        }
                        Queue(Common.Programs.Syncs.Enum_IProgramSyncTask.CheckMultiReference, Main);
                        Queue(Common.Programs.Syncs.Enum_IProgramSyncTask.InitializeDA, Main);
                        Queue(Common.Programs.Syncs.Enum_IProgramSyncTask.CheckFuncBlock, Main);
                        Queue(Common.Programs.Syncs.Enum_IProgramSyncTask.CheckLibraries, Main);
                        Queue(Common.Programs.Syncs.Enum_IProgramSyncTask.Check, Main);
                        #endregion

                        #region 生成
                        // Each ladder's C file, then its direct assembly, the counter reset, sbrk, memory
                        // protection and interrupt shell sources, the simulation sources, and
                        // last the binary and the user binary.
                        for (int i = 0; i < LadCount; i++)
                        {
                            // Each generate kind is queued for all ladders before the next kind
                            // starts. With three ladders, that is three GenerateFile tasks, then
                            // three GenerateDirectlyAsse tasks, then the single Main tasks, then
                            // three GenerateSimu tasks.
                            Queue(Common.Programs.Syncs.Enum_IProgramSyncTask.GenerateFile, GetLad(i));
                        }
                        for (int i = 0; i < LadCount; i++)
                        {
                            Queue(Common.Programs.Syncs.Enum_IProgramSyncTask.GenerateDirectlyAsse, GetLad(i));
                        }
                        Queue(Common.Programs.Syncs.Enum_IProgramSyncTask.GenerateCounterReset, Main);
                        Queue(Common.Programs.Syncs.Enum_IProgramSyncTask.GenerateFakeSbrk, Main);
                        Queue(Common.Programs.Syncs.Enum_IProgramSyncTask.GenerateMemoryProtect, Main);
                        Queue(Common.Programs.Syncs.Enum_IProgramSyncTask.GenerateItrProgramShell, Main);
                        for (int i = 0; i < LadCount; i++)
                        {
                            Queue(Common.Programs.Syncs.Enum_IProgramSyncTask.GenerateSimu, GetLad(i));
                        }
                        Queue(Common.Programs.Syncs.Enum_IProgramSyncTask.GenerateSimuItrProgramShell, Main);

                        // GccWorkingLevel is raised once for each of the two binary steps, and
                        // each lowers it once when it has queued its tools.
                        GccWorkingLevel++;
                        Queue(Common.Programs.Syncs.Enum_IProgramSyncTask.GenerateBin, Main);
                        Queue(Common.Programs.Syncs.Enum_IProgramSyncTask.GenerateUserBin, Main);
                        GccWorkingLevel++;
                        Queue(Common.Programs.Syncs.Enum_IProgramSyncTask.COMPILE_BIN_USER_EXECONLY, Main);
                        #endregion
                    }

                    // RealDownload adds one more save, built like the others. It is queued after
                    // every compile step in both modes but before EndProgress, so it runs once
                    // generation has been queued.
                    if (attribute.HasFlag(Common.Enum_ProjectCompileAttribute.RealDownload))
                    {
                        var rtask = new Programs.Syncs.ProgramSaveSyncTask(this);
                        rtask.Lad = main;
                        rtask.Progress = Progress;
                        rtask.Attribute = SaveAttribute;
                        rtask.Attribute &= ~Common.Enum_ProjectSaveAttribute.CompileBackup;

                        if (attribute.HasFlag(Common.Enum_ProjectCompileAttribute.SaveRetainHmiNeedBak))
                        {
                            rtask.Attribute |= Common.Enum_ProjectSaveAttribute.RetainHmiNeedBak;
                        }
                        else
                        {
                            rtask.Attribute &= ~Common.Enum_ProjectSaveAttribute.RetainHmiNeedBak;
                        }
                        if (attribute.HasFlag(Common.Enum_ProjectCompileAttribute.SaveEnergyHmiNeedBak))
                        {
                            rtask.Attribute |= Common.Enum_ProjectSaveAttribute.EnergyHmiNeedBak;
                        }
                        else
                        {
                            rtask.Attribute &= ~Common.Enum_ProjectSaveAttribute.EnergyHmiNeedBak;
                        }
                        App.MC.Pss.Add(rtask);
                    }

                    // The progress is ended by the last task queued, in both modes, so the
                    // end actions see the check's result.
                    {
                        var etask = App.MC.Pss.CreateTask(Common.Programs.Syncs.Enum_IProgramSyncTask.EndProgress);
                        etask.Lad = main;
                        etask.Progress = Progress;
                        App.MC.Pss.Add(etask);
                    }
                    
                    // Only for a ladder project, simuf.c is written on a background task that runs
                    // alongside the queued tasks, not as one of them. fbkcsimu is set before
                    // ToFbkCSimu runs, so any later compile skips the write even if this one is
                    // still running or has thrown.
                    if(codesys == null)
                    {
                        System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            if (string.IsNullOrEmpty(fbkcsimu))
                            {
                                string file = string.Format(@"{0}\simuf.c", App.MC.Sim.BuildPath);
                                fbkcsimu = file;
                                ToFbkCSimu(file);
                            }
                        });
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// A library compile counts POUs instead of networks and resets every counter to zero. It
        /// queues only the four POU tasks and the progress end, and does not take the pending end
        /// action.
        /// </summary>
        public void CompileCodeSysLibrary(Common.Programs.CodeSys.Libraries.Editable.ICsEditableLibrary library)
        {
            if (progress != null)
            {
                return;
            }

            var p = new Progresses.CompileCodeSysLibraryProgress(library);
            progress = p;
            {
                // The POU count comes from the library, not from the project, and every per-stage
                // counter starts at zero for this run.
                p.PousCount = library.Pous.Count();
                p.PousChecked = 0;
                p.PousSimuFileCreated = 0;
                p.PousFinalFileCreated = 0;
                p.PousFinished = 0;

                //引起BeginProgress过程
                ProgStart?.Invoke(this, new ProjectProgressEventArgs(progress));

                #region 开始剖析任务列表
                {
                    // The tasks carry the project's Main and Progress. The library itself was
                    // handed only to the progress object.
                    var ctask = App.MC.Pss.CreateTask(Common.Programs.Syncs.Enum_IProgramSyncTask.CodeSys_Check);
                    ctask.Lad = Main;
                    ctask.Progress = Progress;
                    App.MC.Pss.Add(ctask);

                    var liuctask = App.MC.Pss.CreateTask(Common.Programs.Syncs.Enum_IProgramSyncTask.CodeSys_GenerateFile);
                    liuctask.Lad = Main;
                    liuctask.Progress = Progress;
                    App.MC.Pss.Add(liuctask);

                    var lmuctask = App.MC.Pss.CreateTask(Common.Programs.Syncs.Enum_IProgramSyncTask.CodeSys_GenerateSimu);
                    lmuctask.Lad = Main;
                    lmuctask.Progress = Progress;
                    App.MC.Pss.Add(lmuctask);

                    var lmuftask = App.MC.Pss.CreateTask(Common.Programs.Syncs.Enum_IProgramSyncTask.CodeSys_GenerateBin);
                    lmuftask.Lad = Main;
                    lmuftask.Progress = Progress;
                    App.MC.Pss.Add(lmuftask);

                    var letask = App.MC.Pss.CreateTask(Common.Programs.Syncs.Enum_IProgramSyncTask.EndProgress);
                    letask.Lad = Main;
                    letask.Progress = Progress;
                    App.MC.Pss.Add(letask);
                }
                #endregion
            }
        }
        
        /// <summary>
        /// Builds the simulation DLL. A Sim_Pre task is queued, then a background task gathers C
        /// sources, compiles them into a DLL and, for a POU project with a memory system, builds
        /// its memory map. EndProgress is called on the dispatcher whether this succeeds, fails or
        /// throws.
        /// </summary>
        public void SimulatePrepare()
        {
            if (progress != null)
            {
                return;
            }

            var p = new Progresses.SimulatePrepareProgress();
            progress = p;
            {
                //引起BeginProgress过程
                ProgStart?.Invoke(this, new ProjectProgressEventArgs(progress));

                #region 配置初始化同步任务
                {
                    // Unlike the compile tasks, this Sim_Pre task is given no Progress.
                    var ctask = App.MC.Pss.CreateTask(Common.Programs.Syncs.Enum_IProgramSyncTask.Sim_Pre);
                    ctask.Lad = Main;
                    App.MC.Pss.Add(ctask);
                }
                #endregion

                System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {  
                        try
                        {
                        //产生C源文件
                        var s = App.MC.Sim.GenerateSource();
                        // Only names ending in .c are kept, with case ignored under the current
                        // culture: main.C stays, main.h is dropped.
                        s = s.Where(_file => _file.EndsWith(".c", StringComparison.CurrentCultureIgnoreCase)).ToList();
                        // A POU project adds each POU's CSimuFile when it is set. A ladder project
                        // adds simuf.c and simuitrshell.c from the build path, then each ladder's
                        // CSimuFile when it is set.
                        if (codesys != null)
                        {
                            foreach (var pou in codesys.Pous)
                            {
                                if (!string.IsNullOrEmpty(pou.CSimuFile))
                                {
                                    s.Add(pou.CSimuFile);
                                }
                            }
                        }
                        else
                        {
                            s.Add(string.Format("{0}/simuf.c", App.MC.Sim.BuildPath));
                            s.Add(string.Format("{0}/simuitrshell.c", App.MC.Sim.BuildPath));
                            for (int i = 0; i < LadCount; i++)
                            {
                                var lad = GetLad(i);
                                if(!string.IsNullOrEmpty(lad.CSimuFile))
                                {
                                    s.Add(lad.CSimuFile);
                                }
                            }
                        }

                        //产生动态链接库文件
                        string error;
                        // An empty or null path means failure. The returned error goes into
                        // p.Error, and DllPath keeps whatever value it already had.
                        var path = App.MC.Sim.GenerateDll(s, out error);
                        if (string.IsNullOrEmpty(path))
                        {
                            p.Error = error;
                        }
                        else
                        {
                            App.MC.Sim.DllPath = path;
                        }

                        // Logged in both cases, so a successful build writes the header with
                        // whatever p.Error holds.
                        App.Log.WriteLine("Simulate Error:\n" + p.Error);

                        //产生内存地址表
                        if (codesys?.MemorySystem != null)
                        {
                            //获得所有的变量地址表，用于计算
                            var dict = App.MC.Sim.GetMemoryEntries();
                            // The map is built from every memory entry the simulator reports. It
                            // runs only after the DLL step, even if that step failed.
                            codesys.MemorySystem.CreateMap(dict);
                        }
                        }
                        catch (Exception ex)
                        {
                            // Any exception ends the steps above early. Only its message is kept,
                            // and the EndProgress below still runs because it sits outside the
                            // try.
                            p.Error = ex.Message;
                            App.Log.WriteLine("Simulate Error:\n" + p.Error);
                        }

                        //引起EndProgress过程
                        App.MW.DispatcherInvoke(new Action(
                            () =>
                            {
                                EndProgress();
                            }
                        ));
                    }
                );
            }
        }

        /// <summary>
        /// Ends the monitor preparation in one of three ways. A successful communication test ends
        /// it. A failed test without auto-detect stores an error and ends it. Otherwise the
        /// 10-second fallback ends it.
        /// </summary>
        public void MonitorPrepare()
        {
            if (progress != null)
            {
                return;
            }

            var p = new Progresses.MonitorPrepareProgress();
            progress = p;
            {
                //引起BeginProgress过程
                ProgStart?.Invoke(this, new ProjectProgressEventArgs(progress));

                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // The sleep blocks this background task for 10 seconds, then acts as a
                    // fallback end for the progress.
                    System.Threading.Thread.Sleep(10 * 1000);
                    // The check is by reference, so the fallback ends only this preparation's
                    // progress and leaves any other alone.
                    if (progress == p)
                    {
                    //引起EndProgress过程
                        App.MW.DispatcherInvoke(new Action(
                            () =>
                            {
                                EndProgress();
                            }
                        ));
                    }
                });

                #region 配置初始化同步任务
                {
                    // Queued after the fallback has started but before the communication test, and
                    // with no Progress, as in SimulatePrepare.
                    var ctask = App.MC.Pss.CreateTask(Common.Programs.Syncs.Enum_IProgramSyncTask.Sim_Pre);
                    ctask.Lad = Main;
                    App.MC.Pss.Add(ctask);
                }
                #endregion

                App.MC.ComTestor.Test(issuccess =>
                {
                    if (issuccess)
                    {
                    //引起EndProgress过程
                        App.MW.DispatcherInvoke(new Action(
                            () =>
                            {
                                EndProgress();
                            }
                        ));
                    }
                    else
                    {
                        // With auto-detect on, communication is aborted and every route is probed
                        // again. EndProgress is not called on this branch, so the preparation
                        // stays open until the 10-second fallback ends it, if it is still current.
                        if (App.MC.GS.IsAutoDetectWhileCommunicationFailed)
                        {
                            App.MW.DispatcherInvoke(new Action(
                            () =>
                            {
                                App.MC.Com.AbortForReason("监视初始化失败。");
                                App.MC.DetectAllRouteConnect();
                            }
                            ));
                        }
                        else
                        {
                            // The error shown is the tester's LastError when it has one, otherwise
                            // the generic communication-failed resource message.
                            if (string.IsNullOrEmpty(App.MC.ComTestor.LastError))
                            {
                                p.Error = Common.Properties.Resources.Message_CommunicateFailed;
                            }
                            else
                            {
                                p.Error = App.MC.ComTestor.LastError;
                            }

                            //引起EndProgress过程
                            App.MW.DispatcherInvoke(
                                new Action(
                                    () =>
                                    {
                                        EndProgress();
                                    }
                                )
                            );
                        }
                    }
                }
                );
            }
        }

        /// <summary>
        /// Stops the simulation. The progress is created and the pending end action moved into it,
        /// then a background task aborts the simulator and communication. Nothing in this method
        /// calls EndProgress.
        /// </summary>
        public void SimulateFinalize(bool isfailed)
        {
            if (progress != null)
            {
                return;
            }

            var p = new Progresses.SimulateFinalizeProgress();
            {
                p.IsSimulateFailed = isfailed;
                p.EndToDo = ProgEndToDo;
                p.EndNext = ProgEndNext;
                // Here progress is set only after the failure flag and end action are copied into
                // p, unlike the other methods, which set it right after creating the progress.
                progress = p;
                ProgEndToDo = Common.Enum_ProjectProgressEndToDo.None;
                ProgEndNext = null;

                //引起BeginProgress过程
                ProgStart?.Invoke(this, new ProjectProgressEventArgs(progress));

                System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        App.MC.Sim.Abort();
                        // The reason string records the flag, for example ending with =False for a
                        // normal stop.
                        App.MC.Com.AbortForReason(string.Format("仿真结束，是否失败={0}", isfailed));

                        // The simulator is resumed when it reports Pause after Abort.
                        if (App.MC.Sim.Status == Common.Simulate.Enum_SimulateStatus.Pause)
                        {
                            App.MC.Sim.Resume();
                        }
                    }
                );
            }
        }
        /// <summary>
        /// The parameterless form always finalizes as not failed.
        /// </summary>
        public void SimulateFinalize()
        {
            SimulateFinalize(false);
        }

        /// <summary>
        /// Like SimulateFinalize but for monitoring. Its background task only aborts communication
        /// with a reason that records isfailed, and it does not call EndProgress.
        /// </summary>
        public void MonitorFinalize(bool isfailed)
        {
            if (progress != null)
            {
                return;
            }

            var p = new Progresses.MonitorFinalizeProgress();
            {
                p.IsMonitorFailed = isfailed;
                p.EndToDo = ProgEndToDo;
                p.EndNext = ProgEndNext;
                progress = p;
                ProgEndToDo = Common.Enum_ProjectProgressEndToDo.None;
                ProgEndNext = null;

                //引起BeginProgress过程
                ProgStart?.Invoke(this, new ProjectProgressEventArgs(progress));

                System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        App.MC.Com.AbortForReason(string.Format("监视结束，是否失败={0}", isfailed));
                    }
                );
            }
        }
        /// <summary>
        /// The debug object is switched off, and the calling thread then sleeps 50 ms, before the
        /// progress guard. This happens even when a running operation makes MonitorFinalize(false)
        /// return without doing anything.
        /// </summary>
        public void MonitorFinalize()
        {
            if (cdbg != null)
            {
                if (cdbg.IsEnabled)
                {
                    cdbg.IsEnabled = false;
                    System.Threading.Thread.Sleep(50);
                }
            }

            MonitorFinalize(false);
        }
    }
}
