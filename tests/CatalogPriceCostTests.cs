/*
 * Integration tests against a migrated database: each test reruns the migration, deletes and then
 * seeds rows keyed by a T19 or T90 prefix, calls the program's lookups, data classes and stored
 * procedures, and checks the rows, prices, costs and balances they return. Every test calls
 * Migrate first, because the seeds rely on the schema it brings up. The helpers Exec and Codes are
 * shared by all tests. Putting the class in the "StandIn" xUnit collection keeps it from running
 * in parallel with the other classes of that collection, which share the same tables.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EvteRo;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_DanhMuc;
using EvteRo.Pos_Kho;
using PrineVo;
using TalriRo.AutoUpdate;
using Xunit;

namespace AppManager.Tests
{
    // Catalogs, lookups, prices and cost price: what the documents pick and the jobs that work prices,
    // costs and balances out of the vouchers, through the program's own data classes.
    [Collection("StandIn")]
    public class CatalogPriceCostTests
    {
        /// <summary>
        /// Brings the database schema up to date through DbMigrate.DbUpdate after removing the
        /// DbUp.last file from the startup folder; every test starts with it.
        /// </summary>
        static void Migrate()
        {
            // Makes relative paths resolve from the test binaries' folder rather than from
            // wherever the test runner was started.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // File.Delete does nothing when the file is absent, so a first run on a clean folder
            // does not fail here.
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
        }

        /// <summary>
        /// Runs SQL text without reading results; several statements separated by semicolons go
        /// through in one call, as the seeds below use.
        /// </summary>
        static void Exec(string sql) => Db.ExecNonQuery(sql);

        /// <summary>
        /// Joins one column of every row with commas, in the order the query returned them, so
        /// assertions on the result also check order; for example, the rows CAI and THUNG give
        /// "CAI,THUNG". Convert.ToString turns DBNull into an empty string.
        /// </summary>
        static string Codes(DataTable dt, string col = "Code") => string.Join(",", dt.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[col])));

        // A document's pickers: staff, units of a goods item with their factor, the customer's default
        // address and contact, the payment kinds.
        [Fact]
        public void TheLookupsOfADocumentListTheCatalogs()
        {
            // The checks below need the catalogs of the current schema, so the migration runs
            // before anything is seeded.
            Migrate();
            // Deletes leftovers of earlier runs by prefix, so the inserts below do not collide on
            // keys and the lookups see exactly these rows.
            Exec("DELETE FROM S00T_KhachHang WHERE MaKH LIKE N'T19%'; DELETE FROM S00T_DSDiaChi WHERE ObjectID LIKE N'T19%'; DELETE FROM S00T_DSLienHe WHERE ObjectID LIKE N'T19%'");
            Exec("DELETE FROM S00T_HangHoa_DVT WHERE MaHang = N'T19A'");
            // Seeds one staff row (IsNV 1) and one customer (IsKH 1). The customer has two
            // addresses, of which only Kho B is the default, and one default contact. Goods T19A
            // gets base unit CAI with factor 1 and unit THUNG with factor 12.
            Exec(@"INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH, IsNV) VALUES (N'T19NV', N'Nhân viên', 1, 0, 1), (N'T19KH', N'Khách', 4, 1, 0);
INSERT INTO S00T_DSDiaChi (ObjectType, ObjectID, AdressName, IsDefault) VALUES (1, N'T19KH', N'Kho A', 0), (1, N'T19KH', N'Kho B', 1);
INSERT INTO S00T_DSLienHe (ObjectType, ObjectID, ContactName, Phone, Mobile, IsDefault) VALUES (1, N'T19KH', N'Anh Ba', N'028', N'090', 1);
INSERT INTO S00T_HangHoa_DVT (MaHang, MaDVT, HeSoQD, CoBan) VALUES (N'T19A', N'CAI', 1, 1), (N'T19A', N'THUNG', 12, 0)");

            var nv = EvteRo.Lookup.Handlers.NhanVienLookup.GetCodeName_NhanVien();
            // The staff picker must include T19NV and leave out T19KH, whose IsNV is 0.
            Assert.Contains("T19NV", Codes(nv));
            Assert.DoesNotContain("T19KH", Codes(nv));

            var dvt = DanhMucs.GetCodeName_DVTTheoMaHang("T19A");
            // Both units come back in this order, and the second row carries THUNG's factor 12
            // from HeSoQD in the HSDVTCB column.
            Assert.Equal("CAI,THUNG", Codes(dvt));
            Assert.Equal(12.0, Convert.ToDouble(dvt.Rows[1]["HSDVTCB"]));

            // The customer's info row takes the default address (Kho B over Kho A) and the
            // contact's mobile number 090 rather than the phone number 028.
            var kh = DanhMucs.GetDataInfo_KhachHang("T19KH").Rows[0];
            Assert.Equal("Kho B", kh["DiaChiGiaoHang"]);
            Assert.Equal("090", kh["SDTNguoiLienHe"]);

            // These four payment-kind codes are not seeded here, so they must come from the
            // migrated schema, in exactly this order.
            Assert.Equal("CTH,CBT,CCN,CTK", Codes(DanhMucs.GetCodeName_LoaiPhieuChi()));
        }

        // A sales line: the goods row of the chosen price list, the scan by barcode, the price for
        // the customer by quantity (an item promotion from 10 units), and the missing goods that the
        // price-list form adds to a list.
        [Fact]
        public void ADocumentLineTakesTheGoodsRowAndItsPrice()
        {
            Migrate();
            // Clears the goods, the price lists and their lines, the promotion and the customer of
            // earlier runs by their T19 codes.
            Exec("DELETE FROM S00T_HangHoa WHERE MaHang LIKE N'T19%'; DELETE FROM S00T_DMGiaBan_Info WHERE MaBG LIKE N'T19%'; DELETE FROM S00T_DMGiaBan_Item WHERE MaBG LIKE N'T19%'");
            Exec("DELETE FROM S07T_KhuyenMai WHERE ID1 = N'T19KM'; DELETE FROM S07T_KhuyenMai_MaHang WHERE ID1 = N'T19KM'; DELETE FROM S00T_KhachHang WHERE MaKH = N'T19K2'");
            // Seeds two goods items with barcodes in MaHang2 and two price lists for T19A: T19SI
            // at 100,000 and T19VIP at 90,000. Customer T19K2 is set to use T19VIP. A KMMaHang
            // promotion running from 2020 to 2099 prices T19A at 85,000 once the quantity
            // (ColApDungGT SoLuong) reaches TuGiaTri 10.
            Exec(@"INSERT INTO S00T_HangHoa (MaHang, MaHang2, TenHang_V, DVT) VALUES (N'T19A', N'893019001', N'Hàng A', N'CAI'), (N'T19B', N'893019002', N'Hàng B', N'KG');
INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung) VALUES (N'T19SI', N'Giá sỉ', N'0', 1), (N'T19VIP', N'Giá VIP', N'0', 1);
INSERT INTO S00T_DMGiaBan_Item (MaBG, MaHang, MaHangPrimary, MaDVT, Gia1) VALUES (N'T19SI', N'T19A', N'T19A', N'CAI', 100000), (N'T19VIP', N'T19A', N'T19A', N'CAI', 90000);
INSERT INTO S00T_KhachHang (MaKH, TenKH_V, IsKH, MaBG) VALUES (N'T19K2', N'Khách VIP', 1, N'T19VIP');
INSERT INTO S07T_KhuyenMai (ID1, ID2, LoaiKMai, ApDungKM, NgayBatDau, NgayKetThuc) VALUES (N'T19KM', N'T19KM', N'KMMaHang', N'ALL', '2020-01-01', '2099-12-31');
INSERT INTO S07T_KhuyenMai_MaHang (ID1, MaHang, MaBienThe, MaDVT, GiaBan, UpdateGia, ColApDungGT, TuGiaTri) VALUES (N'T19KM', N'T19A', N'T19A', N'CAI', 85000, 1, N'SoLuong', 10)");

            // For the wholesale list T19SI, T19A's row carries that list's Gia1 of 100,000 as
            // GiaBanSi, together with the line's unit CAI.
            var rows = EvteRo.Lookup.Handlers.HangHoaBanLookup.GetDataHangHoaGia(LoaiBangGia.Si, "T19SI").Select("Code = 'T19A'");
            Assert.Equal(100000.0, Convert.ToDouble(rows[0]["GiaBanSi"]));
            Assert.Equal("CAI", rows[0]["MaDVT"]);

            // The barcode 893019002 is matched through MaHang2 to T19B; the same scan with 0 as
            // the last argument returns no rows at all.
            Assert.Equal("T19B", PosBanHangs.GetDataHangHoaByBarCode("893019002", "v", 1).Rows[0]["Code"]);
            Assert.Equal(0, PosBanHangs.GetDataHangHoaByBarCode("893019002", "v", 0).Rows.Count);

            // Reads GiaBan from the first row of S00S_GetGiaBan for customer T19K2, goods T19A and
            // unit CAI, with blank colour, size and price type, and the quantity passed in.
            double Gia(double soLuong) => Convert.ToDouble(Db.FetchTable("S00S_GetGiaBan", "@MaKH", SqlDbType.NVarChar, "T19K2",
                "@MaHang", SqlDbType.NVarChar, "T19A", "@MaDVT", SqlDbType.NVarChar, "CAI", "@MaMau", SqlDbType.NVarChar, "",
                "@MaSize", SqlDbType.NVarChar, "", "@SoLuong", SqlDbType.Float, soLuong, "@LoaiGC", SqlDbType.NVarChar, "",
                "@ColApDungGT", SqlDbType.NVarChar, "SoLuong").Rows[0]["GiaBan"]);
            // Traced: a quantity of 2 is below the promotion's 10, so the customer's own list
            // T19VIP gives 90,000; a quantity of 12 reaches 10, so the promotion's 85,000 applies.
            Assert.Equal(90000.0, Gia(2));
            Assert.Equal(85000.0, Gia(12));

            // Before this call, T19VIP holds only T19A. Afterwards T19B must be on the list too,
            // and T19A must appear only once in the expected string, so an existing line is not
            // added a second time.
            BangGiaRepository.InsertMissingItems("T19VIP", "v");
            // Every goods item of the catalog joins the list; other tests' goods may be there too.
            Assert.Equal("T19A,T19B", string.Join(",", Codes(BangGiaRepository.LoadItemsForCopy("T19VIP", "v"), "MaHang").Split(',').Where(c => c.StartsWith("T19"))));
        }

        // A goods item without a price model of its own takes its group's (catch weight, 2): the
        // goods lookup then prices it from the list's second price, as the model it shows says.
        [Fact]
        public void AGoodsItemIsPricedByItsGroupsPriceModel()
        {
            Migrate();
            // Removes the goods item, group and price-list lines of earlier runs so the inserts
            // below start clean.
            Exec("DELETE FROM S00T_HangHoa WHERE MaHang = N'T19G'; DELETE FROM S00T_NhomHang WHERE MaNhom = N'T19NG'; DELETE FROM S00T_DMGiaBan_Item WHERE MaBG = N'T19CW'");
            // The group T19NG has MoHinhGia 2. Goods item T19G sets no model of its own and
            // belongs to that group. List T19CW gives T19G a Gia1 of 100,000 and a Gia2 of
            // 150,000.
            Exec(@"INSERT INTO S00T_NhomHang (MaNhom, TenNhom_V, MoHinhGia) VALUES (N'T19NG', N'Nhóm CW', 2);
INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT, NhomHang) VALUES (N'T19G', N'Hàng G', N'KG', N'T19NG');
INSERT INTO S00T_DMGiaBan_Item (MaBG, MaHang, MaHangPrimary, MaDVT, Gia1, Gia2) VALUES (N'T19CW', N'T19G', N'T19G', N'KG', 100000, 150000)");

            // Runs the lookup's SQL_HangHoaGia text directly, bound to list T19CW and filtered to
            // T19G, so the first row is that item.
            var row = Db.QueryReturnTable(EvteRo.Lookup.Handlers.LookupHangHoaSetup.SQL_HangHoaGia,
                "@MaBG", SqlDbType.NVarChar, "T19CW", "@strFilter", SqlDbType.NVarChar, "T19G").Rows[0];
            // The row shows the group's model 2, and GiaBanSi is Gia2 (150,000) rather than Gia1
            // (100,000).
            Assert.Equal(2, Convert.ToInt32(row["MoHinhGia"]));
            Assert.Equal(150000.0, Convert.ToDouble(row["GiaBanSi"]));
            // The lookup's GetDataHangHoaGia path must give the same 150,000 as the raw SQL above.
            Assert.Equal(150000.0, Convert.ToDouble(EvteRo.Lookup.Handlers.HangHoaBanLookup.GetDataHangHoaGia(LoaiBangGia.Si, "T19CW").Select("Code = 'T19G'")[0]["GiaBanSi"]));
        }

        // The monthly cost run, worked by hand: opening 10 at 1,000,000; March receipt 20 at
        // 130,000, issue 15 and a sale of 2 -> (1,000,000 + 2,600,000) / 30 = 120,000 each, the
        // issue is worth 1,800,000 and the month's 17 issued 2,040,000; April receipt 5 at 150,000 ->
        // (13 x 120,000 + 750,000) / 18 = 128,333.3333, which is also the provisional cost of a line
        // in May.
        [Fact]
        public void TheCostRunWorksTheWeightedAverageOutOfTheStockVouchers()
        {
            Migrate();
            // Clears the item's opening stock and any earlier cost results, so the weighted
            // average starts only from the seeded rows.
            Exec("DELETE FROM S00T_DKTonKho WHERE MaHang = N'T19C'; DELETE FROM S00T_TinhGiaVon WHERE MaHang = N'T19C'");
            Exec("DELETE FROM S01T_PhieuNXCKho_INFO WHERE ID1 LIKE N'T19%'; DELETE FROM S01T_PhieuNXCKho_ITEM WHERE ID1 LIKE N'T19%'");
            Exec("DELETE FROM S04T_HOADONBAN_INFO WHERE ID1 = N'T19H'; DELETE FROM S04T_HOADONBAN_ITEM WHERE ID1 = N'T19H'; DELETE FROM S00T_HangHoa WHERE MaHang = N'T19C'");
            // Seeds a 2025 opening of 10 units worth 1,000,000 in K1. A receipt on 5 March brings
            // 20 at 130,000, an issue on 20 March takes 15 with a value of 0 that the run fills
            // in, and a receipt on 2 April brings 5 at 150,000. An invoice on 21 March sells 2.
            Exec(@"INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'T19C', N'Hàng C', N'CAI');
INSERT INTO S00T_DKTonKho (Nam, MaKho, MaHang, MaDVT, SoLuong, ThanhTien) VALUES (2025, N'K1', N'T19C', N'CAI', 10, 1000000);
INSERT INTO S01T_PhieuNXCKho_INFO (ID1, ID2, LoaiCT, LoaiNX, NgayLap, KhoNhap, KhoXuat) VALUES
 (N'T19N1', N'PNK1', N'PNK', 0, '2025-03-05', N'K1', NULL), (N'T19X1', N'PXK1', N'PXK', 1, '2025-03-20', NULL, N'K1'), (N'T19N2', N'PNK2', N'PNK', 0, '2025-04-02', N'K1', NULL);
INSERT INTO S01T_PhieuNXCKho_ITEM (ID1, MaHang, MaDVT, SoLuong, DonGia, ThanhTien) VALUES
 (N'T19N1', N'T19C', N'CAI', 20, 130000, 2600000), (N'T19X1', N'T19C', N'CAI', 15, 0, 0), (N'T19N2', N'T19C', N'CAI', 5, 150000, 750000);
INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, NgayLap) VALUES (N'T19H', N'HD1', '2025-03-21');
INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, MaDVT, SoLuong, GiaBan) VALUES (N'T19H', N'T19C', N'CAI', 2, 200000)");

            // March runs first: April's expected figure starts from March's closing of 13 x
            // 120,000 = 1,560,000. Each call must report success.
            Assert.True(TinhGiaVonData.TinhGiaVon(2025, 3, "admin", CancellationToken.None));
            Assert.True(TinhGiaVonData.TinhGiaVon(2025, 4, "admin", CancellationToken.None));
            // After the runs, April 2025 must appear in the list of cost periods.
            Assert.Contains(TinhGiaVonData.GetDanhSachKy(), k => k.Nam == 2025 && k.Thang == 4);

            // March's detail: GiaVon is 120,000 and TienXuat is 17 x 120,000 = 2,040,000, the 15
            // issued plus the 2 sold.
            var mar = TinhGiaVonData.GetChiTiet(3, 2025, "admin").Select("MaHang = 'T19C'")[0];
            Assert.Equal(120000.0, Convert.ToDouble(mar["GiaVon"]));
            Assert.Equal(2040000.0, Convert.ToDouble(mar["TienXuat"]));
            // The run writes costs back into the vouchers. The issue line, seeded at 0, now holds
            // 15 x 120,000 = 1,800,000, and the invoice line's GiaVon is 120,000.
            Assert.Equal(1800000.0, Convert.ToDouble(Db.QueryScalar("SELECT ThanhTien FROM S01T_PhieuNXCKho_ITEM WHERE ID1 = N'T19X1'")));
            Assert.Equal(120000.0, Convert.ToDouble(Db.QueryScalar("SELECT GiaVon FROM S04T_HOADONBAN_ITEM WHERE ID1 = N'T19H'")));
            // April: (1,560,000 + 750,000) / 18 = 128,333.33, compared to 2 decimal places.
            Assert.Equal(128333.33, Convert.ToDouble(TinhGiaVonData.GetChiTiet(4, 2025, "admin").Select("MaHang = 'T19C'")[0]["GiaVon"]), 2);

            // No May run exists, so the provisional cost for 15 May is expected to be April's
            // 128,333.33.
            var tamTinh = DanhMucs.GetGiaVonTamTinh("T19C", new DateTime(2025, 5, 15));
            Assert.Equal(128333.33, Convert.ToDouble(tamTinh.Rows[0]["GiaVon"]), 2);
        }

        // The cost run counts a line in a second unit in the base unit: 2 HOP (10 CAI each)
        // at 100,000 + 5 CAI at 10,000 received, 1 HOP sold -> 250,000 / 25 = 10,000 a CAI; 15 CAI
        // worth 150,000 are left and the sale costs 100,000.
        [Fact]
        public void TheCostRunCountsALineInASecondUnitInTheBaseUnit()
        {
            Migrate();
            // Clears the cost results, the unit table and the goods item T90A, so that only the
            // seeded units and factors apply.
            Exec("DELETE FROM S00T_TinhGiaVon WHERE MaHang = N'T90A'; DELETE FROM S00T_HangHoa_DVT WHERE MaHang = N'T90A'; DELETE FROM S00T_HangHoa WHERE MaHang = N'T90A'");
            Exec("DELETE FROM S01T_PhieuNXCKho_INFO WHERE ID1 = N'T90N'; DELETE FROM S01T_PhieuNXCKho_ITEM WHERE ID1 = N'T90N'; DELETE FROM S04T_HOADONBAN_INFO WHERE ID1 = N'T90H'; DELETE FROM S04T_HOADONBAN_ITEM WHERE ID1 = N'T90H'");
            // Sets CAI as the base unit (factor 1) and HOP at factor 10. A receipt into K90 on 5
            // June brings 2 HOP for 200,000 and 5 CAI for 50,000, and an invoice on 20 June sells
            // 1 HOP from K90. There is no opening stock row.
            Exec(@"INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'T90A', N'Hàng 90', N'CAI');
INSERT INTO S00T_HangHoa_DVT (MaHang, MaDVT, HeSoQD, CoBan) VALUES (N'T90A', N'CAI', 1, 1), (N'T90A', N'HOP', 10, 0);
INSERT INTO S01T_PhieuNXCKho_INFO (ID1, ID2, LoaiCT, LoaiNX, NgayLap, KhoNhap) VALUES (N'T90N', N'PNK90', N'PNK', 0, '2025-06-05', N'K90');
INSERT INTO S01T_PhieuNXCKho_ITEM (ID1, MaHang, MaDVT, SoLuong, DonGia, ThanhTien) VALUES (N'T90N', N'T90A', N'HOP', 2, 100000, 200000), (N'T90N', N'T90A', N'CAI', 5, 10000, 50000);
INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, NgayLap, MaKho) VALUES (N'T90H', N'HD90', '2025-06-20', N'K90');
INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, MaDVT, SoLuong, GiaBan, TienHang) VALUES (N'T90H', N'T90A', N'HOP', 1, 110000, 110000)");

            // Only June is run; it must report success.
            Assert.True(TinhGiaVonData.TinhGiaVon(2025, 6, "admin", CancellationToken.None));

            var jun = TinhGiaVonData.GetChiTiet(6, 2025, "admin").Select("MaHang = 'T90A'")[0];
            // 2 HOP make 20 CAI, plus 5 CAI gives 25 CAI; 250,000 / 25 = 10,000 each. The closing
            // stock is 25 − 10 = 15 CAI, and 15 x 10,000 gives TienCuoiKy 150,000.
            Assert.Equal(10000.0, Convert.ToDouble(jun["GiaVon"]));
            Assert.Equal(150000.0, Convert.ToDouble(jun["TienCuoiKy"]));
            // The stock report up to 30 June must show the same 150,000 in TienTon.
            var ton = Db.FetchTable("S10S_BC_TonKho", "@DenNgay", SqlDbType.DateTime, new DateTime(2025, 6, 30), "@MaHang", SqlDbType.NVarChar, "T90A");
            Assert.Equal(150000.0, Convert.ToDouble(ton.Rows[0]["TienTon"]));
            // The profit detail for June costs the sale at 10 CAI x 10,000 = 100,000, not at 1 x
            // 10,000, so the HOP line is converted to the base unit there as well.
            var laiLo = Db.FetchTable("AR_RP_Detail", "@TuNgay", SqlDbType.DateTime, new DateTime(2025, 6, 1), "@DenNgay", SqlDbType.DateTime, new DateTime(2025, 6, 30), "@MaHang", SqlDbType.NVarChar, "T90A");
            Assert.Equal(100000.0, Convert.ToDouble(laiLo.Rows[0]["TienVon"]));
        }

        // Issuing from stock: the lots of a goods item that still hold stock (the lot picker) and the
        // quantity left per goods for the issue checks, without the voucher being edited.
        [Fact]
        public void AnIssueSeesTheLotsAndTheStockLeft()
        {
            Migrate();
            // All dates are built from the current year, so the opening row and the vouchers fall
            // in the year the checks read, and the lots expire one and two years later.
            int nam = DateTime.Now.Year;
            Exec("DELETE FROM S00T_DKTonKho WHERE MaHang = N'T19L'; DELETE FROM S01T_PhieuNXCKho_INFO WHERE ID1 LIKE N'T19L%'; DELETE FROM S01T_PhieuNXCKho_ITEM WHERE ID1 LIKE N'T19L%'");
            // Seeds an opening of 4 units with no lot. A receipt brings lot L1 (20 units, 2,000)
            // and lot L2 (5 units, 600), and an issue takes 8 from L1.
            Exec($@"INSERT INTO S00T_DKTonKho (Nam, MaKho, MaHang, SoLuong, ThanhTien) VALUES ({nam}, N'K1', N'T19L', 4, 400);
INSERT INTO S01T_PhieuNXCKho_INFO (ID1, ID2, LoaiCT, LoaiNX, NgayLap, KhoNhap, KhoXuat) VALUES
 (N'T19LN', N'PNK1', N'PNK', 0, '{nam}-01-02', N'K1', NULL), (N'T19LX', N'PXK1', N'PXK', 1, '{nam}-01-03', NULL, N'K1');
INSERT INTO S01T_PhieuNXCKho_ITEM (ID1, MaHang, SoLuong, ThanhTien, IdLot, SoLot, HanDung) VALUES
 (N'T19LN', N'T19L', 20, 2000, N'L1', N'LOT1', '{nam + 1}-01-01'), (N'T19LN', N'T19L', 5, 600, N'L2', N'LOT2', '{nam + 2}-01-01'),
 (N'T19LX', N'T19L', 8, 800, N'L1', N'LOT1', '{nam + 1}-01-01')");

            // The lot picker for K1 lists L1 then L2. L1 has 20 − 8 = 12 left, and its unit price
            // is 2,000 / 20 = 100.
            var lots = Db.FetchTable("S00S_GetLot_TheoMaHang", "@MaKho", SqlDbType.NVarChar, "K1", "@SoLuongXuat", SqlDbType.Int, 1,
                "@DonViTinhXuat ", SqlDbType.NVarChar, "", "@MaHang", SqlDbType.NVarChar, "T19L");
            Assert.Equal("L1,L2", Codes(lots, "IdLot"));
            Assert.Equal(12.0, Convert.ToDouble(lots.Rows[0]["SLCLai"]));
            Assert.Equal(100.0, Convert.ToDouble(lots.Rows[0]["DonGia"]));

            // Stock available in K1: 4 + 20 + 5 − 8 = 21.
            Assert.Equal(21.0, EvteRo.LotDate.LotDateHelper.GetSLKDByMaHangs("T19L", "K1")["T19L"]);
            // With @ID1 set to the issue voucher T19LX, SLDK is 21 + 8 = 29: that voucher's own 8
            // units are not counted against it.
            var left = Db.FetchTable("S00S_Validate_XuatHang", "@Ngay", SqlDbType.NVarChar, DateTime.Now.ToString("yyyy-MM-dd"),
                "@MaKho", SqlDbType.NVarChar, "K1", "@MaHang", SqlDbType.NVarChar, "T19L", "@Type", SqlDbType.SmallInt, 1, "@ID1", SqlDbType.NVarChar, "T19LX");
            Assert.Equal(29.0, Convert.ToDouble(left.Rows[0]["SLDK"]));
        }

        // The year-end screen's carry-forward to 2025 of 2024's closing stock, funds, receivables and
        // payables, then the purge of the documents that keeps the opening balances.
        [Fact]
        public void TheYearEndCarriesTheClosingBalancesForwardAndThePurgeKeepsThem()
        {
            Migrate();
            // Empties whole tables, not only the T19 rows, because the carry-forward and the purge
            // act on every row and the counts asserted below are absolute.
            Exec(@"DELETE FROM S00T_DKTonKho; DELETE FROM S00T_DKTien; DELETE FROM S00T_DKCongNoKH; DELETE FROM S00T_DKCongNoCT;
DELETE FROM S01T_PhieuNXCKho_INFO; DELETE FROM S01T_PhieuNXCKho_ITEM; DELETE FROM S05T_ThuChiTien; DELETE FROM S05T_QuanLyNganQuy;
DELETE FROM S10T_CongNoCT_PhaiThu; DELETE FROM S10T_CongNoCT_PhaiTra; DELETE FROM S00T_HinhThucTT WHERE Ma IN (N'TM', N'T19NH')");
            // Seeds 2024 data: an opening of 10 units for 1,000,000, a live receipt of 20 for
            // 2,600,000 and a cancelled one (Huy 1) of 99. Cash TM opens at 5,000,000, takes in a
            // receipt of 2,000,000 and sends 1,000,000 to bank T19NH, which pays out 700,000.
            // Customer T19KH owes 5,000,000, and 3,000,000 is owed to supplier T19NCC.
            Exec(@"INSERT INTO S00T_DKTonKho (Nam, MaKho, MaHang, SoLuong, ThanhTien) VALUES (2024, N'K1', N'T19C', 10, 1000000);
INSERT INTO S01T_PhieuNXCKho_INFO (ID1, ID2, LoaiCT, LoaiNX, NgayLap, KhoNhap, Huy) VALUES (N'T19N1', N'PNK1', N'PNK', 0, '2024-06-05', N'K1', 0), (N'T19N9', N'PNK9', N'PNK', 0, '2024-07-05', N'K1', 1);
INSERT INTO S01T_PhieuNXCKho_ITEM (ID1, MaHang, SoLuong, ThanhTien) VALUES (N'T19N1', N'T19C', 20, 2600000), (N'T19N9', N'T19C', 99, 99);
INSERT INTO S00T_HinhThucTT (Ma, Ten_V, Loai) VALUES (N'TM', N'Tiền mặt', N'TM'), (N'T19NH', N'Ngân hàng', N'NH');
INSERT INTO S00T_DKTien (Nam, MaHTTToan, GiaTri) VALUES (2024, N'TM', 5000000);
INSERT INTO S05T_ThuChiTien (ID1, ID2, ThuChi, HinhThuc, NgayLap, MaKH, TongTien) VALUES
 (N'T19T1', N'PT1', N'Thu', N'TM', '2024-03-01', N'T19KH', 2000000), (N'T19C1', N'PC1', N'Chi', N'T19NH', '2024-04-01', N'T19NCC', 700000);
INSERT INTO S05T_QuanLyNganQuy (ID1, NgayLap, ChiTuNganQuy, ChiDenNganQuy, SoTienChi) VALUES (N'T19Q1', '2024-05-01', N'TM', N'T19NH', 1000000);
INSERT INTO S10T_CongNoCT_PhaiThu (ID1, LoaiCT, MaKH, NgayLap, TongThanhToan, ThuocTinh) VALUES (N'T19H1', N'HDBH', N'T19KH', '2024-02-01', 5000000, N'Tang');
INSERT INTO S10T_CongNoCT_PhaiTra (ID1, LoaiCT, MaKH, NgayLap, TongThanhToan, ThuocTinh) VALUES (N'T19M1', N'HDMH', N'T19NCC', '2024-02-01', 3000000, N'Tang')");

            // Carries 2024 forward to 2025-01-01 with receivables, payables, stock and funds all
            // switched on.
            Db.ProcNonQuery("S00S_ChuyenSoDu_CuoiNam", "@Ngay", SqlDbType.NVarChar, "2025-01-01", "@KCPhaiThu", SqlDbType.Bit, true,
                "@KCPhaiTra", SqlDbType.Bit, true, "@KCKho", SqlDbType.Bit, true, "@KCQuy", SqlDbType.Bit, true,
                "@User", SqlDbType.NVarChar, "admin", "@type", SqlDbType.Int, 0);

            double Sum(string sql) => Convert.ToDouble(Db.QueryScalar(sql));
            // Stock: 10 + 20 = 30 units and 1,000,000 + 2,600,000 = 3,600,000; the cancelled
            // receipt of 99 is left out.
            Assert.Equal(30.0, Sum("SELECT SoLuong FROM S00T_DKTonKho WHERE Nam = 2025 AND MaHang = N'T19C'"));
            Assert.Equal(3600000.0, Sum("SELECT ThanhTien FROM S00T_DKTonKho WHERE Nam = 2025 AND MaHang = N'T19C'"));
            // Funds: TM has 5,000,000 + 2,000,000 − 1,000,000 = 6,000,000, and T19NH has 1,000,000
            // − 700,000 = 300,000.
            Assert.Equal(6000000.0, Sum("SELECT GiaTri FROM S00T_DKTien WHERE Nam = 2025 AND MaHTTToan = N'TM'"));
            Assert.Equal(300000.0, Sum("SELECT GiaTri FROM S00T_DKTien WHERE Nam = 2025 AND MaHTTToan = N'T19NH'"));
            // Debts: T19KH owes 5,000,000 − 2,000,000 = 3,000,000 after the receipt, and T19NCC is
            // owed 3,000,000 − 700,000 = 2,300,000 after the payment.
            Assert.Equal(3000000.0, Sum("SELECT SoTien FROM S00T_DKCongNoKH WHERE Nam = 2025 AND LoaiCN = N'PhaiThu' AND MaKH = N'T19KH'"));
            Assert.Equal(2300000.0, Sum("SELECT SoTien FROM S00T_DKCongNoKH WHERE Nam = 2025 AND LoaiCN = N'PhaiTra' AND MaKH = N'T19NCC'"));

            // The purge runs through DbExecutor in an explicit transaction, which is committed
            // only after the procedure returns.
            using (var db = new WelteRex.DbExecutor())
            {
                db.BeginTransaction();
                // Type 2 with cut-off 2025-01-01, and the time-of-day filter turned off.
                db.ExecProc_NonQuery("S00S_ThanhLyDuLieu", "@Type", SqlDbType.Int, 2, "@Ngay", SqlDbType.NVarChar, "2025-01-01",
                    "@TimKiemTheoGio", SqlDbType.BigInt, false, "@GioDen", SqlDbType.Int, 0, "@PhutDen", SqlDbType.Int, 0);
                db.Commit();
            }
            // No stock vouchers, cash documents or receivable documents are left after the purge.
            Assert.Equal(0.0, Sum("SELECT COUNT(*) FROM S01T_PhieuNXCKho_INFO") + Sum("SELECT COUNT(*) FROM S05T_ThuChiTien") + Sum("SELECT COUNT(*) FROM S10T_CongNoCT_PhaiThu"));
            // Two opening stock rows remain: the seeded 2024 row and the 2025 row the
            // carry-forward wrote.
            Assert.Equal(2.0, Sum("SELECT COUNT(*) FROM S00T_DKTonKho"));
        }

        // A goods item picked in a line takes its units from the goods list, also when the list is
        // built from the local cache of the goods.
        [Fact]
        public void TheGoodsListFromTheCacheKeepsTheUnits()
        {
            Migrate();
            // Registers the sync definitions before the goods cache is reached through
            // SyncHangHoa.Self.
            EvteRo.DataSync.Defines.Register();
            var cache = EvteRo.DataSync.SyncHangHoa.Self.Collection;
            // The row exists only in the local cache, not in S00T_HangHoa. Its base unit is CAI,
            // and its second unit THUNG has factor 12 in HSQDCW.
            cache.Upsert(new EvteRo.DataSync.RowHangHoa { MaHang = "T19U", TenHang_V = "Hàng U", DVT = "CAI", MaDVTCW = "THUNG", HSQDCW = 12, SuDung = 1 });
            // The finally block removes the cached row even when an assertion fails, so later
            // tests do not find T19U.
            try
            {
                // The goods lookup's row shows the cached DVT as MaDVT and keeps HSQDCW at 12.
                var row = EvteRo.Lookup.Handlers.HangHoaLookup.GetCodeName_HangHoa().Select("Code = 'T19U'")[0];
                Assert.Equal("CAI", row["MaDVT"]);
                Assert.Equal(12.0, Convert.ToDouble(row["HSQDCW"]));
            }
            finally { cache.Delete("T19U"); }
        }
    }
}
