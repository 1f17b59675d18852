/*
 * Each test brings the database up to date, logs in as admin, seeds its rows by SQL and opens the
 * cash lists and vouchers through BaseFormLoader.NewForm with the loader type's MenuFormAttribute.
 * It then drives them through their button methods and waits in WaitFor while the message loop
 * runs. Results are checked against Application.OpenForms, private fields read by reflection, or
 * rows queried back after CloseForms. The database, Application.OpenForms and the static
 * ViewProvider.Instance are shared by every test, so each test seeds its own J29 or J97 codes and
 * closes its forms at the end. Migrate must run before any seeding or form creation.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.CongNo;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_ThuChi;
using EvteRo.PosThuChi;
using PrineVo;
using PrineVo.Forms;
using TalriRo.AutoUpdate;
using TalriRo.Dynamics;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The cash jobs' screens, as their menus make them, over the stand-in (codes J29*).
    [Collection("StandIn")]
    public class CashVoucherTests
    {
        /// <summary>
        /// Setting the current directory to the executable's folder keeps relative paths resolving
        /// there. DbUp.last is deleted from the startup folder before DbMigrate.DbUpdate runs. The
        /// test fails at once unless the admin login returns DialogResult.OK.
        /// </summary>
        static void Migrate()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
        }

        /// <summary>
        /// Forms load and refresh on this same thread, so the loop runs Application.DoEvents until
        /// done() is true. After 15 seconds it returns without failing, and the caller's next step
        /// or assertion shows the timeout. If done() is already true, the loop body never runs.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        // The forms a test opened, the save's toast too, are closed before the display ends.
        static void CloseForms()
        {
            // The list is a snapshot, because closing a form removes it from Application.OpenForms
            // while the loop walks it.
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                form.Close();
            // Runs the close messages the Close calls have queued.
            Application.DoEvents();
        }

        // A payment is opened again from its list (the list's F2 / double-click) in its voucher form.
        [Fact]
        public void APaymentReopensFromItsList()
        {
            Migrate();
            // The seeded row has ThuChi Chi and LoaiCT CTK, which is the kind the asserted
            // S05F_PhieuChiTien_CTK form shows.
            Db.ExecNonQuery(@"INSERT INTO S05T_ThuChiTien (ID1, ID2, ThuChi, LoaiCT, LoaiPhieu, HinhThuc, NgayLap, TongTien) VALUES
 (N'J29PC1', N'PC-J29-1', N'Chi', N'CTK', N'CTK', N'TM', GETDATE(), 50000)");
            var type = typeof(BkChiTienLoader);
            // The cast to SydaraBangKe gives access to BtnF6Click, BtnF2Click and the grid g. The
            // using block disposes the list before CloseForms runs.
            using (var list = (SydaraBangKe)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                list.Show();
                // F6 loads the list, and the wait holds until the grid's current ID1 is the seeded
                // row. If the wait times out, F2 acts on whatever row is current.
                list.BtnF6Click();
                WaitFor(() => list.g.ID1 == "J29PC1");
                list.BtnF2Click();
                // Only the form's type is checked, and any open S05F_PhieuChiTien_CTK passes.
                var voucher = Application.OpenForms.OfType<S05F_PhieuChiTien_CTK>().FirstOrDefault();
                Assert.NotNull(voucher);
            }
            CloseForms();
        }

        // The debt offset dialog of its list (F3) runs the offset on the day its date box shows.
        [Fact]
        public void ADebtOffsetIsMadeOnTheDayItsDialogShows()
        {
            Migrate();
            // A receivable of 500 and a payable of 300 are seeded for the same MaKH J29DT, both
            // dated yesterday. An offset that took the rows' date would store yesterday and fail
            // the final assertion.
            Db.ExecNonQuery(@"INSERT INTO S10T_CongNoCT_PhaiThu (ID1, ID2, LoaiCT, MaKH, NgayLap, ThuocTinh, TongThanhToan, TienDaTra, TienConNo, HetNo) VALUES
 (N'J29B1', N'HD-J29-B1', N'HDBH', N'J29DT', DATEADD(day, -1, GETDATE()), N'Tang', 500, 0, 500, 0);
INSERT INTO S10T_CongNoCT_PhaiTra (ID1, ID2, LoaiCT, MaKH, NgayLap, ThuocTinh, TongThanhToan, TienDaTra, TienConNo, HetNo) VALUES
 (N'J29M1', N'HM-J29-M1', N'HDMH', N'J29DT', DATEADD(day, -1, GETDATE()), N'Tang', 300, 0, 300, 0);");
            var type = typeof(BkBuTruCongNoLoader);
            using (var list = (SydaraBangKe)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                list.Show();
                // OnNew is called on a fresh loader with arguments built from the list. Single()
                // requires exactly one DynamicView to be open afterwards.
                new BkBuTruCongNoLoader().OnNew(ActionArgs.Form(list).Build());
                var dialog = Application.OpenForms.OfType<DynamicView>().Single();
                // The dialog's btnF4 is searched for in nested controls too, and the click waits
                // until that button is visible.
                WaitFor(() => dialog.Controls.Find("btnF4", true).FirstOrDefault()?.Visible == true);
                ((Button)dialog.Controls.Find("btnF4", true).Single()).PerformClick();
            }
            CloseForms();
            // Only the date part is compared, so the time of day the offset stores does not
            // matter. QueryScalar returns the first row if J29DT has several.
            Assert.Equal(DateTime.Today, Convert.ToDateTime(Db.QueryScalar("SELECT NgayLap FROM S02T_PhieuTongHop_INFO WHERE MaKH = N'J29DT'")).Date);
        }

        // A saved advance, opened again from its list, closes with its "Đóng".
        [Fact]
        public void ASavedAdvanceClosesWithItsCloseButton()
        {
            Migrate();
            // An advance row (LoaiCT PTU) carries MaKH, NgayHT and TongThanhToan as well as the
            // fields the payment test seeds.
            Db.ExecNonQuery(@"INSERT INTO S05T_ThuChiTien (ID1, ID2, ThuChi, LoaiCT, LoaiPhieu, HinhThuc, NgayLap, NgayHT, MaKH, TongTien, TongThanhToan) VALUES
 (N'J29TU1', N'PTU-J29-1', N'Chi', N'PTU', N'PTU', N'TM', GETDATE(), GETDATE(), N'J29NV', 100000, 100000)");
            var type = typeof(BkChiTienLoader);
            using (var list = (SydaraBangKe)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                list.Show();
                list.BtnF6Click();
                WaitFor(() => list.g.ID1 == "J29TU1");
                list.BtnF2Click();
                // Single() fails the test if the list opened no S05F_TamUng or more than one.
                var advance = Application.OpenForms.OfType<S05F_TamUng>().Single();
                // The ESC button is pressed only after the form's Text equals the seeded ID2.
                WaitFor(() => advance.Text == "PTU-J29-1");
                ((Button)advance.Controls.Find("btnESC", true).Single()).PerformClick();
                // The loop is not run between the click and this check, so the form must have
                // closed within PerformClick itself.
                Assert.DoesNotContain(advance, Application.OpenForms.Cast<Form>());
            }
            CloseForms();
        }

        // A new database has the cash fund that the cash vouchers open with.
        [Fact]
        public void ANewDatabaseHasTheCashFund()
        {
            Migrate();
            // An empty lookup source fails the test at Rows[0].
            Assert.Equal("TM", LookupHinhThucTT.GetSource("TM").Rows[0]["Code"]);
        }

        // On an other-payment line, an expense typed by its code in the line's lookup, then left,
        // is the line's MaPhi, with its name beside it.
        [Fact]
        public void AnExpenseTypedByItsCodeIsTheLinesMaPhi()
        {
            Migrate();
            Db.ExecNonQuery("INSERT INTO S00T_ChiPhi (MaPhi, TenPhi_V, LoaiPhi) VALUES (N'J29P1', N'Phí J29 một', 1), (N'J29P2', N'Phí J29 hai', 1)");
            // ViewProvider.Instance is static. It is replaced and loaded, and the module registry
            // is loaded, before the voucher form is built.
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            PrineVo.Menus.ModuleRegistry.LoadModules();
            var type = typeof(PhieuChiTien_CTKLoader);
            using (var form = (S05F_PhieuChiTien_CTK)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                var g = form.g;
                WaitFor(() => g.Columns.Contains("MaPhi"));
                // The MaPhi cell of the grid's new row becomes current, and its combo editor opens
                // without dropping down, as typing into it would.
                g.CurrentCell = g.Rows[g.NewRowIndex].Cells["MaPhi"];
                g.ShowComboEditorForCell(g.NewRowIndex, g.Columns["MaPhi"].Index, openDropdown: false);
                FlatGridComboEditor editor = null;
                // The assignment inside the lambda keeps the first visible flat_cbo_MaPhi editor
                // for the lines below.
                WaitFor(() => (editor = form.Controls.Find("flat_cbo_MaPhi", true).OfType<FlatGridComboEditor>().FirstOrDefault(c => c.Visible)) != null);
                editor.Controls.Find("txtCode", true).Single().Text = "J29P2";
                // Committing the pending edit plays the part of leaving the cell. It must add row
                // 0 to g.Table with MaPhi set and TenPhi filled from the catalog.
                editor.CommitPendingEdit();
                var line = g.Table.Rows[0];
                Assert.Equal("J29P2", line["MaPhi"]);
                Assert.Equal("Phí J29 hai", line["TenPhi"]);
            }
            CloseForms();
        }

        // An other payment with two lines and no VAT rate picked is saved with its lines.
        [Fact]
        public void AnOtherPaymentWithTwoLinesIsSaved()
        {
            Migrate();
            Db.ExecNonQuery("INSERT INTO S00T_ChiPhi (MaPhi, TenPhi_V, LoaiPhi) VALUES (N'J29Q1', N'Phí J29 ba', 1), (N'J29Q2', N'Phí J29 bốn', 1)");
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            PrineVo.Menus.ModuleRegistry.LoadModules();
            var type = typeof(PhieuChiTien_CTKLoader);
            string id1;
            using (var form = (S05F_PhieuChiTien_CTK)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                var g = form.g;
                WaitFor(() => g.Table != null && g.Table.Columns.Contains("MaPhi"));
                // NewRow is never added itself. Its default ItemArray becomes two new rows, and
                // their values are set next.
                g.Table.Rows.Add(g.Table.NewRow().ItemArray);
                g.Table.Rows.Add(g.Table.NewRow().ItemArray);
                // The lines are 50000 and 120000, so the saved header must show 170000.
                g.Table.Rows[0]["MaPhi"] = "J29Q1"; g.Table.Rows[0]["TongTien"] = 50000m;
                g.Table.Rows[1]["MaPhi"] = "J29Q2"; g.Table.Rows[1]["TongTien"] = 120000m;
                ((Button)form.Controls.Find("btnF4", true).Single()).PerformClick();
                // btnF4 saves. The form's Entity switching to view mode marks the save as done,
                // and ID1 is read after it.
                WaitFor(() => form.Entity.IsViewMode);
                id1 = form.Entity.ID1;
            }
            CloseForms();
            Assert.Equal(170000m, Convert.ToDecimal(Db.QueryScalar("SELECT TongTien FROM S05T_ThuChiTien WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, id1)));
            // The count must be exactly 2, one S05T_ThuChiTien_TM row per line.
            Assert.Equal(2, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM S05T_ThuChiTien_TM WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, id1)));
        }

        // With prepaid expenses spread over months, an other payment with two lines of the same
        // prepaid expense gives each line its schedule (the second line's insert took the first's away).
        [Fact]
        public void TwoLinesOfOnePrepaidExpenseEachKeepTheirSchedule()
        {
            Migrate();
            // Deleting before inserting sets PhanBoChiPhiTraTruoc to 1 whatever was stored.
            // ClearCache makes ThamSoHeThong read it again.
            Db.ExecNonQuery("DELETE FROM S00T_HeThong WHERE MaTS = N'PhanBoChiPhiTraTruoc'; INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (N'PhanBoChiPhiTraTruoc', N'1')");
            ThamSoHeThong.ClearCache();
            // This expense uses LoaiPhi 2, where the other tests use 1.
            Db.ExecNonQuery("INSERT INTO S00T_ChiPhi (MaPhi, TenPhi_V, LoaiPhi) VALUES (N'J97P1', N'Phí J97 trả trước', 2)");
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            PrineVo.Menus.ModuleRegistry.LoadModules();
            var type = typeof(PhieuChiTien_CTKLoader);
            string id1;
            try
            {
                using (var form = (S05F_PhieuChiTien_CTK)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
                {
                    form.Show();
                    var g = form.g;
                    WaitFor(() => g.Table != null && g.Table.Columns.Contains("MaPhi"));
                    g.Table.Rows.Add(g.Table.NewRow().ItemArray);
                    g.Table.Rows.Add(g.Table.NewRow().ItemArray);
                    // Field3 holds 12 and 6 for the two lines of the same expense. Both schedules
                    // must survive, so the S05T_KhauHaoTS total is 1200000 + 600000 = 1800000. If
                    // only the second line's rows were left, the total would be 600000.
                    g.Table.Rows[0]["MaPhi"] = "J97P1"; g.Table.Rows[0]["TongTien"] = 1200000m; g.Table.Rows[0]["Field3"] = "12";
                    g.Table.Rows[1]["MaPhi"] = "J97P1"; g.Table.Rows[1]["TongTien"] = 600000m; g.Table.Rows[1]["Field3"] = "6";
                    ((Button)form.Controls.Find("btnF4", true).Single()).PerformClick();
                    WaitFor(() => form.Entity.IsViewMode);
                    id1 = form.Entity.ID1;
                }
            }
            finally
            {
                // Runs even when the save throws. It deletes the parameter rather than restoring
                // any earlier value, and clears the cache again.
                Db.ExecNonQuery("DELETE FROM S00T_HeThong WHERE MaTS = N'PhanBoChiPhiTraTruoc'");
                ThamSoHeThong.ClearCache();
            }
            CloseForms();
            Assert.Equal(1800000m, Convert.ToDecimal(Db.QueryScalar("SELECT SUM(TongTien) FROM S05T_KhauHaoTS WHERE ID1Ref = @ID1", "@ID1", SqlDbType.NVarChar, id1)));
        }

        // A bank receipt opened from the combined list (B.kê chứng từ tiền) takes the row's method,
        // as the receipt list does, so its form is a bank receipt ("NH"), not a cash one.
        [Fact]
        public void AReceiptOpenedFromTheCombinedListKeepsItsBankMethod()
        {
            Migrate();
            // IF NOT EXISTS lets the J29NH fund, whose Loai is NH, be inserted once across runs.
            // The voucher is deleted and inserted again, dated one minute ahead.
            Db.ExecNonQuery(@"IF NOT EXISTS (SELECT 1 FROM S00T_HinhThucTT WHERE Ma = N'J29NH') INSERT INTO S00T_HinhThucTT (Ma, Ten_V, Loai) VALUES (N'J29NH', N'Ngân hàng J29', N'NH');
DELETE FROM S05T_ThuChiTien WHERE ID1 = N'J29PT2';
INSERT INTO S05T_ThuChiTien (ID1, ID2, ThuChi, LoaiCT, LoaiPhieu, HinhThuc, NgayLap, TongTien) VALUES
 (N'J29PT2', N'BC-J29-2', N'Thu', N'TTK', N'TTK', N'J29NH', DATEADD(minute, 1, GETDATE()), 70000)");
            var type = typeof(BkCTuTienLoader);
            using (var list = (SydaraBangKe)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                list.Show();
                list.BtnF6Click();
                WaitFor(() => list.g.ID1 == "J29PT2");
                list.BtnF2Click();
                var voucher = Application.OpenForms.OfType<S05F_PhieuThuTien_TTK>().First();
                // strHinhThuc is private and read by reflection. It must hold the fund's Loai
                // "NH", not its code J29NH.
                Assert.Equal("NH", typeof(S05F_PhieuThuTien_TTK).GetField("strHinhThuc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(voucher));
            }
            CloseForms();
        }

        // A new receipt asked for as a bank receipt ("NH", the wholesale invoice's "Tạo phiếu thu
        // ngân hàng") stays one: it starts on a bank fund, not on the list's first fund, the cash one.
        [Fact]
        public void ANewBankReceiptStartsOnABankFund()
        {
            Migrate();
            Db.ExecNonQuery(@"IF NOT EXISTS (SELECT 1 FROM S00T_HinhThucTT WHERE Ma = N'VJ29NH') INSERT INTO S00T_HinhThucTT (Ma, Ten_V, Loai) VALUES (N'VJ29NH', N'Ngân hàng VJ29', N'NH')");
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            PrineVo.Menus.ModuleRegistry.LoadModules();
            // The constructor is given an empty first argument and "NH" as the method.
            var form = new S05F_PhieuThuTien_TTH("", "NH");
            form.Show();
            // Waits until the fund combo has been filled. Its selected value must then be some
            // fund other than TM.
            WaitFor(() => !form.cboHinhThuc.IsEmpty);
            Assert.NotEqual("TM", form.cboHinhThuc.SelectedValue);
            Assert.Equal("NH", typeof(S05F_PhieuThuTien_TTH).GetField("strHinhThuc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
            // "Dữ liệu đã thay đổi, bạn có muốn thoát không?" is answered Có.
            var yes = new Timer { Interval = 100 };
            yes.Tick += (s, e) => { foreach (var box in Application.OpenForms.OfType<PrineVo.Controls.FlatMessageBox>().ToList()) box.DialogResult = DialogResult.Yes; };
            yes.Start();
            CloseForms();
            yes.Stop();
        }

        // A debt receipt opened from a wholesale invoice as a bank receipt ("NH") stays one too.
        [Fact]
        public void ANewBankDebtReceiptStartsOnABankFund()
        {
            Migrate();
            Db.ExecNonQuery(@"IF NOT EXISTS (SELECT 1 FROM S00T_HinhThucTT WHERE Ma = N'VJ29NH') INSERT INTO S00T_HinhThucTT (Ma, Ten_V, Loai) VALUES (N'VJ29NH', N'Ngân hàng VJ29', N'NH')");
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            PrineVo.Menus.ModuleRegistry.LoadModules();
            // The FromHDSiThuNH factory is called with two empty strings. The test expects "NH" in
            // strHinhThuc all the same.
            var form = S05F_PhieuThuTien_TCN.FromHDSiThuNH("", "");
            form.Show();
            WaitFor(() => !form.cboHinhThuc.IsEmpty);
            Assert.NotEqual("TM", form.cboHinhThuc.SelectedValue);
            Assert.Equal("NH", typeof(S05F_PhieuThuTien_TCN).GetField("strHinhThuc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
            var yes = new Timer { Interval = 100 };
            yes.Tick += (s, e) => { foreach (var box in Application.OpenForms.OfType<PrineVo.Controls.FlatMessageBox>().ToList()) box.DialogResult = DialogResult.Yes; };
            yes.Start();
            CloseForms();
            yes.Stop();
        }
    }
}
