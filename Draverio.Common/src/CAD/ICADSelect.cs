using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Collection;

namespace Draverio.Common.CAD
{
    /// <summary>
    /// 編集機能が操作する選択リストを提供します。
    /// </summary>
    public interface ICADSelect : IQObserveList<ICADObject>, INotifyCollectionChanged
    {
        /// <summary>
        /// 変更保留状態を取得し、または設定します。
        /// </summary>
        bool IsFrozen { get; set; }

        /// <summary>
        /// 指定の物体を含むか取得します。
        /// </summary>
        /// <param name="obj">物体。</param>
        /// <returns>含むか。</returns>
        bool Contains(ICADObject obj);

        /// <summary>
        /// 選択リストを清掃します。
        /// </summary>
        void Clear();

        /// <summary>
        /// 指定の物体を追加します。
        /// </summary>
        /// <param name="obj">物体。</param>
        void Add(ICADObject obj);

        /// <summary>
        /// クリック位置数値を一括で変更します。
        /// </summary>
        /// <param name="objs">複数物体。</param>
        void AddMultiply(IEnumerable<ICADObject> objs);

        /// <summary>
        /// 全ての物体の外観図形を更新します。
        /// </summary>
        void UpdateAllShapes();

        /// <summary>
        /// 全ての物体のクリック位置を更新します。
        /// </summary>
        void UpdateAllMousePoints();
    }
}
