/*
 * Holds the fixed values of the shared-memory text protocol: the buffer size, the whole-line
 * markers that UIThreadLoad compares after trimming, the XML declaration put in front of XML
 * blocks, and the regexes for tool-call sections and leftover agent windows.
 */
using Draverio.LLM.Models;
using System;
using System.Text.RegularExpressions;


namespace Draverio.LLM.Agents
{
    /// <summary>
    /// 共享内存接口的常值。
    /// </summary>
    public partial class LLM_Agent
    {
        /// <summary>
        /// Bytes in each mapping (524288), including the 4-byte position header at offset 0, so at
        /// most 524284 bytes hold text.
        /// </summary>
        public const int SM_CAPACITY = 0x80000;
        public const String XML_BEGIN = "[XML_BEGIN]";
        public const String XML_END = "[XML_END]";
        public const String PROMPT_BEGIN = "[PROMPT_BEGIN]";
        public const String PROMPT_END = "[PROMPT_END]";
        public const String ATC_BEGIN = "[ATC_BEGIN]";
        public const String ATC_END = "[ATC_END]";
        public const String XML_HEADER = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
        public const String START_WORK = "[START_WORK]";
        public const String ALL_DONE = "[ALL_DONE]";

        /// <summary>
        /// ATC数据的位置。
        /// </summary>
        public enum ATC_DataEnum
        {
            /// <summary>
            /// 啥也不是，可以用来识别工具调用。
            /// </summary>
            NoData = 0,

            /// <summary>
            /// 内容。
            /// </summary>
            Content = 1,

            /// <summary>
            /// 工具名。
            /// </summary>
            ToolName = 2,

            /// <summary>
            /// 工具参数。
            /// </summary>
            ToolArgs = 3,
        }

        /// <summary>
        /// These patterns match anywhere in a line, not only the whole line.
        /// </summary>
        public static readonly Regex Regex_ATC_CONTENT_BEGIN = new Regex
            (@"\[ATC_CONTENT\]", RegexOptions.Compiled);
        public static readonly Regex Regex_ATC_CONTENT_END = new Regex
            (@"\[/ATC_CONTENT\]", RegexOptions.Compiled);
        /// <summary>
        /// Group 1 captures the decimal tool slot index.
        /// </summary>
        public static readonly Regex Regex_ATC_TOOL_NAME_BEGIN = new Regex
            (@"\[ATC_TOOL_NAME\((\d+)\)\]", RegexOptions.Compiled);
        public static readonly Regex Regex_ATC_TOOL_NAME_END = new Regex
            (@"\[/ATC_TOOL_NAME\]", RegexOptions.Compiled);
        public static readonly Regex Regex_ATC_TOOL_ARGS_BEGIN = new Regex
            (@"\[ATC_TOOL_ARGS\((\d+)\)\]", RegexOptions.Compiled);
        public static readonly Regex Regex_ATC_TOOL_ARGS_END = new Regex
            (@"\[/ATC_TOOL_ARGS\]", RegexOptions.Compiled);
        /// <summary>
        /// Group 1 captures the process id that ends a shared-memory base name.
        /// </summary>
        public static readonly Regex Regex_AgentName = new Regex
            (@"Norrotor_Agent_SM_(\d+)", RegexOptions.Compiled);
    }
}
