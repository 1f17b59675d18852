using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.BanHang;
using EvteRo.PosSanXuat;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // Issue 30: the production vouchers as their menus and lists make them (codes I30*).
    [Collection("StandIn")]
    public class ProductionVoucherTests
    {
        static void WaitFor(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        // A saved bill of materials opens again from its list (F2 / double-click) and closes with
        // its "Đóng".
        [Fact]
        public void ABillOfMaterialsReopensFromItsListAndCloses()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // The production module is on (its setting), so its vouchers pass the access check.
            Db.ExecNonQuery("IF NOT EXISTS (SELECT 1 FROM S00T_HeThong WHERE MaTS = N'QuanLySanXuat') INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (N'QuanLySanXuat', N'1')");
            ThamSoHeThong.ClearCache();
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            Db.ExecNonQuery(@"INSERT INTO S06T_DinhMuc_INFO (ID1, ID2, NgayLap, MaTP, SoLuong) VALUES (N'I30DM1', N'DM-I30-1', GETDATE(), N'I30TP', 1);
INSERT INTO S06T_DinhMuc_Item (ID1, ID2, MaNVL, SoLuong) VALUES (N'I30DM1', N'DM-I30-1', N'I30NVL', 2)");

            var type = typeof(BkDinhMucSXLoader);
            using (var list = (SydaraBangKe)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                list.Show();
                list.BtnF6Click();
                WaitFor(() => list.g.ID1 == "I30DM1");
                list.BtnF2Click();
                var bom = Application.OpenForms.OfType<S06F_DinhMuc>().FirstOrDefault();
                Assert.NotNull(bom);
                WaitFor(() => bom.Text == "DM-I30-1");
                ((Button)bom.Controls.Find("btnESC", true).Single()).PerformClick();
                Assert.DoesNotContain(bom, Application.OpenForms.Cast<Form>());
            }
        }
    }
}
