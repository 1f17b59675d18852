/*
 * Runs stock, purchase, production and processing scenarios against the migrated database. Each
 * test migrates, seeds its own Q-prefixed warehouses and goods, and then writes vouchers. Vouchers
 * are written either through the entities and PosKhos.Save or as raw SQL inserts. Results are read
 * back through entity loads, stored procedures called with Db.FetchTable or Db.ProcNonQuery, and
 * direct queries. One test also opens two list forms and calls their delete action. Every date
 * goes in as the Today string, so all vouchers fall within a single-day range.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo;
using EvteRo.Pos_Kho;
using PrineVo;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using TalriRo.AutoUpdate;
using Xunit;

namespace AppManager.Tests
{
    // The stock, purchase, production and processing jobs over the objects of
    // 0750..0753, through the program's own entities, loaders and Db calls. Codes start with "Q"
    // so that the rows of other tests do not mix in; vouchers are dated today.
    [Collection("StandIn")]
    public class StockProductionObjectsTests
    {
        /// <summary>
        /// Uses the yyyyMMdd form, so one string serves both as a date literal inside SQL and as
        /// the NVarChar date parameters. It is computed once, when the class is first used, not
        /// once per test.
        /// </summary>
        static readonly string Today = DateTime.Now.ToString("yyyyMMdd");

        /// <summary>
        /// Each test calls this first; only the deletion test also logs in, because it is the only
        /// one that opens forms.
        /// </summary>
        static void Migrate()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
        }

        static void Sql(string sql) => Db.ExecNonQuery(sql);

        /// <summary>
        /// Returns on timeout without failing, so the caller's next step shows the problem.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        /// <summary>
        /// Deletes and then re-inserts the tag's goods and warehouses, so every run starts from the
        /// same master rows. Codes are "Q", then the tag, then a suffix: tag "S" gives warehouses
        /// QSK1 and QSK2 and goods QSA and QSB. Goods A also gets the unit thung at factor 10.
        /// </summary>
        static void Seed(string tag)
        {
            Sql($"DELETE FROM S00T_HangHoa WHERE MaHang LIKE N'Q{tag}%'; DELETE FROM S00T_DMKho WHERE MaKho LIKE N'Q{tag}%'");
            Sql($@"INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'Q{tag}K1', N'Kho Q1'), (N'Q{tag}K2', N'Kho Q2');
                   INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT, SLTonToiThieu) VALUES (N'Q{tag}A', N'Hàng A', N'cai', 5), (N'Q{tag}B', N'Hàng B', N'kg', 0);
                   INSERT INTO S00T_HangHoa_DVT (MaHang, MaDVT, HeSoQD) VALUES (N'Q{tag}A', N'cai', 1), (N'Q{tag}A', N'thung', 10)");
        }

        /// <summary>
        /// Runs the entity's own loading for the given state and returns the same entity for
        /// chaining. As the tests use it, NewLoading yields a fresh ID1, one header row and no
        /// lines. ReadOnlyLoading reads the stored voucher whose ID was passed to the constructor.
        /// </summary>
        static T Load<T>(T entity, FormEntityState state) where T : FormChungTuEntity
        {
            entity.DoDataLoading(new DataLoadingAction { State = state });
            return entity;
        }

        // A receipt of two lines and an issue saved through PosKhos.Save, as the stock forms save
        // them, reopen with their lines; the stock count sheet, the position stock and the proposed
        // positions follow them: A = 30 + 20 - 1 thùng (10) = 40, B = 7.5 - 2.5 = 5.
        [Fact]
        public void StockVouchersReopenAndCountSheetsFollowThem()
        {
            Migrate();
            Seed("S");
            var pnk = Load(new NhapKhoEntity("", false), FormEntityState.NewLoading);
            Assert.Empty(pnk.dtItem.Rows);
            string id1 = pnk.ID1;
            var h = pnk.dtInfo.Rows[0];
            // ID2 is built from the new ID1, so it is unique per run and still starts with Q;
            // LoaiNX is 0 here and 1 on the issue below.
            h["ID2"] = "QPNK" + id1; h["LoaiCT"] = "PNK"; h["LoaiNX"] = 0; h["NgayLap"] = DateTime.Today; h["KhoNhap"] = "QSK1"; h["Huy"] = false; h["KhoaSo"] = false;
            // Appends one item row. Every line goes to warehouse QSK1 and is not cancelled; only
            // the goods, unit, quantity and position vary.
            void Line(DataTable t, string id, string ma, string dvt, decimal sl, string viTri)
            {
                var r = t.NewRow(); r["ID1"] = id; r["MaHang"] = ma; r["MaDVT"] = dvt; r["MaKho"] = "QSK1"; r["SoLuong"] = sl;
                r["ViTriKho"] = viTri; r["Huy"] = false; t.Rows.Add(r);
            }
            Line(pnk.dtItem, id1, "QSA", "cai", 30, "QSP1");
            Line(pnk.dtItem, id1, "QSA", "cai", 20, "QSP2");
            Line(pnk.dtItem, id1, "QSB", "kg", 7.5m, "QSP1");
            // Runs once all lines are added and before the save.
            pnk.SyncID1ForSave();
            // The header and lines reach PosKhos.Save together, inside the call that Db.ExecTran
            // makes with its db.
            Db.ExecTran(db => PosKhos.Save(pnk.dtInfo, pnk.dtItem, db));

            var pxk = Load(new XuatKhoEntity("", false), FormEntityState.NewLoading);
            string idX = pxk.ID1;
            h = pxk.dtInfo.Rows[0];
            h["ID2"] = "QPXK" + idX; h["LoaiCT"] = "PXK"; h["LoaiNX"] = 1; h["NgayLap"] = DateTime.Today; h["KhoXuat"] = "QSK1"; h["Huy"] = false; h["KhoaSo"] = false;
            // The issue keeps its own unit, thung, which the reload below reads back as stored,
            // while the stock figures convert it by the factor of 10 seeded for QSA.
            Line(pxk.dtItem, idX, "QSA", "thung", 1, "QSP1");
            Line(pxk.dtItem, idX, "QSB", "kg", 2.5m, "QSP1");
            pxk.SyncID1ForSave();
            Db.ExecTran(db => PosKhos.Save(pxk.dtInfo, pxk.dtItem, db));

            // Reloading read-only by id1 shows that the saved voucher picks up TenKhoNhap and each
            // line's TenHang from the seeded master rows.
            var again = Load(new NhapKhoEntity(id1, false), FormEntityState.ReadOnlyLoading);
            Assert.Equal("QSK1", again.dtInfo.Rows[0]["KhoNhap"]);
            Assert.Equal("Kho Q1", again.dtInfo.Rows[0]["TenKhoNhap"]);
            Assert.Equal(new[] { "Hàng A", "Hàng A", "Hàng B" }, again.dtItem.Rows.Cast<DataRow>().Select(r => (string)r["TenHang"]));
            // 57.5 = 30 + 20 + 7.5: the reloaded quantities stay in their own units and are only
            // added up here.
            Assert.Equal(57.5m, again.dtItem.Rows.Cast<DataRow>().Sum(r => (decimal)r["SoLuong"]));
            var issue = Load(new XuatKhoEntity(idX, false), FormEntityState.ReadOnlyLoading);
            Assert.Equal(new[] { "thung", "kg" }, issue.dtItem.Rows.Cast<DataRow>().Select(r => (string)r["DVT"]));

            // The sheet gives one row per goods in QSK1, with A first and B second, which the
            // array comparison depends on.
            var sheet = KiemKeKhoData.GetTonKiemKe(DateTime.Today, "QSK1", "", "", "v");
            Assert.Equal(new[] { 40m, 5m }, sheet.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["TonLT"])));

            // The positions are inserted only after both vouchers, with SLTonToiDa values of 100
            // and 20; the procedure then fills their SLTon from the lines' ViTriKho.
            Sql("INSERT INTO S00T_DMViTriKho (MaViTri, TenViTri_V, MaKho, SLTonToiDa) VALUES (N'QSP1', N'P1', N'QSK1', 100), (N'QSP2', N'P2', N'QSK1', 20)");
            Db.ProcNonQuery("S01S_CapNhatSLTon_ViTriKho", "@DenNgay", SqlDbType.NVarChar, Today, "@type", SqlDbType.Int, 0);
            // P1: 30 + 7.5 - 10 - 2.5 = 25; P2: 20 (full, so proposed only because it holds A).
            Assert.Equal(25m, Convert.ToDecimal(Db.QueryScalar("SELECT SLTon FROM S00T_DMViTriKho WHERE MaViTri = N'QSP1'")));
            var viTri = Db.FetchTable("S01S_DeXuatViTriKho", "@DenNgay", SqlDbType.NVarChar, Today, "@MaKho", SqlDbType.NVarChar, "QSK1",
                "@MaHang", SqlDbType.NVarChar, "QSA", "@chkShowMauSize", SqlDbType.Bit, false, "@chkDVTCW", SqlDbType.Bit, false,
                "@chkShowViTriKho", SqlDbType.Bit, true, "@chkNhomKho", SqlDbType.Bit, true, "@type", SqlDbType.SmallInt, 0, "@lang", SqlDbType.NVarChar, "v");
            // Both rows must show 20; which position each row belongs to is not checked.
            Assert.Equal(new[] { 20m, 20m }, viTri.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["SoLuongHH"])));
        }

        // A purchase order of two lines, part of one line received on a purchase invoice: the order
        // reopens with what is left, the invoice takes over only that, and the price history and
        // the supplier comparison show the invoice prices.
        [Fact]
        public void PurchaseOrdersGiveWhatIsLeftAndThePriceHistory()
        {
            Migrate();
            Seed("P");
            // Two suppliers, an order QPD1 with a 10% VAT line for QPA and a plain line for QPB,
            // and two invoice headers from different suppliers.
            Sql($@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V, IsNCC) VALUES (N'QPN1', N'NCC Q1', 1), (N'QPN2', N'NCC Q2', 1);
                   INSERT INTO S03T_DonDatHangMua_INFO (ID1, ID2, LoaiCT, NgayLap, MaKH, Huy) VALUES (N'QPD1', N'QDHM1', N'DHM', '{Today}', N'QPN1', 0);
                   INSERT INTO S03T_DonDatHangMua_ITEM (ID1, RowOrder, MaHang, MaDVT, SoLuong, DonGia, TyLeVAT, Huy) VALUES (N'QPD1', 1, N'QPA', N'cai', 10, 1000, 10, 0), (N'QPD1', 2, N'QPB', N'kg', 5, 2000, 0, 0);
                   INSERT INTO S03T_HoaDonMua_INFO (ID1, ID2, LoaiCT, NgayLap, MaKH, Huy) VALUES (N'QPM1', N'QHDM1', N'HDMH', '{Today}', N'QPN1', 0), (N'QPM2', N'QHDM2', N'HDMH', '{Today}', N'QPN2', 0);");
            // The order line's identity ID is read back because the invoice line links to it
            // through IDItemReft.
            long idA = Convert.ToInt64(Db.QueryScalar("SELECT ID FROM S03T_DonDatHangMua_ITEM WHERE ID1 = N'QPD1' AND MaHang = N'QPA'"));
            // Only QPM1's line refers to the order; QPM2's line of 6 at 900 has no reference, yet
            // it still counts in the price history and the comparison.
            Sql($@"INSERT INTO S03T_HoaDonMua_ITEM (ID1, MaHang, MaDVT, SoLuong, DonGia, ThanhTien, ID1Ref, IDItemReft, Huy) VALUES
                   (N'QPM1', N'QPA', N'cai', 4, 1000, 4000, N'QPD1', {idA}, 0), (N'QPM2', N'QPA', N'cai', 6, 900, 5400, NULL, NULL, 0)");

            var dhm = Load(new DonHangMuaEntity("QPD1", false), FormEntityState.ReadOnlyLoading);
            // SoLuongCL: A is 10 - 4 = 6, because QPM2's 6 are not deducted without a reference; B
            // stays 5, with nothing received.
            Assert.Equal(new[] { 6m, 5m }, dhm.dtItem.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["SoLuongCL"])));
            var conLai = Db.FetchTable("S03S_GetData_DonDatHangMua", "@ID1", SqlDbType.NVarChar, "QPD1", "@lang", SqlDbType.NVarChar, "v");
            // A: 6 x 1000 = 6000, with 10% VAT 6600; B: 5 x 2000 = 10000.
            Assert.Equal(new[] { 6m, 5m }, conLai.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["SoLuongCG"])));
            Assert.Equal(new[] { 6600m, 10000m }, conLai.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["ThanhTien"])));

            var lichSu = Db.FetchTable("S03S_GetDonGiaNhap", "@MaKH", SqlDbType.NVarChar, "", "@MaHang", SqlDbType.NVarChar, "QPA",
                "@lang", SqlDbType.NVarChar, "v", "@DenNgay", SqlDbType.NVarChar, Today);
            // With @MaKH empty both suppliers' prices come back; sorting first makes the check
            // independent of the procedure's row order.
            Assert.Equal(new[] { 900m, 1000m }, lichSu.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["DonGia"])).OrderBy(x => x));
            // @MaHang takes several codes joined by ";".
            var soSanh = Db.FetchTable("S03S_SoSanhGiaMua", "@MaHang", SqlDbType.NVarChar, "QPA;QPB", "@type", SqlDbType.SmallInt, 0, "@lang", SqlDbType.NVarChar, "v");
            // The order expected is QPN2, which invoiced at 900, before QPN1, which invoiced at
            // 1000.
            Assert.Equal(new[] { "QPN2", "QPN1" }, soSanh.Rows.Cast<DataRow>().Select(r => (string)r["MaKH"]));
        }

        // Material calculation from the sales of a day (recipes: 0.2 and 0.05 per unit; 30 + 20 sold)
        // with its material issue, from a production order (bill of materials 2.5 and 0.4 per 10
        // units; 40 ordered, 10 made) and the finished goods receipt of that order.
        [Fact]
        public void MaterialCalculationsGiveTheQuantitiesOfTheRecipesAndBills()
        {
            Migrate();
            Seed("M");
            // Seed does not clear S06T_DinhLuong, so QMA's recipe rows are removed here before
            // they are inserted again.
            Sql($@"DELETE FROM S06T_DinhLuong WHERE MaMon = N'QMA';
                   INSERT INTO S06T_DinhLuong (MaMon, DVTMon, MaNVL, DVTNVL, DinhLuong, MaKho) VALUES (N'QMA', N'cai', N'QMB', N'kg', 0.2, N'QMK1'), (N'QMA', N'cai', N'QMC', N'kg', 0.05, N'QMK1');
                   INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, NgayLap, Huy) VALUES (N'QMH1', N'QHD1', N'HDBL', '{Today}', 0), (N'QMH2', N'QHD2', N'HDBL', '{Today}', 0);
                   INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, MaDVT, SoLuong, Huy) VALUES (N'QMH1', N'QMA', N'cai', 30, 0), (N'QMH2', N'QMA', N'cai', 20, 0);
                   INSERT INTO S06T_DinhMuc_INFO (ID1, ID2, NgayLap, MaTP, SoLuong, Huy) VALUES (N'QMD1', N'QDM1', '{Today}', N'QMA', 10, 0);
                   INSERT INTO S06T_DinhMuc_Item (ID1, MaNVL, DVTNVL, SoLuong, KhoNVL, Huy) VALUES (N'QMD1', N'QMB', N'kg', 2.5, N'QMK1', 0), (N'QMD1', N'QMC', N'kg', 0.4, N'QMK2', 0);
                   INSERT INTO S06T_LenhSX_INFO (ID1, ID2, NgayLap, MaDMSX, MaKhoTP, MaTP, SoLuong, SoLuongDaSX, Huy) VALUES (N'QML1', N'QLSX1', '{Today}', N'QMD1', N'QMK2', N'QMA', 40, 10, 0);");

            // With @AutoGS and @TaoPhieuXNVL on, this run leaves both a calculation and the
            // material voucher lines checked below; the deletion test runs the same procedure with
            // both off.
            Db.ProcNonQuery("S06S_TinhDinhMuc", "@ID1", SqlDbType.NVarChar, "", "@AutoGS", SqlDbType.Bit, true, "@TuNgay", SqlDbType.NVarChar, Today,
                "@DenNgay", SqlDbType.NVarChar, Today, "@MaHang", SqlDbType.NVarChar, "QMA", "@TaoPhieuXNVL", SqlDbType.Bit, true,
                "@MaNVLap", SqlDbType.NVarChar, "", "@Type", SqlDbType.Int, 0);
            // ID1LSX IS NULL picks the calculation from sales, not the one that S06S_TinhDMSX
            // later makes for order QML1.
            string tdm = (string)Db.QueryScalar("SELECT ID1 FROM S06T_TinhDinhLuong_ITEM WHERE MaTP = N'QMA' AND MaNVL = N'QMB' AND ID1LSX IS NULL");
            var lines = Db.FetchTable("S01S_TPXK_FTDM", "@ID1", SqlDbType.NVarChar, tdm, "@lang", SqlDbType.NVarChar, "v", "@Type", SqlDbType.NVarChar, 0);
            // 30 + 20 = 50 sold: 0.2 × 50 = 10 of QMB and 0.05 × 50 = 2.5 of QMC, in the recipes'
            // order.
            Assert.Equal(new[] { 10m, 2.5m }, lines.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["SLYeuCauHH"])));
            // The voucher lines that refer to the calculation add up to 10 + 2.5 = 12.5.
            Assert.Equal(12.5m, Convert.ToDecimal(Db.QueryScalar("SELECT SUM(SoLuong) FROM S01T_PhieuNXCKho_ITEM WHERE ID1Ref = @ID1", "@ID1", SqlDbType.NVarChar, tdm)));
            Assert.Equal(2, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM S00T_LinkChungTu WHERE FID1 = @ID1", "@ID1", SqlDbType.NVarChar, tdm)));

            // @SLSanXuat is left empty, and the result below uses the order's own 40 - 10 = 30
            // still to make.
            Db.ProcNonQuery("S06S_TinhDMSX", "@ID1", SqlDbType.NVarChar, "", "@TuNgay", SqlDbType.NVarChar, Today, "@DenNgay", SqlDbType.NVarChar, Today,
                "@MaHang", SqlDbType.NVarChar, "QMA", "@SLSanXuat", SqlDbType.NVarChar, "", "@UserID", SqlDbType.NVarChar, "admin",
                "@MaNVLap", SqlDbType.NVarChar, "", "@Type", SqlDbType.Int, 0, "@LoaiCT", SqlDbType.NVarChar, "LSX");
            var mrp = Db.QueryReturnTable("SELECT MaNVL, SLYeuCauHH FROM S06T_TinhDinhLuong_ITEM WHERE ID1LSX = N'QML1' ORDER BY MaNVL");
            // 30 left to make: 2.5 / 10 * 30 = 7.5 and 0.4 / 10 * 30 = 1.2.
            Assert.Equal(new[] { 7.5m, 1.2m }, mrp.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["SLYeuCauHH"])));

            // The finished-goods receipt built from QML1 takes the remaining 30 into the order's
            // MaKhoTP, QMK2.
            var ntp = Db.FetchTable("S06S_CreateVoucherNX", "@ID1", SqlDbType.NVarChar, "QML1", "@lang", SqlDbType.NVarChar, "v", "@type", SqlDbType.Int, 0);
            Assert.Equal(30m, Convert.ToDecimal(ntp.Rows[0]["SoLuong"]));
            Assert.Equal("QMK2", ntp.Rows[0]["KhoNhap"]);
        }

        // Xóa on an unposted calculation from sales (TP QXA 1 sold: QXB 2, QXC 0.5) takes it off
        // "Tính xuất NVL Theo định mức", so a new run takes the invoice again; Xóa on an unposted MRP run takes it
        // off the MRP list (both marked another table cancelled).
        [Fact]
        public void AnUnpostedCalculationIsDeletedFromItsList()
        {
            // Login, the view provider and the modules are set up because this test opens list
            // forms and calls their delete action.
            Migrate();
            Assert.Equal(DialogResult.OK, TalriRo.User.LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            PrineVo.Menus.ModuleRegistry.LoadModules();
            Seed("X");
            // QXMRP is inserted directly as an uncancelled LSX calculation with GhiSo 0, so the
            // MRP list has a row to delete.
            Sql($@"DELETE FROM S06T_DinhLuong WHERE MaMon = N'QXA';
                   INSERT INTO S06T_DinhLuong (MaMon, DVTMon, MaNVL, DVTNVL, DinhLuong, MaKho) VALUES (N'QXA', N'cai', N'QXB', N'kg', 2, N'QXK1'), (N'QXA', N'cai', N'QXC', N'kg', 0.5, N'QXK1');
                   INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, NgayLap, Huy) VALUES (N'QXH1', N'QXHD1', N'HDBH', '{Today}', 0);
                   INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, MaDVT, SoLuong, Huy) VALUES (N'QXH1', N'QXA', N'cai', 1, 0);
                   INSERT INTO S06T_TinhDinhLuong_INFO (ID1, ID2, NgayLap, LoaiCT, GhiSo, Huy) VALUES (N'QXMRP', N'QXMRP', '{Today}', N'LSX', 0, 0)");
            // Recalculates from today's sales without posting, then lists the lines of every
            // uncancelled calculation of QXA as "MaNVL quantity", joined by commas. One unit sold
            // at 2 and 0.5 gives "QXB 2,QXC 0.5"; a second live calculation would give "QXB 2,QXB
            // 2,QXC 0.5,QXC 0.5".
            string Run()
            {
                Db.ProcNonQuery("S06S_TinhDinhMuc", "@ID1", SqlDbType.NVarChar, "", "@AutoGS", SqlDbType.Bit, false, "@TuNgay", SqlDbType.NVarChar, Today,
                    "@DenNgay", SqlDbType.NVarChar, Today, "@MaHang", SqlDbType.NVarChar, "QXA", "@TaoPhieuXNVL", SqlDbType.Bit, false, "@MaNVLap", SqlDbType.NVarChar, "", "@Type", SqlDbType.Int, 0);
                return string.Join(",", Db.FetchTable("SELECT i.ID1, i.MaNVL, i.SLYeuCauHH FROM S06T_TinhDinhLuong_ITEM i JOIN S06T_TinhDinhLuong_INFO a ON a.ID1 = i.ID1 WHERE i.MaTP = N'QXA' AND a.Huy = 0 ORDER BY i.MaNVL")
                    .Rows.Cast<DataRow>().Select(r => r["MaNVL"] + " " + Convert.ToDecimal(r["SLYeuCauHH"]).ToString("0.#")));
            }
            Assert.Equal("QXB 2,QXC 0.5", Run());
            // The calculation to delete is found through its link to invoice QXH1 and must still
            // be uncancelled.
            var tdm = (string)Db.QueryScalar("SELECT a.ID1 FROM S06T_TinhDinhLuong_INFO a JOIN S00T_LinkChungTu l ON l.FID1 = a.ID1 WHERE l.TID1 = N'QXH1' AND a.Huy = 0");
            Form Open(Type loader) { var f = BaseFormLoader.NewForm(loader, loader.GetCustomAttribute<MenuFormAttribute>()); f.Show(); return f; }
            var list = (SydaraFormBangKe)Open(typeof(EvteRo.PosKho.BkTinhDinhLuongLoader));
            // The filter is built from tdm in quotes; the wait ends once the list's table holds
            // that row.
            WaitFor(() => list.g.Table?.Select($"ID1 = '{tdm}'").Length > 0);
            // FindRow searches the ID1 column from the first non-fixed row, and the index it finds
            // becomes the row that OnDelete then acts on.
            list.g.Row = list.g.FindRow(tdm, list.g.Rows.Fixed, list.g.Cols.IndexOf("ID1"), false);
            // OnDelete is called directly, with arguments built for this form, instead of through
            // a button.
            list.Adapter.OnDelete(ActionArgs.Form(list).Build());
            Assert.DoesNotContain(tdm, Db.FetchTable("S06_GetList_TinhDinhMuc", "@TuNgay", SqlDbType.NVarChar, Today, "@DenNgay", SqlDbType.NVarChar, Today).Rows.Cast<DataRow>().Select(r => r["ID1"]));
            // The same string again proves two things: the deleted calculation no longer counts,
            // since Run keeps only Huy = 0, and the invoice was taken again; an empty string would
            // mean the invoice stayed used.
            Assert.Equal("QXB 2,QXC 0.5", Run());
            var mrp = (SydaraBangKe)Open(typeof(EvteRo.PosSanXuat.BkTinhMrpLoader));
            WaitFor(() => mrp.g.Table?.Select("ID1 = 'QXMRP'").Length > 0);
            // This list's grid is a DataGridView, so the row is selected by making the first
            // visible cell of the QXMRP row current.
            mrp.g.CurrentCell = mrp.g.Rows.Cast<DataGridViewRow>().First(r => Equals(mrp.g.GetDataRow(r.Index)?["ID1"], "QXMRP")).Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            mrp.Adapter.OnDelete(ActionArgs.Form(mrp).Build());
            Assert.DoesNotContain("QXMRP", Db.FetchTable("S06_GetList_MRP", "@TuNgay", SqlDbType.NVarChar, Today, "@DenNgay", SqlDbType.NVarChar, Today).Rows.Cast<DataRow>().Select(r => r["ID1"]));
            // Closing every open form leaves no window behind for the next test.
            foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Close();
        }

        // A processing order of two lines, a receipt and an issue made from it: the order lines give
        // what is left to receive and to issue, the receipt's lot what is left in it, and the
        // contract's and the settlement's reference views find the documents.
        [Fact]
        public void ProcessingOrdersGiveWhatIsLeftAndTheirDocuments()
        {
            Migrate();
            Seed("G");
            Sql($@"INSERT INTO S09T_HopDong_INFO (ID1, ID2, LoaiCT, TenHD, NgayLap, MaKH, Huy) VALUES (N'QGH1', N'QHD-1', N'PHD', N'HĐ Q', '{Today}', N'QGC', 0);
                   INSERT INTO S08T_LenhGiaCong_INFO (ID1, ID2, NgayLap, MaKH, MaKho, MaHopDong, Huy) VALUES (N'QGL1', N'QLGC1', '{Today}', N'QGC', N'QGK1', N'QHD-1', 0);
                   INSERT INTO S08T_LenhGiaCong_ITEM (ID1, MaHang, MaDVT, SoLuong, DonGia, Huy) VALUES (N'QGL1', N'QGA', N'cai', 10, 100, 0), (N'QGL1', N'QGB', N'kg', 6, 50, 0);");
            // The order line's ID is read back because the receipt and issue lines refer to it
            // through IDItemReft.
            long idA = Convert.ToInt64(Db.QueryScalar("SELECT ID FROM S08T_LenhGiaCong_ITEM WHERE ID1 = N'QGL1' AND MaHang = N'QGA'"));
            // Receipt QGR1 takes in 4 of QGA and issue QGX1 sends out 3, both in lot QGLOT and
            // against order line idA. Only the receipt's header names the contract. The settlement
            // refers to the receipt, and one link row ties the order to the settlement.
            Sql($@"INSERT INTO S08T_PhieuNXCFLGC_INFO (ID1, ID2, LoaiCT, LoaiNX, NgayLap, KhoNhap, MaHopDong, Huy) VALUES (N'QGR1', N'QNGC1', N'NGC', 0, '{Today}', N'QGK1', N'QHD-1', 0), (N'QGX1', N'QXGC1', N'XGC', 1, '{Today}', N'QGK1', NULL, 0);
                   INSERT INTO S08T_PhieuNXCFLGC_ITEM (ID1, LoaiNX, MaHang, MaKho, SoLuong, IdLot, SoLot, GiaVon, ID1Ref, IDItemReft, Huy) VALUES
                   (N'QGR1', 0, N'QGA', N'QGK1', 4, N'QGLOT', N'LOT-Q', 90, N'QGL1', {idA}, 0), (N'QGX1', 1, N'QGA', N'QGK1', 3, N'QGLOT', N'LOT-Q', 0, N'QGL1', {idA}, 0);
                   INSERT INTO S08T_PhieuQuyetToan_INFO (ID1, ID2, LoaiCT, NgayLap, MaHopDong, Huy) VALUES (N'QGQ1', N'QPQT1', N'PQT', '{Today}', N'QHD-1', 0);
                   INSERT INTO S08T_PhieuQuyetToan_ITEM (ID1, MaHang, SoLuong, ID1Ref, Huy) VALUES (N'QGQ1', N'QGA', 4, N'QGR1', 0);
                   INSERT INTO S00T_LinkChungTu (FID1, FID2, FLoai, TID1, TID2, TLoai, Huy) VALUES (N'QGL1', N'QLGC1', N'LGC', N'QGQ1', N'QPQT1', N'PQT', 0);");

            var nhap = Db.FetchTable("S08S_GetLenhGiaCongItem", "@ID1", SqlDbType.NVarChar, "QGL1", "@lang", SqlDbType.NVarChar, "v", "@Type", SqlDbType.NVarChar, 0);
            // Left to receive: QGA is 10 - 4 = 6, and QGB is 6, with nothing received.
            Assert.Equal(new[] { 6m, 6m }, nhap.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["SoLuong"])));
            var xuat = Db.FetchTable("S08S_TaoPXKTuLGC", "@ID1", SqlDbType.NVarChar, "QGL1", "@lang", SqlDbType.NVarChar, "v", "@Type", SqlDbType.NVarChar, 0);
            // Left to issue: QGA is 10 - 3 = 7, and QGB is 6.
            Assert.Equal(new[] { 7m, 6m }, xuat.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["SoLuong"])));
            var lot = Db.FetchTable("S08S_GetLotDateMaHang", "@MaKho", SqlDbType.NVarChar, "QGK1", "@MaHang", SqlDbType.NVarChar, "QGA");
            // Lot QGLOT in QGK1: 4 received - 3 issued = 1 left.
            Assert.Equal(1m, Convert.ToDecimal(lot.Rows[0]["LSCLai"]));

            // Each reference lookup is checked only by the ID2 of its first row, so extra rows
            // would not fail these asserts.
            Assert.Equal("QNGC1", Db.FetchTable("S09S_GetRef_HopDong_PNK", "@MaHopDong", SqlDbType.NVarChar, "QHD-1").Rows[0]["ID2"]);
            Assert.Equal("QLGC1", Db.FetchTable("S09S_GetRef_HopDong_LGC", "@MaHopDong", SqlDbType.NVarChar, "QHD-1").Rows[0]["ID2"]);
            Assert.Equal("QLGC1", Db.FetchTable("S08S_GetRef_PhieuQuyetToan_LGC", "@ID1PQT", SqlDbType.NVarChar, "QGQ1").Rows[0]["ID2"]);
            Assert.Equal("QNGC1", Db.FetchTable("S08S_GetRef_PhieuQuyetToan_PNK", "@ID1PQT", SqlDbType.NVarChar, "QGQ1").Rows[0]["ID2"]);
        }
    }
}
