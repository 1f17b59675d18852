/*
 * Drives the change poll that keeps local caches and notifications current, and passes change
 * events to observers. Start drops the server sync objects, then registers a 5-second job calling
 * PacedFetchChange, which thins polls to every 30 seconds while the user is idle or the window is
 * in the background. FetchChange runs one combined offset query for notifications and each
 * eligible adapter. For every returned topic it either polls notifications or calls SyncNow on an
 * adapter whose local offset differs, then raises OnAudit. Monitor and FetchChange skip their work
 * while processingCount is above zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TalriRo;
using PrineVo.Notify;
using FluentScheduler;
using NLog;


namespace PrineVo.Sync
{
    /// <summary>
    /// Disposing removes the observer from the shared set; disposing again does nothing, since
    /// HashSet.Remove then returns false.
    /// </summary>
    public sealed class EntityChangeUnsubscriber<EntityTableType> : IDisposable
    {
        readonly ISet<IObserver<EntityTableType>> _observers;
        readonly IObserver<EntityTableType> _observer;

        internal EntityChangeUnsubscriber(ISet<IObserver<EntityTableType>> observers, IObserver<EntityTableType> observer)
        {
            _observers = observers;
            _observer = observer;
        }

        public void Dispose() => _observers.Remove(_observer);
    }


    public class SyncProcessor : IDisposable
    {
        public static readonly Logger log = LogManager.GetLogger("PendingTopic");
        private static readonly TimeSpan IdlePollInterval = TimeSpan.FromSeconds(30);
        private static readonly TimeSpan IdleAfter = TimeSpan.FromMinutes(2);

        /// <summary>
        /// A set, so subscribing the same observer twice still yields one notification per event.
        /// </summary>
        protected readonly HashSet<IObserver<EntityTableType>> _observers = new HashSet<IObserver<EntityTableType>>();

        /// <summary>
        /// Above zero while a Monitor or FetchChange pass runs.
        /// </summary>
        private int processingCount = 0;
        /// <summary>
        /// Set when each fetch starts; MinValue lets the first idle tick poll at once.
        /// </summary>
        private DateTime lastPoll = DateTime.MinValue;
        /// <summary>
        /// The previous pace, kept only to log changes; it starts as active.
        /// </summary>
        private bool wasActive = true;

        public bool CacheEnabled => ThamSoHeThong.CacheEnabled && WelteRex.DbConfig.IsCloud;

        public bool Pause { get; set; }
        public void Dispose() => _observers.Clear();

        /// <summary>
        /// A null observer is not added but still receives a disposable.
        /// </summary>
        public IDisposable Subscribe(IObserver<EntityTableType> observer)
        {
            if (observer != null)
            {
                _observers.Add(observer);
            }
            return new EntityChangeUnsubscriber<EntityTableType>(_observers, observer);
        }

        public void OnAudit(EntityTableType entityType)
        {
            try
            {
                // An exception from one observer ends delivery to the rest for this event. A copy
                // of the set is walked, so an observer may unsubscribe inside OnNext.
                foreach (var observer in _observers.ToList())
                {
                    observer.OnNext(entityType);
                }
            }
            catch (Exception ex)
            {
                log.Error("[{0}] Error while fire audit: {1}", entityType, ex.Message);
            }
        }

        /// <summary>
        /// Runs on a background task; when the cache is on, Monitor is scheduled every 30 minutes
        /// and also run once at once.
        /// </summary>
        public void Start()
        {
            Utils.Run(() =>
            {
                SyncSchemas.DropSyncObjects();
                try
                {
                    if (CacheEnabled)
                    {
                        JobManager.AddJob(this.Monitor, schedule => schedule.WithName("syncMonitor").ToRunEvery(30).Minutes());
                        Monitor();
                    }
                    // The single sync poll; its pace self-adapts via PacedFetchChange
                    JobManager.AddJob(this.PacedFetchChange, schedule => schedule.WithName("sync").ToRunEvery(5).Seconds());
                }
                catch (Exception ex)
                {
                    log.Error("Failed start async: {0}", ex.Message);
                }
            });
        }

        /// <summary>
        /// Asks every adapter that allows sync to start a run.
        /// </summary>
        private void Monitor()
        {
            if (!CacheEnabled || processingCount > 0)
            {
                log.Warn("Skip monitor CacheEnabled {0}, processing {1}", CacheEnabled, processingCount);
                return;
            }

            log.Warn("Monitor CacheEnabled {0}", CacheEnabled);
            Interlocked.Increment(ref processingCount);
            try
            {
                foreach (var syncAdapter in SyncManager.AdapterByEntity.Values)
                {
                    if (syncAdapter.AllowSync)
                    {
                        syncAdapter.SyncNow();
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error monitor: {0}", ex.Message);
            }
            finally
            {
                Interlocked.Decrement(ref processingCount);
            }
        }

        // Pace the single tick poll by whether the user is active & the window is foreground.
        // Active => 5s; idle/background => 30s.
        private void PacedFetchChange()
        {
            var idle = UserActivity.GetInputIdleTime();
            // An unknown idle time counts as active as long as the window is in the foreground.
            var active = UserActivity.IsAppForeground() && (!idle.HasValue || idle.Value < IdleAfter);
            if (active != wasActive)
            {
                log.Debug("Poll pace: {0}", active ? "active (5s)" : (string.Format("idle ({0:N0}s)", IdlePollInterval.TotalSeconds)));
                wasActive = active;
            }

            // Idle example: a tick 12 s after the last poll is skipped; with 5-second ticks, the
            // next idle poll lands 30 to 35 s after the previous one.
            if (!active && (DateTime.Now - lastPoll) < IdlePollInterval)
            {
                return;
            }

            FetchChange();
        }

        /// <summary>
        /// Public so ForceSync can trigger a poll outside the schedule.
        /// </summary>
        public void FetchChange()
        {
            if (processingCount > 0)
            {
                return;
            }

            Interlocked.Increment(ref processingCount);
            try
            {
                // Stamped before the fetch, so a failed fetch still counts toward the idle
                // interval.
                lastPoll = DateTime.Now;
                DoFetchChange();
            }
            finally
            {
                Interlocked.Decrement(ref processingCount);
            }
        }

        private void DoFetchChange()
        {
            var notify = NotifyRunner.Instance;
            bool pollNotify = notify.CanPoll;
            var offsetAdapters = CacheEnabled
                ? SyncManager.AdapterByEntity.Values.OfType<ITableOffsetAdapter>().Where(a => a.AllowSync).ToList()
                : new List<ITableOffsetAdapter>();
            var sqls = offsetAdapters.Select(a => a.RemoteOffsetSql).ToList();
            if (pollNotify)
            {
                // The notification offset goes first whenever notifications can be polled.
                sqls.Insert(0, NotifyRunner.OffsetSql);
            }

            if (sqls.Count == 0)
            {
                return;
            }

            List<LocalTopic> remote;
            try
            {
                // Each query returns TopicID and LastOffset rows, and union all joins them into
                // one round trip.
                remote = Db.Query<LocalTopic>(string.Join(" union all ", sqls)).ToList();
            }
            catch (Exception ex)
            {
                log.Error("Error fetch offsets: {0}", ex.Message);
                // Notifications are still polled, without an offset, when the offset query fails.
                if (pollNotify)
                {
                    try { notify.Poll(); }
                    catch (Exception nex) { log.Error("Error poll notify: {0}", nex.Message); }
                }
                return;
            }

            foreach (var lo in remote)
            {
                var tableType = (EntityTableType)lo.TopicID;
                if (tableType == EntityTableType.sys_Notify)
                {
                    try { notify.Poll(lo.LastOffset); }
                    catch (Exception ex) { log.Error("Error poll notify: {0}", ex.Message); }
                    continue;
                }

                SyncManager.AdapterByEntity.TryGetValue(tableType, out var adapter);
                if (adapter == null || !adapter.AllowSync)
                {
                    continue;
                }

                var tableLocal = adapter.Local;
                // Equal offsets mean nothing changed; a missing local record counts as a change.
                if (tableLocal != null && tableLocal.LastOffset == lo.LastOffset)
                {
                    continue;
                }

                try { adapter.SyncNow(); } catch (Exception ex) { log.Error("Error syncAsync: {0}", ex.Message); }
                // Raised even when SyncNow threw, and before the run finishes.
                OnAudit(tableType);
            }
        }

        /// <summary>
        /// Used for changes made locally; OnAudit fires even when the cache is off.
        /// </summary>
        public void AddSync(EntityTableType entityType)
        {
            if (CacheEnabled)
            {
                SyncManager.AdapterByEntity.TryGetValue(entityType, out var adapter);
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
            OnAudit(entityType);
        }
    }
}
