/*
 * Runs chat requests against an OpenAI-compatible service by writing and executing a Python
 * script. OpenAILoadXml fills the static settings, role texts and replacement words, and
 * OPENAI_roles_updateLanguage then picks the active language texts for each role. OpenAIChat
 * chooses a free script name. OpenAIPythonCode picks the role for the request, wraps the prompt
 * with that role's header and tailer, and fills each <%name%> marker of the template lines with
 * escaped values. Run then starts the script through a PyCaller, and its event handlers pass the
 * caller, stdout and stderr streams once each to the static getter delegates.
 */
using Draverio.Common;
using Draverio.Common.Files.Pys;
using Draverio.LLM.Gens;
using Draverio.Common.LLM.Gens;
using Draverio.Common.LLM.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Draverio.LLM.Pythons
{
    /// <summary>Python主体算法(大语言模型)。</summary>
    public class LLM_Python
    {

        /// <summary>获取考虑运行环境优化然后发出pyCaller命令的代理器。</summary>
        public static Action<PyCaller> CallerGetter = null;

        /// <summary>获取考虑运行环境优化然后吸收了stdout的代理器。</summary>
        public static Action<PySTDOUTStream> StreamGetter = null;

        /// <summary>获取考虑运行环境优化然后吸收了stderr的代理器。</summary>
        public static Action<PySTDERRStream> ErrorGetter = null;

        /// <summary>运行Python脚本文件。</summary>
        /// <param name="defend">指定Python的代码防御器。</param>
        public static bool Run(PyCodeDefender defend, params string[] arguments)
        {
            PyCaller ret = new PyCaller()
            {
                LocalEnvs = {
                    ["PYTHONPATH"] = "",
                    ["Path"] = App.MC.Cpl.GetSharedLibsPath(),
                    ["OPENAI_API_KEY"]=App.MC.Cpl.GetSharedAppsPath(OPENAI_provider, OPENAI_user_defined),
                }, //将环境变量修改为干净环境。除非自己调用时修改环境路径，否则想调用外部程序请使用绝对路径。
            };
            // Each handler detaches itself the first time it fires, so every getter runs at most
            // once per Run even if the caller raises the event again.
            ret.STDOUT_Loaded += Caller_STDOUT_Loaded; //后续还可以再添加委托。
            ret.STDERR_Loaded += Caller_STDERR_Loaded;
            ret.Startup += Caller_Startup;
            ret.CodeDefender = defend;
            // Returns PyCaller.Call's result for the given arguments; OpenAIChat passes the script
            // path as the single argument.
            return ret.Call(arguments);
        }

        /// <summary>
        /// The sender check ignores events raised by anything other than a PyCaller. Removing the
        /// handler before invoking the getter keeps a second Startup on the same caller from
        /// reaching CallerGetter.
        /// </summary>
        private static void Caller_Startup(object sender, System.Diagnostics.Process proc)
        {
            if (!(sender is PyCaller)) return;
            var caller = (PyCaller)sender;
            caller.Startup -= Caller_Startup;
            CallerGetter?.Invoke(caller);
        }

        /// <summary>
        /// Same pattern as Caller_Startup, applied to the stdout stream; when StreamGetter is null
        /// the stream is not forwarded from here.
        /// </summary>
        private static void Caller_STDOUT_Loaded(object sender, PySTDOUTStream stream)
        {
            if (!(sender is PyCaller)) return;
            ((PyCaller)sender).STDOUT_Loaded -= Caller_STDOUT_Loaded; //就只获取第一条连接。
            StreamGetter?.Invoke(stream);
        }

        /// <summary>
        /// Mirrors the stdout handler for stderr, forwarding only the first stream to ErrorGetter.
        /// </summary>
        private static void Caller_STDERR_Loaded(object sender, PySTDERRStream stream)
        {
            if (!(sender is PyCaller)) return;
            ((PyCaller)sender).STDERR_Loaded -= Caller_STDERR_Loaded;
            ErrorGetter?.Invoke(stream);
        }

        /// <summary>运行Python脚本文件。</summary>
        /// <param name="defend">指定Python的代码防御器。</param>
        public static bool RunPython(PyCodeDefender defend, params string[] arguments)
            => Run(defend, arguments);

        /// <summary>
        /// Static switches read by OpenAIPythonCode, which may clear the header switch for one
        /// request and restores both once the prompt is built.
        /// </summary>
        public static bool OPENAI_prompt_header_enabled = true;
        public static bool OPENAI_prompt_tailer_enabled = true;
        /// <summary>
        /// Boundary lines that the generated script prints on stdout, each on its own line, when
        /// its output switches to reasoning or to answer text, so the stream can be split at these
        /// exact lines. They reach the script through the &lt;%headline_...%&gt; markers.
        /// </summary>
        public const string OPENAI_headline_deep_thinking = "==== 以下为深度思考的内容（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====";
        public const string OPENAI_headline_answer = "==== 以下为最终给出的答案（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====";
        public const string OPENAI_headline_debug = "==== 以下为本次生成的统计数据（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====";
        /// <summary>
        /// Defaults kept until OpenAILoadXml overwrites them; OPENAI_base_url and
        /// OPENAI_default_model fill the base_url and default_model markers of the script.
        /// </summary>
        public static string OPENAI_api_key = "YOUR_API_KEY";
        public static string OPENAI_provider = "modelscope";
        public static string OPENAI_base_url = "https://api-inference.modelscope.cn/v1/";
        public static string OPENAI_default_model = "Qwen/Qwen3.5-35B-A3B";
        public static bool OPENAI_user_defined = false;
        public static string OPENAI_user_api_key = "";
        public static string OPENAI_user_provider = "";
        public static string OPENAI_user_base_url = "";
        public static string OPENAI_user_model = "";

        /// <summary>
        /// System text shared by the three PLC roles that OpenAIResetRoles creates. Its lines are
        /// joined with \n, which OpenAIPythonString writes as a backslash-n escape outside
        /// paragraph mode.
        /// </summary>
        protected static string OPENAI_role_system_plc = "你是一个资深的PLC工程师，精通IEC 61131-3标准的指令表（IL）编程。请生成结构清晰、注释完善的代码。\n"
                                                        + "你必须全程使用简体中文进行思考和回答，包括推理过程和最终结论。\n"
                                                        + "你必须仅编写三菱FX系列的IL指令表程序，不要使用ST编程语言。\n"
                                                        + "你必须将指令名称和参数，每个参数之间用空格分隔。\n"
                                                        ;

        /// <summary>
        /// System text for AnswerText, also used by OpenAIPythonCode as the fallback when no role
        /// matches the request.
        /// </summary>
        protected static string OPENAI_role_system_default = "You are a helpful assistant.";

        /// <summary>
        /// Tailer of the GenerateILProgram role; the two leading newlines leave a blank line
        /// between the user's text and this request.
        /// </summary>
        protected static string OPENAI_prompt_gen_program = "\n\n"
                                                           + "请依据此说明生成三菱PLC的仅包含地址，名称和描述的软元件注解表，以及每行末尾用\"(*\"和\"*)\"作注解的IL程序。"
                                                           ;

        /// <summary>
        /// Script template whose &lt;%name%&gt; markers are filled by OpenAIPythonCode's scanner.
        /// The messages list holds the system text, then the assistant history entries, then the
        /// user text, and the response is streamed. content_type starts at 1, so the answer
        /// headline is printed only after reasoning text has been seen, and each switch between the
        /// two kinds prints the matching headline once.
        /// </summary>
        public static string[] OPENAI_python_template = new string[] {
            "from openai import OpenAI",
            "import os",
            "",
            "client = OpenAI(",
            "    api_key = os.getenv(\"OPENAI_API_KEY\"),",
            "    base_url = \"<%base_url%>\"",
            ")",
            "",
            "response = client.chat.completions.create(",
            "    model = \"<%default_model%>\",",
            "    messages = [",
            "        {",
            "            'role': 'system',",
            "            'content': \"<%role_system%>\"",
            "        },",
            "<%role_assistant_array%>",
            "        {",
            "            'role': 'user',",
            "            'content': \"<%role_user%>\"",
            "        }",
            "    ],",
            "    stream = True,",
            "    extra_body = {",
            "        'enable_thinking': <%enable_thinking%>",
            "    }",
            ")",
            "",
            "content_type = 1",
            "for chunk in response:",
            "    if hasattr(chunk.choices[0].delta, 'reasoning_content') and chunk.choices[0].delta.reasoning_content != '':",
            "        if content_type != 0:",
            "            print('\\n<%headline_deep_thinking%>\\n', end = '', flush = True)",
            "            content_type = 0",
            "        print(chunk.choices[0].delta.reasoning_content, end = '', flush = True)",
            "    if hasattr(chunk.choices[0].delta, 'content') and chunk.choices[0].delta.content != '':",
            "        if content_type != 1:",
            "            print('\\n<%headline_answer%>\\n', end = '', flush = True)",
            "            content_type = 1",
            "        print(chunk.choices[0].delta.content, end = '', flush = True)",
            };

        /// <summary>
        /// Maps upper-cased From text to To text; filled by the ReplaceWords section of
        /// OpenAILoadXml and written back by OpenAISaveXml.
        /// </summary>
        public static readonly Dictionary<string, string> OPENAI_replace_words = new Dictionary<string, string>();

        public static Regex OPENAI_replace_regex = null;

        /// <summary>
        /// Builds an alternation with one group per key. For example, keys AB and CD give
        /// "(AB)|(CD)". Keys go in unescaped, so regex syntax inside a key acts as pattern. With no
        /// keys the pattern matches nothing (an empty one would match the empty string at every
        /// position, and Statics_ReplaceWords would never leave its loop). Rerun this after every
        /// change to the words.
        /// </summary>
        public static void OPENAI_replace_regex_MakeSure()
        {
            StringBuilder sb = new StringBuilder();
            foreach (string key in OPENAI_replace_words.Keys)
            {
                if (sb.Length > 0) sb.Append("|");
                sb.Append("(");
                sb.Append(key);
                sb.Append(")");
            }
            OPENAI_replace_regex = new Regex(sb.Length > 0 ? sb.ToString() : "(?!)", RegexOptions.Compiled);
        }

        /// <summary>
        /// A value type, so copies taken from OPENAI_roles must be stored back by index for changes
        /// to stick, as OPENAI_roles_updateLanguage does. The unprefixed fields are the texts in
        /// use; the CNS_ and ENG_ fields hold the two language versions they are chosen from.
        /// </summary>
        public struct OpenAI_Roles
        {
            public Enum_LLM_WhatCanIDo WhatCanIDo;

            public string RoleSystem;
            public string PromptHeader;
            public string PromptTailer;

            public string CNS_RoleSystem;
            public string CNS_PromptHeader;
            public string CNS_PromptTailer;

            public string ENG_RoleSystem;
            public string ENG_PromptHeader;
            public string ENG_PromptTailer;

            /// <summary>
            /// Replaces the language names with the longer phrases first. If the short phrase went
            /// first, the two longer ones would keep their leading qualifier in front of the
            /// replacement. For a system role an English instruction sentence is appended. Null or
            /// empty input comes back unchanged, without that sentence.
            /// </summary>
            public static string ToENG(string cns_text, bool system_role=false)
            {
                var ret = cns_text;
                if (!string.IsNullOrEmpty(ret))
                {
                    ret = ret.Replace("简体中文", "英文");
                    ret = ret.Replace("繁体中文", "英文");
                    ret = ret.Replace("中文", "英文");
                    if (system_role) ret += "\nYou must think and respond entirely in English throughout the entire process, including the reasoning process and final conclusion.";
                }
                return ret;
            }
        }

        public static readonly List<OpenAI_Roles> OPENAI_roles = new List<OpenAI_Roles>();

        /// <summary>
        /// Copies each role's CNS_ or ENG_ texts into the active fields: App.LS.Lang equal to 1
        /// selects CNS_, and any other value selects ENG_. Run this after loading roles or changing
        /// the language, because OpenAILoadXml leaves the active fields holding the CNS_ texts.
        /// </summary>
        public static void OPENAI_roles_updateLanguage()
        {
            for (int i = 0; i < OPENAI_roles.Count; i++)
            {
                var ro = OPENAI_roles[i];
                if (App.LS.Lang == 1)
                {
                    ro.RoleSystem = ro.CNS_RoleSystem;
                    ro.PromptHeader = ro.CNS_PromptHeader;
                    ro.PromptTailer = ro.CNS_PromptTailer;
                }
                else
                {
                    ro.RoleSystem = ro.ENG_RoleSystem;
                    ro.PromptHeader = ro.ENG_PromptHeader;
                    ro.PromptTailer = ro.ENG_PromptTailer;
                }
                // Writes the modified copy back; without this the changes made to the struct would
                // be lost.
                OPENAI_roles[i] = ro;
            }
        }

        /// <summary>
        /// Applies each recognised child element of xe to the static settings, using trimmed text.
        /// Unknown elements are skipped, and settings with no element keep their current values.
        /// </summary>
        public static void OpenAILoadXml(XElement xe)
        {
            foreach (var item in xe.Elements())
            {
                switch (item.Name.LocalName)
                {
                    case "APIKEY":
                        OPENAI_api_key = item.Value.Trim();
                        break;

                    case "BaseUrl":
                        OPENAI_base_url = item.Value.Trim();
                        break;

                    case "Provider":
                        OPENAI_provider = item.Value.Trim();
                        break;

                    case "Model":
                        OPENAI_default_model = item.Value.Trim();
                        break;

                    case "USER_Defined":
                        // A value that bool.TryParse cannot read sets the flag to false rather
                        // than keeping its previous value.
                        bool.TryParse(item.Value.Trim(), out OPENAI_user_defined);
                        break;

                    case "USER_BaseUrl":
                        OPENAI_user_base_url = item.Value.Trim();
                        break;

                    case "USER_Provider":
                        OPENAI_user_provider = item.Value.Trim();
                        break;

                    case "USER_Model":
                        OPENAI_user_model = item.Value.Trim();
                        break;

                    // Replaces the whole dictionary. Pairs missing a From or To attribute, or with
                    // either one empty, are dropped. From is upper-cased, so of two pairs
                    // differing only in case the later one is kept. OPENAI_replace_regex is not
                    // rebuilt here, so OPENAI_replace_regex_MakeSure must be called after loading.
                    case "ReplaceWords":
                        OPENAI_replace_words.Clear();
                        foreach (XElement pair in item.Elements())
                        {
                            string raw = pair.Attribute("From")?.Value;
                            string res = pair.Attribute("To")?.Value     ;
                            if ((!string.IsNullOrEmpty(raw))&&(!string.IsNullOrEmpty(res)))
                            {
                                raw = raw.ToUpper();
                                OPENAI_replace_words[raw] = res;
                            }
                        }
                    break;

                    // Replaces all roles. A child whose element name does not parse as an
                    // Enum_LLM_WhatCanIDo is ignored. Duplicates are kept, so the first one wins
                    // in OpenAIPythonCode's lookup.
                    case "Roles":
                        OPENAI_roles.Clear();
                        foreach (var rolexe in item.Elements())
                        {
                            Enum_LLM_WhatCanIDo ewhat;
                            if (Enum.TryParse(rolexe.Name.LocalName, out ewhat))
                            {
                                OpenAI_Roles ori = new OpenAI_Roles();
                                ori.WhatCanIDo = ewhat;
                                // The first pass reads the plain texts, which serve as the CNS_
                                // versions and stay active until OPENAI_roles_updateLanguage runs;
                                // the second pass reads explicit ENG_ versions.
                                foreach (var textxe in rolexe.Elements())
                                {
                                    switch (textxe.Name.LocalName)
                                    {
                                        case "RoleSystem":
                                            ori.RoleSystem = textxe.Value.Trim();
                                            break;
                                        case "PromptHeader":
                                            ori.PromptHeader = textxe.Value.Trim();
                                            break;
                                        case "PromptTailer":
                                            ori.PromptTailer = textxe.Value.Trim();
                                            break;
                                    }
                                }
                                ori.CNS_RoleSystem = ori.RoleSystem;
                                ori.CNS_PromptHeader = ori.PromptHeader;
                                ori.CNS_PromptTailer = ori.PromptTailer;
                                foreach (var textxe in rolexe.Elements())
                                {
                                    switch (textxe.Name.LocalName)
                                    {
                                        case "ENG_RoleSystem":
                                            ori.ENG_RoleSystem = textxe.Value.Trim();
                                            break;
                                        case "ENG_PromptHeader":
                                            ori.ENG_PromptHeader = textxe.Value.Trim();
                                            break;
                                        case "ENG_PromptTailer":
                                            ori.ENG_PromptTailer = textxe.Value.Trim();
                                            break;
                                    }
                                }
                                // ENG_ texts missing from the XML are derived with ToENG, and only
                                // the system text gets the extra English instruction line. If the
                                // CNS_ text is also empty, the ENG_ text stays null or empty.
                                if (string.IsNullOrEmpty(ori.ENG_RoleSystem) && (!string.IsNullOrEmpty(ori.CNS_RoleSystem)))
                                {
                                    ori.ENG_RoleSystem = OpenAI_Roles.ToENG(ori.CNS_RoleSystem, true);
                                }
                                if (string.IsNullOrEmpty(ori.ENG_PromptHeader) && (!string.IsNullOrEmpty(ori.CNS_PromptHeader)))
                                {
                                    ori.ENG_PromptHeader = OpenAI_Roles.ToENG(ori.CNS_PromptHeader);
                                }
                                if (string.IsNullOrEmpty(ori.ENG_PromptTailer) && (!string.IsNullOrEmpty(ori.CNS_PromptTailer)))
                                {
                                    ori.ENG_PromptTailer = OpenAI_Roles.ToENG(ori.CNS_PromptTailer);
                                }
                                OPENAI_roles.Add(ori);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the settings as child elements of xe. SetElementValue replaces an existing child
        /// of the same name and removes it when the value is null, so a role with null texts gets
        /// no element for them. The API key is not written. USER_Defined is written in a form that
        /// bool.TryParse reads back.
        /// </summary>
        public static void OpenAISaveXml(XElement xe)
        {
            xe.SetElementValue("BaseUrl", OPENAI_base_url);
            xe.SetElementValue("Provider", OPENAI_provider);
            xe.SetElementValue("Model", OPENAI_default_model);
            xe.SetElementValue("USER_Defined", OPENAI_user_defined);
            xe.SetElementValue("USER_BaseUrl", OPENAI_user_base_url);
            xe.SetElementValue("USER_Provider", OPENAI_user_provider);
            xe.SetElementValue("USER_Model", OPENAI_user_model);

            XElement xeb = new XElement("Roles");
            xe.Add(xeb);
            foreach (var ori in OPENAI_roles)
            {
                var sur = ori;
                // Each role is stored under its enum name, with the CNS_ texts in the unprefixed
                // elements that OpenAILoadXml reads back into the CNS_ fields.
                var xec = new XElement(sur.WhatCanIDo.ToString());
                xeb.Add(xec);
                xec.SetElementValue("RoleSystem", sur.CNS_RoleSystem);
                xec.SetElementValue("PromptHeader", sur.CNS_PromptHeader);
                xec.SetElementValue("PromptTailer", sur.CNS_PromptTailer);
                xec.SetElementValue("ENG_RoleSystem", sur.ENG_RoleSystem);
                xec.SetElementValue("ENG_PromptHeader", sur.ENG_PromptHeader);
                xec.SetElementValue("ENG_PromptTailer", sur.ENG_PromptTailer);
            }

            var xed = new XElement("ReplaceWords");
            xe.Add(xed);
            foreach (var ori in OPENAI_replace_words)
            {
                var sur = ori;
                // Pairs go out as WordPair elements whose From holds the upper-cased key. The
                // loader accepts any child element name, so only the attributes matter on reload.
                var xec = new XElement("WordPair");
                xed.Add(xec);
                xec.SetAttributeValue("From", sur.Key);
                xec.SetAttributeValue("To", sur.Value);
            }

        }

        /// <summary>
        /// Rebuilds the four built-in roles. Only GenerateILProgram has a tailer, and no role has a
        /// header. Only the active fields are set; the CNS_ and ENG_ fields stay null.
        /// </summary>
        public static void OpenAIResetRoles()
        {
            OPENAI_roles.Clear();

            var ro=new OpenAI_Roles();
            ro.WhatCanIDo = Enum_LLM_WhatCanIDo.GenerateILProgram;
            ro.RoleSystem = OPENAI_role_system_plc;
            ro.PromptHeader = string.Empty;
            ro.PromptTailer = OPENAI_prompt_gen_program;
            OPENAI_roles.Add(ro);

            ro = new OpenAI_Roles();
            ro.WhatCanIDo = Enum_LLM_WhatCanIDo.ModifyILProgram;
            ro.RoleSystem = OPENAI_role_system_plc;
            ro.PromptHeader = string.Empty;
            ro.PromptTailer = string.Empty;
            OPENAI_roles.Add(ro);

            ro = new OpenAI_Roles();
            ro.WhatCanIDo = Enum_LLM_WhatCanIDo.GenerateValueComments;
            ro.RoleSystem = OPENAI_role_system_plc;
            ro.PromptHeader = string.Empty;
            ro.PromptTailer = string.Empty;
            OPENAI_roles.Add(ro);

            ro = new OpenAI_Roles();
            ro.WhatCanIDo = Enum_LLM_WhatCanIDo.AnswerText;
            ro.RoleSystem = OPENAI_role_system_default;
            ro.PromptHeader = string.Empty;
            ro.PromptTailer = string.Empty;
            OPENAI_roles.Add(ro);
        }

        /// <summary>
        /// Escapes text for a double-quoted Python literal: backslash and both quote kinds get a
        /// leading backslash, and CR, LF and tab become two-character escapes. In paragraph mode
        /// those three characters are kept raw for use inside triple-quoted strings. Example: a"b
        /// plus a newline gives a\"b\n normally, and a\"b with a real newline in paragraph mode.
        /// Null text throws when enumerated.
        /// </summary>
        private static string OpenAIPythonString(string str, bool paragraph)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in str)
            {
                switch (item)
                {
                    case '\r':
                        if (paragraph) { sb.Append(item); }
                        else { sb.Append("\\r"); }
                        break;
                    case '\n':
                        if (paragraph) { sb.Append(item); }
                        else { sb.Append("\\n"); }
                        break;
                    case '\t':
                        if (paragraph) { sb.Append(item); }
                        else { sb.Append("\\t"); }
                        break;
                    case '\\':
                        sb.Append("\\\\");
                        break;
                    case '\'':
                        sb.Append("\\'");
                        break;
                    case '"':
                        sb.Append("\\\"");
                        break;
                    default:
                        sb.Append(item);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Emits one Python dict per history entry, with role assistant and that entry's Answer,
        /// each followed by a comma so it fits before the user dict. Null or empty history gives an
        /// empty string. Paragraph mode wraps the answer in triple quotes on its own lines;
        /// otherwise the answer is one escaped double-quoted line.
        /// </summary>
        private static string OpenAIAssistantGroup(IList<LLM_ChatsQA> qa_histories, bool paragraph)
        {
            StringBuilder sb = new StringBuilder();
            if (qa_histories == null) return string.Empty;
            if (qa_histories.Count == 0) return string.Empty;
            foreach (var item in qa_histories)
            {
                sb.AppendLine("        {");
                sb.AppendLine("            'role': 'assistant',");
                if (paragraph)
                {
                    sb.AppendLine("            'content': \"\"\"");
                    sb.AppendLine(OpenAIPythonString(item.Answer, true));
                    sb.AppendLine("\"\"\"");
                }
                else
                {
                    sb.Append("            'content': \"");
                    sb.Append(OpenAIPythonString(item.Answer, false));
                    sb.AppendLine("\"");
                }
                sb.AppendLine("        },");
            }
            return sb.ToString();
        }

        public static void OpenAIPythonCode(string filename, string role_user, out PyCodeDefender defend, LLM_ChatsQA qa = null, IList<LLM_ChatsQA> qa_histories = null)
        {
            var ro = new OpenAI_Roles();
            ro.WhatCanIDo = Enum_LLM_WhatCanIDo.AnswerText;
            ro.RoleSystem = OPENAI_role_system_default;
            ro.PromptHeader = string.Empty;
            ro.PromptTailer = string.Empty;

            var what_todo = qa?.Todo;
            if (what_todo != null)
            {
                foreach (var item in OPENAI_roles)
                {
                    if (item.WhatCanIDo == what_todo.E)
                    {
                        ro = item;
                        break;
                    }
                }
            }

            bool old1 = OPENAI_prompt_header_enabled;
            bool old2 = OPENAI_prompt_tailer_enabled;
            // A GenerateILProgram request with no history is sent without the role's header. The
            // saved flags are restored right after the prompt is built, so this change lasts only
            // for this call.
            if (what_todo != null)
            {
                if (what_todo.E == Enum_LLM_WhatCanIDo.GenerateILProgram)
                {
                    if ((qa_histories == null) || (qa_histories.Count == 0))
                    {
                        OPENAI_prompt_header_enabled = false;
                    }
                }
            }

            //对role_user做前后缀处理：
            StringBuilder sb0 = new StringBuilder();
            // Example: header H, text U and tailer T give the lines H, U and T in that order, each
            // ended by a newline. A blank header or tailer, or a cleared switch, drops that line.
            if ((!string.IsNullOrWhiteSpace(ro.PromptHeader))&&(OPENAI_prompt_header_enabled))
            {
                sb0.AppendLine(ro.PromptHeader);
            }
            sb0.AppendLine(role_user);
            if ((!string.IsNullOrWhiteSpace(ro.PromptTailer)) && (OPENAI_prompt_tailer_enabled))
            {
                sb0.AppendLine(ro.PromptTailer);
            }
            role_user = sb0.ToString();

            OPENAI_prompt_header_enabled = old1;
            OPENAI_prompt_tailer_enabled = old2;

            // The same builder is reused for the script text from here on.
            sb0.Clear();

            // Each string returned by GetSharedAppsDirectories is scanned as one template line and
            // written out followed by a newline. A marker starts with <% and ends at the first
            // later %, which must be followed by >. An optional PARAGRAPH_ prefix on the name
            // selects paragraph escaping.
            foreach (var item in App.MC.Cpl.GetSharedAppsDirectories())
            {
                for (int pos = 0; pos < item.Length; pos++)
                {
                    char ch = item[pos];
                    if ((ch == '<') && ((pos + 1) < item.Length) && (item[pos + 1] == '%'))
                    {
                        int endpos = pos + 2;
                        bool delimiter_found = false;
                        while (endpos < item.Length)
                        {
                            if (item[endpos] == '%') break;

                            endpos++;
                        }
                        // Example: for <%PARAGRAPH_role_user%> at position 0, endpos is 21. pos
                        // then moves past the 10-character prefix to 10, so the name is read from
                        // index 12 with length 21-10-2 = 9, giving role_user.
                        if (((endpos + 1) < item.Length) && (item[endpos] == '%') && (item[endpos + 1] == '>'))
                        {
                            bool paragraph = false;
                            if (item.Substring(pos + 2).StartsWith("PARAGRAPH_"))
                            {
                                paragraph = true;
                                pos += "PARAGRAPH_".Length;
                            }
                            var val_name = item.Substring(pos + 2, endpos - pos - 2);
                            switch (val_name)
                            {
                                case "api_key":
                                    sb0.Append(OpenAIPythonString(OPENAI_api_key,paragraph));
                                    delimiter_found = true;
                                    break;
                                case "base_url":
                                    sb0.Append(OpenAIPythonString(OPENAI_base_url, paragraph));
                                    delimiter_found = true;
                                    break;
                                case "default_model":
                                    sb0.Append(OpenAIPythonString(OPENAI_default_model, paragraph));
                                    delimiter_found = true;
                                    break;
                                case "role_system":
                                    sb0.Append(OpenAIPythonString(ro.RoleSystem, paragraph));
                                    delimiter_found = true;
                                    break;
                                case "role_user":
                                    sb0.Append(OpenAIPythonString(role_user, paragraph));
                                    delimiter_found = true;
                                    break;
                                // Written unescaped as the Python literal True or False. Only
                                // qa.IsDeepThinking equal to true gives True, so a null qa gives
                                // False.
                                case "enable_thinking":
                                    sb0.Append(qa?.IsDeepThinking == true ? "True" : "False");
                                    delimiter_found = true;
                                    break;
                                case "headline_deep_thinking":
                                    sb0.Append(OpenAIPythonString(OPENAI_headline_deep_thinking, paragraph));
                                    delimiter_found = true;
                                    break;
                                case "headline_answer":
                                    sb0.Append(OpenAIPythonString(OPENAI_headline_answer, paragraph));
                                    delimiter_found = true;
                                    break;
                                case "headline_debug":
                                    sb0.Append(OpenAIPythonString(OPENAI_headline_debug, paragraph));
                                    delimiter_found = true;
                                    break;
                                // Inserts the assistant history dicts; in paragraph mode they use
                                // triple-quoted strings.
                                case "role_assistant_array":
                                    sb0.Append(OpenAIAssistantGroup(qa_histories, paragraph));
                                    delimiter_found = true;
                                    break;
                            }
                        }
                        // An unmatched marker such as <%foo%> keeps only its < here. The loop then
                        // continues from the next character, so the rest is copied as ordinary
                        // text.
                        if (!delimiter_found)
                        {
                            sb0.Append(ch); //没有任何标记。
                        }
                        else
                        {
                            pos = endpos + 1; //下一次循环++，获得下一个字符。
                        }
                    }
                    else
                    {
                        sb0.Append(ch);
                    }
                }
                sb0.AppendLine();
            }

            defend = new PyCodeDefender();
            defend.FileName = filename;
            defend.RawCode = sb0.ToString();
            // Writes the same text stored in RawCode; an existing file at filename is overwritten.
            File.WriteAllText(filename, sb0.ToString(), new UTF8Encoding(false));
        }

        /// <summary>
        /// Writes the request script to a free name in the building directory, runs it and returns
        /// Run's result. The script is then kept only as Logs/last_openAI_response.py, which is
        /// overwritten on each call and needs the Logs folder under App.Path to exist. The
        /// temporary file is removed.
        /// </summary>
        public static bool OpenAIChat(string prompt, LLM_ChatsQA qa = null, IList<LLM_ChatsQA> qa_histories = null)
        {
            string building_path = null;
            string temp_pyfile = null;
            int id = 1;
            PyCodeDefender defend = null;
            try
            {
                building_path = App.MC.Cpl.GetBuildingDirectory();
                temp_pyfile = Path.Combine(building_path, $"LLM_post.py");
                // Picks the first unused name: LLM_post.py, then LLM_post_2.py, LLM_post_3.py and
                // so on, since id starts at 1 and is incremented before use.
                while (File.Exists(temp_pyfile))
                {
                    temp_pyfile = Path.Combine(building_path, $"LLM_post_{++id}.py");
                }
                OpenAIPythonCode(temp_pyfile, prompt, out defend, qa, qa_histories);
                return RunPython(defend, temp_pyfile);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs whether generation or execution succeeded or threw. If the directory lookup
                // failed, temp_pyfile is null and File.Exists returns false, so nothing is copied.
                if (File.Exists(temp_pyfile))
                { //复制一份存到Logs目录下，最后再删除。
                    string tempfn2 = Path.Combine(App.Path, "Logs", "last_openAI_response.py");
                    File.Copy(temp_pyfile, tempfn2, true);
                    File.Delete(temp_pyfile);
                }
            }
        }

    }
}
