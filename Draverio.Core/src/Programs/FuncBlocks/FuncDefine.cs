/*
 * Holds one #define found in code: its name, replacement text, and span. A macro with arguments
 * also keeps their names, in order, in a list that callers fill through Args.
 */
using System.Collections.Generic;

using IFuncDefine = Draverio.Common.Programs.FuncBlocks.IFuncDefine;

namespace Draverio.Core.Programs.FuncBlocks
{
    /// <summary>
    /// #define の定義。引数のあるマクロは Args に引数の名前を持つ。
    /// </summary>
    public class FuncDefine : IFuncDefine
    {
        List<string> args = new List<string>();

        public string Name { get; set; }
        public string Target { get; set; }
        public int Start { get; set; }
        public int Length { get; set; }

        /// <summary>
        /// マクロの引数
        /// </summary>
        public IList<string> Args { get { return this.args; } }

        public int Count { get { return this.args.Count; } }

        public string this[int id]
        {
            // An index out of range gives null instead of throwing, so callers can look past Count
            // safely.
            get { return id < 0 || id >= this.args.Count ? null : this.args[id]; }
        }
    }
}
