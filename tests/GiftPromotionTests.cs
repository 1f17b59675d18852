using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.Pos_KhuyenMai;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // Issue 30: the gift promotion screen (S07F_KhuyenMaiHangTangHang).
    [Collection("StandIn")]
    public class GiftPromotionTests
    {
        static void WaitFor(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        // The Excel import panel opens and closes with its "Import khuyến mãi" button only: going
        // into the name box (the new promotion's focus, or a click) leaves the lines' grid free.
        [Fact]
        public void TheImportPanelStaysClosedWhenTheNameBoxIsEntered()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Db.ExecNonQuery("IF NOT EXISTS (SELECT 1 FROM S00T_HeThong WHERE MaTS = N'QuanLyCTKM') INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (N'QuanLyCTKM', N'1')");
            ThamSoHeThong.ClearCache();
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            var type = typeof(S07F_KhuyenMaiHangTangHang);
            using (var form = (S07F_KhuyenMaiHangTangHang)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                WaitFor(() => form.IsDisposed || form.Entity?.dtItem != null);
                Assert.False(form.IsDisposed);
                Control Find(string name) => form.Controls.Find(name, true).First();
                Assert.False(Find("panImport").Visible);
                form.ActiveControl = Find("g");
                form.ActiveControl = Find("txtTenKM_V");
                Application.DoEvents();
                Assert.False(Find("panImport").Visible);
                ((Button)Find("btnImport")).PerformClick();
                Assert.True(Find("panImport").Visible);
            }
        }

        // The gift line a gift promotion adds to a wholesale invoice (PosKhuyenMais.KhuyenMaiTangHang)
        // fills the line's discount flag but not STTien, which the grid's new-line defaults set:
        // the invoice's save (ExecUpdate writes every column of a new line) stores it.
        [Fact]
        public void AnInvoiceGiftLineWithoutItsAmountFlagSaves()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            var lines = Db.FetchTable("S04S_GetHoaDonBanSiItem", "@ID1", SqlDbType.NVarChar, "I30HDG", "@lang", SqlDbType.NVarChar, "v", "@type", SqlDbType.Int, 0);
            var gift = lines.NewRow();
            gift["ID1"] = "I30HDG";
            gift["MaHang"] = "I30QUA";
            gift["SoLuong"] = 1;
            gift["KhuyenMai"] = true;
            gift["STCK"] = false;
            gift["Huy"] = false; // as the invoice's GetDataForSave stamps every line
            lines.Rows.Add(gift);
            Db.ExecTran(db => db.ExecUpdate("S04T_HOADONBAN_ITEM", "ID", lines));
            Assert.Equal(1, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM S04T_HOADONBAN_ITEM WHERE ID1 = N'I30HDG' AND KhuyenMai = 1")));
        }
    }
}
