/*
 * Keeps a local LiteDB cache of rows of type T for one server entity and coordinates background
 * refreshes of it. The constructors build the entity description and a logger. The Database
 * property opens the per-entity LiteDB file on first use, and Collection, Total, Local, Upsert and
 * the delete helpers all go through it. SyncNow runs the subclass's DoSync on a background task,
 * and the syncing and pendingSyncRequest counters fold overlapping requests into a follow-up run.
 * FindById reads the cache first and falls back to FindByKeyInDb, writing any hit back. Key
 * strings are converted to the id property's type, found once per T by reflection, before each
 * lookup or delete.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using TalriRo;
using LiteDB;
using NLog;

namespace PrineVo.Sync
{
    /// <summary>
    /// T is both the stored LiteDB document type and the row type returned by FindById.
    /// </summary>
    public abstract class BaseSyncAdapter<T> where T : IRow, new()
    {
        protected Logger log;
        /// <summary>
        /// Static, so it is shared by every adapter over the same T; each constructor overwrites
        /// it, leaving the last constructed instance.
        /// </summary>
        protected static object self;
        /// <summary>
        /// Number of SyncNow calls that arrived while a run was active; it is set back to 0
        /// whenever a run starts.
        /// </summary>
        int pendingSyncRequest = 0;
        /// <summary>
        /// 1 from the moment SyncNow claims a run until that run's finally block, 0 otherwise;
        /// changed only through Interlocked calls.
        /// </summary>
        int syncing = 0;
        /// <summary>
        /// Becomes 1 once a count failure is logged, so repeated failures log a single error until
        /// a count succeeds again.
        /// </summary>
        private int cacheCountFailureLogged = 0;

        /// <summary>
        /// Static per closed generic type, so the reflection search runs once per T; a null
        /// idProperty after the check is a valid cached result.
        /// </summary>
        private static bool checkedIdProperty = false;
        private static readonly object idLock = new object();

        /// <summary>
        /// The table name must parse to an EntityTableType, or SyncEntityInfo throws
        /// ArgumentException; the entity is marked as having a sync_ table.
        /// </summary>
        protected BaseSyncAdapter(string table, string primaryColumn)
        {
            Entity = SyncEntityInfo.WithSyncTable(table, primaryColumn, typeof(T));
            self = this;
            log = LogManager.GetLogger($"[{Entity.RowType.Name}]");
        }

        protected BaseSyncAdapter(SyncEntityInfo entity)
        {
            Entity = entity;
            self = this;
            log = LogManager.GetLogger($"[{Entity.RowType.Name}]");
        }

        public SyncEntityInfo Entity { get; }

        public EntityTableType EntityType => Entity.EntityType;

        /// <summary>
        /// Derived from the entity, "sync_" plus the table name.
        /// </summary>
        protected string SyncTableName => Entity.GetSyncTable();

        protected abstract long GetRemoteTotal();

        protected abstract RemoteTopic GetRemoteState();

        /// <summary>
        /// Both the entity's own switch and the processor's global cache flag must be on; when off,
        /// FindById skips the cache.
        /// </summary>
        public virtual bool AllowSync => Entity.AllowSync && SyncManager.Processor.CacheEnabled;

        private LiteDatabase database;

        /// <summary>
        /// The database name is the lowercased EntityType name, so an entity type named Foo opens
        /// "foo".
        /// </summary>
        public LiteDatabase Database
        {
            get
            {
                if (database == null)
                {
                    database = LocalDbs.GetDatabase(Entity.EntityType.ToString().ToLower());
                }
                return database;
            }
        }

        /// <summary>
        /// Returns 0 on any failure, so callers see a broken cache the same as an empty one.
        /// </summary>
        public virtual int Total
        {
            get
            {
                try
                {
                    int result = Database.GetCollection<T>().Count();
                    // Clearing the flag after a success lets the next failure be logged again.
                    Interlocked.Exchange(ref cacheCountFailureLogged, 0);
                    return result;
                }
                catch (Exception ex)
                {
                    // Exchange returns the old value, so only the change from 0 to 1 writes the
                    // error.
                    if (Interlocked.Exchange(ref cacheCountFailureLogged, 1) == 0)
                    {
                        log.Error("Unable to count LiteDB cache for {0}. Cache will be treated as unavailable. {1}",
                            Entity.TableName, ex);
                    }
                    return 0;
                }
            }
        }

        private static PropertyInfo idProperty;

        /// <summary>
        /// Invoked only from SyncNow's background task; exceptions it throws are caught and logged
        /// there.
        /// </summary>
        protected abstract void DoSync();

        public bool IsSyncing => syncing > 0 || pendingSyncRequest > 0;

        /// <summary>
        /// The first property from GetProperties that has BsonId, is named Id, or is named after T
        /// plus Id matches, compared case-insensitively; for a type Order, ORDERID qualifies. The
        /// flag is read once without the lock and checked again inside it.
        /// </summary>
        private static PropertyInfo GetIdProperty()
        {
            if (checkedIdProperty)
                return idProperty;

            lock (idLock)
            {
                if (!checkedIdProperty)
                {
                    var props = typeof(T).GetProperties();
                    idProperty = props.FirstOrDefault(p =>
                        (p.GetCustomAttributes(typeof(BsonIdAttribute), true).Any()
                        || p.Name.Equals("Id", StringComparison.OrdinalIgnoreCase)
                        || p.Name.Equals(typeof(T).Name + "Id", StringComparison.OrdinalIgnoreCase)));
                    // Set even when nothing matched, so a null result is cached too.
                    checkedIdProperty = true;
                }
                return idProperty;
            }
        }

        /// <summary>
        /// LiteDB names this collection after T's type name, the same name Resync clears when
        /// RowType is T.
        /// </summary>
        public virtual ILiteCollection<T> Collection => Database.GetCollection<T>();

        /// <summary>
        /// Keyed by the numeric entity type; reading it when no record exists writes one with
        /// offset 0.
        /// </summary>
        public LocalTopic Local
        {
            get
            {
                var topic = Database.GetCollection<LocalTopic>().FindById((int)Entity.EntityType);
                if (topic == null)
                {
                    log.Debug("Save local when emtpy offset");
                    topic = SaveLocal(0);
                }
                return topic;
            }
        }

        /// <summary>
        /// Replaces the whole offset record for this entity.
        /// </summary>
        public LocalTopic SaveLocal(long offset)
        {
            var topic = new LocalTopic { LastOffset = offset, TopicID = (int)Entity.EntityType };
            Database.GetCollection<LocalTopic>().Upsert(topic);
            return topic;
        }

        /// <summary>
        /// Clears every cached row and resets the offset to 0, so the next DoSync starts from the
        /// beginning.
        /// </summary>
        public void Resync()
        {
            log.Info("Delele all rows");
            Database.GetCollection(Entity.RowType.Name, BsonAutoId.ObjectId).DeleteAll();
            SaveLocal(0);
        }

        public void SyncNow()
        {
            // While a run is active, a new request is only counted. The running sync's finally
            // block then starts one follow-up run for any number of queued requests. The caller
            // tries once more, in case the run ended before the count was seen.
            if (Interlocked.CompareExchange(ref syncing, 1, 0) != 0)
            {
                // Run A is active; call B raises the count to 1 and returns; A's finally sets
                // syncing to 0, sees 1 and calls SyncNow, which claims the run and resets the
                // count.
                Interlocked.Increment(ref pendingSyncRequest);
                if (Interlocked.CompareExchange(ref syncing, 1, 0) != 0)
                {
                    return;
                }
            }
            if (pendingSyncRequest >= 0)
            {
                pendingSyncRequest = 0;
            }

            Utils.Run(() => {
                try {
                    DoSync();
                }
                catch (Exception ex)
                {
                    // Errors are logged with the thread id and not rethrown, so the finally block
                    // still releases the run.
                    log.Error("[SyncNow-{0}] {1}", Thread.CurrentThread.ManagedThreadId, ex.Message);
                }
                finally {
                    // Released before the pending check so that the nested SyncNow call can claim
                    // the run.
                    Interlocked.Decrement(ref syncing);
                    if (pendingSyncRequest > 0)
                    {
                        log.Info("[SyncNow-{0}] Pending sync {1}", Thread.CurrentThread.ManagedThreadId, pendingSyncRequest);
                        SyncNow();
                    }
                }
            });
        }

        public void Clean() => Resync();

        /// <summary>
        /// A cache miss, or a disabled cache, falls through to FindByKeyInDb; the base version of
        /// that returns default, so the result is then default.
        /// </summary>
        public virtual T FindById(string id)
        {
            T item = default;

            if (AllowSync)
            {
                item = FindByKeyInCache(id);
            }

            if (item == null)
            {
                item = FindByKeyInDb(id);
                if (AllowSync && item != null)
                {
                    // A row fetched from the server is written to the cache so the next lookup
                    // hits it.
                    Upsert(new List<T> { item });
                }
            }
            return item;
        }

        /// <summary>
        /// A null sequence does nothing; with a string id property, null items and items with an
        /// empty id are dropped before writing.
        /// </summary>
        public virtual void Upsert(IEnumerable<T> items)
        {
            if (items == null) return;

            var idProp = GetIdProperty();
            if (idProp != null && idProp.PropertyType == typeof(string))
            {
                items = items.Where(item =>
                {
                    if (item == null) return false;
                    var id = idProp.GetValue(item) as string;
                    return !string.IsNullOrEmpty(id);
                });
            }
            
            // The lazy filter runs once here; an empty result skips the database.
            var list = items.ToList();
            if (list.Count == 0)
            {
                return;
            }

            try
            {
                Database.GetCollection<T>().Upsert(list);
            }
            catch (InvalidCastException ex)
            {
                // A cast error is taken as stored keys of another type: the collection is wiped,
                // the offset reset, and the batch written again; a second failure propagates.
                log.Warn("LiteDB collection '{0}' appears to be corrupted with mismatched key types. Resyncing collection. Error: {1}", typeof(T).Name, ex.Message);
                Resync();
                Database.GetCollection<T>().Upsert(list);
            }
        }

        /// <summary>
        /// Skips null or empty ids and duplicates and returns how many rows were removed;
        /// ["7","7",""] tries "7" once and returns 1 if it existed.
        /// </summary>
        protected int DeleteLocalByIds(IEnumerable<string> ids)
        {
            if (ids == null) return 0;
            int deleted = 0;
            foreach (var id in ids.Where(x => !string.IsNullOrEmpty(x)).Distinct())
            {
                if (DeleteLocalById(id))
                {
                    deleted++;
                }
            }
            return deleted;
        }

        /// <summary>
        /// Returns false for an unconvertible id or a failed delete, logging the error instead of
        /// throwing.
        /// </summary>
        private bool DeleteLocalById(string id)
        {
            var value = ToBsonValue(id);
            if (value == null || value.IsNull) return false;

            try
            {
                return Collection.Delete(value);
            }
            catch (Exception ex)
            {
                log.Warn("Failed delete local row {0}: {1}", id, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// With no id property the key is treated as a string. For a long id, "42" becomes 42,
        /// while "abc" fails to parse and yields BsonValue.Null. Types not listed fall back to the
        /// string.
        /// </summary>
        private BsonValue ToBsonValue(string id)
        {
            var idProp = GetIdProperty();
            var t = idProp?.PropertyType ?? typeof(string);
            try
            {
                if (t == typeof(string))
                {
                    return new BsonValue(id);
                }
                if (t == typeof(int) || t == typeof(int?))
                {
                    return new BsonValue(int.Parse(id));
                }
                if (t == typeof(long) || t == typeof(long?))
                {
                    return new BsonValue(long.Parse(id));
                }
                if (t == typeof(Guid) || t == typeof(Guid?))
                {
                    return new BsonValue(Guid.Parse(id));
                }
            }
            catch (Exception ex)
            {
                log.Warn("Failed convert id '{0}' for {1}: {2}", id, typeof(T).Name, ex.Message);
                return BsonValue.Null;
            }
            return new BsonValue(id);
        }

        /// <summary>
        /// An unconvertible id returns default; a cast error clears the cache and also returns
        /// default, so FindById then asks the server.
        /// </summary>
        protected virtual T FindByKeyInCache(string id)
        {
            try
            {
                var value = ToBsonValue(id);
                if (value == null || value.IsNull) return default;
                return Collection.FindById(value);
            }
            catch (InvalidCastException ex)
            {
                log.Warn("LiteDB collection '{0}' appears corrupted during FindByKeyInCache. Resyncing. Error: {1}", typeof(T).Name, ex.Message);
                Resync();
                return default;
            }
        }

        protected virtual T FindByKeyInDb(string id) => default;
    }
}
