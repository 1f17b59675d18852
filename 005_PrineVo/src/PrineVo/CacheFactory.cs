using System;
using System.Collections.Concurrent;
using System.Data;
using System.Linq;

namespace PrineVo
{
    /// <summary>
    /// Group of cached lookup lists; Invalidate drops every list of one group at once.
    /// </summary>
    public enum Topic
    {
        Items,
        People,
        Documents,
        Costs,
        Tables,
        Warehouses,
        MaCDSX
    }

    /// <summary>
    /// Caches the code/name lists behind combos and lookups, per Topic and per query text with its
    /// arguments. A bare name (no spaces) runs as a stored procedure with the arguments; any other
    /// text, including "proc 'a','b'" and "exec ...", runs as a query batch. Callers get a copy, so
    /// editing a returned table never changes the cache.
    /// </summary>
    public static class CacheFactory
    {
        private static readonly ConcurrentDictionary<Topic, ConcurrentDictionary<string, DataTable>> caches =
            new ConcurrentDictionary<Topic, ConcurrentDictionary<string, DataTable>>();

        public static DataTable FetchTable(Topic topic, string sql, params object[] args)
        {
            if (string.IsNullOrWhiteSpace(sql)) return new DataTable();
            // Parameter names, types and values all go into the key, so two calls share an entry
            // only when every argument prints the same.
            string key = sql;
            if (args != null && args.Length > 0)
                key += "|" + string.Join("|", args.Select(a => a == null ? "<null>" : a.ToString()));

            var cache = caches.GetOrAdd(topic, t => new ConcurrentDictionary<string, DataTable>());
            if (!cache.TryGetValue(key, out var table))
            {
                var text = sql.Trim();
                bool isProcName = text.IndexOfAny(new[] { ' ', '\t', '\r', '\n' }) < 0;
                table = isProcName ? Db.ProcReturnTable(text, args) : Db.QueryReturnTable(sql, args);
                if (table == null) return new DataTable();
                cache[key] = table;
            }
            lock (table)
            {
                return table.Copy();
            }
        }

        /// <summary>
        /// Forgets the lists of one topic; the next FetchTable reads the database again.
        /// </summary>
        public static void Invalidate(Topic topic)
        {
            if (caches.TryGetValue(topic, out var cache)) cache.Clear();
        }
    }
}
