/*
 * UI tests that open the program's real WinForms screens against the migrated database and check
 * what the tables hold afterwards. Each test calls Migrate, which can switch system settings on
 * and which logs in as admin. Tests then drive the forms through controls and through non-public
 * fields and handlers reached by reflection. WaitFor pumps the message loop until a form has
 * loaded, AnswerYes confirms a question box that has not opened yet, and CloseForms shuts every
 * open form. Tests that turn settings on remove them again with ResetSettings in a finally block,
 * so later tests see the defaults.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo;
using EvteRo.BanHang;
using EvteRo.DanhMuc;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_KhuyenMai;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Forms;
using PrineVo.Menus;
using Sydara.PosDanhMuc;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // Catalog, currency, approval and loyalty-card jobs over the stand-in (codes J39*).
    [Collection("StandIn")]
    public class CatalogsCardsJobsTests
    {
        /// <summary>
        /// Lets reflection reach the forms' private fields, properties and handlers such as
        /// btnF4_Click, as well as public ones.
        /// </summary>
        const BindingFlags Inner = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// Each key passed in is stored as '1' in S00T_HeThong, replacing any earlier row, so a key
        /// never appears twice. The settings cache is cleared afterwards, so ThamSoHeThong reads
        /// the new values. The admin login must succeed before a test opens any form.
        /// </summary>
        static void Migrate(params string[] settings)
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            foreach (var key in settings)
                Db.ExecNonQuery("DELETE FROM S00T_HeThong WHERE MaTS = @K; INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (@K, N'1')", "@K", SqlDbType.NVarChar, key);
            ThamSoHeThong.ClearCache();
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
        }

        /// <summary>
        /// Deletes the setting rows outright instead of writing 0, then clears the cache so the
        /// change takes effect right away.
        /// </summary>
        static void ResetSettings(params string[] settings)
        {
            foreach (var key in settings)
                Db.ExecNonQuery("DELETE FROM S00T_HeThong WHERE MaTS = @K", "@K", SqlDbType.NVarChar, key);
            ThamSoHeThong.ClearCache();
        }

        /// <summary>
        /// Pumps Application.DoEvents so that work queued on this UI thread, such as a form's
        /// loading, can run. It gives up quietly after 15 seconds, leaving any failure to the
        /// assertion that follows.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        /// <summary>
        /// Copies the list first, because closing a form changes Application.OpenForms while it is
        /// being enumerated.
        /// </summary>
        static void CloseForms()
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                form.Close();
            Application.DoEvents();
        }

        // Answers "Có" to the next question box, as the user does.
        static void AnswerYes()
        {
            // A WinForms timer ticks on the UI thread even while a modal box is pumping messages.
            // That is why this must be started before the click that opens the box: ShowDialog
            // blocks until the box closes. The timer checks every 100 ms, stops at the first box
            // it finds and sets the box's result to Yes, which closes it.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.OfType<FlatMessageBox>().FirstOrDefault();
                if (box == null) return;
                timer.Stop();
                box.DialogResult = DialogResult.Yes;
            };
            timer.Start();
        }

        /// <summary>
        /// A name that matches no method makes GetMethod return null, and Invoke then fails. An
        /// exception thrown inside the handler arrives wrapped in TargetInvocationException.
        /// </summary>
        static object Call(object target, string method, params object[] args)
            => target.GetType().GetMethod(method, Inner).Invoke(target, args);

        // A warehouse deleted on its tree catalog is cancelled in the table with who and when.
        [Fact]
        public void AWarehouseDeletedOnItsCatalogIsCancelled()
        {
            Migrate();
            // Deletes the warehouse code first, so rerunning the test does not fail on the insert.
            Db.ExecNonQuery("DELETE FROM S00T_DMKho WHERE MaKho = N'J39K1'; INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'J39K1', N'Kho J39')");
            using (var form = new SydaraDMTree(new DmKhoLoader()))
            {
                form.Show();
                // The grid is the form's private field g.
                var g = (AdaGrid)typeof(SydaraDMTree).GetField("g", Inner).GetValue(form);
                WaitFor(() => g.Rows.Count > 1);
                // Selects the row whose MaKho is J39K1; if several rows matched, the last one
                // would win.
                for (int r = g.Rows.Fixed; r < g.Rows.Count; r++)
                    if (Convert.ToString(g[r, "MaKho"]) == "J39K1") g.Row = r;
                // Armed before the click, since the delete confirmation blocks the F5 handler
                // until it is answered.
                AnswerYes();
                Call(form, "btnF5_Click", null, EventArgs.Empty);
            }
            CloseForms();
            // The warehouse row still exists; it is marked cancelled with the user who did it,
            // which is why the query finds it.
            var row = Db.QueryReturnTable("SELECT Huy, UserHuy, NgayHuy FROM S00T_DMKho WHERE MaKho = N'J39K1'").Rows[0];
            Assert.Equal("admin", row["UserHuy"]);
            Assert.True(Convert.ToBoolean(row["Huy"]));
        }

        // A department deleted on its tree catalog (no Huy column: the row leaves the grid)
        // leaves the table at Lưu, and the other department stays.
        [Fact]
        public void ADepartmentDeletedOnItsCatalogLeavesTheTableAtSave()
        {
            Migrate();
            Db.ExecNonQuery("DELETE FROM S00T_BoPhan WHERE MaBoPhan LIKE N'I82%'; INSERT INTO S00T_BoPhan (MaBoPhan, TenBoPhan_V) VALUES (N'I82A', N'Ban hang'), (N'I82B', N'Kho van')");
            using (var form = new SydaraDMTree(new DmBoPhanLoader()))
            {
                form.Show();
                var g = (AdaGrid)typeof(SydaraDMTree).GetField("g", Inner).GetValue(form);
                // Waits for more than two rows, because both seeded departments have to be in the
                // grid before one is picked.
                WaitFor(() => g.Rows.Count > 2);
                for (int r = g.Rows.Fixed; r < g.Rows.Count; r++)
                    if (Convert.ToString(g[r, "MaBoPhan"]) == "I82B") g.Row = r;
                AnswerYes();
                // F5 only removes the row from the grid; F4 saves, and the save is what deletes
                // the row from the table.
                Call(form, "btnF5_Click", null, EventArgs.Empty);
                Call(form, "btnF4_Click", null, EventArgs.Empty);
            }
            CloseForms();
            // Only I82A remains of the two seeded departments.
            var left = Db.QueryReturnTable("SELECT MaBoPhan FROM S00T_BoPhan WHERE MaBoPhan LIKE N'I82%'").Rows.Cast<DataRow>().Select(r => r[0]);
            Assert.Equal(new object[] { "I82A" }, left);
        }

        // A price-list sheet updates a line the list already has, whatever name the line stored.
        [Fact]
        public void APriceListSheetUpdatesALineTheListHas()
        {
            Migrate();
            // T19 goods code J39H1 gets one price line on list J39BG with Gia1 12,000.
            Db.ExecNonQuery(@"DELETE FROM S00T_HangHoa WHERE MaHang = N'J39H1'; DELETE FROM S00T_DMGiaBan_Item WHERE MaBG = N'J39BG';
INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'J39H1', N'Nuoc cam', N'CAI');
INSERT INTO S00T_DMGiaBan_Item (MaBG, MaHang, MaHangPrimary, MaDVT, Gia1) VALUES (N'J39BG', N'J39H1', N'J39H1', N'CAI', 12000)");
            // The sheet's headers are Ma, DVT and Gia1, and the price is given as the text
            // "15500", as a spreadsheet cell would hold it.
            var template = new ImportBangGiaTemplate { MaBG = "J39BG" };
            var sheet = new DataTable();
            foreach (var h in new[] { "Ma", "DVT", "Gia1" }) sheet.Columns.Add(h);
            sheet.Rows.Add("J39H1", "CAI", "15500");
            // The column mappings are built from the sheet's headers, then a preview table, which
            // is imported with a callback that does nothing.
            template.ImportRows(template.CreatePreviewTable(sheet, template.BuildColumnMappings(sheet)), done => { });
            // The existing line is updated from 12,000 to 15,500.
            Assert.Equal(15500m, Convert.ToDecimal(Db.QueryScalar("SELECT Gia1 FROM S00T_DMGiaBan_Item WHERE MaBG = N'J39BG' AND MaHang = N'J39H1'")));
        }

        // With several currencies managed, a new database's second currency is in the wholesale
        // invoice's combo, and the invoice takes its latest rate.
        [Fact]
        public void AWholesaleInvoiceInASecondCurrencyTakesItsRate()
        {
            // Switches QLDaTienTe on; the finally block turns it off again even if an assertion
            // fails.
            Migrate("QLDaTienTe");
            try
            {
                // The view provider is loaded and the modules are registered before the invoice
                // form is created.
                ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
                ViewProvider.Instance.Load();
                ModuleRegistry.LoadModules();
                // Today's USD rates: 25,900 to buy, 25,950 to transfer and 26,300 to sell.
                Db.ExecNonQuery("DELETE FROM S00T_TyGia WHERE LoaiTienTe = N'USD'; INSERT INTO S00T_TyGia (LoaiTienTe, NgayTyGia, TyGiaMua, TyGiaChuyen, TyGiaBan) VALUES (N'USD', GETDATE(), 25900, 25950, 26300)");
                using (var form = new S04F_HoaDonBanSi())
                {
                    form.Show();
                    // Waits until the form's document has an item table with columns, meaning the
                    // document has been set up.
                    WaitFor(() => form.Entity?.dtItem?.Columns.Count > 0);
                    // The currency combo is a non-public property, so it is read by reflection.
                    var combo = (SydaraComboBox)typeof(S04F_HoaDonBanSi).GetProperty("cboMaTien", Inner).GetValue(form);
                    combo.SelectedValue = "USD";
                    // Preparing the save writes TyGia into the info row, and the expected value is
                    // the selling rate, 26,300.
                    Call(form, "PrepareSaveData");
                    Assert.Equal(26300m, Convert.ToDecimal(form.Entity.drInfo["TyGia"]));
                }
            }
            finally
            {
                CloseForms();
                ResetSettings("QLDaTienTe");
            }
        }

        // A document type of a new database declared for approval (its row of the declaration's
        // lookup) lets a purchase request be submitted.
        [Fact]
        public void ADeclaredDocumentTypeOfANewDatabaseIsSubmitted()
        {
            Migrate();
            // Takes the YCMH row from the approval lookup; Single fails if that row is missing or
            // appears twice.
            var type = new LookupApprovalNghiepVu().FetchTable().Rows.Cast<DataRow>().Single(r => Convert.ToString(r["Code"]) == "YCMH");
            // Declares YCMH for one level of approval, on the info table named by that row and
            // keyed by ID1.
            Db.ExecNonQuery("DELETE FROM S00T_KhaiBaoDuyet WHERE LoaiCT = @L; INSERT INTO S00T_KhaiBaoDuyet (LoaiCT, tblInfo, fKey, CapDuyet) VALUES (@L, @T, N'ID1', 1)",
                "@L", SqlDbType.NVarChar, type["Code"], "@T", SqlDbType.NVarChar, type["TableInfo"]);
            Db.ExecNonQuery("DELETE FROM S03T_YCMuaHang_INFO WHERE ID1 = N'J39YC1'; INSERT INTO S03T_YCMuaHang_INFO (ID1, ID2, NgayLap) VALUES (N'J39YC1', N'YC-J39-1', GETDATE())");
            // Releasing with "3" must leave the request's ApprovalStatus at 3.
            Approver.Release("J39YC1", "YCMH", "3");
            Assert.Equal(3, Convert.ToInt32(Db.QueryScalar("SELECT ApprovalStatus FROM S03T_YCMuaHang_INFO WHERE ID1 = N'J39YC1'")));
            CloseForms();
        }

        // A VIP card saved with a type and a customer keeps the number its form showed, its type's
        // redemption defaults and its customer in the column that the card's readers join on.
        [Fact]
        public void AVipCardKeepsItsNumberTypeAndCustomer()
        {
            // Switches QuanLyTheVip on for this test only; the finally block removes it.
            Migrate("QuanLyTheVip");
            try
            {
                Db.ExecNonQuery(@"DELETE FROM S07T_LoaiTheVip WHERE MaLoaiThe = N'J39G'; INSERT INTO S07T_LoaiTheVip (MaLoaiThe, TenLoaiThe_V, DiemQuyDoiMD, HeSoQuyDoiTien) VALUES (N'J39G', N'Gold', 100, 1000);
DELETE FROM S00T_KhachHang WHERE MaKH = N'J39KH'; INSERT INTO S00T_KhachHang (MaKH, TenKH_V, IsKH, SinhNhat) VALUES (N'J39KH', N'Cong ty J39', 1, '2000-01-01')");
                string shown;
                using (var form = new S07F_TheVip())
                {
                    form.Show();
                    // Waits until the document's info row exists and the card number box has been
                    // filled, then records the number the form showed.
                    WaitFor(() => form.Entity?.drInfo != null && form.Controls.Find("txtMaThe", true).First().Text != "");
                    shown = form.Controls.Find("txtMaThe", true).First().Text;
                    form.Controls.Find("txtTenThe_V", true).First().Text = "The J39";
                    ((SydaraComboBox)form.Controls.Find("cboLoaiThe", true).First()).SelectedValue = "J39G";
                    ((SydaraComboBox)form.Controls.Find("cboMaKH", true).First()).SelectedValue = "J39KH";
                    // Lets the handlers of the combo selections run before the save.
                    Application.DoEvents();
                    ((Control)form.Controls.Find("btnF4", true).First()).Select();
                    Call(form, "btnF4_Click", null, EventArgs.Empty);
                }
                CloseForms();
                // Exactly one card may carry the name The J39.
                var card = Db.QueryReturnTable("SELECT * FROM S07T_TheVip WHERE TenThe_V = N'The J39'").Rows.Cast<DataRow>().Single();
                Assert.Equal(shown, card["MaThe"]);
                Assert.Equal("J39KH", card["MaKH"]);
                Assert.Equal("J39G", card["LoaiThe"]);
                // DiemQuyDoiMD 100 comes from the card type J39G, not from anything typed on the
                // form.
                Assert.Equal(100m, Convert.ToDecimal(card["DiemQuyDoiMD"]));
                // The card reader S07S_GetInfo_TheVip must show the same customer for the shown
                // number.
                Assert.Equal("J39KH", Db.FetchTable("S07S_GetInfo_TheVip").Rows.Cast<DataRow>().Single(r => Equals(r["MaThe"], shown))["MaKH"]);
            }
            finally
            {
                CloseForms();
                ResetSettings("QuanLyTheVip");
            }
        }

        // A card picked on "Đổi điểm" shows its dates and points, and its points are redeemed.
        [Fact]
        public void ACardsPointsAreRedeemed()
        {
            Migrate();
            // The card has 500 points, a money factor of 100 and a default redemption of 200
            // points; the return documents of earlier runs for this card are removed.
            Db.ExecNonQuery(@"DELETE FROM S07T_TheVip WHERE MaThe = N'J39VIP'; DELETE FROM S04T_PhieuTraHangKH_INFO WHERE MaTheVip = N'J39VIP';
INSERT INTO S07T_TheVip (MaThe, TenThe_V, MaKH, NgayPhatHanh, NgayHetHan, DiemTichLuy, SoDiemMacDinh, HeSoQuyDoiDiem, HeSoQuyDoiTien, DiemQuyDoiMD, SuDung)
VALUES (N'J39VIP', N'The doi diem', N'J39KH', '2026-01-02', '2031-12-31', 500, 0, 1, 100, 200, 1)");
            using (var form = new S07F_DoiDiem())
            {
                form.Show();
                Application.DoEvents();
                var card = (SydaraComboBox)typeof(S07F_DoiDiem).GetField("cboTheVip", Inner).GetValue(form);
                card.SelectedValue = "J39VIP";
                // The pick handler is called directly after setting the value, so that the card's
                // details fill the form.
                Call(form, "cboTheVip_aaItemSelected", null, EventArgs.Empty);
                Assert.Equal(new DateTime(2031, 12, 31), ((DateEditor)typeof(S07F_DoiDiem).GetField("dtpNgayHetHan", Inner).GetValue(form)).Value.Date);
                Call(form, "btnF4_Click", null, EventArgs.Empty);
            }
            CloseForms();
            // The redemption document's total is 200 points x 100 = 20,000.
            Assert.Equal(20000m, Convert.ToDecimal(Db.QueryScalar("SELECT TongTien FROM S04T_PhieuTraHangKH_INFO WHERE MaTheVip = N'J39VIP'")));
        }

        // An approval policy saves the rule typed in its grid, and not the blank row under it.
        [Fact]
        public void AnApprovalPolicySavesItsRuleWithoutTheBlankRow()
        {
            Migrate();
            Db.ExecNonQuery("DELETE FROM sys_ApprovalRules WHERE PolicyID = N'J39P'; DELETE FROM sys_ApprovalPolicies WHERE PolicyID = N'J39P'");
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            // The form is built the way a menu builds it, from its MenuFormAttribute, and cast to
            // SydaraChungTu for access to g and Entity.
            var form = (SydaraChungTu)BaseFormLoader.NewForm(typeof(EvteRo.Pos_DanhMuc.SYSF_ApprovalPolicies), typeof(EvteRo.Pos_DanhMuc.SYSF_ApprovalPolicies).GetCustomAttribute<MenuFormAttribute>());
            form.Show();
            WaitFor(() => form.Entity?.dtInfo?.Rows.Count > 0 && form.g.Table != null);
            form.Controls.Find("txtPolicyID", true)[0].Text = "J39P";
            form.Controls.Find("txtPolicyName", true)[0].Text = "Duyet J39";
            // Adds one rule naming J39G, then a blank row under it.
            var rule = form.g.Table.NewRow();
            rule["Approvers"] = "J39G";
            form.g.Table.Rows.Add(rule);
            form.g.Table.Rows.Add(form.g.Table.NewRow());
            ((Button)form.Controls.Find("btnF4", true)[0]).PerformClick();
            // The form is back in view mode once the save has gone through.
            WaitFor(() => form.Entity.IsViewMode);
            CloseForms();
            // Exactly one rule is stored, the typed one.
            Assert.Equal(new object[] { "J39G" }, Db.QueryReturnTable("SELECT Approvers FROM sys_ApprovalRules WHERE PolicyID = N'J39P'").Rows.Cast<DataRow>().Select(r => r[0]));
        }

        // An approval policy without a name is not saved: its save stops at the warning.
        [Fact]
        public void AnApprovalPolicyWithoutANameIsNotSaved()
        {
            Migrate();
            Db.ExecNonQuery("DELETE FROM sys_ApprovalRules WHERE PolicyID = N'J39Q'; DELETE FROM sys_ApprovalPolicies WHERE PolicyID = N'J39Q'");
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            // The form is set up as in the test above, but no policy name is typed.
            var form = (SydaraChungTu)BaseFormLoader.NewForm(typeof(EvteRo.Pos_DanhMuc.SYSF_ApprovalPolicies), typeof(EvteRo.Pos_DanhMuc.SYSF_ApprovalPolicies).GetCustomAttribute<MenuFormAttribute>());
            form.Show();
            WaitFor(() => form.Entity?.dtInfo?.Rows.Count > 0 && form.g.Table != null);
            form.Controls.Find("txtPolicyID", true)[0].Text = "J39Q";
            var rule = form.g.Table.NewRow();
            rule["Approvers"] = "J39G";
            form.g.Table.Rows.Add(rule);
            ((Button)form.Controls.Find("btnF4", true)[0]).PerformClick();
            // Because the save never completes here, this wait runs for up to 15 seconds.
            WaitFor(() => form.Entity.IsViewMode);
            // "Dữ liệu đã thay đổi, bạn có muốn thoát không?" is answered Có.
            var yes = new Timer { Interval = 100 };
            // Unlike AnswerYes, this timer keeps answering every open box until it is stopped.
            yes.Tick += (s, e) => { foreach (var box in Application.OpenForms.OfType<FlatMessageBox>().ToList()) box.DialogResult = DialogResult.Yes; };
            yes.Start();
            // The timer stays running while the forms close, so that the close question is
            // answered.
            CloseForms();
            yes.Stop();
            // No policy row with code J39Q may exist.
            Assert.Equal(0, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM sys_ApprovalPolicies WHERE PolicyID = N'J39Q'")));
        }

        // An approval rule's object type "Nhân viên" (no stored list) lists the staff, not the
        // departments of "Bộ phận".
        [Fact]
        public void AnApprovalRulesStaffTypeListsTheStaff()
        {
            Migrate();
            Db.ExecNonQuery("DELETE FROM S00T_KhachHang WHERE MaKH = N'J39NV'; INSERT INTO S00T_KhachHang (MaKH, TenKH_V, IsNV, SuDung) VALUES (N'J39NV', N'NV J39', 1, 1)");
            // The object type is picked by its name; the Code of that row is what the procedure
            // takes.
            var staff = new LookupApprovalObjectType().FetchTable().Rows.Cast<DataRow>().Single(r => Convert.ToString(r["Name"]) == "Nhân viên");
            var listed = Db.FetchTable("S00S_GetCodeName_DoiTuong_Policies", "@type", SqlDbType.NVarChar, staff["Code"]);
            // The staff member seeded with IsNV 1 must be among the codes listed.
            Assert.Contains("J39NV", listed.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["Code"])));
        }
    }
}
