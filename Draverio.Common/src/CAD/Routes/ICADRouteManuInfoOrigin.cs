using System.ComponentModel;
using System.Xml.Serialization;

namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルートの原点の手動方法を提供するインターフェースです。
    /// </summary>
    public interface ICADRouteManuInfoOrigin : ICADRouteManuInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// 原点 X 座標を取得し、または設定します。
        /// </summary>
        double OriginX { get; set; }

        /// <summary>
        /// 原点 Y 座標を取得し、または設定します。
        /// </summary>
        double OriginY { get; set; }

        /// <summary>
        /// 高速送りZ軸上限を取得し、または設定します。
        /// </summary>
        double RapidZFlat { get; set; }
    }
}
