/*
 * Rewrites C-style source text so that calls to round, roundf, fabs and fabsf go to renamed
 * replacement functions, and it supplies the source of those replacements. The constructor builds
 * the replacement items and a lookup keyed by old name. ImplementCode emits every replacement
 * body. Exchange scans code character by character and renames the identifier directly before each
 * '(' when it is in the lookup.
 */
namespace Draverio.Simulate
{
    using Draverio.Common.Simulate;
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class SimulateFunctionExchange : ISimulateFunctionExchange
    {
        private List<SimulateFunctionExcItem> items = new List<SimulateFunctionExcItem>();
        /// <summary>
        /// Filled from items at the end of the constructor; a repeated old name would keep only the
        /// last item added.
        /// </summary>
        private Dictionary<string, SimulateFunctionExcItem> oldname2items = new Dictionary<string, SimulateFunctionExcItem>();

        public SimulateFunctionExchange()
        {
            SimulateFunctionExcItem item = null;
            StringBuilder sb = new StringBuilder();
            sb.Clear();
            // Rounds half away from zero by truncating and adding 1 when the fraction is at least
            // 0.5: 2.5 gives 3. For negatives 1 is subtracted instead when the fraction is at
            // least 0.5, so -2.7 gives -3.
            sb.Append("int __simulate_round_UNIQUEDNAMEABC123(double in) { return (in < 0) ? (int)in - (((int)in - in >= 0.5) ? 1 : 0) : (int)in + ((in - (int)in >= 0.5) ? 1 : 0); }");
            item = new SimulateFunctionExcItem();
            item.OldName = "round";
            item.NewName = "__simulate_round_UNIQUEDNAMEABC123";
            item.Code = sb.ToString();
            items.Add(item);

            sb.Clear();
            // Same round-half-away-from-zero rule as the double version, taking a float but still
            // returning int.
            sb.Append("int __simulate_roundf_UNIQUEDNAMEABC123(float in) { return (in < 0) ? (int)in - (((int)in - in >= 0.5) ? 1 : 0) : (int)in + ((in - (int)in >= 0.5) ? 1 : 0); }");
            item = new SimulateFunctionExcItem();
            item.OldName = "roundf";
            item.NewName = "__simulate_roundf_UNIQUEDNAMEABC123";
            item.Code = sb.ToString();
            items.Add(item);

            sb.Clear();
            sb.Append("double __simulate_fabs_UNIQUEDNAMEABC123(double in) { return (in < 0) ? -in : in; }");
            item = new SimulateFunctionExcItem();
            item.OldName = "fabs";
            item.NewName = "__simulate_fabs_UNIQUEDNAMEABC123";
            item.Code = sb.ToString();
            items.Add(item);

            sb.Clear();
            sb.Append("float __simulate_fabsf_UNIQUEDNAMEABC123(float in) { return (in < 0) ? -in : in; }");
            item = new SimulateFunctionExcItem();
            item.OldName = "fabsf";
            item.NewName = "__simulate_fabsf_UNIQUEDNAMEABC123";
            item.Code = sb.ToString();
            items.Add(item);

            // Built only after all items exist, so Exchange sees all four old names.
            foreach (var i in items)
            {
                oldname2items[i.OldName] = i;
            }
        }

        public List<SimulateFunctionExcItem> Items { get { return items; } }

        /// <summary>
        /// Joins each item's Code in insertion order, each followed by a line break.
        /// </summary>
        public string ImplementCode()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var i in items)
            {
                sb.AppendLine(i.Code);
            }
            return sb.ToString();
        }

        public string Exchange(string code)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var c in code)
            {
                if (c == '(')
                {
                    // Grows a candidate from the buffer's tail one character at a time. It is
                    // tested only where it starts at a word boundary. For example, with buffer "x
                    // = round" when '(' arrives, i=5 finds a space before "round". The candidate
                    // matches, and the buffer becomes "x = __simulate_round_UNIQUEDNAMEABC123"
                    // before '(' is appended.
                    for (int i = 1; i <= sb.Length; i++)
                    {
                        int startidx = sb.Length - i;
                        // The i == sb.Length test short-circuits before sb[startidx - 1], which
                        // would be index -1 when the candidate spans the whole buffer. A space
                        // between a name and '(' means no candidate matches, so such a call is
                        // left unchanged.
                        if (i == sb.Length || (!(char.IsLetterOrDigit(sb[startidx - 1]) || sb[startidx - 1] == '_')))
                        {
                            char[] arr = new char[i];
                            sb.CopyTo(startidx, arr, 0, i);
                            string functionname = new string(arr);
                            SimulateFunctionExcItem item = null;
                            if (oldname2items.TryGetValue(functionname, out item))
                            {
                                // Removing then appending works because the candidate is always
                                // the exact tail of the buffer.
                                sb.Remove(startidx, i);
                                sb.Append(item.NewName);
                                break;
                            }
                        }
                    }
                }
                // Every character, including the '(' that triggered a rename, is copied after the
                // check, so the call keeps its parenthesis.
                sb.Append(c);
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// A mutable holder for one replacement: the name to find, the name to substitute, and the C
    /// source defining the substitute.
    /// </summary>
    public class SimulateFunctionExcItem
    {
        private string oldname;
        private string newname;
        private string code;

        public string OldName
        {
            get
            {
                return oldname;
            }

            set
            {
                oldname = value;
            }
        }

        public string NewName
        {
            get
            {
                return newname;
            }

            set
            {
                newname = value;
            }
        }

        public string Code
        {
            get
            {
                return code;
            }

            set
            {
                code = value;
            }
        }
    }
}
