/*
 * Keeps one LiteDB file per name and hands out a shared LiteDatabase and a LiteRepository built on
 * it. The constructor and both getters lead to LoadRepo, which opens the file once under a lock
 * and rebuilds it. If that throws, it passes the path to LocalDbs.DeleteFile and then opens the
 * file again. Cleanup empties the file by dropping every collection.
 */
using LiteDB;
using NLog;
using System;
using System.Linq;

namespace PrineVo
{
    public class LocalDatabase
    {
        public static readonly string Version = "3";
        static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 数据库路径
        /// </summary>
        protected string CacheFile { get; private set; }

        object lockObj = new object();

        public LocalDatabase(string name)
        {
            // For name "data" this yields BaseDir + "/.v2_data.db".
            CacheFile = GlobalEnv.BaseDir + "/." + "v2_" + name + ".db";
            LoadRepo();
        }

        public void Cleanup()
        {
            try
            {
                // Names are copied to a list first so dropping collections does not alter the
                // sequence being enumerated.
                var names = Database.GetCollectionNames().ToList();
                foreach (var name in names)
                {
                    Database.DropCollection(name);
                }

                Database.Rebuild();
            }
            catch (Exception e)
            {
                // Failures are only logged, so some collections may already be gone when this
                // returns.
                log.Error("Error cleanup {0}", e.Message);
            }
        }

        LiteDatabase _database = null;

        public LiteDatabase Database
        {
            get
            {
                if (_database == null)
                {
                    LoadRepo();
                }
                return _database;
            }
        }

        LiteRepository _eventRepository;
        public LiteRepository Repo
        {
            get
            {
                if (_eventRepository == null)
                {
                    LoadRepo();
                }
                return _eventRepository;
            }
        }

        public void LoadRepo()
        {
            // Fast path without the lock; the second check inside covers a thread that waited
            // while another finished loading.
            if (_eventRepository != null)
            {
                return;
            }
            lock (lockObj)
            {
                if (_eventRepository != null)
                {
                    return;
                }

                if (_database == null)
                {
                    //启动本地数据库
                    var connString = new LiteDB.ConnectionString
                    {
                        Connection = LiteDB.ConnectionType.Shared,
                        Filename = CacheFile,
                        Password = "CHANGE_ME",
                        ReadOnly = false
                    };

                    try
                    {
                        _database = new LiteDatabase(connString);
                        _database.Rebuild();
                    }
                    catch (Exception e)
                    {
                        log.Error("Failed to load cache file {0}, {1}", CacheFile, e.Message);
                        //Delete broken file
                        LocalDbs.DeleteFile(CacheFile);
                    }

                    // Runs whether or not the first open failed, so _database ends up as this
                    // second instance.
                    _database = new LiteDatabase(connString);
                }

                _eventRepository = new LiteRepository(_database);
            }
        }

    }

}
