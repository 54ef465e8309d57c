/*
 * Describes one struct defined in a function block's code: its name, its comment, where it sits in
 * the code, whether a typedef made it along with the names that typedef gave, and its members in
 * order. The owning block is fixed at construction. Both lists start empty and callers fill them
 * through TypedefSymbols and Members, which hand out the live lists rather than copies.
 */
using System.Collections.Generic;

using IFuncBlock = Draverio.Common.Programs.FuncBlocks.IFuncBlock;
using IFuncStruct = Draverio.Common.Programs.FuncBlocks.IFuncStruct;
using IFuncStructMember = Draverio.Common.Programs.FuncBlocks.IFuncStructMember;
using IFuncTypedefSymbol = Draverio.Common.Programs.FuncBlocks.IFuncTypedefSymbol;

namespace Draverio.Core.Programs.FuncBlocks
{
    /// <summary>
    /// 関数ブロックのコードで定義された構造体
    /// </summary>
    public class FuncStruct : IFuncStruct
    {
        FuncBlock parent;
        List<IFuncStructMember> members = new List<IFuncStructMember>();
        List<IFuncTypedefSymbol> typedefsymbols = new List<IFuncTypedefSymbol>();

        public FuncStruct(FuncBlock _parent)
        {
            this.parent = _parent;
            // Index starts at -1, meaning no position in the code has been recorded yet.
            this.Index = -1;
        }

        public FuncBlock Parent { get { return this.parent; } }
        /// <summary>
        /// The interface view returns the same concrete parent block.
        /// </summary>
        IFuncBlock IFuncStruct.Parent { get { return this.Parent; } }

        /// <summary>
        /// 構造体名
        /// </summary>
        public string Name { get; set; }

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
        /// typedef で定義されたか
        /// </summary>
        public bool Typedef { get; set; }

        /// <summary>
        /// typedef で付けられた名前
        /// </summary>
        public IList<IFuncTypedefSymbol> TypedefSymbols { get { return this.typedefsymbols; } }

        /// <summary>
        /// メンバー
        /// </summary>
        public IList<IFuncStructMember> Members { get { return this.members; } }

        public int Count { get { return this.members.Count; } }

        public IFuncStructMember this[int id]
        {
            // Ids out of range give null rather than an exception.
            get { return id < 0 || id >= this.members.Count ? null : this.members[id]; }
        }
    }
}
