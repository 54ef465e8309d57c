using System.Collections.Generic;

namespace System
{
    public static class ListExtensions
    {
        /// <summary>
        /// Moves the item at oldIndex so that it ends up at newIndex.
        /// </summary>
        public static void Move<T>(this IList<T> list, int oldIndex, int newIndex)
        {
            T item = list[oldIndex];
            list.RemoveAt(oldIndex);
            list.Insert(newIndex, item);
        }
    }
}
