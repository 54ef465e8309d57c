/*
 * Adds two IDictionary extension helpers. One reads a key's value, or inserts a given value when
 * the key is absent. The other removes a key only when its stored value equals a given one. Both
 * call TryGetValue before changing the dictionary, and both turn an exception from that lookup
 * into a default result instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Draverio.Common.Collection
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// 辞書内の指定したキーに値が存在する場合、その値を取得します。<br/>
        /// 存在しない場合は指定したキーに対して指定した値をセットし、その値を取得します。
        /// </summary>
        /// <typeparam name="TKey">キーの型です。</typeparam>
        /// <typeparam name="TValue">値の型です。</typeparam>
        /// <param name="dict">辞書です。</param>
        /// <param name="key">キーです。</param>
        /// <param name="value">値です。</param>
        /// <returns>取得できたか、代入できた場合は指定した値、それ以外は初期値を返します。</returns>
        public static TValue GetOrAdd<TKey, TValue>
            ( this IDictionary<TKey, TValue> dict
            , TKey key
            , TValue value
            )
        {
            var ret = default(TValue);

            try
            {
                // Example: on an empty dictionary GetOrAdd(k, 5) stores and returns 5. A later
                // GetOrAdd(k, 9) returns 5 and leaves the stored value unchanged.
                if (!dict.TryGetValue(key, out ret))
                {
                    dict.Add(key, value);
                    return value;
                }

                return ret;
            }
            catch (Exception)
            {
                // Any exception, such as one the dictionary raises for a null key, yields
                // default(TValue). A default result therefore does not prove the key was absent or
                // that anything was added.
                return default(TValue);
            }
        }

        /// <summary>
        /// 指定したキーと値を削除します。<br/>
        /// 現在キーに格納されている値と等しくない場合はなにもしません。
        /// </summary>
        /// <typeparam name="TKey">キーの値です。</typeparam>
        /// <typeparam name="TValue">値の型です。</typeparam>
        /// <param name="dict">辞書です。</param>
        /// <param name="key">キーです。</param>
        /// <param name="value">値です。</param>
        /// <returns>キーが存在し、値が格納されている場合 true 、それ以外は false です。</returns>
        public static bool RemoveIfIs<TKey, TValue>
            ( this IDictionary<TKey, TValue> dict
            , TKey key
            , TValue value
            )
        {
            var currentvalue = default(TValue);
            try
            {
                // A missing key returns false without touching the dictionary.
                if (!dict.TryGetValue(key, out currentvalue))
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                // Compares with the stored value's Equals, so reference types match by their own
                // Equals override or else by reference.
                if (!currentvalue.Equals(value))
                {
                    return false;
                }
            }
            catch (Exception)
            {
            }

            // Remove is outside any try, so an exception it raises reaches the caller.
            dict.Remove(key);
            return true;
        }
    }
}
