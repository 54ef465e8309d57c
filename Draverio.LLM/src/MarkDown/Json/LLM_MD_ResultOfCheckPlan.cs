/*
 * Turns a plan-check result JSON object into a Markdown report. Assert accepts the object only
 * when it has ok, plan_md_path and errors keys. When ok's text is "true", ToMarkDown prints a pass
 * line. Otherwise it prints a fail line and runs GatherErrors, which fills out_mixs from the
 * errors entries of type out_set_rst_mix, then writes one table row per entry.
 */
using Draverio.Common.Files;
using Draverio.Common.Programs;
using Draverio.MarkDown.Core;
using System;
using System.Collections.Generic;
using System.Text;

namespace Draverio.LLM.MarkDown.Json
{
    using JsonTextReader = Draverio.Common.Files.Json.JsonTextReader;

    public class LLM_MD_ResultOfCheckPlan : LLM_MD_FromJson
    {
        override public bool Assert(JsonTextReader.JsonObject root_object, LLM_MarkDown_Agent agent_md)
        {
            string key = null;
            JsonTextReader.JsonObject value = null;

            bool has_ok = false;
            bool has_md_path = false;
            bool has_errors = false;

            // Reset rewinds the property cursor, because the object may already have been walked.
            root_object.Reset();
            while (root_object.NextProperty(out key, out value))
            {
                switch (key)
                {
                    case "ok": has_ok = true; break;
                    case "plan_md_path": has_md_path = true; break;
                    case "errors": has_errors = true; break;
                }
            }

            if (!has_ok) return false;
            if (!has_md_path) return false;
            if (!has_errors) return false;

            return true;
        }

        override public string ToMarkDown(JsonTextReader.JsonObject root_object, LLM_MarkDown_Agent agent_md)
        {
            var sb = new StringBuilder();

            string key = null;
            JsonTextReader.JsonObject value = null;

            JsonTextReader.JsonObject ok = null;
            JsonTextReader.JsonObject errors = null;

            root_object.Reset();
            while (root_object.NextProperty(out key, out value))
            {
                switch (key)
                {
                    case "ok": ok = value; break;
                    case "errors": errors = value; break;
                }
            }


            // title
            sb.AppendLine($"#### 检查结果报告");

            // ok and errors are used without checks, so this expects an object that passed Assert.
            // An ok text of " TRUE " passes, while an empty text or "1" fails.
            if (!string.IsNullOrEmpty(ok.Text) && ok.Text.Trim().Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                sb.AppendLine("plan.md : 程序计划书检查通过。");
                sb.AppendLine();
                return sb.ToString();
            }
            sb.AppendLine("plan.md : 程序计划书检查未通过。");
            sb.AppendLine();

            GatherErrors(errors);
            // When no entry qualifies, no table is written and only the fail line remains.
            if (out_mixs.Count > 0)
            {
                sb.AppendLine("###### 一些寄存器存在线圈混用的错误：");
                sb.AppendLine("|寄存器|OUT数量|SET数量|RST数量|错误|");
                sb.AppendLine("|------|-------|-------|-------|----|");
                foreach (var o in out_mixs)
                {
                    sb.AppendFormat("|{0}|{1}|{2}|{3}|{4}|\n",
                        o.Register, o.OUT_count, o.SET_count, o.RST_count, o.Message);
                }
                sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Instance state that GatherErrors fills and ToMarkDown reads right after. It is cleared
        /// at the start of every gather, so rows from an earlier report never carry over.
        /// </summary>
        readonly List<OUT_SET_RST_Mix> out_mixs = new List<OUT_SET_RST_Mix>();

        protected void GatherErrors(JsonTextReader.JsonObject errors)
        {
            out_mixs.Clear();
            errors.Reset();
            // Each array item is one error object. Its properties are captured by key, and unknown
            // keys are ignored.
            while (errors.NextArrayItem(out var e))
            {
                JsonTextReader.JsonObject type = null, y = null, m = null, out_networks = null,
                        set_networks = null, rst_networks = null, message = null;
                string key = null; JsonTextReader.JsonObject value = null;
                e.Reset();
                while (e.NextProperty(out key, out value))
                {
                    switch (key)
                    {
                        case "type": type = value; break;
                        case "y": y = value; break;
                        case "m": m = value; break;
                        case "out_networks": out_networks = value; break;
                        case "set_networks": set_networks = value; break;
                        case "rst_networks": rst_networks = value; break;
                        case "message": message = value; break;
                    }
                }
                // Other error types are skipped. An entry also needs y or m, with y taking
                // precedence, so the Y000 default never reaches the table.
                if (type is null || type.Text != "out_set_rst_mix") continue;
                var mix = new OUT_SET_RST_Mix();
                if (!(y is null))
                    mix.Register = y.Text;
                else if (!(m is null))
                    mix.Register = m.Text;
                else
                    continue;
                if (!(message is null))
                {
                    mix.Message = message.Text;
                }
                // Each count is the number of items in the matching array, or 0 when the key is
                // missing.
                if (!(out_networks is null))
                {
                    mix.OUT_count = GatherNetworkCount(out_networks);
                }
                if (!(set_networks is null))
                {
                    mix.SET_count = GatherNetworkCount(set_networks);
                }
                if (!(rst_networks is null))
                {
                    mix.RST_count = GatherNetworkCount(rst_networks);
                }
                out_mixs.Add(mix);
            }
        }

        /// <summary>
        /// Counts the items by walking the array after rewinding it.
        /// </summary>
        protected int GatherNetworkCount(JsonTextReader.JsonObject networks)
        {
            int count = 0; JsonTextReader.JsonObject value;
            networks.Reset();
            while (networks.NextArrayItem(out value)) count++;
            return count;
        }

        class OUT_SET_RST_Mix
        {
            public string Register = "Y000";
            public int OUT_count = 0;
            public int SET_count = 0;
            public int RST_count = 0;
            public string Message = string.Empty;
        }


    }
}
