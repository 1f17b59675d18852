using System;
using System.IO;
using System.Windows.Forms;
using PrineVo;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The login's job: the migration runs the shipped schema scripts on a new database, then the
    // first start's admin account signs in.
    [Collection("StandIn")]
    public class LoginOverStandInTests
    {
        private sealed class Reporter : MigrateReporter
        {
            public Exception Error;
            public bool Done;
            public override void OnMigrating(int step, string message) { }
            public override void OnDone(Exception ex) { Done = true; Error = ex; }
        }

        [Fact]
        public void MigrationThenAdminLogin()
        {
            // The program runs from its own folder, where its Scripts folder is.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // The migration's mark of the last version it ran (a new database needs the run).
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            var reporter = new Reporter();
            DbMigrate.DbUpdate(reporter);
            Assert.True(reporter.Done);
            Assert.Null(reporter.Error);
            Assert.Equal(Directory.GetFiles("Scripts", "*.sql").Length, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM SchemaVersions")));

            Assert.Equal(DialogResult.Abort, LoginProcessor.DoLogin("admin", "sai"));
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            Assert.Equal("admin", CurrentUser.User);
        }
    }
}
