/*
 * Wraps an Enum_AgentId in a small value type. Its ToString gives a localized display name from
 * the shared resources for the orchestrator, coder and pc agents, and the enum member name for any
 * other value. ListOfAlls holds one instance for each enum value.
 */
using Draverio.Common.LLM.Agents;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.LLM.Agents
{
    public struct LLM_AgentId : ILLM_AgentId
    {
        private Enum_AgentId e;

        public LLM_AgentId(Enum_AgentId _e)
        {
            e = _e;
        }

        public override string ToString()
        {
            switch (e)
            {
                case Enum_AgentId.orchestrator:
                    return Draverio.Common.Properties.Resources.LLM_AgentId_orchestrator;
                case Enum_AgentId.coder:
                    return Draverio.Common.Properties.Resources.LLM_AgentId_coder;
                case Enum_AgentId.pc:
                    return Draverio.Common.Properties.Resources.LLM_AgentId_pc;
            }
            // Members without a resource entry above fall back to their enum name.
            return e.ToString();
        }

        public Enum_AgentId E
        {
            get
            {
                return e;
            }
        }

        public static readonly List<LLM_AgentId> ListOfAlls =
           System.Enum.GetValues(typeof(Enum_AgentId))
           .Cast<Enum_AgentId>()
           .Select((Enum_AgentId _e) => { return new LLM_AgentId(_e); })
           .ToList();
    }
}
