/*
 * Opens catalog lists and report screens over a freshly migrated database and checks what they
 * load and which filters they expose. Each database test runs Start, seeds its rows with direct
 * SQL, then shows a list through OpenList. OpenList waits for the grid's rows and confirms that
 * the loader pages remotely. Report screens are never shown; their filter panels are readied on
 * demand with EnsureFilterPanelReady before a filter control is looked up by name. The last test
 * parses a report definition from one in-memory row and needs no database.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvteRo.DanhMuc;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The screens built from the left-out copies: the goods, partner and staff lists page on the
    // server (their *_Paged stores) and set their flat grid in OnFlatGridOptions; the report screens
    // and the VIP card list describe their filters in BuildFilterDefinition.
    [Collection("StandIn")]
    public class ListAndReportScreensTests
    {
        /// <summary>
        /// Runs migration, admin login, the POS view provider and module loading, in that order,
        /// before any screen is created.
        /// </summary>
        static void Start()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
        }

        /// <summary>
        /// The form must derive from SydaraBangKe or the cast throws. The loop pumps messages until
        /// the grid has rows or 15 seconds pass, and RemotePaging is checked only after that wait.
        /// </summary>
        static FlatGrid OpenList(BangKeLoader loader, Form form)
        {
            form.Show();
            var g = ((SydaraBangKe)form).g;
            for (var until = DateTime.Now.AddSeconds(15); g.RowCount == 0 && DateTime.Now < until;)
                Application.DoEvents();
            Assert.True(loader.Report.RemotePaging);
            return g;
        }

        [Fact]
        public void TheCatalogListsLoadTheirPagedStoresIntoTheirGridOptions()
        {
            Start();
            // Both tables are emptied, so the rows seeded below are their whole contents.
            Db.ExecNonQuery("DELETE FROM S00T_HangHoa; DELETE FROM S00T_KhachHang");
            Db.ExecNonQuery("INSERT INTO S00T_HangHoa (MaHang, TenHang_V, NhomHang) VALUES (N'H1', N'Trà', N'N1'), (N'H2', N'Bánh', N'N2')");
            Db.ExecNonQuery("INSERT INTO S00T_KhachHang (MaKH, TenKH_V, NhomKH, LoaiKH, IsKH) VALUES (N'K1', N'An', N'G1', 4, 1)");
            // Staff share S00T_KhachHang with customers, flagged IsNV instead of IsKH; the staff
            // list is expected to return this row under MaNV.
            Db.ExecNonQuery("INSERT INTO S00T_KhachHang (MaKH, TenKH_V, MaBoPhan, LoaiKH, IsNV) VALUES (N'V1', N'Ba', N'B1', 1, 1)");

            var goods = new BkHangHoaLoader();
            using (var form = goods.CreateForm())
            {
                var g = OpenList(goods, form);
                // The codes are sorted before comparing, so the assertion does not depend on the
                // order the paged store returns.
                Assert.Equal(new[] { "H1", "H2" }, g.Table.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["MaHang"]).OrderBy(x => x));
                Assert.Equal("MaHang", g.ColID);
                Assert.Equal(new[] { "NhomHang" }, g.GroupCols);
            }
            var partners = new BkKhachHangLoader();
            using (var form = partners.CreateForm())
            {
                var g = OpenList(partners, form);
                // Row 0 must be the customer K1, not V1, the staff row in the same table.
                Assert.Equal("K1", g.Table.Rows[0]["MaKH"]);
                Assert.Equal(new[] { "MaKH", "TenKH_V" }, g.FilterColumns());
            }
            var staff = new BkNhanVienLoader();
            using (var form = staff.CreateForm())
            {
                var g = OpenList(staff, form);
                Assert.Equal("V1", g.Table.Rows[0]["MaNV"]);
                Assert.Equal(new[] { "MaBoPhan" }, g.GroupCols);
            }
        }

        // A customer deleted on its list (the soft delete sets SuDung 0) leaves "Xem khách hàng: Đang
        // sử dụng" and is listed under "Đã xóa": the list's procedure chooses the rows by SuDung.
        [Fact]
        public void ADeletedCustomerLeavesTheListAndIsShownUnderDeleted()
        {
            Start();
            Db.ExecNonQuery("DELETE FROM S00T_KhachHang");
            Db.ExecNonQuery("INSERT INTO S00T_KhachHang (MaKH, TenKH_V, NhomKH, LoaiKH, IsKH) VALUES (N'KH01', N'An', N'G1', 4, 1), (N'KH02', N'Bình', N'G1', 4, 1)");
            // The customer is deleted before the list opens, so the list's first load already
            // reflects the deletion.
            EvteRo.DanhMucs.KhachHangDelete("KH02");
            var partners = new BkKhachHangLoader();
            using (var form = partners.CreateForm())
            {
                var g = OpenList(partners, form);
                // Joins the grid's MaKH values with commas, so "KH01" alone means exactly one row
                // is listed.
                string Codes() => string.Join(",", g.Table.Rows.Cast<System.Data.DataRow>().Select(r => r["MaKH"]));
                Assert.Equal("KH01", Codes());
                ((SearchComboBox)((SydaraBangKe)form).GetFilterControl("SuDung")).SelectedValue = "0";
                ((SydaraBangKe)form).BtnF6Click();
                for (var until = DateTime.Now.AddSeconds(15); Codes() != "KH02" && DateTime.Now < until;)
                    Application.DoEvents();
                Assert.Equal("KH02", Codes());
            }
        }

        [Fact]
        public void TheReportScreensAndTheVipCardListDescribeTheirFilters()
        {
            Start();
            // Each form is disposed after its names are checked, and every name must find a
            // control, not null.
            void Check(Func<Control, string, Control> find, Form form, params string[] names)
            {
                using (form) Assert.All(names, n => Assert.NotNull(find(form, n)));
            }
            // These forms are never shown, so the filter panel is readied explicitly before
            // GetFilterControl.
            Control Report(Control f, string n) { var r = (SydaraFormBaoCao)f; r.EnsureFilterPanelReady(); return r.GetFilterControl(n); }
            Check(Report, new EvteRo.Pos_BaoCao.S10F_BC_CongNoPhaiThuChiTietHH(), "MaKH");
            Check(Report, new EvteRo.Pos_BaoCao.S10F_BC_NTP_XNVL(), "MaKho", "MaHang");
            Check(Report, new EvteRo.Pos_BaoCao.S10F_BC_THChiPhiCuaDNTT(), "MaPhi");
            Check(Report, new EvteRo.Pos_BaoCao.S10F_BC_TonKho_lotDate(), "IDLot", "MaKho", "MaHang");
            // The VIP card list is a SydaraBangKe, not a report form, so it gets its own lookup
            // with the same two steps.
            Check((f, n) => { var b = (SydaraBangKe)f; b.EnsureFilterPanelReady(); return b.GetFilterControl(n); },
                new EvteRo.Pos_KhuyenMai.S07F_BK_TheVip(), "LoaiThe", "TenKH", "DienThoai", "SuDung");
        }

        // A stored report's grand-total setting ("Các cột để Sum") lists its columns separated by commas.
        [Fact]
        public void AStoredReportSumsEachColumnOfItsGrandTotal()
        {
            // A one-row table with only the GridGrantTotalSumOn column is enough for
            // ReportDef.Parse here.
            var row = new System.Data.DataTable();
            row.Columns.Add(TalriRo.tblsys_Param.GridGrantTotalSumOn);
            // The space after the comma has to be trimmed: the expected keys are "SoLuong" and
            // "ThanhTien", not " ThanhTien".
            row.Rows.Add("SoLuong, ThanhTien");
            var def = PrineVo.Reports.ReportDef.Parse(row.Rows[0]);
            // The keys are sorted, so the check ignores the order of AggCols.
            Assert.Equal(new[] { "SoLuong", "ThanhTien" }, def.AggCols.Keys.OrderBy(k => k));
        }
    }
}
