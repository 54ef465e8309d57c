using System.Collections.Generic;
using System.Collections.Specialized;
using ICADObjects = System.Collections.Generic.IEnumerable<Draverio.Common.CAD.Shapes.ICADObject>;

namespace Draverio.Common.CAD.Shapes
{
    /// <summary>
    /// CADの物体をまとめるインターフェースです。
    /// </summary>
    public interface ICADSequence : ICADObject, INotifyCollectionChanged
    {
        /// <summary>
        /// 物体を列挙します。
        /// </summary>
        ICADObjects Items { get; }

        /// <summary>
        /// 物体の件数を取得します。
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
        /// 指定の物体を追加します。
        /// </summary>
        /// <param name="item">物体。</param>
        void AddItem(ICADObject item);

        /// <summary>
        /// 最終情報以外を削除します。
        /// </summary>
        void RemoveLast();

        /// <summary>
        /// 閉じるかを取得し、または設定します。
        /// </summary>
        bool IsClosed { get; set; }

        /// <summary>
        /// 未接続か取得し、または設定します。
        /// </summary>
        bool IsUnconnected { get; set; }

        /// <summary>
        /// 結合の有無を取得し、または設定します。
        /// </summary>
        bool IsCombined { get; set; }
    }
}
