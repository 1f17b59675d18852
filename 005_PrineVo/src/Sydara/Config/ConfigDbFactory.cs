/*
 * Lazily opens one shared LiteRepository over a per-app-type config file under ./conf, relative to
 * the working directory, and returns that cached instance on later accesses.
 */
using LiteDB;
using System;
using System.Collections.Generic;

namespace Sydara.Config
{
    public static class ConfigDbFactory
    {
        static object lockObj = new object();
        private static LiteRepository _repo = null;

        private static string ConnectionString
        {
            get
            {
                // For app type "Server" this joins to
                // "Filename=./conf/.Server.config.adb;Mode=Shared;Cache Size=10000".
                var opts = new List<string>()
                {
                    "Filename=./conf/." +  TalriRo.AppTypes.Type + ".config.adb",
                    "Mode=Shared",
                    "Cache Size=10000"
                };

                return string.Join(";", opts);
            }
        }

        /// <summary>
        /// The global single instance of database.
        /// </summary>
        public static LiteRepository Repo
        {
            //Always return same instance.
            get
            {
                // The first access creates the repository; afterwards _repo is non-null and is
                // returned directly.
                if (_repo == null)
                {
                    lock (lockObj)
                    {
                        _repo = new LiteRepository(ConnectionString);
                    }
                }
                return _repo;
            }
        }
    }
}
