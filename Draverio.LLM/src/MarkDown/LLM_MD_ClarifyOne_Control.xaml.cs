/*
 * A WPF user control bound to an agent panel (Core) and a question index (QUIndex), held as
 * dependency properties so they can be set in code or through bindings. A change to either
 * property goes through a static callback into a virtual hook. Both hooks are empty here and are
 * there for subclasses to override.
 */
using Draverio.LLM.Agents;
using System.Windows;
using System.Windows.Controls;


namespace Draverio.LLM.MarkDown
{
  /// <summary>
  /// LLM_MD_ClarifyOne_Control.xaml 的交互逻辑
  /// </summary>
  public partial class LLM_MD_ClarifyOne_Control : UserControl
  {
    /// <summary>
    /// Core defaults to null and QUIndex to 0; each registration sends changes to its own static
    /// callback.
    /// </summary>
    public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
      "Core", typeof(LLM_AgentPanel), typeof(LLM_MD_ClarifyOne_Control),
      new PropertyMetadata(null, OnPropertyChanged_Core));

    public static readonly DependencyProperty QUIndexProperty = DependencyProperty.Register(
      "QUIndex", typeof(int), typeof(LLM_MD_ClarifyOne_Control),
      new PropertyMetadata(0, OnPropertyChanged_QUIndex));

    public LLM_AgentPanel Core
    {
      get => (LLM_AgentPanel)this.GetValue(CoreProperty);
      set => this.SetValue(CoreProperty, value);
    }

    public int QUIndex
    {
      get => (int)this.GetValue(QUIndexProperty);
      set => this.SetValue(QUIndexProperty, value);
    }

    public LLM_MD_ClarifyOne_Control()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Called after Core changes; e holds the old and new values.
    /// </summary>
    protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
    {
    }

    protected virtual void OnQUIndexChanged(DependencyPropertyChangedEventArgs e)
    {
    }

    private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // The type check is needed because the static callback receives any DependencyObject.
      if (d is LLM_MD_ClarifyOne_Control)
      {
        ((LLM_MD_ClarifyOne_Control)d).OnCoreChanged(e);
      }
    }

    private static void OnPropertyChanged_QUIndex(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is LLM_MD_ClarifyOne_Control)
      {
        ((LLM_MD_ClarifyOne_Control)d).OnQUIndexChanged(e);
      }
    }

  }
}
