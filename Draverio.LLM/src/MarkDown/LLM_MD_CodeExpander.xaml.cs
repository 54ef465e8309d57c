/*
 * A user control with a Header text property and a flow document, UI_Doc, that RealTimeGenerate
 * can add a notice to.
 */
using static Draverio.Common.App;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.LLM.MarkDown
{
  /// <summary>
  /// LLM_MD_CodeExpander.xaml 的交互逻辑
  /// </summary>
  public partial class LLM_MD_CodeExpander : UserControl
  {
    public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
      nameof(Header), typeof(string), typeof(LLM_MD_CodeExpander),
      new PropertyMetadata(string.Empty));

    public LLM_MD_CodeExpander()
    {
      InitializeComponent();
    }

    public string Header
    {
      get => (string)this.GetValue(HeaderProperty);
      set => this.SetValue(HeaderProperty, value);
    }

    /// <summary>
    /// Does nothing when there are no chats or they are not real-time generated. Otherwise it
    /// appends a section with the localized notice text, and each call adds another one.
    /// </summary>
    public void RealTimeGenerate()
    {
      var chats = MC.GetAIChats();
      if (chats == null) return;
      if (!chats.IsRealTimeGenerated) return;
      var sec = new Section(new Paragraph(new Run(Draverio.Common.Properties.Resources.LLM_AutomaticallyGeneratedProgram)));
      this.UI_Doc.Blocks.Add(sec);
    }
  }
}
