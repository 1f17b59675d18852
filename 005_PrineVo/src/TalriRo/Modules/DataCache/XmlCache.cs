/*
 * Stores each cached DataTable as an XML file with its schema, named by the base class's key id,
 * and reads it back.
 */
using System;
using System.Data;
using System.IO;
using PrineVo;
using static PrineVo.Views;

namespace TalriRo.Modules.DataCache
{
    /// <inheritdoc cref="ICache" />
    internal class XmlCache : AbstractCache, ICache
    {
        public XmlCache(string folder, bool clearOnStart) : base(folder, clearOnStart)
        {
        }

        public DataTable Get(string key)
        {
            var cacheFileName = GetCacheFileName(key);
            // Returns null both for a missing file and for a file that fails to load. The load
            // error is logged.
            if (!File.Exists(cacheFileName)) return null;
            try
            {
                //Load file xml
                var dt = new DataTable();
                dt.ReadXml(cacheFileName);
                return dt;
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }

            return null;
        }


        public void Set(DbTable table, string key, DataTable dt)
        {
            if (dt == null) return;
            try
            {
                // DataTable.WriteXml throws when TableName is empty, so a placeholder name is set
                // first.
                if (string.IsNullOrEmpty(dt.TableName)) dt.TableName = "TableName";

                PrepareFolder();

                // The version is raised before the file is written, so a failed write still leaves
                // the version raised.
                Update(table, key, 1);
                var cacheFileName = GetCacheFileName(key);
                dt.WriteXml(cacheFileName, XmlWriteMode.WriteSchema);
            }
            catch (Exception ex)
            {
                Msg.LogWarning("Error while write cache key=" + key, ex);
            }
        }
    }
}
