/*
 * Drives cache synchronization. When the cache is enabled, Start creates the topic rows and
 * schemas, then schedules FetchChange every 5 seconds and Monitor every 30 minutes. FetchChange
 * reads consumer offsets from sys_CacheConsumer and syncs each entity whose offset differs from
 * its adapter's local offset, while Monitor audits and syncs every enabled adapter. Both share
 * processingCount, so a pass is skipped while another is running. Fetched entities are announced
 * to subscribed observers through OnAudit.
 */
using TalriRo;
using PrineVo.Notify;
using FluentScheduler;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace PrineVo.Sync
{
    public class SyncProcessor : IDisposable
    {
        protected readonly HashSet<IObserver<EntityTableType>> _observers = new HashSet<IObserver<EntityTableType>>();

        public static readonly Logger log = LogManager.GetLogger("PendingTopic");

        /// <summary>
        /// True only when the system setting and a cloud database configuration both hold.
        /// </summary>
        public bool CacheEnabled { get => ThamSoHeThong.CacheEnabled && WelteRex.DbConfig.IsCloud; }
        public bool Pause { get; set; }

        public void Dispose()
        {
            _observers.Clear();
        }

        public IDisposable Subscribe(IObserver<EntityTableType> observer)
        {
            _observers.Add(observer);
            // Disposing the returned object removes this observer from the set.
            return new EntityChangeUnsubscriber<EntityTableType>(_observers, observer);
        }

        public void OnAudit(EntityTableType entityType)
        {
            try
            {
                // One try wraps the loop, so an observer that throws stops delivery to the
                // observers after it. The error is logged, not rethrown.
                foreach (var observer in _observers)
                {
                    observer.OnNext(entityType);
                }
            }
            catch (Exception ex)
            {
                log.Error("[{0}] Error while fire audit: {1}", entityType, ex.Message);
            }
        }

        public void Start()
        {
            if (!CacheEnabled) return;
            Utils.Run(() =>
            {
                try
                {
                    // Order matters here: topic rows and schemas are prepared before the jobs that
                    // read them are scheduled. An exception at this point leaves no jobs
                    // scheduled.
                    SyncSchemas.SyncTopics();
                    EnsureSchemas();

                    JobManager.AddJob(this.FetchChange, s => s.WithName("sync").ToRunEvery(5).Seconds());
                    JobManager.AddJob(this.Monitor, s => s.WithName("syncMonitor").ToRunEvery(30).Minutes());
                    Monitor();
                }
                catch (Exception ex)
                {
                    log.Error("Failed start async: {0}", ex.Message);
                }
            });
        }

        /// <summary>
        /// Set by EnsureSchemas and run by DoFetchChange on each poll.
        /// </summary>
        string SqlFetch = "";

        void EnsureSchemas()
        {
            // update sql
            try
            {
                var topics = new List<int>();

                foreach (var adapter in SyncManager.AdapterByEntity.Values)
                {
                    if (adapter.AllowSync)
                    {
                        topics.Add((int)adapter.EntityType);
                    }
                }

                // With the cache off, the query is limited to topics of adapters that allow sync.
                // Otherwise it takes every topic at 20 or above whose offset exceeds 1, the
                // starting value given by SyncTopics.
                if (!CacheEnabled)
                {
                    var strTopics = string.Join(",", topics);
                    SqlFetch = "select TopicID,LastOffset from sys_CacheConsumer where LastOffset > 1 and TopicID in (" + strTopics + ")";
                }
                else
                {
                    SqlFetch = "select TopicID,LastOffset from sys_CacheConsumer where TopicID >= 20 and LastOffset > 1";
                }
            }
            catch (Exception ex)
            {
                log.Error("Ensure schema with error: {0}", ex.Message);
            }
            foreach (var adapter in SyncManager.AdapterByEntity.Values)
            {
                if (adapter.AllowSync)
                {
                    adapter.EnsureSchema();
                }
            }
        }

        void Monitor()
        {
            // Skips while a FetchChange or Monitor pass holds processingCount.
            if (!CacheEnabled || (processingCount > 0))
            {
                log.Warn("Skip monitor CacheEnabled {0}, processing {1}", CacheEnabled, processingCount);
                return;
            }
            log.Warn("Monitor CacheEnabled {0}", CacheEnabled);
            Interlocked.Increment(ref processingCount);
            try
            {
                try
                {
                    // A single try surrounds the loop, so an exception from one adapter ends the
                    // pass for the rest.
                    foreach (var adapter in SyncManager.AdapterByEntity.Values)
                    {
                        if (!adapter.AllowSync) continue;
                        adapter.Audit();
                        adapter.SyncNow();
                    }
                }
                catch (Exception ex)
                {
                    log.Error("Error monitor: {0}", ex.Message);
                }
            }
            finally
            {
                Interlocked.Decrement(ref processingCount);
                // The finally block releases the counter and logs health even after an error.
                SyncManager.LogHealthSummary();
            }
        }
        int processingCount = 0;
        public void FetchChange()
        {
            // Notifications are polled on every tick, even when the cache is off or another pass
            // is running.
            NotifyRunner.Instance.Poll();
            if (!CacheEnabled || (processingCount > 0))
            {
                return;
            }
            Interlocked.Increment(ref processingCount);
            try
            {
                try
                {
                    AuditKnownIssues();
                    DoFetchChange();
                }
                catch (Exception ex)
                {
                    log.Error("Error sync: {0}", ex.Message);
                }
            }
            finally
            {
                Interlocked.Decrement(ref processingCount);
                SyncManager.LogHealthSummary();
            }
        }

        void AuditKnownIssues()
        {
            // Only adapters with actual issues need compare/repair probing on each poll.
            foreach (var adapter in SyncManager.AdapterByEntity.Values)
            {
                if (!adapter.AllowSync) continue;
                if (adapter.Health.ConsecutiveMismatchCount <= 0) continue;
                adapter.Audit();
            }
        }

        public void DoFetchChange()
        {
            // only fetch changed tables
            var changedTopics = Db.Query<LocalTopic>(SqlFetch);

            foreach (var localTopic in changedTopics)
            {
                // TopicID values map directly onto EntityTableType. Topics with no registered or
                // enabled adapter are ignored.
                var entityType = (EntityTableType)localTopic.TopicID;
                SyncManager.AdapterByEntity.TryGetValue(entityType, out ISyncAdapter adapter);
                if (adapter == null) continue;
                if (!adapter.AllowSync) continue;
                // A null local state always syncs. For example, a local offset of 41 against a
                // consumer offset of 42 syncs, while 42 against 42 is skipped.
                var local = adapter.Local;
                // no change from last sync?
                if (local != null && local.LastOffset == localTopic.LastOffset) continue;
                try
                {
                    adapter.SyncNow();
                }
                catch (Exception ex)
                {
                    log.Error("Error syncAsync: {0}", ex.Message);
                }
                // Observers are notified even when SyncNow threw.
                OnAudit(entityType);
            }
        }

        public void AddSync(EntityTableType entityType)
        {
            if (CacheEnabled)
            {
                SyncManager.AdapterByEntity.TryGetValue(entityType, out ISyncAdapter adapter);
                if (adapter != null && adapter.AllowSync)
                {
                    try
                    {
                        adapter.SyncNow();
                    }
                    catch (Exception ex)
                    {
                        log.Error("Error syncAsync: {0}", ex.Message);
                    }
                }
            }
            // Observers are notified even when the cache is off or no adapter is registered.
            OnAudit(entityType);
        }
    }

    public sealed class EntityChangeUnsubscriber<EntityTableType> : IDisposable
    {
        private readonly ISet<IObserver<EntityTableType>> _observers;
        private readonly IObserver<EntityTableType> _observer;

        internal EntityChangeUnsubscriber(ISet<IObserver<EntityTableType>> observers, IObserver<EntityTableType> observer)
            => (_observers, _observer) = (observers, observer);

        /// <summary>
        /// Removing from the set is harmless when the observer is already gone, so repeated
        /// disposal does nothing further.
        /// </summary>
        public void Dispose() => _observers.Remove(_observer);
    }
}
