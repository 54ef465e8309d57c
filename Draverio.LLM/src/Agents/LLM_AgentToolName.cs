/*
 * Names an agent tool either by an Enum_AgentTool member or, for names outside the enum, by free
 * text marked OTHER. ToString gives the enum name or that text, and ShowName prefers a localized
 * resource. ListOfAlls holds one name for each enum value.
 */
using Draverio.Common.LLM.Agents;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.LLM.Agents
{
    public class LLM_AgentToolName : ILLM_AgentToolName
    {
        private Enum_AgentTool e;
        private string name;

        public LLM_AgentToolName(Enum_AgentTool _e)
        {
            e = _e;
        }

        public LLM_AgentToolName(string _name)
        {
            e = Enum_AgentTool.OTHER;
            name = _name;
        }

        public Enum_AgentTool E
        {
            get
            {
                return e;
            }
        }

        public string ShowName
        {
            get
            {
                // The key is "LLM_AgentTool_" plus the enum name, so every OTHER tool looks up
                // "LLM_AgentTool_OTHER". GetString returns null for a missing key, and ToString is
                // then used instead.
                var show = Draverio.Common.Properties.Resources.ResourceManager
                    .GetString("LLM_AgentTool_" + this.e.ToString());
                if (!string.IsNullOrEmpty(show)) { return show; }
                return this.ToString();
            }
        }

        public override string ToString()
        {
            if (e == Enum_AgentTool.OTHER)
            {
                return name;
            }
            return e.ToString();
        }

        public static readonly List<LLM_AgentToolName> ListOfAlls =
            System.Enum.GetValues(typeof(Enum_AgentTool))
            .Cast<Enum_AgentTool>()
            .Select((Enum_AgentTool _e) => { return new LLM_AgentToolName(_e); })
            .ToList();
    }
}
