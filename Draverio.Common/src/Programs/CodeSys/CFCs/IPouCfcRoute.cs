using System.ComponentModel;
using System.Windows;
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.CodeSys.CFCs
{
    /// <summary>
    /// 出力エリアやResult欄から目的地へ引かれる線を表す
    /// </summary>
    public interface IPouCfcRoute : IPouCfcObject, INotifyPropertyChanged, IQList<IPouCfcRouteTarget>
    {
        /// <summary>線の始め</summary>
        IPouCfcArgument Source { get; }

        /// <summary>コンパイル時に利用</summary>
        int SavedIndex { get; set; }
    }
}
