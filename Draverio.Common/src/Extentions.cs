using System.Collections.Generic;

namespace Draverio.Common.Extentions
{
    public static class CollectionExtentions
    {
        /// <summary>
        /// The number of items, or 0 for a null collection.
        /// </summary>
        public static int CountOrDefault<T>(this ICollection<T> collection)
        {
            return collection?.Count ?? 0;
        }
    }
}
