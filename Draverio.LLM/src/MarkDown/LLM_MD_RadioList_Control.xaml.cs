/*
 * Shows the agent panel's RadioList_Choices as radio buttons and sends the selected choice's key,
 * or the text "None", to the AI agent. Setting Core rebuilds the buttons. Checking any button
 * enables Yes, and after a successful send the whole control is disabled. Failures are shown as a
 * message under the main window.
 */
using Draverio.Common;
using Draverio.Common.MessageBoxs;
using Draverio.LLM.Agents;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draverio.LLM.MarkDown
{
  public partial class LLM_MD_RadioList_Control : UserControl
  {
    public LLM_MD_RadioList_Control()
    {
      this.InitializeComponent();
    }


    #region DependencyProperties
    public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core",
      typeof(LLM_AgentPanel), typeof(LLM_MD_RadioList_Control), new PropertyMetadata(null, OnPropertyChanged_Core));
    public LLM_AgentPanel Core
    {
      get { return (LLM_AgentPanel)this.GetValue(LLM_MD_RadioList_Control.CoreProperty); }
      set { this.SetValue(LLM_MD_RadioList_Control.CoreProperty, value); }
    }
    private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if(d is LLM_MD_RadioList_Control)
      {
        ((LLM_MD_RadioList_Control)d).OnCoreChanged(e);
      }
    }
    protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
    {
      var core = this.Core;
      // Old buttons are removed first, so a null Core leaves an empty list.
      this.SP_Choices.Children.Clear();
      if(core == null)
      {
        return;
      }
      foreach(var kvp in core.RadioList_Choices)
      {
        var rbn = new RadioButton();
        // Tag holds the key that is sent to the agent, and Content holds the text the user sees.
        rbn.Tag = kvp.Key;
        rbn.Content = kvp.Value;
        rbn.Margin = new Thickness(16, 4, 4, 4);
        rbn.FontSize = 14;
        rbn.Checked += this.RadioButton_Checked;
        this.SP_Choices.Children.Add(rbn);
      }
    }

    private void DisableAll()
    {
      this.IsEnabled = false;
    }
    #endregion

    private void BN_Yes_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        string choices = null;
        // Every child of SP_Choices is cast to RadioButton. Buttons that share this parent are
        // exclusive by WPF default, so at most one is checked.
        foreach (RadioButton rbn in this.SP_Choices.Children)
        {
          if(rbn.IsChecked == true)
          {
            // If a key is not a string, choices stays null and the choose-one message is shown
            // instead.
            choices = rbn.Tag as string;
          }
        }
        if(choices == null)
        {
          throw new Exception(Draverio.Common.Properties.Resources.LLM_PleaseChoiceAtLeastOne);
        }
        {
          var agent = App.MC.GetAIAgent();
          var la = agent as LLM_Agent;
          la.Input(choices);
        }
        this.DisableAll();
      }
      catch (Exception ex)
      {
        App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Exclamation);
      }
    }

    private void BN_No_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        {
          var agent = App.MC.GetAIAgent();
          var la = agent as LLM_Agent;
          // "None" is sent whatever buttons are checked.
          la.Input("None");
        }
        this.DisableAll();
      }
      catch (Exception ex)
      {
        App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Exclamation);
      }
    }

    private void RadioButton_Checked(object sender, RoutedEventArgs e)
    {
      this.BN_Yes.IsEnabled = true;
    }

  }
}
