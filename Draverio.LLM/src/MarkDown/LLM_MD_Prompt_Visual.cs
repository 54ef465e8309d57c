/*
 * Visual counterpart of LLM_MD_Prompt. It keeps the inline and its panel, and each call to
 * CreateControl returns a new LLM_MD_Prompt_Control bound to that panel. Build does nothing, so
 * all content lives in the created control.
 */
using Draverio.LLM.Agents;
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View.Booster;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.LLM.MarkDown
{
  public class LLM_MD_Prompt_Visual : MDVTPObject
  {
    private LLM_MD_Prompt inline;
    private LLM_AgentPanel panel;

    public LLM_MD_Prompt_Visual(LLM_MD_Prompt _inline)
    {
      this.inline = _inline;
      this.panel = _inline.Panel;
    }


    public override MMDInline Inline { get { return this.inline; } }
    public LLM_AgentPanel Panel { get { return this.panel; } }

    public override void Build()
    {
    }

    public override FrameworkElement CreateControl()
    {
      var result = new LLM_MD_Prompt_Control()
      {
        Core = this.panel,
      };
      return result;
    }

  }
}
