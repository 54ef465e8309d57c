/*
 * Extension helpers for lists and sequences: finding a free name by appending _1, _2 and so on to
 * a base name, disposing or cloning every item, and letting foreach walk an IQList. The IQList and
 * List overloads of GetUniqueName both end in the IList overload. The IQList one gets there by
 * wrapping the list in a read-only QListFace. Cloning is lazy, so clones are made only as the
 * result is enumerated, and made again on each enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Draverio.Common.Collection
{
    public static class IQListExtensions
    {
        public static string GetUniqueName<T>
            ( this IQList<T> list
            , string _basename
            , Func<T, string> _getname
            , T _this = default(T)
            )
        {
            // QListFace implements IList<T>, so overload resolution picks the IList version here
            // rather than calling this method again.
            return GetUniqueName(new QListFace<T>(list), _basename, _getname, _this);
        }
        public static string GetUniqueName<T>
            ( this List<T> list
            , string _basename
            , Func<T, string> _getname
            , T _this = default(T)
            )
        {
            // The cast makes the IList overload win over the IEnumerable one.
            return GetUniqueName((IList<T>)list, _basename, _getname, _this);
        }
        public static string GetUniqueName<T>
            ( this IList<T> list
            , string _basename
            , Func<T, string> _getname
            , T _this = default(T)
            )
        {
            var name = _basename;
            var id = 0;
            // Rescans the whole list after each rename until a full pass finds no clash. A pass
            // that ends with i equal to Count means no item holds the current name. Example: with
            // names a and a_1 and base a, the first pass gives a_1, the second gives a_2, and a_2
            // is returned.
            for (var i = 0; i < list.Count;)
            {
                for (i = 0; i < list.Count; i++)
                {
                    var item = list[i];
                    // Null items, items equal to default(T) and the item given as _this are
                    // skipped, so renaming an item never clashes with its own current name.
                    if (item != null && !item.Equals(default(T)))
                    {
                        item = list[i];
                        if (!item.Equals(_this)
                            && _getname(list[i]).Equals(name)
                            )
                        {
                            break;
                        }
                    }
                }

                if (i < list.Count)
                {
                    name = string.Format("{0}_{1}", _basename, ++id);
                }
            }

            return name;
        }
        public static string GetUniqueName<T>
            ( this IEnumerable<T> list
            , string _basename
            , Func<T, string> _getname
            , T _this = default(T)
            )
        {
            var name = _basename;
            var id = 0;
            // b records whether the current name clashed during this pass. Each pass enumerates
            // the sequence again, so it must give the same items each time.
            for (var b = true; b;)
            {
                b = false;
                foreach (var item in list)
                {
                    if (item != null
                        && !item.Equals(default(T))
                        && !item.Equals(_this)
                        && _getname(item).Equals(name)
                        )
                    {
                        b = true;
                        break;
                    }
                }

                if (b)
                {
                    name = string.Format("{0}_{1}", _basename, ++id);
                }
            }

            return name;
        }

        /// <summary>
        /// Calls Dispose on every item without a null check, unlike the IQList overload below,
        /// which skips null items.
        /// </summary>
        public static void Dispose<T>(this IEnumerable<T> objects)
            where T : IDisposable
        {
            foreach (var item in objects)
            {
                item.Dispose();
            }
        }

        /// <summary>
        /// Lets foreach walk an IQList in index order.
        /// </summary>
        public static IEnumerator<T> GetEnumerator<T>(this IQList<T> list)
        {
            // Count is read at each step, so items added during the walk are visited too.
            for (int i = 0; i < list.Count; i++)
                yield return list[i];
        }

        public static void Dispose<T>(this IQList<T> objects)
            where T : IDisposable
        {
            for (int i = 0; i < objects.Count; i++)
            {
                var item = objects[i];
                if (item != null)
                {
                    item.Dispose();
                }
            }
        }

        public static IEnumerable<T> Clone<T>(this IEnumerable<T> objects)
            where T : ICloneable
        {
            foreach (var item in objects)
            {
                // A null item yields default(T) instead of throwing.
                yield return (T)item?.Clone();
            }
        }
    }
}
