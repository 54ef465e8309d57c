using System.Collections.Specialized;
using Draverio.Common.Collection;
using Draverio.Common.CAD.Shapes;

namespace Draverio.Common.CAD.Shapes
{
    /// <summary>
    /// CADの互換グループを格納するインターフェースです。
    /// </summary>
    public interface ICADTransformGroupCollection : ICADObject, IQObserveList<ICADTransformGroup>, INotifyCollectionChanged
    {
        /// <summary>
        /// 格納物を清掃する機能のショートカットです。
        /// </summary>
        void Clear();

        /// <summary>
        /// 格納に指定の物体を追加する機能のショートカットです。
        /// </summary>
        /// <param name="group">物体。</param>
        void Add(ICADTransformGroup group);

        /// <summary>
        /// 格納物から最後の物を削除する機能のショートカットです。
        /// </summary>
        void RemoveLast();
    }
}
