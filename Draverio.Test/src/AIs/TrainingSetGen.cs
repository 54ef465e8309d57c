/*
 * Converts a folder of ladder project files into one .json export per project on a background
 * task, and separately copies already produced .json files whose names match .txt files in the
 * output folder. Exec drives the application's main core: for each candidate file it opens the
 * project, blocks on the shared AutoResetEvent until MC_ProgressEnd reports a finished
 * CompileProgress, then starts the export and blocks again. A sibling .ok marker records each
 * handled input so later runs skip it. Both operations raise Succeed when their loop completes, or
 * show the exception message on the UI thread and raise Failed.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Draverio.Test.AIs
{
    /// <summary>
    /// 产生训练集
    /// </summary>
    /// <remarks>
    /// 此类用于产出.json文件，.json文件是梯图的所有结构信息。
    /// </remarks>
    public class TrainingSetGen : IDisposable
    {
        /// <summary>
        /// Folder scanned for source projects; in MatchNatureModel it is the folder holding the
        /// .json files to copy.
        /// </summary>
        string inputdir;
        /// <summary>
        /// Folder receiving the .json exports; in MatchNatureModel its .txt files decide which
        /// exports are copied into it.
        /// </summary>
        string outputdir;
        /// <summary>
        /// Signalled by MC_ProgressEnd when a compile progress finishes; Exec resets and waits on
        /// it around each open and each export, so only one project is processed at a time.
        /// </summary>
        AutoResetEvent ev;

        public TrainingSetGen(string inputdir, string outputdir)
        {
            this.inputdir = inputdir;
            this.outputdir = outputdir;
            this.ev = new AutoResetEvent(false);
        }
        public void Dispose()
        {
            return;
        }

        #region 产出json
        public event EventHandler Succeed;
        public event EventHandler Failed;
        public void Exec()
        {
            // Runs the whole batch off the calling thread, so Exec returns at once and completion
            // is reported only through Succeed or Failed, both raised on this worker thread.
            Task.Factory.StartNew(() =>
            {
                IMainCore mc = App.MC;
                IMainWindow mw = App.MW;
                
                // Subscribed for the length of the batch and removed in the finally block, so the
                // handlers do not stay attached after success or failure.
                mc.ProgressStart += MC_ProgressStart;
                mc.ProgressEnd += MC_ProgressEnd;
                try
                {
                    if (!Directory.Exists(outputdir))
                    {
                        Directory.CreateDirectory(outputdir);
                    }
                    string[] files = Directory.GetFiles(inputdir);
                    for (int i = 0; i < files.Length; i++)
                    {
                        string file = files[i];
                        bool isgxw = file.EndsWith(".gxw", StringComparison.CurrentCultureIgnoreCase);
                        bool isssr = file.EndsWith(".ssr", StringComparison.CurrentCultureIgnoreCase);
                        bool issr3 = file.EndsWith(".sr3", StringComparison.CurrentCultureIgnoreCase);
                        // Only .gxw, .ssr and .sr3 inputs are processed, matched
                        // case-insensitively.
                        if (!isgxw && !isssr && !issr3)
                        {
                            continue;
                        }
                        // An .ssr is skipped when a same-named .sr3 or _New.sr3 sits beside it;
                        // for example plant.ssr is ignored if plant.sr3 exists, and the .sr3 is
                        // exported instead.
                        if (isssr)
                        {
                            if (File.Exists(file.Substring(0, file.Length - 4) + ".sr3")
                                || File.Exists(file.Substring(0, file.Length - 4) + "_New.sr3"))
                            {
                                continue;
                            }
                        }
                        // All three extensions are four characters long, so cutting four
                        // characters swaps the extension: line.gxw gives line.ok. An existing
                        // marker means the file was handled on an earlier run, whether it
                        // succeeded or failed.
                        string ok = file.Substring(0, file.Length - 4) + ".ok";
                        if (File.Exists(ok))
                        {
                            continue;
                        }
                        // The marker and the output are both named without the extension, so
                        // inputs that differ only by extension share them and only the first one
                        // processed is handled.
                        string filename = Path.GetFileNameWithoutExtension(file);
                        string outputfile = Path.Combine(outputdir, filename + ".json");
                        if (File.Exists(outputfile))
                        {
                            continue;
                        }
                        // Marks the currently open project as unmodified before it is replaced by
                        // the next one.
                        if (mc.Pro != null)
                        {
                            mc.Pro.IsModified = false;
                        }
                        // Reset discards any signal left from an earlier compile, so the wait ends
                        // only on progress raised after this open; if no signal arrives the wait
                        // gives up after 20 seconds and the null check below decides.
                        ev.Reset();
                        mc.OpenProject(file);
                        ev.WaitOne(20000);
                        if (mc.Pro == null)
                        {
                            // A project that failed to open still gets a marker, with the text
                            // Failed, so it is not retried.
                            File.WriteAllText(ok, "Failed");
                            continue;
                        }
                        IEnumerable<ILad> mynatures = mc.Pro.Lads;
                        if (mynatures.Count() == 0)
                        {
                            // A project with no ladders is marked Ok without writing any .json
                            // file.
                            File.WriteAllText(ok, "Ok");
                            continue;
                        }
                        ev.Reset();
                        mc.Pro.ExportPrepare(mynatures, outputfile);
                        // Unlike the open, this wait has no timeout: the loop continues only after
                        // MC_ProgressEnd sees another CompileProgress finish.
                        ev.WaitOne();
                        File.WriteAllText(ok, "Ok");
                    }
                    Succeed?.Invoke(this, new EventArgs());
                }
                catch (Exception exce)
                {
                    // Any exception ends the whole batch and leaves the remaining files
                    // unprocessed; the message box is marshalled to the UI thread while Failed is
                    // raised here on the worker thread.
                    mw.DispatcherInvoke(() =>
                    {
                        MessageBox.Show(exce.Message);
                    });
                    Failed?.Invoke(this, new EventArgs());
                }
                finally
                {
                    mc.ProgressStart -= MC_ProgressStart;
                    mc.ProgressEnd -= MC_ProgressEnd;
                }
            });
        }
        private void MC_ProgressStart(object sender, ProjectProgressEventArgs e)
        {
            return;
        }
        private void MC_ProgressEnd(object sender, ProjectProgressEventArgs e)
        {
            // Only the end of a progress whose runtime type name is exactly CompileProgress
            // releases the waiting batch; a null progress and every other kind are ignored.
            if (e.Progress == null)
            {
                return;
            }
            if (e.Progress.GetType().Name != "CompileProgress")
            {
                return;
            }
            ev.Set();
        }
        #endregion

        #region 匹配原始模型
        public void MatchNatureModel()
        {
            Task.Factory.StartNew(() =>
            {
                IMainCore mc = App.MC;
                IMainWindow mw = App.MW;
                try
                {
                    // Names, without extension, of the .txt files in the output folder; a .json in
                    // the input folder is copied only if its name is in this set.
                    HashSet<string> natures = new HashSet<string>();
                    foreach (string file in Directory.GetFiles(outputdir))
                    {
                        if (!file.EndsWith(".txt", StringComparison.CurrentCultureIgnoreCase))
                        {
                            continue;
                        }
                        string filename = Path.GetFileNameWithoutExtension(file);
                        natures.Add(filename);
                    }
                    foreach (string file in Directory.GetFiles(inputdir))
                    {
                        if (!file.EndsWith(".json", StringComparison.CurrentCultureIgnoreCase))
                        {
                            continue;
                        }
                        string filename = Path.GetFileNameWithoutExtension(file);
                        if (natures.Contains(filename))
                        {
                            string newfile = Path.Combine(outputdir, filename + ".json");
                            // Overwrites any existing .json of the same name in the output folder.
                            File.Copy(file, newfile, true);
                        }
                    }
                    Succeed?.Invoke(this, new EventArgs());
                }
                catch (Exception exce)
                {
                    mw.DispatcherInvoke(() =>
                    {
                        MessageBox.Show(exce.Message);
                    });
                    Failed?.Invoke(this, new EventArgs());
                }
            });
        }
        #endregion
    }
}
