/*
 * Input control that sends user text, or answers to a group of clarification questions, to the AI
 * agent. When it becomes visible, it looks in its parent panel for sibling clarification controls
 * whose Clarify_Submit is this control's Core. It stores them in ClarifyGroup, and a non-empty
 * group hides the free-text box. Clicking Yes builds a message from the group's question and
 * answer pairs or from the text box, sends it through LLM_Agent.Input, and then disables the
 * control. Errors, including empty input, are shown as a message under the main window.
 */
using Draverio.Common;
using Draverio.Common.MessageBoxs;
using Draverio.LLM.Agents;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.LLM.MarkDown
{
  public partial class LLM_MD_Prompt_Control : UserControl
  {
    public LLM_MD_Prompt_Control()
    {
      this.InitializeComponent();
    }

    #region DependencyProperties
    public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core",
      typeof(LLM_AgentPanel), typeof(LLM_MD_Prompt_Control), new PropertyMetadata(null, OnPropertyChanged_Core));
    public LLM_AgentPanel Core
    {
      get { return (LLM_AgentPanel)this.GetValue(LLM_MD_Prompt_Control.CoreProperty); }
      set { this.SetValue(LLM_MD_Prompt_Control.CoreProperty, value); }
    }
    private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if(d is LLM_MD_Prompt_Control)
      {
        ((LLM_MD_Prompt_Control)d).OnCoreChanged(e);
      }
    }
    protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
    {
    }

    public static readonly DependencyProperty ClarifyGroupProperty = DependencyProperty.Register("ClarifyGroup",
      typeof(IList<LLM_MD_ClarifyOne_Control>), typeof(LLM_MD_Prompt_Control), new PropertyMetadata(null, OnPropertyChanged_ClarifyGroup));
    public IList<LLM_MD_ClarifyOne_Control> ClarifyGroup
    {
      get { return (IList<LLM_MD_ClarifyOne_Control>)this.GetValue(LLM_MD_Prompt_Control.ClarifyGroupProperty); }
      set { this.SetValue(LLM_MD_Prompt_Control.ClarifyGroupProperty, value); }
    }
    private static void OnPropertyChanged_ClarifyGroup(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if(d is LLM_MD_Prompt_Control)
      {
        ((LLM_MD_Prompt_Control)d).OnClarifyGroupChanged(e);
      }
    }
    /// <summary>
    /// With clarification controls present, answers are typed into them, so the control's own text
    /// box is hidden.
    /// </summary>
    protected virtual void OnClarifyGroupChanged(DependencyPropertyChangedEventArgs e)
    {
      if(this.ClarifyGroup != null && this.ClarifyGroup.Count > 0)
      {
        this.TX_Input.Visibility = Visibility.Collapsed;
      }
      else
      {
        this.TX_Input.Visibility = Visibility.Visible;
      }
    }

    /// <summary>
    /// Also disables each clarification control, so its answer cannot be edited after the
    /// submission.
    /// </summary>
    private void DisableAll()
    {
      this.IsEnabled = false;
      if(this.ClarifyGroup != null)
      {
        foreach(var item in this.ClarifyGroup)
        {
          item.IsEnabled = false;
        }
      }
    }
    #endregion

    /// <summary>
    /// Runs each time the control becomes visible. Without a Core or a Panel parent, ClarifyGroup
    /// is left unchanged.
    /// </summary>
    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);
      if(e.Property == IsVisibleProperty && this.IsVisible)
      {
        var panel = this.Core;
        if(panel == null)
        {
          return;
        }
        var parConType = this.Parent as Panel;
        if(parConType == null)
        {
          return;
        }
        var result = new List<LLM_MD_ClarifyOne_Control>();
        foreach(var obj in parConType.Children)
        {
          if(obj is LLM_MD_ClarifyOne_Control)
          {
            var item = (LLM_MD_ClarifyOne_Control)obj;
            var core = item.Core;
            if(core != null && core.Clarify_Submit == panel)
            {
              result.Add(item);
            }
          }
        }
        // An empty result is stored as null, which shows the free-text box again.
        if(result.Count > 0)
        {
          this.ClarifyGroup = result;
        }
        else
        {
          this.ClarifyGroup = null;
        }
      }
    }

    private void BN_Yes_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        if(this.ClarifyGroup != null && this.ClarifyGroup.Count > 0)
        {
          var sb = new StringBuilder();
          foreach(var item in this.ClarifyGroup)
          {
            var core = item.Core;
            // Controls whose QUIndex is outside the question list are skipped without a message.
            if(core != null && core.Clarify_Questions.Count > item.QUIndex)
            {
              var question = core.Clarify_Questions[item.QUIndex];
              var answer = item.TX_Input.Text;
              if(string.IsNullOrWhiteSpace(answer))
              {
                // One blank answer stops the whole submission before anything is sent, and nothing
                // is disabled.
                throw new Exception(Draverio.Common.Properties.Resources.LLM_InputCannotEmpty);
              }
              sb.AppendLine(question);
              // Each pair is written as the question, then "Answer : " followed by the reply, then
              // a blank line.
              sb.AppendLine("Answer : " + answer);
              sb.AppendLine();
            }
          }
          var agent = App.MC.GetAIAgent();
          var la = agent as LLM_Agent;
          la.Input(sb.ToString());
        }
        else
        {
          var text = this.TX_Input.Text;
          if(string.IsNullOrWhiteSpace(text))
          {
            throw new Exception(Draverio.Common.Properties.Resources.LLM_InputCannotEmpty);
          }
          var agent = App.MC.GetAIAgent();
          var la = agent as LLM_Agent;
          la.Input(text);
        }
        // The control is disabled only after the input has been passed to the agent without an
        // exception.
        this.DisableAll();
      }
      catch (Exception ex)
      {
        App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Exclamation);
      }
    }
  }
}
