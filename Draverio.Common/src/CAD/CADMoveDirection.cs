using System.Windows;

namespace Draverio.Common.CAD
{
    /// <summary>
    /// 移動中のCAD描画の方向を表現した列挙です。
    /// </summary>
    public enum CADMoveDirection
    {
        /// <summary>
        /// 方向はありません。
        /// </summary>
        None = 0,
        /// <summary>
        /// 上です。
        /// </summary>
        Up = 1 << 0,
        /// <summary>
        /// 下です。
        /// </summary>
        Down = 1 << 1,
        /// <summary>
        /// 左です。
        /// </summary>
        Left = 1 << 2,
        /// <summary>
        /// 右です。
        /// </summary>
        Right = 1 << 3,
    }
}
