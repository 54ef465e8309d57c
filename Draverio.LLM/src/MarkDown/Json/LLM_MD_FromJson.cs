/*
 * Declares the contract for JSON-to-markdown converters: a boolean check and a conversion, both
 * taking the root object and the agent.
 */
using static Draverio.Common.Files.Json.JsonTextReader;

namespace Draverio.LLM.MarkDown.Json
{
  public abstract class LLM_MD_FromJson
  {
    protected LLM_MD_FromJson()
    {
    }

    public abstract bool Assert(JsonObject root_object, LLM_MarkDown_Agent agent_md);
    public abstract string ToMarkDown(JsonObject root_object, LLM_MarkDown_Agent agent_md);
  }
}
