/*
 * Models one panel of an agent session transcript. It is read from an XML element and then
 * classified as a tool call, a clarify request, a tool result or coder output. Load reads a Panel
 * or RadioListDialog element into title, content and choices, strips spinner characters while
 * noting that they were present, and splits Clarify content into a headline and numbered
 * questions. AnalyzeTool then checks Title and Content against the static regexes and fills Tool,
 * ToolArguments or ToolResult. AnalyzeToolArguments pulls out an optional fenced JSON block and
 * merges it into toolargs.
 */
using Draverio.Common.LLM.Agents;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Xml.Linq;

namespace Draverio.LLM.Agents
{
    public partial class LLM_AgentPanel : ILLM_AgentPanel
    {
        /// <summary>
        /// Filled only by AnalyzeToolArguments and never cleared, so repeated analysis merges keys
        /// and later values win.
        /// </summary>
        private readonly SortedDictionary<string, object> toolargs =
            new SortedDictionary<string, object>();

        /// <summary>
        /// Captures a tool name followed by "Arguments:" and an opening brace. Group 1 is the name.
        /// </summary>
        public static readonly Regex Regex_Tool_Arguments = new Regex("([A-Za-z0-9_]+)\\s+Arguments\\s*:\\s*\\{", RegexOptions.IgnoreCase | RegexOptions.Compiled, TimeSpan.FromSeconds(1));
        /// <summary>
        /// Matches a Result block whose JSON object begins with a "question" key.
        /// </summary>
        public static readonly Regex Regex_Clarify_Result = new Regex("Result\\s*:\\s*\\{\\s*\"question\"\\s*:", RegexOptions.IgnoreCase | RegexOptions.Compiled, TimeSpan.FromSeconds(1));
        /// <summary>
        /// Group 1 is the status text and group 2 the seconds. A newline must follow, so a status
        /// line at the very end of Content with no newline after it does not match.
        /// </summary>
        public static readonly Regex Regex_Failed_In_Sec = new Regex("[^\\n]\\s*(.+Failed in ([0-9\\.]+)s)\\s*\\n", RegexOptions.IgnoreCase | RegexOptions.Compiled, TimeSpan.FromSeconds(1));
        public static readonly Regex Regex_Completed_In_Sec = new Regex("[^\\n]\\s*(.+Completed in ([0-9\\.]+)s)\\s*\\n", RegexOptions.IgnoreCase | RegexOptions.Compiled, TimeSpan.FromSeconds(1));
        public static readonly Regex Regex_Result_Header = new Regex("$\\s*(Result|STDOUT)\\s*:", RegexOptions.IgnoreCase | RegexOptions.Compiled, TimeSpan.FromSeconds(1));

        /// <summary>
        /// Resets the spinner flag first, because LoadString only ever sets it to true. Only Panel
        /// and RadioListDialog elements are read. Any other element name leaves the properties as
        /// they were and goes straight to the Clarify split.
        /// </summary>
        public void Load(XElement xe)
        {
            haswaitingball_inxml = false;
            switch (xe.Name.LocalName)
            {
                case "Panel":
                    foreach (var _attr in xe.Attributes())
                    {
                        switch (_attr.Name.LocalName)
                        {
                            case "title": Title = _attr.Value; break;
                            case "subtitle": SubTitle = _attr.Value; break;
                        }
                    }
                    Content = LoadString(xe);
                    // The spinner flag is copied only for Panel; RadioListDialog never changes
                    // HasWaitingBall.
                    HasWaitingBall = haswaitingball_inxml;
                    break;
                case "RadioListDialog":
                    foreach (var _attr in xe.Attributes())
                    {
                        switch (_attr.Name.LocalName)
                        {
                            case "title": Title = _attr.Value; break;
                            case "question": Content = _attr.Value; break;
                            case "ok": OkButton_Text = _attr.Value; break;
                            case "cancel": CancelButton_Text = _attr.Value; break;
                        }
                    }
                    // Choices are appended to radiolist_choices without clearing it first. A
                    // Choice missing either a non-empty key or a non-empty value is dropped.
                    foreach (var _xe in xe.Elements())
                    {
                        if (_xe.Name.LocalName == "Choice")
                        {
                            string key = null;
                            string value = null;
                            foreach (var _attr in _xe.Attributes())
                            {
                                switch (_attr.Name.LocalName)
                                {
                                    case "key": key = _attr.Value; break;
                                    case "value": value = _attr.Value; break;
                                }
                            }
                            if (!string.IsNullOrEmpty(key) &&
                                !string.IsNullOrEmpty(value))
                            {
                                radiolist_choices.Add(new KeyValuePair<string, string>(
                                    key, value));
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            // Splits the trimmed lines into a headline and numbered questions. For the lines "Pick
            // one:", "1. Size?", "more", "2. Color?", the headline is "Pick one:" and the
            // questions are "1. Size?more" and "2. Color?". Continuation lines are joined with no
            // separator.
            if (Title == "Clarify" && !string.IsNullOrWhiteSpace(Content))
            {
                var _sb = new StringBuilder();
                var _qsbs = new List<string>();
                foreach (var _line in Content.Split('\n')
                    .Select((string _line) =>
                    { return _line.Trim(); })
                    .ToList())
                {
                    // Only the next number in sequence starts a new question, so a line starting
                    // "3." that comes before any "2." is treated as a continuation.
                    string q_begin = $"{_qsbs.Count + 1}.";
                    if (_line.StartsWith(q_begin))
                    {
                        _qsbs.Add(_line);
                    }
                    else if (_qsbs.Count > 0)
                    {
                        _qsbs[_qsbs.Count - 1] += _line;
                    }
                    else
                    {
                        _sb.Append(_line);
                    }
                }

                // A headline and at least one question are both required; otherwise the earlier
                // headline and questions stay. The headline is written to the field directly, so
                // no Clarify_Headline notification is raised.
                if (_sb.Length > 0 && _qsbs.Count > 0)
                {
                    clarify_headline = _sb.ToString();
                    clarify_questions.Clear();
                    clarify_questions.AddRange(_qsbs);
                }
            }
        }

        /// <summary>
        /// An element with children yields each child's text on its own line, recursively. A leaf
        /// yields its text with the ten spinner characters removed, and sets haswaitingball_inxml
        /// when it finds any of them.
        /// </summary>
        private string LoadString(XElement xe)
        {
            if (xe.Elements().Count() > 0)
            {
                var _sb = new StringBuilder();
                foreach (var _xe in xe.Elements())
                {
                    _sb.AppendLine(LoadString(_xe));
                }
                return _sb.ToString();
            }
            else
            {
                var text = xe.Value;
                var _sb = new StringBuilder();
                for (int i = 0; i < text.Length; ++i)
                {
                    var _c = text[i];
                    switch (_c)
                    {
                        case '⠋': // wait ball
                        case '⠙':
                        case '⠹':
                        case '⠸':
                        case '⠼':
                        case '⠴':
                        case '⠦':
                        case '⠧':
                        case '⠇':
                        case '⠏':
                            haswaitingball_inxml = true;
                            continue;
                    }
                    _sb.Append(_c);
                }
                return _sb.ToString();
            }
        }

        private bool haswaitingball_inxml = false;

        /// <summary>
        /// Checks in a fixed order and stops at the first branch that matches: the tool-call title,
        /// a clarify result, a completed or failed status, then the coder titles. Exceptions inside
        /// a branch are swallowed, which leaves Tool or ToolResult unset.
        /// </summary>
        public void AnalyzeTool()
        {
            if (string.IsNullOrEmpty(Content)) { return; }

            Match match;

            // Tool Call: [Tool Arguments] { ... }
            if (Title == "Tool Call")
            {
                match = Regex_Tool_Arguments.Match(Content);
                if (match.Success)
                {
                    try
                    {
                        // Parse returns null only when the name parses to an undefined enum value,
                        // such as a string of digits.
                        var tool = LLM_AgentTool.Parse(match.Groups[1].Value);
                        if (tool == null) { return; }
                        // The text that AnalyzeToolArguments parses starts right after the
                        // captured tool name.
                        var _json = Content.SafeSub(match.Groups[1].Index + match.Groups[1].Length);
                        AnalyzeToolArguments(_json);
                        // Tool is assigned after the arguments are merged, so a listener reacting
                        // to Tool already sees them.
                        Tool = tool;
                    }
                    catch (Exception) { }
                    return;
                }
            }

            // Clarify: Result { "question" : ...
            match = Regex_Clarify_Result.Match(Content);
            if (match.Success)
            {
                try
                {
                    var tool = LLM_AgentTool.ListOfAlls
                        .FirstOrDefault((LLM_AgentTool _tool) =>
                        {
                            return _tool.Name.E == Enum_AgentTool.clarify;
                        });
                    if (tool == null) { return; }
                    var _json = Content.SafeSub(match.Index);
                    AnalyzeToolArguments(_json);
                    Tool = tool;
                }
                catch (Exception) { }
                return;
            }

            // Tool Result
            match = Regex_Completed_In_Sec.Match(Content);
            var _status = Enum_AgentToolCallResult.Completed;
            if (match.Success)
            {
                _status = Enum_AgentToolCallResult.Completed;
            }
            else
            {
                match = Regex_Failed_In_Sec.Match(Content);
                if (match.Success)
                {
                    _status = Enum_AgentToolCallResult.Failed;
                }
            }

            if (match.Success)
            {
                try
                {
                    var _tool_result = new LLM_AgentToolCallResult();
                    _tool_result.Status = _status;
                    double _sec;
                    // double.TryParse uses the current culture. When parsing fails, Second becomes
                    // NaN rather than zero.
                    if (double.TryParse(match.Groups[2].Value, out _sec))
                    {
                        _tool_result.Second = _sec;
                    }
                    else
                    {
                        _tool_result.Second = double.NaN;
                    }
                    _tool_result.Header = match.Groups[1].Value.Trim();
                    // The message is everything after the matched status line and its newline,
                    // trimmed. For example, "…Completed in 2.5s\n ok " gives 2.5 seconds and the
                    // message "ok".
                    int msg_begin = match.Index + match.Length;
                    if (msg_begin < Content.Length)
                    {
                        _tool_result.Message = Content.Substring(msg_begin).Trim();
                    }
                    else
                    {
                        _tool_result.Message = string.Empty;
                    }

                    // Only a message containing both braces is parsed as JSON into
                    // MessageArguments, after any Result or STDOUT header match is cut off.
                    if (!string.IsNullOrEmpty(_tool_result.Message) &&
                        _tool_result.Message.Contains("{") &&
                        _tool_result.Message.Contains("}"))
                    {
                        var _json = _tool_result.Message;
                        if ((match = Regex_Result_Header.Match(_json)).Success)
                        {
                            _json = _json.Substring(match.Index + match.Length);
                        }
                        // A JSON parser error is ignored here, so ToolResult is still set with
                        // the status, header, seconds and message.
                        try
                        {
                            LLM_AgentJson.LoadJson(_tool_result.MessageArguments, _json);
                        }
                        catch (Exception) { }
                    }
                    // ToolResult is assigned last, once the message and any arguments are
                    // complete.
                    ToolResult = _tool_result;
                }
                catch (Exception) { }
                return;
            }

            if (!string.IsNullOrEmpty(Title))
            {
                // Title is lowercased for the comparison, so "Coder" and "CODER" match too.
                switch (Title.ToLower())
                {
                    case "coder":
                    case "coder parsed result":
                        // Eat JSON or Coder parserd result
                        try
                        {
                            LLM_AgentTool _tool = null;
                            // "coder parsed result" always gets the all_completed tool. Plain
                            // "coder" gets it only when the parsed arguments contain
                            // plc_json_path; otherwise Tool becomes null.
                            if (Title.ToLower() == "coder parsed result")
                            {
                                _tool = LLM_AgentTool.Parse("all_completed");
                            }
                            AnalyzeToolArguments(Content);
                            if (Title.ToLower() == "coder" && ToolArguments.ContainsKey("plc_json_path"))
                            {
                                _tool = LLM_AgentTool.Parse("all_completed");
                            }
                            Tool = _tool;
                        }
                        catch (Exception) { }
                        return;
                }
            }
        }

        /// <summary>
        /// Keeps the text between a "```json" fence and the last "```". With both fences, the
        /// content between them is kept. With only "```json", everything after it is kept, because
        /// LastIndexOf finds that same position. With only "```", the text before it is kept. With
        /// neither, the whole text is parsed. Results merge into toolargs, and errors are
        /// swallowed.
        /// </summary>
        protected void AnalyzeToolArguments(string json_text)
        {
            try
            {
                var _json_begin = json_text.IndexOf("```json");
                var _json_end = json_text.LastIndexOf("```");
                if (_json_begin == _json_end) { _json_end = -1; }
                if (_json_begin >= 0 || _json_end >= 0)
                {
                    if (_json_begin < 0) { _json_begin = 0; }
                    else { _json_begin += "```json".Length; }
                    if (_json_end < 0) { _json_end = json_text.Length - 1; }
                    else { _json_end -= 1; }
                    if (_json_begin <= _json_end)
                    {
                        json_text = json_text.SafeSubE(_json_begin, _json_end);
                    }
                }
                LLM_AgentJson.LoadJson(toolargs, json_text);
            }
            catch (Exception) { }
        }
    }

    // IvProp
    public partial class LLM_AgentPanel : ILLM_AgentPanel
    {
        private Enum_AgentPanelType type;

        public Enum_AgentPanelType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
                IvProp(nameof(Type));
            }
        }

        private string title;

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                IvProp(nameof(Title));
            }
        }

        private string subtitle;

        public string SubTitle
        {
            get
            {
                return subtitle;
            }
            set
            {
                subtitle = value;
                IvProp(nameof(SubTitle));
            }
        }

        private string content;

        /// <summary>
        /// While a ContentBuilder is attached, the getter reads the builder and the setter rewrites
        /// it. Appending to the builder therefore changes Content without raising a Content
        /// notification.
        /// </summary>
        public string Content
        {
            get
            {
                return contentbuilder != null ? contentbuilder.ToString() : content;
            }
            set
            {
                content = value;
                if (contentbuilder != null)
                {
                    contentbuilder.Clear();
                    if (!string.IsNullOrEmpty(value))
                    {
                        contentbuilder.Append(value);
                    }
                }
                IvProp(nameof(Content));
            }
        }

        /// <summary>
        /// When this is null, Content falls back to the plain content field.
        /// </summary>
        private StringBuilder contentbuilder;

        public StringBuilder ContentBuilder
        {
            get
            {
                return contentbuilder;
            }
            set
            {
                contentbuilder = value;
                IvProp(nameof(ContentBuilder));
            }
        }

        private string liveid;

        public string LiveId
        {
            get
            {
                return liveid;
            }
            set
            {
                liveid = value;
                IvProp(nameof(LiveId));
            }
        }

        private bool haswaitingball;

        public bool HasWaitingBall
        {
            get
            {
                return haswaitingball;
            }
            set
            {
                // Assigning the same value raises no notification.
                if (haswaitingball == value) { return; }
                haswaitingball = value;
                IvProp(nameof(HasWaitingBall));
            }
        }

        private LLM_AgentTool tool;

        public LLM_AgentTool Tool
        {
            get
            {
                return tool;
            }
            set
            {
                tool = value;
                IvProp(nameof(Tool));
            }
        }

        /// <summary>
        /// The explicit interface members expose the same fields as the typed public properties.
        /// </summary>
        ILLM_AgentTool ILLM_AgentPanel.Tool
        {
            get
            {
                return tool;
            }
        }

        /// <summary>
        /// Returns the live toolargs instance that AnalyzeToolArguments fills, not a copy.
        /// </summary>
        public IDictionary<string, object> ToolArguments
        {
            get
            {
                return toolargs;
            }
        }

        private LLM_AgentToolCallResult toolresult;

        public LLM_AgentToolCallResult ToolResult
        {
            get
            {
                return toolresult;
            }
            set
            {
                toolresult = value;
                IvProp(nameof(ToolResult));
            }
        }

        ILLM_AgentToolCallResult ILLM_AgentPanel.ToolResult
        {
            get
            {
                return toolresult;
            }
        }

        private LLM_AgentFileContext filecontext;

        public LLM_AgentFileContext FileContext
        {
            get
            {
                return filecontext;
            }
            set
            {
                filecontext = value;
                IvProp(nameof(FileContext));
            }
        }

        ILLM_AgentFileContext ILLM_AgentPanel.FileContext
        {
            get
            {
                return filecontext;
            }
        }

        private string clarify_headline;

        public string Clarify_Headline
        {
            get
            {
                return clarify_headline;
            }
            set
            {
                clarify_headline = value;
                IvProp(nameof(Clarify_Headline));
            }
        }

        private readonly List<string> clarify_questions = new List<string>();

        public List<string> Clarify_Questions
        {
            get
            {
                return clarify_questions;
            }
        }

        private LLM_AgentPanel clarify_submit;

        public LLM_AgentPanel Clarify_Submit
        {
            get
            {
                return clarify_submit;
            }
            set
            {
                clarify_submit = value;
                IvProp(nameof(Clarify_Submit));
            }
        }

        private readonly List<KeyValuePair<string, string>> radiolist_choices =
            new List<KeyValuePair<string, string>>();

        public List<KeyValuePair<string, string>> RadioList_Choices
        {
            get
            {
                return radiolist_choices;
            }
        }

        /// <summary>
        /// These defaults stay until a RadioListDialog supplies ok or cancel attributes.
        /// </summary>
        private string okbutton_text = "Select";

        public string OkButton_Text
        {
            get
            {
                return okbutton_text;
            }
            set
            {
                okbutton_text = value;
                IvProp(nameof(OkButton_Text));
            }
        }

        private string cancelbutton_text = "Cancel";

        public string CancelButton_Text
        {
            get
            {
                return cancelbutton_text;
            }
            set
            {
                cancelbutton_text = value;
                IvProp(nameof(CancelButton_Text));
            }
        }

        // For AIToolCall
        private readonly List<StringBuilder> atc_tool_name = new List<StringBuilder>();

        public List<StringBuilder> ATC_tool_name
        {
            get
            {
                return atc_tool_name;
            }
        }

        private readonly List<StringBuilder> atc_tool_args = new List<StringBuilder>();

        public List<StringBuilder> ATC_tool_args
        {
            get
            {
                return atc_tool_args;
            }
        }

        /// <summary>
        /// Its setter raises no notification, unlike the other settable properties here.
        /// </summary>
        private bool atc_end_tomarkdown = false;

        public bool ATC_END_ToMarkDown
        {
            get
            {
                return atc_end_tomarkdown;
            }
            set
            {
                atc_end_tomarkdown = value;
            }
        }
    }

    // PropertyChanged
    public partial class LLM_AgentPanel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property; nothing happens without subscribers.
        /// </summary>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
