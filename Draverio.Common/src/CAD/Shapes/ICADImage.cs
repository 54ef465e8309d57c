using System.Drawing;
using System.Windows.Media.Imaging;

namespace Draverio.Common.CAD.Shapes
{
    /// <summary>
    /// CADのビットマップの機能を提供するインターフェースです。
    /// </summary>
    public interface ICADImage : ICADPointMap
    {
        /// <summary>
        /// ビットマップを取得し、または設定します。
        /// </summary>
        BitmapSource Image { get; set; }

        /// <summary>
        /// 追加地点がビットマップのガンマ荷重値を取得し、または設定します。
        /// </summary>
        int Tolerance_Color { get; set; }
    }
}
