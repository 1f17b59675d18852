/*
 * Keeps the S00T_HeThong table as a static dictionary that maps MaTS to GiaTri. Store fills it
 * lazily through the singleton Self when it is empty. ClearCache empties it and reloads it. Sync,
 * called from the inherited DoSync, swaps in a newly built dictionary. All three paths share the
 * static _store field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;

namespace PrineVo.Sync
{
    public class SyncConfig : SyncAllAdapter<RowConfig>
    {
        public static SyncConfig Self { get; } = new SyncConfig();

        /// <summary>
        /// An empty dictionary counts as not loaded, so if the table has no rows it is queried
        /// again on every Store access.
        /// </summary>
        private static Dictionary<string, string> _store = new Dictionary<string, string>();

        public SyncConfig()
            : base(SyncEntityInfo.WithNoSyncTable("S00T_HeThong", "MaTS", typeof(RowConfig)) )
        {
        }

        public static Dictionary<string, string> Store
        {
            get
            {
                Self.InitStore();
                return _store;
            }
        }
        public override IEnumerable<RowConfig> GetList(SyncContext ctx)
        {
            return FetchFromDb();
        }

        private IEnumerable<RowConfig> FetchFromDb()
        {
            var dstime = DateTime.Now;
            try
            {
                var sql = "select MaTS,GiaTri from S00T_HeThong";
                
                return Db.Query<RowConfig>(sql); 
            }
            catch (Exception ex)
            {
                log.Error("Load tshr error: {0}", ex.Message);
                // On failure the caller gets an empty list, which leaves InitStore with an empty
                // store that it retries on the next access.
                return new List<RowConfig>();
            }
            finally
            {
                var span = DateTime.Now - dstime;
                log.Info("Load tsht in {0}.{1}", span.Seconds, span.Milliseconds);
            }
        }

        private Dictionary<string, string> InitStore()
        {
            if (_store.Count > 0)
                return _store;
            try
            {
                var items = FetchFromDb().ToList();
                // ToDictionary throws on a duplicate or null MaTS. The catch below logs the error
                // and keeps the previous _store.
                _store = items.ToDictionary(k => k.MaTS, v => v.GiaTri);
            }
            catch (Exception ex)
            {
                log.Error("Error load tsht {0}", ex.Message);
            }
            return _store;
        }

        public void ClearCache()
        {
            try
            {
                // The store must be cleared first, because InitStore returns early whenever the
                // store is non-empty.
                _store.Clear();
                InitStore();
            }
            catch (Exception ex)
            {
                log.Error("ClearCache {0}", ex.Message, ex);
            }
        }

        public override void Sync(SyncContext ctx)
        {
            var items = FetchFromDb().ToList();
            // Unlike InitStore, nothing catches here, so a duplicate key propagates to DoSync;
            // the old store then stays in place.
            _store = items.ToDictionary(k => k.MaTS, v => v.GiaTri);
        }
    }

    [Serializable]
    public class RowConfig : IRow
    {
        [LiteDB.BsonId]
        public string MaTS { get; set; }
        public string GiaTri { get; set; }
    }
}
