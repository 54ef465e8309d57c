/*
 * Runs one GCC-style command line as a child process and turns its diagnostic text into result
 * objects. Arguments are gathered with AddArg. Execute joins them with spaces, starts the
 * executable with redirected streams, and polls until the process exits, Kill is requested or the
 * poll limit is reached, then returns what the process wrote to standard error. GetResults takes
 * that text and scans it in four passes: errors, warnings, undefined references grouped by
 * enclosing function, and memory region overflows. Kill only sets a flag that the Execute polling
 * loop reads, so another thread can call it while Execute runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Compile;
using Draverio.Common.Programs.Devices;

namespace Draverio.Core.Compile
{
    /// <summary>
    /// GCC 任务
    /// </summary>
    public class GccTask : IGccTask, IQList<IGccArg>
    {
        /// <summary>
        /// 项目
        /// </summary>
        private IProject pro;

        /// <summary>
        /// 设备
        /// </summary>
        private IDevice dev;

        /// <summary>
        /// 参数列表
        /// </summary>
        private List<GccArg> args;

        /// <summary>
        /// 源文件列表
        /// </summary>
        private List<string> sourcefiles;

        /// <summary>
        /// 目标文件列表
        /// </summary>
        private List<string> targetfiles;

        /// <summary>
        /// 执行文件
        /// </summary>
        private string executefile;

        /// <summary>
        /// 是否弃用
        /// </summary>
        private bool tokill;

        /// <summary>
        /// 是否临界任务
        /// </summary>
        private bool iscritical;

        /// <summary>
        /// 临时数据标记
        /// </summary>
        private object tag;

        /// <summary>
        /// 创建GCC任务
        /// </summary>
        /// <param name="dev">设备</param>
        /// <param name="_executefile">执行文件</param>
        public GccTask(IDevice dev, string _executefile)
        {
            // The project is read from App.MC.Pro once here, so a project switched later is not
            // reflected by Pro.
            this.pro = App.MC.Pro;
            this.dev = dev;
            this.args = new List<GccArg>();
            this.sourcefiles = new List<string>();
            this.targetfiles = new List<string>();
            this.executefile = _executefile;
            // Both flags start false; tokill becomes true only through Kill, and nothing in this
            // class clears it again.
            this.tokill = false;
            this.iscritical = false;
        }

        #region IDisposable 成员

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            // Each argument is disposed before the lists are cleared and every reference is
            // nulled, so the task cannot be used afterwards; members that touch args, such as
            // Count, AddArg or Execute, would then hit a null reference. The null checks let a
            // second Dispose pass without error.
            if (args != null)
            {
                foreach (GccArg arg in args)
                {
                    arg.Dispose();
                }
            }
            if (args != null) args.Clear();
            if (sourcefiles != null) sourcefiles.Clear();
            if (targetfiles != null) targetfiles.Clear();
            this.args = null;
            this.sourcefiles = null;
            this.targetfiles = null;
            this.pro = null;
            this.dev = null;
        }

        #endregion

        #region IGccTask 成员

        /// <summary>
        /// 获取项目
        /// </summary>
        public IProject Pro
        {
            get { return pro; }
        }

        /// <summary>
        /// 设备
        /// </summary>
        public IDevice Dev
        {
            get { return dev; }
            set { dev = value; }
        }

        /// <summary>
        /// 获取参数列表
        /// </summary>
        public List<GccArg> Args
        {
            // Returns the live list rather than a copy; changes made through it are what Execute
            // joins into the command line.
            get { return args; }
        }

        /// <summary>
        /// 获取源文件列表
        /// </summary>
        public IList<string> SourceFiles
        {
            get { return sourcefiles; }
        }

        /// <summary>
        /// 获取目标文件列表
        /// </summary>
        public IList<string> TargetFiles
        {
            get { return targetfiles; }
        }

        /// <summary>
        /// 获取执行文件
        /// </summary>
        public string ExecuteFile
        {
            get { return executefile; }
            set { executefile = value; }
        }

        /// <summary>
        /// 是否弃用
        /// </summary>
        public bool ToKill
        {
            // Read-only here; Kill is the only way to set it.
            get { return tokill; }
        }

        /// <summary>
        /// 是否临界任务
        /// </summary>
        public bool IsCritical
        {
            get { return iscritical; }
            set { iscritical = value; }
        }

        /// <summary>
        /// 临时数据标记
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        #endregion

        #region IQList 成员

        /// <summary>
        /// 数量
        /// </summary>
        public int Count
        {
            // Uses the LINQ Count extension over args; the value also bounds the indexer below.
            get { return args.Count(); }
        }

        /// <summary>
        /// 枚举
        /// </summary>
        /// <param name="id">下标</param>
        /// <returns>枚举</returns>
        public IGccArg this[int id]
        {
            get
            {
                // Out-of-range indexes return null instead of throwing; with 3 arguments, ids -1
                // and 3 both give null while 0 to 2 return the stored argument.
                if (id < 0 || id >= Count) return null;
                return args[id];
            }
        }

        #endregion

        #region IGccTask 成员

        /// <summary>
        /// 添加参数
        /// </summary>
        /// <param name="arg">参数</param>
        public void AddArg(IGccArg arg)
        {
            // The cast throws InvalidCastException for any IGccArg implementation that is not a
            // GccArg, because args only stores that concrete type.
            this.args.Add((GccArg)arg);
        }

        /// <summary>
        /// 执行编译任务
        /// </summary>
        /// <returns>执行数据</returns>
        public string Execute()
        {
            // 计数器初始化
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // 打开编译进程
            Process p = new Process();
            StringBuilder sb = new StringBuilder();
            int errcount = 0;
            string data = null;
            foreach (GccArg arg in args)
            {
                // Each argument is appended through its ToString text followed by a space, so
                // arguments a, b, c give "a b c " with a trailing space; no quoting is added, so
                // an argument containing spaces must carry its own quotes.
                sb.Append(arg);
                sb.Append(" ");
            }
            // Redirecting the streams requires UseShellExecute to be false, as set below;
            // CreateNoWindow keeps a console window from appearing.
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.FileName = executefile;
            p.StartInfo.Arguments = sb.ToString();
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.CreateNoWindow = true;
            // Relative paths in the arguments resolve against App.Path, not this process's current
            // directory.
            p.StartInfo.WorkingDirectory = App.Path;
            
            // 发现中文↓
            if (sb.ToString().Any((code) => (code >= 0x4E00 && code <= 0x9FFF)))
            {
                // The test looks for any character in the CJK Unified Ideographs range U+4E00 to
                // U+9FFF. When one occurs, both streams are decoded as UTF-8 and the child gets a
                // zh_CN.UTF-8 locale; otherwise the default encodings and the inherited locale are
                // kept.
                p.StartInfo.StandardErrorEncoding = System.Text.Encoding.UTF8;
                p.StartInfo.StandardOutputEncoding = System.Text.Encoding.UTF8;
                p.StartInfo.EnvironmentVariables["LANG"] = "zh_CN.UTF-8";
                p.StartInfo.EnvironmentVariables["LC_ALL"] = "zh_CN.UTF-8";
            }

            // 查找系统库路径
            p.StartInfo.EnvironmentVariables["Path"] = CompileSystem.GetSharedLibsPath(this.dev);
            // 显示参数
            App.Log.WriteDate("{0} {1}", p.StartInfo.FileName, p.StartInfo.Arguments);

            // 清除缓冲区
            sb.Clear();
            // 启动进程
            p.Start();
            // Both streams are read in the background so that neither pipe can fill up while the
            // loop waits.
            var errread = p.StandardError.ReadToEndAsync();
            var outread = p.StandardOutput.ReadToEndAsync();
            // Polls every 10 ms. errcount counts the polls, so the break after more than 1000 of
            // them comes after roughly ten seconds of sleeping. A pending Kill ends the process
            // and the loop at the next poll.
            while (!p.HasExited)
            {
                if (tokill)
                {
                    // Killing only stops the polling early; the reads and WaitForExit after the
                    // loop still run, and whatever standard error text was written is returned.
                    p.Kill();
                    break;
                }

                // 获取输出
                // Output is collected by the background reads after the loop.

                // 等待
                System.Threading.Thread.Sleep(10);
                // 看一下是不是超时
                if ((++errcount) > 1000) break;
            }
            // These reads pick up output left after the process exits or the loop breaks.
            // Standard output only goes to Trace. The returned text is built from standard
            // error alone, which is where GCC writes its diagnostics.
            sb.Append(errread.Result);
            // Result blocks until the child closes the stream, so these lines wait for its output
            // to finish even when the loop stopped at its poll limit.
            data = outread.Result;
            if (!string.IsNullOrEmpty(data))
            {
                Trace.Write(data);
            }

            // 等待完全结束
            p.WaitForExit();
            // Close releases the Process resources; the text to return is already held in sb.
            p.Close();
            // 获取GCC输出内容
            App.Log.WriteDate("{0}", sb.ToString());

            sw.Stop();

            // An empty string is returned when nothing was written to standard error.
            return sb.ToString();
        }

        /// <summary>
        /// 匹配错误的正则表达式
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex Regex_Error = new System.Text.RegularExpressions.Regex(
            "([^:]+):([0-9]+):([0-9]+): (error|fatal error): ([^\\r\\n]+)", System.Text.RegularExpressions.RegexOptions.Compiled);

        /// <summary>
        /// 匹配警告的正则表达式
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex Regex_Warning = new System.Text.RegularExpressions.Regex(
            "([^:]+):([0-9]+):([0-9]+): warning: ([^\\r\\n]+)", System.Text.RegularExpressions.RegexOptions.Compiled);

        /// <summary>
        /// 匹配发现地点的正则表达式
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex Regex_Note = new System.Text.RegularExpressions.Regex(
            "([^:]+):([0-9]+):([0-9]+): note:", System.Text.RegularExpressions.RegexOptions.Compiled);

        /// <summary>
        /// 匹配所在函数的正则表达式
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex Regex_InFunction = new System.Text.RegularExpressions.Regex(
            "([^:]+): In function [`'](.+)':", System.Text.RegularExpressions.RegexOptions.Compiled);

        /// <summary>
        /// 匹配未定义的引用的正则表达式
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex Regex_UndefRefer = new System.Text.RegularExpressions.Regex(
            "([^:]+):([^:]+): (undefined reference to [`']([^']+)')", System.Text.RegularExpressions.RegexOptions.Compiled);

        /// <summary>
        /// 匹配空间不足的情况的正则表达式
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex Regex_Overflow = new System.Text.RegularExpressions.Regex(
            "region `([^']+)' overflowed by ([0-9]+) bytes", System.Text.RegularExpressions.RegexOptions.Compiled);

        /// <summary>
        /// 获取编译结果
        /// </summary>
        /// <param name="errorlog">错误输出</param>
        /// <returns>编译结果</returns>
        public IList<IGccResult> GetResults( string errorlog)
        {
            // The stopwatch and last only time the console messages; each message shows the
            // milliseconds since the previous find.
            Stopwatch sw = new Stopwatch();
            sw.Start();
            long last = sw.ElapsedMilliseconds;
            List<IGccResult> list = new List<IGccResult>();
            // Splitting on '\n' alone leaves a trailing '\r' on CRLF output; the message groups
            // stop before \r and \n, and the Trim calls below remove leftover spaces. A null log
            // throws here.
            string[] datalines = errorlog.Split('\n');
            System.Text.RegularExpressions.Match match = null;
            System.Text.RegularExpressions.Match note = null;

            // 错误匹配
            for (int i=0;i< datalines.Length;i++)
            {
                match = Regex_Error.Match(datalines[i]);
                if (match != null && match.Success)
                {
                    string message = match.Groups[5].Value;
                    int line = 0, column = 0, noteline = 0, notecolumn = 0;
                    // TryParse leaves 0 when a number does not fit in an int, so 0 also stands for
                    // an unknown position.
                    int.TryParse(match.Groups[2].Value, out line);
                    int.TryParse(match.Groups[3].Value, out column);

                    // 尝试获取发现的地方
                    for (int j = i+1; j < i+5; j++)
                    {
                        // Only the next four lines (i+1 to i+4) are searched for a note, and the
                        // first note found wins; with no note, NoteLine and NoteColumn stay 0.
                        if (j >= datalines.Length) break;
                        note = Regex_Note.Match(datalines[j]);
                        if (note != null && note.Success)
                        {
                            int.TryParse(note.Groups[2].Value, out noteline);
                            int.TryParse(note.Groups[3].Value, out notecolumn);
                            break;
                        }
                    }

                    GccResult gr = new GccResult();
                    gr.E = Enum_GccResult.Error;
                    gr.Message = message.Trim();
                    gr.Line = line;
                    gr.Column = column;
                    gr.NoteLine = noteline;
                    gr.NoteColumn = notecolumn;
                    list.Add(gr);
                    Console.WriteLine("({0} ms) found error : {1}", sw.ElapsedMilliseconds - last, message);
                    last = sw.ElapsedMilliseconds;
                }
            }

            // 警告匹配
            for (int i = 0; i < datalines.Length; i++)
            {
                // This second pass over the same lines adds warnings after every error, so the
                // list is grouped by kind rather than kept in log order. The text is group 4 here
                // because the warning pattern has no kind group.
                match = Regex_Warning.Match(datalines[i]);
                if (match != null && match.Success)
                {
                    string message = match.Groups[4].Value;
                    int line = 0, column = 0, noteline = 0, notecolumn = 0;
                    int.TryParse(match.Groups[2].Value, out line);
                    int.TryParse(match.Groups[3].Value, out column);

                    // 尝试获取发现的地方
                    for (int j = i + 1; j < i + 5; j++)
                    {
                        // The note search works as in the error pass: up to four following lines,
                        // first match only.
                        if (j >= datalines.Length) break;
                        note = Regex_Note.Match(datalines[j]);
                        if (note != null && note.Success)
                        {
                            int.TryParse(note.Groups[2].Value, out noteline);
                            int.TryParse(note.Groups[3].Value, out notecolumn);
                            break;
                        }
                    }

                    GccResult gr = new GccResult();
                    gr.E = Enum_GccResult.Warning;
                    gr.Message = message.Trim();
                    gr.Line = line;
                    gr.Column = column;
                    gr.NoteLine = noteline;
                    gr.NoteColumn = notecolumn;
                    list.Add(gr);
                    Console.WriteLine("({0} ms) found warning : {1}", sw.ElapsedMilliseconds - last, message);
                    last = sw.ElapsedMilliseconds;
                }
            }

            // 未定义的引用
            match = Regex_InFunction.Match(errorlog);
            // Each "In function" header opens a section that ends where the next header starts, or
            // at the end of the log for the last one; with headers at offsets 100 and 400, the
            // first header gets the references found from 100 to 399. A reference before the first
            // header is not reported.
            while (match != null && match.Success)
            {
                string findex = match.Groups[2].Value;

                // 转换为原本的函数名
                findex = FbkCCodeBuilder.ConvertCTypeBack(findex, false);

                // 匹配下一个
                System.Text.RegularExpressions.Match next = match.NextMatch();
                // next is found before the inner loop so that its Index can bound the reference
                // search, and it becomes the following header at the end of this iteration.
                int noteindex = (next != null && next.Success) ? next.Index : errorlog.Length;

                // 匹配未定义的引用
                note = Regex_UndefRefer.Match(errorlog, match.Index);
                while (note != null && note.Success)
                {
                    if (note.Index >= noteindex) break;

                    // Group 3 holds the whole "undefined reference to ..." phrase used as the
                    // message, and group 4 holds only the symbol; the symbol and the enclosing
                    // function both go through ConvertCTypeBack with false.
                    string ff = note.Groups[4].Value;

                    // 转换为原本的函数名
                    ff = FbkCCodeBuilder.ConvertCTypeBack(ff, false);

                    // 创建结果
                    GccResult gr = new GccResult();
                    gr.E = Enum_GccResult.UndefinedReference;
                    gr.Message = note.Groups[3].Value.Trim();
                    gr.Function = findex;
                    gr.Reference = ff;
                    list.Add(gr);

                    note = note.NextMatch();
                }
                match = next;
            }

            // 空间不足匹配
            match = Regex_Overflow.Match(errorlog);
            // Searches the whole log rather than single lines; "region `FLASH' overflowed by 128
            // bytes" gives Region FLASH, OverflowSize 128 and the full phrase as the message.
            // Positions stay 0 because the pattern carries no location, and a size too large for
            // int also leaves 0.
            while (match != null && match.Success)
            {
                string message = match.Value;
                string region = match.Groups[1].Value;
                int overflowsize = 0;
                int.TryParse(match.Groups[2].Value, out overflowsize);

                GccOverflow gr = new GccOverflow();
                gr.Message = message.Trim();
                gr.Line = 0;
                gr.Column = 0;
                gr.NoteLine = 0;
                gr.NoteColumn = 0;
                gr.Region = region;
                gr.OverflowSize = overflowsize;
                list.Add(gr);

                match = match.NextMatch();
                Console.WriteLine("({0} ms) found overflow : {1}", sw.ElapsedMilliseconds - last, message);
                last = sw.ElapsedMilliseconds;
            }

            sw.Stop();

            // The list holds errors, then warnings, then undefined references, then overflows; a
            // log with no matches yields an empty list.
            return list;
        }

        /// <summary>
        /// 弃用编译任务
        /// </summary>
        public void Kill()
        {
            // Only sets the flag. A running Execute sees it at its next 10 ms poll and kills the
            // process. If no Execute is running, the flag stays set, and a later Execute kills its
            // process at the first poll while that process is still running.
            tokill = true;
        }

        #endregion
    }
}
