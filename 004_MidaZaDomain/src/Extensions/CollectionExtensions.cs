/*
 * Null-tolerant helpers for collections: AddNotNull skips default values, EmptyIfNull lets callers
 * enumerate a null sequence, and IsNullOrEmpty treats null and empty alike.
 */
#region using

using System.Collections.Generic;
using System.Linq;

#endregion

namespace MidaZa.Domain.Extensions
{
    public static class CollectionExtensions
    {
        #region Method

        public static void AddNotNull<T>(this ICollection<T> collection, T entity)
        {
            // Compares against default(T), so for value types a zero or default struct is skipped
            // too, not only null.
            if (EqualityComparer<T>.Default.Equals(entity, default)) return;

            collection.Add(entity);
        }

        public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> enumerable)
        {
            return enumerable ?? Enumerable.Empty<T>();
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
        {
            if (enumerable is null)
                return true;

            // Counts are read directly so ICollection inputs are not enumerated; other sequences
            // go through Any, which pulls at most one item.
            if (enumerable is ICollection<T> collection)
                return collection.Count < 1;

            return !enumerable.Any();
        }

        #endregion
    }
}
