using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using PrineVo;
using RalnoDex.AutoBackup;
using TalriRo;
using ToolDatabase;
using WelteRex;
using Xunit;

namespace AppManager.Tests
{
    // The database jobs of the scheduler (BackupService) and of the database tool (DbManager, SMO).
    [Collection("StandIn")]
    public class DatabaseToolTests : IDisposable
    {
        private readonly List<string> messages = new List<string>();
        private readonly string folder = Path.Combine(Path.GetTempPath(), "dbtool-" + Guid.NewGuid().ToString("N"));

        public DatabaseToolTests()
        {
            DbManager.Reporter = messages.Add;
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }

        private static int Count(string database, string table)
        {
            var cs = new SqlConnectionStringBuilder(DbConfig.ConnectionString) { InitialCatalog = database }.ConnectionString;
            using (var db = new DbExecutor(cs))
                return Convert.ToInt32(db.ExecQuery_Scalar("SELECT COUNT(*) FROM " + table));
        }

        // The automatic backup writes its .bak (USE master, then BACKUP in one batch) and zips it; the
        // tool restores that file under the file's name with the rows.
        [Fact]
        public void TheAutoBackupZipIsRestoredUnderAnotherNameWithItsRows()
        {
            Db.ExecNonQuery("CREATE TABLE KhoSaoLuu (Ma nvarchar(10) PRIMARY KEY)");
            Db.ExecNonQuery("INSERT INTO KhoSaoLuu VALUES (@a), (@b)", "@a", SqlDbType.NVarChar, "K1", "@b", SqlDbType.NVarChar, "K2");
            Assert.NotNull(LocalDbs.CacheDir); // the local cache folder, which the program makes when it first uses it
            Assert.True(BackupService.BackupDatabase());

            var zip = Directory.GetFiles(new BackupConfig().LoadConfig().Location, DbConfig.DatabaseNameToBackup + "_*.zip").OrderBy(File.GetLastWriteTime).Last();
            ZipUtils.Unzip(zip, folder);
            File.Delete(zip);
            File.Move(Directory.GetFiles(folder, "*.bak").Single(), Path.Combine(folder, "KhoPhucHoi.bak"));
            DbManager.Restore(folder, folder);

            Assert.DoesNotContain(messages, m => m.StartsWith("Error"));
            Assert.Equal(2, Count("KhoPhucHoi", "KhoSaoLuu"));
            Assert.True(File.Exists(Path.Combine(folder, "KhoPhucHoi.mdf")));
        }

        // A background backup (the settings window's "Lưu") then keeps the newest MaxFiles files of
        // the backup folder: of five older files and the new archive, four stay, the archive among them.
        [Fact]
        public void ABackgroundBackupKeepsTheNewestMaxFilesFiles()
        {
            var config = new BackupConfig { Location = folder, MaxFiles = 4 };
            for (int i = 0; i < 5; i++)
                File.WriteAllText(Path.Combine(folder, "old" + i + ".zip"), "x");
            System.Threading.Thread.Sleep(1100);
            Assert.NotNull(LocalDbs.CacheDir);
            var done = new System.Threading.ManualResetEventSlim();
            Action<DateTime, string> completed = (since, argument) => done.Set();
            BackupService.BackgroundBackupCompleted += completed;
            try
            {
                config.SaveConfig();
                BackupService.RunInBackground("-manual");
                Assert.True(done.Wait(TimeSpan.FromMinutes(1)));
            }
            finally
            {
                BackupService.BackgroundBackupCompleted -= completed;
                File.Delete(config.ConfigFile);
            }

            var files = Directory.GetFiles(folder).Select(Path.GetFileName).ToList();
            Assert.Equal(4, files.Count);
            Assert.Contains(files, f => f.StartsWith(DbConfig.DatabaseNameToBackup + "_"));
        }

        // Detach leaves the database's .mdf in its folder; attaching the folder brings it back with its rows.
        [Fact]
        public void ADetachedDatabaseIsAttachedAgainWithItsRows()
        {
            Db.ExecNonQuery("CREATE DATABASE [KhoTach] ON (NAME = KhoTach, FILENAME = N'" + Path.Combine(folder, "KhoTach.mdf").Replace("'", "''") + "')");
            var cs = new SqlConnectionStringBuilder(DbConfig.ConnectionString) { InitialCatalog = "KhoTach" }.ConnectionString;
            using (var db = new DbExecutor(cs))
            {
                db.ExecNonQuery("CREATE TABLE DmTach (Ma nvarchar(10))");
                db.ExecNonQuery("INSERT INTO DmTach VALUES (@a)", "@a", SqlDbType.NVarChar, "T1");
            }

            DbManager.Detach(folder);
            Assert.DoesNotContain("KhoTach", DbManager.RetrieveDatabases(DbManager.config), StringComparer.OrdinalIgnoreCase);
            Assert.True(DbManager.Attach(folder));
            Assert.Contains("Database KhoTach attached successfully.", messages);
            Assert.Equal(1, Count("KhoTach", "DmTach"));
        }

        // A login whose password holds a semicolon reaches the server and lists its databases.
        [Fact]
        public void ALoginWithASemicolonInItsPasswordListsTheDatabases()
        {
            Db.ExecNonQuery("CREATE DATABASE [KhoMatKhau]");
            var config = new ConnectConfig(new SqlConnectionStringBuilder(DbConfig.ConnectionString) { Password = "a;b=c" });
            Assert.Contains("KhoMatKhau", DbManager.RetrieveDatabases(config), StringComparer.OrdinalIgnoreCase);
        }

        // A database attached under its file's path (as LocalDB names it) takes the catalog's name.
        [Fact]
        public void RenameGivesTheDatabaseOfTheFileTheCatalogName()
        {
            var mdf = Path.Combine(folder, "KhoCu.mdf");
            Db.ExecNonQuery("CREATE DATABASE [" + mdf.Replace("]", "]]") + "] ON (NAME = KhoCu, FILENAME = N'" + mdf.Replace("'", "''") + "')");

            DbManager.Rename(new SqlConnectionStringBuilder(DbManager.config.ServerConnectString()) { AttachDBFilename = mdf, InitialCatalog = "KhoMoi" });

            var databases = DbManager.RetrieveDatabases(DbManager.config);
            Assert.Contains("KhoMoi", databases, StringComparer.OrdinalIgnoreCase);
            Assert.DoesNotContain(mdf, databases, StringComparer.OrdinalIgnoreCase);
        }
    }
}
