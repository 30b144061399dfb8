using System.Collections.Generic;
using System.Linq;

namespace RALBEREN.CodeData
{
    /// <remarks>In RALBEREN.CodeData, so that the 12-lead screen finds it without a using.</remarks>
    public static class CollectionExtensions
    {
        /// <summary>True when the collection is there and holds at least one item.</summary>
        public static bool HasItems<T>(this IEnumerable<T> items)
        {
            return items != null && items.Any();
        }
    }
}
