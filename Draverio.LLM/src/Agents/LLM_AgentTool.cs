/*
 * Pairs a tool name with ILLM_AgentTool and keeps one shared instance for each Enum_AgentTool
 * member, built from LLM_AgentToolName.ListOfAlls. Parse returns that shared instance for a known
 * name and a fresh OTHER tool for any other name.
 */
using Draverio.Common.LLM.Agents;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.LLM.Agents
{
    public class LLM_AgentTool : ILLM_AgentTool
    {
        public static LLM_AgentTool Parse(string name)
        {
            // Matching is case-sensitive, so "Write_File" becomes an OTHER tool. Digit strings
            // also parse: "999" gives an undefined value, no entry matches, and the result is
            // null.
            if (System.Enum.TryParse(name, out Enum_AgentTool e))
            {
                return ListOfAlls.FirstOrDefault((LLM_AgentTool _tool) =>
                {
                    return _tool.Name.E == e;
                });
            }
            // Each unknown name yields a new instance, so two such tools are never the same
            // reference.
            return new LLM_AgentTool(new LLM_AgentToolName(name));
        }

        private LLM_AgentToolName name;

        public LLM_AgentTool(LLM_AgentToolName _name)
        {
            name = _name;
        }

        public LLM_AgentToolName Name
        {
            get
            {
                return name;
            }
        }
        ILLM_AgentToolName ILLM_AgentTool.Name
        {
            get
            {
                return name;
            }
        }

        public static readonly List<LLM_AgentTool> ListOfAlls =
            LLM_AgentToolName.ListOfAlls
            .Select((LLM_AgentToolName _name) => { return new LLM_AgentTool(_name); })
            .ToList();
    }
}
