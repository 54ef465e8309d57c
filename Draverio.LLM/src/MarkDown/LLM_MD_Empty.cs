/*
 * A placeholder markdown item that puts nothing into the flow document and appears in the custom
 * view only as an empty visual with nothing to build.
 */
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View;
using Draverio.MarkDown.View.Booster;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.LLM.MarkDown
{
  public class LLM_MD_Empty : MMDTPObject
  {
    public LLM_MD_Empty(MMDInline _parent) : base(_parent)
    {
    }

    public override void ContinueUIElement(TextElement uie, ref int subIndex)
    {
    }

    public override void ContinueMDVElement(MDVTPObject mdv, ref int subIndex)
    {
    }

    /// <summary>
    /// Returns null, so the flow document gets no element for this item.
    /// </summary>
    public override TextElement CreateUIElement(out int subIndex)
    {
      subIndex = 0;
      return null;
    }

    /// <summary>
    /// The view still gets an element, so the item has a place in the view tree even though Build
    /// draws nothing.
    /// </summary>
    public override MDVTPObject CreateMDVElement(out int subIndex)
    {
      subIndex = 0;
      return new LLM_MD_Empty_Visual(this);
    }
  }

  public class LLM_MD_Empty_Visual : MDVTPObject
  {
    private LLM_MD_Empty inline;
    public LLM_MD_Empty_Visual(LLM_MD_Empty _inline)
    {
      this.inline = _inline;
    }

    public override MMDInline Inline => this.inline;

    public override void Build()
    {
    }
  }
}
