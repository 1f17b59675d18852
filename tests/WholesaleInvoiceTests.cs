/*
 * Checks the wholesale invoice form S04F_HoaDonBanSi. Each test updates the schema, logs in and,
 * where the form needs them, loads views and modules before seeding its rows. The order test
 * fetches the order through the two S04S procedures, wraps the result in a SearchContext and
 * invokes frmDDH_SelectItem directly, as the order search would. The other tests copy an invoice,
 * edit line cells through the editor, or query sp_GetList_Master.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.BanHang;
using EvteRo.Pos_Common;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The wholesale invoice made from a sales order ("Tìm đơn hàng" → "Chọn phiếu").
    [Collection("StandIn")]
    public class WholesaleInvoiceTests
    {
        // The order's lines come over with what is still to invoice (5 ordered, 2 already invoiced
        // → 3), the warehouse's name, the price kept as the price before a promotion and the
        // order's name, as the invoice screen takes them from the order's line query.
        [Fact]
        public void AnInvoiceTakesTheOrdersLinesWithWhatIsLeftToInvoice()
        {
            // The same setup is repeated in each test, so every test can run alone.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            // Deleted first so that the insert after it does not collide with a warehouse left
            // from an earlier run.
            Db.ExecNonQuery("DELETE FROM S00T_DMKho WHERE MaKho = @K", "@K", SqlDbType.NVarChar, "TW1");
            Db.ExecNonQuery("INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (@K, @T)", "@K", SqlDbType.NVarChar, "TW1", "@T", SqlDbType.NVarChar, "Kho TW");
            Db.ExecNonQuery("INSERT INTO S04T_DonDatHangBan_INFO (ID1, ID2, MaKH, TenKH, MaKho, NgayLap) VALUES (@ID1, @ID2, N'TWKH', N'Khách TW', @K, @Ngay)",
                "@ID1", SqlDbType.NVarChar, "TWDH1", "@ID2", SqlDbType.NVarChar, "DHB-TW1", "@K", SqlDbType.NVarChar, "TW1", "@Ngay", SqlDbType.DateTime, DateTime.Today);
            // Two order lines: TWA, 5 at 10,000 and TWB, 3 at 7,000.
            Db.ExecNonQuery("INSERT INTO S04T_DonDatHangBan_ITEM (ID1, RowOrder, MaHang, MaDVT, SoLuong, GiaBan) VALUES (@ID1, 1, N'TWA', N'Cai', 5, 10000), (@ID1, 2, N'TWB', N'Cai', 3, 7000)",
                "@ID1", SqlDbType.NVarChar, "TWDH1");
            // An earlier invoice tied to the order by ID1Ref.
            Db.ExecNonQuery("INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, ID1Ref) VALUES (N'TWHD0', N'HDBH-TW0', N'HDBH', @ID1)", "@ID1", SqlDbType.NVarChar, "TWDH1");
            // Invoices 2 of TWA, linked to its order line through ID1Ref and IDItemReft. That is
            // what makes the remainder 5 − 2 = 3.
            Db.ExecNonQuery("INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, SoLuong, ID1Ref, IDItemReft) SELECT N'TWHD0', MaHang, 2, ID1, ID FROM S04T_DonDatHangBan_ITEM WHERE ID1 = @ID1 AND MaHang = N'TWA'",
                "@ID1", SqlDbType.NVarChar, "TWDH1");

            using (var form = new S04F_HoaDonBanSi())
            {
                form.Show();
                // Waits until the item table has columns, so there is a schema for the copied
                // lines to go into.
                for (var until = DateTime.Now.AddSeconds(15); !(form.Entity?.dtItem?.Columns.Count > 0) && DateTime.Now < until;)
                    Application.DoEvents();
                var info = Db.FetchTable("S04S_GetDonDatHangBanInfo", "@ID1", SqlDbType.NVarChar, "TWDH1");
                // @type 0 and @lang v are passed as the invoice screen passes them.
                var items = Db.FetchTable("S04S_GetDonDatHangBanItem", "@ID1", SqlDbType.NVarChar, "TWDH1", "@lang", SqlDbType.NVarChar, "v", "@type", SqlDbType.Int, 0);
                // Both the tables and their row lists are filled, as the handler receives them
                // from the order search.
                var ctx = new SearchContext { ID1 = "TWDH1", ID2 = "DHB-TW1", dtInfo = info, dtItem = items,
                    rowsInfo = info.Rows.Cast<DataRow>().ToList(), rowsItem = items.Rows.Cast<DataRow>().ToList() };
                typeof(S04F_HoaDonBanSi).GetMethod("frmDDH_SelectItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { ctx });

                var lines = form.Entity.dtItem.Rows.Cast<DataRow>().OrderBy(r => r["MaHang"]).ToList();
                // TWA: 5 − 2 = 3. TWB: 3 − 0 = 3.
                Assert.Equal(new[] { 3m, 3m }, lines.Select(r => Convert.ToDecimal(r["SoLuong"])));
                Assert.Equal("Kho TW", lines[0]["TenKho"]);
                Assert.Equal(10000m, Convert.ToDecimal(lines[0]["GiaTruoc"]));
                // The order's ID2, then " - ", then its customer name.
                Assert.Equal("DHB-TW1 - Khách TW", lines[0]["Field4"]);
                // The gift promotion writes the unit's name on the line it adds.
                Assert.True(form.Entity.dtItem.Columns.Contains("TenDVT"));
            }
        }

        // A copy from the invoice list (PosForm.BanHang_HDBanSi(ID1, true)) shows the
        // invoice's customer in its box, as it shows its address.
        [Fact]
        public void ACopiedInvoiceKeepsItsCustomer()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V, IsKH, SuDung) VALUES (N'I51KH', N'Khách I51', 1, 1);
INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, MaKH, TenKH, DiaChi, NgayLap) VALUES (N'I51HD', N'HDBH-I51', N'HDBH', N'I51KH', N'Khách I51', N'1 Le Loi', GETDATE());
INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, SoLuong, GiaBan) VALUES (N'I51HD', N'I51A', 2, 1000)");
            // The true argument asks for a copy of invoice I51HD. The result is cast, so any other
            // form type fails here.
            using (var form = (S04F_HoaDonBanSi)EvteRo.PosForm.BanHang_HDBanSi("I51HD", true))
            {
                form.Show();
                // Waits for the copied line, I51A × 2, to load.
                for (var until = DateTime.Now.AddSeconds(15); !(form.Entity?.dtItem?.Rows.Count > 0) && DateTime.Now < until;)
                    Application.DoEvents();
                // The address comes from the header row. The customer combo must show I51KH in the
                // same way.
                Assert.Equal("1 Le Loi", form.Entity.drInfo["DiaChi"]);
                Assert.Equal("I51KH", form.cboMaKH.SelectedValue);
            }
        }

        // A discounted line's quantity typed 3 -> 4 (44,000 less 5 %) gives its amount with
        // the new discount: the line formulas are computed after the columns they read.
        [Fact]
        public void AQuantityChangeOnADiscountedLineTakesItsNewDiscount()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            using (var form = new S04F_HoaDonBanSi())
            {
                form.Show();
                var g = form.g;
                // Waits for the CK column as well as the table, since that column is edited below.
                for (var until = DateTime.Now.AddSeconds(15); !(g.Table != null && g.Cols.IndexOf("CK") >= 0) && DateTime.Now < until;)
                    Application.DoEvents();
                DataRow line = g.Table.NewRow();
                line["MaHang"] = "I51B";
                g.Table.Rows.Add(line);
                // The cells are edited in order: price, quantity, discount, then quantity again.
                // The last edit must recompute the line with the 5 % already in place.
                foreach (var cell in new[] { ("GiaBan", "44000"), ("SoLuong", "3"), ("CK", "5"), ("SoLuong", "4") })
                {
                    // Edits the first row after the fixed ones, which is the single line added
                    // above. Each edit must start and finish, or the test fails.
                    Assert.True(g.StartEditing(g.Rows.Fixed, g.Cols.IndexOf(cell.Item1)));
                    g.Editor.Text = cell.Item2;
                    Assert.True(g.FinishEditing());
                }
                // 4 × 44,000 = 176,000. 5 % of that is 8,800, and 176,000 − 8,800 = 167,200.
                Assert.Equal(8800d, Convert.ToDouble(line["TienCK"]));
                Assert.Equal(167200d, Convert.ToDouble(line["ThanhTien"]));
            }
        }

        // The wholesale invoice list (B.kê Hóa đơn sỉ, sp_GetList_Master @Type 0, @LoaiCT HDBH)
        // shows Đã trả / Còn nợ from the invoice's receivable row and Tình trạng by its name.
        [Fact]
        public void TheInvoiceListShowsWhatIsPaidAndOwedAndTheStatusName()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            // The header sets TrangThaiCT to LCT. The receivable row shows 200,000 with 80,000
            // paid and 120,000 still owed.
            Db.ExecNonQuery(@"INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, SiLe, MaKH, NgayLap, TongTien, TrangThaiCT, Huy) VALUES (N'I85HD', N'HDBH-I85', N'HDBH', 0, N'I85KH', @Ngay, 200000, N'LCT', 0);
INSERT INTO S10T_CongNoCT_PhaiThu (ID1, ID2, LoaiCT, MaKH, NgayLap, TongThanhToan, TienDaTra, TienConNo) VALUES (N'I85HD', N'HDBH-I85', N'HDBH', N'I85KH', @Ngay, 200000, 80000, 120000)",
                "@Ngay", SqlDbType.DateTime, DateTime.Today);
            // Lists today's HDBH invoices that are not cancelled, with @Type 0, for user admin.
            var list = Db.FetchTable("sp_GetList_Master", "@TuNgay", SqlDbType.DateTime, DateTime.Today, "@DenNgay", SqlDbType.DateTime, DateTime.Today,
                "@Huy", SqlDbType.Int, 0, "@Type", SqlDbType.Int, 0, "@LoaiCT", SqlDbType.NVarChar, "HDBH", "@lang", SqlDbType.NVarChar, "v", "@User", SqlDbType.NVarChar, "admin");
            var row = list.Rows.Cast<DataRow>().Single(r => Convert.ToString(r["ID2"]) == "HDBH-I85");
            // Paid and owed come from the receivable row, and the status code is shown by its
            // name.
            Assert.Equal(new object[] { 80000m, 120000m, "Lập chứng từ" }, new[] { row["TienDaTra"], row["TienConNo"], row["TrangThaiCT"] });
        }
    }
}
