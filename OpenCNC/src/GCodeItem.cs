using System;
using System.Collections.Generic;


namespace OpenCNC
{
    /// <summary>
    /// One command of a G-code program as the grid shows it and GCode2Data encodes it: its type
    /// (G1, M17, ...) and the argument words that follow it, in order.
    /// </summary>
    public class GCodeItem
    {
        /// <summary>
        /// 命令类型
        /// </summary>
        public GCodeItemType Type { get; set; }

        /// <summary>
        /// 参数（字母和值）
        /// </summary>
        public IList<KeyValuePair<Char, Double>> Args { get; } = new List<KeyValuePair<Char, Double>>();
    }
}
