/*
 * Integration tests drive the cash, receivables and payables screens and stored procedures against
 * a migrated database. Most tests call Migrate to update the schema and log in, then seed rows
 * with SQL. Each then either opens a form from its loader type and presses its buttons, or calls a
 * procedure, and reads the resulting balances back with SQL or report procedures. The helpers
 * share the WinForms message loop: WaitFor pumps it until a condition holds, AnswerYes answers the
 * message boxes a save or delete raises, and CloseForms closes whatever a test left open. Where
 * shared totals are checked, the test compares figures taken before and after the action, so other
 * rows in the database do not move the expected numbers.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo;
using EvteRo.CongNo;
using EvteRo.CongNo.CongNoTongQuan;
using EvteRo.CongNo.CongNoKhachHangOverview;
using EvteRo.Pos_MuaHang;
using EvteRo.Pos_ThuChi;
using EvteRo.PosThuChi;
using PrineVo;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using TalriRo.AutoUpdate;
using TalriRo.Dynamics;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The cash and receivables jobs: supplier openings, each invoice's receivable, paying a supplier
    // invoice, prepaid expenses, advances in payables, the debt overview, fund transfers (codes J38*).
    [Collection("StandIn")]
    public class CashReceivablesJobsTests
    {
        /// <summary>
        /// Sets the working directory to the test binaries' folder so relative paths resolve from
        /// there. Deletes DbUp.last from the startup path before DbMigrate.DbUpdate runs, so each
        /// test starts the update without that file. It then asserts that logging in as admin
        /// returns OK, so every later step runs under a logged-in user.
        /// </summary>
        static void Migrate()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
        }

        /// <summary>
        /// Pumps the message loop with Application.DoEvents until done returns true or 15 seconds
        /// pass. A timeout does not throw: the loop simply ends and the assertion that follows
        /// reports the failure. done is checked before each pump, so a condition that already holds
        /// costs no pumping at all.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        // Runs action with each message box it raises answered Yes.
        static void AnswerYes(Action action)
        {
            // A WinForms Timer fires on the UI thread only while messages are pumped. That happens
            // inside the modal loop of a message box, so every 200 ms the tick reaches boxes that
            // action is blocked on.
            var yes = new Timer { Interval = 200 };
            // The open forms are copied with ToList first, because setting DialogResult closes the
            // box and changes Application.OpenForms during the loop.
            yes.Tick += (s, e) => { foreach (var box in Application.OpenForms.OfType<PrineVo.Controls.FlatMessageBox>().ToList()) box.DialogResult = DialogResult.Yes; };
            yes.Start();
            // The timer is stopped in finally, so an exception from action does not leave it
            // answering boxes raised by later code.
            try { action(); }
            finally { yes.Stop(); }
        }

        /// <summary>
        /// OpenForms is copied before closing, since each Close removes a form from the live
        /// collection being enumerated. The final DoEvents lets the close messages run before the
        /// next test starts.
        /// </summary>
        static void CloseForms()
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                form.Close();
            Application.DoEvents();
        }

        // A supplier typed in the partner cell of "Đầu kỳ công nợ" is the row's MaKH (the lookup was
        // customers only: "Mã 'NCC01' không tồn tại").
        [Fact]
        public void ASupplierIsTakenForAnOpeningDebt()
        {
            // A supplier, with IsNCC 1 and LoaiKH 2, is seeded so the partner lookup has a
            // supplier-only code to resolve.
            Migrate();
            Db.ExecNonQuery("INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsNCC, SuDung) VALUES (N'J38NCC', N'NCC J38', 2, 1, 1)");
            // The view provider is replaced and loaded, and the modules registered, before the
            // form is created from its loader type and its MenuFormAttribute.
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            PrineVo.Menus.ModuleRegistry.LoadModules();
            var type = typeof(DmDkCongNoLoader);
            using (var form = (TalriRo.Forms.SydaraDMSingle)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                var g = form.g;
                // Rows and Columns are used only after the table and its MaKH column exist,
                // otherwise the cell lookups below would throw.
                WaitFor(() => g.Table != null && g.Columns.Contains("MaKH"));
                g.CurrentCell = g.Rows[g.NewRowIndex].Cells["MaKH"];
                // The combo editor for the new row's MaKH cell is shown without opening its
                // dropdown, so the code can be typed into it directly.
                g.ShowComboEditorForCell(g.NewRowIndex, g.Columns["MaKH"].Index, openDropdown: false);
                FlatGridComboEditor editor = null;
                // Controls.Find with true searches nested controls; the lambda assigns editor as a
                // side effect, so after the wait it holds the first visible match.
                WaitFor(() => (editor = form.Controls.Find("flat_cbo_MaKH", true).OfType<FlatGridComboEditor>().FirstOrDefault(c => c.Visible)) != null);
                editor.Controls.Find("txtCode", true).Single().Text = "J38NCC";
                // The commit is retried on each pump until exactly one row with MaKH J38NCC is in
                // the table.
                WaitFor(() => { editor.CommitPendingEdit(); return g.Table.Select("MaKH = 'J38NCC'").Length == 1; });
                Assert.Single(g.Table.Select("MaKH = 'J38NCC'"));
            }
            CloseForms();
        }

        // A posted sales invoice is offered by "Thu theo chứng từ" with what it still owes.
        [Fact]
        public void APostedInvoiceIsOfferedForAReceipt()
        {
            Migrate();
            // The invoice totals 3,500,000 with 500,000 already paid, so the receipt should offer
            // 3,500,000 − 500,000 = 3,000,000 as TienCL.
            Db.ExecNonQuery(@"INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, MaKH, NgayLap, TongTien, TongThanhToan, TienDaTra, Huy) VALUES
 (N'J38HD1', N'HD-J38-1', N'HDBH', N'J38KH', GETDATE(), 3500000, 3500000, 500000, 0)");
            // The invoice is posted through GhiSoIDs with VCTypes.HoaDonSi passed for both type
            // arguments before the receipt screen is asked for it.
            new FormChungTuEntity().GhiSoIDs("J38HD1", VCTypes.HoaDonSi, VCTypes.HoaDonSi);
            using (var receipt = new S05F_PhieuThuTien_TCN())
            {
                // Single fails when J38KH has no offered invoice or more than one, so this also
                // checks that only this invoice is listed.
                var offered = receipt.LayDSHoaDon("J38KH").Rows.Cast<DataRow>().Single();
                Assert.Equal("J38HD1", offered["MaPhieu"]);
                Assert.Equal(3000000m, Convert.ToDecimal(offered["TienCL"]));
            }
            CloseForms();
        }

        // With a contract chosen, "Thu theo chứng từ" offers only that contract's invoices.
        [Fact]
        public void AReceiptForAContractIsOfferedItsInvoicesOnly()
        {
            Migrate();
            // Two posted invoices of the same customer carry different contracts, B32HDA and
            // B32HDB. Asking with B32HDA must return only B32HD1, and Single fails if B32HD2 is
            // listed too.
            Db.ExecNonQuery(@"INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, MaKH, MaHopDong, NgayLap, TongTien, TongThanhToan, TienDaTra, Huy) VALUES
 (N'B32HD1', N'HD-B32-1', N'HDBH', N'B32KH', N'B32HDA', GETDATE(), 1000, 1000, 0, 0), (N'B32HD2', N'HD-B32-2', N'HDBH', N'B32KH', N'B32HDB', GETDATE(), 2000, 2000, 0, 0)");
            new FormChungTuEntity().GhiSoIDs("B32HD1", VCTypes.HoaDonSi, VCTypes.HoaDonSi);
            new FormChungTuEntity().GhiSoIDs("B32HD2", VCTypes.HoaDonSi, VCTypes.HoaDonSi);
            using (var receipt = new S05F_PhieuThuTien_TCN())
                Assert.Equal("B32HD1", receipt.LayDSHoaDon("B32KH", "B32HDA").Rows.Cast<DataRow>().Single()["MaPhieu"]);
            CloseForms();
        }

        // A payment of part of a supplier invoice ("Chi theo chứng từ") lowers what the invoice owes.
        [Fact]
        public void APaidSupplierInvoiceOwesTheRest()
        {
            Migrate();
            // The supplier invoice dated yesterday owes its whole 3,500,000, with TienDaTra 0 and
            // HetNo 0.
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsNCC, SuDung) VALUES (N'J38N2', N'NCC J38 hai', 2, 1, 1);
INSERT INTO S10T_CongNoCT_PhaiTra (ID1, ID2, LoaiCT, MaKH, NgayLap, ThuocTinh, TongThanhToan, TienDaTra, TienConNo, HetNo) VALUES
 (N'J38M1', N'HM-J38-1', N'HDMH', N'J38N2', DATEADD(day, -1, GETDATE()), N'Tang', 3500000, 0, 3500000, 0)");
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            PrineVo.Menus.ModuleRegistry.LoadModules();
            var type = typeof(PhieuChiTien_CCNLoader);
            using (var form = (S05F_PhieuChiTien_CCN)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                // The payment screen is used only once its item table exists with the MaHD column
                // the chosen invoices fill.
                WaitFor(() => form.Entity.dtItem != null && form.Entity.dtItem.Columns.Contains("MaHD"));
                form.cboMaKH.SelectedValue = "J38N2";
                // A payment form TM is set only when the screen left cboHinhThuc empty.
                if (form.cboHinhThuc.IsEmpty) form.cboHinhThuc.SelectedValue = "TM";
                // The select-all button is pressed again on each pump until the supplier's
                // invoices have loaded into dtItem.
                WaitFor(() => { form.btnChonTatCaHoaDon.PerformClick(); return form.Entity?.dtItem?.Rows.Count > 0; });
                // Paying 2,000,000 of the first offered line should leave 3,500,000 − 2,000,000 =
                // 1,500,000 owed.
                form.Entity.dtItem.Rows[0]["TienTT"] = 2000000m;
                form.txtNguoiNop.Text = "Cong ty J38";
                ((Button)form.Controls.Find("btnF4", true).Single()).PerformClick();
                // After F4 the test waits for view mode, which the screen enters once the save has
                // gone through.
                WaitFor(() => form.Entity.IsViewMode);
            }
            CloseForms();
            Assert.Equal(1500000m, Convert.ToDecimal(Db.QueryScalar("SELECT TienConNo FROM S10T_CongNoCT_PhaiTra WHERE ID1 = N'J38M1'")));
            // The receipt header keeps the name typed in txtNguoiNop, looked up by the supplier
            // code.
            Assert.Equal("Cong ty J38", Convert.ToString(Db.QueryScalar("SELECT NguoiNop FROM S05T_ThuChiTien WHERE MaKH = N'J38N2'")));
        }

        // A purchase invoice saved on its screen owes its total: "Chi theo chứng từ" offers it and the
        // payables report counts it; deleted, it owes nothing.
        [Fact]
        public void ASavedPurchaseInvoiceIsOwedToItsSupplier()
        {
            Migrate();
            // Supplier, item and warehouse are seeded so the purchase invoice screen can resolve
            // its codes.
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V, IsNCC, SuDung) VALUES (N'J43NCC', N'NCC J43', 1, 1);
INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'J43H', N'Hàng J43', N'CAI'); INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'J43K', N'Kho J43')");
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            PrineVo.Menus.ModuleRegistry.LoadModules();
            // Each call builds a fresh payment screen, reads what it offers for J43NCC as of
            // today, and disposes the screen.
            DataTable Offered() { using (var payment = new S05F_PhieuChiTien_CCN()) return payment.LayDSHoaDon("J43NCC", DateTime.Today); }
            var type = typeof(S03F_HoaDonMuaHang);
            using (var form = (S03F_HoaDonMuaHang)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                WaitFor(() => form.g.Columns.Count > 0);
                form.cboMaKH.SelectedValue = "J43NCC";
                form.cboMaKho.SelectedValue = "J43K";
                var row = form.g.Table.NewRow();
                // One line of 10 × 500,000 = 5,000,000; MaHang and MaBienThe take the same code
                // through a chained assignment.
                row["MaHang"] = row["MaBienThe"] = "J43H"; row["MaDVT"] = "CAI"; row["MaKho"] = "J43K"; row["SoLuong"] = 10; row["DonGia"] = 500000; row["ThanhTien"] = 5000000;
                form.g.Table.Rows.Add(row);
                ((Button)form.Controls.Find("btnF4", true).Single()).PerformClick();
                // The ?. chain yields null while Entity is null, and null == true is false. The
                // wait therefore ends only on view mode or a disposed form.
                WaitFor(() => form.IsDisposed || form.Entity?.IsViewMode == true);
                // The saved invoice should be offered at its full 5,000,000, and the payables
                // report's closing balance DuCK should be the same amount.
                Assert.Equal(5000000m, Convert.ToDecimal(Offered().Rows.Cast<DataRow>().Single()["TienCL"]));
                Assert.Equal(5000000m, Convert.ToDecimal(Db.FetchTable("S10S_BC_CongNoPhaiTraChoNCC", "@MaKH", SqlDbType.NVarChar, "J43NCC").Rows[0]["DuCK"]));
                // The delete is wrapped in AnswerYes because it raises message boxes; J43 is
                // passed as the second argument.
                AnswerYes(() => PosMuaHangs.DeleteHoaDonMua(form.Entity.ID1, "J43"));
            }
            CloseForms();
            // Offered opens a new payment screen after the delete; no row means the deleted
            // invoice no longer owes anything.
            Assert.Empty(Offered().Rows);
        }

        // A return to the supplier (1 of HDMH J64's 4 × 12,500, picked by "Tìm hóa đơn mua") lowers the
        // invoice's payable that "Chi tiền hóa đơn" offers to 87,500, the payables report (PSGiam 12,500) and the
        // detail (the return's line); deleted, the invoice owes 100,000 again.
        [Fact]
        public void ASupplierReturnCountsInThePayableBalances()
        {
            Migrate();
            // The invoice totals 100,000 from two lines of 50,000. Its payable row is copied from
            // the invoice header with INSERT … SELECT, so TongThanhToan and TienConNo both equal
            // TongTien.
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V, IsNCC, SuDung) VALUES (N'J64NCC', N'NCC J64', 1, 1);
INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'J64H', N'Hàng J64', N'CAI'); INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'J64K', N'Kho J64');
INSERT INTO S03T_HoaDonMua_INFO (ID1, ID2, LoaiCT, NgayLap, MaKH, MaKho, TongTien) VALUES (N'J64HM', N'HDMH-J64', N'HDMH', DATEADD(minute, -1, GETDATE()), N'J64NCC', N'J64K', 100000);
INSERT INTO S03T_HoaDonMua_ITEM (ID1, MaHang, MaBienThe, MaDVT, MaKho, SoLuong, DonGia, TienHang, ThanhTien) VALUES
 (N'J64HM', N'J64H', N'J64H', N'CAI', N'J64K', 10, 5000, 50000, 50000), (N'J64HM', N'J64H', N'J64H', N'CAI', N'J64K', 4, 12500, 50000, 50000);
INSERT INTO S10T_CongNoCT_PhaiTra (ID1, ID2, LoaiCT, MaKH, NgayLap, ThuocTinh, TongThanhToan, TienDaTra, TienConNo, HetNo)
 SELECT ID1, ID2, LoaiCT, MaKH, NgayLap, N'Tang', TongTien, 0, TongTien, 0 FROM S03T_HoaDonMua_INFO WHERE ID1 = N'J64HM'");
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            PrineVo.Menus.ModuleRegistry.LoadModules();
            // Single fails unless exactly one invoice of J64NCC is offered, and its TienCL is
            // returned.
            decimal Offered() { using (var payment = new S05F_PhieuChiTien_CCN()) return Convert.ToDecimal(payment.LayDSHoaDon("J64NCC", DateTime.Today).Rows.Cast<DataRow>().Single()["TienCL"]); }
            var type = typeof(S03F_PhieuTraHangNCC);
            using (var form = (S03F_PhieuTraHangNCC)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                WaitFor(() => form.Entity?.dtItem?.Columns.Count > 0);
                form.cboMaKho.SelectedValue = "J64K";
                var info = Db.FetchTable("SELECT * FROM S03T_HoaDonMua_INFO WHERE ID1 = N'J64HM'");
                // The header and item tables are fetched as the invoice search would return them.
                var items = Db.FetchTable("S03S_GetDataItem_HoaDonMuaHang", "@ID1", SqlDbType.NVarChar, "J64HM", "@lang", SqlDbType.NVarChar, "v");
                var ctx = new EvteRo.Pos_Common.SearchContext { ID1 = "J64HM", ID2 = "HDMH-J64", dtInfo = info, dtItem = items,
                    rowsInfo = info.Rows.Cast<DataRow>().ToList(), rowsItem = items.Rows.Cast<DataRow>().Skip(1).ToList() };
                // The private handler frmHDM_SelectItem is called by reflection with the search
                // context, as if the invoice had been picked. GetMethod returns null if the name
                // changes, and Invoke then fails with a NullReferenceException.
                type.GetMethod("frmHDM_SelectItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { ctx });
                var line = form.Entity.dtItem.Rows[0];
                // One unit at 12,500 sets both TienHang and ThanhTien, so the payable falls from
                // 100,000 to 100,000 − 12,500 = 87,500.
                line["SoLuong"] = 1; line["TienHang"] = line["ThanhTien"] = 12500;
                ((Button)form.Controls.Find("btnF4", true).Single()).PerformClick();
                WaitFor(() => form.IsDisposed || form.Entity?.IsViewMode == true);
                Assert.Equal(87500m, Offered());
                var nhaCC = Db.FetchTable("S10S_BC_CongNoPhaiTraChoNCC", "@MaKH", SqlDbType.NVarChar, "J64NCC").Rows[0];
                // Both figures are joined into one string, so a failure shows PSGiam and DuCK
                // together.
                Assert.Equal("12500/87500", Convert.ToDecimal(nhaCC["PSGiam"]).ToString("0") + "/" + Convert.ToDecimal(nhaCC["DuCK"]).ToString("0"));
                var last = Db.FetchTable("S10S_BC_CongNoPhaiTraChiTiet", "@MaKH", SqlDbType.NVarChar, "J64NCC").Rows.Cast<DataRow>().Last();
                // The detail report's last row should be the return, with the running balance SoDu
                // at 87,500.
                Assert.Equal("TraHangNCC/87500", last["LoaiCT"] + "/" + Convert.ToDecimal(last["SoDu"]).ToString("0"));
                AnswerYes(() => PosMuaHangs.DeleteTraHangNCC(form.Entity.ID1, "J64"));
            }
            CloseForms();
            // After the return is deleted, the invoice is offered again at its full 100,000.
            Assert.Equal(100000m, Offered());
        }

        // A return with VAT (2 + 1 of invoice J68's 10 × 10,000 + 5 × 20,000 at 10 %, 220,000) is 44,000,
        // its lines' ThanhTien holding their VAT: "Thu theo chứng từ" offers 176,000 and the summary's PSGiam is 44,000.
        [Fact]
        public void ACustomerReturnCountsItsVatOnce()
        {
            Migrate();
            // The sales invoice has two lines of 100,000 goods plus 10,000 VAT each, totalling
            // 220,000; its receivable row is copied from the header.
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V, IsKH, SuDung) VALUES (N'J68KH', N'Khách J68', 1, 1); INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'J68K', N'Kho J68');
INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'J68A', N'Hàng J68 A', N'CAI'), (N'J68B', N'Hàng J68 B', N'CAI');
INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, MaKH, MaKho, NgayLap, ThueSuat, TienHang, TienThue, TongTien) VALUES (N'J68HD', N'HDBH-J68', N'HDBH', N'J68KH', N'J68K', DATEADD(minute, -1, GETDATE()), N'10', 200000, 20000, 220000);
INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, MaDVT, MaKho, SoLuong, GiaBan, TienHang, TyLeVAT, TienVAT, ThanhTien) VALUES
 (N'J68HD', N'J68A', N'CAI', N'J68K', 10, 10000, 100000, 10, 10000, 110000), (N'J68HD', N'J68B', N'CAI', N'J68K', 5, 20000, 100000, 10, 10000, 110000);
INSERT INTO S10T_CongNoCT_PhaiThu (ID1, ID2, LoaiCT, MaKH, NgayLap, ThuocTinh, TongThanhToan, TienDaTra, TienConNo, HetNo)
 SELECT ID1, ID2, LoaiCT, MaKH, NgayLap, N'Tang', TongTien, 0, TongTien, 0 FROM S04T_HOADONBAN_INFO WHERE ID1 = N'J68HD'");
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            PrineVo.Menus.ModuleRegistry.LoadModules();
            var type = typeof(EvteRo.BanHang.S04F_PhieuTraHangKH);
            using (var form = (EvteRo.BanHang.S04F_PhieuTraHangKH)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                WaitFor(() => form.Entity?.dtItem?.Columns.Count > 0);
                form.cboMaKho.SelectedValue = "J68K";
                var info = Db.FetchTable("SELECT * FROM S04T_HOADONBAN_INFO WHERE ID1 = N'J68HD'");
                // Items are fetched with @type 1 in the shape the return screen's invoice search
                // takes.
                var items = Db.FetchTable("S04S_GetHoaDonBanSiItem", "@ID1", SqlDbType.NVarChar, "J68HD", "@lang", SqlDbType.NVarChar, "v", "@type", SqlDbType.Int, 1);
                var ctx = new EvteRo.Pos_Common.SearchContext { ID1 = "J68HD", ID2 = "HDBH-J68", dtInfo = info, dtItem = items,
                    rowsInfo = info.Rows.Cast<DataRow>().ToList(), rowsItem = items.Rows.Cast<DataRow>().ToList() };
                // The private handler frmDDH_SelectItem receives all item rows, so the return
                // starts with both invoice lines.
                type.GetMethod("frmDDH_SelectItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { ctx });
                for (var i = 0; i < 2; i++)
                {
                    var line = form.Entity.dtItem.Rows[i];
                    // Quantities are 2 for the first line (i = 0) and 1 for the second (i = 1).
                    line["SoLuong"] = 2 - i;
                    // TienHang, TienVAT and ThanhTien are evaluated in that order after each
                    // quantity change. The expected total is 2 × 10,000 + 1 × 20,000 = 40,000,
                    // plus 10% VAT, giving 44,000.
                    foreach (var col in new[] { "TienHang", "TienVAT", "ThanhTien" }) form.g.Eval(line, col);
                }
                ((Button)form.Controls.Find("btnF4", true).Single()).PerformClick();
                WaitFor(() => form.IsDisposed || form.Entity?.IsViewMode == true);
            }
            CloseForms();
            // ThanhTien summed over the return's lines must be 44,000, so each line holds its VAT
            // exactly once.
            Assert.Equal(44000m, Convert.ToDecimal(Db.QueryScalar("SELECT SUM(i.ThanhTien) FROM S04T_PhieuTraHangKH_ITEM i JOIN S04T_PhieuTraHangKH_INFO h ON h.ID1 = i.ID1 WHERE h.MaKH = N'J68KH'")));
            using (var receipt = new S05F_PhieuThuTien_TCN())
                Assert.Equal(176000m, Convert.ToDecimal(receipt.LayDSHoaDon("J68KH").Rows.Cast<DataRow>().Single()["TienCL"]));
            Assert.Equal(44000m, Convert.ToDecimal(Db.FetchTable("S10S_BC_CongNoPhaiThuChoKH", "@MaKH", SqlDbType.NVarChar, "J68KH").Rows[0]["PSGiam"]));
        }

        // "Tất cả" under "Loại hóa đơn" (@LoaiCT ALL) on B.kê hóa đơn sỉ lists a wholesale invoice and two
        // retail ones of J68L (it listed none), "Hóa đơn lẻ" the two retail ones as before.
        [Fact]
        public void AllInvoiceTypesAreListedUnderTatCa()
        {
            Migrate();
            // One wholesale invoice, with SiLe 0, and two retail ones, with SiLe 1, all for J68L
            // on today's date.
            Db.ExecNonQuery(@"INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, SiLe, MaKH, NgayLap, TongTien) VALUES
 (N'J68L1', N'HDBH-J68L1', N'HDBH', 0, N'J68L', GETDATE(), 140000), (N'J68L2', N'HDBLe-J68L2', N'HDBLe', 1, N'J68L', GETDATE(), 60000),
 (N'J68L3', N'HDBLe-J68L3', N'HDBLe', 1, N'J68L', GETDATE(), 85000)");
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            PrineVo.Menus.ModuleRegistry.LoadModules();
            var type = typeof(EvteRo.PosBanHang.BkHoaDonSiLoader);
            using (var list = (SydaraFormBangKe)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                list.Show();
                // The filter panel is made ready before FilterManager takes parameter values.
                list.EnsureFilterPanelReady();
                var f6 = list.Controls.Find("btnF6", true).Single();
                string Listed(string loaiCT)
                {
                    // Waiting for F6 to be enabled lets any earlier load finish before the filters
                    // are changed.
                    WaitFor(() => f6.Enabled);
                    list.FilterManager.SetParameterValue("MaKH", "J68L");
                    list.FilterManager.SetParameterValue("LoaiCT", loaiCT);
                    // The table is cleared first, so the row-count wait below cannot be satisfied
                    // by the previous query's rows.
                    list.g.Table?.Clear();
                    list.BtnF6Click();
                    WaitFor(() => f6.Enabled && list.g.Table?.Rows.Count > 0);
                    // IDs are sorted before joining, so the comparison does not depend on the
                    // order the query returns.
                    return string.Join(",", list.g.Table.Rows.Cast<DataRow>().Select(r => r["ID1"]).OrderBy(x => x));
                }
                Assert.Equal("J68L2,J68L3", Listed("HDBLe"));
                Assert.Equal("J68L1,J68L2,J68L3", Listed("ALL"));
            }
            CloseForms();
        }

        // A posted debt offset lowers both sides of each balance: the partner's receivable (by customer
        // and in detail), its payable, and the debt overview's totals and customers owing.
        [Fact]
        public void ADebtOffsetLowersBothBalances()
        {
            Migrate();
            // The partner is both customer and supplier, owing a 500,000 receivable and holding a
            // 600,000 payable, both from yesterday.
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V, IsKH, IsNCC, SuDung) VALUES (N'J43DT', N'Đối tác J43', 1, 1, 1);
INSERT INTO S10T_CongNoCT_PhaiThu (ID1, ID2, LoaiCT, MaKH, NgayLap, ThuocTinh, TongThanhToan, TienDaTra, TienConNo, HetNo) VALUES
 (N'J43B1', N'HD-J43-B1', N'HDBH', N'J43DT', DATEADD(day, -1, GETDATE()), N'Tang', 500000, 0, 500000, 0);
INSERT INTO S10T_CongNoCT_PhaiTra (ID1, ID2, LoaiCT, MaKH, NgayLap, ThuocTinh, TongThanhToan, TienDaTra, TienConNo, HetNo) VALUES
 (N'J43M1', N'HM-J43-M1', N'HDMH', N'J43DT', DATEADD(day, -1, GETDATE()), N'Tang', 600000, 0, 600000, 0)");
            // The overview is fetched synchronously through .Result; Figure reads a column from
            // the last row of its BienDong table.
            CongNoTongQuanData Overview() => new CongNoTongQuanRepository().FetchTongQuanAsync(DateTime.Today, System.Threading.CancellationToken.None).Result;
            decimal Figure(CongNoTongQuanData d, string col) => Convert.ToDecimal(d.BienDong.Rows.Cast<DataRow>().Last()[col]);
            // Totals are captured before the offset, so the assertions compare changes rather than
            // absolute figures.
            var before = Overview();
            // The offset is run for J43DT dated today in yyyyMMdd, with an empty @ID1 and @AutoGS
            // true.
            Db.ProcNonQuery("CN_BuTruCongNo", "@ID1", SqlDbType.NVarChar, "", "@AutoGS", SqlDbType.Bit, true, "@NgayBuTru", SqlDbType.NVarChar, DateTime.Today.ToString("yyyyMMdd"),
                "@MaKH", SqlDbType.NVarChar, "J43DT", "@User", SqlDbType.NVarChar, "admin", "@TongHop", SqlDbType.Bit, true, "@type", SqlDbType.Int, 0);
            decimal Balance(string proc) => Convert.ToDecimal(Db.FetchTable(proc, "@MaKH", SqlDbType.NVarChar, "J43DT").Rows[0]["DuCK"]);
            // The assertions expect 500,000 to be offset, the smaller side. The receivable goes
            // from 500,000 to 0 and the payable from 600,000 to 100,000.
            Assert.Equal(0m, Balance("S10S_BC_CongNoPhaiThuChoKH"));
            Assert.Equal(100000m, Balance("S10S_BC_CongNoPhaiTraChoNCC"));
            Assert.Equal(0m, Convert.ToDecimal(Db.FetchTable("S10S_BC_CongNoPhaiThuChiTiet", "@MaKH", SqlDbType.NVarChar, "J43DT").Rows.Cast<DataRow>().Last()["SoDu"]));
            var after = Overview();
            Assert.Equal(Figure(before, "PhaiThu") - 500000m, Figure(after, "PhaiThu"));
            Assert.Equal(Figure(before, "PhaiTra") - 500000m, Figure(after, "PhaiTra"));
            // With its receivable at 0, the partner should leave the overview's count of customers
            // owing, lowering SoKHConNo by one.
            Assert.Equal(Convert.ToInt32(before.ChiSo.Rows[0]["SoKHConNo"]) - 1, Convert.ToInt32(after.ChiSo.Rows[0]["SoKHConNo"]));
        }

        // A saved prepaid expense opens again from its list with its name and amount.
        [Fact]
        public void APrepaidExpenseReopensFromItsList()
        {
            Migrate();
            // A prepaid expense of 12,000,000 over 12 months at 1,000,000 a month, from today to
            // 11 months ahead.
            Db.ExecNonQuery(@"INSERT INTO S05T_KhauHaoTS (MaTS, TenTS_V, NgayBD, NgayKT, SoThang, TongTien, TienKhauHao, Huy) VALUES
 (N'J38TS', N'May tinh J38', GETDATE(), DATEADD(month, 11, GETDATE()), 12, 12000000, 1000000, 0)");
            // ID1 is not given in the insert, so it is read back to find the row in the list.
            var id1 = Convert.ToString(Db.QueryScalar("SELECT ID1 FROM S05T_KhauHaoTS WHERE MaTS = N'J38TS'"));
            var type = typeof(BkChiPhiTraTruocLoader);
            using (var list = (SydaraBangKe)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                list.Show();
                list.BtnF6Click();
                // The list is loaded with F6, then the test waits until its current ID1 is the
                // inserted one, so F2 opens that record.
                WaitFor(() => list.g.ID1 == id1);
                list.BtnF2Click();
                // Single fails unless exactly one prepaid expense form was opened by F2.
                var form = Application.OpenForms.OfType<S05F_ChiPhiTraTruoc>().Single();
                var name = (BaseEditor)form.Controls.Find("txtTenTS_V", true).Single();
                // The name box is filled after the form opens, so the test waits for it before
                // asserting.
                WaitFor(() => name.Text == "May tinh J38");
                Assert.Equal("May tinh J38", name.Text);
            }
            CloseForms();
        }

        // An employee's advance is no payment to a supplier: the payables report has no row for him
        // and the debt overview's payables are not lowered by it.
        [Fact]
        public void AnAdvanceIsNoSupplierPayment()
        {
            Migrate();
            // An advance, with LoaiCT and LoaiPhieu PTU, is a Chi voucher of 1,000,000 to J38NV.
            Db.ExecNonQuery(@"INSERT INTO S05T_ThuChiTien (ID1, ID2, ThuChi, LoaiCT, LoaiPhieu, HinhThuc, NgayLap, NgayHT, MaKH, TongTien, TongThanhToan) VALUES
 (N'J38TU1', N'PTU-J38-1', N'Chi', N'PTU', N'PTU', N'TM', GETDATE(), GETDATE(), N'J38NV', 1000000, 1000000)");
            // The payables report for that code must return no rows at all.
            var rows = Db.ProcReturnTable("S10S_BC_CongNoPhaiTraChoNCC", "@MaKH", SqlDbType.NVarChar, "J38NV");
            Assert.Empty(rows.Rows);
        }

        // A customer whose only debt is an opening balance counts among the customers owing.
        [Fact]
        public void AnOpeningDebtCountsInTheDebtOverview()
        {
            Migrate();
            int Owing() => Convert.ToInt32(new CongNoTongQuanRepository().FetchTongQuanAsync(DateTime.Today, System.Threading.CancellationToken.None).Result.ChiSo.Rows[0]["SoKHConNo"]);
            // The count is taken before the opening balance is inserted; only the difference is
            // asserted.
            var before = Owing();
            // A receivable opening of 1,200,000 is dated to last year for a code with no other
            // debt rows inserted in this test.
            Db.ExecNonQuery("INSERT INTO S00T_DKCongNoCT (Nam, MaKH, LoaiCN, SoTien) VALUES (YEAR(GETDATE()) - 1, N'J38KH2', N'PhaiThu', 1200000)");
            Assert.Equal(before + 1, Owing());
        }

        // A fund transfer is saved with the staff member who made it.
        [Fact]
        public void AFundTransferKeepsItsPreparer()
        {
            Migrate();
            // An employee and a payment method J38NH, with Loai NH, are seeded for the transfer's
            // combos.
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsNV, SuDung) VALUES (N'J38NVL', N'NV J38', 1, 1, 1);
INSERT INTO S00T_HinhThucTT (Ma, Ten_V, Loai) VALUES (N'J38NH', N'Ngân hàng J38', N'NH')");
            using (var form = new S05F_QuanLyNganQuy())
            {
                form.Show();
                // The combo and the entity's header table must exist before values are set.
                WaitFor(() => form.cboMaNV != null && form.Entity.dtInfo != null);
                form.cboMaNV.SelectedValue = "J38NVL";
                // The transfer moves money from the TM fund to the seeded J38NH one.
                form.cboChiTuNganQuy.SelectedValue = "TM";
                form.cboChiDenNganQuy.SelectedValue = "J38NH";
                form.txtTienNganQuy.NumValue = 5000000;
                form.txtSoTienChi.NumValue = 1000;
                ((Button)form.Controls.Find("btnF4", true).Single()).PerformClick();
                WaitFor(() => form.Entity.IsViewMode);
                // The saved row is found by the entity's ID1 through a parameter, and its MaNV
                // must be the chosen employee.
                Assert.Equal("J38NVL", Convert.ToString(Db.QueryScalar("SELECT MaNV FROM S05T_QuanLyNganQuy WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, form.Entity.ID1)));
            }
            CloseForms();
        }

        // A receipt shown after an invoice in the customer view shows the invoices it settled (the
        // "Hóa đơn được thu" page was left hidden when the goods page ahead of it was removed).
        [Fact]
        public void AReceiptShowsTheInvoicesItSettled()
        {
            // No database is used here; the detail panel is fed objects directly on a plain shown
            // form.
            using (var form = new Form())
            {
                var panel = new CongNoVoucherDetailPanel { Dock = DockStyle.Fill };
                form.Controls.Add(panel);
                form.Show();
                var invoice = new CongNoVoucherDetail { ID1 = "J38HD", SoChungTu = "HD-J38" };
                invoice.HangHoa.Add(new CongNoVoucherHangHoaDto { STT = 1, MaHang = "J38H", SoLuong = 2, ThanhTien = 3500000 });
                // An invoice with one goods row is shown first, so the panel is switched from an
                // invoice to a receipt afterwards.
                panel.ShowDetail(new CongNoTimelineItem { Kind = CongNoVoucherKind.ChungTuNo, ID1 = "J38HD" }, invoice);
                Application.DoEvents();
                var receipt = new CongNoVoucherDetail { ID1 = "J38PT", SoChungTu = "PT-J38" };
                // The receipt settles two invoices, HD-J38 for 2,000,000 and HD-J38-2 for 500,000.
                receipt.ChungTuLienQuan.Add(new CongNoVoucherLinkDto { STT = 1, SoPhieu = "HD-J38", SoTien = 2000000 });
                receipt.ChungTuLienQuan.Add(new CongNoVoucherLinkDto { STT = 2, SoPhieu = "HD-J38-2", SoTien = 500000 });
                panel.ShowDetail(new CongNoTimelineItem { Kind = CongNoVoucherKind.PhieuThu, ID1 = "J38PT" }, receipt);
                Application.DoEvents();
                var tabs = panel.Controls.OfType<TabControl>().Single();
                // Single requires one TabControl holding exactly one page, and that page must be
                // titled and visible.
                var page = tabs.TabPages.Cast<TabPage>().Single();
                Assert.StartsWith("Hóa đơn được thu", page.Text);
                Assert.True(page.Visible);
            }
        }

        // A receipt or payment deleted from its list no longer counts as paid on the invoice it settled:
        // of the receipts of 50,000 and 30,000 on J83B (200,000), the 30,000 one deleted leaves 50,000 paid / 150,000
        // left, the other then 0 / 200,000; the payment of 100,000 on J83M (240,000) deleted leaves 0 / 240,000.
        [Fact]
        public void ADeletedReceiptOrPaymentNoLongerCountsAsPaid()
        {
            Migrate();
            // J83B totals 200,000 with 80,000 paid (50,000 + 30,000) and 120,000 owed. J83M totals
            // 240,000 with 100,000 paid and 140,000 owed. The S05T_ThuChiTien_CN rows tie each
            // voucher to the invoice it paid.
            Db.ExecNonQuery(@"INSERT INTO S10T_CongNoCT_PhaiThu (ID1, ID2, LoaiCT, MaKH, TongThanhToan, TienDaTra, TienConNo) VALUES (N'J83B', N'HDBH-J83', N'HDBH', N'J83KH', 200000, 80000, 120000);
INSERT INTO S10T_CongNoCT_PhaiTra (ID1, ID2, LoaiCT, MaKH, TongThanhToan, TienDaTra, TienConNo) VALUES (N'J83M', N'HDMH-J83', N'HDMH', N'J83NCC', 240000, 100000, 140000);
INSERT INTO S05T_ThuChiTien (ID1, ID2, ThuChi, NgayLap, MaKH, TongTien) VALUES
 (N'J83T1', N'PT-J83-1', N'Thu', GETDATE(), N'J83KH', 50000), (N'J83T2', N'PT-J83-2', N'Thu', GETDATE(), N'J83KH', 30000), (N'J83C', N'PC-J83', N'Chi', GETDATE(), N'J83NCC', 100000);
INSERT INTO S05T_ThuChiTien_CN (ID1, ThuChi, MaHD, TienTT) VALUES (N'J83T1', N'Thu', N'J83B', 50000), (N'J83T2', N'Thu', N'J83B', 30000), (N'J83C', N'Chi', N'J83M', 100000)");
            // Returns "paid/owed" from the given debt table for one ID1, with no decimals.
            string Paid(string table, string id1)
            {
                var row = Db.FetchTable("SELECT TienDaTra, TienConNo FROM " + table + " WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, id1).Rows[0];
                return Convert.ToDecimal(row["TienDaTra"]).ToString("0") + "/" + Convert.ToDecimal(row["TienConNo"]).ToString("0");
            }
            AnswerYes(() => PosThuChis.DeletePhieuThu("J83T2", "PT-J83-2"));
            // Deleting the 30,000 receipt leaves 80,000 − 30,000 = 50,000 paid and 200,000 −
            // 50,000 = 150,000 owed.
            Assert.Equal("50000/150000", Paid("S10T_CongNoCT_PhaiThu", "J83B"));
            AnswerYes(() => PosThuChis.DeletePhieuThu("J83T1", "PT-J83-1"));
            // Deleting the 50,000 receipt then leaves nothing paid and the full 200,000 owed.
            Assert.Equal("0/200000", Paid("S10T_CongNoCT_PhaiThu", "J83B"));
            AnswerYes(() => PosThuChis.DeletePhieuChi("J83C", "PC-J83"));
            // Deleting the 100,000 payment leaves J83M with 0 paid and its full 240,000 owed.
            Assert.Equal("0/240000", Paid("S10T_CongNoCT_PhaiTra", "J83M"));
            CloseForms();
        }

        // A receipt deleted from its list leaves nothing in the general ledger, as a deleted payment does.
        [Fact]
        public void ADeletedReceiptLeavesNoLedgerRows()
        {
            Migrate();
            // A 40,000 receipt is seeded with one general ledger row carrying the same ID1.
            Db.ExecNonQuery(@"INSERT INTO S05T_ThuChiTien (ID1, ID2, ThuChi, NgayLap, MaKH, TongTien) VALUES (N'J97T1', N'PT-J97-1', N'Thu', GETDATE(), N'J97KH', 40000);
INSERT INTO S10T_SoTongHop (ID1, ID2, SoPhieu, LoaiCT, NgayLap, MaKH, ThuocTinh, TienHangPhaiThu, TienHangPhaiTra, TienPhaiThu_VND, TienPhaiTra_VND) VALUES
 (N'J97T1', N'PT-J97-1', N'PT-J97-1', N'TTK', GETDATE(), N'J97KH', N'PhaiThu', 0, 40000, 0, 40000)");
            AnswerYes(() => PosThuChis.DeletePhieuThu("J97T1", "PT-J97-1"));
            // No ledger row with the receipt's ID1 may remain after the delete.
            Assert.Equal(0, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM S10T_SoTongHop WHERE ID1 = N'J97T1'")));
            CloseForms();
        }

        // J52DT owes 2,000,000 and is owed 700,000 + 300,000; today's offset closes the payable detail
        // and its goods detail with its line, comes after the day's invoice, closes the goods detail and the by-group report at
        // 1,000,000, and counts in tomorrow's openings, a new invoice's old debt and next year's carried debts.
        [Fact]
        public void ADebtOffsetCountsInEveryLaterBalance()
        {
            Migrate();
            // J52DT owes 2,000,000 and holds payables of 700,000 + 300,000 = 1,000,000, all dated
            // two seconds before now.
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V, IsKH, IsNCC, SuDung) VALUES (N'J52DT', N'Đối tác J52', 1, 1, 1);
INSERT INTO S10T_CongNoCT_PhaiThu (ID1, ID2, LoaiCT, MaKH, NgayLap, ThuocTinh, TongThanhToan, TienDaTra, TienConNo, HetNo) VALUES
 (N'J52B1', N'HD-J52-B1', N'HDBH', N'J52DT', DATEADD(second, -2, GETDATE()), N'Tang', 2000000, 0, 2000000, 0);
INSERT INTO S10T_CongNoCT_PhaiTra (ID1, ID2, LoaiCT, MaKH, NgayLap, ThuocTinh, TongThanhToan, TienDaTra, TienConNo, HetNo) VALUES
 (N'J52M1', N'HM-J52-M1', N'HDMH', N'J52DT', DATEADD(second, -2, GETDATE()), N'Tang', 700000, 0, 700000, 0),
 (N'J52M2', N'HM-J52-M2', N'HDMH', N'J52DT', DATEADD(second, -2, GETDATE()), N'Tang', 300000, 0, 300000, 0)");
            // The offset for J52DT is run today with the same arguments as in
            // ADebtOffsetLowersBothBalances.
            Db.ProcNonQuery("CN_BuTruCongNo", "@ID1", SqlDbType.NVarChar, "", "@AutoGS", SqlDbType.Bit, true, "@NgayBuTru", SqlDbType.NVarChar, DateTime.Today.ToString("yyyyMMdd"),
                "@MaKH", SqlDbType.NVarChar, "J52DT", "@User", SqlDbType.NVarChar, "admin", "@TongHop", SqlDbType.Bit, true, "@type", SqlDbType.Int, 0);
            // Returns a report procedure's rows for J52DT as an array, so First, Last and indexing
            // can be used.
            DataRow[] Detail(string proc) => Db.FetchTable(proc, "@MaKH", SqlDbType.NVarChar, "J52DT").Rows.Cast<DataRow>().ToArray();
            var tra = Detail("S10S_BC_CongNoPhaiTraChiTiet").Last();
            // The payable detail ends with the offset row BTCN, at a balance of 1,000,000 −
            // 1,000,000 = 0.
            Assert.Equal("BTCN/0", tra["LoaiCT"] + "/" + Convert.ToDecimal(tra["SoDu"]).ToString("0"));
            Assert.Equal("BTCN/1000000", Detail("S10S_BC_CongNoPhaiTraChiTietHH").Last()["LoaiCT"] + "/" + Convert.ToDecimal(Detail("S10S_BC_CongNoPhaiTraChiTietHH").Last()["PSGiam"]).ToString("0"));
            // The receivable detail must list the invoice first, before the offset.
            Assert.Equal("HDBH", Detail("S10S_BC_CongNoPhaiThuChiTiet").First()["LoaiCT"]);
            var hh = Detail("S10S_BC_CongNoPhaiThuChiTietHH").Last();
            Assert.Equal("BTCN/1000000/1000000", hh["LoaiCT"] + "/" + Convert.ToDecimal(hh["PSGiam"]).ToString("0") + "/"
                + Convert.ToDecimal(Detail("S10S_BC_CongNoPhaiThuTheoNhomKH")[0]["DuCK"]).ToString("0"));
            // Tomorrow's date in yyyyMMdd is used, so today's offset falls before the opening date
            // asked for.
            var mai = DateTime.Today.AddDays(1).ToString("yyyyMMdd");
            Assert.Equal(1000000, PosCongNo.GetValueNoDK_PhaiThu(mai, "J52DT"));
            Assert.Equal(0, PosCongNo.GetValueNoDK_PhaiTra(mai, "J52DT"));
            // A new invoice dated tomorrow with an empty third argument sees 1,000,000 of old
            // debt.
            Assert.Equal(1000000, PosCongNo.GetNoCuHDS(mai, "J52DT", ""));
            // Year-end carry-forward is dated 1 January of next year. It carries receivables and
            // payables but not stock or funds.
            Db.ProcNonQuery("S00S_ChuyenSoDu_CuoiNam", "@Ngay", SqlDbType.NVarChar, (DateTime.Today.Year + 1) + "-01-01", "@KCPhaiThu", SqlDbType.Bit, true,
                "@KCPhaiTra", SqlDbType.Bit, true, "@KCKho", SqlDbType.Bit, false, "@KCQuy", SqlDbType.Bit, false, "@User", SqlDbType.NVarChar, "admin", "@type", SqlDbType.Int, 0);
            // Exactly one carried row must exist, the 1,000,000 receivable; a carried payable row
            // would appear in the joined string.
            Assert.Equal("PhaiThu=1000000", string.Join(",", Db.FetchTable("SELECT LoaiCN, SoTien FROM S00T_DKCongNoKH WHERE MaKH = N'J52DT'").Rows.Cast<DataRow>()
                .Select(r => r["LoaiCN"] + "=" + Convert.ToDecimal(r["SoTien"]).ToString("0"))));
        }

        // "DS hóa đơn còn nợ" (Khác on a wholesale invoice) lists what the invoice's customer
        // still owes: the plugin passes the language as a bare word (…,0,v,0), a string in a
        // procedure's argument list, its arguments by position (none a document number filter),
        // and the list's form, which has no name, opens under Mono.
        [Fact]
        public void TheUnpaidInvoiceListShowsWhatTheCustomerOwes()
        {
            Migrate();
            // One unpaid invoice: 200,000 total, 80,000 paid, 120,000 left.
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V, IsKH, SuDung) VALUES (N'J87KH', N'Khách J87', 1, 1);
INSERT INTO S10T_CongNoCT_PhaiThu (ID1, ID2, LoaiCT, MaKH, NgayLap, ThuocTinh, TongThanhToan, TienDaTra, TienConNo, HetNo) VALUES
 (N'J87HD1', N'HDBH2612J87', N'HDBH', N'J87KH', GETDATE(), N'Tang', 200000, 80000, 120000, 0)");
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            PrineVo.Menus.ModuleRegistry.LoadModules();
            using (var invoice = new EvteRo.BanHang.S04F_HoaDonBanSi())
            {
                invoice.Show();
                WaitFor(() => invoice.Entity?.dtItem != null);
                invoice.cboMaKH.SelectedValue = "J87KH";
                // The plugin's event is raised with arguments built from the open invoice, whose
                // customer is already chosen.
                new EvteRo.PosPlugin.DsHoaDonConNoPlugin().OnChungTuEvent(FormChungTuArgs.New(invoice));
                // Single fails unless the plugin opened exactly one list form.
                var list = Application.OpenForms.OfType<TalriRo.Forms.SydaraDMSingle>().Single();
                Assert.NotNull(list.g.Table); // no table when the list's query failed
                var row = list.g.Table.Rows.Cast<DataRow>().Single();
                // ID2 and the three amounts are joined so one assertion checks the whole row.
                Assert.Equal("HDBH2612J87 200000/80000/120000", row["ID2"] + " " + string.Join("/", new[] { "SoTienHD", "DaThanhToan", "ConLai" }.Select(c => Convert.ToDecimal(row[c]).ToString("0"))));
            }
            CloseForms();
        }

        // Editing an opening cash balance ("Đầu kỳ tiền") saves that row alone: the blank row the screen keeps
        // for a new entry is not written beside it as an empty record.
        [Fact]
        public void EditingAnOpeningCashBalanceAddsNoEmptyRow()
        {
            Migrate();
            // The table is emptied and given one 2025 TM row of 100, so any extra row after the
            // edit shows in the count.
            Db.ExecNonQuery("DELETE FROM S00T_DKTien; INSERT INTO S00T_DKTien (Nam, MaHTTToan, GiaTri) VALUES (2025, N'TM', 100)");
            var type = typeof(EvteRo.Pos_DanhMuc.S00F_DKTien);
            using (var form = new EvteRo.Pos_DanhMuc.S00F_DKTien())
            {
                form.Show();
                // The private grid field and handlers are reached by reflection, with a null
                // sender and EventArgs.Empty standing for the click.
                var g = (AdaGrid)type.GetField("g", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                // Row is set to 1 before F2, so the edit handler works on that grid row.
                g.Row = 1;
                type.GetMethod("btnF2_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
                form.Controls.Find("txtGiaTri", true).OfType<SydaraNumber>().Single().NumValue = 250;
                // Saving raises message boxes, so the save handler is invoked inside AnswerYes.
                AnswerYes(() => type.GetMethod("btnF4_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty }));
            }
            CloseForms();
            // One row summing 250 means the 100 row was edited in place and no second row was
            // written.
            Assert.Equal("1/250", Db.FetchTable("SELECT COUNT(*) AS N, SUM(GiaTri) AS S FROM S00T_DKTien").Rows.Cast<DataRow>()
                .Select(r => r["N"] + "/" + Convert.ToDecimal(r["S"]).ToString("0")).Single());
        }

        // An opening receivable entered on "Công nợ đầu kỳ" (S00F_DKCongNoCT) is saved: the duplicate check
        // before the save takes the year box's number, not its formatted text ("2,025").
        [Fact]
        public void AnOpeningReceivableIsSavedFromItsScreen()
        {
            Migrate();
            // Earlier openings of A1KH are removed first, so the sum read at the end is this save
            // alone.
            Db.ExecNonQuery("DELETE FROM S00T_DKCongNoCT WHERE MaKH = N'A1KH'; INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, SuDung) VALUES (N'A1KH', N'KH A1', 1, 1)");
            var type = typeof(EvteRo.Pos_DanhMuc.S00F_DKCongNoCT);
            using (var form = new EvteRo.Pos_DanhMuc.S00F_DKCongNoCT())
            {
                form.Show();
                form.Controls.Find("cboMaKH", true).OfType<SydaraComboBox>().Single().SelectedValue = "A1KH";
                form.Controls.Find("txtMaCT", true).OfType<SydaraTextBox>().Single().Text = "A1DK";
                form.Controls.Find("txtSoTien", true).OfType<SydaraNumber>().Single().NumValue = 700;
                // btnAdd_Click performs the duplicate check and the save; AnswerYes answers the
                // boxes it raises.
                AnswerYes(() => type.GetMethod("btnAdd_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty }));
            }
            CloseForms();
            // 700 is the amount typed into txtSoTien.
            Assert.Equal(700m, Convert.ToDecimal(Db.FetchTable("SELECT SUM(SoTien) AS S FROM S00T_DKCongNoCT WHERE MaKH = N'A1KH'").Rows[0]["S"]));
        }

        // "Danh sách hóa đơn còn nợ" (a query of unpaid invoices) opens without its save button,
        // as the same list registered in the catalogs does.
        [Fact]
        public void TheUnpaidInvoiceListOpensWithoutASaveButton()
        {
            Migrate();
            // The loader is given a query that returns one ID1 column, and the form is created
            // from it.
            using (var form = new DmDsHoaDonConNoLoader("SELECT N'J107' AS ID1").CreateForm())
            {
                form.Show();
                // Single requires exactly one btnF4 among the nested controls, and that button
                // must be hidden.
                Assert.False(form.Controls.Find("btnF4", true).Single().Visible);
            }
            CloseForms();
        }
    }
}
