using Draverio.Common.Maths.Geometries;
using System.Collections.Generic;
using System.Collections.Specialized;
using IMatrixFList = System.Collections.Generic.IEnumerable<Draverio.Common.Maths.Geometries.MatrixF>;

namespace Draverio.Common.CAD.Shapes
{
    /// <summary>
    /// ある物へ行列情報が一つしかないCADの物互換グループの機能を提供するインターフェースです。
    /// </summary>
    public interface ICADTransformFromOne : ICADTransformGroup
    {
        /// <summary>
        /// 行列情報リストを取得します。
        /// </summary>
        IMatrixFList Transforms { get; }

        /// <summary>
        /// 行列情報の件数を取得します。
        /// </summary>
        /// <returns>件数。</returns>
        int GetTransCount();

        /// <summary>
        /// 指定位置の行列情報を取得します。
        /// </summary>
        /// <param name="index">位置。</param>
        /// <returns>行列情報。</returns>
        MatrixF GetTransform(int index);

        /// <summary>
        /// 指定の行列情報を追加します。
        /// </summary>
        /// <param name="m">行列情報。</param>
        void AddTransform(MatrixF m);

        /// <summary>
        /// 指定位置の行列情報を置換します。
        /// </summary>
        /// <param name="i">位置。</param>
        /// <param name="m">行列情報。</param>
        void SetTransform(int i, MatrixF m);

        /// <summary>
        /// 最後の行列情報を削除します。
        /// </summary>
        void RemoveLastTransform();

        /// <summary>
        /// 行列情報が変更されると送られてくる事件です。
        /// </summary>
        event NotifyCollectionChangedEventHandler TransformsChanged;

    }
}
