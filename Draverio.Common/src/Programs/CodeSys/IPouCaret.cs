using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.CodeSys.STs;

namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// POU-STで選択されたオブジェクトを表す
    /// </summary>
    public interface IPouCaret
    {
        /// <summary>
        /// 種類を得る
        /// </summary>
        Enum_PouCaret E { get; }

        /// <summary>
        /// ネットワークへのリンク。
        /// </summary>
        IPouNet Net { get; }

        /// <summary>
        /// ブロックへのリンク
        /// </summary>
        IPouObj Obj { get; }

        /// <summary>
        /// 囲うブロックへのリンク
        /// </summary>
        IPouSequ Sequ { get; }

        /// <summary>
        /// レンジによる選択を行う場合はその起始位置
        /// </summary>
        int SequStart { get; }

        /// <summary>
        /// レンジによる選択を行う場合は数
        /// </summary>
        int SequCount { get; }

        /// <summary>
        /// レンジで選択する際に後間を示すか
        /// </summary>
        bool IsOriginRight { get; }

        /// <summary>
        /// レンジの起点を先頭または最後のオブジェクトに中央寄せしたものを呼出す。
        /// </summary>
        IPouSequ GetCenteredBranch();

        /// <summary>
        /// エラー位置などに出力する、解かりやすい文字列位置情報を得る。
        /// </summary>
        string ToLocationMessage();
    }

    /// <summary>
    /// カーソル範囲で問題が見つかったことを表す。
    /// </summary>
    public interface IPouCaretError : ICsError
    {
        /// <summary>エラーの原因の範囲</summary>
        IPouCaret Caret { get; }
    }

    /// <summary>
    /// POU-STで変数宣言中にエラーが見つかったことを表す。
    /// </summary>
    public interface IPouCaretErrorAsSt : IPouCaretError, ICsError
    {
        /// <summary>格納先</summary>
        IStError StError { get; }
    }
}
