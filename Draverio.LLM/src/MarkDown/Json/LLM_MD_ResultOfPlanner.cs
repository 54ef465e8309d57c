/*
 * Checks an agent's result JSON and renders it as Markdown. Assert requires summary, status and
 * the key named by FilePropertyName. ToMarkDown writes a Title heading, the summary text and a
 * two-row table of the output path and status. Subclasses reuse both methods by overriding only
 * Title and FilePropertyName.
 */
using Draverio.Common.Files;
using Draverio.Common.Programs;
using Draverio.MarkDown.Core;
using System.Text;

namespace Draverio.LLM.MarkDown.Json
{
    using JsonTextReader = Draverio.Common.Files.Json.JsonTextReader;

    /// <summary>
    /// Planner的工作情况汇报
    /// </summary>
    public class LLM_MD_ResultOfPlanner : LLM_MD_FromJson
    {
        virtual public string Title => "Planner工作汇报";
        virtual public string FilePropertyName => "plan_md_path";

        override public bool Assert(JsonTextReader.JsonObject root_object, 
            LLM_MarkDown_Agent agent_md)
        {
            string key = null;
            JsonTextReader.JsonObject value = null;

            bool has_summary = false;
            bool has_path = false;
            bool has_status = false;

            root_object.Reset();
            while (root_object.NextProperty(out key, out value))
            {
                switch (key)
                {
                    case "summary": has_summary = true; break;
                    case "status": has_status = true; break;
                    default:
                        // FilePropertyName is virtual, so it is matched here rather than as a case
                        // label.
                        if (key == FilePropertyName) has_path = true;
                        break;
                }
            }

            if (!has_summary) return false;
            if (!has_path) return false;
            if (!has_status) return false;

            return true;
        }

        override public string ToMarkDown(JsonTextReader.JsonObject root_object, LLM_MarkDown_Agent agent_md)
        {
            var sb = new StringBuilder();

            string key = null;
            JsonTextReader.JsonObject value = null;

            JsonTextReader.JsonObject summary = null, status = null, output = null;

            root_object.Reset();
            while (root_object.NextProperty(out key, out value))
            {
                switch (key)
                {
                    case "summary": summary = value; break;
                    case "status": status = value; break;
                    default:
                        if (key == FilePropertyName)
                            output = value;
                        break;
                }
            }


            // title
            sb.AppendFormat("\n#### {0}\n", Title);
            // summary, status and output are used without null checks, so the object must have
            // passed Assert.
            sb.AppendLine(summary.Text);
            sb.AppendLine();
            sb.AppendLine("|参数名|数值|");
            sb.AppendLine("|------|----|");
            // The format arguments are swapped: {1} is the key and {0} its value, so the Planner
            // row reads |plan_md_path|<path>|.
            sb.AppendFormat("|{1}|{0}|\n", output.Text, FilePropertyName);
            sb.AppendFormat("|status|{0}|\n", status.Text);

            return sb.ToString();
        }

    }
}
