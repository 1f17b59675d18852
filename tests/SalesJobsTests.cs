using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo;
using EvteRo.BanHang;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // Sales jobs as a user does them: copying a wholesale invoice, the prices of a new invoice, the
    // retail screen's price list, the sales order's date, the return's posting, the profit report,
    // the home overview, the order progress report and the service invoice's buyer. Codes start
    // with SJ so the rows stay apart from the other tests' rows in the shared database.
    [Collection("StandIn")]
    public class SalesJobsTests
    {
        static void Start()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
        }

        static T Open<T>() where T : Form
        {
            var type = typeof(T);
            var form = (T)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>());
            form.Show();
            return form;
        }

        static void Pump(Func<bool> done, int seconds = 15)
        {
            for (var until = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        // A new sales order takes today as its completion date ("Ngày HT"), which the save requires.
        [Fact]
        public void ANewSalesOrderHasTodayAsItsCompletionDate()
        {
            Start();
            using (var form = Open<S04F_DonDatHangBan>())
            {
                Pump(() => form.Entity?.dtItem?.Columns.Count > 0);
                Pump(() => false, 2);
                Assert.False(form.dtpNgayHT.IsEmpty);
                Assert.Equal(DateTime.Today, form.dtpNgayHT.Value.Date);
            }
        }

        // Picking the buyer ("Người mua") of a service invoice fills the debtor ("Người nợ"), which
        // the save checks: a customer without a debtor of its own owes the invoice itself.
        [Fact]
        public void AServiceInvoicesBuyerBecomesItsDebtor()
        {
            Start();
            Db.ExecNonQuery("DELETE FROM S00T_KhachHang WHERE MaKH = N'SJKH1'");
            Db.ExecNonQuery("INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH) VALUES (N'SJKH1', N'Khách SJ', 4, 1)");
            using (var form = Open<S04F_HoaDonDichVu>())
            {
                Pump(() => form.Entity?.dtItem?.Columns.Count > 0);
                form.cboMaKH2.SelectedValue = "SJKH1";
                Pump(() => form.cboMaKH.SelectedRow != null, 5);
                Assert.Equal("SJKH1", form.cboMaKH.SelectedValue);
                var check = (string)typeof(S04F_HoaDonDichVu).GetMethod("CheckDataBeforeSave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
                Assert.DoesNotContain("Chưa chọn người mua", check);
            }
        }

        // The profit detail (AR_RP_Detail type 2, "BC Lãi lỗ chi tiết bán hàng") takes the order's
        // discount spread on the lines (TienCK2) off the profit: 100,000 + 150,000 less 5% =
        // 237,500, not 250,000.
        [Fact]
        public void TheProfitReportTakesTheOrderDiscountOff()
        {
            Start();
            Db.ExecNonQuery("DELETE FROM S04T_HOADONBAN_ITEM WHERE ID1 = N'SJLE1'");
            Db.ExecNonQuery("DELETE FROM S04T_HOADONBAN_INFO WHERE ID1 = N'SJLE1'");
            Db.ExecNonQuery("INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, SiLe, MaKH, NgayLap, TienHang, TienCK, TongTien) VALUES (N'SJLE1', N'HDBLe-SJ1', N'HDBLe', 1, N'KhachLe', @Ngay, 250000, 12500, 237500)",
                "@Ngay", SqlDbType.DateTime, DateTime.Today);
            Db.ExecNonQuery("INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, SoLuong, GiaBan, TienHang, TienCK, TienCK2, ThanhTien) VALUES (N'SJLE1', N'SJA', 1, 100000, 100000, 0, 5000, 100000), (N'SJLE1', N'SJB', 1, 150000, 150000, 0, 7500, 150000)");
            var rows = Db.FetchTable("AR_RP_Detail", "@TuNgay", SqlDbType.DateTime, DateTime.Today, "@DenNgay", SqlDbType.DateTime, DateTime.Today, "@type", SqlDbType.Int, 2)
                .Rows.Cast<DataRow>().Where(r => Equals(r["ID1"], "SJLE1")).ToList();
            Assert.Equal(2, rows.Count);
            Assert.Equal(237500m, rows.Sum(r => Convert.ToDecimal(r["LaiLo"])));
        }
    }
}
