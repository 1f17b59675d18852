/*
 * Persists import column mappings per key in the local LiteDB database "sys_config", collection
 * "sys_import_mappings", using the key as the document id. Load and Save serialise access through
 * one process-wide lock and swallow errors, returning null or doing nothing.
 */
using PrineVo.ImportExport;
using C1.Win.C1FlexGrid;
using LiteDB;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PrineVo.ImportExport
{
    public class RowImportMapping
    {
        /// <summary>
        /// Save overwrites this with its key argument before storing.
        /// </summary>
        [BsonId]
        public string Id { get; set; }
        public string PrimaryColumn { get; set; }
        /// <summary>
        /// New instances use case-insensitive keys, so "Name" and "name" address the same entry.
        /// </summary>
        public Dictionary<string, string> MasterMappings { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> DetailMappings { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Per sheet column, the conversion applied to its values on import ("None" for none).</summary>
        public Dictionary<string, string> TransformMappings { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    public static class ImportMappingStorage
    {
        private static readonly object FileLock = new object();
        /// <summary>
        /// Each access fetches the database and collection again from LocalDbs.
        /// </summary>
        private static ILiteCollection<RowImportMapping> Collection
        {
            get
            {
                var db = LocalDbs.GetDatabase("sys_config");
                return db.GetCollection<RowImportMapping>("sys_import_mappings");
            }
        }
        /// <summary>
        /// A blank key, a missing id and any exception all give null, so callers cannot tell a
        /// failure from an absent mapping.
        /// </summary>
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

        /// <summary>
        /// Inserts or replaces the mapping under key; a blank key or a null config is ignored, and
        /// failures are silent.
        /// </summary>
        public static void Save(string key, RowImportMapping config)
        {
            if (string.IsNullOrWhiteSpace(key) || config == null) return;
            try
            {
                lock (FileLock)
                {
                    config.Id = key;
                    Collection.Upsert(config);
                }
            }
            catch { }
        }
    }
}
