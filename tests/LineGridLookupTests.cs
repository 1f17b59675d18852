/*
 * Drives the wholesale invoice screens the way a user does, after a shared start that migrates the
 * database, logs in as admin, installs the POS view provider and loads the modules. Each test
 * calls Start first, then uses Pump to let the Windows Forms message loop run until a condition
 * holds, because grid layouts, captions and lookups fill in only after the form is shown. The
 * assertions run after Pump returns whether or not its condition was met, so a timeout shows up as
 * a failed assertion.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvteRo.BanHang;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // Voucher line grids and headers as a new user enters and reopens them.
    [Collection("StandIn")]
    public class LineGridLookupTests
    {
        /// <summary>
        /// Every test calls this first. The steps keep their order: migration before login, and the
        /// view provider loaded before ModuleRegistry.LoadModules.
        /// </summary>
        static void Start()
        {
            // Makes relative paths resolve from the test binaries' folder, whatever directory the
            // runner started in.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // Removes DbUp.last from the startup folder before DbMigrate.DbUpdate, so the update
            // never sees one left by an earlier run; File.Delete does nothing when the file is
            // absent.
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
        }

        static void Pump(Func<bool> done)
        {
            // The done check runs before each DoEvents, and the loop gives up after 15 seconds
            // without failing. For example, if done is already true, no message is pumped at all.
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        // The line grids' headers take their captions from sys_I18n once the start has loaded it.
        [Fact]
        public void TheLineGridLayoutsNameTheirColumns()
        {
            Start();
            I18nProvider.LoadAsync();
            // Waits until both layouts read back their captions, one from the line grid and one
            // from the list grid, because the captions come from LoadAsync.
            Pump(() => GridDefDb.DoGetDtFormatInDb("S04F_HoaDonBanSi.g").Any(c => c.ColName == "MaBienThe" && c.Title == "Mã hàng")
                && GridDefDb.DoGetDtFormatInDb("S04F_BK_HoaDonBanSi.g").Any(c => c.ColName == "ID2" && c.Title == "Số chứng từ"));
            // ToDictionary throws on a repeated ColName, so a layout that lists a column twice
            // fails here too.
            var cols = GridDefDb.DoGetDtFormatInDb("S04F_HoaDonBanSi.g").ToDictionary(c => c.ColName, c => c.Title);
            Assert.Equal("Mã hàng", cols["MaBienThe"]);
            Assert.Equal("Số lượng", cols["SoLuong"]);
            Assert.Equal("Thành tiền", cols["ThanhTien"]);
            var list = GridDefDb.DoGetDtFormatInDb("S04F_BK_HoaDonBanSi.g").ToDictionary(c => c.ColName, c => c.Title);
            Assert.Equal("Số chứng từ", list["ID2"]);
            Assert.Equal("Tổng tiền", list["TongTien"]);
        }

        // On a new wholesale invoice a goods item picked in the new line's code cell keeps its name
        // and unit, and the typed quantity and price give the line's amount, shown with thousands
        // separators (the layout gives no format, so the amount column takes its type's).
        [Fact]
        public void AWholesaleLinePickedAndTypedKeepsThePickAndComputesItsAmount()
        {
            Start();
            using (var form = new S04F_HoaDonBanSi())
            {
                form.Show();
                // The ?. chain makes the first test false instead of throwing while Entity or
                // dtItem is still null. The line grid must also have its MaBienThe column before
                // editing can start.
                Pump(() => form.Entity?.dtItem?.Columns.Count > 0 && form.g.Cols.IndexOf("MaBienThe") >= 0);
                var g = form.g;
                var goods = new DataTable();
                goods.Columns.Add("Code"); goods.Columns.Add("Name"); goods.Columns.Add("DVT");
                goods.Rows.Add("TWA", "Hàng TW", "Cai");

                // The line is started where a new line is typed, in the MaBienThe cell of the
                // grid's last row.
                Assert.True(g.StartEditing(g.Rows.Count - 1, g.Cols.IndexOf("MaBienThe")));
                // The goods row carries Code, Name and DVT, which the asserts below expect to find
                // in MaHang, TenHang and MaDVT of the line.
                form.sfBarcode_aaItemSelected(goods.Rows[0]);
                g.FinishEditing();
                // After the pick, the entered line is taken to be the one above the last row, that
                // is Count - 2.
                int row = g.Rows.Count - 2;
                // Each pair is a column and its typed text, entered in turn; FinishEditing must
                // return true for each.
                foreach (var cell in new[] { Tuple.Create("SoLuong", "3"), Tuple.Create("GiaBan", "80000") })
                {
                    Assert.True(g.StartEditing(row, g.Cols.IndexOf(cell.Item1)));
                    g.Editor.Text = cell.Item2;
                    Assert.True(g.FinishEditing());
                }

                // Single fails if the grid has written more than one live line into dtItem; rows
                // marked Deleted are skipped.
                var line = form.Entity.dtItem.Rows.Cast<DataRow>().Single(r => r.RowState != DataRowState.Deleted);
                Assert.Equal("TWA", line["MaHang"]);
                Assert.Equal("Hàng TW", line["TenHang"]);
                Assert.Equal("Cai", line["MaDVT"]);
                // Traced: quantity 3 × price 80000 = 240000.
                Assert.Equal(240000m, Convert.ToDecimal(line["TienHang"]));
                // The amount 240000, shown with thousands separators, must read "240,000".
                Assert.Equal("240,000", g.GetDataDisplay(row, "TienHang"));
            }
        }

        // A wholesale invoice opens from its list straight into edit; its header lookups show the
        // saved customer and warehouse.
        [Fact]
        public void AWholesaleInvoiceOpenedFromItsListShowsItsHeader()
        {
            Start();
            // Removes the invoice, warehouse and customer keys first, so a rerun can insert them
            // again without colliding.
            Db.ExecNonQuery("DELETE FROM S04T_HOADONBAN_INFO WHERE ID1 = N'TWHD9'");
            Db.ExecNonQuery("DELETE FROM S00T_DMKho WHERE MaKho = N'TW9'");
            Db.ExecNonQuery("DELETE FROM S00T_KhachHang WHERE MaKH = N'TWKH9'");
            Db.ExecNonQuery("INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'TW9', N'Kho TW9')");
            Db.ExecNonQuery("INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH) VALUES (N'TWKH9', N'Khách TW9', 4, 1)");
            // The header refers to TWKH9 and TW9 by code; NgayLap is passed as a DateTime
            // parameter.
            Db.ExecNonQuery("INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, MaKH, MaKho, NgayLap) VALUES (N'TWHD9', N'HDBH-TW9', N'HDBH', N'TWKH9', N'TW9', @Ngay)",
                "@Ngay", SqlDbType.DateTime, DateTime.Today);

            // Passing ID1 opens the saved invoice instead of a new one.
            using (var form = new S04F_HoaDonBanSi("TWHD9"))
            {
                form.Show();
                // Waits until both header lookups have a value; an empty SelectedValue means the
                // lookup has not been filled yet.
                Pump(() => !string.IsNullOrEmpty(form.cboMaKH.SelectedValue) && !string.IsNullOrEmpty(form.cboMaKho.SelectedValue));
                Assert.Equal("TWKH9", form.cboMaKH.SelectedValue);
                Assert.Equal("TW9", form.cboMaKho.SelectedValue);
            }
        }
    }
}
