using System.Collections.Specialized;

namespace Draverio.Common.Collection
{
    /// <summary>
    /// 変更を通知する読取専用のリストの機能を提供するインターフェースです。
    /// </summary>
    /// <typeparam name="T">要素の型。</typeparam>
    public interface IQObserveList<T> : IQList<T>, INotifyCollectionChanged
    {
    }
}
