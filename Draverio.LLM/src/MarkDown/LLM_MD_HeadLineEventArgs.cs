/*
 * Event data that carries a headline's text, which can only be set in the constructor.
 */
using System;

namespace Draverio.LLM.MarkDown
{
  public class LLM_MD_HeadlineEventArgs : EventArgs
  {
    public string Text { get; private set; }
    public LLM_MD_HeadlineEventArgs(string _text)
    {
      this.Text = _text;
    }
  };
}
