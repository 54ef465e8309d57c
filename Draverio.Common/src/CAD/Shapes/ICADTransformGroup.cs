using System.Collections.Generic;
using System.Collections.Specialized;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;
using ICADObjects = System.Collections.Generic.IEnumerable<Draverio.Common.CAD.Shapes.ICADObject>;

namespace Draverio.Common.CAD.Shapes
{
    /// <summary>
    /// CADの互換グループの機能を提供するインターフェースです。
    /// </summary>
    public interface ICADTransformGroup : ICADObject, INotifyCollectionChanged
    {
        /// <summary>
        /// 物体を列挙します。
        /// </summary>
        ICADObjects Items { get; }

        /// <summary>
        /// 物体が格納している件数を取得します。
        /// </summary>
        /// <returns>件数。</returns>
        int GetItemsCount();

        /// <summary>
        /// 指定位置の物体を取得します。
        /// </summary>
        /// <param name="index">位置。</param>
        /// <returns>物体。</returns>
        ICADObject GetItem(int index);

        /// <summary>
        /// 指定の物体を格納します。
        /// </summary>
        /// <param name="item">物体。</param>
        void AddItem(ICADObject item);

        /// <summary>
        /// 行列情報を取得し、または設定します。
        /// </summary>
        MatrixF Transform { get; set; }
    }
}
