/*
 * Parses instruction-list lines that arrive as JSON text, one line per ContinueObject call, into
 * instruction records. A line holding a "name" property only adds its value to Preline. A line
 * holding a bracketed array of quoted strings becomes an LLM_MD_IL_Inst: the first string is the
 * type, and the rest alternate between argument and comment. When the type parses and StlNet is a
 * StlNet, a matching unit is built, filled from the arguments, passed to the fixer and added to
 * the net. Every instruction gets a rebuilt RawText and is appended to Insts.
 */
using Draverio.LLM.Agents;
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View.Booster;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Draverio.Common;
using Draverio.Core.Programs.STLs;

namespace Draverio.LLM.MarkDown.Json
{
  public class LLM_MD_ILInJson : LLM_MD_IL
  {
    /// <summary>
    /// Captures the value of a line that begins with a "name" key, for example "name": "Start
    /// motor" gives Start motor in group 1.
    /// </summary>
    public static readonly Regex Regex_IL_Name = new Regex("^\\s*\"name\"\\:\\s*\"(.+)\"",
      RegexOptions.Compiled, TimeSpan.FromSeconds(1));

    /// <summary>
    /// Matches a line that begins with a "networks" key.
    /// </summary>
    public static readonly Regex Regex_IL_Networks = new Regex("^\\s*\"networks\"\\:",
      RegexOptions.Compiled, TimeSpan.FromSeconds(1));

    /// <summary>
    /// Group 1 is the first quoted string and group 2 is the rest of the list. For
    /// ["LD","I0.0","start"], group 1 is LD and group 2 is ,"I0.0","start". Quoted items cannot
    /// contain a quote character.
    /// </summary>
    public static readonly Regex Regex_IL_Instruction = new Regex("^\\s*\\[\\s*\"([^\"]+)\"\\s*((,\\s*\"[^\"]+\")*)\\]",
      RegexOptions.Compiled, TimeSpan.FromSeconds(1));

    public LLM_MD_ILInJson(MMDInline _parent) : base(_parent)
    {
    }

    /// <summary>
    /// Returns the same fixed answer for every paragraph: combining is wanted, with a count of 5,
    /// here, and with no view provider.
    /// </summary>
    public override bool NeedCombineRange(MMDParagraph para, out int coms, out bool coms_here, out IProvider_MDVParagraph mdv_provider)
    {
      coms = 5;
      coms_here = true;
      mdv_provider = null;
      return true;
    }

    public virtual MMDTPObject ContinueObject(string text, string rawtext)
    {
      Match match;
      //get Instruction
      if((match = LLM_MD_ILInJson.Regex_IL_Name.Match(text)).Success)
      {
        // Name lines build up in Preline until the next instruction takes them.
        this.Preline.Append(match.Groups[1].Value);
      }
      else if ((match = LLM_MD_ILInJson.Regex_IL_Instruction.Match(text)).Success)
      {
        var item = new LLM_MD_IL_Inst();
        StringBuilder arg_buff = null;
        item.RawText = rawtext;
        item.TypeName = match.Groups[1].Value.Trim();
        item.TypeObject = StlUnitType.Parse(item.TypeName);
        if(match.Groups[2].Success)
        {
          var list = new List<string>();
          var str = match.Groups[2].Value;
          // Collects the text between each pair of quotes in group 2. Because the regex forbids
          // quotes inside an item, each item is captured whole, in order.
          for(var index = 0; index < str.Length; index++)
          {
            var c = str[index];
            if(arg_buff != null)
            {
              if(c == '"')
              {
                list.Add(arg_buff.ToString());
                arg_buff = null;
              }
              else
              {
                arg_buff.Append(c);
              }
            }
            else
            {
              if(c == '"')
              {
                arg_buff = new StringBuilder();
              }
            }
          }
          arg_buff = new StringBuilder();
          // Items at even positions become arguments and items at odd positions are joined into
          // the comment. For ["I0.0","start","Q0.0","out"], the arguments are I0.0 and Q0.0 and
          // the comment is "start, out". A trailing item with no partner adds only an argument.
          for (int i = 0; i < list.Count; i += 2)
          {
            item.Arguments.Add(list[i]);
            if(i + 1 < list.Count)
            {
              if(arg_buff.Length > 0)
              {
                arg_buff.Append(", ");
              }
              arg_buff.Append(list[i + 1]);
            }
          }
          item.Comment = arg_buff.ToString();
          item.Preline = this.Preline.ToString();
          // Preline is cleared once it is copied, so each name block belongs to the next
          // instruction only.
          this.Preline.Clear();
        }
        // A unit is built only when the type name parsed and a StlNet is present. Otherwise the
        // record is still kept in Insts, with no Instruction.
        if(item.TypeObject != null && this.StlNet is StlNet)
        {
          var unit = StlUnit.Create(this.StlNet as StlNet, item.TypeObject as StlUnitType);
          for (int i = 0; i < item.Arguments.Count; i++)
          {
            // Arguments beyond the unit's slot count are dropped from the unit, but they stay in
            // item.Arguments.
            if(i >= unit.Count)
            {
              break;
            }
            unit[i].Text = item.Arguments[i];
          }
          item.Instruction = unit;
          if(unit.LadUnit != null)
          {
            unit.LadUnit.IsRisingEdge = item.IsRisingEdge;
          }
          // The fixer gets the full argument list, including any arguments the unit had no slot
          // for.
          LLM_MD_IL.StlFixer.FixUnit(unit, item.Arguments);
          this.StlNet.Add(unit);
        }
        // RawText is rebuilt in IL form, for example LD I0.0 (*start*). This replaces the raw line
        // stored above.
        arg_buff = new StringBuilder();
        arg_buff.Append(item.TypeName);
        for (int i = 0; i < item.Arguments.Count; i++)
        {
          arg_buff.Append(" ");
          arg_buff.Append(item.Arguments[i]);
        }
        if (!string.IsNullOrEmpty(item.Comment))
        {
          arg_buff.Append(" (*");
          arg_buff.Append(item.Comment);
          arg_buff.Append("*)");
        }
        item.RawText = arg_buff.ToString();
        this.Insts.Add(item);
      }
      return this;
    }
  }
}
