/*
 * Provides one shared LiteDB repository for local data, created on first use, plus the names of
 * its collections.
 */
using LiteDB;
using System;
using System.Collections.Generic;

namespace WelteRex
{
    public static class LocalDbFactory
    {
        private static object lockObj = new object();

        private static LiteRepository _eventRepository;

        /// <summary>
        /// The file name uses the MD5 of the configured database name, or "data" if that fails, so
        /// each database gets its own file. The password is the machine ID.
        /// </summary>
        private static string ConnectionString
        {
            get
            {
                string db = "data";
                try
                {
                    db = PrivoLix.Decryptor.Md5(DbConfig.Database);
                }
                catch { }
                List<string> args = new List<string>
                {
                    $"Filename=./Db.{db}.adb",
                    "Mode=Shared",
                    $"Password={TalriRo.Check.MachineID.ID()}",
                    "Cache Size=100"
                };
                return String.Join(";", args);
            }
        }

        public static LiteRepository Repo
        {
            get
            {
                // Double-checked lock: the repository and its connection string are created once,
                // on first access.
                if (_eventRepository == null)
                {
                    lock (lockObj)
                    {
                        if (_eventRepository == null)
                        {
                            _eventRepository = new LiteRepository(ConnectionString);
                        }
                    }
                }
                return _eventRepository;
            }
        }
    }

    public static class LocalDbTable
    {
        /// <summary>
        /// Collection names used with Repo.
        /// </summary>
        public static readonly string AuditMetaTable = "AuditMeta";
        public static readonly string EventLogTable = "EventLog";
        public static readonly string CacheMetaTable = "CacheMetaTable";
    }
}
