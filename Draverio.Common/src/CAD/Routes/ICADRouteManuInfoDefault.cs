using System.ComponentModel;
using System.Xml.Serialization;

namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADルートのデフォルト手動方法の機能を提供するインターフェースです。
    /// </summary>
    public interface ICADRouteManuInfoDefault : ICADRouteManuInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// 開始動作を取得し、または設定します。
        /// </summary>
        ICADManuAction StartAction { get; set; }

        /// <summary>
        /// 終了動作を取得し、または設定します。
        /// </summary>
        ICADManuAction EndAction { get; set; }

        /// <summary>
        /// 切削動作を取得し、または設定します。
        /// </summary>
        ICADManuKnife Knife { get; set; }

        /// <summary>
        /// 速度パラメータの有り無しを取得、または設定します。
        /// </summary>
        bool IsSpeedEnabled { get; set; }

        /// <summary>
        /// 速度パラメータを取得、または設定します。
        /// </summary>
        double Speed { get; set; }

        /// <summary>
        /// 高度パラメータの有り無しを取得、または設定します。
        /// </summary>
        bool IsZDepthEnabled { get; set; }

        /// <summary>
        /// 高度パラメータを取得、または設定します。
        /// </summary>
        double ZDepth { get; set; }
    }
}
