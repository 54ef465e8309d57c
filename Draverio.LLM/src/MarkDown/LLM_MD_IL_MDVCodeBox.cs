/*
 * Code-box view for IL blocks; its only change is the caption "IL".
 */
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View.Booster;

namespace Draverio.LLM.MarkDown
{
    public class LLM_MD_IL_MDVCodeBox : MDVCodeBox
    {
        public LLM_MD_IL_MDVCodeBox(LLM_MD_IL_MMDCodeBox _inline)
            : base(_inline)
        { }

        public override string CaptionText => "IL";
    }

}
