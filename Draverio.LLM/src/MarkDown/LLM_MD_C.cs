/*
 * Lets a C or C++ code block take part in a markdown document, both as a WPF flow-document table
 * and as a custom view element, with the same MMDCodeBox behind both. The flow-document path works
 * only after SetPrinter and SetFlowDocument have both been called; until then CreateUIElement
 * returns null and ContinueUIElement does nothing. A real-time generator attached through
 * RealTimeCoder is pointed back at this block. FindLastFbkFileName walks a paragraph from its end
 * to find a quoted file name that comes after the last C block.
 */
using Draverio.LLM.Gens;
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View;
using Draverio.MarkDown.View.Booster;
using System.Text.RegularExpressions;
using System.Windows.Documents;

namespace Draverio.LLM.MarkDown
{
  public class LLM_MD_C : MMDTPObject, IMMDTPObject_GiveMePrinter, IMMDTPObject_GiveMeFlowDocument
  {
    /// <summary>
    /// Matches an opening fence such as "```cpp" or "``` C++ ", in any letter case, with only
    /// whitespace around it; the end pattern matches a bare fence.
    /// </summary>
    public static readonly Regex Regex_C_Start = new Regex(@"^\s*```(c|cpp|c\+\+)\s*$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
    public static readonly Regex Regex_C_End = new Regex(@"^\s*```\s*$", RegexOptions.Compiled);

    /// <summary>
    /// Captures the base name of a quoted .c file, so 'main.c' gives "main"; the name may not
    /// contain a dot or quote, so 'a.b.c' does not match.
    /// </summary>
    public static readonly Regex Regex_Fbk_FileName = new Regex(@"'([^\.']+)\.c'", RegexOptions.Compiled | RegexOptions.IgnoreCase);

    private MMDCodeBox codebox;
    private LLM_GenCProgram_RealTime_Exec realtimecoder;

    public bool AtEnd;

    public LLM_MD_C(MMDInline _parent) : base(_parent)
    {
      this.Initialize();
    }

    public MMDCodeBox CodeBox => this.codebox;

    public LLM_GenCProgram_RealTime_Exec RealTimeCoder
    {
      get => this.realtimecoder;
      set
      {
        // Setting the same coder again is a no-op, so its C_Index is not reset; a new coder is
        // told which zone it writes to and starts at index 0.
        if (this.realtimecoder == value) return;
        this.realtimecoder = value;
        if (this.realtimecoder != null)
        {
          this.realtimecoder.C_Zone = this;
          this.realtimecoder.C_Index = 0;
        }
      }
    }

    public void SetPrinter(MMDPrinter _printer) { this.printer = _printer; }
    public void SetFlowDocument(FlowDocument _flowdoc) { this.flowdoc = _flowdoc; }

    private MMDPrinter printer;
    private FlowDocument flowdoc;

    private void Initialize()
    {
      this.codebox = new MMDCodeBox(this);
    }

    public override TextElement CreateUIElement(out int subIndex)
    {
      subIndex = 0;
      if (this.printer == null) return null;
      if (this.flowdoc == null) return null;
      Table table = new Table();
      // The printer loads its parameters into the new table before filling it; SubDoneIndex then
      // reports how far the code box was printed, so a later ContinueUIElement on the same table
      // can carry on from there.
      this.printer.LoadParams(this.flowdoc, this.codebox, table);
      this.printer.ContinueCodeBox(this.flowdoc, this.codebox, table);
      subIndex = this.printer.SubDoneIndex(this.codebox);
      return table;
    }

    public override MDVTPObject CreateMDVElement(out int subIndex)
    {
      // The view always counts every current line as done, and ContinueMDVElement rebuilds the
      // whole view rather than adding lines.
      subIndex = this.codebox.Lines.Count;
      return new LLM_MD_C_MDVTPObject(this.codebox);
    }

    public override void ContinueUIElement(TextElement uie, ref int subIndex)
    {
      if (this.printer == null) return;
      if (this.flowdoc == null) return;
      var table = uie as Table; if (table == null) return;
      this.printer.ContinueCodeBox(this.flowdoc, this.codebox, table);
      subIndex = this.printer.SubDoneIndex(this.codebox);
    }

    public override void ContinueMDVElement(MDVTPObject mdv, ref int subIndex)
    {
      subIndex = this.codebox.Lines.Count;
      mdv.Build();
    }

    public string FindLastFbkFileName(MMDInline md_inl)
    {
      this.FindLastFbkFileName_StopAtLastC(md_inl, out var name);
      return name;
    }

    /// <summary>
    /// Returns true once a C block is reached, which ends the search with name null. A text line
    /// that matches sets name and returns false, and the paragraph loop stops there. Items are
    /// scanned from last to first, so [text 'a.c', C block, text 'b.c'] gives "b", while [text
    /// 'a.c', C block] gives null.
    /// </summary>
    protected bool FindLastFbkFileName_StopAtLastC(MMDInline md_inl, out string name)
    {
      name = null;
      if (md_inl is MMDParagraph)
      {
        var mdp = (MMDParagraph)md_inl;
        for (int i = mdp.Items.Count - 1; i >= 0; i--)
        {
          if (this.FindLastFbkFileName_StopAtLastC(mdp.Items[i], out name)) return true;
          // A name found in a child ends the scan; otherwise earlier items are tried, and each
          // recursive call first resets name to null.
          if (!string.IsNullOrEmpty(name)) return false;
        }
        return false;
      }
      if (md_inl is MMDTextLine)
      {
        var mdl = (MMDTextLine)md_inl;
        var match = Regex_Fbk_FileName.Match(mdl.Text);
        if (match.Success) name = match.Groups[1].Value;
        return false;
      }
      if (md_inl is LLM_MD_C)
      {
        return true;
      }
      return false;
    }
  }
}
