/*
 * Stores and retrieves import column mappings by key in the "sys_import_mappings" collection of
 * the "sys_config" local database. Load returns null for a blank key, a missing record or any
 * error. Save ignores blank keys, null configs and any error, so both calls never throw to the
 * caller.
 */
using System;
using System.Collections.Generic;
using LiteDB;

namespace PrineVo.ImportExport
{
    public class RowImportMapping
    {
        [LiteDB.BsonId]
        public string Id { get; set; }
        public string PrimaryColumn { get; set; }
        /// <summary>
        /// Dictionaries created here compare keys ignoring case.
        /// </summary>
        public Dictionary<string, string> MasterMappings { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> DetailMappings { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    public static class ImportMappingStorage
    {
        /// <summary>
        /// Lets only one thread at a time read or write the collection within this process.
        /// </summary>
        private static readonly object FileLock = new object();

        private static LiteDB.ILiteCollection<RowImportMapping> Collection
        {
            get
            {
                var db = LocalDbs.GetDatabase("sys_config");
                return db.GetCollection<RowImportMapping>("sys_import_mappings");
            }
        }

        public static RowImportMapping Load(string key)
        {
            if (string.IsNullOrWhiteSpace(key)) return null;
            try
            {
                lock (FileLock)
                {
                    return Collection.FindById(key);
                }
            }
            catch { }
            return null;
        }

        public static void Save(string key, RowImportMapping config)
        {
            if (string.IsNullOrWhiteSpace(key) || config == null) return;
            try
            {
                lock (FileLock)
                {
                    // Overwrites the caller's Id with the key, so the object stays bound to it;
                    // Upsert then inserts a new record or replaces the one with that Id.
                    config.Id = key;
                    Collection.Upsert(config);
                }
            }
            catch { }
        }
    }
}
