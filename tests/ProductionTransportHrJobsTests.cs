/*
 * Drives production, outsourcing, transport, finance and HR screens end to end as xUnit facts
 * against a migrated database. Each test first calls Login, which migrates the database, turns the
 * modules' settings on, logs in as admin and loads views and modules. It then seeds rows with SQL,
 * opens forms through Open, and pumps the message loop with WaitFor until the data arrives. Most
 * tests end with CloseForms so later tests start with no visible windows. Private handlers and
 * fields are reached by reflection, and dialogs shown while a call runs are answered from WinForms
 * timers. The class sits in an xUnit collection, so its tests don't run in parallel with the
 * others in it.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.BanHang;
using EvteRo.Pos_GiaCong;
using EvteRo.Pos_VanChuyen;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // Production, outsourcing, transport, finance and timekeeping jobs (codes I40*).
    [Collection("StandIn")]
    public class ProductionTransportHrJobsTests
    {
        static void Login()
        {
            // Sets the working directory to the test assembly's folder, so relative paths used
            // during migration and login resolve there.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            // Deletes DbUp.last before the migration runs.
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // The modules are on (their settings), so their screens pass the access check.
            foreach (var ts in new[] { "QuanLySanXuat", "ModGiaCong", "QLVanChuyen", "QLTaiChinh" })
                Db.ExecNonQuery("IF NOT EXISTS (SELECT 1 FROM S00T_HeThong WHERE MaTS = @MaTS) INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (@MaTS, N'1')",
                    "@MaTS", SqlDbType.NVarChar, ts);
            // Cleared after the inserts, so settings read later are not values cached before the
            // module flags existed.
            ThamSoHeThong.ClearCache();
            // Login must succeed before any form is opened; the assertion stops the test here if
            // it fails.
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            // The view provider is assigned and loaded before ModuleRegistry.LoadModules.
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
        }

        static Form Open(Type type)
        {
            // GetCustomAttribute returns null when the type has no MenuFormAttribute, and that
            // null is passed on to the loader.
            var form = BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>());
            // Show is non-modal and returns at once, so callers must wait for data with WaitFor.
            form.Show();
            return form;
        }

        static void WaitFor(Func<bool> done)
        {
            // Checks the condition before each DoEvents pass and gives up after 15 seconds without
            // throwing. A timeout is only seen through the assertion that follows.
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        /// <summary>
        /// Searches the whole control tree. First throws if nothing has the name, and the cast
        /// throws if the control is of another type.
        /// </summary>
        static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).First();

        static void CloseForms()
        {
            // ToList takes a snapshot first, because disposing a form removes it from
            // Application.OpenForms while the loop runs.
            foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                f.Dispose();
        }

        // A process line's stage code is picked from the stage catalog (CongDoanSXLookup): the
        // code typed in the stage cell is taken with the stage's name.
        [Fact]
        public void AProcessLineTakesAStageOfTheCatalog()
        {
            Login();
            // Two active stages are seeded, so picking the second proves the typed code chooses
            // the row and not simply the first one.
            Db.ExecNonQuery("INSERT INTO S06T_CongDoanSX (MaCD, TenCD_V, Huy) VALUES (N'I40CD1', N'Cắt I40', 0), (N'I40CD2', N'Hàn I40', 0)");
            var form = (SydaraChungTu)Open(typeof(S06F_QuyTrinhSX));
            var g = Find<FlatGrid>(form, "g");
            // Both the MaCD column and the grid's new row must exist before a cell can be
            // targeted.
            WaitFor(() => g.Columns.Contains("MaCD") && g.NewRowIndex >= 0);
            g.CurrentCell = g.Rows[g.NewRowIndex].Cells["MaCD"];
            // Opens the cell's combo editor without its dropdown, so the code can be typed into it
            // directly.
            g.ShowComboEditorForCell(g.NewRowIndex, g.Columns["MaCD"].Index, openDropdown: false);
            FlatGridComboEditor editor = null;
            // The editor is found by its generated name and must be visible, so a hidden editor
            // left on the form is ignored.
            WaitFor(() => (editor = form.Controls.Find("flat_cbo_MaCD", true).OfType<FlatGridComboEditor>().FirstOrDefault(c => c.Visible)) != null);
            editor.Controls.Find("txtCode", true).Single().Text = "I40CD2";
            // Committing moves the pending new row into the table. It becomes Rows[0], whose MaCD
            // and TenCD are then checked.
            editor.CommitPendingEdit();
            var line = g.Table.Rows[0];
            Assert.Equal("I40CD2", line["MaCD"]);
            Assert.Equal("Hàn I40", line["TenCD"]);
            CloseForms();
        }

        // The site receipt's Excel import ("Lưu" of the import form) puts its rows into the
        // receipt's lines.
        [Fact]
        public void ASiteReceiptTakesTheImportedLines()
        {
            Login();
            Db.ExecNonQuery("INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH, SuDung) VALUES (N'I40NCC', N'Đối tác I40', 1, 1, 1)");
            Db.ExecNonQuery("INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'I40KHO', N'Kho I40')");
            // Removes any import file left at GetDestFile's path by an earlier run.
            File.Delete(PrineVo.ImportExport.ExportUtils.GetDestFile("Nhap_NhapXuatKho.xlsx"));
            var form = (SydaraFormChungTu)Open(typeof(S08F_PNKCongTrinh));
            WaitFor(() => form.Entity.dtInfo?.Rows.Count > 0);
            // The F7 handler is private, so it is invoked by reflection with a null sender.
            typeof(S08F_PNKCongTrinh).GetMethod("btnF7_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
            // Single throws unless exactly one import form is open.
            var import = Application.OpenForms.OfType<TalriRo.Forms.SydaraFormImport>().Single();
            var ig = (AdaGrid)typeof(TalriRo.Forms.SydaraFormImport).GetField("g", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(import);
            WaitFor(() => ig.Table != null);
            // Each imported row sets only MaHang and SoLuong: I40VT1 × 3 and I40VT2 × 4.
            foreach (var (hang, sl) in new[] { ("I40VT1", 3), ("I40VT2", 4) })
            {
                var r = ig.Table.NewRow();
                r["MaHang"] = hang; r["SoLuong"] = sl;
                ig.Table.Rows.Add(r);
            }
            typeof(TalriRo.Forms.SydaraFormImport).GetMethod("btnImport_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(import, new object[] { null, EventArgs.Empty });
            // Deleted rows are skipped because reading a field of a deleted DataRow throws.
            var lines = Find<AdaGrid>(form, "g").Table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).Select(r => Convert.ToString(r["MaHang"]));
            // Only I40 codes are compared, so other rows in the grid don't change the result; the
            // order must match the import order.
            Assert.Equal(new[] { "I40VT1", "I40VT2" }, lines.Where(m => m.StartsWith("I40")).ToArray());
            // The receipt's number box is auto-numbered (read-only): it is no missing number, and
            // the receipt saves with the imported lines.
            Find<SydaraComboBox>(form, "cboMaKH").SelectedValue = "I40NCC";
            // A partner and a warehouse are chosen first so the save has what it needs.
            Find<SydaraComboBox>(form, "cboKhoNhap").SelectedValue = "I40KHO";
            // F4 saves; the form reaching view mode marks the save as finished.
            Find<Button>(form, "btnF4").PerformClick();
            WaitFor(() => form.Entity.IsViewMode);
            // Two saved items prove both imported lines were written.
            Assert.Equal(2, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM S08T_PhieuNXCFLGC_ITEM WHERE MaHang LIKE N'I40VT%'")));
            CloseForms();
        }

        // A quotation of 2 × 150,000 and 3 × 200,000 less 10 % (60,000) totals 840,000: the
        // discount is in the lines' ThanhTien once.
        [Fact]
        public void AQuotationTotalTakesTheDiscountOnce()
        {
            Login();
            Db.ExecNonQuery("INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH) VALUES (N'I40KH', N'Khách I40', 1, 1)");
            Db.ExecNonQuery("INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'I40H1', N'Hàng 1', N'CAI'), (N'I40H2', N'Hàng 2', N'CAI')");
            Db.ExecNonQuery("INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung) VALUES (N'I40BG', N'Bảng giá I40', 1, 1)");
            var form = (SydaraFormChungTu)Open(typeof(S09F_PhieuBaoGia));
            WaitFor(() => form.Entity.dtInfo?.Rows.Count > 0);
            var g = Find<AdaGrid>(form, "g");
            Find<SydaraComboBox>(form, "cboMaKH").SelectedValue = "I40KH";
            Find<SydaraComboBox>(form, "cboMaBG").SelectedValue = "I40BG";
            // Each tuple holds the item, quantity, unit price, discount percent and discount
            // amount: line one 2 × 150,000 with no discount, line two 3 × 200,000 at 10 %
            // (60,000).
            foreach (var (hang, sl, dg, ck, tienCK) in new[] { ("I40H1", 2, 150000, 0, 0), ("I40H2", 3, 200000, 10, 60000) })
            {
                var row = g.Table.NewRow();
                row["MaHang"] = row["MaBienThe"] = hang;
                row["SoLuong"] = sl; row["DonGia"] = dg; row["CK"] = ck; row["TienCK"] = tienCK;
                // The line totals are already net: 300,000 and 600,000 − 60,000 = 540,000.
                row["ThanhTien"] = sl * dg - tienCK;
                g.Table.Rows.Add(row);
            }
            Find<Button>(form, "btnF4").PerformClick();
            WaitFor(() => form.Entity.IsViewMode);
            // Rows[0] expects the header saved for this customer; with no row, it throws.
            var info = Db.FetchTable("SELECT TienHang, TienCK, TongTien FROM S09T_HopDong_INFO WHERE MaKH = N'I40KH'").Rows[0];
            // TienHang is the sum of the net line totals, 300,000 + 540,000 = 840,000.
            Assert.Equal(840000m, Convert.ToDecimal(info["TienHang"]));
            Assert.Equal(60000m, Convert.ToDecimal(info["TienCK"]));
            // TongTien equal to TienHang shows the 60,000 was not taken off a second time.
            Assert.Equal(840000m, Convert.ToDecimal(info["TongTien"]));
            CloseForms();
        }

        // A freight price list made today (S00T_SalesPolicies, dated with the time of day) is
        // offered by the transport order's price-list combo and prices a vehicle type today.
        [Fact]
        public void AFreightPriceListMadeTodayPricesTheOrder()
        {
            Login();
            // FromDate and ToDate both carry today's date and time, so the list is valid for today
            // only.
            Db.ExecNonQuery("INSERT INTO S00T_SalesPolicies (PolicyID, PolicyName, FromDate, ToDate, Huy) VALUES (N'I40VC', N'Bảng giá VC I40', GETDATE(), GETDATE(), 0)");
            Db.ExecNonQuery("INSERT INTO S00T_LoaiXe (MaLoaiXe, TenLoaiXe_V) VALUES (N'I40XT', N'Xe tải I40')");
            // A single price line: route I40T, vehicle type I40XT, 1,000,000.
            Db.ExecNonQuery("INSERT INTO S00T_SalesPoliciesLines (PolicyID, MaTuyenGH, MaLoaiXe, DonGiaVC) VALUES (N'I40VC', N'I40T', N'I40XT', 1000000)");
            // Calls the price-list lookup directly, as the order's combo would, and checks the new
            // list is among its Code values.
            var lists = new EvteRo.Lookup.Handlers.LookupBangGiaVC().FetchTable();
            Assert.Contains(lists.Rows.Cast<DataRow>(), r => Equals(r["Code"], "I40VC"));
            var prices = Db.ProcReturnTable("LG_GetLoaiXe_GiaVC", "@MaBG", SqlDbType.NVarChar, "I40VC", "@TuyenGH", SqlDbType.NVarChar, "I40T");
            // Single throws if the vehicle type is missing or listed twice for this list and
            // route.
            Assert.Equal(1000000m, Convert.ToDecimal(prices.Rows.Cast<DataRow>().Single(r => Equals(r["Code"], "I40XT"))["DonGiaVC"]));
        }

        // A dispatch names its truck and driver: its form has the fields that fill
        // LG_LenhDieuXe_INFO SoXe and TaiXe (read by the settlement and the driver wages).
        [Fact]
        public void ADispatchTakesItsTruckAndDriver()
        {
            Login();
            Db.ExecNonQuery("INSERT INTO S00T_KhachHang (MaKH, TenKH_V, SuDung, IsTaiXe) VALUES (N'I40TX', N'Tài xế I40', 1, 1)");
            Db.ExecNonQuery("INSERT INTO S00T_DauXe (MaXe, TenXe_V, BienSo, IsMooc, Huy) VALUES (N'I40XE', N'Xe I40', N'29C-40', 0, 0)");
            var form = (SydaraChungTu)Open(typeof(LG_LenhDieuXe));
            WaitFor(() => form.Entity.dtInfo?.Rows.Count > 0);
            Find<SydaraComboBox>(form, "cboSoXe").SelectedValue = "I40XE";
            Find<SydaraComboBox>(form, "cboTaiXe").SelectedValue = "I40TX";
            // WHERE 1 = 0 returns no rows but keeps the table's schema, so NewRow gives an empty
            // row with every column of the dispatch header.
            var info = Db.FetchTable("SELECT * FROM LG_LenhDieuXe_INFO WHERE 1 = 0").NewRow();
            // Copies the controls' values into the row without saving; the test checks only that
            // SoXe and TaiXe are bound.
            UIForms.GetDataFromControl(form, info);
            Assert.Equal("I40XE", info["SoXe"]);
            Assert.Equal("I40TX", info["TaiXe"]);
            CloseForms();
        }

        // The chart of accounts' period dialog lists the financial periods in its "Kỳ tài chính"
        // combo (S00S_GetCodeName_KyTaiChinh).
        [Fact]
        public void ThePeriodDialogListsThePeriods()
        {
            Login();
            // Ensures at least one period row exists, so an empty combo can't be caused by an
            // empty table.
            Db.ExecNonQuery("IF NOT EXISTS (SELECT 1 FROM S10T_KhoaSoCT WHERE MaKy = N'2040/01') INSERT INTO S10T_KhoaSoCT (Nam, Thang, MaKy) VALUES (2040, 1, N'2040/01')");
            // Stays −1 unless the timer found the combo, so the final assertion also fails when
            // the dialog never appeared.
            int rows = -1;
            // Started before OnNew, so its ticks can reach a dialog shown while OnNew is still
            // running.
            var timer = new Timer { Interval = 200 };
            DateTime until = DateTime.Now.AddSeconds(15);
            timer.Tick += (s, e) =>
            {
                var view = Application.OpenForms.OfType<TalriRo.Dynamics.DynamicView>().FirstOrDefault();
                if (view == null) return;
                var cbo = view.Controls.Find("cboMaKy", true).OfType<SydaraComboBox>().FirstOrDefault();
                if (cbo == null) return;
                // Reloads on every tick and waits while the combo is empty, until the 15-second
                // limit.
                cbo.LoadData();
                if ((cbo.DataSource?.Rows.Count ?? 0) == 0 && DateTime.Now < until) return;
                rows = cbo.DataSource?.Rows.Count ?? 0;
                timer.Stop();
                // Closing the view after reading the count lets OnNew finish.
                view.Close();
            };
            timer.Start();
            var type = typeof(EvteRo.TaiChinh.BkKyTaiChinhLoader);
            var loader = (BangKeLoader)Activator.CreateInstance(type);
            loader.OnNew(new ActionArgs());
            timer.Dispose();
            Assert.True(rows > 0, "the period combo lists the periods");
        }

        // Tồn Kho → "Tính xuất NVL Theo định mức" (BkTinhDinhLuongLoader): Thêm opens the
        // calculation's parameter form, and a run for the invoices' day takes each sold quantity
        // × its norm (TP1 3 + 4, TP2 2; TP1: NVL1 2.5, NVL2 4; TP2: NVL2 2, NVL3 0.5).
        [Fact]
        public void TheMaterialIssueCalculationTakesTheSoldQuantitiesTimesTheNorms()
        {
            Login();
            var day = new DateTime(2031, 6, 5);
            Db.ExecNonQuery(@"INSERT INTO S06T_DinhLuong (MaMon, MaNVL, DinhLuong, MaKho, NgayBD, NgayKT) VALUES
 (N'I65TP1', N'I65NVL1', 2.5, N'I65KHO', @D, @D), (N'I65TP1', N'I65NVL2', 4, N'I65KHO', @D, @D), (N'I65TP2', N'I65NVL2', 2, N'I65KHO', @D, @D), (N'I65TP2', N'I65NVL3', 0.5, N'I65KHO', @D, @D);
INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, NgayLap, MaKH, Huy) VALUES (N'I65HD1', N'HD-I65-1', N'HDBH', @D, N'I65KH1', 0), (N'I65HD2', N'HD-I65-2', N'HDBH', @D, N'I65KH2', 0);
INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, MaDVT, SoLuong, Huy) VALUES (N'I65HD1', N'I65TP1', N'CAI', 3, 0), (N'I65HD1', N'I65TP2', N'CAI', 2, 0), (N'I65HD2', N'I65TP1', N'CAI', 4, 0)",
                "@D", SqlDbType.DateTime, day);
            // This timer answers the parameter dialog that opens after the list's Thêm button is
            // pressed.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var view = Application.OpenForms.OfType<TalriRo.Dynamics.DynamicView>().FirstOrDefault(v => v.Visible);
                if (view == null) return;
                timer.Stop();
                // The run date is the invoices' day, so the seeded sales and norms are the ones
                // used.
                Find<DateEditor>(view, "dtpNgayLap").Value = day;
                Find<Button>(view, "btnF4").PerformClick();
                view.Close();
            };
            timer.Start();
            var list = Open(typeof(EvteRo.PosKho.BkTinhDinhLuongLoader));
            // F3 is the list's Thêm; the timer handles the dialog it opens.
            Find<Button>(list, "btnF3").PerformClick();
            timer.Dispose();
            // Sums per material because one material can come from several sold items.
            var lines = Db.FetchTable("SELECT MaNVL, SUM(SLYeuCauHH) SL FROM S06T_TinhDinhLuong_ITEM WHERE MaNVL LIKE N'I65%' GROUP BY MaNVL ORDER BY MaNVL");
            // TP1 sold 3 + 4 = 7. NVL1 = 7 × 2.5 = 17.5, NVL2 = 7 × 4 + 2 × 2 = 32, NVL3 = 2 × 0.5
            // = 1. The format "0.##" drops trailing zeros.
            Assert.Equal(new[] { "I65NVL1 17.5", "I65NVL2 32", "I65NVL3 1" },
                lines.Rows.Cast<DataRow>().Select(r => r["MaNVL"] + " " + Convert.ToDecimal(r["SL"]).ToString("0.##")));
            CloseForms();
        }

        // Sản xuất → "Cân đối nguyên vật liệu" (BkTinhMrpLoader): Thêm with an order picked in the
        // dialog's "Lệnh sản xuất" calculates that order alone, not every order of the day.
        [Fact]
        public void TheMaterialBalanceRunsForTheOrderPickedInItsDialog()
        {
            Login();
            // Earlier I57L rows are deleted first, so repeated runs start from only these two
            // same-day orders.
            Db.ExecNonQuery(@"DELETE FROM S06T_LenhSX_INFO WHERE ID1 LIKE N'I57L%'; DELETE FROM S06T_LenhSX_Item WHERE ID1 LIKE N'I57L%';
INSERT INTO S06T_LenhSX_INFO (ID1, ID2, NgayLap, MaTP, SoLuong, SoLuongDaSX, Huy) VALUES (N'I57L1', N'LSX-I57-1', GETDATE(), N'I57TP1', 10, 0, 0), (N'I57L2', N'LSX-I57-2', GETDATE(), N'I57TP2', 20, 0, 0);
INSERT INTO S06T_LenhSX_Item (ID1, MaNVL, DVTNVL, SoLuong, Huy) VALUES (N'I57L1', N'I57NVL', N'CAI', 30, 0), (N'I57L2', N'I57NVL', N'CAI', 40, 0)");
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var view = Application.OpenForms.OfType<TalriRo.Dynamics.DynamicView>().FirstOrDefault(v => v.Visible);
                if (view == null) return;
                timer.Stop();
                // Picks only the first order in the dialog's cboID1 before F4 runs the
                // calculation.
                Find<SydaraComboBox>(view, "cboID1").SelectedValue = "I57L1";
                Find<Button>(view, "btnF4").PerformClick();
                view.Close();
            };
            timer.Start();
            var list = Open(typeof(EvteRo.PosSanXuat.BkTinhMrpLoader));
            Find<Button>(list, "btnF3").PerformClick();
            timer.Dispose();
            CloseForms();
            // Joining every live calculation's order id must give exactly I57L1. A run over both
            // orders would give two ids.
            Assert.Equal("I57L1", string.Join(",", Db.FetchTable("SELECT ID1LSX FROM S06T_TinhDinhLuong_INFO WHERE ID1LSX LIKE N'I57L%' AND Huy = 0")
                .Rows.Cast<DataRow>().Select(r => r[0])));
        }

        // A new database has the timesheet symbols the program writes itself, and the symbol
        // lookup of the timesheet's day cells lists them.
        [Fact]
        public void TheTimesheetSymbolLookupListsTheShippedSymbols()
        {
            Login();
            using (var form = new Form())
            {
                // A bare form hosts the combo, so only its LookupKey decides what it loads.
                var cbo = new SydaraComboBox { LookupKey = typeof(EvteRo.Lookup.Handlers.LookupNsKyHieuCong) };
                form.Controls.Add(cbo);
                // The form is shown before LoadData and the wait.
                form.Show();
                cbo.LoadData();
                WaitFor(() => cbo.DataSource?.Rows.Count > 0);
                var codes = cbo.DataSource.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["Code"])).ToList();
                // X, P and L must come from the database's own shipped symbols, since the test
                // seeds none.
                Assert.Contains("X", codes);
                Assert.Contains("P", codes);
                Assert.Contains("L", codes);
            }
            // The NS_NhomCong value list must also have rows.
            Assert.True(PrineVo.Core.DataFuncs.SysList.GetValueList("NS_NhomCong").Rows.Count > 0, "the symbol catalog's group list has rows");
        }

        // Issuing a dismissal for an employee whose only contract starts after the effective date
        // cancels that contract (it stayed in force).
        [Fact]
        public void ADismissalCancelsAContractNotYetStarted()
        {
            Login();
            // One batch seeds the decision type, an employee, a contract in force whose
            // NgayHieuLuc is a month after the decision's, and a decision with TrangThai 0.
            // SCOPE_IDENTITY gives the decision's id, which links the employee and is selected
            // back.
            var id = Convert.ToInt64(Db.QueryScalar(@"IF NOT EXISTS (SELECT 1 FROM S13T_LoaiQuyetDinh WHERE MaLoai = N'KL')
 INSERT INTO S13T_LoaiQuyetDinh (MaLoai, TenLoai, Nhom) VALUES (N'KL', N'Kỷ luật', N'KL');
INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsNV, SuDung) VALUES (N'D95NV', N'Nhân viên D95', 1, 1, 1);
INSERT INTO S13T_HoSoNhanSu (MaNV, TrangThai) VALUES (N'D95NV', N'DL');
INSERT INTO S13T_HopDongLD (SoHopDong, MaNV, MaLoai, NgayHieuLuc, TrangThai) VALUES (N'HD-D95', N'D95NV', N'KXDTH', '2026-03-01', 1);
INSERT INTO S13T_QuyetDinh (SoQD, MaLoai, NgayHieuLuc, HinhThucKL, TrangThai) VALUES (N'QD-D95', N'KL', '2026-02-01', N'ST', 0);
DECLARE @ID bigint = SCOPE_IDENTITY();
INSERT INTO S13T_QuyetDinh_NhanVien (QuyetDinhID, MaNV) VALUES (@ID, N'D95NV');
SELECT @ID"));
            // Issues the decision inside a transaction as admin.
            Db.ExecTran(db => EvteRo.Crm.NhanSu.QuyetDinhRepository.BanHanh(db, id, "admin"));
            // TrangThai 9 is the state the contract must have after the dismissal is issued.
            Assert.Equal(9, Convert.ToInt32(Db.QueryScalar("SELECT TrangThai FROM S13T_HopDongLD WHERE SoHopDong = N'HD-D95'")));
        }
    }
}
