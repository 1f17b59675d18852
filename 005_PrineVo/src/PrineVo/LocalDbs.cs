using System.Collections.Generic;
using System.IO;
using LiteDB;

namespace PrineVo
{
    /// <summary>
    /// Lớp quản lý CSDL Local trên máy Khách dùng LiteDB 
    /// </summary>
    public static class LocalDbs
    {
        private static readonly object objLock = new object();
        /// <summary>
        /// One open database per name is kept for the process; callers share it and this class
        /// never disposes it.
        /// </summary>
        private static readonly Dictionary<string, LiteDatabase> dicDatabases = new Dictionary<string, LiteDatabase>();

        /// <summary>
        /// Get Path save Local database file
        /// </summary>
        /// <returns>return path save Local database file</returns>
        public static string CacheDir
        {
            get
            {
                string dbFolder = Path.Combine(TypeLoader.AppPath, "LocalCache");
                if (!Directory.Exists(dbFolder))
                {
                    TalriRo.Utils.File.CreateDirectory(dbFolder);
                }
                return dbFolder;
            }
        }

        /// <summary>
        /// Trả về một database của LiteDb
        /// </summary>
        /// <returns>return LiteDB database opened from the local cache file</returns>
        public static LiteDatabase GetDatabase(string name)
        {
            if (dicDatabases.ContainsKey(name)) { return dicDatabases[name]; }

            lock (objLock)
            {
                // The second check inside the lock stops two threads that both missed the first
                // check from opening the file twice.
                if (dicDatabases.ContainsKey(name)) { return dicDatabases[name]; }

                // Files are grouped per current database, as LocalCache\<database>\<name>.db, so
                // each database keeps its own cache.
                var file = Path.Combine(CacheDir, WelteRex.DbConfig.Database, name + ".db");
                var dir = new FileInfo(file).DirectoryName;
                if (!Directory.Exists(dir))
                {
                    TalriRo.Utils.File.CreateDirectory(dir);
                }
                // Shared mode lets more than one process open the same file.
                var cn = new LiteDB.ConnectionString { Connection = ConnectionType.Shared, Filename = file, ReadOnly = false };
                var db = new LiteDB.LiteDatabase(cn);
                dicDatabases[name] = db;

                return db;
            }

        }


        /// <summary>
        /// Xóa folder cache
        /// </summary>
        public static void Cleanup()
        {
            // Deletes only the current database's folder; caches of other databases stay.
            var file = Path.Combine(CacheDir, WelteRex.DbConfig.Database);
            TalriRo.Utils.File.DeleteFolder(file);
        }
    }
}
