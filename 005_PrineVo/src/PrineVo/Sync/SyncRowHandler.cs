/*
 * A per-entity handler that opens its own LiteDB database on first use and runs a sync action
 * without letting runs overlap. SyncNowAsync checks the global AllowSync flag and a processing
 * counter, then hands the action to Utils.Run. The counter is released in finally, so a failed run
 * does not block later ones.
 */
using TalriRo;
using WelteRex;
using LiteDB;
using NLog;
using System;
using System.Threading;

namespace PrineVo.Sync
{
    /// <summary>
    /// Xử lý và lưu vào database cache của client
    /// Mỗi entity type có một handler
    /// </summary>
    public class SyncRowHandler
    {
        protected Logger log;
        public SyncRowHandler(SyncEntityInfo entity)
        {
            Entity = entity;
            log = NLog.LogManager.GetLogger(entity.RowType.Name + "_hdl");
        }

        public SyncEntityInfo Entity { get; }


        private LiteDatabase database;
        public LiteDatabase Database
        {
            get
            {
                // Opened on first access under the lower-cased entity type name, then reused.
                if (database == null)
                    database = LocalDbs.GetDatabase(this.Entity.EntityType.ToString().ToLower());
                return database;
            }
        }


        public bool AllowSync => SyncManager.AllowSyncAdapter;

        private int processing = 0;
        public void SyncNowAsync(IRowAdapter adapter, Action doSyn)
        {

            if (!AllowSync) return;
            // A call that arrives while a run is active is logged and dropped, not queued.
            if (processing > 0)
            {
                log.Info("[doSync-{0}]Syncing skip", Thread.CurrentThread.ManagedThreadId);
                return;
            }
            Interlocked.Increment(ref processing);

            Utils.Run(() =>
            {
                try
                {
                    doSyn();
                }
                catch(Exception ex)
                {
                    // Exceptions are logged with the thread ID and not rethrown.
                    log.Error("[SyncNow-{0}] {1}", Thread.CurrentThread.ManagedThreadId, ex.Message);
                }
                finally
                {
                    Interlocked.Decrement(ref processing);
                }
            });
        }
    }
}
