/*
 * An object holding one settable ladder network.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.LLM.Ladders
  {
  public interface ILLM_JSONLocateLad
    {
    ILadNet Network { get; set; }
    }
  }
