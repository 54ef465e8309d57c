using Draverio.Common.Maths.Geometries;
using System.Collections.Generic;

namespace Draverio.Common.CAD.Shapes
{
    /// <summary>
    /// CADの二次Bスパインの機能を提供するインターフェースです。
    /// </summary>
    public interface ICADB2Spline : ICADBSpline
    {
        /// <summary>
        /// 重ね精度を取得し、または設定します。
        /// </summary>
        int Iteration { get; set; }

        /// <summary>
        /// 表示精度を取得し、または設定します。
        /// </summary>
        int Iteration_DI { get; set; }

        /// <summary>
        /// 節。
        /// </summary>
        IList<double> Knots { get; }

        /// <summary>
        /// 重み。
        /// </summary>
        IList<double> Weights { get; }
    }
}
