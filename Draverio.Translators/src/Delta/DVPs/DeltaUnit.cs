/*
 * Holds one parsed Delta DVP unit: an integer code fixed at construction, an instruction name that
 * can be changed, an ordered list of word items and a pulse flag. It renders them as one line
 * separated by spaces.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Translators.Delta.DVPs
{
    /// <summary>表示台达PLC DVP系列PLC的工程工具内的抽象单元。</summary>
    public class DeltaUnit
    {
        private int code;
        private string name;
        private List<string> items;
        private bool ispulse;

        public DeltaUnit(int _code)
        {
            this.code = _code;
            this.name = string.Empty;
            this.items = new List<string>();
            this.ispulse = false;
        }

        /// <summary>
        /// Writes the name, or NULL when the name is null or empty, then each item after a single
        /// space. For example, name LD with item X0 gives "LD X0". IsPulse is not printed.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(string.IsNullOrEmpty(this.name) ? "NULL" : this.name);
            foreach (string item in this.items)
            {
                sb.Append(" ");
                sb.Append(item);
            }
            return sb.ToString();
        }

        /// <summary>单元的控件代码。</summary>
        public int Code { get { return this.code; } }
        /// <summary>单元的指令名称。</summary>
        public string Name { get { return this.name; } set { this.name = value; } }
        /// <summary>单元的项目，为单词归为一项。</summary>
        public IList<string> Items { get { return this.items; } }
        /// <summary>单元是否有Pulse修饰符。</summary>
        public bool IsPulse { get { return this.ispulse; } set { this.ispulse = value; } }
    }
}
