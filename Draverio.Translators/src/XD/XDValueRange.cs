/*
 * Describes a span of one device kind: its name, start, end and number base, with the matching
 * Enum_XDValue parsed from the name once, in the constructor.
 */
using System;

namespace Draverio.Translators.XD
{
    /// <summary>
    /// 软元件范围
    /// </summary>
    public class XDValueRange
    {
        Enum_XDValue e;
        string name;
        int start, end;
        int nbase;

        public XDValueRange(string _name, int _start, int _end, int _nbase)
        {
            this.name = _name;
            this.start = _start;
            this.end = _end;
            this.nbase = _nbase;

            // The parse is case-sensitive, and a name that is not a member of Enum_XDValue leaves
            // E at the enum's default value with no error.
            Enum.TryParse(name, out e);
        }

        /// <summary>
        /// 枚举值
        /// </summary>
        public Enum_XDValue E { get { return this.e; } }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get { return this.name; } }
        /// <summary>
        /// 起始位
        /// </summary>
        public int Start { get { return this.start; } }
        /// <summary>
        /// 结束位
        /// </summary>
        public int End { get { return this.end; } }
        /// <summary>
        /// 进制
        /// </summary>
        public int NBase { get { return this.nbase; } }
    }
}
