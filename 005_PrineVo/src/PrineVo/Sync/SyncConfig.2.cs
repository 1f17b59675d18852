/*
 * Keeps system settings from S00T_HeThong, MaTS to GiaTri, in a static case-insensitive
 * dictionary. It is loaded on first access of Store and replaced wholesale by ClearCache. Both
 * loads run under one lock and build a new dictionary before swapping it in. A failed query yields
 * an empty store, which the next Store access treats as not loaded and retries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LiteDB;
using NLog;

namespace PrineVo.Sync;
[Serializable]
public class RowConfig
{
    public string MaTS { get; set; }
    public string GiaTri { get; set; }
}

public static class SyncConfig
{
    private static readonly Logger log = LogManager.GetLogger("SyncConfig");
    private static readonly object _lock = new object();

    private static Dictionary<string, string> _store = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    public static Dictionary<string, string> Store
    {
        get
        {
            // Emptiness doubles as the not-loaded marker, so a table with no rows is queried again
            // on every access.
            if (_store.Count == 0)
            {
                InitStore();
            }
            return _store;
        }
    }

    private static IEnumerable<RowConfig> FetchFromDb()
    {
        var run = DateTime.Now;
        try
        {
            var sql = @"SELECT MaTS, GiaTri FROM S00T_HeThong WITH (NOLOCK)";
            return Db.Query<RowConfig>(sql);
        }
        catch (Exception ex)
        {
            log.Error("Load tsht error: {0}", ex.Message);
            // Errors are logged and turned into an empty result, so callers never see the
            // exception.
            return Enumerable.Empty<RowConfig>();
        }
        finally
        {
            var du = DateTime.Now - run;
            log.Info("Load tsht in {0}.{1}", du.Seconds, du.Milliseconds);
        }
    }

    public static Dictionary<string, string> InitStore()
    {
        lock (_lock)
        {
            // Re-checked inside the lock so that concurrent first accesses query only once.
            if (_store.Count > 0) return _store;
            try
            {
                var rows = FetchFromDb();
                var dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var r in rows)
                {
                    // Empty keys are dropped, and keys differing only by case keep the last value.
                    if (!string.IsNullOrEmpty(r.MaTS))
                        dict[r.MaTS] = r.GiaTri;
                }
                _store = dict;
            }
            catch (Exception ex)
            {
                log.Error("Error load tsht: {0}", ex.Message);
            }
            return _store;
        }
    }

    public static void ClearCache()
    {
        lock (_lock)
        {
            try
            {
                var rows = FetchFromDb();
                var dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var r in rows)
                {
                    if (!string.IsNullOrEmpty(r.MaTS))
                        dict[r.MaTS] = r.GiaTri;
                }
                // Callers still holding the previous dictionary from Store keep reading the old
                // values.
                _store = dict;
            }
            catch (Exception ex)
            {
                log.Error("ClearCache error: {0}", ex.Message, ex);
            }
        }
    }
}
