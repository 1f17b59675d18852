/*
 * Holds the static registry of sync adapters keyed by entity type and offers process-wide
 * operations over it: starting the processor, cleaning and resyncing one or all adapters, bumping
 * a topic's offset, and collecting health. The same dictionary is read by SyncProcessor and
 * SyncDataProcessor. StartAsync registers the menu adapter before starting the processor whose
 * polling reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalriRo;
using NLog;

namespace PrineVo.Sync
{
    public class SyncManager
    {
        public static readonly Logger log = LogManager.GetLogger("SyncMng");

        public static void Cleanup(bool configChange = false, Action action = null)
        {
            try
            {
                // When the config has changed, the DbUp.last file in the application folder is
                // deleted. A failure here is logged and cleanup carries on.
                if (configChange) Utils.File.Delete(Path.Combine(TypeLoader.AppPath, "DbUp.last"));
            }
            catch (Exception ex)
            {
                log.Error("Error cleanup {0}", ex.Message, ex);
            }
            // Clean and SyncNow are wrapped separately, so a failure in one adapter, or in its
            // clean step, stops neither its resync nor the remaining adapters.
            foreach (var adapter in AdapterByEntity.Values)
            {
                try { adapter.Clean(); }
                catch (Exception ex) { log.Error("Error while clean {0}", ex.Message); }
                try { adapter.SyncNow(); }
                catch (Exception ex) { log.Error("Error while Resync {0}", ex.Message); }
            }

            action?.Invoke();
        }

        public static void StartAsync()
        {
            AddAdapters(SyncMenu.Self);
            Processor.Start();
        }

        public static void ForceSync()
        {
            Cleanup();
            // Cleanup runs on the caller's thread; only the follow-up fetch is handed to
            // Utils.Run.
            Utils.Run(() => Processor.FetchChange());
        }

        public static readonly Dictionary<EntityTableType, ISyncAdapter> AdapterByEntity = new Dictionary<EntityTableType, ISyncAdapter>();
        public static SyncDataProcessor Data = new SyncDataProcessor();
        /// <summary>
        /// Grid data of the adapter's entity from the local cache; null when the cache cannot serve it.
        /// </summary>
        public static System.Data.DataTable LoadGridData(ISyncAdapter adapter, LoadGridContext ctx) => Data.LoadGridData(adapter.EntityType, ctx);
        public static SyncProcessor Processor { get; } = new SyncProcessor();

        public static bool AllowSyncAdapter
        {
            // The whole cache path depends on this: when the processor's CacheEnabled is false,
            // the data queries return null or Unavailable.
            get => Processor.CacheEnabled;
        }

        public static void AddAdapters(params IRowAdapter[] adapters)
        {
            // A later adapter for the same EntityType replaces the earlier one.
            foreach (var a in adapters) AdapterByEntity[a.EntityType] = a;
        }

        public static List<EntityTableType> AllEntityTypes
        {
            get => AdapterByEntity.Select(a => a.Key).ToList();
        }

        public static void Resync(EntityTableType entityType)
        {
            AdapterByEntity.TryGetValue(entityType, out ISyncAdapter adapter);
            if (adapter == null) return;
            try { adapter.Clean(); }
            catch (Exception ex) { log.Error("Error while clean {0}", ex.Message); }
            try { adapter.SyncNow(); }
            catch (Exception ex) { log.Error("Error while Resync {0}", ex.Message); }
        }

        public static void InvalidateConfig()
        {
            SyncConfig.Self.ClearCache();
        }

        public static void Invalidate(EntityTableType type)
        {
            // Adding one to the topic's LastOffset makes it differ from the adapter's local
            // offset, so the next fetch pass resyncs that entity. For example, 42 becomes 43.
            Db.ExecNonQuery($"update sys_CacheConsumer set LastOffset=LastOffset + 1 where TopicID={(int)type}");
        }

        public static List<SyncHealthInfo> GetHealthSnapshot(bool activeOnly = true)
        {
            var rs = new List<SyncHealthInfo>();
            foreach (var adapter in AdapterByEntity.Values)
            {
                if (adapter == null) continue;
                // By default, adapters that do not allow sync are left out. Null entries are
                // always skipped.
                if (activeOnly && !adapter.AllowSync) continue;
                rs.Add(adapter.Health);
            }
            return rs.OrderBy(x => x.EntityName).ToList();
        }

        public static void LogHealthSummary(bool onlyIssues = true)
        {
            var list = GetHealthSnapshot();
            foreach (var x in list)
            {
                // An entity counts as having an issue when it has any consecutive mismatch or
                // error, or a non-empty last error.
                var hasIssue = x.ConsecutiveMismatchCount > 0 || x.ConsecutiveErrorCount > 0 || !string.IsNullOrEmpty(x.LastError);
                if (onlyIssues && !hasIssue) continue;

                log.Info(
                    "[Health:{0}] sync={1}, localOffset={2}, remoteOffset={3}, localRows={4}, remoteRows={5}, lastSync={6}, lastError={7}, repair={8}",
                    x.EntityName,
                    x.LastSyncMode,
                    x.LastLocalOffset,
                    x.LastRemoteOffset,
                    x.LastRowCount,
                    x.LastRemoteRowCount,
                    x.LastSyncTime?.ToString("yyyy-MM-dd HH:mm:ss") ?? "",
                    x.LastError ?? "",
                    x.LastRepairReason ?? ""
                );
            }
        }
    }
}
