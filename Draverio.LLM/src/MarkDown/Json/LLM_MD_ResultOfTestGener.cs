/*
 * Reuses the Planner report's check and layout with its own heading, and behavior_md_path as the
 * output-path key.
 */
using Draverio.Common.Files;
using Draverio.Common.Programs;
using Draverio.MarkDown.Core;

namespace Draverio.LLM.MarkDown.Json
{
    using JsonTextReader = Draverio.Common.Files.Json.JsonTextReader;

    /// <summary>
    /// 测试断言生成Agent的工作情况汇报
    /// </summary>
    public class LLM_MD_ResultOfTestGener : LLM_MD_ResultOfPlanner
    {
        override public string Title => "Test Generator工作汇报";
        override public string FilePropertyName => "behavior_md_path";
    }
}
