/*
 * One member of a struct parsed from function block code, tied for its whole life to the struct
 * given at construction. It records the member's name and type and, through IsPtr and PtrCount,
 * whether it is a pointer and how many levels deep.
 */
using IFuncStruct = Draverio.Common.Programs.FuncBlocks.IFuncStruct;
using IFuncStructMember = Draverio.Common.Programs.FuncBlocks.IFuncStructMember;

namespace Draverio.Core.Programs.FuncBlocks
{
    /// <summary>
    /// 構造体のメンバー
    /// </summary>
    public class FuncStructMember : IFuncStructMember
    {
        FuncStruct parent;

        public FuncStructMember(FuncStruct _parent)
        {
            this.parent = _parent;
        }

        public FuncStruct Parent { get { return this.parent; } }
        /// <summary>
        /// The interface view returns the same concrete struct.
        /// </summary>
        IFuncStruct IFuncStructMember.Parent { get { return this.Parent; } }

        /// <summary>
        /// 名前と型
        /// </summary>
        public string CName { get; set; }
        public string CType { get; set; }

        /// <summary>
        /// ポインタか、その段数
        /// </summary>
        public bool IsPtr { get; set; }
        public int PtrCount { get; set; }
    }
}
