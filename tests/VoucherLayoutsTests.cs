using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.BanHang;
using EvteRo.Pos_BaoCao;
using EvteRo.Pos_Kho;
using EvteRo.Pos_MuaHang;
using EvteRo.Pos_ThuChi;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo;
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

        // The line grids of the vouchers that had no layout compute a line typed 2 x 50,000 and sum it, as their
        // menus open them, and the layouts name their columns.
        [Fact]
        public void VoucherLineGridsComputeFromTheirLayouts()
        {
            Migrate();
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            I18nProvider.LoadAsync();
            DataRow Line(Type type, string grid, string price, string amount)
            {
                var form = BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>());
                form.Show();
                FlatGrid g = null;
                Pump(() => (g = form.Controls.Find(grid, true).OfType<FlatGrid>().FirstOrDefault())?.Table?.Columns.Contains(price) == true);
                var row = g.Table.Rows.Add();
                row["SoLuong"] = 2m;
                row[price] = 50000m;
                g.EvalOn(row, "SoLuong");
                g.EvalOn(row, price);
                Assert.Equal(100000d, Convert.ToDouble(row[amount]));
                Assert.Equal(100000d, g.GetSubTotal(amount));
                form.Hide();
                return row;
            }
            // The order's price also stands in GiaBan, which an invoice made from the order takes.
            Assert.Equal(50000d, Convert.ToDouble(Line(typeof(S04F_DonDatHangBan), "g", "DonGia", "ThanhTien")["GiaBan"]));
            Line(typeof(S04F_PhieuTraHangKH), "g", "GiaBan", "ThanhTien");
            Line(typeof(S03F_YeuCauMuaHang), "g", "DonGia", "ThanhTien");
            Line(typeof(S03F_DonDatHangMua), "g", "DonGia", "ThanhTien");
            Line(typeof(S03F_PhieuTraHangNCC), "g", "DonGia", "ThanhTien");
            Line(typeof(S04F_HoaDonDichVu), "g", "GiaBan", "ThanhTien");
            Line(typeof(S01F_PhieuKiemKe), "S01F_PhieuKiemKe", "GiaVon", "ThanhTien");
            Line(typeof(S01F_PhieuDeNghiNK), "g", "GiaVon", "ThanhTien");

            // The transport order's and the settlement's freight: quantity x freight price; the vehicle repair's, the
            // outsourcing order's and settlement's amounts: quantity x price (menus not in this edition: laid out on a form).
            foreach (var (table, grid, price, amount) in new[] { ("LG_DonHangVC_ITEM", "LG_DonHangVC.g", "DonGiaVC", "ThanhTienVC"),
                ("LG_QuyetToanVC_ITEM", "LG_QuyetToanVC.g", "DonGiaVC", "ThanhTienVC"), ("S03T_HoaDonMua_ITEM", "LG_PhieuSuaChua.g", "DonGia", "TienHang"),
                ("S08T_LenhGiaCong_ITEM", "S08F_LenhGiaCong.g", "DonGia", "ThanhTien"), ("S08T_PhieuQuyetToan_ITEM", "S08F_PhieuQuyetToan.g", "GiaBan", "TienHang") })
            {
                var dt = Db.QueryReturnTable("SELECT * FROM " + table + " WHERE 1 = 0");
                var vc = dt.Rows.Add();
                vc["SoLuong"] = 2m;
                vc[price] = 1400000m;
                using (var form = new Form())
                {
                    var g = new FlatGrid { Dock = DockStyle.Fill };
                    form.Controls.Add(g);
                    form.Show();
                    g.DataSource = dt;
                    g.SetFormatGrid(grid);
                    g.EvalOn(vc, price);
                }
                Assert.Equal(2800000d, Convert.ToDouble(vc[amount]));
            }

            Pump(() => GridDefDb.DoGetDtFormatInDb("S04F_DonDatHangBan.g").Any(c => c.ColName == "DonGia" && c.Title == "Đơn giá"));
            Assert.Equal("Đơn giá", GridDefDb.DoGetDtFormatInDb("S04F_DonDatHangBan.g").Single(c => c.ColName == "DonGia").Title);
            Assert.Equal("Tiền VC", GridDefDb.DoGetDtFormatInDb("LG_DonHangVC.g").Single(c => c.ColName == "ThanhTienVC").Title);
            CloseForms();
        }
    }
}
