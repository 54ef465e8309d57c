using System.ComponentModel;

namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルート経路のI/O動作の機能を提供するインターフェースです。
    /// </summary>
    public interface ICADIOAction : ICADSingleAction, ICADManuAction, INotifyPropertyChanged
    {
        /// <summary>
        /// I/O動作状態を取得し、または設定します。
        /// </summary>
        Enum_CADIOMode Mode { get; set; }

        /// <summary>
        /// I/O動作種別を取得し、または設定します。
        /// </summary>
        Enum_CADIOActionType IOType { get; set; }

        /// <summary>
        /// ポート番号を取得し、または設定します。
        /// </summary>
        int Port { get; set; }

        /// <summary>
        /// 待機上限時間を取得し、または設定します。
        /// </summary>
        int Timeout { get; set; }

        /// <summary>
        /// 段階値を取得し、または設定します。
        /// </summary>
        double Volume { get; set; }
    }

}
