/*
 * Wraps an ICache of whole tables, serving a table from the cache by key and calling the supplied
 * fetcher to load and store it when the cache has nothing usable. Failures are logged as warnings
 * instead of being thrown.
 */
using System;
using System.Data;
using PrineVo;
using Msg = PrineVo.Views.Msg;


namespace TalriRo.Modules.DataCache {
    
    public class CacheService : ICacheService {
        /// <summary>
        /// Without an explicit cache, an XML-backed cache is created for the lower-cased region
        /// name.
        /// </summary>
        public CacheService(string region, ICache c = null, bool clearOnStart = false) {
            if (c != null) {
                this.Cache = c;
            } else {
                this.Cache = new XmlCache(region.ToLower(), clearOnStart);
            }
        }

        public ICache Cache { get; protected set; }

        /// <summary>
        /// An empty cached table counts as a miss. A blank key skips the cache in both directions,
        /// so every call runs the fetcher.
        /// </summary>
        public DataTable Fetch(DbTable table, string key, Func<DataTable> fetcher = null) {
            DataTable result = null;
            try {
                if (Cache != null && !string.IsNullOrEmpty(key)) {
                    result = Cache.Get(key);
                }
                if (result == null || result.Rows.Count <= 0) {

                    result = fetcher();
                    if (Cache != null && !string.IsNullOrEmpty(key)) {
                        Cache.Set(table, key, result);
                    }
                }
            } catch (Exception) {
                Msg.LogWarning("Failed to fetch data of folder " + Cache.Region + "." + key);
            }
            return result;
        }

        public void Update(DbTable table, string key) {
            try {
                Cache.Update(table, key, 1L);
            } catch (Exception ex) {
                Msg.LogWarning("Failed to update cache folder=" + this.Cache.Region , ex);
            }
        }
    }
}
