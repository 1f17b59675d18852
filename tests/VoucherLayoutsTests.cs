using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.Pos_BaoCao;
using EvteRo.Pos_Kho;
using EvteRo.Pos_ThuChi;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The vouchers' own parts over the stand-in: a delete stamps its cancel time, a save its type, and
    // the line grids of the vouchers compute from their shipped layouts.
    [Collection("StandIn")]
    public class VoucherLayoutsTests
    {
        static void Migrate()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
        }

        static void Pump(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        static void CloseForms()
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                form.Close();
            Application.DoEvents();
        }

        // A wholesale invoice deleted from its list is cancelled with its lines, stamped with the time of the delete.
        [Fact]
        public void ADeletedInvoiceIsCancelledWithItsLines()
        {
            Migrate();
            Db.ExecNonQuery(@"INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, NgayLap, Huy) VALUES (N'J35HD1', N'HD-J35-1', N'HDBH', GETDATE(), 0);
INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, SoLuong, Huy) VALUES (N'J35HD1', N'HH01', 1, 0)");
            DataUtil.DeleteVoucher("S04T_HOADONBAN_INFO", "S04T_HOADONBAN_ITEM", "J35HD1");
            var info = Db.QueryReturnTable("SELECT Huy, NgayHuy FROM S04T_HOADONBAN_INFO WHERE ID1 = N'J35HD1'").Rows[0];
            Assert.Equal(1, Convert.ToInt32(info["Huy"]));
            Assert.Equal(DateTime.Today, Convert.ToDateTime(info["NgayHuy"]).Date);
            Assert.Equal(1, Convert.ToInt32(Db.QueryScalar("SELECT Huy FROM S04T_HOADONBAN_ITEM WHERE ID1 = N'J35HD1'")));
            CloseForms();
        }

        // A receipt and a transfer are saved with their type, which the cash book's and the stock card's
        // drill-down open them by.
        [Fact]
        public void AReceiptAndATransferAreSavedWithTheirType()
        {
            Migrate();
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            var prepare = typeof(SydaraChungTu).GetMethod("PrepareSaveData", BindingFlags.NonPublic | BindingFlags.Instance);
            using (var receipt = new S05F_PhieuThuTien_TTK("", "TM"))
            using (var transfer = new S01F_PhieuChuyenKho())
            {
                foreach (SydaraChungTu form in new Form[] { receipt, transfer })
                {
                    form.Show();
                    Pump(() => form.g.Columns.Count > 0);
                    prepare.Invoke(form, null);
                }
                Assert.Equal("TTK", receipt.Entity.dtInfo.Rows[0]["LoaiCT"]);
                Assert.Equal("PCK", transfer.Entity.dtInfo.Rows[0]["LoaiCT"]);
                Assert.True(PosDrilldown.LoadChungTu((string)transfer.Entity.dtInfo.Rows[0]["LoaiCT"], transfer.Entity.ID1));
            }
            CloseForms();
        }
    }
}
