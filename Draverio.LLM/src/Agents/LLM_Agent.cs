/*
 * Runs an external Python agent process and exchanges newline-terminated UTF-8 text with it
 * through two named shared-memory ring buffers, one for each direction. Run creates the buffers,
 * starts two background polling loops, then launches the script with the buffers' base name.
 * SharedMem_Reading splits inbound bytes into lines on sm_queue_i, while Command, Generate and
 * Input push lines onto sm_queue_o for SharedMem_Writing to copy out. On the UI side,
 * CanUIThreadLoad skips lines up to the start marker, UIThreadLoad turns queued lines into panels
 * through a marker-driven state machine kept in fields, and UIThreadLoad_ToolCall groups those
 * panels into tool calls. When the process exits, the buffers are deleted, which ends both loops.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Files.Pys;
using Draverio.Common.LLM.Agents;
using Draverio.Common.LLM.Models;
using Draverio.Common.MessageBoxs;
using Draverio.LLM.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;


namespace Draverio.LLM.Agents
{
    /// <summary>
    /// Agent的代码接口。
    /// </summary>
    public partial class LLM_Agent : ILLM_Agent, IDisposable
    {
        #region 变量、属性与终结器



        /// <summary>
        /// 获取Agent的共享实例。
        /// </summary>
        public static LLM_Agent Instance = new LLM_Agent();

        /// <summary>
        /// Agent程序的入口文件路径。
        /// </summary>
        public static string AgentStartupPath = @"\XK_coder\main.py";

        /// <summary>
        /// 释放对象。
        /// </summary>
        public void Dispose()
        {
            // Stops the process first. Deleting the shared memory afterwards nulls the accessors,
            // which is the exit condition of both polling loops. The queues and the line buffers
            // are then emptied, so a later Run does not replay stale lines.
            Kill();
            SharedMem_Delete();
            sm_queue_i.Clear();
            sm_queue_o.Clear();
            sm_buff_i.Clear();
            xml_text.Clear();
        }

        #endregion
        #region 路径和目录管理



        /// <summary>
        /// 更改临时路径。
        /// </summary>
        public static void ChangeTemporyPaths()
        {
            // The agent folder is the directory of the startup script under App.Path. Its text
            // files are rewritten only if that folder exists, while the target folder in roaming
            // application data is created either way.
            String agent_path = Path.GetDirectoryName(App.Path + AgentStartupPath);
            String agent_newpath = string.Format(@"{0}/Norrotor/Agent", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            if (!Directory.Exists(agent_newpath)) { Directory.CreateDirectory(agent_newpath); }
            if (Directory.Exists(agent_path)) { ChangeTemporyPaths_InDir(agent_path); }
        }

        /// <summary>
        /// 更改临时路径。
        /// </summary>
        protected static void ChangeTemporyPaths_InDir(String dir)
        {
            foreach (String sub1 in Directory.GetFiles(dir))
            {
                // Extensions are compared in lower case without the dot, so "Main.PY" yields "py"
                // and the file is processed.
                String e = Path.GetExtension(sub1).ToLower().TrimStart('.');
                if (e == "md" || e == "py" || e == "cmd" || e == "bat" || e == "txt" || e == "json")
                {
                    ChangeTemporyPaths_InFile(sub1);
                }
            }
            // Subdirectories are walked recursively, so matching files at any depth are rewritten.
            foreach (String sub2 in Directory.GetDirectories(dir))
            {
                ChangeTemporyPaths_InDir(sub2);
            }
        }
        protected static void ChangeTemporyPaths_InFile(String file)
        {
            // Every occurrence of this fixed absolute folder is replaced with the same Agent
            // folder under the current user's roaming application data.
            string old = "C:/Users/draverio/AppData/Roaming/Norrotor/Agent";
            string _new = string.Format(@"{0}/Norrotor/Agent", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));

            // Backslashes from GetFolderPath become forward slashes, matching the slash style of
            // the replaced text.
            _new = _new.Replace('\\', '/');

            // Read and write failures are swallowed per file, so one locked or unreadable file
            // does not stop the rest of the walk.
            try
            {
                var content = File.ReadAllText(file);
                content = content.Replace(old, _new);
                File.WriteAllText(file, content);
            }
            catch (Exception) { };
        }



        #endregion
        #region 辅助函数


        /// <summary>
        /// XML字符串专用的转义换行符函数
        /// </summary>
        protected static string ConvertToXmlString(string text)
        {
            // Inside double-quoted runs, LF is written as &#10; and CR is dropped. A raw newline
            // inside an attribute value would otherwise be turned into a space by XML attribute
            // normalization. Text outside quotes is copied unchanged.
            StringBuilder sb = new StringBuilder();

            bool inside_string = false;
            bool escaping = false;

            foreach (char c in text)
            {
                // The quote state carries across the whole text, so a quote opened on one line
                // keeps newlines encoded until its closing quote.
                if (inside_string)
                {
                    if (escaping)
                    {
                        // 字符串中的转义
                        sb.Append(c);
                        escaping = false;
                        continue;
                    }

                    switch (c)
                    {
                        case '\r': // 忽略
                            break;

                        case '\n': // 唯一换行处理
                            sb.Append("&#10;");
                            break;

                        case '"': // 字符串结束
                            sb.Append(c);
                            inside_string = false;
                            break;

                        case '\\': // 字符串进入转义
                            sb.Append(c);
                            escaping = false;
                            break;

                        default:
                            sb.Append(c);
                            break;
                    }
                }
                else
                {
                    // Any double quote outside a run opens one, including quotes in element text.
                    // Quote pairing across the whole block therefore decides where newlines get
                    // encoded.
                    if (c == '"') // 进入字符串
                    {
                        sb.Append(c);
                        inside_string = true;
                    }
                    else
                    {
                        sb.Append(c);
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 清理上次会话中遗留的Agent进程。
        /// </summary>
        public static void KillRemainAgents()
        {
            try
            {
                // Walks every process and reads its main window title. Processes without a window
                // have an empty title and fail the match.
                foreach (var proc in Process.GetProcesses())
                {
                    Match m = Regex_AgentName.Match(proc.MainWindowTitle);
                    // The captured digits are the process id that a shared-memory base name was
                    // built from.
                    if (m.Success && int.TryParse(m.Groups[1].Value, out int id))
                    {
                        try
                        {
                            // GetProcessById throws ArgumentException when no process has that id.
                            // The catch therefore runs when the owner is gone, and the window's
                            // process is killed as a leftover.
                            if (Process.GetProcessById(id) == null) { throw new EntryPointNotFoundException(); }
                        }
                        catch
                        {
                            try { proc.Kill(); }
                            catch { }
                        }
                    }
                }
            }
            catch { }
        }


        #endregion
        #region 共享内存管理



        /// <summary>
        /// Base name handed to the agent on its command line; the _I and _O mapping names are
        /// derived from it.
        /// </summary>
        private String sm_name_b;
        private String sm_name_i;
        private String sm_name_o;
        /// <summary>
        /// The _i objects carry text from the agent into this process, and the _o objects carry
        /// text the other way.
        /// </summary>
        private MemoryMappedFile sm_file_i;
        private MemoryMappedFile sm_file_o;
        private MemoryMappedViewAccessor sm_acc_i;
        private MemoryMappedViewAccessor sm_acc_o;
        /// <summary>
        /// Inbound decoded lines and outbound lines waiting to be written. The polling tasks and
        /// the UI-side methods lock each queue on itself around enqueue and dequeue.
        /// </summary>
        private Queue<String> sm_queue_i = new Queue<string>();
        private Queue<String> sm_queue_o = new Queue<string>();
        private Task sm_task_i;
        private Task sm_task_o;
        /// <summary>
        /// Read position in the inbound buffer. The value 4 is the first byte after the int header
        /// at offset 0, which holds the writer's position.
        /// </summary>
        private int sm_probe_i = 4;
        /// <summary>
        /// Holds the tail of a line whose '\n' has not arrived yet, carried over from one chunk to
        /// the next.
        /// </summary>
        private StringBuilder sm_buff_i = new StringBuilder();



        /// <summary>
        /// 设定两个个共享内存，和读写管理线程。
        /// </summary>
        private void SharedMem_MakeSure()
        {
            // Both mappings are recreated when any handle is missing; a partly built set is first
            // torn down by SharedMem_Delete.
            if (sm_file_i == null || sm_file_o == null || sm_acc_i == null || sm_acc_o == null)
            {
                SharedMem_Delete();
                try
                {
                    // Including this process id keeps names distinct between instances. CreateNew
                    // throws if a name already exists, and that failure is only logged.
                    sm_name_b = string.Format("Norrotor_Agent_SM_{0}", Process.GetCurrentProcess().Id);
                    sm_name_i = sm_name_b + "_I";
                    sm_name_o = sm_name_b + "_O";
                    sm_file_i = MemoryMappedFile.CreateNew(sm_name_i, SM_CAPACITY);
                    sm_file_o = MemoryMappedFile.CreateNew(sm_name_o, SM_CAPACITY);
                    sm_acc_i = sm_file_i.CreateViewAccessor();
                    sm_acc_o = sm_file_o.CreateViewAccessor();
                    // A header of 4 means an empty buffer, because the write position equals the
                    // start of the data area. The reader's probe is reset to the same value.
                    sm_acc_i.Write(0, 4);
                    sm_acc_o.Write(0, 4);
                    sm_probe_i = 4;
                    sm_buff_i.Clear();
                }
                catch (Exception ex)
                {
                    App.Log.WriteDate("创建和Agent的共享内存时失败：");
                    App.Log.WriteLine(ex.Message);
                    App.Log.WriteLine(ex.StackTrace);
                }
            }
            // A loop that has ended, for example because SharedMem_Delete nulled its accessor, is
            // started again. A running loop is left alone.
            if ((sm_task_i == null) ||
                (sm_task_i.Status == TaskStatus.Faulted) ||
                (sm_task_i.Status == TaskStatus.Canceled) ||
                (sm_task_i.Status == TaskStatus.RanToCompletion))
            {
                sm_task_i = Task.Run(SharedMem_Reading);
            }
            if ((sm_task_o == null) ||
                (sm_task_o.Status == TaskStatus.Faulted) ||
                (sm_task_o.Status == TaskStatus.Canceled) ||
                (sm_task_o.Status == TaskStatus.RanToCompletion))
            {
                sm_task_o = Task.Run(SharedMem_Writing);
            }
        }

        /// <summary>
        /// 销毁两个共享内存，结束读写管理线程。
        /// </summary>
        private void SharedMem_Delete()
        {
            try
            {
                // Each field is nulled before Dispose, so the polling loops, which test these
                // fields, stop at their next check.
                if (sm_acc_i != null) { var v = sm_acc_i; sm_acc_i = null; v.Dispose(); }
                if (sm_acc_o != null) { var v = sm_acc_o; sm_acc_o = null; v.Dispose(); }
                if (sm_file_i != null) { var v = sm_file_i; sm_file_i = null; v.Dispose(); }
                if (sm_file_o != null) { var v = sm_file_o; sm_file_o = null; v.Dispose(); }
            }
            catch (Exception ex)
            {
                App.Log.WriteDate("销毁和Agent的共享内存时失败：");
                App.Log.WriteLine(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// 读取线程。
        /// </summary>
        private async Task SharedMem_Reading()
        {
            StreamWriter sw = null; // 用来调试的日志文件
            if (true)
            {
                string f = null; DateTime dt;
                do
                {
                    dt = DateTime.Now;
                    f = Path.Combine(App.Path, "Logs", $"shard_mem_r_{dt.Year}_{dt.Month}_{dt.Day}_{dt.Hour}_{dt.Minute}_{dt.Second}.txt");
                } while (File.Exists(f));
                sw = new StreamWriter(f, false);
            }
            // Runs until SharedMem_Delete nulls sm_acc_i, polling every 20 ms while the header is
            // unchanged.
            while (sm_acc_i != null)
            {
                int new_probe_i;
                // Offset 0 holds the agent's write position; a value equal to the probe means no
                // new bytes.
                sm_acc_i.Read(0, out new_probe_i);
                if (sm_probe_i == new_probe_i)
                {
                    await Task.Delay(20);
                    continue;
                }

                byte[] buff = null;
                try
                {
                    // Linear case: the new bytes lie between the probe and the header.
                    if (sm_probe_i < new_probe_i)
                    {
                        int more = new_probe_i - sm_probe_i;
                        if (more <= 0) { continue; } // 没有数据
                        buff = new byte[more];
                        sm_acc_i.ReadArray<byte>(sm_probe_i, buff, 0, buff.Length);
                    }
                    else
                    {
                        // Wrap case: the writer passed the end and restarted at 4. With capacity
                        // 524288, probe 524280 and header 20, p1 = 8 bytes come from the end and
                        // p2 = 16 bytes from offset 4, giving 24 bytes in all.
                        int p1 = SM_CAPACITY - sm_probe_i;
                        int p2 = new_probe_i - 4;
                        int more = p1 + p2;
                        if (more <= 0) { continue; } // 没有数据
                        buff = new byte[more];
                        if (p1 > 0) { sm_acc_i.ReadArray<byte>(sm_probe_i, buff, 0, p1); }
                        if (p2 > 0) { sm_acc_i.ReadArray<byte>(4, buff, p1, p2); }
                    }
                }
                catch (Exception ex)
                {
                    App.Log.WriteDate("从Agent共享内存读数据时失败：");
                    App.Log.WriteLine(ex.Message);
                    App.Log.WriteLine(ex.StackTrace);
                    continue;
                }
                finally
                {
                    // The probe advances even when the read failed, so a bad span is skipped
                    // rather than retried on every poll.
                    sm_probe_i = new_probe_i;
                }

                string chunk = null;
                try
                {
                    chunk = Encoding.UTF8.GetString(buff);
                }
                catch (Exception e)
                {
                    App.Log.WriteDate("从Agent共享内存读数据转换文本(utf-8)时失败：");
                    App.Log.WriteLine(e.Message);
                    continue;
                }

                try
                {
                    // Splits on '\n' and drops a trailing '\r', so CRLF and LF lines come out the
                    // same. Empty lines are never queued, and unfinished text stays in sm_buff_i
                    // for the next chunk.
                    foreach (var ch in chunk)
                    {
                        if (ch == '\n')
                        {
                            if (sm_buff_i.Length > 0) // 上一个换行符和本次换行符之间有字符。
                            {
                                if (sm_buff_i[sm_buff_i.Length - 1] == '\r') { sm_buff_i.Remove(sm_buff_i.Length - 1, 1); }
                                if (sw != null) { sw.WriteLine(sm_buff_i.ToString()); }
                                // Locked because the UI thread dequeues from this queue.
                                lock (sm_queue_i) { sm_queue_i.Enqueue(sm_buff_i.ToString()); }
                                sm_buff_i.Clear();
                            }
                        }
                        else
                        {
                            sm_buff_i.Append(ch);
                        }
                    }
                }
                catch (Exception e)
                {
                    App.Log.WriteDate("从Agent共享内存解析文本时失败：");
                    App.Log.WriteLine(e.Message);
                    App.Log.WriteLine(e.StackTrace);
                    continue;
                }
            }
            if (sw != null) { sw.Close(); }
        }

        /// <summary>
        /// 写线程。
        /// </summary>
        private async Task SharedMem_Writing()
        {
            StreamWriter sw = null; // 用来调试的日志文件
            if (true)
            {
                string f = null; DateTime dt;
                do
                {
                    dt = DateTime.Now;
                    f = Path.Combine(App.Path, "Logs", $"shard_mem_w_{dt.Year}_{dt.Month}_{dt.Day}_{dt.Hour}_{dt.Minute}_{dt.Second}.txt");
                } while (File.Exists(f));
                sw = new StreamWriter(f, false);
            }
            // Runs until SharedMem_Delete nulls sm_acc_o.
            while (sm_acc_o != null)
            {
                string text_o = null;
                try
                {
                    // Takes at most one queued line per pass, in FIFO order, under the same lock
                    // the senders use.
                    lock (sm_queue_o)
                    {
                        if (sm_queue_o.Count > 0)
                        {
                            text_o = sm_queue_o.Dequeue();
                        }
                    }
                }
                catch (Exception ex)
                {
                    App.Log.WriteDate("获取将要发送的文本时失败：");
                    App.Log.WriteLine(ex.Message);
                    continue;
                }
                // With nothing queued, the loop waits 20 ms. An empty string in the queue is
                // dropped without being sent.
                if (string.IsNullOrEmpty(text_o)) { await Task.Delay(20); continue; }

                if (sw != null) { sw.WriteLine(text_o); }

                byte[] buff = null;
                try
                {
                    // Each message is terminated by '\n', the same framing this class's reader
                    // uses for inbound text.
                    buff = Encoding.UTF8.GetBytes(text_o + "\n");
                }
                catch (Exception e)
                {
                    App.Log.WriteDate("将要发送的文本进行编码(utf-8)时失败：");
                    App.Log.WriteLine(e.Message);
                    continue;
                }

                try
                {
                    // The current write position is read back from the header on each pass instead
                    // of being cached.
                    sm_acc_o.Read(0, out int pos_val); // P1
                    // Wrap case. With capacity 524288, position 524280 and a 20-byte message, m1 =
                    // 8 bytes go to the end, m2 = 12 bytes start at offset 4, and the new position
                    // is 16.
                    if (pos_val + buff.Length > SM_CAPACITY) // P1+buff.Length > SM_CAPACITY
                    {
                        int m1 = SM_CAPACITY - pos_val;
                        int m2 = buff.Length - m1;
                        if (m1 > 0) { sm_acc_o.WriteArray(pos_val, buff, 0, m1); }
                        if (m2 > 0) { sm_acc_o.WriteArray(4, buff, m1, m2); }
                        pos_val = 4 + m2; // P2 = 4+m2
                    }
                    else
                    {
                        sm_acc_o.WriteArray(pos_val, buff, 0, buff.Length);
                        pos_val += buff.Length; // P1+buff.Length
                    }
                    // The header is updated only after the bytes are in place, so a reader polling
                    // offset 0 does not see the new position before its data.
                    sm_acc_o.Write(0, pos_val);
                }
                catch (Exception ex)
                {
                    App.Log.WriteDate("向Agent共享内存写数据时失败：");
                    App.Log.WriteLine(ex.Message);
                    App.Log.WriteLine(ex.StackTrace);
                }
            }
            if (sw != null) { sw.Close(); }
        }



        #endregion
        #region Agent添加面板管理



        /// <summary>
        /// UIThreadLoad keeps its parse state in fields. A block whose end marker arrives in a
        /// later call resumes where the previous call stopped.
        /// </summary>
        private StringBuilder xml_text = new StringBuilder();
        private StringBuilder prompt_text = new StringBuilder();
        private LLM_AgentId agentid = new LLM_AgentId(Enum_AgentId.orchestrator);
        private bool xml_active;
        private bool prompt_active;
        private bool atc_active;
        /// <summary>
        /// Which tool-call section the next line belongs to, and the tool slot index taken from the
        /// last begin marker.
        /// </summary>
        private ATC_DataEnum atc_dataenum;
        private int atc_toolslot;
#pragma warning disable SYSLIB1045


        /// <summary>
        /// 判断下一个添加面板，决定UI仅一次。
        /// </summary>
        public bool CanUIThreadLoad()
        {
            String data = null;
            do
            {
                // Drains queued lines until one equals START_WORK after trimming. Every line
                // before it is discarded, and false means the queue ran empty first.
                lock (sm_queue_i) { data = sm_queue_i.Count == 0 ? null : sm_queue_i.Dequeue(); }
                if (data == null) { break; }
                var s = data.Trim();
                if (s == START_WORK) { return true; }
            } while (data != null);
            return false;
        }

        /// <summary>
        /// 添加面板，决定UI仅一次。
        /// </summary>
        public LLM_AgentPanel UIThreadLoad(LLM_AgentPanel lastpanel)
        {
            String data = null;
            // Starts from the caller's current panel. Every newly created panel is returned at
            // once, so one call yields at most one new panel.
            LLM_AgentPanel newpanel = lastpanel;
            do
            {
                lock (sm_queue_i) { data = sm_queue_i.Count == 0 ? null : sm_queue_i.Dequeue(); }
                if (data == null) { break; }
                // Inside an XML block, every line is buffered until XML_END.
                if (xml_active) // 多行收集阶段
                {
                    if (data.Trim() == XML_END) // 判断是否收集完成
                    {
                        try
                        {
                            // The declaration is prepended, and newlines inside quoted runs are
                            // encoded before parsing.
                            XElement xemlt = XDocument.Parse(XML_HEADER + "\n" + ConvertToXmlString(xml_text.ToString())).Root;
                            // Only Panel and RadioListDialog roots produce a panel. Any other
                            // root, or a parse error, drops the block, because the finally always
                            // resets the collector.
                            switch (xemlt.Name.LocalName)
                            {
                                case "Panel":
                                    // The outgoing panel is finalized with AnalyzeTool before it
                                    // is replaced; the same happens everywhere a panel is
                                    // replaced.
                                    newpanel?.AnalyzeTool();
                                    newpanel = new LLM_AgentPanel() { Type = Enum_AgentPanelType.StaticPanel };
                                    newpanel.Load(xemlt);
                                    newpanel.AnalyzeTool();
                                    return newpanel;
                                case "RadioListDialog":
                                    newpanel?.AnalyzeTool();
                                    newpanel = new LLM_AgentPanel() { Type = Enum_AgentPanelType.RadioListDialog };
                                    newpanel.Load(xemlt);
                                    newpanel.AnalyzeTool();
                                    return newpanel;
                                default:
                                    break;
                            }
                        }
                        catch (Exception) { }
                        finally
                        {
                            xml_active = false;
                            xml_text.Clear();
                        }
                    }
                    else
                    {
                        xml_text.AppendLine(data);
                    }
                    continue;
                }
                else if (prompt_active) // 多行收集阶段
                {
                    // The collected text becomes a PromptInput panel. If the caller's panel has a
                    // clarify headline and at least one question, it is linked to this panel
                    // through Clarify_Submit.
                    if (data.Trim() == PROMPT_END) // 判断是否收集完成
                    {

                        try
                        {
                            newpanel?.AnalyzeTool();
                            newpanel = new LLM_AgentPanel() { Type = Enum_AgentPanelType.PromptInput };
                            newpanel.Content = prompt_text.ToString();
                            if (lastpanel != null && lastpanel.Clarify_Headline != null &&
                                            lastpanel.Clarify_Questions.Count > 0) { lastpanel.Clarify_Submit = newpanel; }
                            return newpanel;
                        }
                        catch { }
                        finally
                        {
                            prompt_active = false;
                            prompt_text.Clear();
                        }
                    }
                    else
                    {
                        prompt_text.AppendLine(data);
                    }
                    continue;
                }
                // Inside a tool-call block, each line is routed by atc_dataenum. Begin markers
                // choose a section and slot, lines are appended until that section's end marker,
                // and ATC_END closes the block and returns the panel flagged with
                // ATC_END_ToMarkDown.
                if (atc_active)
                {
                    Match m; String t = null;
                    if (data.Trim() == ATC_END)
                    {
                        atc_active = false;
                        if (newpanel != null) { newpanel.AnalyzeTool(); newpanel.ATC_END_ToMarkDown = true; }
                        return newpanel;
                    }
                    switch (atc_dataenum)
                    {
                        case ATC_DataEnum.Content:
                            // Text before an end marker on the same line is kept, and text after
                            // it is dropped. A marker at index 0 leaves t null, so nothing is
                            // appended.
                            if ((m = Regex_ATC_CONTENT_END.Match(data)).Success) // 结束内容
                            {
                                atc_dataenum = ATC_DataEnum.NoData;
                                if (m.Index > 0) { t = data.SafeSub(0, m.Index); }
                            }
                            else { t = data + "\n"; }
                            if (t == null) { break; }
                            if (newpanel == null) { break; }
                            if (newpanel.ContentBuilder == null) { break; }
                            newpanel.ContentBuilder.Append(t);
                            break;
                        case ATC_DataEnum.ToolName:
                            if ((m = Regex_ATC_TOOL_NAME_END.Match(data)).Success) // 结束工具名
                            {
                                atc_dataenum = ATC_DataEnum.NoData;
                                if (m.Index > 0) { t = data.SafeSub(0, m.Index); }
                            }
                            else { t = data + "\n"; }
                            if (t == null) { break; }
                            if (newpanel == null) { break; }
                            // Pads the list with empty builders up to the slot. With an empty list
                            // and slot 2, three builders are added and the text goes to the third.
                            for (; atc_toolslot >= newpanel.ATC_tool_name.Count;) { newpanel.ATC_tool_name.Add(new StringBuilder()); }
                            newpanel.ATC_tool_name[atc_toolslot].Append(t);
                            break;
                        case ATC_DataEnum.ToolArgs:
                            if ((m = Regex_ATC_TOOL_ARGS_END.Match(data)).Success) // 结束工具参数？？？
                            {
                                atc_dataenum = ATC_DataEnum.NoData;
                                if (m.Index > 0) { t = data.SafeSub(0, m.Index); }
                            }
                            else { t = data + "\n"; }
                            if (t == null) { break; }
                            if (newpanel == null) { break; }
                            for (; atc_toolslot >= newpanel.ATC_tool_args.Count;) { newpanel.ATC_tool_args.Add(new StringBuilder()); }
                            newpanel.ATC_tool_args[atc_toolslot].Append(t);
                            break;
                        default:
                            // Only the section is chosen here; text on the begin marker's own line
                            // is not stored. A slot that fails to parse becomes 0.
                            if ((m = Regex_ATC_CONTENT_BEGIN.Match(data)).Success) // 进入内容
                            {
                                atc_dataenum = ATC_DataEnum.Content;
                                atc_toolslot = 0;
                            }
                            else if ((m = Regex_ATC_TOOL_NAME_BEGIN.Match(data)).Success) // 工具名字
                            {
                                atc_dataenum = ATC_DataEnum.ToolName;
                                int.TryParse(m.Groups[1].Value, out atc_toolslot);
                            }
                            else if ((m = Regex_ATC_TOOL_ARGS_BEGIN.Match(data)).Success) // 进入工具参数？？？
                            {
                                atc_dataenum = ATC_DataEnum.ToolArgs;
                                int.TryParse(m.Groups[1].Value, out atc_toolslot);
                            }
                            break;
                    }
                    continue;
                }
                // Outside any block, the trimmed line is compared against the markers; ALL_DONE
                // yields an EndOfAll panel.
                switch (data.Trim())
                {
                    case ALL_DONE:
                        newpanel?.AnalyzeTool();
                        newpanel = new LLM_AgentPanel() { Type = Enum_AgentPanelType.EndOfAll };
                        return newpanel;
                    case XML_BEGIN:
                        xml_active = true;
                        xml_text.Clear();
                        continue;
                    case PROMPT_BEGIN:
                        prompt_active = true;
                        prompt_text.Clear();
                        continue;
                    // The new AgentToolCalls panel is returned empty. Because atc_active stays
                    // set, later calls fill its sections.
                    case ATC_BEGIN:
                        atc_active = true;
                        atc_dataenum = ATC_DataEnum.NoData;
                        atc_toolslot = 0;
                        newpanel?.AnalyzeTool();
                        newpanel = new LLM_AgentPanel() { Type = Enum_AgentPanelType.AgentToolCalls };
                        newpanel.ContentBuilder = new StringBuilder();
                        newpanel.ATC_tool_name.Clear();
                        newpanel.ATC_tool_args.Clear();
                        return newpanel;
                    default:
                        // Any other line starts a new default panel unless the current one is
                        // RawText; in that case the line is appended after a '\n'.
                        if (newpanel == null || newpanel.Type != Enum_AgentPanelType.RawText)
                        {
                            newpanel?.AnalyzeTool();
                            newpanel = new LLM_AgentPanel();
                            if (newpanel.Content == null) { newpanel.Content = data; }
                            else { newpanel.Content += $"\n{data}"; }
                            return newpanel;
                        }
                        else
                        {
                            if (newpanel != null)
                            {
                                if (newpanel.Content == null) { newpanel.Content = data; }
                                else { newpanel.Content += $"\n{data}"; }
                            }
                        }
                        break;
                }
            } while (data != null);
            // The queue ran empty, so the current panel is analyzed and returned.
            newpanel?.AnalyzeTool();
            return newpanel;
        }

#pragma warning restore SYSLIB1045
        /// <summary>
        /// 添加工具调用，决定UI仅一次。
        /// </summary>
        public LLM_AgentToolCall UIThreadLoad_ToolCall(LLM_AgentToolCall lasttool, LLM_AgentPanel newpanel)
        {
            // Groups panels into LLM_AgentToolCall records. Returning the same record when the
            // panel is already in it keeps repeated calls with an unchanged panel from creating
            // duplicates.
            if (newpanel == null) { return lasttool; }
            // A sub-agent panel that has since gained a Tool moves into the empty ToolCall slot of
            // its group.
            if (lasttool != null && lasttool.SubAgent != null && lasttool.SubAgent.Tool != null && lasttool.ToolCall == null)
            {
                lasttool.ToolCall = lasttool.SubAgent;
                lasttool.SubAgent = null;
            }
            if (!string.IsNullOrEmpty(newpanel.Title))
            {
                // Titles that mark a sub-agent start a new group, unless this panel is already the
                // group's SubAgent.
                if (newpanel.Title.StartsWith("Planner-subagent") ||
                    newpanel.Title.StartsWith("Coder-subagent") ||
                    newpanel.Title == "Coder")
                {
                    if (lasttool == null || lasttool.SubAgent != newpanel)
                    {
                        lasttool = new LLM_AgentToolCall();
                        lasttool.SubAgent = newpanel;
                    }
                    return lasttool;
                }
            }
            if (newpanel.Tool != null)
            {
                // A tool panel fills the empty ToolCall slot of the current group. Otherwise a new
                // group starts, unless the panel is already its ToolCall.
                if (lasttool != null && lasttool.ToolCall == null) { lasttool.ToolCall = newpanel; }
                else if (lasttool == null || lasttool.ToolCall != newpanel)
                {
                    lasttool = new LLM_AgentToolCall();
                    lasttool.ToolCall = newpanel;
                }
                return lasttool;
            }
            if (newpanel.ToolResult != null)
            {
                // A result panel fills the empty Result slot in the same way, or starts a new
                // group.
                if (lasttool != null && lasttool.Result == null) { lasttool.Result = newpanel; }
                else if (lasttool == null || lasttool.Result != newpanel)
                {
                    lasttool = new LLM_AgentToolCall();
                    lasttool.Result = newpanel;
                }
                return lasttool;
            }
            return lasttool;
        }



        #endregion
        #region 运行与控制



        /// <summary>
        /// 启动Agent程序。
        /// </summary>
        public void Run()
        {
            // The shared memory must exist before launch, because its base name is passed to the
            // script on the command line.
            SharedMem_MakeSure();

            // 判断是否启动Agent
            try
            {
                // A process that is still running makes Run return. One that has exited is
                // released so a new one can start.
                if (proc != null)
                {
                    if (!proc.HasExited) { return; }
                    proc.Close();
                    proc.Dispose();
                    proc = null;
                }
            }
            catch (Exception ex) { App.Log.WriteDate("给上一个Agent收尸时出错：" + ex.Message); return; }

            // Provider and model are reset to the first entries, so the first ProviderList entry
            // and its first model must exist or indexing throws. Their commands are queued here,
            // ahead of any later input.
            provider = LLM_Provider.ProviderList[0];
            model = provider.ModelList[0];
            Command(Enum_AgentCommand.provider, provider);
            Command(Enum_AgentCommand.model, model);

            // 获取python.exe的路径
            string python = null;
            python = PyCaller.EmbeddedPython;

            // Without an embedded Python executable nothing is started, though the commands above
            // stay queued.
            if (String.IsNullOrEmpty(python) || !File.Exists(python)) { return; }

            // 获取agent的启动脚本路径
            String script_file = App.Path + AgentStartupPath;
            var script_path = Path.GetDirectoryName(script_file);

            try
            {
                proc = new Process();
                // EnableRaisingEvents is required for Exited to fire.
                proc.EnableRaisingEvents = true;
                proc.StartInfo.FileName = python;
                proc.StartInfo.WorkingDirectory = script_path;
                // The arguments are the quoted script path and the shared-memory base name.
                proc.StartInfo.Arguments = $"\"{script_file}\" {sm_name_b}";
                proc.StartInfo.UseShellExecute = true;
                proc.Exited += Proc_Exited;
                proc.Start();
            }
            catch (Exception ex)
            {
                App.Log.WriteDate("启动新Agent进程时出错：" + ex.Message);
                App.Log.WriteLine(ex.StackTrace);
                try { proc.Close(); proc.Dispose(); proc = null; } catch (Exception) { }
            }
        }

        /// <summary>
        /// 关闭当前Agent。
        /// </summary>
        public void Kill()
        {
            try
            {
                // Only ends the process; releasing it and deleting the shared memory happen in
                // Proc_Exited.
                if (proc != null && !proc.HasExited) { proc.Kill(); }
            }
            catch (Exception e)
            {
                App.Log.WriteDate("结束Agent进程时出错：" + e.Message);
            }
        }

        /// <summary>
        /// 当Agent进程退出时的回应。
        /// </summary>
        private void Proc_Exited(object sender, EventArgs e)
        {
            // Exited is raised on a thread-pool thread. The handle is released and proc cleared,
            // then the shared memory is deleted, which ends both polling loops until the next Run
            // recreates them.
            if (proc == null) { return; }
            try
            {
                proc.Exited -= Proc_Exited;
                proc.Close();
                proc.Dispose();
            }
            catch { }
            finally { proc = null; }
            SharedMem_Delete();
        }



        /// <summary>
        /// 设置Agent正在执行的进程。
        /// </summary>
        private Process proc;



        /// <summary>
        /// 当前选中的服务类型。
        /// </summary>
        public LLM_Provider Provider
        {
            get => provider;
            set
            {
                // Setting the same provider does nothing; a change queues a provider command.
                if (provider == value) { return; }
                provider = value;
                Command(Enum_AgentCommand.provider, provider);
            }
        }

        ILLM_Provider ILLM_Agent.Provider
        {
            get => Provider;
            // A value that is not an LLM_Provider becomes null here.
            set => Provider = value as LLM_Provider;
        }

        /// <summary>
        /// 当前选中的服务类型。
        /// </summary>
        private LLM_Provider provider;

        /// <summary>
        /// 当前选中的LLM模型。
        /// </summary>
        public LLM_Model Model
        {
            get => model;
            set
            {
                if (model == value) { return; }
                model = value;
                Command(Enum_AgentCommand.model, model);
            }
        }

        ILLM_Model ILLM_Agent.Model
        {
            get => Model;
            // A value that is not an LLM_Model becomes null here.
            set => Model = value as LLM_Model;
        }

        /// <summary>
        /// 当前选中的LLM模型。
        /// </summary>
        private LLM_Model model;

        /// <summary>
        /// 当前选中的代理团队身份。
        /// </summary>
        public LLM_AgentId AgentId
        {
            get => agentid;
            set => agentid = value;
        }

        ILLM_AgentId ILLM_Agent.AgentId
        {
            get => AgentId;
            // The cast throws InvalidCastException for any other ILLM_AgentId implementation.
            set => AgentId = (LLM_AgentId)value;
        }

        /// <summary>
        /// 发送命令。
        /// </summary>
        public void Command(Enum_AgentCommand cmd, params object[] args)
        {
            // Objects are turned into 1-based list positions and re-sent as ints. An int sends "/"
            // with the command name and the number as two lines; for example, the first provider
            // becomes "/provider" then "1".
            switch (cmd)
            {
                case Enum_AgentCommand.provider:
                    if (args == null || args.Length == 0) { break; }

                    if (args[0] is LLM_Provider)
                    {
                        var p = (LLM_Provider)args[0];
                        int p_i = LLM_Provider.ProviderList.IndexOf(p);
                        // A provider not in ProviderList sends nothing.
                        if (p_i >= 0) { Command(cmd, p_i + 1); return; }
                    }
                    else if (args[0] is int)
                    {
                        var p_i = (int)args[0];
                        // Both lines are enqueued under one lock, so no other sender's line falls
                        // between them.
                        lock (sm_queue_o)
                        {
                            sm_queue_o.Enqueue("/" + cmd);
                            sm_queue_o.Enqueue(p_i.ToString());
                        }
                        return;
                    }
                    return;
                case Enum_AgentCommand.model:
                    if (args == null || args.Length == 0) { break; }

                    if (args[0] is LLM_Model)
                    {
                        var m = (LLM_Model)args[0];
                        // A model is looked up in the current provider's list. With no provider,
                        // or a model not in that list, nothing is sent.
                        if (provider != null)
                        {
                            int v = provider.ModelList.IndexOf(m);
                            if (v >= 0) { Command(cmd, v + 1); return; }
                        }
                    }
                    else if (args[0] is int)
                    {
                        var m_i = (int)args[0];
                        lock (sm_queue_o)
                        {
                            sm_queue_o.Enqueue("/" + cmd);
                            sm_queue_o.Enqueue(m_i.ToString());
                        }
                    }
                    break;
                default:
                    // Other commands carry no argument and send only "/" plus the enum name.
                    lock (sm_queue_o)
                    {
                        sm_queue_o.Enqueue("/" + cmd);
                    }
                    break;
            }
        }

        /// <summary>
        /// Agent生成回答。
        /// </summary>
        public void Generate(String user_input)
        {
            // Sends one line: '@', the agent id's E value, a space, then the input with line
            // breaks flattened. The writer ends every message with '\n', so an embedded break
            // would split the message into several lines.
            StringBuilder sd = new StringBuilder();
            sd.Append("@");
            sd.Append(agentid.E);
            sd.Append(" ");
            sd.Append(ConvertEndline(user_input));
            lock (sm_queue_o) { sm_queue_o.Enqueue(sd.ToString()); }
        }

        /// <summary>
        /// 向子进程发送文本。
        /// </summary>
        public void Input(String user_input)
        {
            StringBuilder sd = new StringBuilder();
            // The same single-line flattening, without the agent prefix.
            sd.Append(ConvertEndline(user_input));
            lock (sm_queue_o) { sm_queue_o.Enqueue(sd.ToString()); }
        }

        private String ConvertEndline(String user_input)
        {
            StringBuilder sd = new StringBuilder();
            // Each '\r' and each '\n' becomes one space, so "a\r\nb" turns into "a  b" with two
            // spaces.
            foreach (var c in user_input)
            {
                switch (c)
                {
                    case '\n':
                    case '\r':
                        sd.Append(' ');
                        break;
                    default:
                        sd.Append(c);
                        break;
                }
            }
            return sd.ToString();
        }

        #endregion
        #region 调整参数


        /// <summary>
        /// 调整参数。
        /// </summary>
        public void Config()
        {
            using (LLM_Agent_ConfigDialog frame = new LLM_Agent_ConfigDialog())
            {
                frame.ProviderList = LLM_Provider.ProviderList.Cast<ILLM_Provider>().ToArray();
                frame.AgentIdList = LLM_AgentId.ListOfAlls.Cast<ILLM_AgentId>().ToArray();
                // Missing selections default to the first provider and its first model through the
                // setters, which also queue the matching commands.
                if (Provider == null) { Provider = frame.ProviderList[0] as LLM_Provider; }
                if (Model == null) { Model = Provider.ModelList[0]; }
                frame.Provider = Provider;
                frame.Model = Model;
                frame.AgentId = AgentId;

                var dr = App.MW.DialogEnter(frame);
                // Choices are applied only when the dialog returns Yes. The Provider and Model
                // setters send a command only for a value that differs.
                if (dr != null && dr.MessageBoxResult == Enum_MessageBoxResult.Yes)
                {
                    Provider = frame.Provider as LLM_Provider;
                    Model = frame.Model as LLM_Model;
                    AgentId = (LLM_AgentId)frame.AgentId;
                }
            }
        }


        #endregion
    }
}
