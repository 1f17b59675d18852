using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo;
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
    // Sales jobs as a user does them: copying a wholesale invoice, the prices of a new invoice, the
    // retail screen's price list, the sales order's date, the return's posting, the profit report,
    // the home overview, the order progress report and the service invoice's buyer. Codes start
    // with SJ so the rows stay apart from the other tests' rows in the shared database.
    [Collection("StandIn")]
    public class SalesJobsTests
    {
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

        static T Open<T>() where T : Form
        {
            var type = typeof(T);
            var form = (T)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>());
            form.Show();
            return form;
        }

        static void Pump(Func<bool> done, int seconds = 15)
        {
            for (var until = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        static void Catalog()
        {
            Db.ExecNonQuery("DELETE FROM S00T_KhachHang WHERE MaKH = N'SJKH1'");
            Db.ExecNonQuery("INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH) VALUES (N'SJKH1', N'Khách SJ', 4, 1)");
            Db.ExecNonQuery("DELETE FROM S00T_DMKho WHERE MaKho = N'SJK'");
            Db.ExecNonQuery("INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'SJK', N'Kho SJ')");
            Db.ExecNonQuery("DELETE FROM S00T_HangHoa WHERE MaHang LIKE N'SJ%'");
            Db.ExecNonQuery("INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'SJA', N'Hàng SJ A', N'Cai'), (N'SJB', N'Hàng SJ B', N'Cai')");
        }

        // A new sales order takes today as its completion date ("Ngày HT"), which the save requires,
        // and saves with two lines added through the scan box, priced by the goods lookup's row; each
        // saved line carries its price as GiaBan, which an invoice made from the order takes.
        [Fact]
        public void ANewSalesOrderHasTodayAsItsCompletionDateAndSaves()
        {
            Start();
            Catalog();
            string id1;
            using (var form = Open<S04F_DonDatHangBan>())
            {
                Pump(() => form.Entity?.dtItem?.Columns.Count > 0);
                Pump(() => false, 2);
                Assert.False(form.dtpNgayHT.IsEmpty);
                Assert.Equal(DateTime.Today, form.dtpNgayHT.Value.Date);

                form.cboMaKH.SelectedValue = "SJKH1";
                form.cboMaKho.SelectedValue = "SJK";
                var goods = new DataTable();
                foreach (var c in new[] { "Code", "MaHang", "Name", "DVT" }) goods.Columns.Add(c);
                goods.Columns.Add("GiaBanSi", typeof(double));
                var scanned = typeof(S04F_DonDatHangBan).GetMethod("cbBarcode_aaItemSelected", BindingFlags.Instance | BindingFlags.NonPublic);
                scanned.Invoke(form, new object[] { goods.Rows.Add("SJA", "SJA", "Hàng SJ A", "Cai", 100000d) });
                scanned.Invoke(form, new object[] { goods.Rows.Add("SJB", "SJB", "Hàng SJ B", "Cai", 150000d) });
                ((Button)form.Controls.Find("btnF4", true).Single()).PerformClick();
                Pump(() => form.Entity.IsViewMode);
                id1 = form.Entity.ID1;
            }
            Assert.Equal(DateTime.Today, Convert.ToDateTime(Db.QueryScalar("SELECT NgayHT FROM S04T_DonDatHangBan_INFO WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, id1)).Date);
            Assert.Equal(250000m, Convert.ToDecimal(Db.QueryScalar("SELECT SUM(GiaBan) FROM S04T_DonDatHangBan_ITEM WHERE ID1 = @ID1 AND Huy = 0", "@ID1", SqlDbType.NVarChar, id1)));
        }

        // A reopened sales order shows a line's unit in ĐVT (TenDVT, where the unit list sits).
        [Fact]
        public void AReopenedSalesOrderShowsTheLinesUnit()
        {
            Start();
            Db.ExecNonQuery(@"DELETE FROM S04T_DonDatHangBan_ITEM WHERE ID1 = N'SJ84';
IF NOT EXISTS (SELECT 1 FROM S00T_DonViTinh WHERE MaDVT = N'SJHOP') INSERT INTO S00T_DonViTinh (MaDVT, TenDVT) VALUES (N'SJHOP', N'Hộp SJ');
INSERT INTO S04T_DonDatHangBan_ITEM (ID1, MaHang, MaDVT, SoLuong, Huy) VALUES (N'SJ84', N'SJA', N'SJHOP', 1, 0)");
            var order = new DonHangBanEntity("SJ84", false);
            order.LoadItemAction();
            Assert.Equal("Hộp SJ", order.dtItem.Rows[0]["TenDVT"]);
        }

        // Picking the buyer ("Người mua") of a service invoice fills the debtor ("Người nợ"), which
        // the save checks: a customer without a debtor of its own owes the invoice itself.
        [Fact]
        public void AServiceInvoicesBuyerBecomesItsDebtor()
        {
            Start();
            Catalog();
            using (var form = Open<S04F_HoaDonDichVu>())
            {
                Pump(() => form.Entity?.dtItem?.Columns.Count > 0);
                form.cboMaKH2.SelectedValue = "SJKH1";
                Pump(() => form.cboMaKH.SelectedRow != null, 5);
                Assert.Equal("SJKH1", form.cboMaKH.SelectedValue);
                var check = (string)typeof(S04F_HoaDonDichVu).GetMethod("CheckDataBeforeSave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
                Assert.DoesNotContain("Chưa chọn người mua", check);
            }
        }

        // Once an amount has been received on a service invoice, editing it keeps its debtor
        // ("Người nợ") locked: picking another buyer leaves the debtor as it is.
        [Fact]
        public void APaidServiceInvoicesDebtorStaysWhenTheBuyerChanges()
        {
            Start();
            Catalog();
            Db.ExecNonQuery(@"DELETE FROM S04T_HOADONBAN_INFO WHERE ID1 = N'SJDV1'; DELETE FROM S10T_CongNoCT_PhaiThu WHERE ID1 = N'SJDV1';
DELETE FROM S00T_KhachHang WHERE MaKH = N'SJKH2'; INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH) VALUES (N'SJKH2', N'Khách SJ 2', 4, 1);
INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, NgayLap, MaKH, MaKH2, MaKho, TongTien, Huy) VALUES (N'SJDV1', N'DV-SJ-1', N'HDS', GETDATE(), N'SJKH1', N'SJKH1', N'SJK', 300000, 0);
INSERT INTO S10T_CongNoCT_PhaiThu (ID1, ID2, MaKH, TongThanhToan, TienDaTra, TienConNo) VALUES (N'SJDV1', N'DV-SJ-1', N'SJKH1', 300000, 100000, 200000)");
            using (var form = new S04F_HoaDonDichVu("SJDV1", false))
            {
                form.Show();
                Pump(() => form.Entity?.dtItem != null && form.cboMaKH.SelectedValue == "SJKH1");
                if (form.Entity.IsViewMode) ((Button)form.Controls.Find("btnF2", true).Single()).PerformClick();
                Pump(() => !form.cboMaKH.Enabled);
                Assert.False(form.cboMaKH.Enabled);
                form.cboMaKH2.SelectedValue = "SJKH2";
                Pump(() => form.cboMaKH2.SelectedRow != null, 5);
                Assert.Equal("SJKH1", form.cboMaKH.SelectedValue);
            }
        }

        // The repair screen ("Màn hình sửa chữa") opens with its right-hand header (both boxes on
        // NgayLap: the date and the time) and its line grid.
        [Fact]
        public void TheRepairScreenOpensWithItsHeaderAndLines()
        {
            Start();
            using (var form = Open<S04F_HoaDonSuaChua>())
            {
                Pump(() => form.g.Columns.Count > 0);
                Assert.NotNull(form.dtpNgayLap);
                Assert.NotNull(form.dtpGioLap);
                Assert.Contains("MaHang", form.g.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
            }
        }

        // With several currencies (QLDaTienTe) a new wholesale invoice opens in the base currency
        // (DongTienNguyenTe, VND), not in the first of the list (USD).
        [Fact]
        public void ANewInvoiceOpensInTheBaseCurrency()
        {
            Start();
            Db.ExecNonQuery("DELETE FROM S00T_HeThong WHERE MaTS = N'QLDaTienTe'; INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (N'QLDaTienTe', N'1')");
            ThamSoHeThong.ClearCache();
            try
            {
                using (var form = Open<S04F_HoaDonBanSi>())
                {
                    Pump(() => !string.IsNullOrEmpty(form.cboMaTien.SelectedValue));
                    Assert.Equal("VND", form.cboMaTien.SelectedValue);
                }
            }
            finally
            {
                Db.ExecNonQuery("DELETE FROM S00T_HeThong WHERE MaTS = N'QLDaTienTe'");
                ThamSoHeThong.ClearCache();
            }
        }

        // The profit detail (AR_RP_Detail type 2, "BC Lãi lỗ chi tiết bán hàng") takes the order's
        // discount spread on the lines (TienCK2) off the profit: 100,000 + 150,000 less 5% =
        // 237,500, not 250,000.
        [Fact]
        public void TheProfitReportTakesTheOrderDiscountOff()
        {
            Start();
            Db.ExecNonQuery("DELETE FROM S04T_HOADONBAN_ITEM WHERE ID1 = N'SJLE1'");
            Db.ExecNonQuery("DELETE FROM S04T_HOADONBAN_INFO WHERE ID1 = N'SJLE1'");
            Db.ExecNonQuery("INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, SiLe, MaKH, NgayLap, TienHang, TienCK, TongTien) VALUES (N'SJLE1', N'HDBLe-SJ1', N'HDBLe', 1, N'KhachLe', @Ngay, 250000, 12500, 237500)",
                "@Ngay", SqlDbType.DateTime, DateTime.Today);
            Db.ExecNonQuery("INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, SoLuong, GiaBan, TienHang, TienCK, TienCK2, ThanhTien) VALUES (N'SJLE1', N'SJA', 1, 100000, 100000, 0, 5000, 100000), (N'SJLE1', N'SJB', 1, 150000, 150000, 0, 7500, 150000)");
            var rows = Db.FetchTable("AR_RP_Detail", "@TuNgay", SqlDbType.DateTime, DateTime.Today, "@DenNgay", SqlDbType.DateTime, DateTime.Today, "@type", SqlDbType.Int, 2)
                .Rows.Cast<DataRow>().Where(r => Equals(r["ID1"], "SJLE1")).ToList();
            Assert.Equal(2, rows.Count);
            Assert.Equal(237500m, rows.Sum(r => Convert.ToDecimal(r["LaiLo"])));
        }

        // An invoice made from a sales order ("Tìm đơn hàng" → "Chọn phiếu") for part of it saves,
        // and the order progress report ("BC Tình hình thực hiện Đơn hàng bán") shows what is
        // invoiced and what is left: 5 ordered, 2 invoiced, 3 left.
        [Fact]
        public void APartInvoicedOrderShowsInTheOrderProgressReport()
        {
            Start();
            Catalog();
            Db.ExecNonQuery("DELETE FROM S04T_DonDatHangBan_ITEM WHERE ID1 = N'SJDH1'");
            Db.ExecNonQuery("DELETE FROM S04T_DonDatHangBan_INFO WHERE ID1 = N'SJDH1'");
            Db.ExecNonQuery("INSERT INTO S04T_DonDatHangBan_INFO (ID1, ID2, MaKH, MaKho, NgayLap) VALUES (N'SJDH1', N'DHB-SJ1', N'SJKH1', N'SJK', @Ngay)",
                "@Ngay", SqlDbType.DateTime, DateTime.Today);
            Db.ExecNonQuery("INSERT INTO S04T_DonDatHangBan_ITEM (ID1, RowOrder, MaHang, MaDVT, SoLuong, GiaBan, TienHang, ThanhTien) VALUES (N'SJDH1', 1, N'SJA', N'Cai', 5, 100000, 500000, 500000)");
            using (var form = new S04F_HoaDonBanSi())
            {
                form.Show();
                Pump(() => form.Entity?.dtItem?.Columns.Count > 0);
                var info = Db.FetchTable("S04S_GetDonDatHangBanInfo", "@ID1", SqlDbType.NVarChar, "SJDH1");
                var items = Db.FetchTable("S04S_GetDonDatHangBanItem", "@ID1", SqlDbType.NVarChar, "SJDH1", "@lang", SqlDbType.NVarChar, "v", "@type", SqlDbType.Int, 0);
                var ctx = new SearchContext { ID1 = "SJDH1", ID2 = "DHB-SJ1", dtInfo = info, dtItem = items,
                    rowsInfo = info.Rows.Cast<DataRow>().ToList(), rowsItem = items.Rows.Cast<DataRow>().ToList() };
                typeof(S04F_HoaDonBanSi).GetMethod("frmDDH_SelectItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { ctx });
                var line = form.Entity.dtItem.Rows.Cast<DataRow>().Single();
                line["SoLuong"] = 2; line["TienHang"] = 200000; line["ThanhTien"] = 200000;
                ((Button)form.Controls.Find("btnF4", true).Single()).PerformClick();
                Pump(() => form.Entity.IsViewMode);
            }
            var row = Db.FetchTable("S10S_BC_TinhHinhTH_DonHangBan", "@TuNgay", SqlDbType.DateTime, DateTime.Today, "@DenNgay", SqlDbType.DateTime, DateTime.Today,
                "@MaDDH", SqlDbType.NVarChar, "DHB-SJ1", "@Type", SqlDbType.Int, 0).Rows.Cast<DataRow>().Single();
            Assert.Equal(2m, Convert.ToDecimal(row["SoLuongHDB"]));
            Assert.Equal(3m, Convert.ToDecimal(row["SoLuongCL"]));
        }

        // "Copy" on the wholesale invoice list (BkHoaDonSiAdapter → PosForm.BanHang_HDBanSi(ID1,
        // true)) opens a new invoice with its own ID and the original's lines, so its save adds an
        // invoice instead of writing over the original.
        [Fact]
        public void ACopiedInvoiceOpensAsANewInvoiceWithTheLines()
        {
            Start();
            Catalog();
            Db.ExecNonQuery("DELETE FROM S04T_HOADONBAN_ITEM WHERE ID1 = N'SJHD1'");
            Db.ExecNonQuery("DELETE FROM S04T_HOADONBAN_INFO WHERE ID1 = N'SJHD1'");
            Db.ExecNonQuery("INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, SiLe, MaKH, MaKho, NgayLap, TienHang, TongTien) VALUES (N'SJHD1', N'HDBH-SJ1', N'HDBH', 0, N'SJKH1', N'SJK', @Ngay, 350000, 350000)",
                "@Ngay", SqlDbType.DateTime, DateTime.Today);
            Db.ExecNonQuery("INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, MaDVT, MaKho, SoLuong, GiaBan, TienHang, ThanhTien) VALUES (N'SJHD1', N'SJA', N'Cai', N'SJK', 2, 100000, 200000, 200000), (N'SJHD1', N'SJB', N'Cai', N'SJK', 1, 150000, 150000, 150000)");
            using (var form = (S04F_HoaDonBanSi)PosForm.BanHang_HDBanSi("SJHD1", true))
            {
                form.Show();
                Pump(() => form.Entity?.dtItem?.Rows.Count > 0);
                Assert.True(form.Entity.IsNewMode);
                Assert.NotEqual("SJHD1", form.Entity.ID1);
                var lines = form.Entity.dtItem.Rows.Cast<DataRow>().ToList();
                Assert.Equal(350000m, lines.Sum(r => Convert.ToDecimal(r["ThanhTien"])));
                Assert.All(lines, r => Assert.Equal(form.Entity.ID1, r["ID1"]));
            }
        }

        // The retail screen (V2) prices goods from the default retail list ("Bảng giá bán lẻ
        // chuẩn"), not from the default wholesale list.
        [Fact]
        public void TheRetailScreenTakesTheRetailListsPrices()
        {
            Start();
            Catalog();
            Db.ExecNonQuery("UPDATE S00T_DMGiaBan_Info SET MaBGMacDinh = 0");
            Db.ExecNonQuery("DELETE FROM S00T_DMGiaBan_Info WHERE MaBG IN (N'SJBGS', N'SJBGL')");
            Db.ExecNonQuery("DELETE FROM S00T_DMGiaBan_Item WHERE MaBG IN (N'SJBGS', N'SJBGL')");
            Db.ExecNonQuery("INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung, MaBGMacDinh) VALUES (N'SJBGS', N'Sỉ SJ', N'0', 1, 1), (N'SJBGL', N'Lẻ SJ', N'1', 1, 1)");
            Db.ExecNonQuery("INSERT INTO S00T_DMGiaBan_Item (MaBG, MaHang, MaDVT, Gia1) VALUES (N'SJBGS', N'SJA', N'Cai', 100000), (N'SJBGL', N'SJA', N'Cai', 120000)");
            Db.ExecNonQuery("DELETE FROM S00T_HangHoa_DVT WHERE MaHang = N'SJA'");
            Db.ExecNonQuery("INSERT INTO S00T_HangHoa_DVT (MaHang, MaDVT, HeSoQD, CoBan) VALUES (N'SJA', N'Cai', 1, 1)");
            EvteRo.DataSync.SyncGiaInfo.Self.Collection.DeleteAll();
            EvteRo.DataSync.SyncGiaInfo.Self.Sync(null);

            var found = EvteRo.BanHang.BanLeV2.BanLeV2Data.SearchProducts("SJA", "", 0, 10, false, out _);
            var row = found.Rows.Cast<DataRow>().Single(r => Equals(r["Code"], "SJA"));
            Assert.Equal("SJBGL", row["MaBG"]);
            Assert.Equal(120000m, Convert.ToDecimal(row["GiaBanSi"]));
        }

        // After the POS's "⋮ → Dùng màn hình bán lẻ cũ" the menu's "Màn hình Bán lẻ" opens
        // the older retail screen, whose new invoice of two goods saves with its counter's number
        // (HDBLe…), though its number box takes no typing.
        [Fact]
        public void TheOlderRetailScreenSavesANewInvoiceWithItsCountersNumber()
        {
            Start();
            Catalog();
            UserSetting.Instance.UseBanLeV2 = false; // what "Dùng màn hình bán lẻ cũ" sets
            try
            {
                var loader = typeof(EvteRo.Modules.HoaDonBanLeLoader);
                using (var form = (S04F_HoaDonBanLe)BaseFormLoader.NewForm(loader, loader.GetCustomAttribute<MenuFormAttribute>()))
                {
                    form.Show();
                    Pump(() => form.Entity.IsNewMode && form.Entity.dtItem?.Columns.Count > 0);
                    ((SydaraComboBox)form.Controls.Find("cboMaKho", true).Single()).SelectedValue = "SJK";
                    var goods = new DataTable();
                    foreach (var c in new[] { "Code", "MaHang", "Name", "DVT" }) goods.Columns.Add(c);
                    goods.Columns.Add("GiaBanSi", typeof(double));
                    var picked = typeof(S04F_HoaDonBanLe).GetMethod("sfBarcode_aaItemSelected", BindingFlags.Instance | BindingFlags.NonPublic);
                    ((SydaraNumber)form.Controls.Find("txtSoLuong1", true).Single()).NumValue = 2;
                    picked.Invoke(form, new object[] { goods.Rows.Add("SJA", "SJA", "Hàng SJ A", "Cai", 25000d) });
                    picked.Invoke(form, new object[] { goods.Rows.Add("SJB", "SJB", "Hàng SJ B", "Cai", 35000d) });
                    ((Button)form.Controls.Find("btnF4", true).Single()).PerformClick();
                    Pump(() => form.Entity.IsViewMode);
                    var lines = Db.FetchTable("SELECT h.ID2, i.MaHang, i.SoLuong FROM S04T_HOADONBAN_ITEM i JOIN S04T_HOADONBAN_INFO h ON h.ID1 = i.ID1 WHERE h.ID1 = @ID1 ORDER BY i.MaHang",
                        "@ID1", SqlDbType.NVarChar, form.Entity.ID1).Rows.Cast<DataRow>().ToList();
                    Assert.Equal(new[] { "SJA 2", "SJB 1" }, lines.Select(r => r["MaHang"] + " " + Convert.ToDecimal(r["SoLuong"]).ToString("0")));
                    Assert.All(lines, r => Assert.StartsWith("HDBLe", Convert.ToString(r["ID2"])));
                }
            }
            finally { UserSetting.Instance.UseBanLeV2 = true; }
        }

        // A new database holds the walk-in customer "KhachLe" that the retail screens put on
        // their invoices, so the return of a retail invoice ("Tìm chứng từ" → the invoice) saves under
        // it, with both goods and the return's counter number (KHTraHang…).
        [Fact]
        public void AReturnOfARetailInvoiceSavesUnderTheWalkInCustomer()
        {
            // The shared database may have lost its first-start rows to an earlier test: the first-start script runs again.
            Db.ExecNonQuery("DELETE FROM SchemaVersions WHERE ScriptName LIKE N'%0870_first_start_walkin_customer.sql'");
            Start();
            Catalog();
            Db.ExecNonQuery("DELETE FROM S04T_HOADONBAN_ITEM WHERE ID1 = N'SJLE2'");
            Db.ExecNonQuery("DELETE FROM S04T_HOADONBAN_INFO WHERE ID1 = N'SJLE2'");
            Db.ExecNonQuery("INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, SiLe, MaKH, MaKho, NgayLap, TienHang, TongTien) VALUES (N'SJLE2', N'HDBLe-SJ2', N'HDBLe', 1, N'KhachLe', N'SJK', @Ngay, 60000, 60000)",
                "@Ngay", SqlDbType.DateTime, DateTime.Today);
            Db.ExecNonQuery("INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, MaDVT, MaKho, SoLuong, GiaBan, TienHang, ThanhTien) VALUES (N'SJLE2', N'SJA', N'Cai', N'SJK', 1, 25000, 25000, 25000), (N'SJLE2', N'SJB', N'Cai', N'SJK', 1, 35000, 35000, 35000)");
            using (var form = Open<S04F_PhieuTraHangKH>())
            {
                Pump(() => form.Entity?.dtItem?.Columns.Count > 0);
                form.cboMaKho.SelectedValue = "SJK";
                var info = Db.FetchTable("SELECT * FROM S04T_HOADONBAN_INFO WHERE ID1 = N'SJLE2'");
                var items = Db.FetchTable("S04S_GetHoaDonBanSiItem", "@ID1", SqlDbType.NVarChar, "SJLE2", "@lang", SqlDbType.NVarChar, "v", "@type", SqlDbType.Int, 1);
                var ctx = new SearchContext { ID1 = "SJLE2", ID2 = "HDBLe-SJ2", dtInfo = info, dtItem = items,
                    rowsInfo = info.Rows.Cast<DataRow>().ToList(), rowsItem = items.Rows.Cast<DataRow>().ToList() };
                typeof(S04F_PhieuTraHangKH).GetMethod("frmDDH_SelectItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { ctx });
                ((Button)form.Controls.Find("btnF4", true).Single()).PerformClick();
                Pump(() => form.Entity.IsViewMode);
                var saved = Db.FetchTable("SELECT h.ID2, h.MaKH, i.MaHang FROM S04T_PhieuTraHangKH_ITEM i JOIN S04T_PhieuTraHangKH_INFO h ON h.ID1 = i.ID1 WHERE h.ID1 = @ID1 ORDER BY i.MaHang",
                    "@ID1", SqlDbType.NVarChar, form.Entity.ID1).Rows.Cast<DataRow>().ToList();
                Assert.Equal(new[] { "SJA", "SJB" }, saved.Select(r => Convert.ToString(r["MaHang"])));
                Assert.All(saved, r => Assert.Equal("KhachLe", r["MaKH"]));
                Assert.All(saved, r => Assert.StartsWith("KHTraHang", Convert.ToString(r["ID2"])));
            }
        }

        // "Bán hàng xuất hàng tự động" shows its fill strip (Số dòng tối đa, Nhập tổng tiền,
        // "Xuất hàng theo tổng tiền") in front of the line tabs, and 200,000 in at most 5 lines fills
        // lines that add up to 200,000, which the invoice saves.
        [Fact]
        public void TheAutoFilledInvoiceFillsLinesForTheAmountAndSaves()
        {
            Start();
            Catalog();
            Db.ExecNonQuery("DELETE FROM S00T_DMGiaBan_Item WHERE MaBG = N'SJBGA'; DELETE FROM S00T_DMGiaBan_Info WHERE MaBG = N'SJBGA'");
            Db.ExecNonQuery("INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung) VALUES (N'SJBGA', N'Sỉ SJ A', N'0', 1)");
            Db.ExecNonQuery("INSERT INTO S00T_DMGiaBan_Item (MaBG, MaHang, MaDVT, Gia1) VALUES (N'SJBGA', N'SJA', N'Cai', 10000), (N'SJBGA', N'SJB', N'Cai', 25000)");
            // The fill picks among all goods in use: the other tests' goods sit out while it runs.
            var others = Db.FetchTable("SELECT MaHang FROM S00T_HangHoa WHERE SuDung = 1 AND MaHang NOT LIKE N'SJ%'").Rows.Cast<DataRow>().Select(r => r[0]).ToList();
            void InUse(int suDung) { foreach (var maHang in others) Db.ExecNonQuery("UPDATE S00T_HangHoa SET SuDung = @SuDung WHERE MaHang = @MaHang", "@SuDung", SqlDbType.Int, suDung, "@MaHang", SqlDbType.NVarChar, maHang); }
            InUse(0);
            try { using (var form = Open<EvteRo.PosAll.AutoFill.S04F_HoaDonBanSiAuto>())
            {
                T Find<T>(string name) where T : Control => (T)form.Controls.Find(name, true).Single();
                Pump(() => form.Entity?.dtItem?.Columns.Count > 0);
                form.Size = new System.Drawing.Size(1400, 800); // as the program's tab sizes it
                Pump(() => false, 1);
                var strip = Find<Control>("pnlMore");
                Control hit = form;
                for (var at = strip.PointToScreen(new System.Drawing.Point(10, 10)); hit.GetChildAtPoint(hit.PointToClient(at)) is Control c;) hit = c;
                Assert.True(hit == strip || strip.Contains(hit), "the strip lies under " + hit.Name);

                Find<SydaraComboBox>("cboMaKH").SelectedValue = "SJKH1";
                Pump(() => Find<SydaraComboBox>("cboMaKH").SelectedRow != null, 5);
                Find<SydaraComboBox>("cboMaBG").SelectedValue = "SJBGA";
                Find<SydaraComboBox>("cboMaKho").SelectedValue = "SJK";
                Find<SydaraNumber>("txtSoDong").NumValue = 5;
                Find<SydaraNumber>("txtTongTienInput").NumValue = 200000;
                Find<Button>("btnTaoMaHangTuDong").PerformClick();
                var lines = form.Entity.dtItem.Rows.Cast<DataRow>().ToList();
                Assert.InRange(lines.Count, 2, 5);
                Assert.Equal(200000m, lines.Sum(r => Convert.ToDecimal(r["ThanhTien"])));
                Assert.Equal(200000d, Find<SydaraNumber>("txtTongTien").NumValue);
                Find<Button>("btnF4").PerformClick();
                Pump(() => form.Entity.IsViewMode);
                var saved = Db.FetchTable("SELECT COUNT(*) AS n, SUM(ThanhTien) AS t FROM S04T_HOADONBAN_ITEM WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, form.Entity.ID1).Rows[0];
                Assert.Equal(lines.Count, Convert.ToInt32(saved["n"]));
                Assert.Equal(200000m, Convert.ToDecimal(saved["t"]));
            } }
            finally { InUse(1); }
        }

        // The auto-filled invoice's total is what its lines come to after their discounts:
        // a 100,000 line with 10,000 off totals 90,000.
        [Fact]
        public void TheAutoFilledInvoicesTotalIsLessItsDiscounts()
        {
            Start();
            using (var form = Open<EvteRo.PosAll.AutoFill.S04F_HoaDonBanSiAuto>())
            {
                Pump(() => form.Entity?.dtItem?.Columns.Count > 0);
                var line = form.Entity.dtItem.NewRow();
                line["MaHang"] = "SJA"; line["SoLuong"] = 10; line["GiaBan"] = 10000; line["TienHang"] = 100000; line["TienCK"] = 10000; line["ThanhTien"] = 90000;
                form.Entity.dtItem.Rows.Add(line);
                typeof(EvteRo.PosAll.AutoFill.S04F_HoaDonBanSiAuto).GetMethod("TinhTongTien", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
                Assert.Equal(90000d, ((SydaraNumber)form.Controls.Find("txtTongTien", true).Single()).NumValue);
            }
        }

        // The sales order list's "Tách đơn hàng bán với SL chưa giao" (behind the free
        // edition's "Mở rộng"), run with the ActionArgs the list builds, opens a new order with what
        // the invoice left of the order (10 less 6 = 4, 4 less 2 = 2), which saves naming the first.
        [Fact]
        public void ASplitOrderOpensWithTheQuantitiesLeftAndNamesTheFirst()
        {
            Start();
            Catalog();
            Db.ExecNonQuery("DELETE FROM S04T_DonDatHangBan_ITEM WHERE ID1 = N'SJDH2'; DELETE FROM S04T_DonDatHangBan_INFO WHERE ID1 = N'SJDH2'");
            Db.ExecNonQuery("INSERT INTO S04T_DonDatHangBan_INFO (ID1, ID2, MaKH, NgayLap, Huy) VALUES (N'SJDH2', N'DHB-SJ2', N'SJKH1', @Ngay, 0)",
                "@Ngay", SqlDbType.DateTime, DateTime.Today);
            Db.ExecNonQuery("INSERT INTO S04T_DonDatHangBan_ITEM (ID1, RowOrder, MaHang, MaBienThe, MaDVT, MaKho, SoLuong, DonGia, GiaBan, TienHang, ThanhTien) VALUES (N'SJDH2', 1, N'SJA', N'SJA', N'Cai', N'SJK', 10, 10000, 10000, 100000, 100000), (N'SJDH2', 2, N'SJB', N'SJB', N'Cai', N'SJK', 4, 7500, 7500, 30000, 30000)");
            Db.ExecNonQuery("DELETE FROM S04T_HOADONBAN_ITEM WHERE ID1 = N'SJHD2'; DELETE FROM S04T_HOADONBAN_INFO WHERE ID1 = N'SJHD2'");
            Db.ExecNonQuery("INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, MaKH, NgayLap, Huy) VALUES (N'SJHD2', N'HDBH-SJ2', N'HDBH', N'SJKH1', @Ngay, 0)", "@Ngay", SqlDbType.DateTime, DateTime.Today);
            Db.ExecNonQuery("INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, MaDVT, MaKho, SoLuong, ID1Ref, IDItemReft) SELECT N'SJHD2', MaHang, MaDVT, MaKho, CASE MaHang WHEN N'SJA' THEN 6 ELSE 2 END, ID1, ID FROM S04T_DonDatHangBan_ITEM WHERE ID1 = N'SJDH2'");
            var loader = typeof(EvteRo.PosBanHang.BkDonHangBanLoader);
            var list = (SydaraFormBangKe)BaseFormLoader.NewForm(loader, loader.GetCustomAttribute<MenuFormAttribute>());
            list.Show();
            list.BtnF6Click();
            Pump(() => list.g.Table?.Select("ID1 = 'SJDH2'").Length > 0);
            list.g.Row = Enumerable.Range(0, list.g.Rows.Count).First(r => Equals(list.g.GetDataRow(r)?["ID1"], "SJDH2"));
            list.Adapter.Events["Tách đơn hàng bán với SL chưa giao"].Action(ActionArgs.Form(list).Build());
            using (var split = Application.OpenForms.OfType<S04F_DonDatHangBan>().Single())
            {
                Pump(() => split.Entity.dtItem?.Rows.Count > 0);
                Assert.Equal(new[] { "SJA 4", "SJB 2" }, split.Entity.dtItem.Rows.Cast<DataRow>().Select(r => r["MaHang"] + " " + Convert.ToDecimal(r["SoLuong"]).ToString("0")));
                var yes = new Timer { Interval = 200 }; // "Bạn có muốn thay đổi kho cho các mã hàng ?" → Có
                yes.Tick += (o, e) => { foreach (var box in Application.OpenForms.OfType<PrineVo.Controls.FlatMessageBox>().ToList()) box.DialogResult = DialogResult.Yes; };
                yes.Start();
                split.cboMaKho.SelectedValue = "SJK";
                yes.Stop();
                ((Button)split.Controls.Find("btnF4", true).Single()).PerformClick();
                Pump(() => split.Entity.IsViewMode);
                var saved = Db.FetchTable("SELECT ID1Ref, ID2Ref, TongTien FROM S04T_DonDatHangBan_INFO WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, split.Entity.ID1).Rows[0];
                Assert.Equal("SJDH2", saved["ID1Ref"]);
                Assert.Equal("DHB-SJ2", saved["ID2Ref"]);
                Assert.Equal(55000m, Convert.ToDecimal(saved["TongTien"]));
            }
            list.Close();
        }

        // The older retail screen's save check gives a line with no warehouse the invoice's
        // warehouse (SJK).
        [Fact]
        public void TheOlderRetailScreenGivesALineWithoutAWarehouseTheInvoicesWarehouse()
        {
            Start();
            Catalog();
            UserSetting.Instance.UseBanLeV2 = false;
            try
            {
                var loader = typeof(EvteRo.Modules.HoaDonBanLeLoader);
                using (var form = (S04F_HoaDonBanLe)BaseFormLoader.NewForm(loader, loader.GetCustomAttribute<MenuFormAttribute>()))
                {
                    form.Show();
                    Pump(() => form.Entity.IsNewMode && form.Entity.dtItem?.Columns.Count > 0);
                    ((SydaraComboBox)form.Controls.Find("cboMaKho", true).Single()).SelectedValue = "SJK";
                    var line = form.Entity.dtItem.NewRow();
                    line["MaBienThe"] = "SJA"; line["MaHang"] = "SJA"; line["MaDVT"] = "Cai"; line["SoLuong"] = 1;
                    form.Entity.dtItem.Rows.Add(line);
                    typeof(S04F_HoaDonBanLe).GetMethod("CheckDataBeforeSave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
                    Assert.Equal("SJK", line["MaKho"]);
                }
            }
            finally { UserSetting.Instance.UseBanLeV2 = true; }
        }

        // With the order discount typed as an amount (ApTheoTyLeCKMaster off), a repair invoice of
        // 100,000 with an invoice promotion of a fixed 20,000 (STCK) shows 20,000 of discount,
        // spread on its line.
        [Fact]
        public void AFixedAmountInvoicePromotionComesOffTheRepairInvoice()
        {
            Start();
            Catalog();
            Db.ExecNonQuery("DELETE FROM S07T_KhuyenMai_HoaDon WHERE ID1 = N'SJKM1'; DELETE FROM S07T_KhuyenMai WHERE ID1 = N'SJKM1'");
            Db.ExecNonQuery("INSERT INTO S07T_KhuyenMai (ID1, ID2, LoaiKMai, TenKM_V) VALUES (N'SJKM1', N'KM-SJ1', N'KMHoaDon', N'Giảm SJ'); INSERT INTO S07T_KhuyenMai_HoaDon (ID1, ID2, TuGiaTri, TienCK, STCK) VALUES (N'SJKM1', N'KM-SJ1', 0, 20000, 1)");
            Db.ExecNonQuery("DELETE FROM S00T_HeThong WHERE MaTS = N'ApTheoTyLeCKMaster'; INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (N'ApTheoTyLeCKMaster', N'0')");
            ThamSoHeThong.ClearCache();
            try
            {
                using (var form = Open<S04F_HoaDonSuaChua>())
                {
                    Pump(() => form.Entity?.dtItem?.Columns.Count > 0);
                    var goods = new DataTable();
                    foreach (var c in new[] { "Code", "MaHang", "Name", "DVT" }) goods.Columns.Add(c);
                    goods.Columns.Add("GiaBanSi", typeof(double));
                    typeof(S04F_HoaDonSuaChua).GetMethod("cbBarcode_aaItemSelected", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { goods.Rows.Add("SJA", "SJA", "Hàng SJ A", "Cai", 100000d) });
                    var promotion = new DataTable();
                    foreach (var c in new[] { "LoaiKMai", "ID1", "ID2" }) promotion.Columns.Add(c);
                    typeof(S04F_HoaDonSuaChua).GetMethod("sfCTKM_aaItemSelected", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { promotion.Rows.Add("KMHoaDon", "SJKM1", "KM-SJ1"), false });
                    Assert.Equal(20000d, ((SydaraNumber)form.Controls.Find("txtTienCK", true).Single()).NumValue);
                }
            }
            finally
            {
                Db.ExecNonQuery("DELETE FROM S00T_HeThong WHERE MaTS = N'ApTheoTyLeCKMaster'");
                ThamSoHeThong.ClearCache();
            }
        }
    }
}
