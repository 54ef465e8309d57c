/*
 * A model that carries only a settable name.
 */
using Draverio.Common.Collection;

namespace Draverio.Common.LLM.Models
  {
  public interface ILLM_Model
    {
    string Name { get; set; }
    }
  }
