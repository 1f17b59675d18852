using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.Pos_Common;
using EvteRo.Pos_VanChuyen;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The transport order's save check (Logistics.CheckBeforeSave, as LG_DonHangVC calls it).
    [Collection("StandIn")]
    public class TransportVoucherTests
    {
        // An auto-numbered order's number box is read-only and empty until the save gives the
        // number: it is not a missing number; a box that takes typing and is empty is.
        [Fact]
        public void AnAutoNumberedOrderIsNotMissingItsNumber()
        {
            var lines = new DataTable();
            lines.Rows.Add();
            string Check(bool typed)
            {
                using (var form = new Form())
                {
                    var number = new TextEditor { AllowEdit = typed };
                    var date = new DateEditor { Value = System.DateTime.Today };
                    form.Controls.AddRange(new Control[] { number, date });
                    return Logistics.CheckBeforeSave(number, new SydaraComboBox(), new SydaraComboBox(), lines, date, new SydaraComboBox());
                }
            }
            Assert.DoesNotContain("Chưa nhập mã phiếu", Check(false));
            Assert.Contains("Chưa nhập mã phiếu", Check(true));
        }

        // A route picked on a line of 3 trips with the own truck gives each amount as quantity x the
        // route's price, the driver's (TX) as the others (LookupGridTuyenGiaoHangGiaVC).
        [Fact]
        public void ARoutePickedOnALinePricesEachAmountByTheQuantity()
        {
            var lines = new DataTable();
            lines.Columns.Add("Field1");
            foreach (var c in new[] { "SoLuong", "DonGiaVC", "ThanhTienVC", "DonGiaXN", "ThanhTienXN", "DonGiaTX", "ThanhTienTX" })
                lines.Columns.Add(c, typeof(double));
            lines.Rows.Add("", 3d, 0d, 0d, 0d, 0d, 0d, 0d);
            var route = new DataTable();
            route.Columns.Add("Code"); route.Columns.Add("Name");
            foreach (var c in new[] { "DonGiaVC", "DonGiaXN", "DonGiaTX" })
                route.Columns.Add(c, typeof(double));
            route.Rows.Add("TG1", "Tuyến 1", 500000d, 100000d, 200000d);
            using (var g = new AdaGrid { DataSource = lines })
            {
                g.Row = g.Rows.Fixed;
                new EvteRo.Lookup.Handlers.LookupGridTuyenGiaoHangGiaVC().OnFlatGridSelect(new FlatGridComboEditor { CurrentAdaGrid = g }, route.Rows[0]);
                Assert.Equal(1500000d, Convert.ToDouble(lines.Rows[0]["ThanhTienVC"]));
                Assert.Equal(300000d, Convert.ToDouble(lines.Rows[0]["ThanhTienXN"]));
                Assert.Equal(600000d, Convert.ToDouble(lines.Rows[0]["ThanhTienTX"]));
            }
        }

        // The transport order, dispatch order and settlement headers take their status from the
        // status combo as text (UIForms.GetValueFromControls, at the save), empty while the
        // combo is empty, as every other voucher's TrangThaiCT does.
        [Fact]
        public void TransportHeadersTakeTheStatusComboAsText()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            foreach (var table in new[] { "LG_DonHangVC_INFO", "LG_LenhDieuXe_INFO", "LG_QuyetToanVC_INFO" })
            {
                var row = Db.FetchTable($"SELECT * FROM {table} WHERE 1 = 0").NewRow();
                var controls = new Dictionary<string, Control> { ["cboTrangThaiCT"] = new SydaraComboBox { Name = "cboTrangThaiCT" } };
                UIForms.GetValueFromControls(row, controls);
                Assert.Equal("", row["TrangThaiCT"]);
            }
        }

        // A transport settlement's save gives each line the warehouse (LG_QuyetToanVC.GetDataForSave
        // writes MaKho into every line it reads from LG_QuyetToanVC_ITEM).
        [Fact]
        public void SettlementLinesHoldTheirWarehouse()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.True(Db.FetchTable("SELECT * FROM LG_QuyetToanVC_ITEM WHERE 1 = 0").Columns.Contains("MaKho"));
        }

        // A settlement picks the second line of dispatch I47LDX1 (KH02: 2,000,000 + 800,000) in its
        // "Tìm lệnh điều xe" and comes back with the picked dispatch taken.
        static LG_QuyetToanVC PickSecondLineOfADispatch()
        {
            Start();
            Db.ExecNonQuery(@"DELETE FROM LG_LenhDieuXe_ITEM WHERE ID1 = N'I47LDX1'; DELETE FROM LG_LenhDieuXe_INFO WHERE ID1 = N'I47LDX1';
INSERT INTO LG_LenhDieuXe_INFO (ID1, ID2, NgayLap, MaKH) VALUES (N'I47LDX1', N'LDX-I47-1', GETDATE(), N'KH02');
INSERT INTO LG_LenhDieuXe_ITEM (ID1, MaTuyenGH, SoLuong, DonGiaVC, ThanhTienVC, ThanhTien) VALUES (N'I47LDX1', N'T01', 2, 1000000, 2000000, 2000000), (N'I47LDX1', N'T02', 1, 800000, 800000, 800000)");
            var form = new LG_QuyetToanVC();
            form.Show();
            WaitFor(() => form.Entity.dtItem != null);
            typeof(LG_QuyetToanVC).GetMethod("btnTimDH_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
            var search = form.OwnedForms.OfType<SearchChungTuSingle>().Single();
            WaitFor(() => search.g.Table != null && search.g.Table.Select("ID1Ref = 'I47LDX1'").Length == 2);
            var line = search.g.Rows.Cast<DataGridViewRow>().Single(r => Equals(search.g.GetDataRow(r.Index)?["MaTuyenGH"], "T02") && Equals(search.g.GetDataRow(r.Index)["ID1Ref"], "I47LDX1"));
            search.g.ClearSelection();
            line.Selected = true;
            ((Button)search.Controls.Find("btnChonCT", true).Single()).PerformClick();
            WaitFor(() => form.Entity.dtItem.Rows.Count > 0 && !search.Visible);
            return form;
        }

        static void WaitFor(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        // The settlement takes the dispatch's customer, under whom its posting writes the freight owed.
        [Fact]
        public void ASettlementTakesTheDispatchsCustomer()
        {
            using (var form = PickSecondLineOfADispatch())
                Assert.Equal("KH02", form.Entity.drInfo["MaKH"]);
        }

        // The single-pick dialog takes a dispatch whole: all its lines, whichever of them was clicked.
        [Fact]
        public void PickingADispatchTakesAllItsLines()
        {
            using (var form = PickSecondLineOfADispatch())
                Assert.Equal(2800000d, form.Entity.dtItem.Rows.Cast<DataRow>().Sum(r => Convert.ToDouble(r["ThanhTienVC"])));
        }

        // Migration, the transport module on (its setting, so the settlement passes the access check), login.
        static void Start()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Db.ExecNonQuery("IF NOT EXISTS (SELECT 1 FROM S00T_HeThong WHERE MaTS = N'QLVanChuyen') INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (N'QLVanChuyen', N'1')");
            ThamSoHeThong.ClearCache();
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
        }

        // Runs action with each message box it raises closed.
        static void AnswerYes(Action action)
        {
            var yes = new Timer { Interval = 200 };
            yes.Tick += (s, e) => { foreach (var box in Application.OpenForms.OfType<FlatMessageBox>().ToList()) box.DialogResult = DialogResult.Yes; };
            yes.Start();
            try { action(); }
            finally { yes.Stop(); }
        }

        // The price list's "Chi tiết bảng giá" (behind "Mở rộng") opens the lines of I71BG; two new
        // lines typed there are stored by Lưu, the vehicle type column with its lookup.
        [Fact]
        public void APriceListStoresItsNewLines()
        {
            Start();
            Db.ExecNonQuery(@"DELETE FROM S00T_SalesPoliciesLines WHERE PolicyID = N'I71BG'; DELETE FROM S00T_SalesPolicies WHERE PolicyID = N'I71BG';
INSERT INTO S00T_SalesPolicies (PolicyID, PolicyName, FromDate, ToDate) VALUES (N'I71BG', N'BG I71', '2026-12-01', '2026-12-31')");
            var list = (SydaraBangKe)BaseFormLoader.NewForm(typeof(EvteRo.VanChuyen.BkDmBangGiaVcLoader), typeof(EvteRo.VanChuyen.BkDmBangGiaVcLoader).GetCustomAttribute<MenuFormAttribute>());
            list.Show();
            list.BtnF6Click();
            WaitFor(() => list.g.Table != null && list.g.Table.Select("PolicyID = 'I71BG'").Length > 0);
            list.g.CurrentCell = list.g.Rows.Cast<DataGridViewRow>().First(r => Equals(list.g.GetDataRow(r.Index)?["PolicyID"], "I71BG")).Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            list.Adapter.Events["Chi tiết bảng giá"].Action(ActionArgs.Form(list).Build());
            var lines = Application.OpenForms.OfType<TalriRo.Forms.SydaraDMSingle>().Single();
            WaitFor(() => lines.g.Table != null && lines.g.FindComboByColName("MaLoaiXe") != null);
            Assert.NotNull(lines.g.FindComboByColName("MaLoaiXe"));
            foreach (var (tuyen, gia) in new[] { ("T01", 1000000), ("T02", 800000) })
            {
                var row = lines.g.Table.NewRow();
                row["PolicyID"] = "I71BG"; row["MaTuyenGH"] = tuyen; row["MaLoaiXe"] = "XT5"; row["DonGiaVC"] = gia;
                lines.g.Table.Rows.Add(row);
            }
            AnswerYes(() => typeof(TalriRo.Forms.SydaraDMSingle).GetMethod("BtnF4_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lines, new object[] { null, EventArgs.Empty }));
            var stored = Db.QueryReturnTable("SELECT MaTuyenGH, DonGiaVC FROM S00T_SalesPoliciesLines WHERE PolicyID = N'I71BG' AND MaLoaiXe = N'XT5' ORDER BY MaTuyenGH");
            Assert.Equal("T01 1000000, T02 800000", string.Join(", ", stored.Rows.Cast<DataRow>().Select(r => r["MaTuyenGH"] + " " + Convert.ToDouble(r["DonGiaVC"]))));
            lines.Close();
            list.Close();
        }

        // The price list's "Đối tượng áp giá" (behind "Mở rộng") for BGVC01: KH01 and KH02 typed there
        // are stored under BGVC01 by Lưu and read back; a row without a customer is left out.
        [Fact]
        public void APriceListStoresTheCustomersItAppliesTo()
        {
            Start();
            Db.ExecNonQuery(@"DELETE FROM S00T_KhachHang_BG WHERE MaBG = N'BGVC01'; DELETE FROM S00T_SalesPolicies WHERE PolicyID = N'BGVC01';
INSERT INTO S00T_SalesPolicies (PolicyID, PolicyName, FromDate, ToDate) VALUES (N'BGVC01', N'BG VC', '2026-12-01', '2026-12-31')");
            var list = (SydaraBangKe)BaseFormLoader.NewForm(typeof(EvteRo.VanChuyen.BkDmBangGiaVcLoader), typeof(EvteRo.VanChuyen.BkDmBangGiaVcLoader).GetCustomAttribute<MenuFormAttribute>());
            list.Show();
            list.BtnF6Click();
            WaitFor(() => list.g.Table != null && list.g.Table.Select("PolicyID = 'BGVC01'").Length > 0);
            list.g.CurrentCell = list.g.Rows.Cast<DataGridViewRow>().First(r => Equals(list.g.GetDataRow(r.Index)?["PolicyID"], "BGVC01")).Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            list.Adapter.Events["Đối tượng áp giá"].Action(ActionArgs.Form(list).Build());
            var parties = Application.OpenForms.OfType<TalriRo.Forms.SydaraDMSingle>().Single();
            WaitFor(() => parties.g.Table != null);
            foreach (var kh in new[] { "KH01", "", "KH02" })
            {
                var row = parties.g.Table.NewRow();
                row["MaBG"] = "BGVC01"; row["MaKH"] = kh; row["GhiChu"] = "ap gia " + kh;
                parties.g.Table.Rows.Add(row);
            }
            AnswerYes(() => typeof(TalriRo.Forms.SydaraDMSingle).GetMethod("BtnF4_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(parties, new object[] { null, EventArgs.Empty }));
            Assert.Equal("BGVC01 KH01, BGVC01 KH02", string.Join(", ", parties.g.Table.Rows.Cast<DataRow>().Select(r => r["MaBG"] + " " + r["MaKH"]).OrderBy(s => s)));
            parties.Close();
            list.Close();
        }

        // Saves a settlement of I47LDX1 (KH02, 2,800,000) with driver I71TX and vehicle type I71XT
        // picked, after `more`; the caller deletes it, so the dispatch stays open for the others.
        static void SaveASettlement(Action<LG_QuyetToanVC> more)
        {
            Start();
            Db.ExecNonQuery(@"DELETE FROM S00T_KhachHang WHERE MaKH = N'I71TX'; INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsTaiXe, SuDung) VALUES (N'I71TX', N'Tai xe I71', 1, 1, 1);
DELETE FROM S00T_LoaiXe WHERE MaLoaiXe = N'I71XT'; INSERT INTO S00T_LoaiXe (MaLoaiXe, TenLoaiXe_V) VALUES (N'I71XT', N'Xe I71')");
            using (var form = PickSecondLineOfADispatch())
            {
                Field<SydaraComboBox>(form, "cboTaiXe").SelectedValue = "I71TX";
                Field<SydaraComboBox>(form, "cboLoaiXe").SelectedValue = "I71XT";
                more(form);
                AnswerYes(() => { ((Button)form.Controls.Find("btnF4", true).Single()).PerformClick(); WaitFor(() => !form.Entity.IsNewMode); });
            }
        }

        static T Field<T>(object form, string name) => (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        const string DeleteTheSettlement = "DELETE FROM S10T_SoTongHop WHERE ID1 IN (SELECT ID1 FROM LG_QuyetToanVC_INFO WHERE ID1LDX = N'I47LDX1'); DELETE FROM LG_QuyetToanVC_INFO WHERE ID1LDX = N'I47LDX1'";

        // A settlement of I47LDX1 with its fuel cost taken by "Lấy DS Chi Phí" (DAU 600,000) and a
        // cost typed in the grid (CAUDUONG 150,000) saves both rows under its dispatch, and its total cost.
        [Fact]
        public void ASettlementSavesItsCostRows()
        {
            try
            {
                SaveASettlement(form =>
                {
                    Field<SydaraNumber>(form, "txtTienDauTT").NumValue = 600000;
                    typeof(LG_QuyetToanVC).GetMethod("btnGetDSCphi_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                    // A second cost typed on the grid's new row (its AfterAddRow), the pass-through boxes left untouched.
                    var typed = Field<DataTable>(form, "dtCPhi").NewRow();
                    typed["MaPhi"] = "CAUDUONG"; typed["SoTien"] = typed["TongTien"] = 150000;
                    Field<DataTable>(form, "dtCPhi").Rows.Add(typed);
                    var gCP = Field<FlatGrid>(form, "gCP");
                    var added = gCP.Rows.Cast<DataGridViewRow>().First(r => gCP.GetDataRow(r.Index) == typed).Index;
                    typeof(LG_QuyetToanVC).GetMethod("gCP_AfterAddRow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { gCP, new FlatEditEventArgs(added, 0, "MaPhi") });
                    typeof(LG_QuyetToanVC).GetMethod("TinhTongTien", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                });
                var cost = Db.QueryReturnTable("SELECT c.*, q.TongChiPhi FROM LG_QuyetToanVC_CPHI c INNER JOIN LG_QuyetToanVC_INFO q ON q.ID1 = c.ID1 WHERE q.ID1LDX = N'I47LDX1' ORDER BY c.ID");
                Assert.Equal("DAU 600000 I47LDX1 750000, CAUDUONG 150000 I47LDX1 750000", string.Join(", ", cost.Rows.Cast<DataRow>().Select(r => r["MaPhi"] + " " + Convert.ToDouble(r["SoTien"]) + " " + r["ID1LenhDX"] + " " + Convert.ToDouble(r["TongChiPhi"]))));
            }
            finally { Db.ExecNonQuery(DeleteTheSettlement); }
        }

        // The settlement's 2,800,000 is KH02's receivable: in the summary (PSTang, DuCK), in the
        // detail as a QTVC line, and in the balance the receipt screen shows (the opening up to tomorrow).
        [Fact]
        public void ASettlementIsInTheCustomersReceivables()
        {
            try
            {
                SaveASettlement(form => { });
                var kh = EvteRo.Pos_BanHang.PosBanHang.S10S_BC_CongNoPhaiThuChoKH("KH02", DateTime.Today).Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r["PSTang"]) + "/" + Convert.ToDouble(r["DuCK"]));
                var line = Db.FetchTable("S10S_BC_CongNoPhaiThuChiTiet", "@MaKH", SqlDbType.NVarChar, "KH02").Rows.Cast<DataRow>().Select(r => r["LoaiCT"] + "/" + Convert.ToDouble(r["PSTang"]));
                var balance = EvteRo.PosCongNo.GetValueNoDK_PhaiThu(TalriRo.DateUtils.SqlValue(DateTime.Today.AddDays(1)), "KH02");
                Assert.Equal("2800000/2800000 QTVC/2800000 2800000", string.Join(",", kh) + " " + string.Join(",", line) + " " + balance);
            }
            finally { Db.ExecNonQuery(DeleteTheSettlement); }
        }

        // The settlement's 2,800,000 is KH02's in the other receivable views too: "Tổng quan công nợ"'s
        // Phải thu rises by it, the report by customer group and a wholesale invoice's old debt hold it.
        [Fact]
        public void ASettlementIsInTheOverviewTheGroupReportAndTheOldDebt()
        {
            double PhaiThu() => Convert.ToDouble(new EvteRo.CongNo.CongNoTongQuan.CongNoTongQuanRepository().FetchTongQuanAsync(DateTime.Today, System.Threading.CancellationToken.None).Result.BienDong.Rows.Cast<DataRow>().Last()["PhaiThu"]);
            double before = 0;
            try
            {
                SaveASettlement(form => before = PhaiThu());
                var nhom = Db.FetchTable("S10S_BC_CongNoPhaiThuTheoNhomKH", "@MaKH", SqlDbType.NVarChar, "KH02").Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r["PSTang"]) + "/" + Convert.ToDouble(r["DuCK"]));
                var noCu = EvteRo.PosCongNo.GetNoCuHDS(DateTime.Today.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"), "KH02", "");
                Assert.Equal("2800000 2800000/2800000 2800000", (PhaiThu() - before) + " " + string.Join(",", nhom) + " " + noCu);
            }
            finally { Db.ExecNonQuery(DeleteTheSettlement); }
        }

        // A repair slip for truck I71XE (I71NCC, PT 2 × 1,500,000 + DN 10 × 120,000 = 4,200,000) saves
        // with its truck on both lines and is listed on the repair-slip list at its total.
        [Fact]
        public void ARepairSlipSavesWithItsTruckAndIsListed()
        {
            Start();
            Db.ExecNonQuery(@"DELETE FROM S03T_HoaDonMua_INFO WHERE MaKH = N'I71NCC'; DELETE FROM S00T_KhachHang WHERE MaKH = N'I71NCC'; INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsNCC, SuDung) VALUES (N'I71NCC', N'Gara I71', 2, 1, 1);
DELETE FROM S00T_DauXe WHERE MaXe = N'I71XE'; INSERT INTO S00T_DauXe (MaXe, TenXe_V) VALUES (N'I71XE', N'Xe I71');
DELETE FROM S00T_DMKho WHERE MaKho = N'I71K'; INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'I71K', N'Kho I71');
DELETE FROM S00T_HangHoa WHERE MaHang IN (N'I71PT', N'I71DN'); INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'I71PT', N'Lop', N'CAI'), (N'I71DN', N'Dau nhot', N'LIT')");
            var form = new LG_PhieuSuaChua();
            form.Show();
            WaitFor(() => form.Entity.dtItem?.Columns.Contains("MaHang") == true);
            Field<SydaraComboBox>(form, "cboMaKH").SelectedValue = "I71NCC";
            Field<SydaraComboBox>(form, "cboMaxe").SelectedValue = "I71XE";
            Field<SydaraComboBox>(form, "cboMaKho").SelectedValue = "I71K";
            foreach (var (hang, dvt, sl, dg) in new[] { ("I71PT", "CAI", 2, 1500000), ("I71DN", "LIT", 10, 120000) })
            {
                var row = form.Entity.dtItem.NewRow();
                row["MaHang"] = row["MaBienThe"] = hang; row["MaDVT"] = dvt; row["MaKho"] = "I71K";
                row["SoLuong"] = sl; row["DonGia"] = dg; row["TienHang"] = row["ThanhTien"] = sl * dg;
                form.Entity.dtItem.Rows.Add(row);
            }
            typeof(LG_PhieuSuaChua).GetMethod("TinhTongTien", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
            AnswerYes(() => { ((Button)form.Controls.Find("btnF4", true).Single()).PerformClick(); WaitFor(() => !form.Entity.IsNewMode); });
            form.Dispose();
            var lines = Db.QueryReturnTable("SELECT i.* FROM S03T_HoaDonMua_ITEM i INNER JOIN S03T_HoaDonMua_INFO a ON a.ID1 = i.ID1 WHERE a.MaKH = N'I71NCC'").Rows.Cast<DataRow>();
            Assert.Equal("I71XE I71XE", string.Join(" ", lines.Select(r => r["MaXe"])));
            var list = (SydaraBangKe)BaseFormLoader.NewForm(typeof(EvteRo.VanChuyen.BkPhieuSuaChuaVcLoader), typeof(EvteRo.VanChuyen.BkPhieuSuaChuaVcLoader).GetCustomAttribute<MenuFormAttribute>());
            list.Show();
            list.BtnF6Click();
            WaitFor(() => list.g.Table != null && list.g.Table.Select("MaKH = 'I71NCC'").Length > 0);
            Assert.Equal(4200000d, Convert.ToDouble(list.g.Table.Select("MaKH = 'I71NCC'").Single()["TongTien"]));
            list.Close();
        }

        // The vehicle's running totals ("Cập nhật KM/SC lũy kế") count its dispatch orders of 120 km
        // and 80 km, not the cancelled one of 500 km that deleting kept with Huy = 1.
        [Fact]
        public void AVehiclesRunningTotalsLeaveOutCancelledDispatchOrders()
        {
            Start();
            Db.ExecNonQuery(@"DELETE FROM S00T_DauXe WHERE MaXe = N'D97XE'; INSERT INTO S00T_DauXe (MaXe, TenXe_V) VALUES (N'D97XE', N'Xe D97');
DELETE FROM LG_LenhDieuXe_INFO WHERE SoXe = N'D97XE'; INSERT INTO LG_LenhDieuXe_INFO (ID1, ID2, SoXe, TongKM, Huy) VALUES (N'D97L1', N'D97L1', N'D97XE', 120, 0), (N'D97L2', N'D97L2', N'D97XE', 80, 0), (N'D97L3', N'D97L3', N'D97XE', 500, 1)");
            Logistics.UpdateSoKMLuyKe();
            var xe = Db.QueryReturnTable("SELECT SoKMLuyKe, SoChuyenLuyKe FROM S00T_DauXe WHERE MaXe = N'D97XE'").Rows[0];
            Assert.Equal(200d, Convert.ToDouble(xe["SoKMLuyKe"]));
            Assert.Equal(2d, Convert.ToDouble(xe["SoChuyenLuyKe"]));
        }
    }
}
