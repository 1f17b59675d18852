/*
 * Holds the automatic database backup settings and loads them from conf/backup.json under the
 * application path through the ConfigLoader base. LoadConfig returns the stored settings, with one
 * exception: when backup is disabled, the connection string contains ".\" and that file does not
 * exist, it switches on the schedule from Default. On any exception it logs the message and
 * returns Default instead.
 */
using System;
using System.IO;
using TalriRo;
using WelteRex;
using PrineVo;
using RalnoDex.Cron;
using NLog;

namespace RalnoDex.AutoBackup
{
    public class BackupConfig : ConfigLoader<BackupConfig>
    {
        public static string BackupFolder => "BackupDB";
        public static string DefaultBackupPath => Path.Combine(TypeLoader.AppPath, BackupFolder);

        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public bool Enable = true;
        public CronType Type = CronType.DAILY;
        public string Location = DefaultBackupPath;
        public int MaxFiles = 40;
        public string CronTab = CronBuilder.DefaultCron;
        public string BackupName = "Sydara";
        public static int DefaultSoLuongLuuTru = 20; 

        public DateTime LastRun;

        public BackupConfig()
        {
            ConfigFile = Path.Combine(TypeLoader.AppPath, "conf", "backup.json");
        }

        /// <summary>
        /// These values differ from the field initializers: hourly rather than daily, and 50 files
        /// rather than 40.
        /// </summary>
        public override BackupConfig Default()
        {
            return new BackupConfig {Enable = true, Type = CronType.HOUR, CronTab = CronBuilder.DefaultCron,
                MaxFiles = 50
            };
        }

        public override BackupConfig LoadConfig()
        {
            try
            {
                BackupConfig data = base.LoadConfig();
                string connectionString = DbConfig.ConnectionString;
                // Only Enable, Type and CronTab are taken from Default, which turns backup on with
                // the hourly type; Location, MaxFiles and the other fields keep their loaded
                // values.
                if (!data.Enable && connectionString.Contains(@".\") && !File.Exists(ConfigFile))
                {
                    BackupConfig config = Default();
                    data.Enable = config.Enable;
                    data.Type = config.Type;
                    data.CronTab = config.CronTab;
                }

                return data;
            }
            catch (System.Exception e)
            {
                log.Error("LoadConfig {0}", e.Message, e);
                return Default();
            }
        }
    }
}
