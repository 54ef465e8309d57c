using Draverio.Common.Maths.Geometries;

namespace Draverio.Common.CAD.Shapes
{
    /// <summary>
    /// CADの円弧の機能を提供するインターフェースです。
    /// </summary>
    public interface ICADArc : ICADObject
    {
        /// <summary>
        /// 中心を取得し、または設定します。
        /// </summary>
        PointF Center { get; set; }

        /// <summary>
        /// 大きい半径を取得し、または設定します。
        /// </summary>
        float LargeRadius { get; set; }

        /// <summary>
        /// 小さい半径を取得し、または設定します。
        /// </summary>
        float ShortRadius { get; set; }

        /// <summary>
        /// 大きい半径の終端点を取得します。
        /// </summary>
        PointF LargePoint { get; }

        /// <summary>
        /// 小さい半径の始端点を取得します。
        /// </summary>
        PointF ShortPoint { get; }

        /// <summary>
        /// 大きい半径の回転情報を取得、または設定します。
        /// </summary>
        float RotateAngle { get; set; }

        /// <summary>
        /// 始端角を取得し、または設定します。
        /// </summary>
        float StartAngle { get; set; }

        /// <summary>
        /// 終端角を取得し、または設定します。
        /// </summary>
        float EndAngle { get; set; }

        /// <summary>
        /// 閉じるかを取得し、または設定します。
        /// </summary>
        bool Closed { get; set; }

        /// <summary>
        /// 正方形で固定して計算を行うか取得し、または設定します。
        /// </summary>
        bool KeptSquare { get; set; }

        /// <summary>
        /// 指定の角度を円弧パラメータに変換して返します。
        /// 扁円の場合は、正確の値が求められない可能性がある点に注意してください。
        /// </summary>
        /// <param name="angle">角度。</param>
        /// <returns>円弧パラメータ。</returns>
        float GetAngleT(float angle);

        /// <summary>
        /// 指定の角度の点を返します。
        /// </summary>
        /// <param name="angle">角度。</param>
        /// <returns>点。</returns>
        PointF GetPoint(float angle);
    }

}
