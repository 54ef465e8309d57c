using System.ComponentModel;

namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルート経路の遅延動作の機能を提供するインターフェースです。
    /// </summary>
    public interface ICADDelayAction : ICADSingleAction, ICADManuAction, INotifyPropertyChanged
    {
        /// <summary>
        /// 待機時間を取得し、または設定します。單位：ms。
        /// </summary>
        int Delay { get; set; }
    }

}
