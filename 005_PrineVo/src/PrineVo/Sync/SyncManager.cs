/*
 * Holds the static registry of sync adapters keyed by entity type and the single shared
 * SyncProcessor, and offers entry points that wipe and refresh caches. Cleanup and Resync call
 * Clean and then SyncNow on adapters, catching each step's errors separately so one failing
 * adapter does not stop the others. ForceSync also queues an immediate change poll on a background
 * task.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalriRo;
using FluentScheduler;
using NLog;


namespace PrineVo.Sync
{
    public class SyncManager
    {
        public static readonly Logger log = LogManager.GetLogger("SyncMng");
        /// <summary>
        /// A plain Dictionary; AddAdapters replaces any existing entry for the same entity type.
        /// </summary>
        public static readonly Dictionary<EntityTableType, ISyncAdapter> AdapterByEntity = new Dictionary<EntityTableType, ISyncAdapter>();

        public static SyncProcessor Processor { get; } = new SyncProcessor();

        public static void Cleanup(bool configChange = false, Action action = null)
        {
            // xóa file cập nhật vì có config change
            try
            {
                if (configChange)
                {
                    TalriRo.Utils.File.Delete(System.IO.Path.Combine(TypeLoader.AppPath, "DbUp.last"));
                }
            }
            catch (Exception ex)
            {
                log.Error("Error cleanup {0}", ex.Message, ex);
            }

            foreach (var adapter in AdapterByEntity.Values)
			{
                try
                {
                    adapter.Clean();
                }
                catch (Exception ex)
                {
                    log.Error("Error while clean {0}", ex.Message);
                }

				try
				{
					adapter.SyncNow();
				}
				catch (Exception ex)
				{
					log.Error("Error while Resync {0}", ex.Message);
				}
			}

            // Runs after every adapter has been asked to sync; with BaseSyncAdapter, SyncNow only
            // schedules the run, so syncs may still be in progress.
            action?.Invoke();
        }

        public static void StartAsync() => Processor.Start();

        public static void ForceSync()
        {
            Cleanup();
            Utils.Run(() => Processor.FetchChange());
        }

        public static bool AllowSyncAdapter => Processor.CacheEnabled;

        public static void AddAdapters(params IRowAdapter[] adapters)
        {
            foreach (var adapter in adapters)
            {
                // The cast throws if an adapter is not an ISyncAdapter, leaving the adapters
                // before it registered.
                AdapterByEntity[adapter.EntityType] = (ISyncAdapter)adapter;
            }
        }

        public static List<EntityTableType> AllEntityTypes => AdapterByEntity.Select(a => a.Key).ToList();

        /// <summary>
        /// An entity type with no registered adapter is ignored.
        /// </summary>
        public static void Resync(EntityTableType entityType)
        {
            AdapterByEntity.TryGetValue(entityType, out var adapter);
            if (adapter == null)
            {
                return;
            }

            try
            {
                adapter.Clean();
            }
            catch (Exception ex)
            {
                log.Error("Error while clean {0}", ex.Message); 
            }

            try
            {
                adapter.SyncNow();
            }
            catch (Exception ex)
            {
                log.Error("Error while Resync {0}", ex.Message);
            }
        }

    }
}
