using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.Pos_ThuChi;
using EvteRo.PosThuChi;
using PrineVo;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // Issue 29: the cash jobs' screens, as their menus make them, over the stand-in (codes J29*).
    [Collection("StandIn")]
    public class CashVoucherTests
    {
        static void Migrate()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
        }

        static void WaitFor(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        // A payment is opened again from its list (the list's F2 / double-click) in its voucher form.
        [Fact]
        public void APaymentReopensFromItsList()
        {
            Migrate();
            Db.ExecNonQuery(@"INSERT INTO S05T_ThuChiTien (ID1, ID2, ThuChi, LoaiCT, LoaiPhieu, HinhThuc, NgayLap, TongTien) VALUES
 (N'J29PC1', N'PC-J29-1', N'Chi', N'CTK', N'CTK', N'TM', GETDATE(), 50000)");
            var type = typeof(BkChiTienLoader);
            using (var list = (SydaraBangKe)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                list.Show();
                list.BtnF6Click();
                WaitFor(() => list.g.ID1 == "J29PC1");
                list.BtnF2Click();
                var voucher = Application.OpenForms.OfType<S05F_PhieuChiTien_CTK>().FirstOrDefault();
                Assert.NotNull(voucher);
                voucher.Close();
            }
        }
    }
}
