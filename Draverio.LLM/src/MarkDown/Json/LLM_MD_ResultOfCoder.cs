/*
 * Reuses the Planner report's check and Markdown layout, changing only the heading and the
 * output-path key, which becomes plc_json_path.
 */
using Draverio.Common.Files;
using Draverio.Common.Programs;
using Draverio.MarkDown.Core;

namespace Draverio.LLM.MarkDown.Json
{
    using JsonTextReader = Draverio.Common.Files.Json.JsonTextReader;

    /// <summary>
    /// Coder的工作情况汇报
    /// </summary>
    public class LLM_MD_ResultOfCoder : LLM_MD_ResultOfPlanner
    {
        override public string Title => "Coder工作汇报";
        override public string FilePropertyName => "plc_json_path";
    }

}
