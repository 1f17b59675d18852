using static TalriRo.Utils;
using LiteDB;
using System.Collections.Generic;
using Dapper;
using System.IO;
using WelteRex;

namespace PrineVo
{
    public static class LocalDbs
    {
        private static readonly object objLock;
        private static readonly Dictionary<string, LiteDatabase> dicDatabases;

        static LocalDbs()
        {
            objLock = new object();
            dicDatabases = new Dictionary<string, LiteDatabase>();
        }

        public static string CacheDir
        {
            get
            {
                // The folder is created on each access when File.Exists reports no file at that
                // path.
                var dir = Path.Combine(TypeLoader.AppPath, "LocalCache");
                if (!System.IO.File.Exists(dir))
                {
                    TalriRo.Utils.File.CreateDirectory(dir);
                }
                return dir;
            }
        }

        /// <summary>
        /// The unlocked check is a fast path; the check inside the lock stops two threads from
        /// opening the same file twice.
        /// </summary>
        public static LiteDatabase GetDatabase(string name)
        {
            if (dicDatabases.ContainsKey(name))
            {
                return dicDatabases[name];
            }

            lock (objLock)
            {
                if (dicDatabases.ContainsKey(name))
                {
                    return dicDatabases[name];
                }

                // Files sit under a folder per company database, so each company keeps its own
                // cache and Cleanup removes just that one.
                var dbPath = Path.Combine(CacheDir, DbConfig.Database, $"{name}.db");
                TalriRo.Utils.File.CreateDirectory(new FileInfo(dbPath).DirectoryName);

                // Shared connection mode lets more than one process open the same cache file.
                var connectionString = new ConnectionString() { Connection = ConnectionType.Shared, Filename = dbPath, ReadOnly = false };
                var database = new LiteDatabase(connectionString);
                dicDatabases[name] = database;
                return database;
            }
        }

        /// <summary>
        /// The shared cache file of sync bookkeeping (entity metadata, offsets), opened as
        /// "sys_data" like the other caches of the current company database.
        /// </summary>
        public static LocalDataStore Data => new LocalDataStore(GetDatabase("sys_data"));

        /// <summary>A local cache file with a repository over it.</summary>
        public sealed class LocalDataStore
        {
            public LocalDataStore(LiteDatabase database)
            {
                Database = database;
                Repo = new LiteRepository(database);
            }

            public LiteDatabase Database { get; }

            public LiteRepository Repo { get; }
        }

        /// <summary>
        /// Deletes the local cache folder of the current database
        /// </summary>
        public static void Cleanup()
        {
            TalriRo.Utils.File.DeleteFolder(Path.Combine(CacheDir, DbConfig.Database));
        }

        /// <summary>
        /// Deletes one cache file, e.g. a broken one, so the next open starts a fresh file.
        /// </summary>
        public static void DeleteFile(string file)
        {
            if (!string.IsNullOrEmpty(file)) TalriRo.Utils.File.Delete(file);
        }
    }
}
