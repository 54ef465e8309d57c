/*
 * Declares a POU element with several arguments that is both an IPouObj and an ordered list of
 * child IPouObj. Beside the list it carries a name, a ladder logic kind, an operator, a block
 * reference, a called POU, an EN switch and separate input-port and output-port children. IndexOf
 * finds a child's position in the list.
 */
using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.LDs;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// POU-STにおいて、複数引数変数を持つ入出力を表す。
    /// </summary>
    public interface IPouUnit : IPouObj, INotifyPropertyChanged, IQList<IPouObj>
    {
        /// <summary>
        /// ブロック識別名を得る。
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// ラダーにおいて、種類を表す列挙型。
        /// </summary>
        ILDBaseLogic LDBaseLogic { get; }

        /// <summary>この論理要素が表す演算子</summary>
        ICsOperator Operator { get; set; }

        /// <summary>
        /// Settable block text. IPou.ChangeBlockName(IPouUnit, string) writes into it, while
        /// IPou.ChangeName(IPouUnit, string) is the path whose operation changes the block itself.
        /// </summary>
        string BlockName { get; set; }

        /// <summary>
        /// Variable form of the block reference beside BlockName; nothing in this interface ties
        /// the two, so each can be set alone.
        /// </summary>
        ICsVar Block { get; set; }

        /// <summary>
        /// Callで使われる場合はPouが選択されている。
        /// </summary>
        IPou CallPou { get; set; }

        /// <summary>
        /// ENを使うかどうか。
        /// </summary>
        bool IsWithEN { get; set; }

        /// <summary>
        /// InputPort部のポンタを得る。
        /// </summary>
        IPouObj InputChild { get; set; }

        /// <summary>
        /// OutputPort部のポンタを得る。
        /// </summary>
        IPouObj OutputChild { get; set; }

        /// <summary>指定されたオブジェクトを所有する場合にIndexを得る</summary>
        int IndexOf(IPouObj obj);
    }
}
