using System.ComponentModel;
using System.Windows;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Common.Programs.CodeSys.CFCs
{
    /// <summary>
    /// 入力を表す。
    /// </summary>
    public interface IPouCfcInput : IPouCfcObject, INotifyPropertyChanged
    {
        /// <summary>
        /// ENTranslatedに設定された四角の中を表す名前
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// ENTranslatedに設定された下流routeengen
        /// </summary>
        IPouCfcArgument RouteSource { get; }

        /// <summary>下流着点</summary>

        IPouCfcRoute Route { get; set; }
    }
}
