/*
 * Keeps a LiteDB cache of rows of type T in step with a remote source, and serves reads from that
 * cache. SyncNow lets one run proceed at a time and counts further requests, then passes the
 * subclass's DoSync to TalriRo.Utils.Run. Audit compares local and remote totals and offsets, and
 * after repeated mismatches it queues a Resync that wipes the cache before the next run. These
 * paths share the stored LocalTopic offset, the health record guarded by healthLock and the
 * interlocked counters. Reads go through FindById (cache, then database), LoadGridData (a LiteDB
 * query built from the context's CacheQueryDefinition, optionally enriched and paged in memory)
 * and LoadComboData.
 */
using TalriRo;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LiteDB;
using Newtonsoft.Json;
namespace PrineVo.Sync
{
    /// <summary>
    /// Subclasses supply the remote state and the sync work (GetRemoteTotal, GetRemoteState,
    /// DoSync). They can override the cache and grid hooks. Static fields here exist once per
    /// closed type T, so each row type has its own id-property cache, index set and locks.
    /// </summary>
    public abstract class BaseSyncAdapter<T> where T : IRow, new()
    {
        /// <summary>
        /// Number of audits in a row that must find a mismatch before TryAutoRepair queues a
        /// rebuild. With 3, the first two mismatching audits only log, and the third requests the
        /// repair.
        /// </summary>
        private const int AutoRepairMismatchThreshold = 3;
        /// <summary>
        /// After a repair is requested, a later request is refused until this much time has passed
        /// since LastRepairTime.
        /// </summary>
        private static readonly TimeSpan AutoRepairCooldown = TimeSpan.FromMinutes(15);
        private static readonly object cacheIndexLock = new object();
        /// <summary>
        /// Names of properties whose cache index has already been rebuilt for this T, compared
        /// case-insensitively. A name is added only after a successful rebuild, so a failed one is
        /// tried again on the next grid load.
        /// </summary>
        private static readonly HashSet<string> preparedCacheIndexes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Pairs a way to read a foreign key from a row with a way to store the matching reference
        /// object on that row. EnrichReferencesById uses it to fill several reference fields from
        /// one batched lookup.
        /// </summary>
        protected sealed class ReferenceBinding<TReference>
        {
            internal ReferenceBinding(Func<T, string> foreignKey, Action<T, TReference> assign)
            {
                ForeignKey = foreignKey;
                Assign = assign;
            }

            internal Func<T, string> ForeignKey { get; }
            internal Action<T, TReference> Assign { get; }
        }

        protected Logger log;
        /// <summary>
        /// A static field of a generic class exists once per closed type, so this holds the adapter
        /// for this T that was constructed last.
        /// </summary>
        protected static object self;
        /// <summary>
        /// Mutable health record that is read and written only under healthLock. Callers get copies
        /// through the Health property.
        /// </summary>
        private readonly SyncHealthInfo health;
        /// <summary>
        /// Count of SyncNow calls made while a run was active. It is cleared when a run starts, and
        /// a positive value after a run ends starts another run.
        /// </summary>
        private int pendingSyncRequest;
        /// <summary>
        /// Set to 1 by TryAutoRepair. The next sync run swaps it back to 0 and, if it was set,
        /// wipes the cache before DoSync.
        /// </summary>
        private int pendingAutoRepair;
        /// <summary>
        /// 0 when idle and 1 while a run is claimed. It is claimed with CompareExchange in SyncNow
        /// and released in that run's finally block.
        /// </summary>
        private int syncing;
        /// <summary>
        /// Set to 1 after a count failure has been logged, so repeated failures log once. A
        /// successful count resets it to 0.
        /// </summary>
        private int cacheCountFailureLogged;

        protected BaseSyncAdapter(string table, string primaryColumn)
        {
            // Builds the entity description from the table and key column, with T as the row type.
            // The logger name and the initial health record both depend on Entity, so it is set
            // first.
            Entity = SyncEntityInfo.WithSyncTable(table, primaryColumn, typeof(T));
            self = this;
            log = LogManager.GetLogger($"[{Entity.RowType.Name}]");
            // The health record starts with LastSyncMode "none" until a sync records success.
            health = CreateHealth();
        }

        protected BaseSyncAdapter(SyncEntityInfo entity)
        {
            Entity = entity;
            self = this;
            log = LogManager.GetLogger($"[{Entity.RowType.Name}]");
            health = CreateHealth();
        }

        public SyncEntityInfo Entity { get; }

        public EntityTableType EntityType => Entity.EntityType;
        protected string SyncTableName => Entity.GetSyncTable();
        /// <summary>
        /// Sync is allowed only when the entity permits it and the processor's cache is enabled.
        /// FindById and the subclasses use this to decide whether to touch the cache at all.
        /// </summary>
        public virtual bool AllowSync => Entity.AllowSync && SyncManager.Processor.CacheEnabled;
        public SyncHealthInfo Health
        {
            get
            {
                lock (healthLock)
                {
                    // IsSyncing is refreshed just before cloning, so the returned snapshot
                    // reflects the counters at the moment of the call. Changes to the copy do not
                    // affect the adapter.
                    health.IsSyncing = IsSyncing;
                    return health.Clone();
                }
            }
        }

        private SyncHealthInfo CreateHealth()
        {
            return new SyncHealthInfo
            {
                EntityType = Entity.EntityType,
                EntityName = Entity.TableName,
                LastSyncMode = "none"
            };
        }
        #region PROPERTIES

        protected abstract long GetRemoteTotal();

        protected abstract RemoteTopic GetRemoteState();

        private LiteDatabase database;



        #region AutoIncId



        /// <summary>
        /// The result of GetIdProperty, cached once per T. It stays null if T has no property that
        /// matches.
        /// </summary>
        private static PropertyInfo idProperty;
        private static bool checkedIdProperty = false;
        private static readonly object idLock = new object();


        /// <summary>
        /// ✅ Tìm property là ID của entity (có cache)
        /// </summary>
        private static PropertyInfo GetIdProperty()
        {
            // Fast path without the lock once the search has run. A null result is cached too,
            // because the flag, not the value, marks completion.
            if (checkedIdProperty)
                return idProperty;
            lock (idLock)
            {
                if (checkedIdProperty != true)
                {
                    var type = typeof(T);
                    // Takes the first property in reflection order that meets any one of the three
                    // tests: a BsonId attribute, the name "Id", or the type name followed by "Id",
                    // all case-insensitive. The tests have no priority among themselves. For
                    // example, a property named Id that comes before a property marked with BsonId
                    // is the one chosen.
                    idProperty = type.GetProperties()
                        .FirstOrDefault(p =>
                            p.GetCustomAttributes(typeof(BsonIdAttribute), true).Any() ||
                            p.Name.Equals("Id", StringComparison.OrdinalIgnoreCase) ||
                            p.Name.Equals(type.Name + "Id", StringComparison.OrdinalIgnoreCase)
                        );
                    checkedIdProperty = true;
                }
            }
            return idProperty;
        }


        #endregion

        public LiteDatabase Database
        {
            get
            {
                if (database == null)
                {
                    // Opened lazily on first use, from the lower-cased name of the entity type.
                    // Later reads reuse the same instance.
                    database = LocalDbs.GetDatabase(this.Entity.EntityType.ToString().ToLower());
                }
                return database;
            }
        }

        public virtual ILiteCollection<T> Collection => Database.GetCollection<T>();

        public virtual int Total
        {
            get
            {
                try
                {
                    // If the count throws, the health record notes the failure and the property
                    // returns 0. Audit and RecordSyncSuccess then see an empty cache instead of an
                    // exception.
                    var result = Database.GetCollection<T>().Count();
                    Interlocked.Exchange(ref cacheCountFailureLogged, 0);
                    return result;
                }
                catch (Exception ex)
                {
                    RecordSyncFailure(ex);
                    // Exchange returns the old flag, so only the first failure after a success is
                    // written to the error log.
                    if (Interlocked.Exchange(ref cacheCountFailureLogged, 1) == 0)
                    {
                        log.Error("Unable to count LiteDB cache for {0}. Cache will be treated as unavailable. {1}", Entity.TableName, ex);
                    }
                    return 0;
                }
            }
        }

        public virtual DataTable SelectTable()
        {
            // Loads every cached row into memory before converting to a DataTable. Null is
            // returned only if the query itself is null.
            var query = this.Collection.Query()?.ToList();
            if (query == null)
            {
                return null;
            }

            return DataUtil.ToDataTable(query);
        }

        public LocalTopic Local
        {
            get
            {
                // The offset document is keyed by the numeric value of the entity type, so each
                // entity keeps one offset row in its database.
                var result = Database.GetCollection<LocalTopic>().FindById((int)Entity.EntityType);
                if (result == null)
                {
                    log.Debug("Save local when emtpy offset");
                    // A missing offset document is created with offset 0 and returned, so callers
                    // never receive null.
                    result = SaveLocal(0);
                }
                return result;
            }

        }

        /// <summary>
        /// Save local topic with entity id
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        public LocalTopic SaveLocal(long offset)
        {
            // Writes the offset under the entity type number that Local later looks up by id, and
            // mirrors the offset into the health record.
            var topic = new LocalTopic
            {
                LastOffset = offset,
                TopicID = (int)Entity.EntityType
            };
            Database.GetCollection<LocalTopic>().Upsert(topic);
            lock (healthLock)
            {
                health.LastLocalOffset = offset;
            }
            return topic;
        }
        #endregion

        public void Resync()
        {

            log.Info("Delele all rows");
            // Deletes the rows from the collection named after Entity.RowType.Name. Setting the
            // offset back to 0 afterwards makes the next sync start from the beginning.
            Database.GetCollection(Entity.RowType.Name).DeleteAll();
            SaveLocal(0);
            lock (healthLock)
            {
                health.LastRowCount = 0;
            }
        }

        /// <summary>
        /// Compares the local cache with the remote state and updates the mismatch streak. A null
        /// remote state is recorded as an empty RemoteTopic with offset 0 and total 0, but is never
        /// counted as a mismatch, since the remote totals are unknown.
        /// </summary>
        public void Audit()
        {
            // The local count and offset are read before the remote state is fetched. A mismatch
            // therefore compares a local snapshot with a remote one taken slightly later.
            var localTotal = Total;
            var local = Local;
            var fetched = GetRemoteState();
            var remote = fetched ?? new RemoteTopic();
            // A mismatch counts only when the remote state was fetched, the local offset has caught
            // up with or passed the remote one and the row totals still differ. If local is behind,
            // differing totals are normal pending work. For example, offsets 50/50 with totals
            // 98/100 is a mismatch, while offsets 40/50 is pending.
            var mismatch = fetched != null && local.LastOffset >= remote.LastOffset && localTotal != remote.Total;

            lock (healthLock)
            {
                health.LastLocalOffset = local.LastOffset;
                health.LastRemoteOffset = remote.LastOffset;
                health.LastRowCount = localTotal;
                health.LastRemoteRowCount = remote.Total;
                health.IsSyncing = IsSyncing;
                // The streak grows by one on each mismatching audit and drops to 0 on any audit
                // without a mismatch, so only mismatches in a row reach the repair threshold.
                health.ConsecutiveMismatchCount = mismatch ? health.ConsecutiveMismatchCount + 1 : 0;
            }

            if (mismatch)
            {
                // The streak is read through Health, which takes the lock again and clones the
                // record, after the update above.
                log.Warn("Mismatch total local/remote {0}/{1}, local offset {2}, remote offset {3}, streak {4}", localTotal, remote.Total, local.LastOffset, remote.LastOffset, Health.ConsecutiveMismatchCount);
                // TryAutoRepair decides, from the streak and the cooldown, whether to queue a
                // rebuild. Most mismatches only log here.
                TryAutoRepair(local, remote, localTotal);
            }
            else if (local.LastOffset < remote.LastOffset)
            {
                log.Info("Pending sync local/remote {0}/{1}, local offset {2}, remote offset {3}", localTotal, remote.Total, local.LastOffset, remote.LastOffset);
            }
        }

        /// <summary>
        /// Also true while requests are queued behind a run, so callers and the health record show
        /// the adapter as busy until the queue drains.
        /// </summary>
        public bool IsSyncing => this.syncing > 0 || this.pendingSyncRequest > 0;

        private readonly object healthLock = new object();

        protected abstract void DoSync();

        public void SyncNow()
        {

            // The check and the claim are one atomic step, so only one caller starts a run. A
            // caller that finds a run active counts its request and tries once more, in case the
            // run ended before the count was seen.
            if (Interlocked.CompareExchange(ref syncing, 1, 0) != 0)
            {
                Interlocked.Increment(ref pendingSyncRequest);
                if (Interlocked.CompareExchange(ref syncing, 1, 0) != 0)
                {
                    return;
                }
            }
            // The run about to start covers every request queued so far, so the counter is reset
            // before the work is handed off.
            if (pendingSyncRequest >= 0)
            {
                Interlocked.Exchange(ref pendingSyncRequest, 0);
            }
            lock (healthLock)
            {
                health.IsSyncing = true;
            }
            TalriRo.Utils.Run(() =>
            {
                try
                {
                    // A queued repair is taken once: the swap to 0 means a second run will not
                    // wipe the cache again unless TryAutoRepair sets the flag anew.
                    if (Interlocked.Exchange(ref pendingAutoRepair, 0) > 0)
                    {
                        log.Warn("Applying queued auto repair for {0}", Entity.TableName);
                        Resync();
                    }
                    DoSync();
                }
                catch (Exception ex)
                {
                    // A failure in Resync or DoSync is recorded in health and logged. The
                    // exception does not leave the task, so the finally block still releases the
                    // run.
                    RecordSyncFailure(ex);
                    log.Error("[SyncNow-{0}] {1}", Thread.CurrentThread.ManagedThreadId, ex.Message);
                }
                finally
                {
                    // Releasing the claim before checking the queue lets the nested SyncNow below
                    // take the claim for a new run.
                    Interlocked.Decrement(ref syncing);
                    lock (healthLock)
                    {
                        health.IsSyncing = IsSyncing;
                    }
                    if (pendingSyncRequest > 0)
                    {
                        log.Info("[SyncNow-{0}] Pending sync {1}", Thread.CurrentThread.ManagedThreadId, pendingSyncRequest);
                        // Requests made during this run start one further run. That run clears the
                        // counter, so many queued requests lead to a single extra pass.
                        SyncNow();
                    }

                }
            });

        }

        public void Clean()
        {
            Resync();
        }


        #region Find

        /// <summary>
        /// Tìm entity theo ID với cache-aside
        /// </summary>
        public virtual T FindById(string id)
        {
            // Cache-aside lookup. With sync allowed, the cache is tried first. On a miss the
            // database is asked, and a row found there is written to the cache for later reads.
            T result = default(T);

            // 1. Find in cache
            if (AllowSync)
            {
                result = FindByKeyInCache(id);
            }

            // 2. Nếu không có → DB
            if (result == null)
            {
                result = FindByKeyInDb(id);

                // 3. Nếu có từ DB → lưu vào cache
                if (AllowSync && result != null)
                {
                    // Goes through Upsert, so a row whose string id is empty is not cached.
                    Upsert(new List<T> { result });
                }
            }

            return result;
        }

        /// <summary>
        /// Tìm trong cache. Override cho entity có key đặc biệt.
        /// </summary>
        protected virtual T FindByKeyInCache(string id)
        {
            try
            {
                // Converts the text id to the type of T's id property. An id that does not parse
                // gives a null BsonValue and a miss, and no query is made.
                var key = ToBsonValue(id);
                if (key == null || key.IsNull) return default(T);
                return Collection.FindById(key);
            }
            catch (InvalidCastException ex)
            {
                // A cast failure here leads to wiping the whole cache and its offset, so the next
                // sync reloads every row. This call itself returns a miss.
                log.Warn("LiteDB collection '{0}' appears corrupted during FindByKeyInCache. Resyncing. Error: {1}", typeof(T).Name, ex.Message);
                Resync();
                return default(T);
            }
        }

        /// <summary>
        /// Tìm trong DB. Override cho custom query.
        /// </summary>
        protected virtual T FindByKeyInDb(string id)
        {
            // The base class has no database source, so FindById returns null on a cache miss
            // unless a subclass overrides this.
            return default(T);
        }
        #endregion

        #region Load Grid Data

        /// <summary>
        /// Load grid data
        /// </summary>
        public virtual DataTable LoadGridData(LoadGridContext ctx)
        {
            // When a filter needs enriched values, every matching row is loaded, enriched and
            // filtered in memory, and then paged. Otherwise LiteDB does the paging and only one
            // page is enriched.
            if (RequiresPostGridFiltering(ctx))
            {
                var query = ApplyCustomGridFilters(BuildConfiguredCacheQuery(ctx), ctx);
                var rows = EnrichGridRows(query.ToList(), ctx);
                rows = ApplyPostGridFilters(rows, ctx);
                return DataUtil.ToDataTable(ApplyGridPage(rows, ctx));
            }

            var pagedRows = LoadConfiguredGridRows(ctx);
            pagedRows = EnrichGridRows(pagedRows, ctx).ToList();
            return DataUtil.ToDataTable(pagedRows);
        }

        /// <summary>
        /// Loads only the requested page from the LiteDB cache using the filters
        /// and order declared in LoadGridContext.
        /// </summary>
        protected List<T> LoadConfiguredGridRows(LoadGridContext ctx)
        {
            var query = ApplyCustomGridFilters(BuildConfiguredCacheQuery(ctx), ctx);
            // Page is 1-based. For example, page 3 with page size 20 skips 40 rows and returns
            // rows 41 to 60. A missing or non-positive page or size returns every matching row.
            var page = ctx.IntParam("@Page");
            var pageSize = ctx.IntParam("@PageSize");

            if (page > 0 && pageSize > 0)
            {
                return query.Skip((page - 1) * pageSize).Limit(pageSize).ToList();
            }

            return query.ToList();
        }

        /// <summary>
        /// Adds entity-specific LiteDB criteria before pagination.
        /// </summary>
        protected virtual ILiteQueryable<T> ApplyCustomGridFilters(ILiteQueryable<T> query, LoadGridContext ctx) => query;

        /// <summary>
        /// Returns true when filters must run after enrichment; rows are then
        /// paged in memory.
        /// </summary>
        protected virtual bool RequiresPostGridFiltering(LoadGridContext ctx) => false;

        /// <summary>
        /// Applies filters that need enriched values, before in-memory paging.
        /// </summary>
        protected virtual IEnumerable<T> ApplyPostGridFilters(IEnumerable<T> rows, LoadGridContext ctx) => rows;

        /// <summary>
        /// Adds derived display values to loaded rows. Base implementation
        /// returns the rows unchanged.
        /// </summary>
        protected virtual IEnumerable<T> EnrichGridRows(IEnumerable<T> rows, LoadGridContext ctx) => rows;

        /// <summary>
        /// Batch-loads referenced cached values by primary key. Duplicate keys are
        /// queried once and bindings ignore missing/blank foreign keys.
        /// </summary>
        protected IEnumerable<T> EnrichReferencesById<TReference>(IEnumerable<T> rows,
            ILiteCollection<TReference> references,
            Func<TReference, string> referenceKey,
            params ReferenceBinding<TReference>[] bindings)
        {
            // The rows are materialized once, so the foreign keys are read and the references
            // assigned on the same objects that are returned.
            var items = rows.ToList();
            // Collects the foreign keys of all bindings across all rows. Empty keys are dropped,
            // and keys differing only in case are kept once. For example, rows with keys "a", "A"
            // and "" give a single lookup for "a".
            var ids = bindings
                .SelectMany(binding => items.Select(binding.ForeignKey))
                .Where(id => !string.IsNullOrEmpty(id))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();

            // No usable key means no database call, and the rows are returned unchanged.
            if (ids.Count == 0)
            {
                return items;
            }

            var idValues = ids.Select(id => new BsonValue(id));
            // References are fetched by _id in one query but matched by referenceKey,
            // case-insensitively. When several references share a key, the first one returned
            // wins, and references with an empty key are never matched.
            var cached = references.Find(Query.In("_id", idValues))
                .Where(reference => reference != null)
                .GroupBy(referenceKey, StringComparer.OrdinalIgnoreCase)
                .Where(group => !string.IsNullOrEmpty(group.Key))
                .ToDictionary(group => group.Key, group => group.First(), StringComparer.OrdinalIgnoreCase);

            foreach (var item in items)
            {
                foreach (var binding in bindings)
                {
                    var id = binding.ForeignKey(item);
                    // A row whose key has no cached reference keeps its current value for that
                    // binding.
                    if (!string.IsNullOrEmpty(id) && cached.TryGetValue(id, out var reference))
                    {
                        binding.Assign(item, reference);
                    }
                }
            }

            return items;
        }

        protected static ReferenceBinding<TReference> Reference<TReference>(Func<T, string> foreignKey, Action<T, TReference> assign)
        {
            return new ReferenceBinding<TReference>(foreignKey, assign);
        }

        /// <summary>
        /// A binding whose reference type is not named at the call site (Reference(row => row.MaKH,
        /// (row, reference) => row.RefKhachHang = reference)); EnrichReferencesById gives it the
        /// type of the reference collection.
        /// </summary>
        protected sealed class ReferenceBinding
        {
            /// <summary>
            /// Same as the generic binding, except that the reference is passed as dynamic. The
            /// reference type can then be left out at the call site.
            /// </summary>
            internal ReferenceBinding(Func<T, string> foreignKey, Action<T, dynamic> assign)
            {
                ForeignKey = foreignKey;
                Assign = assign;
            }

            internal Func<T, string> ForeignKey { get; }
            internal Action<T, dynamic> Assign { get; }
        }

        protected static ReferenceBinding Reference(Func<T, string> foreignKey, Action<T, dynamic> assign)
        {
            return new ReferenceBinding(foreignKey, assign);
        }

        protected IEnumerable<T> EnrichReferencesById<TReference>(IEnumerable<T> rows,
            ILiteCollection<TReference> references,
            Func<TReference, string> referenceKey,
            params ReferenceBinding[] bindings)
        {
            // Converts each untyped binding to a typed one whose Assign forwards the reference as
            // dynamic, then runs the typed overload.
            return EnrichReferencesById(rows, references, referenceKey,
                bindings.Select(b => new ReferenceBinding<TReference>(b.ForeignKey, (row, reference) => b.Assign(row, reference))).ToArray());
        }

        /// <summary>
        /// Converts a complete reference result into a key lookup while retaining
        /// the same distinct-key and duplicate-key rules used by EnrichReferencesById.
        /// </summary>
        protected static Dictionary<string, TReference> ToReferenceDictionary<TReference>(IEnumerable<TReference> references,
            Func<TReference, string> referenceKey)
        {
            // Null references and empty keys are dropped, and keys that differ only in case map to
            // the first reference seen. The lookup itself ignores case.
            return references
                .Where(reference => reference != null)
                .GroupBy(referenceKey, StringComparer.OrdinalIgnoreCase)
                .Where(group => !string.IsNullOrEmpty(group.Key))
                .ToDictionary(group => group.Key, group => group.First(), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Centralizes portable in-memory pagination for adapters with joined,
        /// derived, or cross-collection criteria.
        /// </summary>
        protected List<T> ApplyGridPage(IEnumerable<T> rows, LoadGridContext ctx)
        {
            var page = ctx.IntParam("@Page");
            var pageSize = ctx.IntParam("@PageSize");
            // Uses the same rule as LoadConfiguredGridRows, but Skip and Take run over the
            // in-memory sequence after post-filtering.
            return page > 0 && pageSize > 0
                ? rows.Skip((page - 1) * pageSize).Take(pageSize).ToList()
                : rows.ToList();
        }

        protected ILiteQueryable<T> BuildConfiguredCacheQuery(LoadGridContext ctx)
        {
            var query = Collection.Query();
            // With no configured definition, the query has no filters and no order, and the caller
            // gets the whole collection.
            var definition = ctx?.CacheQuery;
            if (definition == null)
            {
                return query;
            }

            // Throws before any index work if a configured filter or order field is not a
            // persisted property of T.
            ValidateConfiguredCacheFields(definition);
            PrepareCacheIndexes(ctx, definition);

            // The counter is shared by both loops below, so every bound parameter name (p0, p1 and
            // so on) is unique within the query.
            var parameterIndex = 0;
            foreach (var filter in definition.Filters)
            {
                object value;
                // Constants always apply. Parameter-driven filters read TuNgay and DenNgay from
                // the context's own properties and read every other name from the raw parameters.
                if (filter.IsConstant)
                {
                    value = filter.ConstantValue;
                }
                else if (filter.ParameterName.Equals("TuNgay", StringComparison.OrdinalIgnoreCase))
                {
                    value = ctx.TuNgay;
                }
                else if (filter.ParameterName.Equals("DenNgay", StringComparison.OrdinalIgnoreCase))
                {
                    value = ctx.DenNgay;
                }
                else
                {
                    value = ctx.RawParam(filter.ParameterName);
                }

                // A parameter filter whose value is null or blank is left out, so an empty search
                // box does not filter. Constants are not skipped this way.
                if (!filter.IsConstant
                    && (value == null || string.IsNullOrWhiteSpace(value.ToString())))
                {
                    continue;
                }
                // The value takes the type of the target property before serialization, so the
                // comparison in LiteDB matches the stored type.
                value = ConvertCacheFilterValue(filter.FieldName, value);

                var parameter = "p" + parameterIndex++;
                var parameters = new BsonDocument
                {
                    [parameter] = BsonMapper.Global.Serialize(value)
                };
                // Operators other than Equal and GreaterThanOrEqual become "<=". For example, a
                // GreaterThanOrEqual filter on NgayCT bound first gives "$.NgayCT >= @p0".
                var comparisonOperator = filter.Operator == CacheFilterOperator.Equal
                    ? "="
                    : filter.Operator == CacheFilterOperator.GreaterThanOrEqual
                        ? ">="
                        : "<=";
                query = query.Where("$." + filter.FieldName + " " + comparisonOperator + " @" + parameter, parameters);
            }

            // Parameters already used by a configured filter are not matched again as equality
            // filters below. The leading '@' is removed, so names compare the same with or without
            // it.
            var filteredFields = new HashSet<string>(definition.Filters
                .Where(filter => !filter.IsConstant && !string.IsNullOrWhiteSpace(filter.ParameterName))
                .Select(filter => filter.ParameterName.TrimStart('@')), StringComparer.OrdinalIgnoreCase);
            // Paging, session, search, language, user, date-range and type parameters control the
            // grid, not field equality, so they are never turned into filters.
            var infrastructureParameters = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "Page",
                "PageSize",
                "LoadSession",
                "strFilter",
                "lang",
                "User",
                "TuNgay",
                "DenNgay",
                "Type"
            };

            // Skip empty, "ALL", already filtered and infrastructure parameters.
            // The rest become equality filters on writable persisted properties
            // of the row type; other criteria belong to ApplyCustomGridFilters.
            foreach (var entry in ctx.Parameters)
            {
                var name = entry.Key.TrimStart('@');
                if (filteredFields.Contains(name)
                    || infrastructureParameters.Contains(name)
                    || definition.IgnoredParameters.Contains(name)
                    || entry.Value == null
                    || entry.Value == DBNull.Value
                    || string.IsNullOrWhiteSpace(entry.Value.ToString())
                    || entry.Value.ToString().Equals("ALL", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // The lookup ignores case. The query then uses the property's declared name, so
                // "@makh" filters on a property declared as MaKH.
                var property = typeof(T).GetProperty(name,
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                // Names with no matching property, a read-only property or one excluded from
                // storage are skipped quietly here. The same cases in configured fields throw in
                // ValidateConfiguredCacheFields.
                if (property == null
                    || !property.CanWrite
                    || property.GetCustomAttributes(typeof(BsonIgnoreAttribute), true).Any())
                {
                    continue;
                }

                var parameter = "p" + parameterIndex++;
                var value = ConvertCacheFilterValue(property.Name, entry.Value);
                var parameters = new BsonDocument
                {
                    [parameter] = BsonMapper.Global.Serialize(value)
                };
                query = query.Where("$." + property.Name + " = @" + parameter, parameters);
            }

            if (!string.IsNullOrWhiteSpace(definition.OrderByField))
            {
                // The order is applied after all filters. Without an OrderByField, the result
                // order is whatever LiteDB returns.
                query = definition.OrderDescending
                    ? query.OrderByDescending("$." + definition.OrderByField)
                    : query.OrderBy("$." + definition.OrderByField);
            }

            return query;
        }

        private void ValidateConfiguredCacheFields(CacheQueryDefinition definition)
        {
            // Checks every filter field and the order field once each, case-insensitively. Blank
            // names are not checked.
            var fields = definition.Filters.Select(filter => filter.FieldName)
                .Concat(new[] { definition.OrderByField })
                .Where(fieldName => !string.IsNullOrWhiteSpace(fieldName))
                .Distinct(StringComparer.OrdinalIgnoreCase);

            foreach (var fieldName in fields)
            {
                var property = FindCacheProperty(fieldName);
                if (property == null || !property.CanWrite
                    || property.GetCustomAttributes(typeof(BsonIgnoreAttribute), true).Any())
                {
                    // A field that only exists after enrichment cannot be queried in LiteDB, so
                    // the message points to the post-grid filter hook.
                    throw new InvalidOperationException("Cache field '" + fieldName
                        + "' is not a persisted property of " + typeof(T).Name
                        + ". Use a post-grid filter for reference-derived fields.");
                }
            }
        }

        private void PrepareCacheIndexes(LoadGridContext ctx, CacheQueryDefinition definition)
        {
            // Besides the configured fields, every parameter name is a candidate. Only those that
            // resolve to a writable stored property of T reach the index step.
            var fieldNames = definition.Filters.Select(filter => filter.FieldName)
                .Concat(new[] { definition.OrderByField })
                .Concat(ctx.Parameters.Select(entry => entry.Key.TrimStart('@')))
                .Where(fieldName => !string.IsNullOrWhiteSpace(fieldName));

            var properties = fieldNames
                .Select(FindCacheProperty)
                .Where(property => property != null && property.CanWrite
                    && !property.GetCustomAttributes(typeof(BsonIgnoreAttribute), true).Any())
                .GroupBy(property => property.Name, StringComparer.OrdinalIgnoreCase)
                .Select(group => group.First())
                .ToList();

            lock (cacheIndexLock)
            {
                foreach (var property in properties)
                {
                    // Each property is rebuilt at most once per T while the process runs. Later
                    // grid loads skip it.
                    if (preparedCacheIndexes.Contains(property.Name))
                    {
                        continue;
                    }

                    try
                    {
                        // Drop first so the index is rebuilt from the current expression.
                        Collection.DropIndex(property.Name);
                        // Boolean properties are only dropped and not re-indexed. Such a property
                        // is still marked as prepared, so it stays without an index.
                        if (property.PropertyType != typeof(bool) && property.PropertyType != typeof(bool?))
                        {
                            Collection.EnsureIndex(property.Name, BsonExpression.Create("$." + property.Name));
                        }
                        preparedCacheIndexes.Add(property.Name);
                    }
                    catch (Exception ex)
                    {
                        // The name is not added to the prepared set, so the next grid load tries
                        // this index again.
                        log.Warn("Unable to rebuild LiteDB cache index {0}.{1}; the operation will be retried. {2}", typeof(T).Name, property.Name, ex.Message);
                    }
                }
            }
        }

        private static PropertyInfo FindCacheProperty(string fieldName)
        {
            return typeof(T).GetProperty(fieldName,
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        }

        /// <summary>
        /// Coerces a raw parameter to the type of the matching property of T, unwrapping nullables.
        /// Examples: "Active" to an enum value by name ignoring case, 2 to an enum by its number,
        /// "5" to 5 for an int field with the invariant culture. A property name that does not
        /// match leaves the value unchanged, and text that cannot be converted throws from
        /// Convert.ChangeType.
        /// </summary>
        private object ConvertCacheFilterValue(string fieldName, object value)
        {
            if (value == null)
            {
                return null;
            }

            var property = typeof(T).GetProperty(fieldName,
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null)
            {
                return value;
            }

            var targetType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (targetType == typeof(bool))
            {
                return TalriRo.Fields.ToBool(value);
            }

            if (targetType.IsEnum)
            {
                return value is string text
                    ? Enum.Parse(targetType, text, true)
                    : Enum.ToObject(targetType, Convert.ToInt32(value));
            }

            return targetType.IsInstanceOfType(value)
                ? value
                : Convert.ChangeType(value, targetType, System.Globalization.CultureInfo.InvariantCulture);
        }

        public virtual DataTable LoadGridDanhMuc()
        {
            return null;
        }

        /// <summary>
        /// Rows of the local cache for a combo list. Each entry of <paramref name="pars"/>
        /// ("@IsKH" = false ...) keeps the rows whose field of that name equals the value; empty
        /// and "ALL" values, and names the row has no field for, are skipped, as in the grid loader.
        /// A non-empty <paramref name="filter"/> keeps the rows where some text field contains it
        /// (case-insensitive).
        /// </summary>
        public virtual DataTable LoadComboData(string filter = null, IDictionary<string, object> pars = null)
        {
            // Filtering is done in memory over all cached rows. Each Where below is deferred and
            // runs when the list is built at the end.
            IEnumerable<T> rows = Collection.FindAll();
            if (pars != null)
            {
                foreach (var entry in pars)
                {
                    var want = entry.Value;
                    if (want == null || want == DBNull.Value) continue;
                    var wantText = Convert.ToString(want, System.Globalization.CultureInfo.InvariantCulture);
                    if (string.IsNullOrWhiteSpace(wantText) || "ALL".Equals(wantText, StringComparison.OrdinalIgnoreCase)) continue;
                    // The parameter name without '@' is matched to a readable, non-indexed
                    // property ignoring case. A name with no such property adds no filter.
                    var prop = typeof(T).GetProperty(entry.Key.TrimStart('@'), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    if (prop == null || !prop.CanRead || prop.GetIndexParameters().Length > 0) continue;
                    var type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                    if (type == typeof(bool))
                    {
                        bool wantBool = want.ToBool();
                        // Boolean fields compare through ToBool, so stored and wanted values in
                        // different forms can match. Other fields compare their invariant text
                        // ignoring case, so 5 matches "5".
                        rows = rows.Where(r => prop.GetValue(r).ToBool() == wantBool);
                    }
                    else
                    {
                        rows = rows.Where(r => string.Equals(Convert.ToString(prop.GetValue(r), System.Globalization.CultureInfo.InvariantCulture), wantText, StringComparison.OrdinalIgnoreCase));
                    }
                }
            }
            if (!string.IsNullOrWhiteSpace(filter))
            {
                var text = filter.Trim();
                // Only readable string properties are searched. A row passes if any of them
                // contains the trimmed text, and null values never match.
                var textProps = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.PropertyType == typeof(string) && p.CanRead && p.GetIndexParameters().Length == 0).ToArray();
                rows = rows.Where(r => textProps.Any(p => ((string)p.GetValue(r))?.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0));
            }
            return DataUtil.ToDataTable(rows.ToList());
        }
        #endregion
        public virtual void Upsert(IEnumerable<T> items)
        {
            if (items == null) return;

            var idProp = GetIdProperty();
            // For string ids, rows that are null or whose id is null or empty are dropped before
            // writing. Other id types are passed through as they are.
            if (idProp != null && idProp.PropertyType == typeof(string))
            {
                // Entity has string ID — skip items with null/empty ID
                items = items.Where(item => item == null ? false : !string.IsNullOrEmpty(idProp.GetValue(item) as string));
            }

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
                // A key-type cast failure wipes the collection and its offset, then retries the
                // same batch once. A second failure is not caught here.
                log.Warn("LiteDB collection '{0}' appears to be corrupted with mismatched key types. Resyncing collection. Error: {1}", typeof(T).Name, ex.Message);
                Resync();
                Database.GetCollection<T>().Upsert(list);
            }
        }

        protected void RecordSyncSuccess(RemoteTopic remote, TimeSpan duration, string syncMode, int pendingChangeCount = 0, int deletedRowCount = 0, int pageSize = 0)
        {
            // Local is read before the lock because it may write a new offset document.
            var local = Local;
            lock (healthLock)
            {
                health.LastSyncTime = DateTime.Now;
                health.LastLocalOffset = local.LastOffset;
                // A null remote state keeps the last known remote offset and count, and the local
                // values and counters are still refreshed.
                health.LastRemoteOffset = remote != null ? remote.LastOffset : health.LastRemoteOffset;
                health.LastRowCount = Total;
                health.LastRemoteRowCount = remote != null ? remote.Total : health.LastRemoteRowCount;
                health.LastError = null;
                health.ConsecutiveErrorCount = 0;
                health.LastDeletedRowCount = deletedRowCount;
                health.LastPendingChangeCount = pendingChangeCount;
                health.LastPageSize = pageSize;
                health.LastSyncMode = syncMode;
                health.LastSyncDurationSeconds = duration.TotalSeconds;
                health.IsSyncing = IsSyncing;
                // A successful sync clears the error count and the mismatch streak, so an auto
                // repair needs three new mismatching audits in a row.
                health.ConsecutiveMismatchCount = 0;
            }
        }

        protected void RecordSyncFailure(Exception ex)
        {
            if (ex == null) return;
            lock (healthLock)
            {
                health.LastError = ex.Message;
                // Counts failures since the last RecordSyncSuccess, and keeps only the latest
                // message.
                health.ConsecutiveErrorCount++;
                health.IsSyncing = IsSyncing;
            }
        }

        protected int DeleteLocalByIds(IEnumerable<string> ids)
        {
            if (ids == null)
            {
                return 0;
            }

            var deleted = 0;
            // Empty ids are ignored and duplicates are removed with case-sensitive comparison. The
            // result counts only rows that the collection reports as deleted.
            foreach (var id in ids.Where(x => !string.IsNullOrEmpty(x)).Distinct())
            {
                if (DeleteLocalById(id))
                {
                    deleted++;
                }
            }
            return deleted;
        }

        private bool DeleteLocalById(string id)
        {
            // An id that does not fit the id property's type converts to a null BsonValue and
            // counts as not deleted. Delete errors are logged and also count as not deleted.
            var bsonId = ToBsonValue(id);
            if (bsonId == null || bsonId.IsNull)
            {
                return false;
            }

            try
            {
                return Collection.Delete(bsonId);
            }
            catch (Exception ex)
            {
                log.Warn("Failed delete local row {0}: {1}", id, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Chooses the BsonValue type from T's id property, and uses string when there is none. For
        /// example, "42" becomes the int 42 for an int id, and "abc" for a Guid id gives
        /// BsonValue.Null after a warning. Other id types fall through to a string value.
        /// </summary>
        private BsonValue ToBsonValue(string id)
        {
            var idProp = GetIdProperty();
            var targetType = idProp != null ? idProp.PropertyType : typeof(string);
            try
            {
                if (targetType == typeof(string))
                {
                    return new BsonValue(id);
                }
                if (targetType == typeof(int) || targetType == typeof(int?))
                {
                    return new BsonValue(int.Parse(id));
                }
                if (targetType == typeof(long) || targetType == typeof(long?))
                {
                    return new BsonValue(long.Parse(id));
                }
                if (targetType == typeof(Guid) || targetType == typeof(Guid?))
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

        private void TryAutoRepair(LocalTopic local, RemoteTopic remote, long localTotal)
        {
            // The streak and cooldown are checked on a clone taken under the lock. The repair time
            // is then written in a separate lock.
            if (local == null || remote == null)
            {
                return;
            }

            SyncHealthInfo copy;
            lock (healthLock)
            {
                copy = health.Clone();
            }
            if (copy.ConsecutiveMismatchCount < AutoRepairMismatchThreshold)
            {
                return;
            }
            // Measured from the last repair request, not from when the rebuild finished. A
            // 20-minute gap passes the 15-minute cooldown, while a 10-minute gap is skipped with a
            // warning.
            if (copy.LastRepairTime != null && DateTime.Now - copy.LastRepairTime.Value < AutoRepairCooldown)
            {
                log.Warn("Skip auto repair for {0}; cooldown active", Entity.TableName);
                return;
            }

            var reason = string.Format("Persistent mismatch local/remote totals {0}/{1} with offsets {2}/{3}", localTotal, remote.Total, local.LastOffset, remote.LastOffset);
            lock (healthLock)
            {
                // The time is recorded before the rebuild runs, so audits that keep mismatching
                // during the cooldown do not queue it again.
                health.LastRepairTime = DateTime.Now;
                health.LastRepairReason = reason;
            }

            log.Warn("Auto repair {0}: {1}", Entity.TableName, reason);
            // The wipe happens inside the sync run, not here. If a run is already active, SyncNow
            // only queues a request, and the next run applies the repair before DoSync.
            Interlocked.Exchange(ref pendingAutoRepair, 1);
            SyncNow();
        }
    }
}
