/*
 * Provides the compile toolchain and a worker queue for GCC tasks. Static members resolve compiler
 * and build folders under App.Path, unpack the HPM toolchain archives one at a time on a
 * background task, add cygwin to the machine Path, delete old build folders and check toolchain
 * executables against SHA-256 hashes. A FileSystemWatcher and a 500 ms timer copy bin, map and elf
 * outputs from downg\faster into Compiler\plc\bin after a short quiet period. An instance is a
 * worker thread whose queue is filled by Add under a spin lock; Handle takes a parallel batch of
 * non-critical tasks and then at most one serial task, and reports Start, Done or Failed through
 * Event. Factory methods build GccTask command lines from a CPU's ladder configs, and two static
 * byte tables plus a list are saved to and loaded from a binary file.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Compile;
using Draverio.Common.Files;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Threads;
using Draverio.Core.FFT;
using Draverio.Core.Programs.Devices;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using Version = Draverio.Common.Version;

namespace Draverio.Core.Compile
{
    /// <summary>
    /// Instance state (workqueue, task, ptasks) is guarded by the spinlock field. The static
    /// members are shared by every instance.
    /// </summary>
    public class CompileSystem : MThread, ICompileSystem, IQList<IGccTask>
    {
        #region file paths
        /// <summary>
        /// When true, Dir_Build resolves to Dir_Build_Hidden instead of downg\build. Every path
        /// property here is recomputed on each read, so changing this flag or App.Path moves all
        /// later builds.
        /// </summary>
        public static bool IsBuildPathHidden { get; set; } = false;
        public static string Dir_SimuG => $"{App.Path}\\simug";
        public static string Dir_DownG => $"{App.Path}\\downg";
        /// <summary>
        /// Example: with App.Path "C:\App" and the flag off this yields "C:\App\downg\build".
        /// </summary>
        public static string Dir_Build => IsBuildPathHidden ? Dir_Build_Hidden : $"{Dir_DownG}\\build";
        /// <summary>
        /// Defaults to a Building folder under the roaming ApplicationData folder and can be
        /// reassigned.
        /// </summary>
        public static string Dir_Build_Hidden { get; set; } = $"{Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)}\\Norrotor\\Building";
        /// <summary>
        /// Read only by CleanBuild. While the hidden build path is in use, that folder is deleted
        /// only if this is true.
        /// </summary>
        public static bool Dir_Build_Hidden_Independent = false;
        public static string Arm_BIN => $"{App.Path}\\Compiler\\arm\\bin";
        public static string Arm_GCC => $"{Arm_BIN}\\arm-none-eabi-gcc";
        public static string Arm_OBJCOPY => $"{Arm_BIN}\\arm-none-eabi-objcopy";
        public static string Linux_BIN => $"{App.Path}\\Compiler\\linux\\bin";
        public static string Linux_GCC => $"{Linux_BIN}\\arm-linux-gnueabihf-gcc";
        #region cygwin
        public static string Cygwin_Bin => $"{App.Path}\\Compiler\\HPM_REF\\SDK\\cygwin\\bin";
        public static string Cygwin_Zip => $"{App.Path}\\Compiler\\HPM_REF\\SDK\\cygwin-std-RC1.tar.xz";
        public static string Cygwin_Zip_2 => $"{App.Path}\\Compiler\\HPM_REF\\SDK\\cygwin-std-RC1.tar";
        #endregion
        #region nds32le
        public static string NDS_Bin => $"{App.Path}\\Compiler\\HPM_REF\\SDK\\nds32le-elf-mculib-v5d\\bin";
        public static string NDS_Zip => $"{App.Path}\\Compiler\\HPM_REF\\SDK\\nds32le-elf-mculib-v5d.txz";
        public static string NDS_Zip_2 => $"{App.Path}\\Compiler\\HPM_REF\\SDK\\nds32le-elf-mculib-v5d.tar";
        #endregion
        #region sdk env
        public static string SDK_ENV_Bin => $"{App.Path}\\Compiler\\HPM_REF\\SDK\\sdk_env_v1.4.0";
        public static string SDK_ENV_Zip => $"{App.Path}\\Compiler\\HPM_REF\\SDK\\sdk_env_v1.4.0.7z";
        #endregion
        /// <summary>
        /// Byte entries read by GetSharedAppsPath when usermode is false. In this class only
        /// CheckoutRTOS fills it, and DumplicateRTOS writes it out.
        /// </summary>
        public static readonly Dictionary<string, byte[]> NDS_IQR_Entries = new Dictionary<string, byte[]>();
        /// <summary>
        /// Second table, read when usermode is true. SetSharedAppsPath writes only here.
        /// </summary>
        public static readonly Dictionary<string, byte[]> NDS_IQR_Entries_2 = new Dictionary<string, byte[]>();
        /// <summary>
        /// Each entry decodes to one path in GetSharedAppsDirectories. CheckoutRTOS replaces the
        /// whole list.
        /// </summary>
        public static readonly List<byte[]> NDS_MCULib_BOMs = new List<byte[]>();
        /// <summary>
        /// Raised by SetSharedAppsPath when an entry is added or changed. It is cleared only after
        /// DumplicateRTOS has written the file successfully.
        /// </summary>
        public static bool NDS_IQR_Entries_Reloaded = false;
        public static string NDS_Gloss_RTOS => $"{App.Path}\\Compiler\\HPM_REF\\SDK\\nds32le-elf-mculib-v5d\\riscv32-elf\\lib\\libgloss_rtos.a";
        #endregion
        #region create directories
        /// <summary>
        /// Directory.CreateDirectory also creates missing parent folders, so this works for the
        /// deeper hidden AppData path too.
        /// </summary>
        public static void MakeBuildDirectory()
        {
            if (!Directory.Exists(Dir_Build))
            {
                Directory.CreateDirectory(Dir_Build);
            }
        }
        #endregion
        #region cleaning functions
        /// <summary>清理build文件夹中所有时长超限的文件。</summary>
        public static void CleanMonthAgo(int months)
        {
            // Age is approximated as months * 30 days. With months = 2, a Building_ folder last
            // written 45 days ago is kept and one written 61 days ago is deleted with all its
            // contents. The root path is built here directly instead of being read from
            // Dir_Build_Hidden.
            try
            {
                string buildingdir = $"{Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)}\\Norrotor\\Building";
                DateTime now = DateTime.Now;
                foreach (string file in Directory.GetDirectories(buildingdir))
                {
                    // Each folder has its own try, so one locked or vanished folder does not stop
                    // the scan. The outer try covers a missing or unreadable root folder.
                    try
                    {
                        // Only subfolders whose name starts with Building_ (case ignored) are
                        // candidates; loose files in the root are never listed.
                        if (!Path.GetFileName(file).StartsWith("Building_", StringComparison.CurrentCultureIgnoreCase))
                        { continue; }
                        DirectoryInfo fi = new DirectoryInfo(file);
                        DateTime lasttime = fi.LastWriteTime;
                        if ((now - lasttime).TotalDays < months * 30)
                        { continue; }
                        Directory.Delete(file, true);
                    }
                    catch (Exception)
                    { }
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>清理当前build工作目录。</summary>
        public static void CleanBuild()
        {
            try
            {
                // When builds go to the hidden folder and it is not marked independent, that
                // folder is left in place.
                if (IsBuildPathHidden && !Dir_Build_Hidden_Independent)
                { return; }
                Directory.Delete(Dir_Build, true);
            }
            catch (Exception exce)
            {
                // Failures are logged and shown to the user instead of being thrown to the caller.
                App.Log?.WriteDate(exce.Message);
                App.Log?.WriteLine(exce.StackTrace);
                App.MW?.ShowError(exce.Message);
            }
        }
        #endregion
        #region hpm tools
        /// <summary>
        /// Queues extraction only for toolchains whose bin folder is missing, then starts one
        /// background task that drains the queue. The call returns before any extraction finishes.
        /// </summary>
        public static void MakeHPMAssemblyTools()
        {
            UnzipIfNotExisted(Cygwin_Bin, Cygwin_Zip, Cygwin_Zip_2);
            UnzipIfNotExisted(NDS_Bin, NDS_Zip, NDS_Zip_2);
            UnzipIfNotExisted(SDK_ENV_Bin, SDK_ENV_Zip);
            new Task(ExecuteAllUnzipTasks).Start();
        }
        /// <summary>
        /// Returns without queueing when the target folder already exists, when no archive is
        /// given, or when the first archive is absent. Otherwise every listed archive is queued in
        /// the given order and extracted into the folder that holds it. For the paths here that is
        /// the SDK folder, not dir itself.
        /// </summary>
        public static void UnzipIfNotExisted(string dir, params string[] zipfiles)
        {
            if (Directory.Exists(dir))
            { return; }
            if (zipfiles.Length == 0)
            { return; }
            if (!File.Exists(zipfiles[0]))
            { return; }
            foreach (string zipfile in zipfiles)
            {
                string targetdir = Path.GetDirectoryName(zipfile);
                // The queue is drained on another thread, so every access takes this lock.
                lock (unziptasks)
                {
                    unziptasks.Enqueue(new UnzipTask(zipfile, targetdir));
                }
            }
        }
        /// <summary>
        /// The head is the archive that is extracting or will extract next. It is shared by
        /// UnzipIfNotExisted, ExecuteAllUnzipTasks and GetExecutingUnzipTask.
        /// </summary>
        static Queue<UnzipTask> unziptasks = new Queue<UnzipTask>();
        static void ExecuteAllUnzipTasks()
        {
            // Handles one archive per pass and returns once the queue is empty. Peek rather than
            // Dequeue keeps the running task visible to GetExecutingUnzipTask until it has
            // finished.
            while (true)
            {
                UnzipTask task = null;
                lock (unziptasks)
                {
                    if (unziptasks.Count > 0)
                    {
                        task = unziptasks.Peek();
                    }
                }
                if (task == null)
                { return; }
                // The progress and completion callbacks write into the task object. The loop below
                // polls Done every 100 ms, so archives are extracted strictly one after another
                // even though the decompression call is asynchronous.
                FileHelper.DecompressFileAsync(task.ZipFile, task.UnzipDir, string.Empty, (msg, perc) =>
                {
                    task.Message = msg;
                    task.Percentage = perc;
                }, (msg, ok) =>
                {
                    task.Message = msg;
                    task.Done = true;
                    task.Success = ok;
                });
                while (!task.Done)
                {
                    Thread.Sleep(100);
                }
                // Only now is the finished head removed, so the next pass peeks the following
                // archive.
                lock (unziptasks)
                {
                    if (unziptasks.Count > 0)
                    {
                        task = unziptasks.Dequeue();
                    }
                }
            }
        }
        /// <summary>
        /// Returns the head of the queue, or null when nothing is pending. Its Message and
        /// Percentage are the values last written by the decompression callbacks.
        /// </summary>
        public static UnzipTask GetExecutingUnzipTask()
        {
            lock (unziptasks)
            {
                if (unziptasks.Count == 0)
                { return null; }
                return unziptasks.Peek();
            }
        }
        /// <summary>
        /// Appends Cygwin_Bin to the machine-wide Path under
        /// HKLM\SYSTEM\CurrentControlSet\Control\Session Manager\Environment when that folder
        /// exists. Opening these keys for writing needs administrator rights. Any failure,
        /// including a missing Path value, ends in a message box.
        /// </summary>
        public static void MakeSystemVariable()
        {
            List<string> paths = new List<string>();
            if (Directory.Exists(Cygwin_Bin))
            { paths.Add(Cygwin_Bin); }
            // Only the cygwin folder is a candidate; if it is absent, the registry is not opened
            // at all.
            if (paths.Count == 0)
            { return; }
            try
            {
                Microsoft.Win32.RegistryKey environment = Microsoft.Win32.Registry.LocalMachine
                .OpenSubKey("SYSTEM", true)
                .OpenSubKey("CurrentControlSet", true)
                .OpenSubKey("Control", true)
                .OpenSubKey("Session Manager", true)
                .OpenSubKey("Environment", true);
                string path = environment.GetValue("Path").ToString();
                foreach (string p in paths.ToArray())
                {
                    // This is a plain substring test: a Path that already contains this folder
                    // text anywhere counts as present, so the folder is not appended twice.
                    if (path.Contains(p))
                    {
                        paths.Remove(p);
                    }
                }
                if (paths.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(path);
                    foreach (string p in paths)
                    {
                        sb.Append(";");
                        sb.Append(p);
                    }
                    // The value is written back as ExpandString so that %VAR% references already
                    // in Path keep expanding.
                    environment.SetValue("Path", sb.ToString(), Microsoft.Win32.RegistryValueKind.ExpandString);
                }
            }
            catch (Exception exce)
            {
                MessageBox.Show(exce.Message);
            }
        }
        #endregion
        #region from simug/downg/faster to compiler/xxx(device)/xxx(version)/bin etc.
        /// <summary>
        /// Pending copy of one faster output file into the compiler library. There is one object
        /// per source path, and it is re-armed each time that file is registered again.
        /// </summary>
        class FileCopy2CompilerContext
        {
            public string SourceFile;
            public string TargetFile;
            /// <summary>
            /// Timer ticks left before the copy runs; 0 means nothing is pending. A value of 2 at
            /// the 500 ms period makes the copy run between 0.5 and 1 s after the last
            /// registration.
            /// </summary>
            public int CountDown = 2;
            public bool NoticeUI = false;
            public string NoticeMessage = null;
            public bool NoticeError;
        }
        static FileSystemWatcher fasterwatcher = null;
        static Timer fastercopytimer = null;
        /// <summary>
        /// Keyed by the full source path and always accessed under a lock on the dictionary itself.
        /// Entries are never removed, only re-armed.
        /// </summary>
        static Dictionary<string, FileCopy2CompilerContext> faster2copies = new Dictionary<string, FileCopy2CompilerContext>();
        /// <summary>
        /// Does not copy right away. It resolves the target execute.bin, creates its folder and
        /// arms a pending entry that OnFasterCopyTimer copies later. It returns false without a
        /// message for non-.bin names, and false with an optional UI error when the device is
        /// unknown or the folder cannot be created.
        /// </summary>
        public static bool TryCopy2CompilerLibraryAsBin(string file, bool noticeui = false, bool noticeui_error = true)
        {
            try
            {
                if (!file.EndsWith(".bin", StringComparison.CurrentCultureIgnoreCase))
                { return false; }
                // Example: "PLC1.elf.bin" gives "PLC1.elf", which is trimmed to the device name
                // "PLC1"; "PLC1.bin" gives "PLC1" directly.
                string devname = Path.GetFileNameWithoutExtension(file);
                if (devname.EndsWith(".elf", StringComparison.CurrentCultureIgnoreCase))
                { devname = devname.SafeSub(0, devname.Length - 4); }
                IDevice dev = Device.GetInFaster(devname);
                if (dev == null)
                { throw new Exception($"找不到型号：{devname}"); }
                // The version folder comes from the CPU's app version, or from App.Version_Iap for
                // a device without a CPU. This gives
                // Compiler\plc\bin\<version>\<device>\execute.bin.
                Version version = dev.Cpu != null ? dev.Cpu.AppVersion : App.Version_Iap;
                string destdir = Path.Combine(App.Path, "Compiler", "plc", "bin", version.ToString(), dev.Name);
                string destfile = Path.Combine(destdir, "execute.bin");
                if (!Directory.Exists(destdir))
                { Directory.CreateDirectory(destdir); }
                lock (faster2copies)
                {
                    FileCopy2CompilerContext context = null;
                    if (!faster2copies.TryGetValue(file, out context))
                    {
                        context = new FileCopy2CompilerContext();
                        context.SourceFile = file;
                        context.TargetFile = destfile;
                        faster2copies.Add(file, context);
                    }
                    // Re-arming resets the countdown, so a file that keeps changing is copied
                    // once, after at least one quiet tick.
                    context.CountDown = 2;
                    context.NoticeUI = noticeui;
                    context.NoticeMessage = $"已更新型号{dev.Name}的bin。";
                    context.NoticeError = noticeui_error;
                }
                return true;
            }
            catch (Exception exce)
            {
                if (noticeui_error)
                {
                    // UI work goes through the dispatcher because this can run on a watcher
                    // thread. The bin variant also refreshes the active list item.
                    App.MW?.DispatcherInvoke(() =>
                    {
                        App.LV?.ActivedItem?.Update();
                        App.MW?.ShowUnder($"{file}: {exce.Message}", Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                    });
                }
                return false;
            }
        }
        /// <summary>
        /// Same flow as the bin variant, for .map files, with linker.map as the target name.
        /// </summary>
        public static bool TryCopy2CompilerLibraryAsMap(string file, bool noticeui = false, bool noticeui_error = true)
        {
            try
            {
                if (!file.EndsWith(".map", StringComparison.CurrentCultureIgnoreCase))
                { return false; }
                string devname = Path.GetFileNameWithoutExtension(file);
                if (devname.EndsWith(".elf", StringComparison.CurrentCultureIgnoreCase))
                { devname = devname.SafeSub(0, devname.Length - 4); }
                IDevice dev = Device.GetInFaster(devname);
                if (dev == null)
                { throw new Exception($"找不到型号：{devname}"); }
                Version version = dev.Cpu != null ? dev.Cpu.AppVersion : App.Version_Iap;
                string destdir = Path.Combine(App.Path, "Compiler", "plc", "bin", version.ToString(), dev.Name);
                string destfile = Path.Combine(destdir, "linker.map");
                if (!Directory.Exists(destdir))
                { Directory.CreateDirectory(destdir); }
                lock (faster2copies)
                {
                    FileCopy2CompilerContext context = null;
                    if (!faster2copies.TryGetValue(file, out context))
                    {
                        context = new FileCopy2CompilerContext();
                        context.SourceFile = file;
                        context.TargetFile = destfile;
                        faster2copies.Add(file, context);
                    }
                    context.CountDown = 2;
                    context.NoticeUI = noticeui;
                    context.NoticeMessage = $"已更新型号{dev.Name}的map。";
                    context.NoticeError = noticeui_error;
                }
                return true;
            }
            catch (Exception exce)
            {
                if (noticeui_error)
                {
                    App.MW?.DispatcherInvoke(() =>
                    {
                        App.MW?.ShowUnder($"{file}: {exce.Message}", Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                    });
                }
                return false;
            }
        }
        /// <summary>
        /// Here .elf is the extension itself, so the file name without extension is already the
        /// device name. In Backwork mode the copy happens at once, and only for PLC_HPM devices;
        /// the debounce timer is not started in that mode. Otherwise the file is queued like bin
        /// and map files.
        /// </summary>
        public static bool TryCopy2CompilerLibraryAsElf(string file, bool noticeui = false, bool noticeui_error = true)
        {
            try
            {
                if (!file.EndsWith(".elf", StringComparison.CurrentCultureIgnoreCase))
                { return false; }
                string devname = Path.GetFileNameWithoutExtension(file);
                IDevice dev = Device.GetInFaster(devname);
                if (dev == null)
                { throw new Exception($"找不到型号：{devname}"); }
                Version version = dev.Cpu != null ? dev.Cpu.AppVersion : App.Version_Iap;
                string destdir = Path.Combine(App.Path, "Compiler", "plc", "bin", version.ToString(), dev.Name);
                string destfile = Path.Combine(destdir, "execute.elf");
                if (!Directory.Exists(destdir))
                { Directory.CreateDirectory(destdir); }
                if (App.MC.Backwork)
                {
                    if (dev.Series?.E == Enum_DeviceSeries.PLC_HPM)
                    {
                        try
                        {
                            if (!Directory.Exists(destdir))
                            { Directory.CreateDirectory(destdir); }
                            // A copy error is only logged; the method still returns true.
                            FileExtension.CopyAndLog(file, destfile);
                        }
                        catch (Exception exce)
                        {
                            App.Log.WriteDate(exce.Message);
                            App.Log.WriteDate(exce.StackTrace);
                        }
                    }
                }
                else
                {
                    lock (faster2copies)
                    {
                        FileCopy2CompilerContext context = null;
                        if (!faster2copies.TryGetValue(file, out context))
                        {
                            context = new FileCopy2CompilerContext();
                            context.SourceFile = file;
                            context.TargetFile = destfile;
                            faster2copies.Add(file, context);
                        }
                        context.CountDown = 2;
                        context.NoticeUI = noticeui;
                        context.NoticeMessage = $"已更新型号{dev.Name}的elf。";
                        context.NoticeError = noticeui_error;
                    }
                }
                return true;
            }
            catch (Exception exce)
            {
                if (noticeui_error)
                {
                    App.MW?.DispatcherInvoke(() =>
                    {
                        App.MW?.ShowUnder($"{file}: {exce.Message}", Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                    });
                }
                return false;
            }
        }
        /// <summary>
        /// Tries bin, then map, then elf. Each rejects other extensions quietly, so at most one of
        /// them arms an entry. Device errors are shown because noticeui_error keeps its default of
        /// true.
        /// </summary>
        public static bool TryCopy2CompilerLibrary(string file, bool noticeui = false)
        {
            if (TryCopy2CompilerLibraryAsBin(file, noticeui))
            { return true; }
            if (TryCopy2CompilerLibraryAsMap(file, noticeui))
            { return true; }
            if (TryCopy2CompilerLibraryAsElf(file, noticeui))
            { return true; }
            return false;
        }
        /// <summary>使用快速编译，直接将最新二进制数据拷贝入编译器库。</summary>
        public static void CopyDownloadFasterDirectory()
        {
            // Registers every file at the top level of downg\faster once. Subfolders are not
            // scanned here, although the watcher does include them.
            string fasterpath = Path.Combine(Dir_DownG, "faster");
            if (!Directory.Exists(fasterpath))
            { return; }
            foreach (string file in Directory.GetFiles(fasterpath))
            {
                TryCopy2CompilerLibrary(file);
            }
        }
        /// <summary>
        /// Watches downg\faster and its subfolders for name and size changes. Outside Backwork mode
        /// it also starts the 500 ms copy timer. Repeated calls keep the existing watcher and
        /// timer, and nothing is created if the folder does not exist.
        /// </summary>
        public static void CreateDownloadFasterDirectoryWatcher()
        {
            string fasterpath = Path.Combine(Dir_DownG, "faster");
            if (!Directory.Exists(fasterpath))
            { return; }
            if (fasterwatcher == null)
            {
                fasterwatcher = new FileSystemWatcher(fasterpath);
                fasterwatcher.IncludeSubdirectories = true;
                fasterwatcher.EnableRaisingEvents = true;
                fasterwatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.Size;
                fasterwatcher.Created += FasterWatcher_Created;
                fasterwatcher.Changed += FasterWatcher_Changed;
                fasterwatcher.Renamed += FasterWatcher_Renamed;
            }
            if (!App.MC.Backwork && fastercopytimer == null)
            {
                // A due time of 0 makes the first tick run immediately.
                fastercopytimer = new Timer(OnFasterCopyTimer, null, 0, 500);
            }
        }
        public static void DisposeDownloadFasterDirectoryWatcher()
        {
            // Events are disabled before the handlers are detached and the watcher is disposed.
            // Both fields are nulled so CreateDownloadFasterDirectoryWatcher can build them again.
            if (fasterwatcher != null)
            {
                fasterwatcher.EnableRaisingEvents = false;
                fasterwatcher.Created -= FasterWatcher_Created;
                fasterwatcher.Changed -= FasterWatcher_Changed;
                fasterwatcher.Renamed -= FasterWatcher_Renamed;
                fasterwatcher.Dispose();
                fasterwatcher = null;
            }
            if (fastercopytimer != null)
            {
                fastercopytimer.Dispose();
                fastercopytimer = null;
            }
        }
        private static void FasterWatcher_Created(object sender, FileSystemEventArgs e)
        {
        }
        private static void FasterWatcher_Renamed(object sender, RenamedEventArgs e)
        {
        }
        /// <summary>
        /// Only Changed events arm copies; the Created and Renamed handlers are empty. A single
        /// write often raises several Changed events, and the context countdown folds them into one
        /// copy.
        /// </summary>
        private static void FasterWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            TryCopy2CompilerLibrary(e.FullPath, true);
        }
        /// <summary>
        /// Runs on a thread-pool thread every 500 ms. Trace for one entry armed at 2: the first
        /// tick takes it to 1, and the second takes it to 0 and copies the file. If the copy
        /// throws, for example because the writer still holds the file, the countdown is set back
        /// to 1 so the next tick retries.
        /// </summary>
        static void OnFasterCopyTimer(object state)
        {
            bool changed = false;
            List<string> msgs = new List<string>();
            lock(faster2copies)
            {
                foreach(FileCopy2CompilerContext context in faster2copies.Values)
                {
                    if(context.CountDown > 0)
                    {
                        if(--context.CountDown == 0)
                        {
                            try
                            {
                                // The copy runs while the dictionary lock is held, so
                                // TryCopy2CompilerLibrary callers wait for all copies of this
                                // tick.
                                FileExtension.CopyAndLog(context.SourceFile, context.TargetFile);
                                changed = true;
                                if (context.NoticeUI)
                                { msgs.Add(context.NoticeMessage); }
                            }
                            catch(Exception)
                            {
                                context.CountDown = 1;
                            }
                        }
                    }
                }
            }
            // InvalidateCompile is called once per tick however many files were copied. The
            // collected messages are shown on the UI thread after the lock is released.
            if(changed)
            {
                App.MC.Pro?.InvalidateCompile();
                App.MW?.DispatcherInvoke(() =>
                {
                    foreach (string msg in msgs)
                    { App.MW?.ShowUnder(msg); }
                });
            }
        }
        #endregion
        #region check compiler
        /// <summary>
        /// Checks named toolchain executables under Compiler by SHA-256. Each whitelisted name is
        /// matched, ignoring case, to the first file with that name anywhere in the tree. A missing
        /// file, a hash mismatch or a read error is logged and marks the check as failed, and one
        /// error box is shown at the end. Files not on the list are ignored. The method only
        /// reports and returns nothing.
        /// </summary>
        public static void CheckCompiler()
        {
            // Define base directory
            string baseDir = Path.Combine(App.Path, "Compiler");

            // Verify base directory existence
            if (!Directory.Exists(baseDir))
            {
                MessageBox.Show(Draverio.Common.Properties.Resources.CompilerCheck_DirectoryIsMissing, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // Define strict cryptographic whitelist (Filename -> SHA256 Hex Hash)
            Dictionary<string, string> whitelist = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "as.exe", "79fbb5dabd4e17b32a0d5297a516d0a7321b7361f3272734d0e471f3192bba7c" },
                { "ld.exe", "fe05561cc9a1a5a45b642749bca1a960da0b90425693672c9f8c58359075236a" },
                { "objcopy.exe", "bb380cd2dd66cf14188911a1dfed6fca96930e6289fff5277501f1a900546f25" },
                { "objdump.exe", "2022581a08ab68cd0c968a262a8acf2de72863b28ac77db27a9f34d80ca8a80d" },
                { "arm-none-eabi-gcc.exe", "27a1adcb86c36426b47b1d478f8de89c128bed2c09e74e67f8d369e8ca7237a9" },
                { "arm-none-eabi-ld.exe", "fe05561cc9a1a5a45b642749bca1a960da0b90425693672c9f8c58359075236a" },
                { "arm-none-eabi-objcopy.exe", "d7693fb2c7f519aed7a9a453ae9ae4a41d1a8764bd40d44455ad1ade67976ea1" },
                { "cc1.exe", "d3e890d96611da853bc72cf74fcf4b910f00dde87c7e88986e6e4f6e4e8044ab" },
                { "collect2.exe", "f938f03dec3015a337e34d2689c3910d8d55a61bac3a8d8c0f7be81c7d2aec63" },
                { "riscv32-elf-ar.exe", "6e8f25f4fa6bf3112ed36b35cdc0094193354d35ff8c4dd4ff7a6ef56ecc8811" },
                { "riscv32-elf-as.exe", "6961faa84378dc1a7a43e4b382c0a59df8963c79e48f277aaf16d0bc53f68328" },
                { "riscv32-elf-gcc-10.4.0.exe", "0ac98288cc6132e373e4dd2f16f7187b40fb402a237a539a94918cf56fdde365" },
                { "riscv32-elf-gcc-ar.exe", "5dab257dc38d450d79b6e5b485aafda1a6086f3a6c381e72ab063196674906cb" },
                { "riscv32-elf-gcc.exe", "bc7190c50034663448b777203d3617d2cdf794ac86640de574c138470345099e" },
                { "riscv32-elf-ld.exe", "43b5beffec3a2f1b60c2fd7e3b6f040c26b46383df242d882e9ae782ab31997b" },
                { "riscv32-elf-objcopy.exe", "018b2033551f056b65d6a652249a44db6e43145ce6ef826c721a5b3eb5825d30" },
                { "riscv32-elf-objdump.exe", "9da99d4d3e7c3e02444223d8a896894b73a6e79aa0cadd7d07f98f61eefe1070" },
                { "riscv32-elf-readelf.exe", "9455e5c56ea3f645b23b1765cba62aee9d44ed6bf730a8e8a720b4b4e57233ee" },
                { "riscv32-elf-size.exe", "31e98480f01345bbd0def61bef38f6f48b14c3e43507982b8d0dea5be59a9564" },
                { "riscv32-elf-strip.exe", "006adc906deea076cc5b181f0b1c3049c2baa72a0ce080c409491bac6c8affa3" }
            };

            // The whole tree is listed once up front; each lookup below is a linear scan of this
            // array.
            string[] files;
            try
            {
                // Recursively scan all files in the compiler directory
                files = Directory.GetFiles(baseDir, "*", SearchOption.AllDirectories);
            }
            catch (Exception ex)
            {
                App.Log.Write($"Failed to read compiler directory : {ex.Message}\n");
                MessageBox.Show(Draverio.Common.Properties.Resources.CompilerCheck_UnableToAccessTheCompilerDirectory, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            bool isVerified = true;

            // One SHA256 instance is reused for every file, since ComputeHash starts a fresh
            // digest on each call.
            using (var sha256 = System.Security.Cryptography.SHA256.Create())
            {
                foreach (var kvp in whitelist)
                {
                    string expectedFileName = kvp.Key;
                    string expectedHash = kvp.Value;

                    string foundFilePath = string.Empty;

                    // Match by file name, ignoring case
                    foreach (string f in files)
                    {
                        if (string.Equals(Path.GetFileName(f), expectedFileName, StringComparison.OrdinalIgnoreCase))
                        {
                            foundFilePath = f;
                            break;
                        }
                    }

                    // The check goes on to the next name, so the log lists every missing file, not
                    // just the first.
                    if (foundFilePath == string.Empty)
                    {
                        isVerified = false;
                        App.Log.Write($"File missing : {expectedFileName}\n");
                        continue;
                    }

                    try
                    {
                        // Open stream with ShareRead to prevent IO locking conflicts
                        using (var stream = new FileStream(foundFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, 8192, FileOptions.SequentialScan))
                        {
                            byte[] hashBytes = sha256.ComputeHash(stream);
                            // BitConverter gives "AB-CD-…". Removing the dashes and lowering the
                            // case gives the 64-character hex form used in the whitelist.
                            string actualHash = BitConverter.ToString(hashBytes).Replace("-", "").ToLowerInvariant();

                            if (!string.Equals(actualHash, expectedHash, StringComparison.OrdinalIgnoreCase))
                            {
                                isVerified = false;
                                App.Log.Write($"File verification failed : {expectedFileName} (Hash mismatch)\n");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        App.Log.Write($"Failed to read file : {foundFilePath} ({ex.Message})\n");
                        isVerified = false;
                    }
                }

                // A single message box covers all failures; the details are only in the log.
                if (!isVerified)
                {
                    MessageBox.Show(Draverio.Common.Properties.Resources.CompilerCheck_IntegrityCheckFailed, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }
        #endregion
        /// <summary>
        /// Static and null until something assigns it.
        /// </summary>
        public static IElfReader ElfReader { get; set; } = null;
        #region queue members
        /// <summary>
        /// Holds one CortexContext per Enum_Cortex value, in Enum.GetValues order. Load indexes it
        /// by the enum's integer value, which matches the position only while the values run 0, 1,
        /// 2 and so on without gaps.
        /// </summary>
        private List<CortexContext> cortexs;
        /// <summary>
        /// Guards workqueue, task and ptasks. SpinLock is a mutable struct, so it must stay a
        /// non-readonly field used in place; a copy would lock a different instance.
        /// </summary>
        private SpinLock spinlock;
        /// <summary>
        /// The task run serially in the current Handle pass, or null. Clear reads it to kill it.
        /// </summary>
        private IGccTask task;
        /// <summary>
        /// The tasks of the current parallel batch. The list is rebuilt by each Handle pass and
        /// snapshotted by Clear.
        /// </summary>
        private List<IGccTask> ptasks;
        private GccMapper mapper;
        private Queue<IGccTask> workqueue;
        /// <summary>
        /// True only while a serial task is dequeued or running; parallel work is tracked by
        /// parallelworkingcount.
        /// </summary>
        private bool isworking;
        #endregion
        public CompileSystem() : base("编译线程", true)
        {
            workqueue = new Queue<IGccTask>();
            // One context per cortex value is built up front, so Load can index the list without
            // creating entries.
            cortexs = Enum.GetValues(typeof(Enum_Cortex)).Cast<Enum_Cortex>().Select(e => new CortexContext(e)).ToList();
            spinlock = new SpinLock();
            task = null;
            ptasks = new List<IGccTask>();
        }
        #region properties
        public IGccMapper Mapper => mapper;
        public Queue<IGccTask> WorkQueue => workqueue;
        /// <summary>
        /// True while a serial task is pending or running, or while any task of the parallel batch
        /// has not yet finished.
        /// </summary>
        public bool IsWorking
        {
            get => isworking || parallelworkingcount > 0;
        }
        /// <summary>
        /// Exit is called only if Enter reported that the lock was taken.
        /// </summary>
        public int Count
        {
            get
            {
                bool enter = false;
                spinlock.Enter(ref enter);
                int count = workqueue.Count();
                if (enter)
                { spinlock.Exit(); }
                return count;
            }
        }
        /// <summary>
        /// Index 0 is the next task to be dequeued, and out-of-range ids give null. Each call
        /// builds a fresh array snapshot of the queue.
        /// </summary>
        public IGccTask this[int id]
        {
            get
            {
                if (id < 0 || id >= Count)
                { return null; }
                return workqueue.ToArray()[id];
            }
        }
        #endregion
        #region event
        /// <summary>
        /// Raised from Handle, including from Parallel.ForEach worker threads, so handlers can run
        /// on several threads at once.
        /// </summary>
        public event GccTaskEventHandler Event;
        #endregion
        #region configure
        public static bool IsGeneratingAuxiliaries { get; set; } = false;
        public static bool IsOnlineDownloadStrategy { get; set; } = true;
        public static bool IsRelinkInternalStrategy { get; set; } = false;
        public static bool IsRelinkEabiStrategy { get; set; } = true;
        /// <summary>
        /// When false, Handle never batches and every task runs serially, one per pass.
        /// </summary>
        public static bool IsParallelHandle { get; set; } = true;
        /// <summary>
        /// Upper bound on the size of one parallel batch. A value of 0 or less stops any batching,
        /// because the loop condition fails at once.
        /// </summary>
        public static int ParallelHandleCapacity { get; set; } = 8;
        /// <summary>
        /// Exposed through the explicit ICompileSystem.OptimizeFlashFixed member.
        /// </summary>
        public static bool OptimizeFlashFixed { get; set; } = true;
        #endregion
        #region from system to file functions
        /// <summary>
        /// Appends one "Cortex" child per context to xe, in the order of cortexs.
        /// </summary>
        public void Save(XElement xe)
        {
            foreach (CortexContext context in cortexs)
            {
                XElement xec = new XElement("Cortex");
                context.Save(xec);
                xe.Add(xec);
            }
        }
        /// <summary>
        /// Reads each Cortex child's "Cortex" value through GetV and parses it as an Enum_Cortex
        /// name or number. Entries that cannot be parsed are skipped, and contexts that are not
        /// mentioned keep their current state.
        /// </summary>
        public void Load(XElement xe)
        {
            foreach (XElement xec in xe.Elements("Cortex"))
            {
                Enum_Cortex cortex = 0;
                if (Enum.TryParse(xec.GetV("Cortex"), out cortex))
                {
                    cortexs[(int)cortex].Load(xec);
                }
            }
        }
        #endregion
        #region from work queue to execute
        /// <summary>
        /// Builds and runs one batch per call. Under the spin lock it dequeues consecutive
        /// non-critical tasks into ptasks until the capacity is reached, the queue is empty or a
        /// critical task appears. That critical task, or the first task when parallel handling is
        /// off, becomes the serial task. Example with capacity 8 and queue [A, B, C critical, D]: A
        /// and B run in parallel, then C runs alone, and D waits for the next call.
        /// </summary>
        protected override void Handle()
        {
            // An empty queue returns before taking the lock. The two counters are reset for each
            // new batch.
            if (workqueue.Count() == 0)
            { return; }
            isworking = false;
            parallelworkingcount = 0;
            bool enter = false;
            try
            {
                spinlock.Enter(ref enter);
                task = workqueue.Count() > 0 ? workqueue.Dequeue() : null;
                isworking = task != null;
                ptasks.Clear();
                #region queue members
                while (IsParallelHandle && task != null
                    && !task.IsCritical && ptasks.Count() < ParallelHandleCapacity)
                {
                    ptasks.Add(task);
                    Interlocked.Increment(ref parallelworkingcount);
                    task = null;
                    isworking = false;
                    // Breaking here, before the next dequeue, leaves the following task queued.
                    // With capacity 2 and queue [A, B, C], A and B run in parallel, task stays
                    // null and C waits for the next call.
                    if (ptasks.Count() >= ParallelHandleCapacity)
                    { break; }
                    task = workqueue.Count() > 0 ? workqueue.Dequeue() : null;
                    isworking = task != null;
                }
                #endregion
            }
            catch (Exception exce)
            {
                throw exce;
            }
            finally
            {
                if (enter)
                { spinlock.Exit(); }
            }
            #region queue members
            try
            {
                if (ptasks.Count() > 0)
                {
                    try
                    {
                        // Each task raises Start, runs, and then raises Done or Failed. Handler
                        // errors are logged and do not stop the other tasks. Parallel.ForEach
                        // returns only after the whole batch has ended, so the serial task always
                        // starts after it.
                        Parallel.ForEach(ptasks, (ptask) =>
                        {
                            try
                            {
                                Event?.Invoke(this, new GccTaskEventArgs(Enum_GccTaskAction.Start, ptask));
                            }
                            catch (Exception exce)
                            {
                                App.Log.WriteLine(exce.Message);
                                App.Log.WriteLine(exce.StackTrace);
                            }
                            string errlog;
                            bool success = true;
                            // A tool that cannot be started (its compiler missing) fails the task
                            // through the event, like a build error, and the batch goes on.
                            try { errlog = ptask?.Execute(); }
                            catch (Exception exce) { errlog = exce.Message; success = false; }
                            // On this path every target must exist, including .o.d files. The
                            // returned error log does not decide success; missing outputs or an
                            // exception do.
                            foreach (string target in ptask.TargetFiles)
                            {
                                if (!File.Exists(target))
                                { success = false; }
                            }
                            // The count drops before the final event, so IsWorking no longer
                            // includes this task when the handlers run.
                            Interlocked.Decrement(ref parallelworkingcount);
                            try
                            {
                                if (success)
                                {
                                    Event?.Invoke(this, new GccTaskEventArgs(Enum_GccTaskAction.Done, ptask) { ErrorLog = errlog });
                                }
                                else
                                {
                                    Event?.Invoke(this, new GccTaskEventArgs(Enum_GccTaskAction.Failed, ptask) { ErrorLog = errlog });
                                }
                            }
                            catch (Exception exce)
                            {
                                App.Log.WriteLine(exce.Message);
                                App.Log.WriteLine(exce.StackTrace);
                            }
                        });
                    }
                    catch (Exception exce)
                    {
                        App.Log.WriteLine(exce.Message);
                        App.Log.WriteLine(exce.StackTrace);
                    }
                }
            }
            catch (Exception exce)
            {
                throw exce;
            }
            #endregion
            try
            {
                if (task != null)
                {
                    try
                    {
                        // Handler errors on the serial path are logged the same way and do not
                        // prevent Execute.
                        Event?.Invoke(this, new GccTaskEventArgs(Enum_GccTaskAction.Start, task));
                    }
                    catch (Exception exce)
                    {
                        App.Log.WriteLine(exce.Message);
                        App.Log.WriteLine(exce.StackTrace);
                    }
                    string errlog = null;
                    bool success = true;
                    // The serial task runs under this instance's monitor, so anything else locking
                    // this CompileSystem waits for it to finish. A tool that cannot be started
                    // fails the task through the event, as on the parallel path.
                    lock (this)
                    {
                        try { errlog = task?.Execute(); }
                        catch (Exception exce) { errlog = exce.Message; success = false; }
                    }
                    // Dependency outputs ending in .o.d are not required here. Any other missing
                    // target turns an Execute that returned normally into Failed.
                    foreach (string target in task.TargetFiles)
                    {
                        if (target.EndsWith(".o.d", StringComparison.CurrentCultureIgnoreCase))
                        { continue; }
                        if (!File.Exists(target))
                        { success = false; }
                    }
                    // Cleared before the Done or Failed event, so handlers see IsWorking without
                    // this task.
                    isworking = false;
                    try
                    {
                        if (success)
                        {
                            Event?.Invoke(this, new GccTaskEventArgs(Enum_GccTaskAction.Done, task) { ErrorLog = errlog });
                        }
                        else
                        {
                            Event?.Invoke(this, new GccTaskEventArgs(Enum_GccTaskAction.Failed, task) { ErrorLog = errlog });
                        }
                    }
                    catch (Exception exce)
                    {
                        App.Log.WriteLine(exce.Message);
                        App.Log.WriteLine(exce.StackTrace);
                    }
                    task = null;
                }
            }
            catch (Exception exce)
            {
                throw exce;
            }
            // Both counters are reset again once the batch and the serial task are finished.
            isworking = false;
            parallelworkingcount = 0;
            
        }
        #endregion
        #region danglings
        /// <summary>
        /// Empties the queue and snapshots the serial task and the parallel batch under the lock,
        /// then calls Kill on them after the lock is released, so Kill never runs while the spin
        /// lock is held. Tasks that were only queued are dropped without any event.
        /// </summary>
        public void Clear()
        {
            IGccTask[] ptasks_2 = new IGccTask[0];
            bool enter = false;
            spinlock.Enter(ref enter);
            IGccTask tasktokill = task;
            ptasks_2 = ptasks.ToArray();
            workqueue.Clear();
            if (enter)
            { spinlock.Exit(); }
            if (tasktokill != null)
            { tasktokill.Kill(); }
            foreach (IGccTask ptask in ptasks_2)
            {
                ptask?.Kill();
            }
        }
        /// <summary>
        /// Changed with Interlocked inside a batch, but Handle also sets it to 0 directly at the
        /// start and end of each pass.
        /// </summary>
        private int parallelworkingcount = 0;
        /// <summary>
        /// Appends in FIFO order, with no duplicate or null check.
        /// </summary>
        public void Add(IGccTask task)
        {
            bool enter = false;
            spinlock.Enter(ref enter);
            workqueue.Enqueue(task);
            if (enter)
            { spinlock.Exit(); }
        }
        /// <summary>
        /// All the Open variants share one lazily created GccMapper and reload it in place, so each
        /// load replaces the map loaded by the previous call. This variant loads from the current
        /// project with the user flag false; OpenUserMapper passes true.
        /// </summary>
        public void OpenMapper()
        {
            if (mapper == null)
            { mapper = new GccMapper(); }
            mapper.LoadMapFromProject(App.MC.Pro, false);
        }
        public void OpenMapper(Version version)
        {
            if (mapper == null)
            { mapper = new GccMapper(); }
            mapper.LoadMapFromVersion(version);
        }
        /// <summary>
        /// Returns whatever LoadMapFromDevCode reports for that device code.
        /// </summary>
        public bool OpenDevCodeMapper(int devcode)
        {
            if (mapper == null)
            { mapper = new GccMapper(); }
            return mapper.LoadMapFromDevCode(devcode);
        }
        public void OpenUserMapper()
        {
            if (mapper == null)
            { mapper = new GccMapper(); }
            mapper.LoadMapFromProject(App.MC.Pro, true);
        }
        /// <summary>
        /// Disposing and nulling the mapper makes the next Open call create a new one.
        /// </summary>
        public void CloseMapper()
        {
            mapper?.Dispose();
            mapper = null;
        }
        #endregion
        #region implement of ICppCompileSystem
        public string GetBuildingDirectory()
        {
            return Dir_Build;
        }
        public string GetDownloadDirectory()
        {
            return Dir_DownG;
        }
        public ICompileAuxFilesManager CreateAuxFilesManager(string prefix, string suffix)
        {
            return new CompileAuxFilesManager(prefix, suffix);
        }
        /// <summary>
        /// The compiler is chosen from the platform of the open project's device, not from dev.
        /// With no project, device or CPU, the ARM gcc is used.
        /// </summary>
        public IGccTask CreateGccTask(IDevice dev)
        {
            if (App.MC.Pro?.Device?.Cpu?.Platform == Enum_DeviceCpuPlatform.Linux)
            { return new GccTask(dev, Linux_GCC); }
            return new GccTask(dev, Arm_GCC);
        }
        public IGccTask CreateLinuxGccTask(IDevice dev)
        {
            return new GccTask(dev, Linux_GCC);
        }
        public IGccTask CreateGccTask(IDevice dev, IDeviceCpu cpu)
        {
            // A CPU with its own LadderGcc uses that compiler; otherwise a Linux CPU falls back to
            // CreateLinuxGccTask and any other CPU to the ARM compiler.
            if (!string.IsNullOrEmpty(cpu?.LadderGcc))
            { return new GccTask(dev, cpu.LadderGcc); }
            if (cpu?.Platform == Enum_DeviceCpuPlatform.Linux) return CreateLinuxGccTask(dev);
            return new GccTask(dev, Arm_GCC);
        }
        /// <summary>
        /// Builds a compile task from cpu.LadderConfigs in their order. InputC, OutputO and
        /// OutputDep entries become flag-less arguments bound by index to cfile, ofile and dfile,
        /// so the config decides where each file appears; every other entry applies itself. FI is
        /// the file's index in SourceFiles and FO its index in TargetFiles, with -1 for none. If no
        /// InputC or OutputO slot took a file, "-c cfile" or "-o ofile" is appended at the end. The
        /// dependency file has no such fallback.
        /// </summary>
        public IGccTask CreateGccCODTask(IDevice dev, string cfile, string ofile, string dfile)
        {
            IDeviceCpu cpu = dev.Cpu;
            // Goes through App.MC.Cpl rather than this instance, so the compiler comes from
            // cpu.LadderGcc or the CPU platform.
            GccTask gcctask = App.MC.Cpl.CreateGccTask(dev, cpu) as GccTask;
            GccArg arg_c = null;
            GccArg arg_o = null;
            GccArg arg_dep = null;
            foreach (IDeviceCpuGccConfig config in cpu.LadderConfigs)
            {
                // With cfile empty, an InputC entry does not bind a file and falls through to
                // config.Apply.
                if (config.E == Enum_DeviceCpuGccConfig.InputC && !string.IsNullOrEmpty(cfile))
                {
                    // FI is read before the Add, so it is the new file's index: 0 for the first
                    // source.
                    arg_c = new GccArg(gcctask, string.Empty) { FI = gcctask.SourceFiles.Count(), FO = -1 };
                    gcctask.SourceFiles.Add(cfile);
                    gcctask.Args.Add(arg_c);
                }
                else if (config.E == Enum_DeviceCpuGccConfig.OutputO && !string.IsNullOrEmpty(ofile))
                {
                    arg_o = new GccArg(gcctask, string.Empty) { FI = -1, FO = gcctask.TargetFiles.Count() };
                    gcctask.TargetFiles.Add(ofile);
                    gcctask.Args.Add(arg_o);
                }
                else if (config.E == Enum_DeviceCpuGccConfig.OutputDep && !string.IsNullOrEmpty(dfile))
                {
                    arg_dep = new GccArg(gcctask, string.Empty) { FI = -1, FO = gcctask.TargetFiles.Count() };
                    gcctask.TargetFiles.Add(dfile);
                    gcctask.Args.Add(arg_dep);
                }
                else
                {
                    config.Apply(gcctask, false);
                }
            }
            if (arg_c == null && !string.IsNullOrEmpty(cfile))
            {
                arg_c = new GccArg(gcctask, "-c") { FI = gcctask.SourceFiles.Count(), FO = -1 };
                gcctask.SourceFiles.Add(cfile);
                gcctask.Args.Add(arg_c);
            }
            if (arg_o == null && !string.IsNullOrEmpty(ofile))
            {
                arg_o = new GccArg(gcctask, "-o") { FI = -1, FO = gcctask.TargetFiles.Count() };
                gcctask.TargetFiles.Add(ofile);
                gcctask.Args.Add(arg_o);
            }
            return gcctask;
        }
        /// <summary>
        /// Builds a task that compiles a C file to assembly. Every file slot and the text flags
        /// -MD, -MT, -MF, -S, -c and -o are dropped from the CPU configs; they are compared after
        /// trimming and ignoring case, so a bare "-O" or "-C" entry is dropped as well. The method
        /// then appends GccArg.S, "-c cfile" and "-o sfile" in that order.
        /// </summary>
        public IGccTask CreateGccCSTask(IDevice dev, string cfile, string sfile)
        {
            IDeviceCpu cpu = dev.Cpu;
            GccTask gcctask = App.MC.Cpl.CreateGccTask(dev, cpu) as GccTask;
            GccArg arg_c = null;
            GccArg arg_o = null;
            foreach (IDeviceCpuGccConfig config in cpu.LadderConfigs)
            {
                if (config.E == Enum_DeviceCpuGccConfig.InputC)
                    continue;
                if (config.E == Enum_DeviceCpuGccConfig.OutputDep)
                    continue;
                if (config.E == Enum_DeviceCpuGccConfig.OutputO)
                    continue;
                if (config.E == Enum_DeviceCpuGccConfig.Text && !string.IsNullOrEmpty(config.Text) && config.Text.Trim().Equals("-MD", StringComparison.CurrentCultureIgnoreCase))
                    continue;
                if (config.E == Enum_DeviceCpuGccConfig.Text && !string.IsNullOrEmpty(config.Text) && config.Text.Trim().Equals("-MT", StringComparison.CurrentCultureIgnoreCase))
                    continue;
                if (config.E == Enum_DeviceCpuGccConfig.Text && !string.IsNullOrEmpty(config.Text) && config.Text.Trim().Equals("-MF", StringComparison.CurrentCultureIgnoreCase))
                    continue;
                if (config.E == Enum_DeviceCpuGccConfig.Text && !string.IsNullOrEmpty(config.Text) && config.Text.Trim().Equals("-S", StringComparison.CurrentCultureIgnoreCase))
                    continue;
                if (config.E == Enum_DeviceCpuGccConfig.Text && !string.IsNullOrEmpty(config.Text) && config.Text.Trim().Equals("-c", StringComparison.CurrentCultureIgnoreCase))
                    continue;
                if (config.E == Enum_DeviceCpuGccConfig.Text && !string.IsNullOrEmpty(config.Text) && config.Text.Trim().Equals("-o", StringComparison.CurrentCultureIgnoreCase))
                    continue;
                config.Apply(gcctask, false);
            }
            // Unlike the COD and SOD builders, the files here are added unconditionally, even when
            // empty.
            gcctask.Args.Add(GccArg.S);
            arg_c = new GccArg(gcctask, "-c") { FI = gcctask.SourceFiles.Count(), FO = -1 };
            gcctask.SourceFiles.Add(cfile);
            gcctask.Args.Add(arg_c);
            arg_o = new GccArg(gcctask, "-o") { FI = -1, FO = gcctask.TargetFiles.Count() };
            gcctask.TargetFiles.Add(sfile);
            gcctask.Args.Add(arg_o);
            return gcctask;
        }
        /// <summary>
        /// Same layout as CreateGccCODTask, with the assembly file bound to the InputC slot.
        /// Configs are applied in order, file slots are bound by index, and "-c" or "-o" is
        /// appended only when no slot took that file.
        /// </summary>
        public IGccTask CreateGccSODTask(IDevice dev, string sfile, string ofile, string dfile)
        {
            IDeviceCpu cpu = dev.Cpu;
            GccTask gcctask = App.MC.Cpl.CreateGccTask(dev, cpu) as GccTask;
            GccArg arg_c = null;
            GccArg arg_o = null;
            GccArg arg_dep = null;
            foreach (IDeviceCpuGccConfig config in cpu.LadderConfigs)
            {
                if (config.E == Enum_DeviceCpuGccConfig.InputC && !string.IsNullOrEmpty(sfile))
                {
                    arg_c = new GccArg(gcctask, string.Empty) { FI = gcctask.SourceFiles.Count(), FO = -1 };
                    gcctask.SourceFiles.Add(sfile);
                    gcctask.Args.Add(arg_c);
                }
                else if (config.E == Enum_DeviceCpuGccConfig.OutputO && !string.IsNullOrEmpty(ofile))
                {
                    arg_o = new GccArg(gcctask, string.Empty) { FI = -1, FO = gcctask.TargetFiles.Count() };
                    gcctask.TargetFiles.Add(ofile);
                    gcctask.Args.Add(arg_o);
                }
                else if (config.E == Enum_DeviceCpuGccConfig.OutputDep && !string.IsNullOrEmpty(dfile))
                {
                    arg_dep = new GccArg(gcctask, string.Empty) { FI = -1, FO = gcctask.TargetFiles.Count() };
                    gcctask.TargetFiles.Add(dfile);
                    gcctask.Args.Add(arg_dep);
                }
                else
                {
                    config.Apply(gcctask, false);
                }
            }
            if (arg_c == null && !string.IsNullOrEmpty(sfile))
            {
                arg_c = new GccArg(gcctask, "-c") { FI = gcctask.SourceFiles.Count(), FO = -1 };
                gcctask.SourceFiles.Add(sfile);
                gcctask.Args.Add(arg_c);
            }
            if (arg_o == null && !string.IsNullOrEmpty(ofile))
            {
                arg_o = new GccArg(gcctask, "-o") { FI = -1, FO = gcctask.TargetFiles.Count() };
                gcctask.TargetFiles.Add(ofile);
                gcctask.Args.Add(arg_o);
            }
            return gcctask;
        }
        /// <summary>
        /// Only HPM devices get a builder. Each call loads its own GccMapper from App.Version_Iap,
        /// separate from the shared mapper field. Other devices get null.
        /// </summary>
        public ISCodeBuilder CreateSCodeBuilder(IDevice device, string sfile)
        { 
            if (device.IsHPM)
            {
                GccMapper mapper = new GccMapper();
                mapper.LoadMapFromVersion(App.Version_Iap);
                return new Draverio.Core.Compile.HPM.HPM_SCodeBuilder(mapper);
            }
            return null;
        }
        /// <summary>
        /// Always uses the ARM objcopy. The overload with a CPU switches to cpu.FinalLinker when
        /// that is set.
        /// </summary>
        public IGccTask CreateObjCopyTask(IDevice dev)
        {
            return new GccTask(dev, Arm_OBJCOPY);
        }
        public IGccTask CreateObjCopyTask(IDevice dev, IDeviceCpu cpu)
        {
            if (!string.IsNullOrEmpty(cpu?.FinalLinker))
            { return new GccTask(dev, cpu.FinalLinker); }
            return CreateObjCopyTask(dev);
        }
        public IGccTask CreateToolTask(IDevice dev, string filename)
        {
            return new GccTask(dev, filename);
        }
        /// <summary>
        /// The cast requires task to be a GccTask; any other IGccTask implementation throws
        /// InvalidCastException.
        /// </summary>
        public IGccArg CreateGccArg(IGccTask task, string flag)
        {
            return new GccArg((GccTask)task, flag);
        }
        public IGccArg CreateGccArg(IGccTask task, string flag, int fi, int fo)
        {
            return new GccArg((GccTask)task, flag) { FI = fi, FO = fo };
        }
        /// <summary>
        /// These explicit members forward to the static GccArg members of the same names.
        /// </summary>
        IGccArg ICompileSystem.Empty => GccArg.Empty;
        IGccArg ICompileSystem.Nostartfiles => GccArg.Nostartfiles;
        IGccArg ICompileSystem.L => GccArg.L;
        IGccArg ICompileSystem.O => GccArg.O;
        IGccArg ICompileSystem.T => GccArg.T;
        IGccArg ICompileSystem.Lib_Ldscripts => GccArg.Lib_Ldscripts;
        IGccArg ICompileSystem.XLinker => GccArg.XLinker;
        IGccArg ICompileSystem.GC_Sections => GccArg.GC_Sections;
        IGccArg ICompileSystem.U_Printf_Float => GccArg.U_Printf_Float;
        IGccArg ICompileSystem.Specs_Nano => GccArg.Specs_Nano;
        IGccArg ICompileSystem.Wl_Whole_Archive => GccArg.Wl_Whole_Archive;
        IGccArg ICompileSystem.Wl_No_Whole_Archive => GccArg.Wl_No_Whole_Archive;
        IGccArg ICompileSystem.Lib_Freertos => GccArg.Lib_Freertos;
        IGccArg ICompileSystem.Lib_Lwip => GccArg.Lib_Lwip;
        IGccArg ICompileSystem.Lm => GccArg.Lm;
        IGccArg ICompileSystem.O_Binary => GccArg.O_Binary;
        bool ICompileSystem.OptimizeFlashFixed => OptimizeFlashFixed;

        /// <summary>
        /// Builds a semicolon-separated search list. An HPM device gets the nds32le toolchain bin
        /// and the cygwin bin; any other device, or null, gets Compiler\arm\bin. The
        /// device-independent list follows. Example on 64-bit Windows with App.Path "C:\App":
        /// "C:\App\Compiler\arm\bin;C:\App;C:\Windows\SysWOW64;C:\Windows\system32;C:\Windows".
        /// </summary>
        public static string GetSharedLibsPath(IDevice dev)
        {
            StringBuilder sb = new StringBuilder();
            string regsplit = App.Path;
            if (dev != null && dev.IsHPM)
            {
                string pathnds = Path.Combine(regsplit, "Compiler", "HPM_REF", "SDK", "nds32le-elf-mculib-v5d", "bin");
                string pathcyw = Path.Combine(regsplit, "Compiler", "HPM_REF", "SDK", "cygwin", "bin");
                sb.Append(pathnds); sb.Append(";");
                sb.Append(pathcyw);
            }
            else
            {
                string path = System.IO.Path.Combine(regsplit, "Compiler", "arm", "bin");
                sb.Append(path);
            }
            sb.Append(";");
            sb.Append(GetSharedLibsPath());
            return sb.ToString();
        }
        /// <summary>
        /// Lists App.Path, the 32-bit system folder, the system folder, and the parent of the first
        /// of those two that was found. Folders that cannot be read are skipped, so no empty
        /// entries appear.
        /// </summary>
        public static string GetSharedLibsPath()
        {
            StringBuilder sb = new StringBuilder();
            string regsplit = App.Path;
            //shared folder
            sb.Append(regsplit);
            //other windows-directories
            string paths86 = null;
            try { paths86 = Environment.GetFolderPath(Environment.SpecialFolder.SystemX86); } catch (Exception) { }
            if (!string.IsNullOrEmpty(paths86))
            {
                sb.Append(";");
                sb.Append(paths86);
            }
            string pathssys = null;
            try { pathssys = Environment.GetFolderPath(Environment.SpecialFolder.System); } catch (Exception) { }
            if (!string.IsNullOrEmpty(pathssys))
            {
                sb.Append(";");
                sb.Append(pathssys);
            }
            string pathsuap = null;
            if (!string.IsNullOrEmpty(paths86))
            {
                // On 64-bit Windows the parent of SysWOW64 is the Windows folder itself.
                pathsuap = System.IO.Path.GetDirectoryName(paths86);
            }
            else if (!string.IsNullOrEmpty(pathssys))
            {
                pathsuap = System.IO.Path.GetDirectoryName(pathssys);
            }
            if (!string.IsNullOrEmpty(pathsuap))
            {
                sb.Append(";");
                sb.Append(pathsuap);
            }
            //return
            return sb.ToString();
        }

        string ICompileSystem.GetSharedLibsPath(IDevice dev)
        {
            return GetSharedLibsPath(dev);
        }
        string ICompileSystem.GetSharedLibsPath()
        {
            return GetSharedLibsPath();
        }

        /// <summary>
        /// Reads the first table, as usermode false.
        /// </summary>
        string ICompileSystem.GetSharedAppsPath(string symbol)
        {
            return ((ICompileSystem)this).GetSharedAppsPath(symbol, false);
        }

        /// <summary>
        /// Uses the second table when usermode is true and the first otherwise. An unknown symbol
        /// gives an empty string; found bytes pass through FFT.MagAdjustor and are decoded as
        /// UTF-8.
        /// </summary>
        string ICompileSystem.GetSharedAppsPath(string symbol, bool usermode)
        {
            byte[] bytes;
            if (!(usermode ? NDS_IQR_Entries_2 : NDS_IQR_Entries).TryGetValue(symbol, out bytes))
            { return string.Empty; }
            byte[] bs = FFT.FFT.MagAdjustor(bytes);
            return Encoding.UTF8.GetString(bs);
        }

        /// <summary>
        /// Stores the UTF-8 bytes of path after FFT.MagAmplifer, always in the second table. The
        /// Reloaded flag is raised only when the symbol is new or its stored bytes differ element
        /// by element, so setting the same path again leaves the flag unchanged.
        /// </summary>
        void ICompileSystem.SetSharedAppsPath(string symbol, string path)
        {
            byte[] pval = FFT.FFT.MagAmplifer(Encoding.UTF8.GetBytes(path));
            byte[] cval;
            if (!NDS_IQR_Entries_2.TryGetValue(symbol, out cval))
            {
                NDS_IQR_Entries_2.Add(symbol, pval);
                NDS_IQR_Entries_Reloaded = true;
            }
            else if (cval == null || !cval.SequenceEqual(pval))
            {
                NDS_IQR_Entries_2[symbol] = pval;
                NDS_IQR_Entries_Reloaded = true;
            }
        }

        /// <summary>
        /// One string per list entry, in list order, decoded the same way as GetSharedAppsPath.
        /// </summary>
        string[] ICompileSystem.GetSharedAppsDirectories()
        {
            List<string> paths = new List<string>();
            foreach (byte[] bs in NDS_MCULib_BOMs)
            {
                paths.Add(Encoding.UTF8.GetString(FFT.FFT.MagAdjustor(bs)));
            }
            return paths.ToArray();
        }

        /// <summary>
        /// Writes a fixed binary layout that CheckoutRTOS reads back in the same order. For each
        /// table there is an Int32 count, then for every entry a length-prefixed key string, an
        /// Int32 byte count and the bytes. The list follows as an Int32 count and length-plus-bytes
        /// per entry. File.Create overwrites any existing file.
        /// </summary>
        public static void DumplicateRTOS(string filename)
        {
            try
            {
                using(FileStream fs = File.Create(filename))
                {
                    using (BinaryWriter bw = new BinaryWriter(fs))
                    {
                        bw.Write(NDS_IQR_Entries.Count);
                        foreach (string key in NDS_IQR_Entries.Keys)
                        {
                            byte[] bytes = NDS_IQR_Entries[key];
                            bw.Write(key);
                            bw.Write(bytes.Length);
                            bw.Write(bytes);
                        }
                        bw.Write(NDS_IQR_Entries_2.Count);
                        foreach (string key in NDS_IQR_Entries_2.Keys)
                        {
                            byte[] bytes = NDS_IQR_Entries_2[key];
                            bw.Write(key);
                            bw.Write(bytes.Length);
                            bw.Write(bytes);
                        }
                        bw.Write(NDS_MCULib_BOMs.Count);
                        foreach (byte[] bs in NDS_MCULib_BOMs)
                        {
                            bw.Write(bs.Length);
                            bw.Write(bs);
                        }
                    }
                }

                // The flag is cleared only after the whole write has succeeded. Any error is
                // swallowed and leaves the flag unchanged.
                NDS_IQR_Entries_Reloaded = false;
            }
            catch(Exception)
            {

            }
        }
        /// <summary>
        /// Reads the layout DumplicateRTOS writes. Table entries are merged: keys from the file
        /// overwrite the same keys in memory and other keys stay. Errors are swallowed, so a
        /// truncated file leaves in place whatever was read before the failure. The Reloaded flag
        /// is not touched.
        /// </summary>
        public static void CheckoutRTOS(string filename)
        {
            try
            {
                using (FileStream fs = File.OpenRead(filename))
                {
                    using (BinaryReader br = new BinaryReader(fs))
                    {
                        int count = br.ReadInt32();
                        // count-- > 0 runs exactly count times, and a zero or negative count reads
                        // nothing.
                        while (count-- > 0)
                        {
                            string key = br.ReadString();
                            int bytesc = br.ReadInt32();
                            byte[] bytes = br.ReadBytes(bytesc);
                            NDS_IQR_Entries[key] = bytes;
                        }
                        count = br.ReadInt32();
                        while (count-- > 0)
                        {
                            string key = br.ReadString();
                            int bytesc = br.ReadInt32();
                            byte[] bytes = br.ReadBytes(bytesc);
                            NDS_IQR_Entries_2[key] = bytes;
                        }
                        count = br.ReadInt32();
                        // The list is cleared only after its count has been read, so a failure
                        // earlier in the file keeps the old list.
                        NDS_MCULib_BOMs.Clear();
                        while (count-- > 0)
                        {
                            int bytesc = br.ReadInt32();
                            byte[] bytes = br.ReadBytes(bytesc);
                            NDS_MCULib_BOMs.Add(bytes);
                        }
                    }
                }
            }
            catch(Exception)
            {

            }
        }
        #endregion
    }
}
