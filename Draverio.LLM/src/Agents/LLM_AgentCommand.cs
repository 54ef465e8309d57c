/*
 * Wraps an Enum_AgentCommand value behind ILLM_AgentCommand and keeps one shared instance for each
 * enum member.
 */
using Draverio.Common.LLM.Agents;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.LLM.Agents
{
    public class LLM_AgentCommand : ILLM_AgentCommand
    {
        private Enum_AgentCommand e;

        public LLM_AgentCommand(Enum_AgentCommand _e)
        {
            e = _e;
        }

        public Enum_AgentCommand E
        {
            get
            {
                return e;
            }
        }

        /// <summary>
        /// Built once when the type initializes, with one entry for each value that Enum.GetValues
        /// returns.
        /// </summary>
        public static readonly List<LLM_AgentCommand> ListOfAlls =
           System.Enum.GetValues(typeof(Enum_AgentCommand))
           .Cast<Enum_AgentCommand>()
           .Select((Enum_AgentCommand _e) => { return new LLM_AgentCommand(_e); })
           .ToList();
    }
}
