/*
 * One call that takes a type name and an argument list, returns text, and reports a flag through
 * the out parameter rising.
 */
using System.Collections.Generic;

namespace Draverio.Common.LLM.Stls
  {
  public interface ILLM_StlFixer
    {
    string FixUnit(string typename, IList<string> args, out bool rising);
    }
  }
