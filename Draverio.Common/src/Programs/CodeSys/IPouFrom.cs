using System;
using System.ComponentModel;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// POU-STにおける、ローカルジャンプの発し口。
    /// 発し口の数は変えられない。
    /// </summary>
    public interface IPouFrom : IPouObj, INotifyPropertyChanged
    {
        /// <summary>
        /// From側でない場合はnullが格納されている。
        /// </summary>
        IPouTo To { get; set; }

        /// <summary>
        /// 本来変数オブジェクトとして保持とするとシーケンス上の座標が保たれてしまい、
        /// フィンガリングやコピーの処理が面倒になるなどのデメリットがある。
        /// そこで、座標をインデックスとして保持することにする。
        /// </summary>
        int Index { get; set; }
    }
}
