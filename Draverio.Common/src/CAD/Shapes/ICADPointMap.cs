using Draverio.Common.Maths.Geometries;
using System;
using System.Collections.Generic;

namespace Draverio.Common.CAD.Shapes
{
    /// <summary>
    /// CADの点情報の機能を提供するインターフェースです。
    /// </summary>
    public interface ICADPointMap : ICADObject
    {
        /// <summary>
        /// 点情報を取得します。
        /// </summary>
        IList<float> Data { get; }

        /// <summary>
        /// 外観情報の最適化のための座標を取得します。
        /// </summary>
        IList<CADPointFragment> Fragments { get; }

        /// <summary>
        /// 有効境界を取得し、または設定します。
        /// </summary>
        RectF Boundary { get; set; }

        /// <summary>
        /// 投影行列を取得し、または設定します。
        /// </summary>
        MatrixF Transform { get; set; }

        /// <summary>
        /// 点情報が変更されるときのイベントです。
        /// </summary>
        event EventHandler DataChanged;
    }
}
