/*
 * Records one typedef found in function block code: the original type, its comment, where it sits
 * in the code, and the names it introduces, in order. The owning block is fixed at construction.
 * The symbol list starts empty and callers fill it through Symbols, which hands out the live list.
 */
using System.Collections.Generic;

using IFuncBlock = Draverio.Common.Programs.FuncBlocks.IFuncBlock;
using IFuncTypedef = Draverio.Common.Programs.FuncBlocks.IFuncTypedef;
using IFuncTypedefSymbol = Draverio.Common.Programs.FuncBlocks.IFuncTypedefSymbol;

namespace Draverio.Core.Programs.FuncBlocks
{
    /// <summary>
    /// typedef で元の型に付けられた名前の一覧
    /// </summary>
    public class FuncTypedef : IFuncTypedef
    {
        FuncBlock parent;
        List<IFuncTypedefSymbol> symbols = new List<IFuncTypedefSymbol>();

        public FuncTypedef(FuncBlock _parent)
        {
            this.parent = _parent;
            // Index -1 stands for no position recorded yet.
            this.Index = -1;
        }

        public FuncBlock Parent { get { return this.parent; } }
        IFuncBlock IFuncTypedef.Parent { get { return this.Parent; } }

        /// <summary>
        /// 元の型
        /// </summary>
        public string Original { get; set; }

        /// <summary>
        /// 注釈
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// コード中の位置と長さ
        /// </summary>
        public int Index { get; set; }
        public int Length { get; set; }

        /// <summary>
        /// 付けられた名前
        /// </summary>
        public IList<IFuncTypedefSymbol> Symbols { get { return this.symbols; } }

        public int Count { get { return this.symbols.Count; } }

        public IFuncTypedefSymbol this[int id]
        {
            // Ids out of range give null rather than an exception.
            get { return id < 0 || id >= this.symbols.Count ? null : this.symbols[id]; }
        }
    }
}
