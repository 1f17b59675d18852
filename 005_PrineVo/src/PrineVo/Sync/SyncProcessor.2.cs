/*
 * Drives periodic syncing. Start schedules FetchChange every five seconds and, when the cache is
 * enabled, a thirty-minute monitor that asks each allowed adapter to sync. FetchChange polls
 * notifications, then compares each topic's server offset in sys_CacheConsumer with the adapter's
 * local offset, syncs the adapters whose offsets differ and notifies subscribed observers of that
 * entity type. The shared processingCount keeps FetchChange and Monitor from starting while either
 * is running. SqlFetch is assigned in EnsureSchemas, which Start calls only with the cache
 * enabled.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TalriRo.MessageBus;
using PrineVo.Notify;
using PrineVo.UI;
using FluentScheduler;
using NLog;

namespace PrineVo.Sync {

	public sealed class EntityChangeUnsubscriber<EntityTableType> : IDisposable {
		private readonly ISet<IObserver<EntityTableType>> _observers;

		private readonly IObserver<EntityTableType> _observer;

		internal EntityChangeUnsubscriber(ISet<IObserver<EntityTableType>> observers, IObserver<EntityTableType> observer) {
			_observers = observers;
			_observer = observer;
		}

		/// <summary>
		/// Removing the observer from the processor's set ends its notifications; disposing again
		/// has no further effect.
		/// </summary>
		public void Dispose() => _observers.Remove(_observer);
	}

	/// <summary>
	/// Processor to manage syncing, when need second of day.
	/// </summary>
	public class SyncProcessor : IDisposable {
		public static readonly Logger log = LogManager.GetLogger("PendingTopic");
		protected readonly HashSet<IObserver<EntityTableType>> _observers = new HashSet<IObserver<EntityTableType>>();

		/// <summary>
		/// Requires both the system cache setting and a cloud database configuration.
		/// </summary>
		public bool CacheEnabled { get { return ThamSoHeThong.CacheEnabled && WelteRex.DbConfig.IsCloud; } }
		
		private int processingCount = 0;
		public bool Pause { get; set; }
		public void Dispose() {
			_observers.Clear();
		}

		public IDisposable Subscribe(IObserver<EntityTableType> observer) {
			if (observer != null) {
				_observers.Add(observer);
			}
			return new EntityChangeUnsubscriber<EntityTableType>(_observers, observer);
		}

		public void OnAudit(EntityTableType entityType) {
			try {
				// A single try wraps the whole loop, so an observer that throws stops delivery to
				// the observers after it.
				foreach (var observer in _observers) {
					observer.OnNext(entityType);
				}
			} catch (Exception e) {
				log.Error("[{0}] Error while fire audit: {1}", entityType, e.Message);
			}
		}


		/// <summary>
		/// Start processor to fetch data changes from cloud
		/// </summary>
		public void Start() {
			// Schema setup and the monitor job run only with the cache enabled, but the
			// five-second FetchChange job is always scheduled, so notification polling runs either
			// way.
			TalriRo.Utils.Run(() => {
				try {
					if (CacheEnabled) {
						SyncSchemas.SyncTopics();
						EnsureSchemas();
						JobManager.AddJob(() => Monitor(), (schedule) => schedule.WithName("syncMonitor").ToRunEvery(30).Minutes());
						Monitor();
					}
					JobManager.AddJob(FetchChange, s => s.WithName("sync").ToRunEvery(5).Seconds());
				} catch (Exception e) {
					log.Error("Failed start async: {0}", e.Message);
				}
			});
		}

		/// <summary>
		/// Start calls this only after CacheEnabled was true, so unless that changed meanwhile the
		/// second query is chosen: every topic from 20 up with an offset above 1.
		/// </summary>
		private void EnsureSchemas() {
			try {

				var intTopicIdList = new List<int>();
				foreach (var elem in SyncManager.AdapterByEntity.Values) {
					if (elem.AllowSync) {
						intTopicIdList.Add((int)elem.EntityType);
					}
				}
				if (!CacheEnabled) {
					var str = String.Join(",", intTopicIdList);
					SqlFetch = "select TopicID,LastOffset from sys_CacheConsumer where LastOffset > 1 and TopicID in (" + str + ")";
				} else {
					SqlFetch = "select TopicID,LastOffset from sys_CacheConsumer where TopicID >= 20 and LastOffset > 1";
				}
			} catch (Exception e) {
				log.Error("Ensure schema with error: {0}", e.Message);
			}

			// Schema errors are logged per adapter so the remaining adapters are still processed.
			foreach (var elem in SyncManager.AdapterByEntity.Values) {
				if (elem.AllowSync) {
					try {
						elem.EnsureSchema();
					} catch (Exception e) {
						log.Error("[{0}] Ensure schema with error: {1}", elem.EntityType, e.Message);
					}
				}
			}
		}

		private void Monitor() {
			// Skips while a FetchChange or another Monitor pass is counted as running.
			if (!CacheEnabled || processingCount > 0) {
				log.Warn("Skip monitor CacheEnabled {0}, processing {1}", CacheEnabled, processingCount);
				return;
			}

			log.Warn("Monitor CacheEnabled {0}", CacheEnabled);
			Interlocked.Increment(ref processingCount);
			try {
				foreach (var elem in SyncManager.AdapterByEntity.Values) {
					if (!elem.AllowSync) continue;
					elem.SyncNow();
				}
			} catch (Exception e) {
				log.Error("Error monitor: {0}", e.Message);
			} finally {
				Interlocked.Decrement(ref processingCount);
			}
		}

		public void FetchChange() {
			// Returns at once while a previous fetch or monitor pass is still counted as running,
			// since this job fires every five seconds.
			if (processingCount > 0) return;
			Interlocked.Increment(ref processingCount);
			try {
				NotifyRunner.Instance.Poll();

				if (CacheEnabled) {
					DoFetchChange();
				}
			} catch (Exception e) {
				log.Error("Error sync: {0}", e.Message);
			} finally {
				Interlocked.Decrement(ref processingCount);
			}
		}

		private string SqlFetch = "";

		private void DoFetchChange() {
			// Example: a server offset of 120 with a local offset of 100 triggers SyncNow and
			// OnAudit; a local offset of 120 skips the topic. Topics without a registered, allowed
			// adapter are ignored.
			var rows = Db.Query<LocalTopic>(SqlFetch);
			foreach (LocalTopic row in rows) {
				var entityType = (EntityTableType)row.TopicID;
				SyncManager.AdapterByEntity.TryGetValue(entityType, out var syncAdapter);
				if (syncAdapter == null || !syncAdapter.AllowSync) continue;
				
				var local = syncAdapter.Local;
				if (local != null && local.LastOffset == row.LastOffset) {
					continue;
				}
				try {
					syncAdapter.SyncNow();
				} catch (Exception e) {
					log.Error("Error syncAsync: {0}", e.Message);
				}
				// Observers are notified even when SyncNow threw.
				OnAudit(entityType);
			}
		}

		public void AddSync(EntityTableType entityType) {
			if (CacheEnabled) {
				SyncManager.AdapterByEntity.TryGetValue(entityType, out var syncAdapter);
				if (syncAdapter != null && syncAdapter.AllowSync) {
					try {
						syncAdapter.SyncNow();
					} catch (Exception e) {
						log.Error("Error syncAsync: {0}", e.Message);
					}
				}
			}
			// Observers are notified even when the cache is off or no adapter syncs.
			OnAudit(entityType);
		}
	}
}
