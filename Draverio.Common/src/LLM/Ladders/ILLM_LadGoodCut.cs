/*
 * One call that takes ladder programs and returns a list of fragments.
 */
using Draverio.Common.Programs.Ladders;
using System.Collections.Generic;

namespace Draverio.Common.LLM.Ladders
  {
  public interface ILLM_LadGoodCut
    {
    IList<ILLM_LadGoodFrag> Exec(IEnumerable<ILad> lads);
    }
  }
