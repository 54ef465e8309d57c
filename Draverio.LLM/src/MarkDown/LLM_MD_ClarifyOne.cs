/*
 * Shows one clarification question from an LLM_AgentPanel, picked by QUIndex, as a control inside
 * the markdown document. In the flow document the control is wrapped in a BlockUIContainer. In the
 * custom view LLM_MD_ClarifyOne_Visual builds the same control through CreateControl. When the
 * item ends a paragraph right after a text line, NeedCombineRange merges the two into one styled
 * block using the provider's colours and spacing.
 */
using Draverio.LLM.Agents;
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View;
using Draverio.MarkDown.View.Booster;
using System;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Media;

namespace Draverio.LLM.MarkDown
{
  public class LLM_MD_ClarifyOne : MMDTPObject
  {
    private LLM_AgentPanel panel;
    private int quindex;

    public LLM_MD_ClarifyOne(MMDInline _parent, LLM_AgentPanel _panel, int _quindex) : base(_parent)
    {
      this.panel = _panel;
      this.quindex = _quindex;
    }

    public LLM_AgentPanel Panel => this.panel;

    public int QUIndex => this.quindex;

    public override TextElement CreateUIElement(out int subIndex)
    {
      var uic = new BlockUIContainer(new LLM_MD_ClarifyOne_Control()
      {
        Core = this.panel,
        QUIndex = this.quindex,
      });
      // The control is created whole, so there is no partial progress to report and both continue
      // methods leave subIndex at 0.
      subIndex = 0;
      return uic;
    }

    public override MDVTPObject CreateMDVElement(out int subIndex)
    {
      var mdv = new LLM_MD_ClarifyOne_Visual(this);
      subIndex = 0;
      return mdv;
    }

    public override void ContinueUIElement(TextElement uie, ref int subIndex)
    {
      subIndex = 0;
    }

    public override void ContinueMDVElement(MDVTPObject mdv, ref int subIndex)
    {
      subIndex = 0;
    }

    public override bool NeedCombineRange(MMDParagraph para, out int coms, out bool coms_here, out IProvider_MDVParagraph mdv_provider)
    {
      coms = 0; coms_here = false; mdv_provider = null;
      // Merging only happens when this item is last and follows a text line: [text "Which file?",
      // this] gives coms 2, while [this] alone or [this, text] gives false.
      if (para.Items.Count < 2) return false;
      if (para.Items[para.Items.Count - 1] != this) return false;
      if (!(para.Items[para.Items.Count - 2] is MMDTextLine)) return false;
      coms = 2;
      mdv_provider = new LLM_MD_ClarifyOne_VisualProvider();
      return true;
    }
  }

  public class LLM_MD_ClarifyOne_Visual : MDVTPObject
  {
    private LLM_MD_ClarifyOne inline;
    private LLM_AgentPanel panel;
    private int quindex;

    public LLM_MD_ClarifyOne_Visual(LLM_MD_ClarifyOne _inline)
    {
      this.inline = _inline;
      this.panel = _inline.Panel;
      this.quindex = _inline.QUIndex;
    }

    public override MMDInline Inline => this.inline;

    public LLM_AgentPanel Panel => this.panel;

    public int QUIndex => this.quindex;

    /// <summary>
    /// Nothing to build, because the view's content is the control made by CreateControl.
    /// </summary>
    public override void Build()
    {
    }

    public override System.Windows.FrameworkElement CreateControl()
    {
      return new LLM_MD_ClarifyOne_Control()
      {
        Core = this.panel,
        QUIndex = this.quindex,
      };
    }
  }

  public class LLM_MD_ClarifyOne_VisualProvider : IProvider_MDVParagraph
  {
    public static Pen BorderPen_Default;
    public static Brush Background_Default;

    /// <summary>
    /// The pen and brush are frozen, which makes them read-only and lets every merged block share
    /// the same instances.
    /// </summary>
    static LLM_MD_ClarifyOne_VisualProvider()
    {
      BorderPen_Default = new Pen(Brushes.Gray, 1);
      Background_Default = new SolidColorBrush(Color.FromArgb(0xFF, 0xE0, 0xFC, 0xE0));
      BorderPen_Default.Freeze();
      Background_Default.Freeze();
    }

    #region IProvider_MDVParagraph 成员

    Pen IProvider_MDVParagraph.BorderPen => BorderPen_Default;
    Brush IProvider_MDVParagraph.Background => Background_Default;
    /// <summary>
    /// A new Thickness is made on each read; the 16-unit left margin indents the merged block.
    /// </summary>
    System.Windows.Thickness? IProvider_MDVParagraph.Margin => new System.Windows.Thickness(16, 2, 4, 2);
    System.Windows.Thickness? IProvider_MDVParagraph.Padding => new System.Windows.Thickness(0, 2, 0, 2);
    System.Windows.CornerRadius? IProvider_MDVParagraph.CornerRadius => new System.Windows.CornerRadius(4);
    /// <summary>
    /// Null leaves the font to the default, while the text colour is set to gray.
    /// </summary>
    string IProvider_MDVParagraph.TextFont => null;
    System.Windows.Media.Color? IProvider_MDVParagraph.TextColor => System.Windows.Media.Colors.Gray;
    #endregion
  }

}
