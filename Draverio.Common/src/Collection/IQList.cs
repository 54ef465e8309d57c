namespace Draverio.Common.Collection
{
    /// <summary>
    /// 読取専用のリストの機能を提供するインターフェースです。
    /// </summary>
    /// <typeparam name="T">要素の型。</typeparam>
    public interface IQList<T>
    {
        /// <summary>
        /// 要素の件数を取得します。
        /// </summary>
        int Count { get; }

        /// <summary>
        /// 指定位置の要素を取得します。
        /// </summary>
        /// <param name="id">位置。</param>
        /// <returns>要素。</returns>
        T this[int id] { get; }
    }
}
