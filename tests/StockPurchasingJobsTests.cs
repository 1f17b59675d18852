/*
 * Drives the stock and purchasing screens end to end against a migrated database. Each test first
 * calls Start, which migrates, logs in as admin, loads the view provider and modules and seeds
 * warehouse I37K and goods I37A and I37B. The test then seeds its own rows, deleting them before
 * inserting them again so a rerun starts from the same data. It opens a form and fills it, then
 * presses its buttons or calls its non-public handlers by reflection. It checks the form's tables,
 * the database or a report procedure. WaitFor sits between each step and the read that depends on
 * it.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo;
using EvteRo.Pos_Kho;
using EvteRo.Pos_MuaHang;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // Purchase order to invoice, the stock card's period and opening, the receipt request's
    // save and list, the stock count's "Lấy tồn kho hiện tại" (codes I37*).
    [Collection("StandIn")]
    public class StockPurchasingJobsTests
    {
        /// <summary>
        /// Polls done and calls Application.DoEvents between checks for at most 15 seconds. On
        /// timeout it returns without failing, so the assertion that follows reports what was not
        /// reached.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            // The deadline is taken once. done is evaluated before the clock, so a condition that
            // already holds returns without processing any message.
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        /// <summary>
        /// Every test calls this first, so each one can run alone and in any order.
        /// </summary>
        static void Start()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // DbUp.last in the startup folder is deleted before DbMigrate.DbUpdate runs. The
            // working directory is set to the base directory first, so the test host's own
            // directory does not decide which folder is used.
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // The test stops here unless the admin login returns DialogResult.OK.
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            // The provider is installed as the global ViewProvider.Instance and loaded before
            // ModuleRegistry.LoadModules runs.
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            // The goods insert is guarded on I37A alone and adds I37A and I37B together, both in
            // group I37N. Repeated calls therefore leave one row of each.
            Db.ExecNonQuery(@"IF NOT EXISTS (SELECT 1 FROM S00T_DMKho WHERE MaKho = N'I37K') INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'I37K', N'Kho 37');
IF NOT EXISTS (SELECT 1 FROM S00T_HangHoa WHERE MaHang = N'I37A') INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT, NhomHang) VALUES (N'I37A', N'Hàng A', N'CAI', N'I37N'), (N'I37B', N'Hàng B', N'CAI', N'I37N');");
        }

        /// <summary>
        /// Builds the form the way a menu entry does, from its type and its MenuFormAttribute; that
        /// argument is null if the type has none. The form is returned already shown, and the
        /// caller disposes it.
        /// </summary>
        static T Open<T>() where T : Form
        {
            var form = (T)BaseFormLoader.NewForm(typeof(T), typeof(T).GetCustomAttribute<MenuFormAttribute>());
            form.Show();
            return form;
        }

        // A purchase request's header takes the totals of its line grid (25,000 + 37,500), which its
        // list and reports read.
        [Fact]
        public void APurchaseRequestsHeaderTakesItsLineTotals()
        {
            Start();
            using (var form = Open<S03F_YeuCauMuaHang>())
            {
                // Rows can only be added once the grid's table exists with its ThanhTien column.
                WaitFor(() => form.g.Table?.Columns.Contains("ThanhTien") == true);
                foreach (var tien in new[] { 25000m, 37500m })
                {
                    // Rows.Add() with no values appends a row of defaults. The chained assignment
                    // then gives TienHang and ThanhTien the same amount.
                    var line = form.g.Table.Rows.Add();
                    line["TienHang"] = line["ThanhTien"] = tien;
                }
                // PrepareSaveData is non-public on the base SydaraChungTu and is invoked with no
                // arguments. The asserts then read the header row of form.Entity.dtInfo.
                typeof(SydaraChungTu).GetMethod("PrepareSaveData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                // 25,000 + 37,500 = 62,500, expected in both TienHang and TongTien.
                Assert.Equal(62500m, Convert.ToDecimal(form.Entity.dtInfo.Rows[0]["TienHang"]));
                Assert.Equal(62500m, Convert.ToDecimal(form.Entity.dtInfo.Rows[0]["TongTien"]));
            }
        }

        // The order's lines (S03S_GetData_DonDatHangMua, what the search dialog hands over) come onto
        // the invoice with the quantity still to receive and the invoice's warehouse.
        [Fact]
        public void APurchaseOrdersLinesComeOntoThePurchaseInvoice()
        {
            Start();
            // Order I37DH is deleted lines first, then header, and then seeded. It holds 5 of I37A
            // at 5,000 and 3 of I37B at 12,500, both in I37K with RowOrder 1 and 2.
            Db.ExecNonQuery(@"DELETE FROM S03T_DonDatHangMua_ITEM WHERE ID1 = N'I37DH'; DELETE FROM S03T_DonDatHangMua_INFO WHERE ID1 = N'I37DH';
INSERT INTO S03T_DonDatHangMua_INFO (ID1, ID2, NgayLap, MaKH, MaKho, Huy) VALUES (N'I37DH', N'DHM37', GETDATE(), N'I37NCC', N'I37K', 0);
INSERT INTO S03T_DonDatHangMua_ITEM (ID1, RowOrder, MaHang, MaBienThe, MaDVT, MaKho, SoLuong, DonGia, Huy) VALUES
 (N'I37DH', 1, N'I37A', N'I37A', N'CAI', N'I37K', 5, 5000, 0), (N'I37DH', 2, N'I37B', N'I37B', N'CAI', N'I37K', 3, 12500, 0)");
            using (var form = Open<S03F_HoaDonMuaHang>())
            {
                // The wait also ends if the form is disposed, so a form that closes itself makes
                // the test fail instead of waiting 15 seconds.
                WaitFor(() => form.IsDisposed || form.Entity?.dtInfo?.Rows.Count > 0);
                var info = Db.FetchTable("S03S_GetDataInfo_DonDatHangMua", "@ID1", SqlDbType.NVarChar, "I37DH");
                var items = Db.FetchTable("S03S_GetData_DonDatHangMua", "@ID1", SqlDbType.NVarChar, "I37DH");
                // The context carries the order's ID1 and ID2, both tables, and their rows as
                // lists.
                var ctx = new EvteRo.Pos_Common.SearchContext
                {
                    ID1 = "I37DH", ID2 = "DHM37", dtInfo = info, dtItem = items,
                    rowsInfo = info.Rows.Cast<DataRow>().ToList(), rowsItem = items.Rows.Cast<DataRow>().ToList()
                };
                // The non-public frmSearchDDH_SelectItem handler is invoked directly with the
                // context, without opening the search dialog.
                typeof(S03F_HoaDonMuaHang).GetMethod("frmSearchDDH_SelectItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { ctx });
                var lines = form.Entity.dtItem.Rows.Cast<DataRow>().ToList();
                Assert.Equal(new[] { "I37A", "I37B" }, lines.Select(r => Convert.ToString(r["MaHang"])));
                // Nothing of the order has been received yet, so the quantities still to receive
                // are the full 5 and 3.
                Assert.Equal(new[] { 5m, 3m }, lines.Select(r => Convert.ToDecimal(r["SoLuong"])));
                // Each line's ID1Ref holds the order's ID1.
                Assert.All(lines, r => Assert.Equal("I37DH", Convert.ToString(r["ID1Ref"])));
            }
        }

        // The stock card of one goods for the period chosen on the screen: only that period's
        // movements, the running balance starting from the opening stock (the year's opening plus what
        // moved before the period).
        [Fact]
        public void TheStockCardShowsThePeriodFromItsOpeningStock()
        {
            Start();
            // The default period runs from ten days ago to yesterday. Today is later used as the
            // date of the movement after the period.
            DateTime today = DateTime.Today, from = today.AddDays(-10), to = today.AddDays(-1);
            // movements before, in and after the period (within this year's opening, kept clear of 1 January)
            if (from.Year != today.Year || today.DayOfYear < 22) { from = new DateTime(today.Year, 1, 12); to = from.AddDays(9); today = to.AddDays(1); }
            // Seeds an opening of 10 of I37A for the year, a receipt of 5 three days before the
            // period, and a receipt of 20 at 9:00 on its first day. It also seeds an issue of 15
            // at 9:00 on its last day and an issue of 3 after the period. The last-day issue lies
            // after midnight of `to`, so the card must take the whole last day to show it.
            Db.ExecNonQuery(@"DELETE FROM S01T_PhieuNXCKho_ITEM WHERE ID1 LIKE N'I37T%'; DELETE FROM S01T_PhieuNXCKho_INFO WHERE ID1 LIKE N'I37T%';
DELETE FROM S00T_DKTonKho WHERE MaHang = N'I37A';
INSERT INTO S00T_DKTonKho (Nam, MaKho, MaHang, SoLuong, ThanhTien) VALUES (@Nam, N'I37K', N'I37A', 10, 50000);
INSERT INTO S01T_PhieuNXCKho_INFO (ID1, ID2, LoaiCT, LoaiNX, NgayLap, KhoNhap, KhoXuat) VALUES
 (N'I37T1', N'PNK37-1', N'PNK', 0, @Truoc, N'I37K', NULL), (N'I37T2', N'PNK37-2', N'PNK', 0, @Tu, N'I37K', NULL),
 (N'I37T3', N'PXK37-3', N'PXK', 1, @Den, NULL, N'I37K'), (N'I37T4', N'PXK37-4', N'PXK', 1, @Sau, NULL, N'I37K');
INSERT INTO S01T_PhieuNXCKho_ITEM (ID1, MaHang, MaDVT, SoLuong, DonGia, ThanhTien) VALUES
 (N'I37T1', N'I37A', N'CAI', 5, 5000, 25000), (N'I37T2', N'I37A', N'CAI', 20, 6000, 120000),
 (N'I37T3', N'I37A', N'CAI', 15, 0, 0), (N'I37T4', N'I37A', N'CAI', 3, 0, 0)",
                "@Nam", SqlDbType.Int, today.Year, "@Truoc", SqlDbType.DateTime, from.AddDays(-3), "@Tu", SqlDbType.DateTime, from.AddHours(9),
                "@Den", SqlDbType.DateTime, to.AddHours(9), "@Sau", SqlDbType.DateTime, today.AddHours(9));
            var loader = new EvteRo.PosKho.BcTheKhoLoader();
            // The loader's CreateForm takes a setter for the period, warehouse and goods.
            using (var form = (SydaraBaoCao)loader.CreateForm(p => { p("TuNgay", from); p("DenNgay", to); p("MaKho", "I37K"); p("MaHang", "I37A"); }))
            {
                form.Show();
                WaitFor(() => form.FilterManager != null);
                // Once the filter panel is ready, MaKho and MaHang are set again through the
                // FilterManager, and ReloadData then fetches with them.
                form.EnsureFilterPanelReady();
                form.FilterManager.SetParameterValue("MaKho", "I37K");
                form.FilterManager.SetParameterValue("MaHang", "I37A");
                form.ReloadData();
                WaitFor(() => (((IBaoCaoForm)form).Grid.Table?.Rows.Count ?? 0) > 0);
                var rows = ((IBaoCaoForm)form).Grid.Table.Rows.Cast<DataRow>().ToList();
                // PNK37-1 before the period and PXK37-4 after it stay off the card. The receipt of
                // 5 shows only inside the opening.
                Assert.Equal(new[] { "PNK37-2", "PXK37-3" }, rows.Select(r => Convert.ToString(r["ID2"])));
                // 10 opening + 5 before the period = 15; + 20 = 35; - 15 = 20
                Assert.Equal(new[] { 35m, 20m }, rows.Select(r => Convert.ToDecimal(r["SLTon"])));
            }
        }

        // A receipt request saves (its header's KhoaSo left unset) and its list ("Đề nghị nhập kho")
        // shows it and opens a new one.
        [Fact]
        public void AReceiptRequestSavesAndItsListShowsIt()
        {
            Start();
            var lines = new DataTable();
            // The handed-over table has these text columns plus a decimal SoLuong, and its two
            // lines are 4 of I37A and 2 of I37B.
            foreach (var c in new[] { "MaHang", "MaBienThe", "TenHang", "MaDVT", "DVT", "MaKho" }) lines.Columns.Add(c);
            lines.Columns.Add("SoLuong", typeof(decimal));
            lines.Rows.Add("I37A", "I37A", "Hàng A", "CAI", "CAI", "I37K", 4m);
            lines.Rows.Add("I37B", "I37B", "Hàng B", "CAI", "CAI", "I37K", 2m);
            string id2;
            // An empty first argument and the lines table open a new receipt request filled with
            // them.
            using (var form = (S01F_PhieuDeNghiNK)PosForm.Kho_DeNghiNK("", lines))
            {
                form.Show();
                WaitFor(() => form.IsDisposed || form.Entity?.dtItem?.Rows.Count > 0);
                // ID1 is read before saving so the saved rows can be found afterwards.
                string id1 = form.Entity.ID1;
                ((Button)form.Controls.Find("btnF4", true).First()).PerformClick();
                // View mode after F4 is taken as a completed save. The assert right after tells a
                // timeout apart from a save.
                WaitFor(() => form.Entity.IsViewMode);
                Assert.True(form.Entity.IsViewMode, "the request was not saved");
                // The request is stored in S09T_HopDong_INFO with LoaiCT DNNK. Its ID2 is the
                // number the list shows.
                id2 = Convert.ToString(Db.QueryScalar($"SELECT ID2 FROM S09T_HopDong_INFO WHERE ID1 = N'{id1}' AND LoaiCT = N'DNNK'"));
                Assert.False(string.IsNullOrEmpty(id2));
                Assert.Equal(2, Convert.ToInt32(Db.QueryScalar($"SELECT COUNT(*) FROM S09T_HopDong_ITEM WHERE ID1 = N'{id1}'")));
            }
            // The list is opened through MenuForms.Get with its label and form name, and the test
            // waits until it has rows.
            using (var list = (SydaraFormBangKe)MenuForms.Get("lbl01BK_DeNghiNK", "S01BK_DeNghiNK"))
            {
                list.Show();
                WaitFor(() => (list.g.Table?.Rows.Count ?? 0) > 0);
                Assert.Contains(id2, list.g.Table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["ID2"])));
            }
        }

        // A stock receipt opened with lines handed over (PosForm.Kho_NhapKho) shows them; the next
        // new receipt ("Thêm", F3) in the same window starts without them.
        [Fact]
        public void TheNextNewReceiptStartsWithoutTheHandedOverLines()
        {
            Start();
            var lines = new DataTable();
            foreach (var c in new[] { "MaHang", "MaBienThe", "TenHang", "MaDVT", "DVT", "MaKho" }) lines.Columns.Add(c);
            lines.Columns.Add("SoLuong", typeof(decimal));
            lines.Rows.Add("I37A", "I37A", "Hàng A", "CAI", "CAI", "I37K", 4m);
            // One handed-over line of 4 of I37A opens the receipt.
            using (var form = (S01F_PhieuNhapKho)PosForm.Kho_NhapKho("", lines))
            {
                form.Show();
                WaitFor(() => form.IsDisposed || form.Entity?.dtItem?.Rows.Count > 0);
                // The shown line count is kept so the wait below can tell when the table has
                // changed.
                var shown = form.Entity.dtItem.Rows.Count;
                // The non-public btnF3_Click of SydaraChungTu is invoked with a null sender, as
                // the Thêm button would call it.
                typeof(SydaraChungTu).GetMethod("btnF3_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                WaitFor(() => form.Entity.IsNewMode && form.Entity.dtItem.Rows.Count != shown);
                // Deleted rows and rows without MaHang are excluded, so a blank entry row in the
                // new receipt still passes.
                Assert.Empty(form.Entity.dtItem.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && !r.IsNull("MaHang")));
            }
        }

        // "Lấy tồn kho hiện tại" puts a line per goods the count's warehouse holds, with its stock on
        // hand (SLTon), which the save keeps.
        [Fact]
        public void TheStockCountTakesTheWarehousesStockOnHand()
        {
            Start();
            // Warehouse I37C opens with 10 of I37A and 5 of I37B, and one issue today takes 8 and
            // 1. That leaves 2 and 4 on hand.
            Db.ExecNonQuery(@"DELETE FROM S01T_PhieuNXCKho_ITEM WHERE ID1 LIKE N'I37C%'; DELETE FROM S01T_PhieuNXCKho_INFO WHERE ID1 LIKE N'I37C%';
DELETE FROM S00T_DKTonKho WHERE MaKho = N'I37C';
IF NOT EXISTS (SELECT 1 FROM S00T_DMKho WHERE MaKho = N'I37C') INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'I37C', N'Kho kiểm 37');
INSERT INTO S00T_DKTonKho (Nam, MaKho, MaHang, SoLuong, ThanhTien) VALUES (YEAR(GETDATE()), N'I37C', N'I37A', 10, 50000), (YEAR(GETDATE()), N'I37C', N'I37B', 5, 60000);
INSERT INTO S01T_PhieuNXCKho_INFO (ID1, ID2, LoaiCT, LoaiNX, NgayLap, KhoNhap, KhoXuat) VALUES (N'I37C1', N'PXK37-C', N'PXK', 1, GETDATE(), NULL, N'I37C');
INSERT INTO S01T_PhieuNXCKho_ITEM (ID1, MaHang, MaDVT, SoLuong, DonGia, ThanhTien) VALUES (N'I37C1', N'I37A', N'CAI', 8, 0, 0), (N'I37C1', N'I37B', N'CAI', 1, 0, 0)");
            using (var form = Open<S01F_PhieuKiemKe>())
            {
                WaitFor(() => form.IsDisposed || form.Entity?.dtInfo?.Rows.Count > 0);
                // The warehouse is chosen before btnTonKhoHT is clicked. The lines are read right
                // after the click, without waiting.
                form.cboMaKho.SelectedValue = "I37C";
                ((Button)form.Controls.Find("btnTonKhoHT", true).First()).PerformClick();
                var lines = form.Entity.dtItem.Rows.Cast<DataRow>().ToList();
                Assert.Equal(new[] { "I37A", "I37B" }, lines.Select(r => Convert.ToString(r["MaHang"])));
                Assert.Equal(new[] { 2m, 4m }, lines.Select(r => Convert.ToDecimal(r["SLTon"])));
                string id1 = form.Entity.ID1;
                ((Button)form.Controls.Find("btnF4", true).First()).PerformClick();
                WaitFor(() => form.IsDisposed || form.Entity?.IsViewMode == true);
                // 2 + 4 = 6 is the SLTon the saved count's lines must keep.
                Assert.Equal(6m, Convert.ToDecimal(Db.QueryScalar($"SELECT SUM(SLTon) FROM S01T_PhieuKiemKe_Item WHERE ID1 = N'{id1}'")));
            }
        }

        // A partner with its own price list brings that list to an issue whose price-list box is empty.
        [Fact]
        public void AnIssuesPartnerBringsItsOwnPriceListToAnEmptyBox()
        {
            Start();
            // Two price lists of LoaiBG 2 are seeded, guarded on J7PA alone. Partner J7KH carries
            // J7PB as its MaBG.
            Db.ExecNonQuery(@"IF NOT EXISTS (SELECT 1 FROM S00T_DMGiaBan_Info WHERE MaBG = N'J7PA') INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung) VALUES (N'J7PA', N'Giá mua A', N'2', 1), (N'J7PB', N'Giá mua B', N'2', 1);
IF NOT EXISTS (SELECT 1 FROM S00T_KhachHang WHERE MaKH = N'J7KH') INSERT INTO S00T_KhachHang (MaKH, TenKH_V, IsKH, SuDung, MaBG) VALUES (N'J7KH', N'Khách 30', 1, 1, N'J7PB')");
            using (var form = Open<S01F_PhieuXuatKho>())
            {
                WaitFor(() => form.IsDisposed || form.Entity?.dtInfo?.Rows.Count > 0);
                // The price-list box is emptied first, because only an empty box takes the
                // partner's list.
                form.cboMaBG.Clear();
                form.cboMaKH.SelectedValue = "J7KH";
                // Choosing partner J7KH must fill the box with J7PB.
                Assert.Equal("J7PB", form.cboMaBG.SelectedValue);
            }
        }

        // A wholesale invoice saved from its screen issues its goods from the warehouse:
        // received 20, invoiced 5, "BC Tồn kho" (S10S_BC_TonKho) shows 15 on hand; at
        // their cost (GiaVon 9,000), 180,000 - 45,000 = 135,000, not less the sales amount 60,000.
        [Fact]
        public void ASavedInvoicesGoodsLeaveTheStockOnHand()
        {
            Start();
            // Receipt PNK50 brings 20 of I37A into I50K at 9,000, worth 180,000.
            Db.ExecNonQuery(@"DELETE FROM S01T_PhieuNXCKho_ITEM WHERE ID1 = N'I50N'; DELETE FROM S01T_PhieuNXCKho_INFO WHERE ID1 = N'I50N';
IF NOT EXISTS (SELECT 1 FROM S00T_DMKho WHERE MaKho = N'I50K') INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'I50K', N'Kho 50');
IF NOT EXISTS (SELECT 1 FROM S00T_KhachHang WHERE MaKH = N'I50KH') INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH) VALUES (N'I50KH', N'Khách 50', 4, 1);
IF NOT EXISTS (SELECT 1 FROM S00T_DMGiaBan_Info WHERE MaBG = N'I50BG') INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung) VALUES (N'I50BG', N'Giá 50', N'0', 1);
INSERT INTO S01T_PhieuNXCKho_INFO (ID1, ID2, LoaiCT, LoaiNX, NgayLap, KhoNhap) VALUES (N'I50N', N'PNK50', N'PNK', 0, GETDATE(), N'I50K');
INSERT INTO S01T_PhieuNXCKho_ITEM (ID1, MaHang, MaDVT, SoLuong, DonGia, ThanhTien) VALUES (N'I50N', N'I37A', N'CAI', 20, 9000, 180000)");
            // The wholesale invoice is constructed directly rather than through Open.
            using (var form = new EvteRo.BanHang.S04F_HoaDonBanSi())
            {
                form.Show();
                // Lines can be added once the item table has its columns.
                WaitFor(() => form.Entity?.dtItem?.Columns.Count > 0);
                // Customer, warehouse and price list are chosen before the line is added.
                form.cboMaKH.SelectedValue = "I50KH";
                form.cboMaKho.SelectedValue = "I50K";
                form.cboMaBG.SelectedValue = "I50BG";
                var line = form.Entity.dtItem.Rows.Add();
                line["MaHang"] = "I37A"; line["MaDVT"] = "CAI"; line["MaKho"] = "I50K"; line["SoLuong"] = 5;
                // The line is 5 × 12,000 = 60,000 of sales at a cost of 9,000. The flag columns
                // are set to false rather than left null.
                line["GiaBan"] = 12000; line["TienHang"] = line["ThanhTien"] = 60000; line["GiaVon"] = 9000; line["KhuyenMai"] = line["STCK"] = line["Huy"] = false;
                ((Button)form.Controls.Find("btnF4", true).Single()).PerformClick();
                WaitFor(() => form.Entity.IsViewMode);
                Assert.True(form.Entity.IsViewMode, "the invoice was not saved");
            }
            // One row is expected for the warehouse and goods.
            var stock = Db.FetchTable("S10S_BC_TonKho", "@MaKho", SqlDbType.NVarChar, "I50K", "@MaHang", SqlDbType.NVarChar, "I37A");
            Assert.Equal(15m, Convert.ToDecimal(stock.Rows.Cast<DataRow>().Single()["SLTon"]));
            // The stock value is 180,000 − 5 × 9,000 = 135,000. Taking off the 60,000 sale would
            // give 120,000.
            Assert.Equal(135000m, Convert.ToDecimal(stock.Rows[0]["TienTon"]));
        }

        // A line in a second unit counts in the base unit on "BC Tồn kho" (and on
        // hand): 2 HOP (10 CAI each) + 5 CAI received, 1 HOP sold leaves 15 CAI, not 6.
        [Fact]
        public void StockInASecondUnitCountsInTheBaseUnit()
        {
            Start();
            // I84A has CAI as its base unit (factor 1) and HOP at factor 10; both unit rows are
            // inserted together, guarded on I84A alone. The receipt and invoice here are inserted
            // directly, not through a screen.
            Db.ExecNonQuery(@"DELETE FROM S01T_PhieuNXCKho_ITEM WHERE ID1 = N'I84N'; DELETE FROM S01T_PhieuNXCKho_INFO WHERE ID1 = N'I84N';
DELETE FROM S04T_HOADONBAN_ITEM WHERE ID1 = N'I84H'; DELETE FROM S04T_HOADONBAN_INFO WHERE ID1 = N'I84H';
IF NOT EXISTS (SELECT 1 FROM S00T_HangHoa WHERE MaHang = N'I84A') INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT, NhomHang) VALUES (N'I84A', N'Hàng 84', N'CAI', N'I37N');
IF NOT EXISTS (SELECT 1 FROM S00T_HangHoa_DVT WHERE MaHang = N'I84A') INSERT INTO S00T_HangHoa_DVT (MaHang, MaDVT, HeSoQD, CoBan, Ban, Mua) VALUES (N'I84A', N'CAI', 1, 1, 1, 1), (N'I84A', N'HOP', 10, 0, 1, 1);
INSERT INTO S01T_PhieuNXCKho_INFO (ID1, ID2, LoaiCT, LoaiNX, NgayLap, KhoNhap) VALUES (N'I84N', N'PNK84', N'PNK', 0, GETDATE(), N'I37K');
INSERT INTO S01T_PhieuNXCKho_ITEM (ID1, MaHang, MaDVT, SoLuong, ThanhTien) VALUES (N'I84N', N'I84A', N'HOP', 2, 120000), (N'I84N', N'I84A', N'CAI', 5, 30000);
INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, SiLe, Huy, NgayLap, MaKho) VALUES (N'I84H', N'HD84', N'HDBH', 0, 0, GETDATE(), N'I37K');
INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, MaDVT, MaKho, SoLuong, Huy) VALUES (N'I84H', N'I84A', N'HOP', N'I37K', 1, 0)");
            // 2 × 10 + 5 − 1 × 10 = 15 CAI. Adding the raw quantities would give 2 + 5 − 1 = 6.
            var stock = Db.FetchTable("S10S_BC_TonKho", "@MaKho", SqlDbType.NVarChar, "I37K", "@MaHang", SqlDbType.NVarChar, "I84A");
            Assert.Equal(15m, Convert.ToDecimal(stock.Rows.Cast<DataRow>().Single()["SLTon"]));
            // The same on hand on the wholesale screen's stock badge and in "Tồn kho tức thời".
            Assert.Equal(15, EvteRo.Pos_BanHang.PosBanHang.GetSLTonKhoHienTai("I84A", "I37K"));
            // The on-hand figure is read from the SLDK column for today's date, warehouse I37K and
            // goods I84A.
            var onhand = EvteRo.Pos_BaoCao.S10_OnhandData.FetchOnhand(DateTime.Now, "I37K", "I84A", false, false, false, false, true, false, "v", "");
            Assert.Equal(15m, Convert.ToDecimal(onhand.Rows.Cast<DataRow>().Single()["SLDK"]));
        }

        // A wholesale price list saved on its screen today (TuNgay holds the time of the
        // save) shows in "B.kê Bảng giá sỉ", which lists up to today.
        [Fact]
        public void APriceListMadeTodayShowsInItsList()
        {
            Start();
            string maBG;
            // The price-list screen is constructed for LoaiBangGia.Si.
            using (var form = new EvteRo.Pos_DanhMuc.S00F_BangGia(LoaiBangGia.Si))
            {
                form.Show();
                WaitFor(() => form.Entity?.dtItem != null);
                ((TextEditor)form.Controls.Find("txtTenBG_V", true).Single()).Text = "Giá sỉ 57";
                var line = ((FlatGrid)form.Controls.Find("g", true).Single()).Table.Rows.Add();
                line["MaHang"] = "I37A"; line["MaDVT"] = "CAI"; line["Gia1"] = 10000;
                ((Button)form.Controls.Find("btnF4", true).First()).PerformClick();
                WaitFor(() => form.Entity.IsViewMode);
                // After the save, the entity's ID1 is the MaBG the list shows.
                maBG = form.Entity.ID1;
            }
            using (var list = (SydaraFormBangKe)MenuForms.Get("lblS209_DSBangGiaSi", "S00F_BK_BangGia_Si"))
            {
                list.Show();
                WaitFor(() => (list.g.Table?.Rows.Count ?? 0) > 0);
                Assert.Contains(maBG, list.g.Table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["MaBG"])));
            }
        }

        // "Cập nhật giá gần nhất" on "B.kê Bảng giá sỉ" gives a line the latest wholesale
        // price of its own unit: I95A sold at 12,000 a CAI, then at 110,000 a HOP, takes 12,000 on
        // its CAI line.
        [Fact]
        public void TheLatestPriceUpdateTakesThePriceInTheLinesUnit()
        {
            Start();
            // Price list I95BG holds I95A at 10,000 a CAI. The sales book has 12,000 a CAI two
            // days ago and 110,000 a HOP yesterday. The latest price of any unit is therefore the
            // HOP one, which the CAI line must not take.
            Db.ExecNonQuery(@"DELETE FROM S10T_SoHangHoa WHERE MaBienThe = N'I95A'; DELETE FROM S00T_DMGiaBan_Item WHERE MaBG = N'I95BG'; DELETE FROM S00T_DMGiaBan_Info WHERE MaBG = N'I95BG';
INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung, Huy) VALUES (N'I95BG', N'Giá sỉ 95', N'0', 1, 0);
INSERT INTO S00T_DMGiaBan_Item (MaBG, MaHang, MaDVT, Gia1) VALUES (N'I95BG', N'I95A', N'CAI', 10000);
INSERT INTO S10T_SoHangHoa (LoaiCT, NgayLap, MaHang, MaBienThe, DVT, Gia) VALUES (N'HDBH', DATEADD(day, -2, GETDATE()), N'I95A', N'I95A', N'CAI', 12000), (N'HDBH', DATEADD(day, -1, GETDATE()), N'I95A', N'I95A', N'HOP', 110000)");
            // The list is built from the BkGiaSiLoader type and its MenuFormAttribute.
            var list = (SydaraBangKe)BaseFormLoader.NewForm(typeof(EvteRo.Modules.BkGiaSiLoader), typeof(EvteRo.Modules.BkGiaSiLoader).GetCustomAttribute<MenuFormAttribute>());
            list.Show();
            list.BtnF6Click();
            // After BtnF6Click, the wait runs until I95BG's row is in the grid.
            WaitFor(() => list.g.Table != null && list.g.Table.Select("MaBG = 'I95BG'").Length > 0);
            // The current cell is set on I95BG's row so the action runs for that price list. A
            // visible cell is chosen because DataGridView does not accept a hidden cell as
            // current.
            list.g.CurrentCell = list.g.Rows.Cast<DataGridViewRow>().First(r => Equals(list.g.GetDataRow(r.Index)?["MaBG"], "I95BG")).Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            // The timer ticks every 200 ms on the UI thread while the action runs. It answers each
            // open FlatMessageBox with OK, copying them to a list first because setting
            // DialogResult closes the box.
            var ok = new Timer { Interval = 200 };
            ok.Tick += (s, e) => { foreach (var box in Application.OpenForms.OfType<PrineVo.Controls.FlatMessageBox>().ToList()) box.DialogResult = DialogResult.OK; };
            ok.Start();
            // The action is looked up by its caption. The finally block stops the timer and closes
            // the list even if the action throws.
            try { list.Adapter.Events["Cập nhật giá gần nhất"].Action(ActionArgs.Form(list).Build()); }
            finally { ok.Stop(); list.Close(); }
            // The CAI line must take 12,000, the CAI price, and not the later 110,000 HOP price.
            Assert.Equal(12000m, Convert.ToDecimal(Db.QueryScalar("SELECT Gia1 FROM S00T_DMGiaBan_Item WHERE MaBG = N'I95BG'")));
        }

        // The stock card's invoice row (LoaiCT HDBH, the invoice's ID1) drills down through
        // the provider's HDBH handler (BanHang_HDBanSi), which opens S04F_HoaDonBanSiV2: it shows the
        // saved invoice's customer and lines.
        [Fact]
        public void TheInvoiceRowsDrillDownOpensTheSavedInvoice()
        {
            Start();
            // Invoice I50H is seeded straight into the tables: customer I50KH and one line of 5 of
            // I37A at 12,000.
            Db.ExecNonQuery(@"DELETE FROM S04T_HOADONBAN_ITEM WHERE ID1 = N'I50H'; DELETE FROM S04T_HOADONBAN_INFO WHERE ID1 = N'I50H';
IF NOT EXISTS (SELECT 1 FROM S00T_KhachHang WHERE MaKH = N'I50KH') INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH) VALUES (N'I50KH', N'Khách 50', 4, 1);
INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, SiLe, Huy, NgayLap, MaKH, MaKho, TienHang, TongTien) VALUES (N'I50H', N'HD50', N'HDBH', 0, 0, GETDATE(), N'I50KH', N'I37K', 60000, 60000);
INSERT INTO S04T_HOADONBAN_ITEM (ID1, RowOrder, MaHang, MaBienThe, MaDVT, MaKho, SoLuong, GiaBan, TienHang, ThanhTien, Huy) VALUES (N'I50H', 1, N'I37A', N'I37A', N'CAI', N'I37K', 5, 12000, 60000, 60000, 0)");
            // The HDBH handler takes the invoice's ID1 and returns the form, which is cast to
            // S04F_HoaDonBanSiV2.
            using (var form = (EvteRo.BanHang.S04F_HoaDonBanSiV2)EvteRo.Modules.PosChungTuProvider.BanHang_HDBanSi("I50H"))
            {
                form.Show();
                WaitFor(() => form.Entity?.dtItem?.Rows.Count > 0);
                Assert.Equal("I50KH", Convert.ToString(form.cboMaKH.SelectedValue));
                Assert.Equal(new[] { 5m }, form.Entity.dtItem.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["SoLuong"])));
            }
        }

        // A deposit of 200,000 on a purchase order whose line is 1,000,000 less a 100,000 discount
        // plus 90,000 tax (990,000) leaves 790,000 to pay, the figure its header saves.
        [Fact]
        public void APurchaseOrdersDepositComesOffItsDiscountedTotal()
        {
            Start();
            using (var form = Open<S03F_DonDatHangMua>())
            {
                WaitFor(() => form.g.Table?.Columns.Contains("ThanhTien") == true);
                var line = form.g.Table.Rows.Add();
                // 1,000,000 − 100,000 + 90,000 = 990,000 is entered as the line's ThanhTien.
                line["TienHang"] = 1000000m; line["TienCK"] = 100000m; line["TienVAT"] = 90000m; line["ThanhTien"] = 990000m;
                // TinhTongTien totals the line into the header before the deposit is entered.
                typeof(S03F_DonDatHangMua).GetMethod("TinhTongTien", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                ((SydaraNumber)typeof(S03F_DonDatHangMua).GetField("txtTienCoc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).NumValue = 200000;
                // The deposit box is a non-public field. Setting NumValue does not raise its
                // event, so txtTienCoc_Validated is invoked afterwards.
                typeof(S03F_DonDatHangMua).GetMethod("txtTienCoc_Validated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                // ApplyControlsThenCalculate runs on the entity with the form. The header then
                // reads 990,000 − 200,000 = 790,000.
                typeof(PrineVo.FormExtensions.FormChungTuEntity).GetMethod("ApplyControlsThenCalculate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.Entity, new object[] { form });
                Assert.Equal(790000m, Convert.ToDecimal(form.Entity.dtInfo.Rows[0]["TongTien"]));
            }
        }

        // "Copy" on a transfer of its list (B.kê Chuyển kho) opens a new transfer with its lines, so
        // Lưu adds a second one and the first keeps its note (it was opened for edit).
        [Fact]
        public void ACopiedTransferSavesAsANewOne()
        {
            Start();
            // Every transfer header into I37T is deleted. Transfer I37PCK, from I37K to I37T with
            // note "gốc" and 5 of I37A, is then seeded.
            Db.ExecNonQuery(@"IF NOT EXISTS (SELECT 1 FROM S00T_DMKho WHERE MaKho = N'I37T') INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'I37T', N'Kho nhận 37');
DELETE FROM S01T_PhieuNXCKho_INFO WHERE KhoNhap = N'I37T';
INSERT INTO S01T_PhieuNXCKho_INFO (ID1, ID2, LoaiCT, LoaiNX, NgayLap, NgayHT, KhoXuat, KhoNhap, GhiChu, Huy, KhoaSo) VALUES (N'I37PCK', N'PCK-I37', N'PCK', 2, GETDATE(), GETDATE(), N'I37K', N'I37T', N'gốc', 0, 0);
INSERT INTO S01T_PhieuNXCKho_ITEM (ID1, RowOrder, LoaiNX, MaHang, MaBienThe, MaDVT, MaKho, MaKhoX, MaKhoN, SoLuong, Huy) VALUES (N'I37PCK', 1, 2, N'I37A', N'I37A', N'CAI', N'I37K', N'I37K', N'I37T', 5, 0)");
            // A one-row table with the transfer's ID1 and ID2 plays the list's grid.
            var list = new DataTable();
            list.Columns.Add("ID1"); list.Columns.Add("ID2");
            list.Rows.Add("I37PCK", "PCK-I37");
            var grid = new AdaGrid { DataSource = list };
            // The current row is set to Rows.Fixed before OnCopyForm reads the grid.
            grid.Row = grid.Rows.Fixed;
            var copy = typeof(EvteRo.PosKho.BkPhieuChuyenKhoAdapter).GetMethod("OnCopyForm", BindingFlags.NonPublic | BindingFlags.Instance);
            // The non-public OnCopyForm runs on a new adapter with only the grid in its ActionArgs
            // and returns the transfer form.
            using (var form = (S01F_PhieuChuyenKho)copy.Invoke(new EvteRo.PosKho.BkPhieuChuyenKhoAdapter(), new object[] { new ActionArgs { g = grid } }))
            {
                form.Show();
                WaitFor(() => form.Entity.dtItem?.Rows.Count > 0);
                ((Button)form.Controls.Find("btnF4", true).First()).PerformClick();
                WaitFor(() => form.Entity.IsViewMode);
            }
            // The source transfer keeps its note "gốc".
            Assert.Equal("gốc", Db.QueryScalar("SELECT GhiChu FROM S01T_PhieuNXCKho_INFO WHERE ID1 = N'I37PCK'"));
            // Two PCK transfers into I37T are expected: I37PCK and the copy that was just saved.
            Assert.Equal(2, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM S01T_PhieuNXCKho_INFO WHERE KhoNhap = N'I37T' AND LoaiCT = N'PCK'")));
        }
    }
}
