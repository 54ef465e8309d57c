using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.CodeSys.Memories;

namespace Draverio.Common.Programs.CodeSys.Intermaps
{
    /// <summary>
    /// 中間変数を解析して得られるトレンドデータ
    /// </summary>
    public interface IPouReferenceLevelTree : IQList<IPouReferenceLevelTree>, System.Collections.Generic.IEnumerable<IPouReferenceLevelTree>
    {
        /// <summary>親の分類</summary>
        IPouReferenceLevelTree Parent { get; }

        /// <summary>/を考慮しない名前</summary>
        string Name { get; }

        /// <summary>名前空間</summary>
        IPou Pou { get; }

        /// <summary>変数宣言</summary>
        ICsVar Variable { get; }

        /// <summary>被参照数の合計</summary>
        int RefCount { get; }

        /// <summary>集合化して返す</summary>
        IPouReferenceLevelTree this[string path] { get; }

        /// <summary>POUかprogram処理単位のみ</summary>
        ICsMemoryEntry MemoryEntry { get; set; }

        /// <summary>POUかprogram処理単位のみ</summary>
        ICsMemoryEntry RetainEntry { get; set; }

        /// <summary>POUかprogram処理単位のみ</summary>
        ICsMemoryEntry PersistantEntry { get; set; }
    }
}
