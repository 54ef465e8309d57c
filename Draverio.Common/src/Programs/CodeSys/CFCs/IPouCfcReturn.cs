using System.ComponentModel;
using System.Windows;

namespace Draverio.Common.Programs.CodeSys.CFCs
{
    /// <summary>
    /// CFCにおいて、親Pouへ戻る
    /// 入力routeが戻ってくる
    /// </summary>
    public interface IPouCfcReturn : IPouCfcObject, INotifyPropertyChanged
    {
        /// <summary>
        /// ENTranslatedに設定された下流routeengen
        /// </summary>
        IPouCfcArgument RouteTarget { get; }

        /// <summary>
        /// 指名されたendpinから入るrouteenengen
        /// つまりrouteの先
        /// </summary>
        IPouCfcRoute Route { get; set; }
    }
}
