using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrineVo;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The sales order list (BkDonHangBanAdapter) opens on its first view, "Xem theo ngày giao hàng"
    // (@Type 12 of sp_GetList_Master), and lists a saved order there, so the order can be reopened.
    [Collection("StandIn")]
    public class SalesOrderListTests
    {
        [Fact]
        public void ASavedOrderIsListedInTheOrderListsFirstView()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            Db.ExecNonQuery("DELETE FROM S04T_DonDatHangBan_INFO WHERE ID1 = N'SOLDH1'");
            Db.ExecNonQuery("INSERT INTO S04T_DonDatHangBan_INFO (ID1, ID2, MaKH, NgayLap, Huy) VALUES (N'SOLDH1', N'DHB-SOL1', N'SOLKH', @Ngay, 0)",
                "@Ngay", SqlDbType.DateTime, DateTime.Today);
            var list = Db.FetchTable("sp_GetList_Master", "@TuNgay", SqlDbType.DateTime, DateTime.Today, "@DenNgay", SqlDbType.DateTime, DateTime.Today,
                "@Type", SqlDbType.Int, 12, "@Huy", SqlDbType.Int, 0, "@lang", SqlDbType.NVarChar, "v", "@User", SqlDbType.NVarChar, "admin");
            Assert.Contains("DHB-SOL1", list.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["ID2"])));
        }
    }
}
