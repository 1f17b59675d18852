/*
 * Holds a static registry of sync adapters by entity type and runs actions across it: full
 * cleanup, a forced fetch, and a resync of one entity. Each Clean and SyncNow call has its own
 * try, so one adapter's failure does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PrineVo.UI;
using LiteDB;
using NLog;

namespace PrineVo.Sync {
	/// <summary>
	/// Sync manager to handle sunchronizing with cloud
	/// </summary>
	public class SyncManager {
		public static readonly Logger log = LogManager.GetLogger("SyncMng");
		public static readonly Dictionary<EntityTableType, ISyncAdapter> AdapterByEntity = new Dictionary<EntityTableType, ISyncAdapter>();
		public static SyncProcessor Processor { get; } = new SyncProcessor();

		public static void Cleanup(bool configChange = false, Action action = null) {
			try {
				// A config change also deletes the DbUp.last file in the application folder before
				// the adapters are cleared.
				if (configChange) {
					TalriRo.Utils.File.Delete(Path.Combine(TypeLoader.AppPath, "DbUp.last"));
				}
			} catch (Exception ex) {
				log.Error("Error cleanup {0}", ex.Message, ex);
			}

			foreach (var syncAdapter in AdapterByEntity.Values) {
				try {
					syncAdapter.Clean();
				} catch (Exception e) {
					log.Error("Error while clean {0}", e.Message);
				}

				try {
					syncAdapter.SyncNow();
				} catch (Exception e) {
					log.Error("Error while Resync {0}", e.Message);
				}
			}

			// Invoked after every adapter has been cleaned and has had a sync requested.
			action?.Invoke();
		}

		public static void StartAsync() {
			Processor.Start();
		}

		public static void ForceSync() {
			Cleanup();
			// Cleanup runs on the calling thread; FetchChange is then handed to TalriRo.Utils.Run.
			TalriRo.Utils.Run(() => {
				Processor.FetchChange();
			});
		}

		public static bool AllowSyncAdapter { get { return Processor.CacheEnabled; } }

		public static void AddAdapters(params IRowAdapter[] adapters) {
			foreach (IRowAdapter adapter in adapters) {
				// Each adapter must also implement ISyncAdapter or the cast throws; a later
				// adapter for the same entity type replaces the earlier one.
				AdapterByEntity[adapter.EntityType] = (ISyncAdapter)adapter;
			}
		}

		public static List<EntityTableType> AllEntityTypes {
			get { return AdapterByEntity.Select(a => a.Key).ToList(); }
		}

		public static void Resync(EntityTableType entityType) {
			AdapterByEntity.TryGetValue(entityType, out var syncAdapter);
			// An entity type with no registered adapter is ignored.
			if (syncAdapter == null) return;
			try {
				syncAdapter.Clean();
			} catch (Exception e) {
				log.Error("Error while clean {0}", e.Message);
			}

			try {
				syncAdapter.SyncNow();
			} catch (Exception e) {
				log.Error("Error while Resync {0}", e.Message);
			}
		}

		public static void InvalidateConfig() {
			SyncConfig.ClearCache();
		}
	}
}
