/*
 * Holds the lines of a fenced json block and records, for each line, the scanner state the
 * highlighter needs. AppendLine starts from a clone of the previous line's end state and runs
 * AnalyzeLine over the new line. As a result Contexts[i] is the state after line i, and Lines and
 * Contexts stay the same length. AnalyzeLine tracks strings, a bracket stack and whether the
 * current text is a property, a value or an array item, and it reports coloured segments through a
 * callback. The plain-text form wraps the lines in fences again; the visual form is an
 * LLM_MD_Json_MMDCodeBox whose printing reuses the stored contexts.
 */
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View.Booster;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Draverio.LLM.MarkDown.Json
{
  public partial class LLM_MD_Json : MMDTPObject
  {
    #region VisualSource
    /// <summary>
    /// Brushes and the font are created once, on first use by CreateMDVElement.
    /// </summary>
    public static bool VisualSource_Initialized = false;
    public static void VisualSource_CheckAndInitialize()
    {
      if(VisualSource_Initialized)
      {
        return;
      }
      VisualSource_Initialize();
    }
    public static void VisualSource_Initialize()
    {
      // The brushes are frozen, so one instance can be shared by every code box and used from any
      // thread, as WPF allows for frozen objects.
      LLM_MD_Json.Brush_Property = new SolidColorBrush(Color.FromArgb(0xff, 0x60, 0x80, 0xa0));
      LLM_MD_Json.Brush_Property.Freeze();
      LLM_MD_Json.Brush_Value = new SolidColorBrush(Color.FromArgb(0xff, 0x80, 0x40, 0x80));
      LLM_MD_Json.Brush_Value.Freeze();
      LLM_MD_Json.Brush_String = new SolidColorBrush(Color.FromArgb(0xff, 0x80, 0x80, 0x40));
      LLM_MD_Json.Brush_String.Freeze();
      LLM_MD_Json.Font_Consolas = new FontFamily("Consolas");
      LLM_MD_Json.VisualSource_Initialized = true;
    }
    #endregion

    /// <summary>
    /// The opening fence must be ```json, in any letter case, with only whitespace around it. The
    /// closing fence must be a bare ```.
    /// </summary>
    public static readonly Regex Regex_Json_Start = new Regex("^\\s*```json\\s*$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
    public static readonly Regex Regex_Json_End = new Regex("^\\s*```\\s*$", RegexOptions.Compiled);
    public bool AtEnd;
    public readonly List<string> Lines = new List<string>();
    public readonly List<Context> Contexts = new List<Context>();

    public LLM_MD_Json(MMDInline _parent) : base(_parent)
    {
    }

    protected override void BuildPlainTextOverrides(StringBuilder sb)
    {
      sb.AppendLine("```json");
      foreach (var line in this.Lines)
      {
        sb.AppendLine(line);
      }
      sb.AppendLine("```");
    }

    /// <summary>
    /// No flow-document element is produced; this block appears only as an MDV code box.
    /// </summary>
    public override TextElement CreateUIElement(out int subIndex)
    {
      subIndex = -1;
      return null;
    }

    public override MDVTPObject CreateMDVElement(out int subIndex)
    {
      LLM_MD_Json.VisualSource_CheckAndInitialize();
      subIndex = this.Lines.Count;
      // The same object is passed as parent and as core, so the code box reads Lines and Contexts
      // straight from this instance.
      var codebox_mmd = new LLM_MD_Json_MMDCodeBox(this, this)
      {
        RawText = this.RawText,
        RawTextIndex = this.RawTextIndex,
      };
      return new LLM_MD_Json_MDVTPObject(codebox_mmd);
    }

    public override void ContinueUIElement(TextElement uie, ref int subIndex)
    {
    }

    /// <summary>
    /// Only an LLM_MD_Json_MDVTPObject is rebuilt; any other visual is left as it is.
    /// </summary>
    public override void ContinueMDVElement(MDVTPObject mdv, ref int subIndex)
    {
      subIndex = this.Lines.Count;
      var mdv_jsn = mdv as LLM_MD_Json_MDVTPObject;
      if(mdv_jsn == null)
      {
        return;
      }
      mdv_jsn.Build();
    }

    public void AppendLine(string line)
    {
      var ctx = this.Contexts.LastOrDefault();
      if(ctx == null)
      {
        ctx = new Context();
      }
      else
      {
        // Cloning keeps the stored state of the previous line unchanged while the new line is
        // scanned.
        ctx = ctx.Clone();
      }
      this.AnalyzeLine(line, ctx, null);
      this.Lines.Add(line);
      this.Contexts.Add(ctx);
    }

    /// <summary>
    /// start marks the beginning of the segment that has not yet been reported. The callback
    /// receives the context as it stands for that segment, so a caller can pick colours from
    /// ctx.Status and ctx.InString.
    /// </summary>
    public void AnalyzeLine(string line, Context ctx, Action<Context, int, int> callback)
    {
      int start = 0;
      for (int index = 0; index < line.Length; index++)
      {
        var c = line[index];
        // Inside a string, only an unescaped quote of the same kind as the opening one ends it.
        // The reported segment covers both quotes: for "a" at the start of a line, the callback
        // receives (0,3) while InString is still true.
        if(ctx.InString)
        {
          if(c == ctx.StringSurrounding)
          {
            if(index == 0 || line[index - 1] != '\\')
            {
              if(start <= index)
              {
                callback?.Invoke(ctx, start, index - start + 1);
              }
              ctx.InString = false;
              start = index + 1;
            }
          }
        }
        else
        {
          Status? status = null;
          char? brace_left = null, brace_right = null;
          switch(c)
          {
            // Text before the quote is flushed with the old state. This can be a zero-length
            // segment, for example (0,0) when the quote is the first character.
            case '"':
            case '\'':
              if(start <= index)
              {
                callback?.Invoke(ctx, start, index - start);
              }
              ctx.StringSurrounding = c;
              ctx.InString = true;
              start = index;
              break;
            case '[':
              status = Status.ArrayItem;
              brace_left = '[';
              break;
            case ']':
              brace_right = '[';
              break;
            case '{':
              status = Status.Property;
              brace_left = '{';
              break;
            case '}':
              brace_right = '{';
              break;
            case ':':
              status = Status.Value;
              break;
            // A comma returns to the status of the innermost bracket: ArrayItem inside [ ] and
            // Property inside { }.
            case ',':
              if(ctx.BraceStack.LastOrDefault() == '[')
              {
                status = Status.ArrayItem;
              }
              else if(ctx.BraceStack.LastOrDefault() == '{')
              {
                status = Status.Property;
              }
              else
              {
                status = Status.Default;
              }
              break;
          }
          if(brace_left != null)
          {
            ctx.BraceStack.Add(brace_left.Value);
          }
          // A closing bracket pops the top entry whatever its kind, then takes its status from the
          // enclosing bracket. In {"a": [1, 2]}, ] returns to Property and the final } returns to
          // Default.
          if(brace_right != null)
          {
            if(ctx.BraceStack.Count > 0)
            {
              ctx.BraceStack.RemoveAt(ctx.BraceStack.Count - 1);
            }
            switch (ctx.BraceStack.LastOrDefault())
            {
              case '[':
                status = Status.ArrayItem;
                break;
              case '{':
                status = Status.Property;
                break;
              default:
                status = Status.Default;
                break;
            }
          }
          // The text before a structural character is reported with the old status, the character
          // itself with Default, and only then does the new status take effect for what follows.
          if(status != null)
          {
            if(start < index)
            {
              callback?.Invoke(ctx, start, index - start);
            }
            ctx.Status = Status.Default;
            callback?.Invoke(ctx, index, 1);
            ctx.Status = status.Value;
            start = index + 1;
          }
        }
      }
      // Text left at the end of the line is reported. An open string stays open through ctx into
      // the next line.
      if(start < line.Length)
      {
        callback?.Invoke(ctx, start, line.Length - start);
      }
    }

    #region Class Context
    /// <summary>
    /// Scanner state carried from one line to the next; each stored instance is the state at the
    /// end of its line.
    /// </summary>
    public class Context
    {
      public Status Status;
      public bool InString;
      public char StringSurrounding = '"';
      public readonly List<char> BraceStack = new List<char>();

      /// <summary>
      /// The brace stack is copied element by element, so the clone and the original never share
      /// the list.
      /// </summary>
      public Context Clone()
      {
        var result = new Context()
        {
          Status = this.Status,
          InString = this.InString,
          StringSurrounding = this.StringSurrounding,
        };
        result.BraceStack.AddRange(this.BraceStack);
        return result;
      }
    }
    #endregion
    #region Enum Status
    /// <summary>
    /// Default also serves for structural characters and for text outside any bracket.
    /// </summary>
    public enum Status
    {
      Default = 0,
      Property = 1,
      Value = 2,
      ArrayItem = 3,
    }
    #endregion
  }
}
