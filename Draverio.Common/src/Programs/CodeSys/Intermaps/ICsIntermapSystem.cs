using System.Collections.Generic;

namespace Draverio.Common.Programs.CodeSys.Intermaps
{
    /// <summary>
    /// 中間変数を解析して得られるトレンドデータ
    /// </summary>
    public interface ICsIntermapSystem
    {
        /// <summary>変数とメモリのツリーを得る</summary>
        IEnumerable<IPouReferenceLevelTree> LevelTrees { get; }

        /// <summary>参照関係を全体更新する</summary>
        void UpdateReferences();

        /// <summary>参照関係のツリーを全体更新する</summary>
        void UpdateLevelTrees();

        /// <summary>POUをトポロジーソートを行ったリストを返す</summary>
        IList<IPou> GetPousWithTopicOrder(IList<ICsError> errors);

        /// <summary>
        /// /ではじまるアドレスで全表示する
        /// </summary>
        IPouReferenceLevelTree GetLevelTree(string path);
    }
}
