using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.CodeSys.Intermaps
{
    /// <summary>
    /// 変数が別の変数を参照しようとした時に記録しておくためのデータモデルを表す
    /// </summary>
    public interface IPouVariableReference
    {
        /// <summary>参照元オブジェクト</summary>
        IPou Source { get; }

        /// <summary>参照先オブジェクト</summary>
        IPou Target { get; }

        /// <summary>参照している文字</summary>
        ICsVar Variable { get; }
    }
}
