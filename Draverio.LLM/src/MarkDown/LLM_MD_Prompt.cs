/*
 * Markdown inline object that puts a prompt input control for an agent panel into the document. In
 * a flow document it is a BlockUIContainer; in the MDV view it is an LLM_MD_Prompt_Visual. Both
 * paths create an LLM_MD_Prompt_Control bound to the same panel. The continuation calls only reset
 * subIndex to zero.
 */
using Draverio.LLM.Agents;
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View.Booster;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.LLM.MarkDown
{
  public class LLM_MD_Prompt : MMDTPObject
  {
    private LLM_AgentPanel panel;

    public LLM_MD_Prompt(MMDInline _parent, LLM_AgentPanel _panel) : base(_parent)
    {
      this.panel = _panel;
    }

    public LLM_AgentPanel Panel { get { return this.panel; } }

    public override TextElement CreateUIElement(out int subIndex)
    {
      var result = new BlockUIContainer();
      result.Child = new LLM_MD_Prompt_Control()
      {
        Core = this.panel,
      };
      subIndex = 0;
      return result;
    }

    public override MDVTPObject CreateMDVElement(out int subIndex)
    {
      var result = new LLM_MD_Prompt_Visual(this);
      subIndex = 0;
      return result;
    }

    public override void ContinueUIElement(TextElement uie, ref int subIndex)
    {
      subIndex = 0;
    }

    public override void ContinueMDVElement(MDVTPObject mdv, ref int subIndex)
    {
      subIndex = 0;
    }

  }
}
