/*
 * Base for file caches of query results. Files live under BaseDir/LocalCache/<user>/<region>, and
 * version records are kept in the LiteDB repository from LocalDbFactory. Each key becomes a file
 * id, and each id has a CacheMeta record holding its key, region, source table and a version
 * counter. Subclasses write through PrepareFolder, Update and GetCacheFileName, while Invalidate
 * raises versions and deletes files for every key tagged with a table. The user folder is
 * recomputed on every call, so it follows the current request user and falls back to admin when
 * that user is null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using WelteRex;
using PrineVo;
using PrineVo.Module.DataCache;
using static PrineVo.Views;
using PrivoLix;
using LiteDB;

namespace TalriRo.Modules.DataCache
{
    internal abstract class AbstractCache
    {
        public bool ClearOnStart { get; }

        public static string CacheFolderPath()
        {
            return Path.Combine(PrineVo.GlobalEnv.BaseDir, "LocalCache", PrineVo.GlobalRequest.Request.User ?? "admin");
        }

        public string Region { get; protected set; }
        public string CacheDir => Path.Combine(CacheFolderPath(), Region);

        public string CacheMetaFile => Path.Combine(CacheFolderPath(), Region, Region + ".amf");

        /// <summary>
        /// The region is part of the input, so the same key in two regions gives two different ids
        /// and files.
        /// </summary>
        private string GetKeyId(string key)
        {
            return Decryptor.Md5(Region + "_" + key).ToLower();
        }

        protected AbstractCache(string folder, bool clearOnStart)
        {
            Region = folder.ToLower();
            ClearOnStart = clearOnStart;
        }

        /// <summary>
        /// Deletes only the region's folder and its .amf file; the CacheMeta records in LiteDB
        /// stay. Failures are logged, not thrown.
        /// </summary>
        public void Clear()
        {
            //Clear meta
            try
            {
                Utils.File.DeleteFolder(CacheDir);
                
                Utils.File.Delete(CacheMetaFile);
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
        }

        protected string GetCacheFileName(string key)
        {
            return Path.Combine(CacheFolderPath(), Region, GetKeyId(key) + ".acf");
        }

        public void InitCache()
        {
            // With ClearOnStart the folder is only removed here, not recreated. PrepareFolder
            // creates it again on the next write.
            if (ClearOnStart)
            {
                Clear();
                return;
            }

            // Ensure cache folder exist to prevent throw error
            var folderPath = CacheDir;
            try
            {
                if (!Directory.Exists(folderPath))
                {
                    Utils.File.CreateDirectory(folderPath);
                    Utils.File.GrantAccess(folderPath);
                }
            }
            catch (Exception ex)
            {
                Msg.LogWarning("Failed to invalidate cache folder " + folderPath, ex);
            }
        }


        public List<CacheMeta> Meta
        {
            get
            {
                try
                {
                    var query = LiteDB.Query.EQ("Region", Region);
                    return LocalDbFactory.Repo.Fetch<CacheMeta>(query);
                }
                catch (Exception ex)
                {
                    Msg.LogError(ex);
                    return new List<CacheMeta>();
                }
            }
        }

        /// <summary>
        /// Unlike InitCache, this method does not catch, so a failure here reaches the caller.
        /// </summary>
        protected void PrepareFolder()
        {
            var folderPath = CacheDir;
            if (!Directory.Exists(folderPath))
            {
                Utils.File.CreateDirectory(folderPath);
                Utils.File.GrantAccess(folderPath);
            }
        }

        /// <summary>
        ///     Update cache if cache is stale
        /// </summary>
        public long Update(DbTable table, string key, long version)
        {
            var id = GetKeyId(key);
            var query = LiteDB.Query.EQ("_id", id);
            var item = LocalDbFactory.Repo.FirstOrDefault<CacheMeta>(query);
            // A new record starts at version 1, whatever version is passed. An existing record
            // gains the passed amount: version 3 updated with 1 becomes 4. A version of 0 or less
            // leaves the record unchanged and just returns its version.
            if (item == null)
            {
                item = new CacheMeta
                {
                    Id = id,
                    Sql = key,
                    Region = Region,
                    Table = Enum.GetName(typeof(DbTable), table),
                    Version = 1
                };
                LocalDbFactory.Repo.Insert(item);
            }
            else if (version > 0)
            {
                item.Version += version;
                item.Table = Enum.GetName(typeof(DbTable), table);
                item.Sql = key;
                LocalDbFactory.Repo.Update(item);
            }
            return item.Version;
        }

        /// <summary>
        /// An error is logged and ends the loop, so metas after a failing one keep their old
        /// version and their files.
        /// </summary>
        public void Invalidate(DbTable table)
        {
            try
            {
                //Update version
                var query = LiteDB.Query.EQ("Table", Enum.GetName(typeof(DbTable), table));
                List<CacheMeta> lstMeta = LocalDbFactory.Repo.Fetch<CacheMeta>(query);
                // Matches every cached key whose last write was tagged with this table, across all
                // regions; file deletion below uses each meta's own region.
                if (lstMeta == null || lstMeta.Count <= 0) return;

                foreach (CacheMeta meta in lstMeta)
                {
                    meta.Version += 1;
                    LocalDbFactory.Repo.Update(meta);

                    // Despite its name, this is a single cache file path for the meta's region and
                    // id.
                    var cacheFolder = Path.Combine(CacheFolderPath(), meta.Region, meta.Id + ".acf");
                    Utils.File.Delete(cacheFolder);
                }
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
        }
    }
}
