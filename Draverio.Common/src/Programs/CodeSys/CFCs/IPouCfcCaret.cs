using System.Collections.Specialized;
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.CodeSys.CFCs
{
    /// <summary>
    /// CFCのカーソルを表す
    /// </summary>
    public interface IPouCfcCaret : IQObserveList<IPouCfcObject>, INotifyCollectionChanged
    {
        /// <summary>オブジェクトインスタンスの内容</summary>
        Enum_PouCfcCaret GetEnum(int id);

        /// <summary>内容の全削除</summary>
        void Clear();

        /// <summary>指定された判定ゾーン"のみ"を選択状態に置き換える</summary>
        void Click(IPouCfcJudgeZone judge);

        /// <summary>指定された判定ゾーンを選択範囲に追加する</summary>
        void Shift(IPouCfcJudgeZone judge);

        /// <summary>指定された判定ゾーンを含むかどうかを表す</summary>
        bool Contains(IPouCfcJudgeZone judge);

        /// <summary>指定されたオブジェクトを含むかどうかを表す</summary>
        bool Contains(IPouCfcObject obj);
    }
}
