using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PrineVo;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The catalog screens' job: every catalog that a menu opens lists its rows from the schema that
    // the migration ships, through the catalog's own query.
    [Collection("StandIn")]
    public class CatalogListsTests
    {
        [Fact]
        public void EveryCatalogOfTheMenusReadsItsTable()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));

            var loaders = typeof(EvteRo.Modules.PosViewProvider).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && t.GetCustomAttribute<MenuFormAttribute>() != null);
            var items = loaders.SelectMany(t =>
                typeof(DmSingleLoader).IsAssignableFrom(t) ? new[] { ((DmSingleLoader)Activator.CreateInstance(t)).GetItem() }
                : typeof(DmChungLoader).IsAssignableFrom(t) ? ((DmChungLoader)Activator.CreateInstance(t)).Items.Values.ToArray()
                : new ActionDMItem[0]).ToList();
            Assert.True(items.Count > 20);

            var failed = items.Where(i =>
            {
                try { i.QueryTable(); return false; }
                catch (SqlException) { return true; }
            }).Select(i => i.Name + " (" + i.TableName + ")").ToList();
            Assert.True(failed.Count == 0, string.Join(", ", failed));
        }

        // The warehouse lookup lists only what the user may use: a user with PQKho set gets the
        // warehouses of their list (KhoQL for type 0, KhoNX for type 1), others get every one in use.
        [Fact]
        public void TheWarehouseLookupFollowsTheUsersWarehouseList()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Db.ExecNonQuery("DELETE FROM S00T_DMKho");
            Db.ExecNonQuery("INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'K1', N'a'), (N'K2', N'b'), (N'K3', N'c')");
            Db.ExecNonQuery("UPDATE S00T_DMKho SET Stop = 1 WHERE MaKho = N'K3'");
            Db.ExecNonQuery("INSERT INTO sys_User (UserID, GroupID, PQKho, KhoQL, KhoNX) VALUES (N'kho1', 1, 1, N'K2|K3', N'K1')");

            var sql = new EvteRo.Lookup.Handlers.LookupKho().SQL + " ORDER BY MaKho";
            string Codes(string user, int type) => string.Join(",", Db.QueryReturnTable(sql, "@User", SqlDbType.NVarChar, user, "@Type", SqlDbType.SmallInt, type)
                .Rows.Cast<DataRow>().Select(r => r["Code"]));
            Assert.Equal("K2", Codes("kho1", 0));
            Assert.Equal("K1", Codes("kho1", 1));
            Assert.Equal("K1,K2", Codes("admin", 0));
        }
    }
}
