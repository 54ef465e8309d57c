/*
 * Data record for one cut fragment, holding the ladder, the inclusive network and row range and
 * the prompt text. StlProgStart and StlProgEnd default to -1.
 */
using Draverio.Common.LLM.Ladders;
using Draverio.Common.Programs.Ladders;

namespace Draverio.LLM.Ladders
{
    public class LLM_LadGoodFrag : ILLM_LadGoodFrag
    {
        public ILad Lad { get; set; }
        public int NetStart { get; set; }
        public int NetEnd { get; set; }
        public int RowStart { get; set; }
        public int RowEnd { get; set; }
        public int StlProgStart { get; set; } = -1;
        public int StlProgEnd { get; set; } = -1;
        public string PromptText { get; set; }
    }
}
