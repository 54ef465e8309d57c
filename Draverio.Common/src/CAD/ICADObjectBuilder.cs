using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;
using System.Collections.Generic;
using IPointFList = System.Collections.Generic.IList<System.Windows.Point>;
using IDoubleList = System.Collections.Generic.IList<double>;

namespace Draverio.Common.CAD
{
    /// <summary>
    /// CADの物体のビルダーです。
    /// </summary>
    public interface ICADObjectBuilder
    {
        /// <summary>
        /// 直線を作成し、返します。
        /// </summary>
        /// <param name="p0">始点。</param>
        /// <param name="p1">終点。</param>
        /// <param name="isvirtual">補助線か。</param>
        /// <returns>直線。</returns>
        ICADLine BuildLine(PointF p0, PointF p1, bool isvirtual);

        /// <summary>
        /// 円を作成し、返します。
        /// </summary>
        /// <param name="c">中心。</param>
        /// <param name="r">半径。</param>
        /// <returns>円。</returns>
        ICADArc BuildCircle(PointF c, float r);

        /// <summary>
        /// 弧を作成し、返します。
        /// </summary>
        /// <param name="c">中心。</param>
        /// <param name="r">半径。</param>
        /// <param name="a0">始端角。</param>
        /// <param name="a1">終端角。</param>
        /// <returns>弧。</returns>
        ICADArc BuildArc(PointF c, float r, float a0, float a1);

        /// <summary>
        /// 扁円を作成し、返します。
        /// </summary>
        /// <param name="c">中心。</param>
        /// <param name="r0">内径。</param>
        /// <param name="r1">外径。</param>
        /// <param name="ar0">回転角度。</param>
        /// <param name="a0">始端角。</param>
        /// <param name="a1">終端角。</param>
        /// <returns>扁円。</returns>
        ICADArc BuildArc(PointF c, float r0, float r1, float ar0, float a0, float a1);

        /// <summary>
        /// 三次Bスパインを作成し、返します。
        /// </summary>
        /// <param name="used_fits">通過点群を使うか。</param>
        /// <param name="fits">通過点群。</param>
        /// <param name="used_ctrls">制御点群を使うか。</param>
        /// <param name="ctrls">制御点群。</param>
        /// <param name="used_knots">節群を使うか。</param>
        /// <param name="knots">節群。</param>
        /// <param name="used_weights">重み群を使うか。</param>
        /// <param name="weights">重み群。</param>
        /// <param name="iteration">計算精度。</param>
        /// <param name="iteration_di">表示精度。</param>
        /// <param name="centerward_parametilize">始端ビーフルのパラメータ統一をするか。</param>
        /// <returns>三次Bスパイン。</returns>
        ICADBSpline BuildBSpline(bool used_fits, IPointFList fits, bool used_ctrls, IPointFList ctrls, bool used_knots, IDoubleList knots, bool used_weights, IDoubleList weights, int iteration, int iteration_di, bool centerward_parametilize);
    }
}
