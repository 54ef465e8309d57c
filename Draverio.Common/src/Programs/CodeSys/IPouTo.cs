using System;
using System.ComponentModel;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// POU-STにおける、ローカルジャンプの受け渡し場所。
    /// From側は旧仕様と違い、受け渡し場所が複数あってもよい。
    /// </summary>
    public interface IPouTo : IPouObj, INotifyPropertyChanged
    {
        /// <summary>
        /// この接続部分が接続されている先のFromを得る。
        /// </summary>
        IPouFrom From { get; set; }

        /// <summary>本来変数オブジェクトとして保持とするとシーケンス上の座標が保たれてしまい、フィンガリングやコピーの処理が面倒になるなどのデメリットがある。・・・が、
        /// 現バージョンではリストで保持するように変更し、ここでは使用しない。</summary>
        int Index { get; set; }
    }
}
