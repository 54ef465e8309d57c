/*
 * Code box that shows a json block's lines and colours each printed line from the scanner state
 * stored by its LLM_MD_Json core.
 */
using Draverio.MarkDown.Core;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Draverio.LLM.MarkDown.Json
{
  public class LLM_MD_Json_MMDCodeBox : MMDCodeBox
  {
    private LLM_MD_Json core;

    public LLM_MD_Json_MMDCodeBox(MMDInline _parent, LLM_MD_Json _core) : base(_parent)
    {
      this.core = _core;
    }

    public LLM_MD_Json Core { get { return this.core; } }

    /// <summary>
    /// Copies only the core lines not yet present, so repeated calls append new lines and never
    /// duplicate earlier ones.
    /// </summary>
    public void LoadJson()
    {
      var core = this.core;
      if(core == null)
      {
        return;
      }
      while(this.Lines.Count < core.Lines.Count)
      {
        this.Lines.Add((core.Lines[this.Lines.Count]));
      }
    }

    public override void RealTimePrinting(string line, int linenum, Action<string, Brush, FontWeight> callback)
    {
      if(this.core == null)
      {
        callback(line, null, FontWeights.Normal);
        return;
      }
      // The line number is shifted by two before it is used to pick a stored context. A number
      // outside the stored range falls back to the last stored context, or to a fresh one if none
      // exists.
      linenum -= 2;
      LLM_MD_Json.Context ctx ;
      if(linenum >= 0 && linenum < this.core.Contexts.Count)
      {
        ctx = this.core.Contexts[linenum];
      }
      else
      {
        ctx = this.core.Contexts.LastOrDefault() ?? new LLM_MD_Json.Context();
      }
      // Scanning a clone keeps repeated printing of the same line from changing the core's stored
      // contexts.
      ctx = ctx.Clone();
      this.core.AnalyzeLine(line, ctx, (_ctx, _start, _count) =>
      {
        var ised = line.SafeSub(_start, _count);
        Brush brush = null;
        var weight = FontWeights.Normal;
        // Property strings use the property brush. Values and array items use the string brush
        // inside quotes and the value brush outside them. Everything else gets no brush.
        switch (_ctx.Status)
        {
          case LLM_MD_Json.Status.Property:
            if(_ctx.InString)
            {
              brush = LLM_MD_Json.Brush_Property;
            }
            break;
          case LLM_MD_Json.Status.Value:
          case LLM_MD_Json.Status.ArrayItem:
            if(_ctx.InString)
            {
              brush = LLM_MD_Json.Brush_String;
            }
            else
            {
              brush = LLM_MD_Json.Brush_Value;
            }
            break;
        }
        callback(ised, brush, weight);
      });
    }
  }
}
