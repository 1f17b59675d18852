/*
 * Loads system settings from the S00T_HeThong table into a process-wide, case-insensitive
 * code-to-value dictionary that is filled on first use and rebuilt on demand. Store loads lazily
 * through InitStore, while ClearCache reloads unconditionally. Both build a new dictionary under
 * one lock, fill in defaults and replace the reference in one assignment, so a caller holding the
 * old dictionary keeps reading old values.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrineVo.Sync {
    public static class SyncConfig {
        static Logger log = LogManager.GetLogger("SyncConfig");

        static object _lock = new object();
        /// <summary>
        /// An empty dictionary means nothing is loaded, and Store reloads whenever it is empty.
        /// </summary>
        private static Dictionary<string, string> _store = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Default values for known config codes when the database has no row or an empty value for them.
        /// </summary>
        private static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
            { "DongTienNguyenTe", "VND" },
        };

        /// <summary>Áp giá trị mặc định cho các khóa còn thiếu hoặc rỗng sau khi nạp CSDL (chỉ khi CSDL có dữ liệu).</summary>
        private static void ApplyDefaults(Dictionary<string, string> dict) {
            // Defaults are added only to a non-empty load, so a failed or empty fetch leaves the
            // store empty and the next Store access tries the database again.
            if (dict.Count == 0)
                return;
            foreach (var kv in Defaults) {
                // A default replaces a missing, empty or whitespace-only value: DongTienNguyenTe
                // mapped to "" becomes VND.
                if (!dict.TryGetValue(kv.Key, out var val) || string.IsNullOrWhiteSpace(val))
                    dict[kv.Key] = kv.Value;
            }
        }

        public static Dictionary<string, string> Store {
            get {
                if (_store.Count == 0) {
                    InitStore();
                }
                return _store;
            }
        }

        /// <summary>
        /// Errors are logged and turned into an empty result, which callers treat as nothing
        /// loaded.
        /// </summary>
        private static IEnumerable<RowConfig> FetchFromDb() {
            var start = DateTime.Now;
            try {
                var sql = "SELECT MaTS, GiaTri FROM S00T_HeThong WITH (NOLOCK)";
                return Db.Query<RowConfig>(sql);
            } catch (Exception ex) {
                log.Error("Load tsht error: {0}", ex.Message);
                return Enumerable.Empty<RowConfig>();
            } finally {
                var end = DateTime.Now - start;
                log.Info("Load tsht in {0}.{1}", end.Seconds, end.Milliseconds);
            }
        }

        public static Dictionary<string, string> InitStore() {
            lock (_lock) {
                // Checked again under the lock so that concurrent first callers load only once.
                if (_store.Count > 0) {
                    return _store;
                }
                try {
                    var list = FetchFromDb();
                    var dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var item in list) {
                        if (!string.IsNullOrEmpty(item.MaTS)) {
                            // Rows with an empty code are skipped, and a repeated code keeps the
                            // last value read.
                            dict[item.MaTS] = item.GiaTri;
                        }
                    }
                    ApplyDefaults(dict);
                    _store = dict;
                } catch (Exception ex) {
                    log.Error("Error load tsht: {0}", ex.Message);
                }
                return _store;
            }
        }

        /// <summary>
        /// Reload the config cache from the database
        /// </summary>
        public static void ClearCache() {
            lock (_lock) {
                try {
                    // Always queries, even when the store is loaded. An empty result replaces the
                    // store with an empty dictionary, which Store reloads on its next access.
                    var list = FetchFromDb();
                    var dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var item in list) {
                        if (!string.IsNullOrEmpty(item.MaTS)) {
                            dict[item.MaTS] = item.GiaTri;
                        }
                    }
                    ApplyDefaults(dict);
                    _store = dict;
                } catch (Exception ex) {
                    log.Error("ClearCache error: {0}", ex.Message, ex);
                }
            }
        }



    }

    /// <summary>
    /// Adapter class to config to local
    /// </summary>
    [Serializable]
    public class RowConfig {
        public string MaTS {
            get; set;
        }
        public string GiaTri {
            get; set;
        }
    }
}
