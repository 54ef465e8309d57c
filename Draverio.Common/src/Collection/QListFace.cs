/*
 * Wraps an IQList<T> so it can be passed to code that expects the standard list interfaces,
 * including the non-generic IList and ICollection. Reads go to the wrapped list. Every mutating
 * member does nothing or reports failure, and none of them throws. When the wrapped list also
 * implements IQObserveList<T>, its change events are raised again with the face as sender, until
 * Dispose unsubscribes and drops the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Draverio.Common.Collection
{
    /// <summary>
    /// IList抽象クラスをコピーした読取専用のラッパークラスです。<br/>
    /// 親となるコレクションが変更された場合はイベントを発生させます。<br/>
    /// WCFで通信可能にする側はリスト以外の IList の拡張メソッドを呼び出さないでください。
    /// </summary>
    /// <typeparam name="T">格納対象の型です。</typeparam>
    public class QListFace<T>
        : IList<T>
        , ICollection<T>
        , IEnumerable<T>
        , IEnumerable
        , IList
        , ICollection
        , IDisposable
        , INotifyCollectionChanged
    {
        /// <summary>
        /// リストコピー参照先のコレクションです。
        /// </summary>
        IQList<T> core;

        /// <summary>
        /// コレクションが変更された場合に発生するイベントです。
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// リストコピー参照を行います。
        /// </summary>
        /// <param name="_core">参照先のコレクション</param>
        public QListFace(IQList<T> _core)
        {
            this.core = _core;

            // Only an IQObserveList core is subscribed to; a plain IQList core never makes this
            // face raise CollectionChanged. The handler keeps the face reachable from the core
            // until Dispose removes it.
            if (this.core is IQObserveList<T>)
            {
                var corec = (this.core as IQObserveList<T>);
                corec.CollectionChanged += OnCollectionChanged;
            }
        }

        /// <summary>
        /// 内部で保持しているリストへの参照を削除し、変更イベントの転送を解除します。
        /// </summary>
        public void Dispose()
        {
            if (this.core is IQObserveList<T>)
            {
                var corec = (this.core as IQObserveList<T>);
                corec.CollectionChanged -= OnCollectionChanged;
            }

            // With core null, Count is 0, the indexer returns default(T), and new enumerators
            // yield nothing.
            this.core = null;
        }


        /// <summary>
        /// 参照リストを取得します。
        /// </summary>
        public IQList<T> Core { get { return this.core; } }

        /// <summary>
        /// リストに格納されているオブジェクトの数を取得します。
        /// </summary>
        public int Count { get { return this.core?.Count ?? 0; } }
        /// <summary>
        /// このフェイスリストが読み取り専用かどうかを取得します。<br/>
        /// 常に true 、書き込みはできません。
        /// </summary>
        public bool IsReadOnly { get { return true; } }
        /// <summary>
        /// Fixed size together with read-only tells IList consumers that items can be neither added
        /// nor removed.
        /// </summary>
        bool IList.IsFixedSize { get { return true; } }
        object ICollection.SyncRoot { get { return null; } }
        bool ICollection.IsSynchronized { get { return false; } }

        /// <summary>
        /// Writes through the non-generic indexer are ignored. Reads go through the typed indexer
        /// and are boxed.
        /// </summary>
        object IList.this[int index] { get { return this[index]; } set { } }
        /// <summary>
        /// 読み込み専用のプロパティです。<br/>
        /// 配列において指定したインデックスに格納された値を取得します。
        /// </summary>
        /// <param name="index">取得したい値のインデックスです。</param>
        /// <returns>参照元リストが無い場合は初期値、有効なインデックスが指定されていない場合は例外が発生します。<br/>それ以外は格納されている値を返します。</returns>
        public T this[int index]
        {
            get
            {
                if (this.core == null)
                {
                    return default(T);
                }

                return this.core[index];
            }
            // Writes are silently ignored.
            set { }
        }

        /// <summary>
        /// Linear scan using each stored item's Equals. Stored nulls never match, so a null is
        /// never found even if the core holds one.
        /// </summary>
        public int IndexOf(T item)
        {
            if (this.core == null)
            {
                return -1;
            }

            for (int i = 0; i < this.core.Count; i++)
            {
                var thisitem = this.core[i];
                if (thisitem != null && thisitem.Equals(item))
                {
                    return i;
                }
            }
            return -1;
        }

        int IList.IndexOf(object item)
        {
            // Arguments that are not a T, including null, return -1.
            if (!(item is T))
            {
                return -1;
            }
            return IndexOf((T)item);
        }

        /// <summary>
        /// Insert, RemoveAt, Add and Clear do nothing and throw nothing, so the face stays
        /// read-only without breaking callers.
        /// </summary>
        public void Insert(int index, T item)
        {
        }

        void IList.Insert(int index, object item)
        {
            if (item is T)
            {
                Insert(index, (T)item);
            }
        }

        public void RemoveAt(int index)
        {
        }

        public void Add(T item)
        {
        }

        public void Clear()
        {
        }

        /// <summary>
        /// Built on IndexOf, so it shares its rule that null is never found.
        /// </summary>
        public bool Contains(T item)
        {
            return this.IndexOf(item) >= 0;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            if (this.core == null)
            {
                return;
            }

            // Copies only as many items as fit and throws nothing when the array is too short.
            // Example: with 5 items, an array of length 4 and arrayIndex 1, items 0 to 2 land in
            // slots 1 to 3.
            for (int i = arrayIndex; i < array.Length && i - arrayIndex < this.core.Count; i++)
            {
                array[i] = this.core[i - arrayIndex];
            }
        }

        /// <summary>
        /// Always false, since nothing is ever removed.
        /// </summary>
        public bool Remove(T item)
        {
            return false;
        }

        public IEnumerator<T> GetEnumerator()
        {
            // The enumerator keeps the core it was given, so disposing the face later does not
            // stop an enumeration already in progress.
            return new QListEnum<T>(this.core);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new QListEnum<T>(this.core);
        }

        /// <summary>
        /// -1 reports that nothing was added.
        /// </summary>
        int IList.Add(object value)
        {
            return -1;
        }

        bool IList.Contains(object value)
        {
            // Values that are not a T, including null, are never contained.
            if (!(value is T))
            {
                return false;
            }

            return Contains((T)value);
        }

        void IList.Remove(object value)
        {
        }

        void ICollection.CopyTo(Array array, int index)
        {
            // Goes through this face's Count and indexer, and stops at the end of the array or of
            // the list, whichever comes first.
            for (int i = index; i < array.Length; i++)
            {
                if (i - index >= Count)
                {
                    break;
                }

                array.SetValue(this[i - index], i);
            }
        }

        /// <summary>
        /// Raises the core's event again with the face as sender, so listeners see the face rather
        /// than the core.
        /// </summary>
        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                // If any handler throws NotSupportedException, the remaining handlers in that
                // invocation are skipped.
                this.CollectionChanged?.Invoke(this, e);
            }
            catch (NotSupportedException)
            {
                // The event is then raised again to every handler as Reset, which tells listeners
                // to re-read the whole list. Handlers that ran before the one that threw receive
                // both notifications. Other exception types reach the core's caller.
                this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }
    }
}
