/*
 * Contract for a named region of DataTables stored under string keys and associated with a
 * DbTable. Update takes a version number and returns a long. Invalidate works per table, and Meta
 * lists CacheMeta entries.
 */
using System.Data;
using System.Collections.Generic;
using PrineVo;
using PrineVo.Module.DataCache;

namespace TalriRo.Modules.DataCache
{
    public interface ICache
    {
        bool ClearOnStart { get; }
        string Region { get; }

        void InitCache();
        long Update(DbTable table, string key, long version);
        void Clear();
        DataTable Get(string key);
        void Set(DbTable table, string key, DataTable dt);

        List<CacheMeta> Meta { get; }
        void Invalidate(DbTable table);
    }
}
