/*
 * Holds in-memory code-to-name lookups per folder, filled from a DataTable on first use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Msg = PrineVo.Views.Msg;

namespace TalriRo.Modules.DataCache {

    public class MemoryCache : IDisposable {

        private IDictionary<string, IDictionary<string,string>> _Store = new Dictionary<string, IDictionary<string,string>>();

        /// <summary>
        /// Refills whenever the folder is missing, null or empty. Keys are upper-cased, so "ab" and
        /// "AB" land on one entry and the later row wins. If fetching fails, the empty dictionary
        /// stays and is refetched next time.
        /// </summary>
        public IDictionary<string, string> Fetch(string folder, Func<DataTable> fetch, string col1 = "Code", string col2 = "Name") {
            if (!_Store.ContainsKey(folder) || _Store[folder] == null || _Store[folder].Count <= 0) {
                var dict = new Dictionary<string, string>();
                _Store[folder] = dict;

                try {
                    var t = fetch != null ? fetch() : null;
                    foreach (DataRow r in t.Rows) {
                        dict[CoreCols.GetString(col1, r).ToUpper()] = CoreCols.GetString(col2, r);
                    }
                } catch (Exception ex) {
                    Msg.LogError(ex);
                }
            }
            return GetEntries(folder);
        }

        public IDictionary<string, string> GetEntries(string key) {
            if (_Store.ContainsKey(key)) {
                return _Store[key];
            }
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// A blank key empties every folder; otherwise that folder is set to null, which Fetch
        /// treats as missing.
        /// </summary>
        public void Clear(string key = null) {
            if (string.IsNullOrEmpty(key)) {
                _Store.Clear();
            } else {
                _Store[key] = null;
            }
        }

        public void Dispose() {
            try {
                _Store.Clear();
                _Store = null;
            } catch (Exception ex) {
                Msg.LogError(ex);
            }
        }
    }
}
