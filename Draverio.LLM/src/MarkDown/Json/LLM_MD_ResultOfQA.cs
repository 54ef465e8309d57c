/*
 * Checks a QA result JSON and renders it as Markdown. Assert requires summary, status and
 * qa_result keys. ToMarkDown writes the Title heading, the summary and a table with the
 * assertion_results_path from inside qa_result and the status.
 */
using Draverio.Common.Files;
using Draverio.Common.Programs;
using Draverio.MarkDown.Core;
using System.Text;

namespace Draverio.LLM.MarkDown.Json
{
    using JsonTextReader = Draverio.Common.Files.Json.JsonTextReader;

    /// <summary>
    /// 质检结果的Markdown表达
    /// </summary>
    public class LLM_MD_ResultOfQA : LLM_MD_FromJson
    {
        virtual public string Title => "QA验证结果";

        override public bool Assert(JsonTextReader.JsonObject root_object, LLM_MarkDown_Agent agent_md)
        {
            string key = null;
            JsonTextReader.JsonObject value = null;

            bool has_summary = false;
            bool has_status = false;
            bool has_qa_result = false;

            root_object.Reset();
            while (root_object.NextProperty(out key, out value))
            {
                switch (key)
                {
                    case "summary": has_summary = true; break;
                    case "status": has_status = true; break;
                    case "qa_result": has_qa_result = true; break;
                }
            }

            if (!has_summary) return false;
            if (!has_qa_result) return false;
            if (!has_status) return false;

            return true;
        }

        override public string ToMarkDown(JsonTextReader.JsonObject root_object, LLM_MarkDown_Agent agent_md)
        {
            var sb = new StringBuilder();

            string key = null;
            JsonTextReader.JsonObject value = null;

            JsonTextReader.JsonObject summary = null, status = null, qa_result = null;

            root_object.Reset();
            while (root_object.NextProperty(out key, out value))
            {
                switch (key)
                {
                    case "summary": summary = value; break;
                    case "status": status = value; break;
                    case "qa_result": qa_result = value; break;
                }
            }


            // title
            sb.AppendFormat("\n#### {0}\n", Title);
            // Using summary, status and qa_result without checks relies on Assert having passed.
            sb.AppendLine(summary.Text);
            sb.AppendLine();
            sb.AppendLine("|参数名|数值|");
            sb.AppendLine("|------|----|");
            // qa_result is walked as a nested object, reusing key and value. Other keys in it are
            // ignored, and a missing assertion_results_path leaves only the status row.
            qa_result.Reset();
            while (qa_result.NextProperty(out key, out value))
            {
                if (key == "assertion_results_path")
                    sb.AppendFormat("|验证结果|{0}|\n", value.Text);
            }
            sb.AppendFormat("|status|{0}|\n", status.Text);

            return sb.ToString();
        }

    }
}
