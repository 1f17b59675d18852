/*
 * Abstract base for adapters that copy a whole table at once. DoSync compares the saved local
 * offset with the LastOffset stored in sys_CacheConsumer for this entity's topic. When the local
 * offset is behind, it calls the subclass's Sync over that range and saves the remote offset only
 * after Sync returns. EnsureSchema installs the sync trigger through SyncSchemas when it is
 * absent. FindByKey and DefaultValue read the cache when AllowSync is set, fall back to the
 * database, and write database hits back with Upsert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Dapper;

namespace PrineVo.Sync
{
    public abstract class SyncAllAdapter<T> : BaseSyncAdapter<T>, IRowAdapter, ISyncAdapter where T : IRow, new()
    {
        
        /// <summary>
        /// Tries CreateTrigger at most once and checks again afterwards instead of assuming it
        /// worked, so false means the trigger is still absent.
        /// </summary>
        public bool EnsureSchema()
        {
            var schemas = new SyncSchemas(Entity);
            var hasTrigger = schemas.IsSyncTrigger();
            if (!hasTrigger)
            {
                schemas.CreateTrigger();
                hasTrigger = schemas.IsSyncTrigger();
            }
            return hasTrigger;
        }

        protected override long GetRemoteTotal()
        {
            var sql = "select Total=count(*) from " + Entity.TableName;
            var rt = Db.QueryFirstOrDefault<RemoteTopic>(sql);
            return rt == null ? 0 : rt.Total;
        }

        protected override RemoteTopic GetRemoteState()
        {
            // The topic id is the integer value of EntityType. A missing consumer row becomes
            // LastOffset 0 in the returned state.
            var sql = string.Format("select LastOffset FROM sys_CacheConsumer WITH (NOLOCK) WHERE TopicID ={0}", (int)EntityType);
            var rt = Db.Query<RemoteTopic>(sql).FirstOrDefault();
            var total = GetRemoteTotal();
            return new RemoteTopic { TopicID = (int)EntityType, LastOffset = rt == null ? 0 : rt.LastOffset, Total = total };
        }

        protected override void DoSync()
        {
            if (!AllowSync)
                return;
            var local = Local;
            var rt = GetRemoteState();
            var cacheOffset = rt == null ? 1 : rt.LastOffset;
            var localOffset = local == null ? 0 : local.LastOffset;
            var total = Total;
            // Sync is skipped only when local state exists, Total is positive and the local offset
            // has reached the remote one. For example, local 10 and remote 10 saves 10 and records
            // success with zero duration. Local 8 and remote 10 runs Sync with OffsetMin 8 and
            // OffsetMax 10.
            if (local != null && total > 0 && localOffset >= cacheOffset)
            {
                log.Debug("All synced local offset {0}", cacheOffset);
                SaveLocal(cacheOffset);
                RecordSyncSuccess(rt, TimeSpan.Zero, "full", 0, 0, 0);
                return;
            }
            try
            {
                DateTime start = DateTime.Now;

                var ctx = new SyncContext { OffsetMin = localOffset, OffsetMax = cacheOffset };
                log.Debug("[SyncAll-{0}] {1}->{2}", Thread.CurrentThread.ManagedThreadId, localOffset, cacheOffset);
                // If Sync throws, SaveLocal is never reached, so the next run starts again from
                // the same local offset.
                this.Sync(ctx);
                // cập nhật offset này nếu thành công
                SaveLocal(cacheOffset);
                RecordSyncSuccess(rt, DateTime.Now - start, "full", 0, 0, 0);
            }
            catch (Exception ex)
            {
                RecordSyncFailure(ex);
                log.Error("[SyncAll-{0}] Error {1}", Thread.CurrentThread.ManagedThreadId, ex);
            }
        }
        public abstract void Sync(SyncContext ctx);
        public abstract IEnumerable<T> GetList(SyncContext ctx);

        protected SyncAllAdapter(string table, string primaryColumn) : base(table, primaryColumn) { }
        protected SyncAllAdapter(SyncEntityInfo entity) : base(entity) { }

        #region Default requires implement

        /// <summary>
        /// Reads the cache when AllowSync is set. If nothing is found, it reads the database and,
        /// when AllowSync is set, upserts that row. Any exception is logged and whatever row was
        /// found so far is returned, possibly default.
        /// </summary>
        public T DefaultValue
        {
            get
            {
                T row = default(T);
                try
                {
                    if (AllowSync)
                    {
                        row = FindDefaultValueInCache();
                    }

                    if (row == null)
                    {
                        row = FindDefaultValueInDb();
                        if (AllowSync)
                        {
                            Upsert(new List<T>{row});
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("Failed to load default {0}", ex.Message);
                }
                return row;
            }
        }

        /// <summary>
        /// With both Find methods left as the defaults, DefaultValue returns default(T).
        /// </summary>
        protected virtual T FindDefaultValueInCache()
        {
            return default(T);
        }

        protected virtual T FindDefaultValueInDb()
        {
            return default(T);
        }
        #endregion

        #region FindByKey

        /// <summary>
        /// Unlike DefaultValue, this upserts only non-null database rows and lets exceptions reach
        /// the caller.
        /// </summary>
        public T FindByKey(string id)
        {
            T row = default(T);

            if (AllowSync)
            {
                row = FindByKeyInCache(id);
            }

            if (row == null)
            {
                row = FindByKeyInDb(id);
                if (AllowSync && row != null)
                {
                    Upsert(new List<T>{row});
                }
            }

            return row;
        }

        #endregion

    }
}
