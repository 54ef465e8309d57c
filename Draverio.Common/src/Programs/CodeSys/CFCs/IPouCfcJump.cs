using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.CFCs
{
    /// <summary>
    /// CFCにおいて、指定された先へジャンプを行う
    /// 実際には、ジャンプ命令とジャンプ元になるEXIT命令の挿入を行う
    /// </summary>
    public interface IPouCfcJump : IPouCfcObject, INotifyPropertyChanged
    {
        /// <summary>
        /// ENTranslatedに設定された四角の中を表す名前
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// ENTranslatedに設定された下流routeengen
        /// </summary>
        IPouCfcArgument RouteTarget { get; }

        /// <summary>
        /// 指名されたendpinに入るrouteenengen
        /// つまりrouteの先
        /// </summary>
        IPouCfcRoute Route { get; }
    }
}
