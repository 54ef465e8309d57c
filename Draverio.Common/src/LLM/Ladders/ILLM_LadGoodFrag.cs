/*
 * A fragment of a ladder given by network and row bounds, with settable STL program bounds and its
 * prompt text.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.LLM.Ladders
  {
  public interface ILLM_LadGoodFrag
    {
    ILad Lad { get; }

    int NetStart { get; }
    int NetEnd { get; }
    int RowStart { get; }
    int RowEnd { get; }

    int StlProgStart { get; set; }
    int StlProgEnd { get; set; }
    string PromptText { get; }
    }
  }
