/*
 * Declares a box placed on a CFC diagram that is at once a CFC object and an ordered list of its
 * argument pins, carrying a name, an operator, a block reference and a called POU.
 */
using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Common.Programs.CodeSys.CFCs
{
    /// <summary>
    /// CFCに置かれる表示の部屋
    /// </summary>
    public interface IPouCfcRect : IPouCfcObject, INotifyPropertyChanged, IQList<IPouCfcArgument>
    {
        /// <summary>識別名、Function/FunctionBlockなら変数名をスコープ解決する名称、
        /// SEl/Maxの場合はそれぞれの予約語</summary>
        string Name { get; set; }

        /// <summary>この論理要素が表す演算子</summary>
        ICsOperator Operator { get; set; }

        /// <summary>
        /// Settable text of the block reference; IPou.ChangeBlockName(IPouCfcObject, string) is the
        /// declared path for editing it.
        /// </summary>
        string BlockName { get; set; }

        /// <summary>
        /// Variable form of the block reference beside BlockName; nothing in this interface ties
        /// the two, so each can be set on its own.
        /// </summary>
        ICsVar Block { get; set; }

        /// <summary>
        /// Callで使われる場合はPouが選択されている。
        /// </summary>
        IPou CallPou { get; set; }
    }
}
