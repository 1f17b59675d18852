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
    }
}
