/*
 * A provider that is itself a list of models, with a name and a base URL.
 */
using Draverio.Common.Collection;

namespace Draverio.Common.LLM.Models
  {
  public interface ILLM_Provider : IQList<ILLM_Model>
    {
    string Name { get; set; }
    string BaseUrl { get; set; }
    }
  }
