using System.Windows;
using System.Windows.Media;

namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// POU-STのネットワーク上にあるオブジェクトである。
    /// SoftwareDeviceが編集中である事を表すオブジェクトでもある。
    /// 編集中を示すオブジェクトが無い時SoftwareDeviceは非編集中の姿である。
    /// </summary>
    public interface IPouViewObject
    {
        /// <summary>
        /// データ本体
        /// </summary>
        IPouObj Core { get; }

        /// <summary>
        /// 図面
        /// </summary>
        Geometry Geometry { get; }

        /// <summary>
        /// 矩形範囲
        /// </summary>
        Rect Rect { get; }

        /// <summary>
        /// Judgeゾーンの座標
        /// </summary>
        Point InputPoint { get; }

        /// <summary>
        /// Judgeゾーンの座標
        /// </summary>
        Point OutputPoint { get; }

        /// <summary>
        /// 図を再構築する。
        /// </summary>
        void Reset();

        /// <summary>
        /// ネットワーク上のGeometry情報をJudgeZoneに投影する。
        /// </summary>
        void TransformGeometry();

        /// <summary>
        /// JudgeZoneから所属オブジェクトを探しヒットしたJudgeZoneを返す
        /// </summary>
        IPouJudgeZone Hit(Point p);

        /// <summary>
        /// Judgeゾーンの絶対座標
        /// </summary>
        Rect GetLocation();

        /// <summary>Judgeゾーンの絶対座標</summary>
        Rect GetLocation(IPouObj obj);

        /// <summary>左線付近の当たり判定の領域を求める</summary>
        Rect GetLeftLineFullArea(IPouObj obj);

        /// <summary>右線付近の当たり判定の領域を求める</summary>
        Rect GetRightLineFullArea(IPouObj obj);
    }
}
