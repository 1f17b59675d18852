/*
 * Helpers for splitting lists into chunks, creating string lists and sets, and adding several
 * strings at once.
 */
using System.Collections.Generic;
using System.Linq;

namespace PrineVo
{
    public static class Lists
    {
        /// <summary>
        /// Groups items by index / chunkSize. Five items with a chunkSize of 2 give [a,b], [c,d],
        /// [e]. A chunkSize of 0 throws DivideByZeroException.
        /// </summary>
        public static List<List<T>> Partition<T>(this List<T> values, int chunkSize)
        {
            return values.Select((x, i) => new { Index = i, Value = x })
                .GroupBy(x => x.Index / chunkSize)
                .Select(x => x.Select(v => v.Value).ToList())
                .ToList();
        }

        public static List<string> New(params string[] items)
        {
            return new List<string>(items);
        }
        public static HashSet<string> NewSet()
        {
            return new HashSet<string>();
        }
        public static List<string> Of(params string[] items)
        {
            return items.ToList();
        }

        /// <summary>
        /// One shared instance, so anything added to it is seen by every user.
        /// </summary>
        public static readonly List<string> EmptyList = new List<string>();

        public static void Adds(this List<string> list, params string[] items)
        {
            foreach (var t in items)
            {
                list.Add(t);
            }
        }
    }
}
