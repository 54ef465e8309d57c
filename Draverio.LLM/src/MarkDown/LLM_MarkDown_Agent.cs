/*
 * Turns a stream of LLM_AgentPanel updates into Markdown lines that an MMDTranslator consumes
 * while they are still being produced. Convert writes tool headings, argument tables,
 * JSON-rendered results, streamed write_file bodies and placeholder lines into an in-memory
 * MDStream. A reader over that stream hands out one line at a time and polls until more lines
 * arrive or an EndOfAll panel marks the stream closable. The translator gets this object as its
 * ThirdParty. Its MMDTP hooks, CreateObject and ContinueObject, map placeholders such as
 * [RADIO_LIST(n)] back to the panel stored at index n. Expected order: construct, Start, Convert
 * for each panel update, a final EndOfAll panel, then Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Draverio.LLM.Agents;
using Draverio.LLM.MarkDown.Json;
using Draverio.Common;
using Draverio.Common.Files.Json;
using Draverio.Common.IO;
using Draverio.Common.LLM.Agents;
using Draverio.MarkDown;
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View.Booster;
using Res = Draverio.Common.Properties.Resources;

namespace Draverio.LLM.MarkDown
{
    /// <summary>
    /// 这个是给 MarkDown 专用的
    /// </summary>
    public class LLM_MarkDown_Agent :
        MMDTP, IDisposable
    {
        #region ----各种----

        /// <summary>
        /// Exact prefix that marks the start of the file body inside streamed write_file arguments.
        /// Only this spacing matches, with one space after the colon, so "content":" without the
        /// space is never recognised.
        /// </summary>
        public const string CONTENT_HEAD = "\"content\": \"";

        public const string PATH_HEAD = "\"path\": \"";

        /// <summary>
        /// Captures the path value up to the next double quote. It is matched from the position
        /// where PATH_HEAD was found.
        /// </summary>
        public readonly Regex Regex_PATH = new Regex(@"""path"":\s*""([^""]+)""", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// One context per tool call of the current AgentToolCalls panel, indexed like
        /// ATC_tool_name. It is cleared whenever a different panel arrives.
        /// </summary>
        private readonly List<ToolArgumentsContext> _atcPanel_toolCtxs = [];

        /// <summary>
        /// These three lists give each placeholder its number: a panel's position in its list is
        /// the index written into [RADIO_LIST(n)], [PROMPT_INPUT(n)] or [CLARIFY_ONE(n,q)]. Entries
        /// are only ever appended, so an index stays valid for the life of this object.
        /// </summary>
        private readonly List<LLM_AgentPanel> _panels_radioList = [];

        private readonly List<LLM_AgentPanel> _panels_promptInput = [];

        private readonly List<LLM_AgentPanel> _panels_clarify = [];

        /// <summary>
        /// Heading icon per tool kind. Tools missing from this map get an empty emoji rather than a
        /// failure.
        /// </summary>
        public static readonly Dictionary<Enum_AgentTool, string> ToolEmojis = new()
        {
            {Enum_AgentTool.create_directory, "🗿"},
            {Enum_AgentTool.list_directory, "🎤"},
            {Enum_AgentTool.read_file, "👌"},
            {Enum_AgentTool.run_command, "💻"},
            {Enum_AgentTool.move_file, "📁"},
            {Enum_AgentTool.write_file, "💾"},
            {Enum_AgentTool.edit_file, "✏"},
            {Enum_AgentTool.convert_behavior_md_to_tests, "🖋"},
            {Enum_AgentTool.requirement, "🗂"},
            {Enum_AgentTool.find_files, "🔍"},
            {Enum_AgentTool.search_code, "🔍"},
            {Enum_AgentTool.zip, "📁"},
            {Enum_AgentTool.copy_file, "📋"},
            {Enum_AgentTool.http, "📤"},
            {Enum_AgentTool.cross_search, "🚩"},
            {Enum_AgentTool.open_url, "🖇"},
            {Enum_AgentTool.clarify, "📨"},
            {Enum_AgentTool.translate, "🔡"},
            {Enum_AgentTool.start_web_service, "📊"},
            {Enum_AgentTool.take_screenshot, "📷"},
            {Enum_AgentTool.subagent, "🤵"},
            {Enum_AgentTool.translate_t, "✅"},
        };

        /// <summary>
        /// Keys are lowercase; ConvertSubagentResult lowercases agent names before looking them up.
        /// </summary>
        public static readonly Dictionary<string, string> SubagentEmojis = new()
        {
            {"orchestrator", "🤵"},
            {"planner", "📋"},
            {"coder", "💻"},
            {"test_generator", "🖋"},
            {"qa", "📊"},
        };

        /// <summary>
        /// 表格要求选择的 Regex ；格式：[RADIO_LIST(OverAllIndex)]
        /// </summary>
        private static readonly Regex Regex_RADIO_LIST = new(@"\[RADIO_LIST\((\d+)\)\]", RegexOptions.Compiled);

        /// <summary>
        /// 表格要求填写数据的 Regex ；格式：[PROMPT_INPUT(OverAllIndex)]
        /// </summary>
        private static readonly Regex Regex_PROMPT_INPUT = new(@"\[PROMPT_INPUT\((\d+)\)\]", RegexOptions.Compiled);

        /// <summary>
        /// Carries two numbers: the clarify panel index and the question index within that panel.
        /// </summary>
        private static readonly Regex Regex_CLARIFY_ONE = new(@"\[CLARIFY_ONE\((\d+),(\d+)\)\]", RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Tried in array order by ConvertJson, and the first converter whose Assert accepts the
        /// JSON wins, so the order decides which renderer handles JSON that several could match.
        /// </summary>
        public static readonly Json.LLM_MD_FromJson[] Json_MDs =
        [
            /* 检查计划结果 */new Json.LLM_MD_ResultOfCheckPlan(),

            /* 规划结果 */new Json.LLM_MD_ResultOfPlanner(),

            /* 编码结果 */new Json.LLM_MD_ResultOfCoder(),

            /* 生成测试用例结果 */new Json.LLM_MD_ResultOfTestGener(),

            /* QA 测试报告 */new Json.LLM_MD_ResultOfQA(),
        ];

        /// <summary>
        /// Builds the heading parts for a tool panel. The name comes from the tool's ShowName,
        /// falling back to the panel Title and then SubTitle, and the emoji comes from ToolEmojis.
        /// </summary>
        public static bool GetToolEmojiAndName(LLM_AgentPanel panel,
            out string emoji, out string name)
        {
            emoji = string.Empty;
            name = string.Empty;

            LLM_AgentTool tool = panel?.Tool;
            if (tool == null) return false;

            if (tool.Name == null) return false;

            name = tool.Name.ShowName;

            if (!ToolEmojis.TryGetValue(tool.Name.E, out emoji))
                emoji = string.Empty;

            // Fallback chain: for example, a blank ShowName with Title "Run" gives name "Run";
            // SubTitle is used only when Title is blank too.
            if (string.IsNullOrWhiteSpace(name))
                name = panel.Title;

            if (string.IsNullOrWhiteSpace(name))
                name = panel.SubTitle;

            // True if either part is usable, so a heading may be written with only an emoji or
            // only a name.
            return !string.IsNullOrWhiteSpace(emoji) || !string.IsNullOrWhiteSpace(name);
        }
        
        public static bool GetToolDescription(LLM_AgentPanel panel,
            out string desc)
        {
            desc = null;

            LLM_AgentTool tool = panel?.Tool;
            if (tool == null) return false;

            return false;
        }

        /// <summary>
        /// Collects the tool arguments as strings for the argument table. Returns true whenever the
        /// panel has a tool, even with no arguments, so Convert then writes just the header rows.
        /// </summary>
        public static bool GetToolArguments(LLM_AgentPanel panel,
            out IDictionary<string, string> args)
        {
            args = null;

            LLM_AgentTool tool = panel?.Tool;
            if (tool == null) return false;

            // A SortedDictionary keeps table rows in key order, using the default string comparer,
            // whatever order the arguments came in.
            args = new SortedDictionary<string, string>();
            foreach (KeyValuePair<string, object> arg in panel.ToolArguments)
            {
                // The file body of write_file stays out of the table; for AgentToolCalls panels,
                // ConvertAgentToolCalls streams write_file content on its own.
                if (tool.Name?.E == Enum_AgentTool.write_file && arg.Key == "content")
                    continue;

                // Null argument values show as the text "null" instead of an empty cell.
                args[arg.Key] = arg.Value?.ToString() ?? "null";
            }

            return true;
        }
        #endregion

        #region ----构造析构和它们的属性----
        public LLM_MarkDown_Agent(LLM_Agent _agent) : this(_agent, null, null) { }
        /// <summary>
        /// _tp and _readerboo may be null. With a null _tp, CreateObject and ContinueObject handle
        /// only this class's own placeholders.
        /// </summary>
        public LLM_MarkDown_Agent(LLM_Agent _agent, LLM_MarkDown _tp, MDVFlowDocumentReader _readerboo)
        {
            agent = _agent;
            stream = new MDStream();

            tp = _tp;
            // The translator is built over the line stream that Convert fills, and then given this
            // object as ThirdParty for the placeholder hooks.
            tran = new MMDTranslator(stream, null);
            tran.ThirdParty = this;
            tran.ReaderBoo = _readerboo;
        }

        /// <summary>
        /// Disposes the translator before its stream, then drops all references. Afterwards
        /// TranslateDone reports true and Busy reports false because of their null fallbacks.
        /// </summary>
        public void Dispose()
        {
            if (tran != null)
                tran.Dispose();
            if (stream != null)
                stream.Dispose();

            agent = null;
            stream = null;
            tp = null;
            tran = null;
        }

        public LLM_Agent Agent { get { return agent; } }

        public MMDParagraph Root { get { return root; } }

        public MMDTranslator Tran { get { return tran; } }
        /// <summary>
        /// Treated as done when there is no translator, for example after Dispose.
        /// </summary>
        public bool TranslateDone { get { return tran?.AsyncDone ?? true; } }

        /// <summary>
        /// True while the stream's ReadLine is sleeping because every written line has already been
        /// consumed.
        /// </summary>
        public bool Busy { get { return stream?.Busy ?? false; } }
        #endregion

        #region ----开始工作----

        /// <summary>
        /// Starts the asynchronous translation and keeps the returned root paragraph. Convert
        /// passes this paragraph to its helpers, so Start should come before Convert.
        /// </summary>
        public MMDParagraph Start()
        {
            return root = tran.TranslateAsync();
        }

        LLM_Agent agent;

        MMDParagraph root;

        MMDTranslator tran;

        LLM_MarkDown tp;

        /// <summary>
        /// 添加行格式的 Stream
        /// </summary>
        MDStream stream;
        #endregion


        #region ----装换 LLM_AgentPanel----

        /// <summary>
        /// Routes one panel update. End-of-all closes the stream, tool calls get a heading plus
        /// argument table, tool results and plain content are tried as JSON first, and dialog
        /// panels also get a placeholder line.
        /// </summary>
        public void Convert(LLM_AgentPanel panel)
        {
            // Marks the stream closable so the reader returns null once it has taken the remaining
            // lines; nothing else is written.
            if (panel.Type == Enum_AgentPanelType.EndOfAll)
            {
                stream.SetCanClose();
                return;
            }

            /* 输出工具名字 */
            if (panel.Tool != null)
            {
                // Subagent and translate_t tool panels produce no output here; subagent results
                // are rendered later through ConvertSubagentResult.
                if (panel.Tool.Name?.E == Enum_AgentTool.subagent)
                    return;

                if (panel.Tool.Name?.E == Enum_AgentTool.translate_t)
                    return;

                // Writes a level-four heading, for example "#### 💾 Write file" for write_file.
                if (GetToolEmojiAndName(panel, out string emoji, out string name))
                    stream.WriteLine("#### {0} {1}", emoji, name);
                if (GetToolDescription(panel, out string desc))
                    ConvertText(desc, root);

                /* 尝试输出参数 */
                if (GetToolArguments(panel, out IDictionary<string, string> args))
                {
                    // Markdown table whose header cells come from resources. The "----|----"
                    // separator row must follow the header for the line to parse as a table.
                    stream.WriteLine("{0}|{1}", Res.LLM_ArgumentName, Res.LLM_ArgumentValue);
                    stream.WriteLine("----|----");
                    foreach (KeyValuePair<string, string> kv in args)
                    {
                        stream.WriteLine("{0}|{1}", kv.Key, kv.Value);
                    }
                }

                return;
            }

            /* 如果有工具输出结果 */
            if (panel.ToolResult != null)
            {
                // Fallback chain for tool results: a known JSON shape first, then known
                // MessageArguments layouts, and only when both decline the raw message as text.
                if (!ConvertJson(panel, root))
                if (!ConvertToolResultArguments(panel, root))
                    ConvertText(panel.ToolResult.Message, root);

                return;
            }

            // Tool-call panels arrive repeatedly while they stream; ConvertAgentToolCalls writes
            // only the part not yet written.
            if (panel.Type == Enum_AgentPanelType.AgentToolCalls)
            {
                ConvertAgentToolCalls(panel, root);
            }
            else if (!string.IsNullOrEmpty(panel.Content))
            {
                /* 显示 JSON 格式 */
                if (panel.Clarify_Headline != null && panel.Clarify_Questions.Count > 0 &&
                    panel.Type != Enum_AgentPanelType.RadioListDialog)
                {
                    // Clarify questions are shown with per-question placeholders unless the panel
                    // is a radio-list dialog, which gets its own placeholder below instead.
                    ConvertClarify(panel, root);
                }
                else
                {
                    if (!ConvertJson(panel, root))
                        ConvertText(panel.Content, root);
                }
            }

            /* 如果是表格的情况 */
            if (panel.Type == Enum_AgentPanelType.RadioListDialog)
            {
                // The index equals the list position before Add, so the first radio panel writes
                // [RADIO_LIST(0)] and CreateObject later finds it at _panels_radioList[0].
                int index = _panels_radioList.Count;
                _panels_radioList.Add(panel);

                stream.WriteLine("");
                stream.WriteLine("[RADIO_LIST({0})]", index);
            }

            /* 如果是输入提示的情况 */
            if (panel.Type == Enum_AgentPanelType.PromptInput)
            {
                // Same scheme as the radio list: the n-th prompt panel writes [PROMPT_INPUT(n)],
                // starting from 0.
                int index = _panels_promptInput.Count;
                _panels_promptInput.Add(panel);

                stream.WriteLine("");
                stream.WriteLine("[PROMPT_INPUT({0})]", index);
            }
        }

        protected void ConvertText(string text, MMDParagraph parent)
        {
            stream.WriteLine(text);
        }

        /// <summary>
        /// Progress for the panel being streamed: which panel it is and how many characters of its
        /// Content have already been written.
        /// </summary>
        LLM_AgentPanel _atcPanel;
        int _atcPanel_doneIndex;

        /// <summary>
        /// Incrementally renders a streaming tool-call panel. On each call it writes the newly
        /// arrived part of Content, then for each write_file call it finds the "content" string in
        /// the partial JSON arguments and writes its unescaped characters as they arrive.
        /// Exceptions are swallowed so a malformed partial buffer does not interrupt the stream.
        /// </summary>
        protected void ConvertAgentToolCalls(LLM_AgentPanel panel, MMDParagraph parent)
        {
            if (panel == null)
                return;
            if (panel.Type != Enum_AgentPanelType.AgentToolCalls)
                return;
            try
            {
                // A new panel restarts progress from zero. Updates to the same panel continue from
                // the saved offsets, so no text is written twice.
                if (panel != _atcPanel)
                {
                    _atcPanel = panel;
                    _atcPanel_doneIndex = 0;

                    _atcPanel_toolCtxs.Clear();
                }

                var content = panel.Content;
                int doneIndex = _atcPanel_doneIndex;
                // Writes only the new tail. For example, Content "Hel" writes "Hel" and saves 3; a
                // later "Hello" writes just "lo".
                if (!string.IsNullOrEmpty(content) && content.Length > doneIndex)
                {
                    stream.Write(content.Substring(doneIndex));
                    _atcPanel_doneIndex = content.Length;
                }
                
                for (int i = 0; i < panel.ATC_tool_name.Count; i++)
                {
                    // Names and argument buffers can grow at different rates; a call whose
                    // arguments have not started yet is left for a later update.
                    if (i >= panel.ATC_tool_args.Count)
                        break;

                    StringBuilder names = panel.ATC_tool_name[i];
                    StringBuilder buffer = panel.ATC_tool_args[i];

                    /* 不是写入文件 */
                    if (names.ToString() != "write_file")
                        continue;

                    // Contexts are created on demand so _atcPanel_toolCtxs[i] always lines up with
                    // tool call i.
                    while (i >= _atcPanel_toolCtxs.Count)
                        _atcPanel_toolCtxs.Add(new ToolArgumentsContext());

                    var ctx = _atcPanel_toolCtxs[i];
                    // SubDoneIndex is where scanning of this call's buffer stopped last time.
                    doneIndex = ctx.SubDoneIndex;

                    /* 看看是否读到 content 了 */
                    if (!ctx.ContentFinished)
                    {
                        /* 循环一直拿，直到符合 */
                        if (ctx.ContentStartIndex < 0)
                        {
                            // Each double quote in the newly arrived text could be the opening
                            // quote of CONTENT_HEAD, so its position is queued for checking.
                            for (; doneIndex < buffer.Length; doneIndex++)
                            {
                                if (buffer[doneIndex] == '"')
                                    ctx.ContentStartIndex_MayBes.Enqueue(doneIndex);
                            }

                            while (ctx.ContentStartIndex_MayBes.Count > 0)
                            {
                                int start = ctx.ContentStartIndex_MayBes.Peek();
                                // The candidate is too close to the end of the buffer to compare
                                // yet. It stays queued and is checked again once more arguments
                                // arrive.
                                if (start + CONTENT_HEAD.Length > buffer.Length)
                                    break;
                                if (buffer.ToString(start, CONTENT_HEAD.Length) != CONTENT_HEAD)
                                {
                                    // This quote does not begin CONTENT_HEAD, for example the
                                    // quote before "path", so it is dropped.
                                    ctx.ContentStartIndex_MayBes.Dequeue();
                                    continue;
                                }
                                
                                ctx.ContentStartIndex = start;
                                doneIndex = start + CONTENT_HEAD.Length;

                                /* 提取文件名 */
                                var src = buffer.ToString();
                                // The path is looked up in the whole buffer so far, so it is found
                                // only if "path" was streamed before the content.
                                var spos = src.IndexOf(PATH_HEAD, StringComparison.OrdinalIgnoreCase);
                                if (spos >= 0)
                                {
                                    var m = Regex_PATH.Match(src, spos);
                                    if (m.Success)
                                        ctx.FileName = m.Groups[1].Value;
                                }
                                else
                                {
                                    // With no path yet, FileName stays empty and no json fence is
                                    // opened. ContentStartIndex is already set, though, so the
                                    // body still streams below.
                                    break;
                                }

                                /* 如果读取的是 json 文件，启动代码显示 */
                                if (!ctx.FileName.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
                                    break;

                                // A file name ending in .json wraps the streamed body in a json
                                // code fence, which is closed when the closing quote is found.
                                stream.WriteLine("```json");
                                break;
                            }
                        }
                        
                        if (ctx.ContentStartIndex >= 0)
                        {
                            // Decodes the JSON string body one character at a time, starting right
                            // after CONTENT_HEAD or where the previous update stopped.
                            for (; doneIndex < buffer.Length; doneIndex++)
                            {
                                char c = buffer[doneIndex];
                                if (c == '"')
                                {
                                    // An unescaped quote ends the string, so this call stops
                                    // scanning and is not processed again.
                                    ctx.ContentFinished = true;

                                    if (ctx.FileName.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
                                        stream.WriteLine("\n```");

                                    break;
                                }
                                else if (c == '\\')
                                {
                                    // An escape needs its following character; \t, \n and \" are
                                    // written decoded and \r is dropped.
                                    if (doneIndex + 1 < buffer.Length)
                                    {
                                        switch (buffer[doneIndex + 1])
                                        {
                                            case 't': stream.Write("\t"); break;
                                            case 'n': stream.Write("\n"); break;
                                            case '"': stream.Write("\""); break;
                                            case 'r': break;
                                            default: stream.Write(buffer.ToString(doneIndex, 2)); break;
                                        }
                                        
                                        doneIndex++;
                                    }
                                    else
                                    {
                                        // The backslash is the last character received so far.
                                        // Stopping here without advancing means it is decoded
                                        // together with the next character on a later update.
                                        break;
                                    }
                                }
                                else
                                {
                                    stream.Write(c.ToString());
                                }

                                if (ctx.ContentFinished)
                                    break;
                            }
                        }
                    }

                    // Saves progress, including a stop before a trailing backslash, so the next
                    // update resumes exactly there.
                    ctx.SubDoneIndex = doneIndex;
                }
            }
            catch { }
            finally 
            {
                // Runs even after a swallowed exception. The flag is cleared before the marker is
                // written, so [ATC_END] appears once, and the hooks turn it into an empty object.
                if (panel.ATC_END_ToMarkDown)
                {
                    panel.ATC_END_ToMarkDown = false;
                    stream.WriteLine("\n{0}", "[ATC_END]");
                }
            }
        }

        /// <summary>
        /// 显示澄清问题列表
        /// </summary>
        protected void ConvertClarify(LLM_AgentPanel panel, MMDParagraph parent)
        {
            if (panel == null)
                return;
            // The panel's list position becomes the first number of every [CLARIFY_ONE]
            // placeholder it writes. For example, the second clarify panel with three questions
            // writes (1,0), (1,1) and (1,2), each right after its question line.
            int panel_index = _panels_clarify.Count;
            _panels_clarify.Add(panel);

            stream.WriteLine("");
            stream.WriteLine(panel.Clarify_Headline);
            stream.WriteLine("");

            /* 显示问题列表，加一个按钮用来确定后续操作需要加入提示词用的 */
            for (int i = 0; i < panel.Clarify_Questions.Count; i++)
            {
                stream.WriteLine(panel.Clarify_Questions[i]);
                stream.WriteLine("[CLARIFY_ONE({0},{1})]", panel_index, i);
                stream.WriteLine("");
            }
        }

        /// <summary>
        /// 显示 JSON 格式
        /// </summary>
        protected bool ConvertJson(LLM_AgentPanel panel, MMDParagraph parent)
        {
            // Tool results are parsed from their Message and other panels from Content; the result
            // is true only if a converter in Json_MDs accepted and rendered it.
            string json;
            if (panel.ToolResult != null)
                json = panel.ToolResult.Message;
            else
                json = panel.Content;

            using (StringReader source = new StringReader(json))
            using (JsonTextReader reader = new JsonTextReader(source))
            {
                // Text that fails to parse, or has no root object, falls back to the caller's
                // other renderers.
                if (reader.Error != null)
                    return false;

                var root = reader.GetRootObject();
                if (root == null)
                    return false;

                // The first matching converter writes its Markdown and ends the search.
                foreach (var fj in Json_MDs)
                {
                    if (!fj.Assert(root, this))
                        continue;

                    stream.WriteLine(fj.ToMarkDown(root, this));
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// 显示工具结果的参数
        /// </summary>
        protected bool ConvertToolResultArguments(LLM_AgentPanel panel, MMDParagraph parent)
        {
            // Tries the subagent-result layout first, then the test-plan layout. False means
            // neither matched and the caller shows the raw message.
            if (ConvertSubagentResult(panel, parent)) return true;
            if (ConvertTestPlan(panel, parent)) return true;
            return false;
        }

        /// <summary>
        /// Renders a subagent result whose MessageArguments hold a "results" list and a "state"
        /// dictionary. Once both are present with those types it returns true, even if neither
        /// holds anything printable.
        /// </summary>
        protected bool ConvertSubagentResult(LLM_AgentPanel panel, MMDParagraph parent)
        {
            if (panel.ToolResult == null)
                return false;

            /* 尝试得到结果 */
            if (!panel.ToolResult.MessageArguments.TryGetValue("results", out object val))
                return false;

            if (!panel.ToolResult.MessageArguments.TryGetValue("state", out object state))
                return false;

            // Anything other than a list of objects and a string-keyed dictionary means this is
            // not a subagent result.
            if (val is not IList<object> results)
                return false;

            if (state is not IDictionary<string, object> stateDict)
                return false;

            /* 遍历结果 */
            foreach (object obj in results)
            {
                // Only results that are dictionaries with a string "summary" are printed; other
                // entries are skipped.
                if (obj is IDictionary<string, object> resultDict &&
                    resultDict.TryGetValue("summary", out object s))
                {
                    if (s is string summery_result)
                    {
                        stream.WriteLine(summery_result);
                    }
                }
            }

            /* 提供建议下个 subagent */
            if (stateDict.TryGetValue("suggested_reason", out object reasonObj))
            if (reasonObj is string responedAgent)
                stream.WriteLine(responedAgent);

            /* 如果建议 subagent 不为空 */
            if (stateDict.TryGetValue("last_completed_agent", out object lastCompletedObj) &&
                stateDict.TryGetValue("suggested_next_agent", out object suggestedObj))
            if (lastCompletedObj is string lastResult &&
                suggestedObj is string suggestedResult)
            {
                string lastResultEmoji = string.Empty;
                string suggestedResultEmoji = string.Empty;

                // Lookups are lowercased to match SubagentEmojis, so "Coder" still finds its icon.
                // Unknown agents get an empty emoji.
                if (!SubagentEmojis.TryGetValue(lastResult.ToLower(), out lastResultEmoji))
                    lastResultEmoji = string.Empty;
                if (!SubagentEmojis.TryGetValue(suggestedResult.ToLower(), out suggestedResultEmoji))
                    suggestedResultEmoji = string.Empty;

                // The #[...]...# wrapping is a styled-text form of this Markdown dialect. Both
                // lines are written only when both agent names are strings.
                stream.WriteLine("#[FF808080]已完成 Subagent ：{0} **{1}**#", lastResultEmoji, lastResult);
                stream.WriteLine("#[FF208020]进行的 Subagent ：{0} **{1}**#", suggestedResultEmoji, suggestedResult);
            }

            return true;
        }

        /// <summary>
        /// Renders a test-plan result as two one-column tables, one for test input paths and one
        /// for assertion paths. It needs both keys, each holding a List&lt;object&gt;, otherwise it
        /// returns false.
        /// </summary>
        protected bool ConvertTestPlan(LLM_AgentPanel panel, MMDParagraph parent)
        {
            object obj_test_input_paths = null;
            object obj_assertions_paths = null;

            if (panel.ToolResult == null)
                return false;

            if (!panel.ToolResult.MessageArguments.TryGetValue("test_input_paths", out obj_test_input_paths))
                return false;

            if (!panel.ToolResult.MessageArguments.TryGetValue("assertions_paths", out obj_assertions_paths))
                return false;

            // "as" accepts only an actual List<object>. Other list types give null and make the
            // method return false.
            var test_input_paths = obj_test_input_paths as List<object>;

            var assertions_paths = obj_assertions_paths as List<object>;

            if (test_input_paths == null)
                return false;

            if (assertions_paths == null)
                return false;

            stream.WriteLine($"#### {Res.Test_Input_Paths}\n");
            stream.WriteLine($"| test input paths |");
            stream.WriteLine($"| ---------------- |");
            // Each element is cast to string as the list is enumerated.
            foreach (string v in test_input_paths)
                stream.WriteLine($"| {v} |");
            stream.WriteLine(string.Empty);

            stream.WriteLine($"#### {Res.Assertions_Paths}\n");
            stream.WriteLine($"| assertions paths |");
            stream.WriteLine($"| ---------------- |");
            foreach (string v in assertions_paths)
                stream.WriteLine($"| {v} |");
            stream.WriteLine(string.Empty);

            return true;
        }

        /// <summary>
        /// Per-tool-call streaming state for ConvertAgentToolCalls. ContentStartIndex stays -1
        /// until CONTENT_HEAD is found, and quote positions wait in the queue until enough text has
        /// arrived to test them.
        /// </summary>
        private class ToolArgumentsContext
        {
            public int SubDoneIndex;
            public bool ContentFinished;

            public string FileName = string.Empty;
            public int ContentStartIndex = -1;
            public readonly Queue<int> ContentStartIndex_MayBes = new();
        }
        #endregion
        

        #region ----读取 Word 流----

        /// <summary>
        /// 简易写入流
        /// </summary>
        class MDStream : Stream, IStreamReaderProvider, IAllLinesProvider
        {
            /* 有行数据 */
            List<string> lines = [];

            /* 目前行数据 */
            StringBuilder linenow = new();

            /* 可以关闭 */
            bool canclose;

            /// <summary>
            /// Set by ReadLine while it waits for unwritten lines and cleared when it returns a
            /// line.
            /// </summary>
            public bool Busy { get { return busy; } }

            bool busy;


            /// <summary>
            /// The byte-level Stream members do nothing: text enters through the string
            /// Write/WriteLine overloads and leaves line by line through ReadLine.
            /// </summary>
            public override bool CanRead { get { return false; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return false; } }


            public override long Length { get { return 0; } }
            public override long Position { get { return 0; } set { } }

            public override void Flush()
            {
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                return 0;
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                return 0;
            }

            public override void SetLength(long value)
            {
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
            }

            /// <summary>
            /// Readers created through IStreamReaderProvider read lines from this same stream
            /// instance.
            /// </summary>
            IStreamReader IStreamReaderProvider.CreateReader()
            {
                return new MDReader(this);
            }

            /// <summary>
            /// True when every completed line has been handed out. A partial line still in linenow
            /// is not counted.
            /// </summary>
            public bool EndOfLines { get { lock (this) { return linepos >= lines.Count; } } }

            int linepos;
            
            /// <summary>
            /// Blocking line read: returns the next completed line, or null once SetCanClose has
            /// been called and no lines remain. Otherwise it polls every 50 ms, so a caller can
            /// wait for as long as the producer stays silent.
            /// </summary>
            internal string ReadLine()
            {
                string ret = null;
                while (ret == null)
                {
                    lock (this)
                    {
                        // linepos is only advanced under the lock, and the lines list is shared
                        // with writers, so the read and the increment must happen together.
                        if (linepos < lines.Count)
                            ret = lines[linepos++];
                    }

                    if (ret != null)
                        break;

                    lock (this)
                    {
                        // Closure is checked only when no line is pending, so lines written before
                        // SetCanClose are still returned.
                        if (canclose)
                            return null;

                        busy = true;
                    }

                    // Sleeping outside the lock lets writers add lines in the meantime.
                    Thread.Sleep(50);
                }
                busy = false;
                return ret;
            }

            /// <summary>
            /// Returns every completed line, including ones already read, each ended with a
            /// newline.
            /// </summary>
            public string ReadAllLines()
            {
                lock (this)
                {
                    StringBuilder sb = new();
                    foreach (string line in lines)
                        sb.AppendLine(line);
                    return sb.ToString();
                }
            }

            /// <summary>
            /// Splits text into lines: \r is dropped and \n completes the current line. Only the
            /// lines list is locked, since linenow is touched only on the writing side.
            /// </summary>
            internal void Write(string text)
            {
                foreach (char c in text)
                {
                    switch (c)
                    {
                        // Checked before the escape handling below, so a real newline always ends
                        // the line even right after a backslash.
                        case '\r':
                            continue;
                        case '\n':
                            lock (this) { lines.Add(linenow.ToString()); }
                            linenow.Clear();
                            continue;
                    }

                    /* 测试 Markdown 代码是否有转义符 */
                    if (linenow.Length > 0 && linenow[linenow.Length - 1] == '\\')
                    {
                        switch (c)
                        {
                            // A backslash followed by the letter r, n or t in the text is treated
                            // as an escape: r is dropped, n ends the line and t becomes a tab.
                            case 'r': linenow.Remove(linenow.Length - 1, 1); continue;
                            case 'n': linenow.Remove(linenow.Length - 1, 1); lock (this) { lines.Add(linenow.ToString()); } linenow.Clear(); continue;
                            case 't': linenow.Remove(linenow.Length - 1, 1); linenow.Append("\t"); continue;
                            // Any other character after a backslash gets an extra backslash first.
                            // For example, the input a\b ends up in the line as a\\b.
                            default: linenow.Append("\\"); break;
                        }
                    }

                    /* 正常添加 */
                    linenow.Append(c);
                }
            }
            
            internal void Write(string format, params object[] args)
            {
                Write(string.Format(format, args));
            }

            internal void WriteLine(string text)
            {
                Write(text);
                Write("\n");
            }

            internal void WriteLine(string format, params object[] args)
            {
                WriteLine(string.Format(format, args));
            }

            /// <summary>
            /// Idempotent; only the first call flushes the unfinished line into lines, so the
            /// reader can return it before it reports the end.
            /// </summary>
            internal void SetCanClose()
            {
                lock (this)
                {
                    if (canclose)
                        return;

                    canclose = true;
                }

                // Without this, text written with no trailing newline would never reach the
                // reader.
                if (linenow.Length > 0)
                {
                    lock (this) { lines.Add(linenow.ToString()); }
                    linenow.Clear();
                }
            }

            /// <summary>
            /// Read under the same lock that SetCanClose uses.
            /// </summary>
            internal bool CanClose() { lock (this) { return canclose; } }
        }

        /// <summary>
        /// 读取流写法
        /// </summary>
        class MDReader : IStreamReader, IDisposable
        {
            /* 流 */
            MDStream stream;

            /// <summary>
            /// UTF-8 without a byte-order mark; reported only through CurrentEncoding.
            /// </summary>
            Encoding encoding = new UTF8Encoding(false);


            public MDReader(MDStream _stream) { stream = _stream; }

            public void Dispose() { Close(); }

            public Encoding CurrentEncoding { get { return encoding; } }

            /// <summary>
            /// The end is reached only when the stream is closable and every line has been read;
            /// either condition alone is not enough.
            /// </summary>
            public bool EndOfStream { get { return stream.CanClose() && stream.EndOfLines; } }

            public Stream BaseStream { get { return stream; } }


            /// <summary>
            /// Drops the stream reference; the reader is not meant to be used after this.
            /// </summary>
            public void Close()
            {
                stream = null;
                encoding = null;
            }

            public void DiscardBufferedData()
            {
            }

            /// <summary>
            /// The character-level members return 0 or null; only ReadLine and ReadLineAsync
            /// deliver data.
            /// </summary>
            public int Peek()
            {
                return 0;
            }

            public int Read()
            {
                return 0;
            }

            public int Read(char[] buffer, int index, int count)
            {
                return 0;
            }

            public Task<int> ReadAsync(char[] buffer, int index, int count)
            {
                return null;
            }

            public int ReadBlock(char[] buffer, int index, int count)
            {
                return 0;
            }

            public Task<int> ReadBlockAsync(char[] buffer, int index, int count)
            {
                return null;
            }

            /// <summary>
            /// Blocks until a line is available or the stream ends with null.
            /// </summary>
            public string ReadLine()
            {
                return stream.ReadLine();
            }

            public Task<string> ReadLineAsync()
            {
                // Runs the blocking ReadLine on a task, so waiting for the next line does not hold
                // the caller's thread.
                return Task.Factory.StartNew(() => { return stream.ReadLine(); });
            }

            public string ReadToEnd()
            {
                return null;
            }

            public Task<string> ReadToEndAsync()
            {
                return null;
            }
        }
        #endregion

        #region ----重载 MMDParagraph----

        /// <summary>
        /// Turns a line into a custom object. LLM_MarkDown gets the first chance, then [ATC_END],
        /// the three placeholder kinds and a JSON-tail check are tried. Returns null when nothing
        /// applies.
        /// </summary>
        public MMDTPObject CreateObject(MMDInline parent, string text, string rawtext)
        {
            // An object from LLM_MarkDown takes priority over every placeholder below.
            if (tp != null)
            {
                var obj = tp.CreateObject(parent, text, rawtext);
                if (obj != null)
                    return obj;
            }
            
            // The tool-call end marker becomes an empty object, so it is never shown as text.
            if (text.Trim() == "[ATC_END]")
                return new LLM_MD_Empty(parent);

            /* 检查 RADIO_LIST 好像是这个的 */
            var match = Regex_RADIO_LIST.Match(text);
            int index;
            // All three checks must pass; an index outside the list falls through to the next
            // pattern instead of failing.
            if (match.Success)
            if (int.TryParse(match.Groups[1].Value, out index))
            if (index >= 0 && index < _panels_radioList.Count)
            {
                var panel = _panels_radioList[index];
                return new LLM_MD_RadioList(parent, panel);
            }

            /* 检查 PROMPT_INPUT */
            match = Regex_PROMPT_INPUT.Match(text);
            if (match.Success)
            if (int.TryParse(match.Groups[1].Value, out index))
            if (index >= 0 && index < _panels_promptInput.Count)
            {
                var panel = _panels_promptInput[index];
                return new LLM_MD_Prompt(parent, panel);
            }


            // Both numbers must be in range: the panel in _panels_clarify and the question within
            // that panel. For example, [CLARIFY_ONE(1,2)] gives question 2 of the second clarify
            // panel.
            match = Regex_CLARIFY_ONE.Match(text);
            if (match.Success)
            if (int.TryParse(match.Groups[1].Value, out index))
            if (index >= 0 && index < _panels_clarify.Count)
            {
                var panel = _panels_clarify[index];
                if (int.TryParse(match.Groups[2].Value, out int index2))
                if (index2 >= 0 && index2 < panel.Clarify_Questions.Count)
                {
                    return new LLM_MD_ClarifyOne(parent, panel, index2);
                }
            }

            // Looks at the items already in the parent paragraph, not at the current line. When
            // its last four items are text lines reading "[", "{", then a line matching
            // Regex_IL_Name, then one matching Regex_IL_Networks, the current line starts an
            // LLM_MD_ILInJson object.
            if (parent is MMDParagraph parentParagraph)
            {
                /* 没有代码块，但结尾处恰好四行： */
                var items = parentParagraph.Items;
                // Fewer than four items leaves endIndex negative, so the check is skipped.
                int endIndex = items.Count - 4;

                bool isJsonEnd = false;
                if (endIndex >= 0)
                {
                    isJsonEnd = true;
                    /* 依次检查这四行 */
                    for (int i = 0; i < 4; i++)
                    {
                        var item = items[endIndex + i];
                        if (item is not MMDTextLine textLine)
                        {
                            isJsonEnd = false;
                            break;
                        }
                        
                        string text2 = textLine.ToPlainText();
                        if (text2 == null)
                        {
                            isJsonEnd = false;
                            break;
                        }
                        
                        text2 = text2.Trim();

                        switch (i)
                        {
                            case 0:
                                if (text2 != "[") isJsonEnd = false;
                                break;

                            case 1:
                                if (text2 != "{") isJsonEnd = false;
                                break;

                            case 2:
                                if (!LLM_MD_ILInJson.Regex_IL_Name.Match(text2).Success) isJsonEnd = false;
                                break;

                            case 3:
                                if (!LLM_MD_ILInJson.Regex_IL_Networks.Match(text2).Success) isJsonEnd = false;
                                break;
                        }
                        
                        if (!isJsonEnd)
                            break;
                    }
                }
                
                // A single non-text item, a null plain text or a mismatched line among the four
                // rules this out.
                if (isJsonEnd)
                {
                    return new LLM_MD_ILInJson(parent);
                }
            }

            return null;
        }

        /// <summary>
        /// Decides how an open custom object continues with the next line; [ATC_END] always ends it
        /// with an empty object on the same parent.
        /// </summary>
        public MMDTPObject ContinueObject(MMDTPObject obj, string text, string rawtext)
        {
            if (text.Trim() == "[ATC_END]")
            {
                return new LLM_MD_Empty(obj.Parent);
            }

            // A JSON-tail object handles its own continuation.
            if (obj is LLM_MD_ILInJson)
                return (obj as LLM_MD_ILInJson).ContinueObject(text, rawtext);

            if (tp != null)
            {
                // These object kinds continue through LLM_MarkDown only when one was supplied;
                // without it they return null here.
                if (obj is LLM_MD_IL || obj is LLM_MD_C || obj is LLM_MD_Json)
                {
                    return tp.ContinueObject(obj, text, rawtext);
                }
            }

            return null;
        }

        /// <summary>
        /// Word replacement uses the same static rules as LLM_MarkDown.
        /// </summary>
        public int ReplaceWords(ref string text)
        {
            return LLM_MarkDown.Statics_ReplaceWords(ref text);
        }
        
        #endregion
    }
}
