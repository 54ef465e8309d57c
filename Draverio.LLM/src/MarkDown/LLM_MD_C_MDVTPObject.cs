/*
 * Wraps an MMDCodeBox as a view element whose single child, an MDVCodeBox, is created the first
 * time Build runs. Until that happens, children, leaves and line navigation fall back to the base
 * class. After it, they are forwarded to the code view.
 */
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View;
using Draverio.MarkDown.View.Booster;
using System.Collections.Generic;

namespace Draverio.LLM.MarkDown
{
  public class LLM_MD_C_MDVTPObject : MDVTPObject
  {
    private MMDCodeBox codebox;
    private MDVCodeBox codeview;

    public LLM_MD_C_MDVTPObject(MMDCodeBox _codebox)
    {
      this.codebox = _codebox;
    }

    public MMDCodeBox CodeBox => this.codebox;

    public MDVCodeBox CodeView => this.codeview;

    public override MMDInline Inline => this.codebox;

    public override MDVFlowDocumentReader Reader
    {
      get => base.Reader;
      set
      {
        base.Reader = value;
        // The reader is passed on to the code view when one exists; a view created later picks it
        // up in Build.
        if (this.codeview == null) return;
        this.codeview.Reader = value;
      }
    }

    public override void Build()
    {
      if (this.codebox == null) return;
      // The code view is created once and linked as child 0, and each later Build call rebuilds
      // that same view.
      if (this.codeview == null)
      {
        this.codeview = new MDVCodeBox(this.codebox);
        this.codeview.Parent = this;
        this.codeview.IndexOfParent = 0;
        this.codeview.Reader = this.Reader;
      }
      this.codeview.Build();
    }

    public override List<MDVElement> GetListOfChildren()
    {
      if (this.codeview == null) return base.GetListOfChildren();
      return new List<MDVElement>() { this.codeview };
    }

    public override MDVElement FirstLeaf()
    {
      if (this.codeview == null) return base.FirstLeaf();
      return this.codeview.FirstLeaf();
    }

    public override MDVElement LastLeaf()
    {
      if (this.codeview == null) return base.LastLeaf();
      return this.codeview.LastLeaf();
    }

    public override bool NextLineOfChild(ref MDVElementPointer p, MDVElement root, MDVElement child)
    {
      if (this.codeview == null) return base.NextLineOfChild(ref p, root, child);
      // When the child is the code view itself, moving on to the next line leaves this element and
      // the base class handles it; any other child lies inside the code view, so the code view
      // handles it.
      if (this.codeview == child) return base.NextLineOfChild(ref p, root, child);
      return this.codeview.NextLineOfChild(ref p, root, child);
    }
  }
}
