/*
 * Saves transport records two ways. The first test inserts a vehicle through Db.QueryUpdateTable
 * and then updates it, reading each change back. The second opens a route from its list through
 * the list adapter's OnEdit, changes the name box, saves with F4, and polls the list with Pump
 * until it shows the new name.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PrineVo;
using TalriRo.AutoUpdate;
using Xunit;

namespace AppManager.Tests
{
    // A transport record's save (LG_DmRecordView.SaveRow): DbExecutor.UpdateTable probes the table's
    // schema with SET FMTONLY ON inside its parameterised call, then writes the row through the adapter.
    [Collection("StandIn")]
    public class RecordSaveTests
    {
        [Fact]
        public void AVehicleIsStoredThenUpdatedAfterTheSchemaProbe()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            const string sql = "select * from S00T_DauXe where MaXe = @Key";

            // The fetch keyed by an empty code is used here only for its columns, so NewRow gets
            // the table's layout.
            DataTable dt = Db.FetchTable(sql, "@Key", SqlDbType.NVarChar, "");
            DataRow dr = dt.NewRow();
            dr["MaXe"] = "X01";
            dr["TenXe_V"] = "Xe tải";
            dt.Rows.Add(dr);
            // The new row is in the Added state, so this call inserts it under key X01.
            Db.QueryUpdateTable(sql, dt, "@Key", SqlDbType.NVarChar, "X01");
            Assert.Equal("Xe tải", Db.QueryScalar("SELECT TenXe_V FROM S00T_DauXe WHERE MaXe = N'X01'"));

            // The row is fetched again, and the change below then goes out as an update of the
            // stored row rather than a second insert.
            dt = Db.FetchTable(sql, "@Key", SqlDbType.NVarChar, "X01");
            dt.Rows[0]["TenXe_V"] = "Xe tải 2";
            Db.QueryUpdateTable(sql, dt, "@Key", SqlDbType.NVarChar, "X01");
            Assert.Equal("Xe tải 2", Db.FetchTable(sql, "@Key", SqlDbType.NVarChar, "X01").Rows[0]["TenXe_V"]);
        }

        // A route opened from its list (F2) shows the row it reads: the dynamic view's text editors
        // take the row's values; once the route is saved, its list reloads and shows the change.
        [Fact]
        public void ARouteOpensWithItsRowAndItsListShowsTheSave()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // Emptying the routes table makes TT1 the only row, so Listed reads that route.
            Db.ExecNonQuery("DELETE FROM LG_TuyenGH_INFO");
            Db.ExecNonQuery("INSERT INTO LG_TuyenGH_INFO (MaTuyenGH, TenTuyenGH_V, Huy) VALUES (@K, @T, 0)", "@K", SqlDbType.NVarChar, "TT1", "@T", SqlDbType.NVarChar, "Tuyến A");
            // Returns the name shown in the grid's first row, or null while the grid is empty.
            string Listed(SydaraBangKe bk) => bk.g.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells["TenTuyenGH_V"].Value)).FirstOrDefault();

            var type = typeof(EvteRo.VanChuyen.BkTuyenGhLoader);
            using (var list = (SydaraBangKe)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                list.Show();
                Pump(() => Listed(list) == "Tuyến A");
                list.Adapter.OnEdit(ActionArgs.Form(list).Build());
                var route = Application.OpenForms.OfType<EvteRo.Pos_VanChuyen.LG_TuyenGH>().Single();
                var name = route.Controls.Find("txtTenTuyenGH_V", true).Single();
                Assert.Equal("Tuyến A", name.Text);

                name.Text = "Tuyến B";
                route.btnF4.PerformClick();
                Pump(() => Listed(list) == "Tuyến B");
                Assert.Equal("Tuyến B", Listed(list));
                route.Close();
            }
        }

        /// <summary>
        /// Works like WaitFor in the production tests: it keeps the message queue running for up to
        /// 15 seconds, and a timeout returns without an error.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }
    }
}
