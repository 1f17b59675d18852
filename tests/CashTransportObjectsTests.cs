/*
 * Integration tests run the application's own data layer against a freshly migrated database. Each
 * test first calls Migrate to update the schema and log in, then inserts its own rows through raw
 * SQL, using codes prefixed J22 or J52. It then checks the balances, ledgers and reports returned
 * by the screens' static helpers, repositories and stored procedures. Num turns every fetched cell
 * into a decimal, so null and DBNull compare as zero. Within a test the steps must run in order,
 * because later asserts read the state that earlier procedure calls leave behind. Apart from the
 * report setup rows, inserted rows are not removed afterwards.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EvteRo;
using EvteRo.CongNo.CongNoTongQuan;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_BaoCao;
using EvteRo.Pos_Kho;
using EvteRo.Pos_VanChuyen;
using PrineVo;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // Receivables, stock, the business result and transport, through the calls the screens
    // make, on rows made here (codes J22*, figures worked out by hand in the comments).
    [Collection("StandIn")]
    public class CashTransportObjectsTests
    {
        /// <summary>
        /// Shared setup that every test calls before touching data, so the schema is current and a
        /// user is logged in.
        /// </summary>
        static void Migrate()
        {
            // Points the working directory at the test binary folder so that relative paths used
            // by the migration resolve there.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // Removes DbUp.last under the startup path before the migration runs; File.Delete does
            // nothing if the file is absent.
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // The later procedure calls pass "admin" as @User, so the test stops here if the login
            // fails.
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
        }

        /// <summary>
        /// Maps null and DBNull to 0 and converts anything else with Convert.ToDecimal, so a
        /// missing PSGiam cell sums as 0 and cannot throw.
        /// </summary>
        static decimal Num(object v) => v == null || v == DBNull.Value ? 0 : Convert.ToDecimal(v);

        // Opening debt 200; invoice HD1 of order DH 1000 (1 March), HD2 600 (5 March) of which receipt
        // PT2 paid 400 (10 March); deposit PT1 300 for order DH (20 February).
        [Fact]
        public void ReceivablesFollowInvoicesReceiptsAndDepositOffsets()
        {
            Migrate();
            // The deposit PT1 appears twice: as a Giam receivable row flagged LaThuCoc with ID1Ref
            // J22DH, and as a cash row. HD1's item also refers to J22DH, and that shared reference
            // ties the deposit to HD1. PT2 is bound to HD2 through the S05T_ThuChiTien_CN row,
            // which is why HD2's ledger row already shows 400 paid and 200 open.
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V) VALUES (N'J22KH', N'Khách J22');
INSERT INTO S00T_DKCongNoCT (Nam, MaKH, LoaiCN, MaCT, SoTien) VALUES (2019, N'J22KH', N'PhaiThu', N'J22DK', 200);
INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, NgayLap, MaKH, TongTien) VALUES (N'J22HD1', N'HD-J22-1', N'HDBH', '2019-03-01', N'J22KH', 1000), (N'J22HD2', N'HD-J22-2', N'HDBH', '2019-03-05', N'J22KH', 600);
INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, SoLuong, ThanhTien, ID1Ref) VALUES (N'J22HD1', N'J22H', 10, 1000, N'J22DH'), (N'J22HD2', N'J22H', 6, 600, NULL);
INSERT INTO S10T_CongNoCT_PhaiThu (ID1, ID2, LoaiCT, MaKH, NgayLap, ThuocTinh, TongThanhToan, TienDaTra, TienConNo, HetNo) VALUES
 (N'J22HD1', N'HD-J22-1', N'HDBH', N'J22KH', '2019-03-01', N'Tang', 1000, 0, 1000, 0), (N'J22HD2', N'HD-J22-2', N'HDBH', N'J22KH', '2019-03-05', N'Tang', 600, 400, 200, 0);
INSERT INTO S10T_CongNoCT_PhaiThu (ID1, ID2, ID1Ref, LoaiCT, MaKH, NgayLap, ThuocTinh, TongThanhToan, TienDaTra, TienConNo, HetNo, LaThuCoc) VALUES
 (N'J22PT1', N'PT-J22-1', N'J22DH', N'TTH', N'J22KH', '2019-02-20', N'Giam', 300, 0, 300, 0, 1);
INSERT INTO S05T_ThuChiTien (ID1, ID2, ThuChi, LoaiCT, LoaiPhieu, NgayLap, MaKH, TongTien, LaThuCoc, ID1Ref) VALUES
 (N'J22PT1', N'PT-J22-1', N'Thu', N'TTH', N'TTH', '2019-02-20', N'J22KH', 300, 1, N'J22DH'), (N'J22PT2', N'PT-J22-2', N'Thu', N'TCN', N'TCN', '2019-03-10', N'J22KH', 400, 0, NULL);
INSERT INTO S05T_ThuChiTien_CN (ID1, ThuChi, MaHD, MaHD2, TienTT) VALUES (N'J22PT2', N'Thu', N'J22HD2', N'HD-J22-2', 400);");

            // Before 1 March: 200 - 300 = -100; by 11 March: 200 + 1000 + 600 - 300 - 400 = 1100.
            Assert.Equal(-100, PosCongNo.GetValueNoDK_PhaiThu("20190301", "J22KH"));
            // The first call returns -100, so HD1, dated exactly 1 March, is left out and the
            // cut-off date itself is excluded. Cutting off at 11 March takes in PT2 of 10 March as
            // well.
            Assert.Equal(1100, PosCongNo.GetValueNoDK_PhaiThu("20190311", "J22KH"));
            // The old debt printed on HD2: everything before it but itself, 200 + 1000 - 300 = 900.
            Assert.Equal(900, PosCongNo.GetNoCuHDS("2019-03-05 08:00:00", "J22KH", "J22HD2"));

            // The automatic offset puts the deposit's 300 on HD1 (made from order DH), not on HD2.
            Assert.Equal(0, new CongNoTongQuanRepository().CanTruCocTuDongAsync(CancellationToken.None).Result);
            // After the automatic offset, the invoice list for a receipt form (type 0) shows each
            // open invoice's total and its remaining amount TienCL: HD1 1000 - 300 deposit = 700,
            // HD2 600 - 400 = 200.
            var hd = Db.FetchTable("S05S_GetData_HoaDonChoPhieuThu", "@MaKH", SqlDbType.NVarChar, "J22KH", "@lang", SqlDbType.NVarChar, "v", "@type", SqlDbType.SmallInt, 0);
            // Each row is formatted as MaPhieu:TienHD:TienCL, with "0" formatting so decimals
            // print without fractions; the expected string also fixes the row order, HD1 before
            // HD2.
            Assert.Equal("J22HD1:1000:700|J22HD2:600:200", string.Join("|", hd.Rows.Cast<DataRow>().Select(r => r["MaPhieu"] + ":" + Num(r["TienHD"]).ToString("0") + ":" + Num(r["TienCL"]).ToString("0"))));
            // The deposit's open amount falls from 300 to 0, showing that all of it was consumed
            // by the offset.
            Assert.Equal(0, Num(Db.QueryScalar("SELECT TienConNo FROM S10T_CongNoCT_PhaiThu WHERE ID1 = N'J22PT1'")));

            // Cancelling the receipt's offsets gives HD1 its 1000 back.
            Db.ProcNonQuery("S05S_HuyCanTruCongNo", "@ID1PT", SqlDbType.NVarChar, "J22PT1", "@User", SqlDbType.NVarChar, "admin", "@lang", SqlDbType.NVarChar, "v");
            // The cancellation is keyed only by the receipt's ID1, yet it reaches HD1's ledger
            // row, restoring its open amount to the full 1000.
            Assert.Equal(1000, Num(Db.QueryScalar("SELECT TienConNo FROM S10T_CongNoCT_PhaiThu WHERE ID1 = N'J22HD1'")));
            // No offset detail row for PT1 with TrangThai 0 may remain once the cancellation has
            // run.
            Assert.Equal(0, Num(Db.QueryScalar("SELECT COUNT(*) FROM S05T_ThuChiTien_CTDC WHERE ID1PT = N'J22PT1' AND TrangThai = 0")));

            // March in detail: 1600 raised, 400 received, closing 1100 as above.
            var ct = Db.FetchTable("S10S_BC_CongNoPhaiThuChiTiet", "@TuNgay", SqlDbType.NVarChar, "20190301", "@DenNgay", SqlDbType.NVarChar, "20190331",
                "@MaKH", SqlDbType.NVarChar, "J22KH", "@lang", SqlDbType.NVarChar, "v");
            // PSTang covers both March invoices, 1000 + 600; PT1 of 20 February falls before
            // @TuNgay and stays in the opening balance.
            Assert.Equal(1600, ct.Rows.Cast<DataRow>().Sum(r => Num(r["PSTang"])));
            // Only PT2's 400 lands in PSGiam for March.
            Assert.Equal(400, ct.Rows.Cast<DataRow>().Sum(r => Num(r["PSGiam"])));
            // The closing balance is read from the last row: opening -100 + 1600 - 400 = 1100.
            Assert.Equal(1100, Num(ct.Rows[ct.Rows.Count - 1]["SoDu"]));
        }

        // Partner J22DT is owed 500 + 300 (sales) and owes 650 (purchase): an offset voucher sets 650
        // against each side, oldest first; taking the posting back restores the ledgers.
        [Fact]
        public void AnOffsetVoucherSetsWhatIsOwedAgainstWhatIsDue()
        {
            // Partner J22DT appears in both the receivable and payable ledgers, and both sides are
            // needed for an offset.
            Migrate();
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V) VALUES (N'J22DT', N'Đối tác J22');
INSERT INTO S10T_CongNoCT_PhaiThu (ID1, ID2, LoaiCT, MaKH, NgayLap, ThuocTinh, TongThanhToan, TienDaTra, TienConNo, HetNo) VALUES
 (N'J22B1', N'HD-J22-B1', N'HDBH', N'J22DT', '2019-04-01', N'Tang', 500, 0, 500, 0), (N'J22B2', N'HD-J22-B2', N'HDBH', N'J22DT', '2019-04-02', N'Tang', 300, 0, 300, 0);
INSERT INTO S10T_CongNoCT_PhaiTra (ID1, ID2, LoaiCT, MaKH, NgayLap, ThuocTinh, TongThanhToan, TienDaTra, TienConNo, HetNo) VALUES
 (N'J22M1', N'HM-J22-M1', N'HDMH', N'J22DT', '2019-04-03', N'Tang', 650, 0, 650, 0);");
            // The payable opening at 10 April is the 650 of M1, dated 3 April.
            Assert.Equal(650, PosCongNo.GetValueNoDK_PhaiTra("20190410", "J22DT"));
            // Only M1 is a payable, so the payment-voucher invoice list returns exactly one row.
            Assert.Single(Db.FetchTable("S05S_GetData_HoaDonChoPhieuChi", "@MaKH", SqlDbType.NVarChar, "J22DT", "@DenNgay", SqlDbType.NVarChar, "20190410", "@lang", SqlDbType.NVarChar, "v").Rows);

            // An empty @ID1 with @AutoGS true and @type 0 creates and posts a new voucher for the
            // customer. The amount is the smaller side, min(500 + 300, 650) = 650.
            Db.ProcNonQuery("CN_BuTruCongNo", "@ID1", SqlDbType.NVarChar, "", "@AutoGS", SqlDbType.Bit, true, "@NgayBuTru", SqlDbType.NVarChar, "20190410",
                "@MaKH", SqlDbType.NVarChar, "J22DT", "@lang", SqlDbType.NVarChar, "v", "@User", SqlDbType.NVarChar, "admin",
                "@TongHop", SqlDbType.Bit, true, "@MaNVLap", SqlDbType.NVarChar, "", "@type", SqlDbType.Int, 0);
            // Single throws if the day's list holds more than one voucher for J22DT, so this also
            // checks that only one voucher was created.
            var ds = Db.FetchTable("CN_GetList_BuTruCN", "@TuNgay", SqlDbType.NVarChar, "20190410", "@DenNgay", SqlDbType.NVarChar, "20190410");
            var phieu = ds.Rows.Cast<DataRow>().Single(r => (string)r["MaKH"] == "J22DT");
            Assert.Equal(650, Num(phieu["TongTien"]));
            // Both ledgers are merged and ordered by ID1, so the string always reads B1, B2, M1.
            // Oldest first: B1 takes 500, B2 takes 150 of its 300, leaving 150.
            string ConNo() => string.Join(",", Db.FetchTable("SELECT ID1, TienConNo FROM S10T_CongNoCT_PhaiThu WHERE MaKH = N'J22DT' UNION ALL SELECT ID1, TienConNo FROM S10T_CongNoCT_PhaiTra WHERE MaKH = N'J22DT' ORDER BY ID1")
                .Rows.Cast<DataRow>().Select(r => r["ID1"] + "=" + Num(r["TienConNo"]).ToString("0")));
            Assert.Equal("J22B1=0,J22B2=150,J22M1=0", ConNo());

            // The second call names the voucher by the ID1 read back from the list, leaves @MaKH
            // empty and uses @type 2 with @AutoGS false.
            Db.ProcNonQuery("CN_BuTruCongNo", "@ID1", SqlDbType.NVarChar, (string)phieu["ID1"], "@AutoGS", SqlDbType.Bit, false, "@NgayBuTru", SqlDbType.NVarChar, "20190410",
                "@MaKH", SqlDbType.NVarChar, "", "@lang", SqlDbType.NVarChar, "v", "@User", SqlDbType.NVarChar, "admin",
                "@TongHop", SqlDbType.Bit, true, "@MaNVLap", SqlDbType.NVarChar, "", "@type", SqlDbType.Int, 2);
            // Every row is back to its inserted open amount.
            Assert.Equal("J22B1=500,J22B2=300,J22M1=650", ConNo());
        }

        // This year: opening 10 of J22H1 in J22K1 (value 1000), received 20 of lot L at 120, issued 4
        // of lot L; an open sales order for 6 of which 2 are invoiced (the invoice issues them).
        [Fact]
        public void StockOnHandNowAndAtPeriodStart()
        {
            // A fresh migration and login are needed before the stock rows are inserted.
            Migrate();
            // All documents are dated 1 January of the current year, and YEAR(@Ngay) puts the
            // opening row in the same year, so the test stays valid in any year.
            var dauNam = new DateTime(DateTime.Today.Year, 1, 1);
            // The invoice item links to the order's single line through MAX(ID), which lets the
            // order count 2 of its 6 as invoiced.
            Db.ExecNonQuery(@"INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'J22H1', N'Hàng J22', N'Cai');
INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'J22K1', N'Kho J22');
INSERT INTO S00T_DKTonKho (Nam, MaKho, MaHang, SoLuong, ThanhTien) VALUES (YEAR(@Ngay), N'J22K1', N'J22H1', 10, 1000);
INSERT INTO S01T_PhieuNXCKho_INFO (ID1, ID2, LoaiCT, LoaiNX, NgayLap, KhoNhap, KhoXuat) VALUES (N'J22N1', N'PNK-J22', N'PNK', 0, @Ngay, N'J22K1', NULL), (N'J22X1', N'PXK-J22', N'PXK', 1, @Ngay, NULL, N'J22K1');
INSERT INTO S01T_PhieuNXCKho_ITEM (ID1, MaHang, MaDVT, SoLuong, DonGia, ThanhTien, IdLot, SoLot) VALUES
 (N'J22N1', N'J22H1', N'Cai', 20, 120, 2400, N'J22L', N'LOT-J22'), (N'J22X1', N'J22H1', N'Cai', 4, 0, 0, N'J22L', N'LOT-J22');
INSERT INTO S04T_DonDatHangBan_INFO (ID1, ID2, NgayLap, MaKho) VALUES (N'J22D1', N'DHB-J22', @Ngay, N'J22K1');
INSERT INTO S04T_DonDatHangBan_ITEM (ID1, MaHang, MaBienThe, SoLuong) VALUES (N'J22D1', N'J22H1', N'J22H1', 6);
INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, NgayLap, MaKho) VALUES (N'J22B9', N'HD-J22-9', N'HDBH', @Ngay, N'J22K1');
INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, SoLuong, ID1Ref, IDItemReft) VALUES (N'J22B9', N'J22H1', 2, N'J22D1', (SELECT MAX(ID) FROM S04T_DonDatHangBan_ITEM WHERE ID1 = N'J22D1'));",
                "@Ngay", SqlDbType.DateTime, dauNam);

            // Now: 10 + 20 - 4 - 2 = 24; before 1 January only the opening 10.
            Assert.Equal(24, PosBanHang.GetSLTonKhoHienTai("J22H1", "J22K1"));
            // Asked at 1 January, only the opening 10 is counted; the receipt, issue and invoice
            // dated that same day are excluded.
            Assert.Equal(10, PosKhos.GetValue_TonKhoDauKy(TalriRo.DateUtils.SqlValue(dauNam), "J22K1", "J22H1"));
            // Available = 24 less the 4 still to deliver.
            var onhand = S10_OnhandData.FetchOnhand(DateTime.Today, "J22K1", "J22H1", false, false, false, false, true, true, "v", "");
            // Each row reads SLDK/SoLuongDHB/SoLuongKhaDung. The order still awaits 6 - 2 = 4, and
            // 24 - 4 = 20 is available.
            Assert.Equal("24/4/20", string.Join(",", onhand.Rows.Cast<DataRow>().Select(r => Num(r["SLDK"]).ToString("0") + "/" + Num(r["SoLuongDHB"]).ToString("0") + "/" + Num(r["SoLuongKhaDung"]).ToString("0"))));

            // The lot's issue takes its receipt price: 4 x 120 = 480.
            Db.ExecTranError(db => db.ExecProc_NonQuery("S10S_KTGiaXuatLot", "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(DateTime.Today), "@lang", SqlDbType.NVarChar, "v"), ex => throw ex);
            // The issue line was inserted with price and value 0. The recalculation, run in a
            // transaction whose error handler rethrows, must have filled in 480.
            Assert.Equal(480, Num(Db.QueryScalar("SELECT ThanhTien FROM S01T_PhieuNXCKho_ITEM WHERE ID1 = N'J22X1'")));
        }

        // 2019: invoice 1000 (discounts 50 + 20, 10 sold at cost 60), customer return 100 less 5 (1 at
        // cost 60), expense 120, other income 30.
        [Fact]
        public void BusinessResultFollowsSalesCostsAndExpenses()
        {
            // A fresh migration and login run before the 2019 sales rows are added.
            Migrate();
            // The invoice total is 1000 - 50 line discount - 20 header discount = 930. The expense
            // and income vouchers carry their amounts in S05T_ThuChiTien_TM under the codes CP and
            // TN.
            Db.ExecNonQuery(@"INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, NgayLap, TienHang, TienCK, TienCKMaster, TongTien) VALUES (N'J22R1', N'HD-J22-R1', N'HDBH', '2019-06-02', 1000, 50, 20, 930);
INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, SoLuong, GiaVon, TienHang, TienCK, ThanhTien) VALUES (N'J22R1', N'J22H', 10, 60, 1000, 50, 950);
INSERT INTO S04T_PhieuTraHangKH_INFO (ID1, ID2, NgayLap, TienHang, TienCK, TongTien) VALUES (N'J22T1', N'TH-J22', '2019-06-12', 100, 5, 95);
INSERT INTO S04T_PhieuTraHangKH_ITEM (ID1, MaHang, SoLuong, GiaVon, TienHang, TienCK, ThanhTien) VALUES (N'J22T1', N'J22H', 1, 60, 100, 5, 95);
INSERT INTO S05T_ThuChiTien (ID1, ID2, ThuChi, NgayLap, TongTien) VALUES (N'J22C1', N'PC-J22', N'Chi', '2019-06-15', 120), (N'J22C2', N'PT-J22-3', N'Thu', '2019-06-16', 30);
INSERT INTO S05T_ThuChiTien_TM (ID1, MaPhi, TongTien) VALUES (N'J22C1', N'CP', 120), (N'J22C2', N'TN', 30);");
            // Lines renders each row of the June 2019 business result as MaSo=SoTien, in the order
            // the report returns them.
            string Lines() => string.Join(",", PosBaoCao.S10F_BC_KetQuaKinhDoanh(new DateTime(2019, 6, 1), new DateTime(2019, 6, 30)).Rows.Cast<DataRow>()
                .Select(r => r["MaSo"] + "=" + Num(r["SoTien"]).ToString("0")));
            // 02 = 70 + 95; 10 = 1000 - 165; 11 = 600 - 60; 20 = 835 - 540; 30 = 295 - 120; 50 = 175 + 30.
            Assert.Equal("01=1000,02=165,10=835,11=540,20=295,25=120,30=175,31=30,50=205", Lines());

            // A formula line of the setup table: gross profit less expenses plus other income.
            Db.ExecNonQuery("INSERT INTO S10T_BCKQKD (MauBaoCao, STT, MaSo, ChiTieu, CongThuc) VALUES (N'KQHDKD', 1, N'20', N'Lãi gộp', NULL), (N'KQHDKD', 2, N'X', N'Lãi', N'[20] - [25] + [31]')");
            try { Assert.Equal("20=295,X=205", Lines()); }
            finally { Db.ExecNonQuery("DELETE FROM S10T_BCKQKD WHERE MauBaoCao = N'KQHDKD' AND MaSo IN (N'20', N'X')"); }
        }

        // Route J22T1 (40 km) priced 1 500 000 for J22X10 by the customer's default price list;
        // dispatch order J22L1 of 80 km on vehicle J22XE (norm 25 l / 100 km, fuel 20 000), advance 500 000.
        [Fact]
        public void ASettlementTakesItsDispatchOrderPricesAndCosts()
        {
            // The transport rows are inserted into a freshly migrated database.
            Migrate();
            // The price list has a route row with no vehicle type at 1 000 000 and one for J22X10
            // at 1 500 000, and it is the customer's default through MacDinh 1. The order item is
            // 2 x 1 500 000 = 3 000 000. The PTU voucher of 500 000 is the advance, linked to the
            // order through ID1Ref.
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V) VALUES (N'J22VC', N'Khách VC J22');
INSERT INTO S00T_LoaiXe (MaLoaiXe, TenLoaiXe_V) VALUES (N'J22X10', N'Xe 10 tấn');
INSERT INTO LG_TuyenGH_INFO (MaTuyenGH, TenTuyenGH_V, NoiNhan, NoiGiao, SoKM) VALUES (N'J22T1', N'Tuyến J22', N'A', N'B', 40);
INSERT INTO LG_TuyenGH_ITEM (MaTuyenGH, LoaiXe, MaPhi, TienPhi) VALUES (N'J22T1', NULL, N'J22CAU', 50000);
INSERT INTO S00T_SalesPolicies (PolicyID, PolicyName) VALUES (N'J22BG', N'Giá VC J22');
INSERT INTO S00T_SalesPoliciesLines (PolicyID, MaTuyenGH, MaLoaiXe, DonGiaVC, DonGiaTX, DonGiaXN) VALUES (N'J22BG', N'J22T1', NULL, 1000000, 0, 0), (N'J22BG', N'J22T1', N'J22X10', 1500000, 250000, 60000);
INSERT INTO S00T_KhachHang_BG (MaBG, MaKH, MacDinh) VALUES (N'J22BG', N'J22VC', 1);
INSERT INTO S00T_DauXe (MaXe, LoaiXe) VALUES (N'J22XE', N'J22X10');
INSERT INTO S00T_DauXe_DMDau (MaXe, DinhMuc) VALUES (N'J22XE', 25);
UPDATE LG_Param SET DonGiaDau = 20000;
INSERT INTO LG_LenhDieuXe_INFO (ID1, ID2, LoaiCT, NgayLap, NgayDi, MaKH, SoXe, TaiXe, TongKM) VALUES (N'J22L1', N'LDX-J22', N'DHVC', '2019-05-02', '2019-05-03', N'J22VC', N'J22XE', N'J22TX', 80);
INSERT INTO LG_LenhDieuXe_ITEM (ID1, MaTuyenGH, LoaiXe, SoLuong, DonGiaVC, ThanhTienVC, ThanhTien) VALUES (N'J22L1', N'J22T1', N'J22X10', 2, 1500000, 3000000, 3000000);
INSERT INTO S05T_ThuChiTien (ID1, ID2, ThuChi, LoaiCT, NgayLap, TongTien, ID1Ref) VALUES (N'J22U1', N'PTU-J22', N'Chi', N'PTU', '2019-05-02', 500000, N'J22L1');");

            // @MaBG is empty, so the price list must come from the customer's default; @LoaiXe
            // J22X10 selects the vehicle-type row.
            var gia = Db.FetchTable("LG_GetTuyenGH_GiaVC", "@MaBG", SqlDbType.NVarChar, "", "@MaKH", SqlDbType.NVarChar, "J22VC", "@lang", SqlDbType.NVarChar, "v",
                "@ApGiaDHVC", SqlDbType.NVarChar, false, "@LoaiDHVC", SqlDbType.NVarChar, "", "@LoaiXe", SqlDbType.NVarChar, "J22X10");
            // The vehicle-type row wins over the untyped row (1 500 000, not 1 000 000), and
            // Single requires exactly one row for the route.
            Assert.Equal(1500000, Num(gia.Rows.Cast<DataRow>().Single(r => (string)r["Code"] == "J22T1")["DonGiaVC"]));

            // 80 km x 25 / 100 = 20 l, x 20 000 = 400 000.
            var ldx = Logistics.LG_GetQTVC_FLDX(new DateTime(2019, 5, 1), new DateTime(2019, 5, 31), "J22VC", "", "", "0");
            // Exactly one dispatch order for J22VC falls in May 2019.
            var dong = ldx.Rows.Cast<DataRow>().Single();
            // Fuel uses the order's TongKM of 80, not the route's SoKM of 40; the route figure
            // would give 10 l and 200 000. The advance reaches TongTamUng through the PTU
            // voucher's ID1Ref.
            Assert.Equal("J22L1/J22T1/3000000/500000/20/400000", string.Join("/", dong["ID1Ref"], dong["MaTuyenGH"], Num(dong["ThanhTien"]).ToString("0"),
                Num(dong["TongTamUng"]).ToString("0"), Num(dong["TongDMDau"]).ToString("0"), Num(dong["TienDauDM"]).ToString("0")));

            // The route's fixed cost and the fuel of the settlement.
            var cp = Logistics.GetChiPhi_MDTuyenGiaoHang("J22T1", 400000);
            // The route's J22CAU fee is returned alongside a DAU row carrying the 400 000 passed
            // in, in that order.
            Assert.Equal("J22CAU=50000,DAU=400000", string.Join(",", cp.Rows.Cast<DataRow>().Select(r => r["MaPhi"] + "=" + Num(r["TongTien"]).ToString("0"))));
        }

        // J52KH: invoices 950,000 and 450,000, then a return of 150,000 + 100,000 from the second; a new
        // invoice's old debt, tomorrow's opening and next year's carried debt are 1,150,000, as are the receivable
        // detail's closing (on the return's line, as in the goods detail) and the by-customer and by-group reports';
        // the debt overview's total falls by 250,000; a receipt of 150,000 tomorrow leaves 1,000,000 in tomorrow's detail.
        [Fact]
        public void ACustomerReturnCountsInTheLaterBalances()
        {
            // A fresh migration and login precede the J52 customer rows.
            Migrate();
            // Both invoices are dated today. H2 already shows 250 000 paid and 200 000 open, so
            // the open amounts total 950 000 + 200 000 = 1 150 000.
            Db.ExecNonQuery(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V) VALUES (N'J52KH', N'Khách J52');
INSERT INTO S10T_CongNoCT_PhaiThu (ID1, ID2, LoaiCT, MaKH, NgayLap, ThuocTinh, TongThanhToan, TienDaTra, TienConNo, HetNo) VALUES
 (N'J52H1', N'HD-J52-1', N'HDBH', N'J52KH', GETDATE(), N'Tang', 950000, 0, 950000, 0), (N'J52H2', N'HD-J52-2', N'HDBH', N'J52KH', GETDATE(), N'Tang', 450000, 250000, 200000, 0);");
            // Tong reads PhaiThu from the last row of the overview's BienDong table as of today,
            // taken over all customers.
            decimal Tong() => Num(new CongNoTongQuanRepository().FetchTongQuanAsync(DateTime.Today, CancellationToken.None).Result.BienDong.Rows.Cast<DataRow>().Last()["PhaiThu"]);
            // The total is taken before the return, so the assert checks only the change and is
            // unaffected by other rows in the shared database.
            var tong = Tong();
            // The return is dated today with type KHTraHang, and both of its lines refer to H2:
            // 150 000 + 100 000.
            Db.ExecNonQuery(@"INSERT INTO S04T_PhieuTraHangKH_INFO (ID1, ID2, LoaiCT, NgayLap, MaKH) VALUES (N'J52TR', N'TR-J52', N'KHTraHang', GETDATE(), N'J52KH');
INSERT INTO S04T_PhieuTraHangKH_ITEM (ID1, MaHang, SoLuong, ThanhTien, ID1Ref) VALUES (N'J52TR', N'J52H', 1, 150000, N'J52H2'), (N'J52TR', N'J52H', 1, 100000, N'J52H2');");
            Assert.Equal(tong - 250000, Tong());
            // mai is tomorrow in yyyyMMdd. Because the cut-off date is excluded, tomorrow is the
            // first date whose balances include today's documents.
            var mai = DateTime.Today.AddDays(1).ToString("yyyyMMdd");
            // The invoice ID is empty, so no invoice of the customer is left out of the old debt.
            Assert.Equal(1150000, PosCongNo.GetNoCuHDS(mai, "J52KH", ""));
            Assert.Equal(1150000, PosCongNo.GetValueNoDK_PhaiThu(mai, "J52KH"));
            // Carries balances into 1 January of next year; this procedure takes its date as
            // yyyy-MM-dd, unlike the others.
            Db.ProcNonQuery("S00S_ChuyenSoDu_CNPhaiThu", "@Ngay", SqlDbType.NVarChar, (DateTime.Today.Year + 1) + "-01-01");
            // The carried receivable lands in S00T_DKCongNoKH, not in S00T_DKCongNoCT used for the
            // first test's opening.
            Assert.Equal(1150000, Num(Db.QueryScalar("SELECT SoTien FROM S00T_DKCongNoKH WHERE MaKH = N'J52KH' AND LoaiCN = N'PhaiThu'")));
            // Only @MaKH is passed, and the last row must be the return with the running balance 1
            // 150 000.
            var ct = Db.FetchTable("S10S_BC_CongNoPhaiThuChiTiet", "@MaKH", SqlDbType.NVarChar, "J52KH").Rows.Cast<DataRow>().Last();
            Assert.Equal("KHTraHang/250000/1150000", ct["LoaiCT"] + "/" + Num(ct["PSGiam"]).ToString("0") + "/" + Num(ct["SoDu"]).ToString("0"));
            // The by-customer report's single row gives the total decrease and the closing DuCK.
            var kh = Db.FetchTable("S10S_BC_CongNoPhaiThuChoKH", "@MaKH", SqlDbType.NVarChar, "J52KH").Rows[0];
            Assert.Equal("250000/1150000", Num(kh["PSGiam"]).ToString("0") + "/" + Num(kh["DuCK"]).ToString("0"));
            // The goods-level detail's last row must also be the return; the group report's DuCK
            // is appended to the same string for one comparison.
            var hh = Db.FetchTable("S10S_BC_CongNoPhaiThuChiTietHH", "@MaKH", SqlDbType.NVarChar, "J52KH").Rows.Cast<DataRow>().Last();
            Assert.Equal("KHTraHang/250000/1150000", hh["LoaiCT"] + "/" + Num(hh["PSGiam"]).ToString("0") + "/"
                + Num(Db.FetchTable("S10S_BC_CongNoPhaiThuTheoNhomKH", "@MaKH", SqlDbType.NVarChar, "J52KH").Rows[0]["DuCK"]).ToString("0"));
            // The receipt is dated tomorrow and is not linked to any invoice.
            Db.ExecNonQuery("INSERT INTO S05T_ThuChiTien (ID1, ID2, ThuChi, LoaiCT, NgayLap, MaKH, TongTien) VALUES (N'J52PT', N'PT-J52', N'Thu', N'TCN', DATEADD(day, 1, GETDATE()), N'J52KH', 150000)");
            // Starting the detail tomorrow, its first row already reflects the receipt: 1 150 000
            // - 150 000 = 1 000 000.
            Assert.Equal(1000000, Num(Db.FetchTable("S10S_BC_CongNoPhaiThuChiTiet", "@TuNgay", SqlDbType.NVarChar, mai, "@MaKH", SqlDbType.NVarChar, "J52KH").Rows[0]["SoDu"]));
        }
    }
}
