using System.Collections.Generic;
using System.Linq;

namespace Draverio.Common.Extentions
{
    public static class EnumerableExtentions
    {
        /// <summary>
        /// The number of elements, or 0 for a null sequence.
        /// </summary>
        public static int CountOrDefault<T>(this IEnumerable<T> source)
        {
            return source?.Count() ?? 0;
        }
    }
}
